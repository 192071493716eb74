/*
 * Scores a rising trend. An instance scores only when its value is at least the configured
 * percentile of the sorted history and the last 20 points are not falling. The score is the
 * least-squares slope of the last window values against their positions, multiplied by 100,
 * floored and clipped at 0. The percentile is recomputed on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Martingales
{
    [Serializable]
internal class SlowPosTrendStrangeness : StrangenessBase
    {
        private double percentile;
        private int window;
        private double slopeThresh;
        private double percentileVal;
        private int shortWindowSize;
        /// <summary>
        /// The slope is multiplied by this factor before flooring, so rises of less than 0.01 per
        /// step score nothing.
        /// </summary>
        private double sensitivity = 100;
        public SlowPosTrendStrangeness (int window = 100, double percentile = 99.9, double slopeThresh = 0.001)
        {
            this.percentile = percentile;
            this.window = window;
            this.slopeThresh = slopeThresh;
            this.shortWindowSize = 20;
        }
        public override double ComputeStrangeness(Martingales.Instance x, List<Martingales.Instance> history, List<Martingales.Instance> sortedHistory)
        {
            if (sortedHistory.Count == 0)
                return 0;
            // calculate the 99.9% percentile
            this.percentileVal = Martingales.Utils.percentile(sortedHistory, this.percentile);

            // if the percentile value is less than percentile
            if (x.Value < this.percentileVal)
                return 0;

            // if the window slope is negative, dont bother
            if (this.IsNegSlope(x, history))
                return 0;
           // get the tail
           List<Instance> windowList = history;
           // Only the last window points are fitted; for example, a history of 150 with window 100
           // drops the first 50.
           if (windowList.Count > window)
           {
               windowList = (windowList.Skip(windowList.Count - window)).ToList();
       
           }
           double ret = Regress(windowList);
           if (ret < 0)
               return 0;
            return ret;
        }
        private bool IsNegSlopePerc( Instance x, List<Instance> history)
          {
                  // if percentile is over a threashold the slope doesn't matter
            int histSize=10;        
            if (history.Count <= histSize)
                     return false;
                 List<Instance> tList = (history.Skip(history.Count - histSize)).ToList() ;
                  tList.Sort( (Instance i1, Instance i2) => { return i1.Value.CompareTo(i2.Value); } );
                  double perc = Martingales.Utils.percentile(tList, 99);
                  if (x.Value < perc)
                      return true;
              return false;
          }
        
        private bool IsNegSlope( Instance x, List<Instance> history){
           
            // Histories of 20 points or fewer are treated as not falling.
            if (history.Count <= this.shortWindowSize)
                 return false;
            List<Instance> list = (history.Skip(history.Count - shortWindowSize)).ToList() ;
          double slope = Regress(list);
          if (slope < 0)
              return true;
              return false;
      }
        
        /// <summary>
        /// Fits the values against their positions 0 to n−1, ignoring timestamps. Example: values
        /// 1, 2, 3 give slope 1 and a result of 100, while a slope of 0.004 gives floor(0.4) = 0.
        /// </summary>
        private double Regress(List<Instance> data)
        {
            if (data.Count == 0)
                return 0;
            DateTime pivot =  data[0].Time.AddSeconds(-1);
            double sumOfTime = 0;
            double sumOfSquaresTime = 0;
            double sumOfIndex = 0;
            double sumOfValues = 0;

            for (int i = 0; i < data.Count; i++)
            {
                int x = i;
                double y = data[i].Value;
                sumOfIndex += x;
                sumOfValues += y;
                sumOfSquaresTime += (x * x);
                sumOfTime += x * y;
            }


            double sumOfCrossProducts = sumOfTime - sumOfIndex * sumOfValues / data.Count;
            double sumOfSqX = sumOfSquaresTime - sumOfIndex * sumOfIndex / data.Count;

            // With a single point there is no spread in x, so the method returns 0.
            if (sumOfSqX == 0)
                return 0;
            double slope = sumOfCrossProducts / sumOfSqX;
            return Math.Floor( slope * sensitivity);
        }

        public override bool RecomputeStrangnessInWindow
        {
            get { return false; }
        }

        private double Regress2(List<Instance> data)
         {
             if (data.Count == 0)
                 return 0;
             DateTime pivot =  data[0].Time.AddSeconds(-1);
             double sumOfTime = 0;
             double sumOfSquaresTime = 0;
             double sumOfIndex = 0;
             double sumOfValues = 0;

             for (int i=0; i<data.Count; i++)
             { 
                 double y = data[i].Value;
                 double x = (data[i].Time - pivot).TotalSeconds;
                 
                 sumOfIndex += x;
                 sumOfValues += y;
                 sumOfSquaresTime += (x * x);
                 sumOfTime += x * y;
             }


             double sumOfCrossProducts = sumOfTime - sumOfIndex * sumOfValues / data.Count;
             double sumOfSqX = sumOfSquaresTime - sumOfIndex * sumOfIndex / data.Count;

             if (sumOfSqX == 0)
                 return 0;
             double slope = sumOfCrossProducts / sumOfSqX;
             if (slope - this.slopeThresh < 0)
                 return 0;
             return slope - this.slopeThresh;
         }
    }
}
