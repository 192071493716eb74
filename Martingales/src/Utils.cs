/*
 * Numeric helpers for the martingale code. They give the absolute distance between scalar
 * instances, a log-space lower incomplete gamma, a small-argument log(1+x), interpolated
 * percentiles over sorted data and zero-guarded division.
 */
namespace Martingales
{
    using System;
    using System.Collections.Generic;

    internal class Utils
    {
        public static double Epsilon = 0.01;

        /// <summary>
        /// Values are scalars, so the distance is |x - y|; for 3 and 7 it is 4.
        /// </summary>
        public static double EuclideanDistance(Instance x, Instance y)
        {
            return Math.Abs(x.Value - y.Value);
        }

        /// <summary>
        /// Returns the log of the lower incomplete gamma for integer n. The loop sums the Poisson
        /// terms e^-x x^i/i! for i below n into yc and log((n-1)!) into yv, giving log(Γ(n)(1-yc)).
        /// x must be positive for Math.Log.
        /// </summary>
        public static double LowerGammaIncomplete1(int n, double x)
        {
            double ly = Math.Log(x);
            double lye = -x;
            double yc = Math.Exp(lye);
            double yv = 0;
            for (int i = 1; i < n; i++)
            {
                double lyc = Math.Log(i);
                yv += lyc;
                lye += ly - lyc;
                yc += Math.Exp(lye);
            }
            return yv + Log1p(-yc);
        }

        // Compute log(1 + E), where E > -1
        public static double Log1p(double x)
        {
            if (x <= -1)
            {
                throw new ArgumentException("x must be greater than -1.0");
            }
            // For |x| up to 0.0001, the series x - x²/2 replaces Math.Log(1 + x) to keep precision
            // near zero.
            if (Math.Abs(x) > 0.0001)
            {
                return Math.Log(1 + x);
            }
            else return (-0.5 * x + 1) * x;
        }

        internal static double percentile(List<Instance> sortedData, double p)
        {
            if (sortedData.Count == 0)
            {
                throw new ArgumentException("Percentile requested on empty list");
            }
            if (sortedData.Count == 1)
            {
                return sortedData[0].Value;
            }

            if (p >= 100.0d) return sortedData[sortedData.Count - 1].Value;
            // Example: for values 10, 20, 30, 40 and p = 50, n = 2.5, so the result lies halfway
            // between 20 and 30, giving 25.
            double position = (sortedData.Count + 1) * p * 0.01;
            double leftNumber = 0d, rightNumber = 0d;

            double n = ((p * 0.01d) * (sortedData.Count - 1)) + 1;

            if (position >= 1)
            {
                leftNumber = sortedData[(int)Math.Floor(n) - 1].Value;
                rightNumber = sortedData[(int)Math.Floor(n)].Value;
            }
            else
            {
                leftNumber = sortedData[0].Value; // first data
                rightNumber = sortedData[1].Value; // first data
            }

            if (leftNumber == rightNumber)
                return leftNumber;
            else
            {
                double part = n - Math.Floor(n);
                return leftNumber + part * (rightNumber - leftNumber);
            }
        }

        internal static double SSafeDivide(double n, double d)
        {
            if (d == 0)
            {
                // So SSafeDivide(1, 0) yields 100, whereas SafeDivide(1, 0) yields 0.
                d = d + 0.01;
            }
            return SafeDivide(n, d);
        }

        internal static double SafeDivide(double numerator, double denominator)
        {
            if (denominator == 0)
            {
                return 0.0;
            }
            return numerator / denominator;
        }
    }
}
