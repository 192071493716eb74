/*
 * Builds a sequence reader from Parameters: either a file reader from a path and column index, or
 * a string reader from sequence text, a delimiter and an index. Missing values convert to an empty
 * string or 0, and an unlisted sequence type throws.
 */
using System;

namespace Martingales
{
    public class SequenceParameters
    {
        public const string FILEPATH = "file-path";
        public const string FILEDATAINDEX = "file-data-index";
        public const string SEQSTRING = "seq-string";
        public const string SEQSTRINGDELIM = "seq-string-delim";
        public const string SEQSTRINGINDEX = "seq-string-index";
    }
   internal class SequenceFactory
    {
       public static ISequenceReader CreateSequence(SequenceType type, Parameters pars)
       {
           switch(type)
           {
               case SequenceType.FILE:
                   object path = pars.Get(SequenceParameters.FILEPATH);
                   object index = pars.Get(SequenceParameters.FILEDATAINDEX);
                   // File sequences always use a comma separator and pass false as the final
                   // argument.
                   return new FileDataSequence(Convert.ToString( path), Convert.ToInt32( index) , ",", false);

               case SequenceType.STRING:
                   object seq = pars.Get(SequenceParameters.SEQSTRING);
                   object delim = pars.Get(SequenceParameters.SEQSTRINGDELIM);
                   object sindex = pars.Get(SequenceParameters.SEQSTRINGINDEX);

                   return new StringSequenceReader(Convert.ToString( seq), Convert.ToString( delim), Convert.ToInt32( sindex));
           }
           throw new Exception("unknown sequence type requence" + type);
       }
    }
}
