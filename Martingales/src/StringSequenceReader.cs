/*
 * Serves numbers from a delimited string, starting after the first startIndex tokens; Reset
 * returns to that point. Empty tokens are dropped, so "1,,2" split on a comma yields two values.
 * Instances get a null time.
 */
namespace Martingales
{
    using System;

    public class StringSequenceReader : ISequenceReader
    {
        private string[] toks;

        private int startIndex;
        private int currIndex;

        public StringSequenceReader(string input, string delim, int startIndex)
        {
            this.toks = input.Split(new string[] { delim }, StringSplitOptions.RemoveEmptyEntries);

            this.startIndex = this.currIndex = startIndex;
        }
        public Instance GetNext()
        {
            return InstanceFactory.CreateInstance(Double.Parse(toks[currIndex++]), null);
        }

        public bool HasNext()
        {
            return currIndex < toks.Length;
        }

        public void Reset()
        {
            this.currIndex = this.startIndex;
        }
    }
}
