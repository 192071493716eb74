/*
 * Derives a log martingale value from a sliding window of p-values. b is kept equal to the sum of
 * −log p over the window. The value for n window entries is ComputeLogMartingale(n + 1, b), which
 * chooses between a continued-fraction evaluation and a series expansion depending on b. Reset
 * empties the window and zeroes b.
 */
using Martingales;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Martingales
{
    /// <summary>
    /// Derived from the power martingale without computing the power martingale
    /// </summary>
    [Serializable]
    public class PowerMartingaleAverage : MartingaleBase, IMartingale
    {

        private Queue<double> pvalues;
        private double b;
        int numSeen;
        public PowerMartingaleAverage(int histSize, int strangenessHist) 
            : this( histSize, strangenessHist, GetDefaultStrangeness(strangenessHist))
        {
        }
        public PowerMartingaleAverage(int histSize, int strangenessHistSize, IStrangenessFunction sf)
        {
            this.maxMartingaleHistory = histSize;
            this.strangenessHistory = strangenessHistSize;
            this.strangenessFunc = sf;
            this.pvalues = new Queue<double>();
            this.numSeen = 0;
            this.b = 0;
        }

      override 
        public double
        Compute(Instance x)
        {
            AddInstance(x);
            double newPval = ComputePValue(x);
            // Until the window is full, the removed value counts as p = 1, whose log is 0, so
            // nothing is subtracted.
            double oldPval = 1.0;
            if (this.pvalues.Count == this.maxMartingaleHistory)
            {
                oldPval = this.pvalues.Dequeue();
            }
            this.pvalues.Enqueue(newPval);
            // The sum is updated incrementally instead of being recomputed. For example, p-values
            // 0.5 and then 0.25 give b = 0.693 + 1.386 ≈ 2.079.
            this.b = this.b - Math.Log(newPval) + Math.Log(oldPval);

            // This equals the window count, which is capped at maxMartingaleHistory.
            this.numSeen = this.pvalues.Count;
            
            double toReturn = ComputeLogMartingale( this.numSeen + 1, this.b);
            AddToOutput(x, toReturn);
            return toReturn;
        }

        public override void Reset()
        {
            this.b = 0.0;
            this.pvalues.Clear();
            this.numSeen = 0;
        }

   /// <summary>
   /// Returns a log result for order n at x. The continued fraction is used when x exceeds both 1
   /// and n, and the series otherwise. Example: x = 0 and n = 2 (first instance with p = 1) take
   /// the series branch; ans stays 1, giving log(1/2) ≈ −0.693.
   /// </summary>
   private double  ComputeLogMartingale( int n,  double  x)
    {
        double
            tol = 1e-06,
            large = 4503599627370496.0,
            inverseLarge = 2.220446049250313E-16,
            ans,
            a,
            c,
            err,
            i,
            r,
            pk,
            qk,
            nk,
            pkm1,
            pkm2,
            qkm1,
            qkm2,
            t,
            df;

        /* Continued fraction computation. */
        if (x > 1.0 && x > n)
        {
            a = 1.0 - n;
            c = x + a + 1.0;
            df = 0.0;
            pkm2 = 1.0;
            qkm2 = x;
            pkm1 = x + 1.0;
            qkm1 = c * x;
            ans = pkm1 / qkm1;
            err = 1.0;

            // The fraction is iterated until two successive approximants differ by less than the
            // relative tolerance of 1e-6.
            while (err > tol)
            {
                df = df + 1.0;
                a = a + 1.0;
                c = c + 2.0;
                nk = a * df;
                pk = pkm1 * c - pkm2 * nk;
                qk = qkm1 * c - qkm2 * nk;

                if (qk != 0.0)
                {
                    r = pk / qk;
                    err = Math.Abs( (ans - r) / r);
                    ans = r;
                }
                else
                {
                    err = 1.0;
                }

                pkm2 = pkm1;
                pkm1 = pk;
                qkm2 = qkm1;
                qkm1 = qk;

                // When pk grows past large, all four recurrence terms are scaled down by the same
                // factor. This keeps them finite and leaves the ratio pk/qk unchanged.
                if (Math.Abs(pk) > large)
                {
                    pkm2 = pkm2 * inverseLarge;
                    pkm1 = pkm1 * inverseLarge;
                    qkm2 = qkm2 * inverseLarge;
                    qkm1 = qkm1 * inverseLarge;
                }
            }

            // t is log(Γ(n)·e^x / x^n). The return value is t + log(1 − ans·e^−t), which equals
            // log(e^t − ans) computed with Log1p.
            t = MoreMaths.Utils.LogGamma(n) + x - n * Math.Log(x);
      
            // pdf(z) = xn-1 e-x / Gamma(n)
            return t + Utils.Log1p( -1 * ans * Math.Exp(-1 * t));
        }

        /* Series expansion. */
        i = n;
        // The series sums 1 + x/(n+1) + x²/((n+1)(n+2)) + …, stopping once the last term is at
        // most 1e-6 of the total. It then returns log(sum / n).
        r = 1.0;
        ans = 1.0;
        while ((r / ans) > tol)
        {
            i = i + 1.0;
            r = r * (x / i);
            ans = ans + r;
        }

        return Math.Log(ans / n);
    }//logIncompleteGamma
    } // PowerMartingaleAverage
}
