/*
 * Scores how far an instance lies above a chosen percentile of its sorted history, as a floored
 * ratio of the value to that percentile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreMaths;

namespace Martingales
{
    /// <summary>
    /// Strangeness based on a percentile of values
    /// If val &lt;=  p-th percentile, then strangeness is 0 
    /// else val/p-th percentile. Lower strangeness is good
    /// </summary>
    class PercentileStrangeness : StrangenessBase
    {
        private int percentile;
        private bool takeLog;
        /// <param name="percentile">between 0 and 100</param>
        public PercentileStrangeness(int histSize, int percentile, bool takeLog = false)
        {
            this.MaxHistory = histSize;
            this.percentile = percentile;
            this.takeLog = takeLog;
        }

        public override double ComputeStrangeness(Instance x, List<Instance> history, List<Instance> sortedHistory)
        {
            // Histories with fewer than two values score 0.
            if (sortedHistory.Count == 0 || sortedHistory.Count == 1)
                return 0.0;

            double perc = Utils.percentile(sortedHistory, percentile);       
            double xval = x.Value;

            // This test uses the unshifted values, so anything at or below the percentile scores 0
            // before any shift applies.
            if (xval <= perc)
                return 0.0;

            double xnew = xval;
            // When the minimum is negative, both the percentile and x shift by its magnitude
            // before dividing; e.g. percentile 20 and x 50 give floor(2.5) = 2.
            if (sortedHistory[0].Value < 0) { perc += System.Math.Abs(sortedHistory[0].Value); xnew += System.Math.Abs(sortedHistory[0].Value); };
            if (takeLog)
            {
                // The log variant floors Utils.Log1p of the same ratio, so scores grow much more
                // slowly.
                return Math.Floor(Math.Max(0, Utils.Log1p(Utils.SSafeDivide(xnew, perc))));
            }
            else
            {
                return Math.Floor(Math.Max(0, Utils.SSafeDivide(xnew, perc)));
            }
        }
    }
}
