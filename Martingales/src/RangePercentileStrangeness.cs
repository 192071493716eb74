/*
 * Scores how far an instance falls outside a two-sided band taken from its sorted history. Inside
 * the band between the fraction-th and (100 − fraction)-th percentiles it scores 0. Below the band
 * it scores the floored ratio lowVal/x, and above it the floored ratio x/highVal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreMaths;

namespace Martingales
{
    [Serializable]
    class RangePercentileStrangeness : StrangenessBase
    {
        int fraction;
        private bool takeLog;
        /// <summary>
        /// These are fields rather than locals, and each call overwrites them with its own band.
        /// </summary>
        private double lowVal;
        private double highVal;

        public RangePercentileStrangeness(int histSize, int percentile, bool takeLog = false)
        {
            this.MaxHistory = histSize;
            this.fraction = percentile;
            this.takeLog = takeLog;
        }

        public override double ComputeStrangeness(Instance x, List<Instance> history, List<Instance> sortedHistory)
        {
            // Histories with fewer than two values score 0.
            if (sortedHistory.Count == 0 || sortedHistory.Count == 1)
                return 0.0;

            // The band comes from the current history, and a value inside it scores 0.
            lowVal = Utils.percentile(sortedHistory, fraction);
            highVal = Utils.percentile(sortedHistory, 100 - fraction);         
            if (x.Value >= lowVal && x.Value <= highVal)
                return 0.0;

            double xval = x.Value;
            double negVal = sortedHistory[0].Value;

            // A negative minimum shifts x and both band edges by its magnitude, so the ratios are
            // taken over shifted values.
            if (negVal < 0)
            {
                xval += Math.Abs(negVal);
                lowVal += Math.Abs(negVal);
                highVal += Math.Abs(negVal);
            }

            // With fraction 5 and a band from 2 to 40, x = 0.5 scores floor(2/0.5) = 4, and x = 90
            // scores floor(90/40) = 2.
            if (xval < lowVal)
            {
                if (takeLog)
                {
                    return Math.Floor(Math.Max(0, Utils.Log1p(Utils.SSafeDivide(lowVal, xval))));
                }
                else
                {
                    return Math.Floor(Math.Max(0, Utils.SSafeDivide(lowVal, xval)));
                }
            }

            // The log variants floor Utils.Log1p of the same ratios.
            if (takeLog)
            {
                return Math.Floor(Math.Max(0, Utils.Log1p(Utils.SSafeDivide(xval, highVal))));
            }
            else
            {
                return Math.Floor(Math.Max(0, Utils.SSafeDivide(xval, highVal)));
            }
        }

        /// <summary>
        /// A one-sided variant: x below the fraction-th percentile scores perc/x, and any other x
        /// is divided by the (100 − fraction)-th percentile. It has no band test and no negative
        /// shift.
        /// </summary>
        protected double ComputeStrangenessOld(Instance x, List<Instance> history, List<Instance> sortedHistory)
        {
            if (sortedHistory.Count == 0 || sortedHistory.Count == 1)
                return 0.0;

            double perc = Utils.percentile(sortedHistory, fraction);       
            double xval = x.Value;

            // lower values are of higher strangeness
            if (xval < perc)
            {
                if (takeLog)
                {
                    return Math.Floor(Math.Max(0, Utils.Log1p(Utils.SSafeDivide(perc, xval))));
                }
                else
                {
                    return Math.Floor(Math.Max(0, Utils.SSafeDivide(perc, xval)));
                }
            }

            double percVal = Utils.percentile(sortedHistory, 100 - fraction);
            if (takeLog)
            {
                return Math.Floor(Math.Max(0, Utils.Log1p(Utils.SSafeDivide(xval, percVal))));
            }
            else
            {
                return Math.Floor(Math.Max(0, Utils.SSafeDivide(xval, percVal)));
            }
        }
    }
}
