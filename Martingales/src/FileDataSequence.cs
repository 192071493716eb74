/*
 * Reads numbers from one column of a delimited text file and hands them out one at a time as
 * instances. The whole file is loaded into memory at construction. A cursor walks the stored
 * lines, and Reset rewinds it, skipping a first line whose selected column contains a letter.
 * DumpOutput writes each stored line's selected column next to the output value at the same
 * position.
 */
using System;

namespace Martingales
{
    using System.Linq;

    public class FileDataSequence : ISequenceReader
    {
        private string[] inputlines;
        private int inputDataIdx;
        private int idx; // Iterator
        private char delim;

        public FileDataSequence(string filename, int idx, string delim=",", bool hasHeader=false)
        {
            this.inputlines = System.IO.File.ReadAllLines(filename);

            if (hasHeader == true)
            {
                this.inputlines = this.inputlines.Skip<string>(1).ToArray();
            }

            this.inputDataIdx = idx;
            if (String.IsNullOrEmpty(delim))
            {
                this.delim = ',';
            } else
            {
                // Convert.ToChar throws on a delimiter string longer than one character.
                this.delim = System.Convert.ToChar(delim);
            }

            Reset();
        }

        public bool HasNext()
        {
            if (this.idx < this.inputlines.Length)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public Instance GetNext()
        {
            if (this.idx >= this.inputlines.Length)
            {
                throw new IndexOutOfRangeException();
            }
            var inputLine = inputlines[this.idx++];
            var input = inputLine.Split(this.delim)[this.inputDataIdx];
            // Double quotes are removed before parsing, so a quoted numeric field still parses.
            input = input.Replace("\"", "");
            DateTime dt = DateTime.Now;
            // Column 0 is read as a timestamp only when the value comes from another column; if
            // the value is column 0 itself, or column 0 fails to parse, the current time is used.
            if (this.inputDataIdx != 0 && !DateTime.TryParse(inputLine.Split(this.delim)[0], out dt))
            {
                dt = DateTime.Now;
            }

            return InstanceFactory.CreateInstance(Double.Parse(input), dt);
        }

        public void Reset()
        {
            this.idx = 0;
            if (this.inputlines.Length == 0) return;

            // If the first line is a header line just skip it
            var data = this.inputlines[0].Split(this.delim)[this.inputDataIdx];
            // For example, a first line "time,value" read at column 1 gives "value", which holds
            // letters, so reading starts at the second line.
            if (System.Text.RegularExpressions.Regex.IsMatch(data, ".*?[a-zA-Z].*?"))
            {
                this.idx += 1;
            }
        }

        public void DumpOutput(string[] martingaleOutputs, string file, string dir = ".")
        {
            Console.WriteLine("Writing output to " + file);

            // The count covers every stored line, including one that Reset skips, so there must be
            // exactly one output per stored line.
            if (martingaleOutputs.Length != this.inputlines.Length)
            {
                throw new Exception("DumpOutput: The input data and output data lengths should match ");
            }
            System.IO.StreamWriter sw = new System.IO.StreamWriter(file);

            for (int i = 0; i < this.inputlines.Length; i++)
            {
                //[input]   [streangeness]
                var outParts = this.inputlines[i].Split(this.delim)[this.inputDataIdx] +
                    delim + martingaleOutputs[i];
                sw.WriteLine(outParts);
            }

            sw.Close();
        }
    }
}
