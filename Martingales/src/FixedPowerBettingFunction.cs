/*
 * Returns the logarithm of the power-martingale bet epsilon·p^(epsilon−1) for a p-value. Log
 * epsilon is cached in the constructor, so each call takes only one logarithm.
 */
using System;

namespace Martingales
{
    /// <summary>
    ///  Traditional power martingale betting function
    /// </summary>
    public class FixedPowerBettingFunction : IBettingFunction
    {
        private double epsilon, logEpsilon;
        public FixedPowerBettingFunction(double ep)
        {
            epsilon = ep;
            logEpsilon = Math.Log(epsilon);
        }
        public double Compute(double pvalue)
        {
            // Example: with epsilon 0.5 and p = 0.25, the result is log 0.5 − 0.5·log 0.25 =
            // −0.693 + 0.693 = 0, so that bet leaves the martingale unchanged.
            return logEpsilon +  (epsilon - 1)*Math.Log(pvalue);
        }
    }
}
