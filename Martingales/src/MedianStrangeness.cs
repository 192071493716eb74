/*
 * Scores an instance by its ratio to the median of its sorted history, floored to a whole number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreMaths;

namespace Martingales
{
    class MedianStrangeness : StrangenessBase
    {
        private bool takeLog;
        public MedianStrangeness(int histsize = 10, bool takeLog = false)
        {
            this.MaxHistory = histsize;
            this.takeLog = takeLog;
        }

        public override double ComputeStrangeness(Instance x, List<Instance> history, List<Instance> sortedHistory)
        {
            // Histories with fewer than two values score 0.
            if (sortedHistory.Count == 0 || sortedHistory.Count == 1)
                return 0.0;
            
            double med = Utils.percentile(sortedHistory, 50.0);
            double negVal = sortedHistory[0].Value;
            double xval = x.Value;

            // A negative minimum's magnitude is added to both the median and x.
            if (negVal < 0) { med += Math.Abs(negVal); xval += Math.Abs(negVal); }
            if (takeLog)
            {
                // Dividing by at least 1 avoids a zero or tiny median; e.g. median 10 and x 29
                // give (29 + 1)/10 = 3, so floor(ln 3) = 1 here and 3 in the plain branch.
                return Math.Floor(Math.Max(Math.Log((xval + 1) / Math.Max(med, 1)), 0));
            }
            else
            {
                return Math.Floor(Math.Max((xval + 1) / Math.Max(med, 1), 0));
            }
        }
    }
}
