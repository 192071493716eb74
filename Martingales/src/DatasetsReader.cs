using MoreMaths;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Martingales
{
    /// <summary>
    /// A dataset reader for experiments
    /// </summary>
    public class DatasetsReader
    {
        #region fields
        
        private StreamReader sr;
        private string currLine;

        //hold all the output lines
        private List<string> outputLines = new List<string>();

        private int dataStartIdx;
        private int seqValidationStart;
        private int seqForecastStart;
        #endregion

        #region public interface
        /// <summary>
        /// Reads a database of forecasting competition series
        /// </summary>
        public DatasetsReader(string dbfile, int startIdx = 0)
        {
            // The format is the first name in this order found in the path. A path matching none
            // makes the first HasNextDataset throw.
            sr = new StreamReader(dbfile);

            //grab a datasetname
            if(dbfile.Contains("benchmarks"))
            {
                datasetname = "benchmarks";
            }
            else if(dbfile.Contains("mc1001"))
            {
                datasetname = "mc1001";
            }
            else if(dbfile.Contains("m2call"))
            {
                datasetname = "m2call";
            }
            else if(dbfile.Contains("m3c"))
            {
                datasetname = "m3c";
            }             
            // Every known format overwrites this in SetSequenceProps, so startIdx lasts only until
            // the first series is read.
            dataStartIdx = startIdx;
        }

        /// <summary>
        /// Gets the start index of validation window
        /// </summary>
        public int ValidationWindowStart { get; private set; }

        /// <summary>
        /// Gets the length of validation window
        /// </summary>
        public int ValidationWindowLength { get; private set; }

        /// <summary>
        /// Gets the start index of forecasting window
        /// </summary>
        public int ForecastWindowStart { get; private set; }

        /// <summary>
        /// Gets the length of forecasting window
        /// </summary>
        public int ForecastWindowLength { get; private set; }

        /// <summary>
        /// Gets history size for used in experiment
        /// </summary>
        public int HistorySize { get; private set; }

        /// <summary>
        /// Gets the name of the dataset
        /// </summary>
        public string DatasetName { get; set; }

        /// <summary>
        /// Returns true if there is another dataset available in the database
        /// </summary>
        public bool HasNextDataset()
        {
            // Must run before NextDataset, because it reads the line that NextDataset parses and
            // sets the window properties from it.
            currLine = sr.ReadLine();
            if (currLine == null) return false;
            // Reset clears only the public properties. The format setter then assigns
            // seqValidationStart and seqForecastStart for every line.
            Reset();
            SetSequenceProps();
            return true;
        }

        /// <summary>
        /// Gets the next dataset as an IInstance enumerable
        /// </summary>
        public ISequenceReader NextDataset()
        {
            var pars = new Parameters();          
            pars.Set("seq-string", currLine);
            pars.Set("seq-string-delim", ",");
            // The index was set per format by SetSequenceProps, so the leading metadata columns
            // are skipped.
            pars.Set("seq-string-index", dataStartIdx);

            var seq = SequenceFactory.CreateSequence(SequenceType.STRING, pars);
            return seq;
        }

        /// <summary>
        /// Add output 
        /// </summary>
        public void AddOutput(string[] martingales)
        {
            // martingales holds one value per observation. It is indexed by the series-relative
            // starts, not by the window properties, which add dataStartIdx.
            string valMax, valAvg;
            valMax = valAvg = "NA";
            if (seqValidationStart != -1)
            {
                // When the series has no validation set, both validation columns read NA.
                // double.Parse uses the current culture, so values must be written in it.
                var valWindow = martingales.Skip(seqValidationStart).Take(ValidationWindowLength).Select(x => double.Parse(x));
                valMax = valWindow.Max().ToString();
                valAvg = valWindow.Average().ToString();
            }
            // Covers the forecast start to the end of the array. Max and Average throw if that
            // range is empty.
            var f = martingales.Skip(seqForecastStart).Select(x => double.Parse(x));
            var fMax = f.Max();
            var favg = f.Average();    
            // Row layout is name, validation max and mean, forecast max and mean, then every
            // value.
            outputLines.Add(DatasetName + "," + valMax + "," + valAvg + "," + fMax + "," + favg + "," + string.Join(",", martingales));
        }

        /// <summary>
        /// Write experiment output
        /// </summary>
        public void WriteOutput(string outFile)
        {
            StreamWriter sw = new StreamWriter(outFile);
            foreach(var o in outputLines)
            {
                sw.WriteLine(o);
            }
            sw.Close();
        }

        /// <summary>
        /// Sets sequence properties
        /// </summary>
        public void SetSequenceProps()
        {
            // The first field is the series name; the format setter reads the rest.
            var toks = currLine.Split(new string[] { "," }, StringSplitOptions.None);
            DatasetName = toks[0];
            CheckSSPA(toks);
        }

        private void Reset()
        {
            //reset all
            DatasetName = null;
            HistorySize = 0;
            ForecastWindowLength = ForecastWindowStart = 0;
            ValidationWindowLength = ValidationWindowStart = 0;
        }

        #endregion

        #region helpers
        /// <summary>
        /// Taken from the file path, not from the series line.
        /// </summary>
        private string datasetname;  //one of benchmarks, mc1001, m2call, m3c
        private void CheckSSPA(string[] toks)
        {
            if (datasetname == "benchmarks")
            {
                setPropsForBenchmarks(toks);
            }
            else if (datasetname == "mc1001")
            {
                setPropsForM1(toks);
            }
            else if (datasetname == "m2call")
            {
                setPropsForM2(toks);
            }
            else if (datasetname == "m3c")
            {
                setPropsForM3(toks);
            }
            else
            {
                throw new Exception("Input data not one of SSPA datasets !");
            }
        }

        // Beginning to end:
        //1)series name 
        //2)number of observations
        //3)number of forecasts
        //4)index of first forecast (3+4 give the forecast span)
        //5)index of second forecast (not used in this study)
        //6)index of first validation case (if available...0 if not)
        //7)size of validation set (same as forecasting span)
        //8)index of first case in original set German series)
        private void setPropsForBenchmarks(string[] toks)
        {
            // toks is 0-based, so item k in the list above is toks[k−1].
            int numObs = int.Parse(toks[1]);

            dataStartIdx = 7;
            this.HistorySize = int.Parse(toks[6]);

            string valSeries = toks[5];
            this.seqForecastStart = int.Parse(toks[3]);
            // NA means no validation set: both starts become −1 and the length 0.
            if (valSeries.Equals("NA"))
            {
                seqValidationStart = ValidationWindowStart = -1;
                ValidationWindowLength = 0;
            }
            else
            {
                seqValidationStart = int.Parse(valSeries);
                ValidationWindowStart = dataStartIdx + seqValidationStart;
                ValidationWindowLength = this.HistorySize;
            }

            // E.g. validation start 12, size 6, forecast start 30 and 50 observations give
            // ValidationWindowStart 19 and ForecastWindowStart 37. ForecastWindowLength, from the
            // forecast start to the end of the series, is then 50 − 30 = 20.
            ForecastWindowStart = dataStartIdx + seqForecastStart;
            ForecastWindowLength = numObs - seqForecastStart;
        }

        private void setPropsForM1(string[] toks)
        {
            int numObs = int.Parse(toks[1]);

            dataStartIdx = 11;
            // Metadata spans 11 columns here: history size is toks[10], validation start toks[9]
            // and forecast start toks[7].
            this.HistorySize = int.Parse(toks[10]);

            // our logic is to base validation set based on history set size and if size=NA then none
            string valSeries = toks[9];
            this.seqForecastStart = int.Parse(toks[7]);
            if (valSeries.Equals("NA"))
            {
                seqValidationStart = ValidationWindowStart = -1;
                ValidationWindowLength = 0;
            }
            else
            {
                seqValidationStart = int.Parse(valSeries);
                ValidationWindowStart = dataStartIdx + seqValidationStart;
                ValidationWindowLength = this.HistorySize;
            }

            ForecastWindowStart = dataStartIdx + seqForecastStart;
            ForecastWindowLength = numObs - seqForecastStart;
        }

        private void setPropsForM2(string[] toks)
        {
            // M2 reads the observation count from toks[2], not toks[1], and its data begins at
            // column 9.
            int numObs = int.Parse(toks[2]);

            dataStartIdx = 9;
            this.HistorySize = int.Parse(toks[8]);

            string valSeries = toks[7];
            this.seqForecastStart = int.Parse(toks[5]);
            if (valSeries.Equals("NA"))
            {
                seqValidationStart = ValidationWindowStart = -1;
                ValidationWindowLength = 0;
            }
            else
            {
                seqValidationStart = int.Parse(valSeries);
                ValidationWindowStart = dataStartIdx + seqValidationStart;
                ValidationWindowLength = this.HistorySize;
            }

            ForecastWindowStart = dataStartIdx + seqForecastStart;
            ForecastWindowLength = numObs - seqForecastStart;
        }

        
        private void setPropsForM3(string[] toks)
        {
            // Uses the same column positions as the mc1001 layout.
            int numObs = int.Parse(toks[1]);

            dataStartIdx = 11;
            this.HistorySize = int.Parse(toks[10]);

            string valSeries = toks[9];
            this.seqForecastStart = int.Parse(toks[7]);
            if (valSeries.Equals("NA"))
            {
                seqValidationStart = ValidationWindowStart = -1;
                ValidationWindowLength = 0;
            }
            else
            {
                seqValidationStart = int.Parse(valSeries);
                ValidationWindowStart = dataStartIdx + seqValidationStart;
                ValidationWindowLength = this.HistorySize;
            }

            ForecastWindowStart = dataStartIdx + seqForecastStart;
            ForecastWindowLength = numObs - seqForecastStart;
        }
        #endregion 
    }
}
