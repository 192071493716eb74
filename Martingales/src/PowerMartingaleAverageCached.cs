/*
 * Computes a martingale in log space from smoothed p-values over a sliding window, caching each
 * value's strangeness. Compute must run AddInstance before ComputePValue: AddInstance slides the
 * window and releases the dropped instance from the cache, and ComputePValue then counts the new
 * one in. This keeps each cache entry's count equal to the number of queued instances sharing its
 * Value. The p-value's negative log is added to b, and ComputeLogMartingale turns b and the number
 * seen into the result.
 */
using MoreMaths;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Martingales
{

    public class PowerMartingaleAverageCached : MartingaleBase
    {
        /// <summary>
        /// Keyed by Value through InstanceEquality, so equal-valued instances share one strangeness
        /// and one count.
        /// </summary>
        Dictionary<Instance, InstanceData> instToStrangeness;
        /// <summary>
        /// Counts how often ComputePValue took the full recompute path instead of a cached
        /// strangeness.
        /// </summary>
        public ulong RecomputeCounter { get; private set; }
        private int maxHistory;
        /// <summary>
        /// Running sum of −ln p over every call since construction or Reset.
        /// </summary>
        private double b;
        private ulong numSeen;

        public PowerMartingaleAverageCached(int histSize)
            : this(histSize, GetDefaultStrangeness(histSize))
        {

        }

        public PowerMartingaleAverageCached(int histSize, IStrangenessFunction sf)
        {
            this.maxHistory = histSize;
            this.strangenessHistory = histSize;
            this.strangenessFunc = sf;
            instToStrangeness = new Dictionary<Instance, InstanceData>(new InstanceEquality());
            RecomputeCounter = 0;
            numSeen = 0;
            b = 0;
        }

        /// <summary>
        /// Adds the instance to the history, calculates the martingale
        /// and records it in the output
        /// </summary>
        public override double Compute(Instance x)
        {
            AddInstance(x);

            double pvalue = ComputePValue(x);

            b = b - Math.Log(pvalue);

            // AddInstance has already incremented numSeen, so the first call passes n = 2.
            double martingale = ComputeLogMartingale(numSeen + 1, b);

            AddToOutput(x, martingale);

            return martingale;
        }

        public override void Reset()
        {
            // Only the running sum and count are cleared; the window and the cache keep their
            // contents.
            b = 0;
            numSeen = 0;
        }

        protected override void AddInstance(Instance x)
        {
            if (instancesQ.Count == maxHistory)
            {
                // The indexer needs an entry for the dropped instance, which exists because every
                // enqueue is followed by ComputePValue counting it in.
                var i = instancesQ.Dequeue();
                var s = instToStrangeness[i];
                s.numValues--;
                if (s.numValues == 0)
                {
                    instToStrangeness.Remove(i);
                }
            }

            instancesQ.Enqueue(x);
            numSeen++;
        }

        /// <summary>
        /// Uses a continued fraction when x &gt; 1 and x &gt; n, and a power series otherwise; both
        /// branches return a logarithm.
        /// </summary>
        private double ComputeLogMartingale(ulong n, double x)
        {
            // convergence tolerance
            double eps = 1e-6;

            // overflow limit for the rescaling below
            double  large = 4.503599627370496E15;

            // rescaling factor for overflow protection
            double inverseLarge = 2.220446049250313E-16;

            if (x > 1 && x > n)
            {
                //Numerical recipes gcf version
                double a = 1.0 - n;
                double c = x + a + 1;
                double df = 0;
                double pkm2 = 1;
                double qkm2 = x;
                double pkm1 = x + 1;
                double qkm1 = c * x;
                double ans = pkm1 / qkm1;
                double err = 1;
                // Each pass advances the convergents pk/qk and stops once their ratio changes by
                // at most 1e-6 relative; a zero qk skips the ratio and forces another pass.
                while (err > eps)
                {
                    df += 1;
                    a = a + 1;
                    c = c + 2;
                    double nk = (a * df);
                    double pk = (pkm1 * c) - (pkm2 * nk);
                    double qk = (qkm1 * c) - (qkm2 * nk);
                    if (qk != 0)
                    {
                        double r = pk / qk;
                        err = Math.Abs((ans - r) / r);
                        ans = r;
                    }
                    else
                    {
                        err = 1;
                    }
                    pkm2 = pkm1;
                    pkm1 = pk;
                    qkm2 = qkm1;
                    qkm1 = qk;

                    // this is the rescaling due to near over/under flow of above determinant calcs.
                    if (Math.Abs(pk) > large)
                    {
                        // All four terms are scaled alike, so the ratios that feed ans do not
                        // change.
                        pkm2 = pkm2 * inverseLarge;
                        pkm1 = pkm1 * inverseLarge;
                        qkm2 = qkm2 * inverseLarge;
                        qkm1 = qkm1 * inverseLarge;
                    }

                } //convergence check

                var t = MoreMaths.Utils.LogGamma(n) + x - (n * Math.Log(x));
                // Staying in log space means e^t is never formed. log1p keeps precision when
                // ans·e^−t is small.
                return t + Utils.Log1p(-ans * Math.Exp(-t));

            }
            else // series summation
            {
                ulong increNum = n;
                double termSummand = 1;
                double runningSum = 1;

                // Adds terms 1, x/(n+1), x²/((n+1)(n+2)), ... until a term is within 1e-6 of the
                // sum; e.g. n = 1 and x = 0.5 sum to (e^0.5 − 1)/0.5 ≈ 1.2974, giving ln 1.2974 ≈
                // 0.26.
                while ((termSummand / runningSum) > eps)
                {
                    increNum += 1;
                    termSummand *= (x / increNum);
                    runningSum += termSummand;
                }

                return Math.Log(runningSum / n);
            }
        }

        protected override double ComputePValue(Instance x)
        {
            // x is counted in first, even on the cached path, which keeps the count that
            // AddInstance later decrements.
            if (instToStrangeness.ContainsKey(x))
            {
                instToStrangeness[x].numValues++;
            }
            double svalueX;
            ulong countGreater = 0;
            ulong countEqual = 0;
            // The cache is used only once the window has filled and x's value already has an
            // entry; otherwise every strangeness in the window is recomputed.
            if (numSeen > (ulong)maxHistory && instToStrangeness.ContainsKey(x))
            {
                svalueX = instToStrangeness[x].strangeness;
            }
            else
            {
                RecomputeCounter++;
                svalueX = ComputeStrangenessValues(x);
                double[] strangenessVals = svalues.ToArray();
                // svalues lines up with the newest queued instances, so the last
                // strangenessVals.Length of them are paired with it by position; duplicate values
                // write to one entry, and the last write stays.
                var hist = instancesQ.Skip(instancesQ.Count - strangenessVals.Length).ToList();
                for (int i = 0; i < hist.Count; i++)
                {
                    if (instToStrangeness.ContainsKey(hist[i]))
                        instToStrangeness[hist[i]].strangeness = strangenessVals[i];
                }
                if (!instToStrangeness.ContainsKey(x))
                {
                    instToStrangeness[x] = new InstanceData()
                    {
                        numValues = 1,
                        strangeness = svalueX
                    };
                }

            }
            // Both counts weight each strangeness by how many queued instances carry it; e.g. a
            // window scoring 0, 0, 1, 3 with x scoring 1 gives countGreater 1 and countEqual 1, so
            // p = (1 + u)/4.
            countGreater = (ulong)instToStrangeness.Where(a=>a.Value.strangeness > svalueX).Select(a=>a.Value.numValues).Sum();
            countEqual = (ulong)instToStrangeness.Where(a => a.Value.strangeness == svalueX).Select(a => a.Value.numValues).Sum();

            double u = randGenerator.NextDouble();

            double smoothedPValue = (countGreater + (u * countEqual)) / (double)instancesQ.Count;

            return smoothedPValue;
        }
    }

    /// <summary>
    /// Cache entry holding the strangeness shared by queued instances with one Value, and how many
    /// such instances are queued.
    /// </summary>
    class InstanceData
    {
        public double strangeness { get; set; }
        public long numValues { get; set; }
    }
}
