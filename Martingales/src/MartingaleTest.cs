/*
 * Command-line driver that reads a sequence of instances and feeds each one to a martingale built
 * from the options. It alerts and resets the martingale whenever the log martingale value exceeds
 * log(thresh). Main chooses the source: a built-in test sequence, a delimited file at the given
 * path, or a dataset reader whose datasets are run one after another. RunOnSequence returns each
 * value rounded to two decimals, so the dataset path can collect all runs into one CSV.
 * CreateMartingale maps the type and stype strings onto factory types and Parameters keys.
 */
using Martingales;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Martingales
{
    class MartingaleTest
    {
        /// <summary>
        /// test on a set of files from  ./dataset/rowId-timestamp-value
        /// </summary>
        /// <param name="op"></param>
        private static void MainForTimeseriesData(Options op)
        {
            string fileName = op.Get<string>("file");
            // currently we consider there is only one data point per timestamp for a given file
            DatasetsReader reader = new DatasetsReader(fileName, 0);

            // for each file (eg. income,donation,..etc.)
            while (reader.HasNextDataset())
            {
                // Each dataset works on its own copy of the options, so a history override for one
                // dataset does not carry over to the next.
                Options o = op.clone();
                ISequenceReader r = reader.NextDataset();
                Console.WriteLine("Running on dataset " + reader.DatasetName);
                if (reader.HistorySize > 0)
                {
                    // Add replaces any existing "hist" entry with the dataset's own history size.
                    o.Add("hist", reader.HistorySize.ToString()); // this only effects the power martingale average computation
                    Console.WriteLine("Resetting history to : " + reader.HistorySize);
                }
                List<string> lst = MartingaleTest.RunOnSequence(r, o);
                reader.AddOutput(lst.ToArray());
            }//while
            string mType = op.Get<string>("type");
            // The output name is the input name plus the type and ".csv"; for example, data.txt
            // with type poweravg gives data.txt-poweravg.csv.
            reader.WriteOutput(fileName + "-" + mType + ".csv");
        }
        
        static void Main(string[] args)
        {

            Options op = Options.Parse(args);
            // NumParams counts key/value pairs, so at least three options are required.
            if (op.NumParams < 3)
            {
                Console.WriteLine("Usage: Martingales -data <test|datasetreader> -file <filename> -type <power|poweravg> -thresh 25 -hist 100 -epsilon 0.95 \n" +
                    "          -data <filepath> -index <int> -delim <char> ....\n");
                Environment.Exit(1);
            }
            string dataType = op.Get<string>("data");
            // if using SEQ.FILE need index and delim as well

            ISequenceReader r = null;
            if (dataType.Equals("test"))
            {
                r = new TestSequenceReader();
            }
            else if (dataType.Equals("datasetreader"))
            {
                MainForTimeseriesData(op);
                return;
            }
            else if (File.Exists(dataType))
            {
                Console.WriteLine("index =  " + op.Get<int>("index"));
                r = new FileDataSequence(dataType, op.Get<int>("index"), op.Get<string>("delim"), false);
            }
            // A value that is neither keyword nor an existing file leaves r null.
            if (r == null)
            {
                throw new Exception("Set the datatype to a file or 'test'");
            }
            RunOnSequence(r, op);
        }
       
        private static List<string> RunOnSequence(ISequenceReader r, Options op)
        {
            // The threshold is compared on the log scale. With thresh 25, an alert fires once s
            // exceeds log 25 ≈ 3.22.
            int thresh = op.Get<int>("thresh");

            IMartingale m = CreateMartingale(op);
            int i = 0;
            List<string> output = new List<string>();
            while (r.HasNext())
            {
                Instance d = r.GetNext();
                double s = m.Compute(d);
                if (s > Math.Log(thresh))
                {
                    Console.WriteLine("\n!!!!!!!!! Alert : data ({2}): {0}, Martingale value: {1}  !!!!!\n", d, s, i);
                    // Resetting after an alert makes the next detection start from a fresh
                    // martingale instead of staying above the threshold.
                    m.Reset();
                }
                output.Add(Math.Round(s, 2) + "");
                i++;
            }
            // Results go to standard output unless the source is a file. In that case they go to a
            // file named after the data path and type; for example, data.csv with type power gives
            // data.csvpower-out.txt.
            Stream stream = Console.OpenStandardOutput();
            if (r is FileDataSequence)
            {
                var mType = op.Get<string>("type");
                var fileName = op.Get<string>("data");
                string path = fileName + mType + "-out.txt";
                // write output file
                stream = System.IO.File.Open(path, FileMode.Create);
            }
            m.DumpOutput(stream);
            return output;
        }

        /// <summary>
        /// Maps the type option to a factory call. A missing or unrecognised type ends the process
        /// with exit code 1.
        /// </summary>
        private static IMartingale CreateMartingale(Options op)
        {
            int histSize = op.Get<int>("hist");
            double epsilon = op.Get<double>("epsilon");
            string type = op.Get<string>("type");    // type of martingale 
            string strType = op.Get<string>("stype"); // type of strangeness function
            IMartingale m = null;
            Parameters pars = new Parameters();
            // The same hist value serves as both the martingale window and the strangeness
            // history.
            pars.Set("power-history-size", histSize);
            pars.Set("history-size", histSize);
            if (strType != null)
            {
                SetStrangenessParams(strType, pars);
            }
            if (type != null && type.Equals("poweravg"))
            {
                m = MartingaleFactory.CreateMartingale(MartingaleType.PowerAvg, pars);
            }
            else if (type != null && type.Equals("poweravgcache"))
            {
                m = MartingaleFactory.CreateMartingale(MartingaleType2.PowerAvgCache, pars);
            }
            else if (type != null && type.Equals("power"))
            {
                // Get<double> returns 0 when epsilon is missing or not numeric, so that case is
                // rejected here.
                if (epsilon == 0.0)
                {
                    throw new ArgumentException("Power Martingale needs epsilon parameter between 0.0 and 1.0");
                }
                pars.Set("power-betting-epsilon", epsilon);
                m = MartingaleFactory.CreateMartingale(MartingaleType.Power, pars);
            }
            else if (type != null && type.Equals("all"))
            {
                pars.Set("power-betting-epsilon", epsilon);
                m = MartingaleFactory.CreateMartingale(MartingaleType2.AllMartingales, pars);


            }
            else
            {
                Environment.Exit(1);
            }
            return m;

        }

        /// <summary>
        /// Maps the stype name to a strangeness function type and its settings. An unrecognised
        /// name sets only the log flag, so the factory finds no type and uses the martingale's
        /// default strangeness.
        /// </summary>
        private static void SetStrangenessParams(string strType, Parameters pars)
        {

            object histObj = pars.Get("power-history-size");
            pars.Set("strangeness-in-log", false);
            if (strType.Equals("distance"))
            {
                pars.Set("strangeness-function-type", StrangenessFunctionType.DistanceBased);
                // The cast unboxes the int stored by CreateMartingale, and the value is written
                // back unchanged under the strangeness history key.
                pars.Set("history-size", (int)histObj);
            }
            else if (strType.Equals("percentile"))
            {

                pars.Set("strangeness-function-type", StrangenessFunctionType.Percentile);
                pars.Set("history-size", (int)histObj);
                pars.Set("percentile-number", 90);
            }
            else if (strType.Equals("rangepercentile"))
            {
                pars.Set("strangeness-function-type", StrangenessFunctionType.RangePercentile);
                pars.Set("history-size", (int)histObj);
                pars.Set("percentile-number", 10);
            }
            else if (strType.Equals("median"))
            {
                pars.Set("strangeness-function-type", StrangenessFunctionType.Median);
                pars.Set("history-size", (int)histObj);
            }
        }

        private static void testOptions()
        {
            string t = "-type power -data test -thresh 25 -hist 100 -epsilon 0.95";
            string[] args = t.Split();
            Options op = Options.Parse(args);
        }
    }
}
