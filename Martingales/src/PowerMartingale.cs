/*
 * Keeps a power martingale in log space over a sliding window. Each instance's p-value is turned
 * into a log bet by a fixed-epsilon betting function. The returned value is the previous total
 * plus the new bet, minus the bet that falls out of a full window. martingaleValues keeps every
 * total, while bettingValues holds only the window so the oldest bet can be subtracted.
 */
using System.Collections.Generic;
using System.Linq;
using Martingales;
namespace Martingales
{
    public class PowerMartingale : MartingaleBase, IMartingale
    {
        private List<double> martingaleValues, bettingValues;
        private IBettingFunction fixedBettingFunc;
        public PowerMartingale(double bettingEpsilon, int histSize, int strangenessHistSize)
            : this(bettingEpsilon, histSize, strangenessHistSize, GetDefaultStrangeness(strangenessHistSize))
        {
        }
        public PowerMartingale(double bettingEpsilon, int histSize, int strangenessHistSize, IStrangenessFunction sf)
        {
            this.maxMartingaleHistory = histSize;
            this.strangenessHistory = strangenessHistSize;
            this.strangenessFunc = sf;
            this.martingaleValues = new List<double>();
            this.martingaleValues.Add(1);
            this.bettingValues = new List<double>();
            Parameters betParams = new Parameters();
            betParams.Set("fixed-epsilon", bettingEpsilon);
            this.fixedBettingFunc = BettingFunctionFactory.Create(BettingFunctionType.Fixed, betParams);
        }

        public override  double Compute(Instance x)
        {
            AddInstance(x);
            double pvalue = ComputePValue(x);
            double bettingValue = fixedBettingFunc.Compute(pvalue);
            double toDecrement = 0;
            // Once histSize bets are held, the oldest leaves as the new one enters. For example,
            // with histSize 3 and bets a, b, c already held, a new bet d gives previous total + d
            // − a.
            if (bettingValues.Count == maxMartingaleHistory)
            {
                toDecrement = bettingValues[0];
                bettingValues.RemoveAt(0);
            }
            bettingValues.Add(bettingValue);
            double toReturn = martingaleValues.Last() + bettingValue - toDecrement;
            martingaleValues.Add(toReturn);
            AddToOutput(x, toReturn);
            return toReturn;
        }

        public override void Reset()
        {
            // Reset overwrites the last total with 0 so the next sum restarts from zero. It also
            // empties the window so no earlier bet is subtracted later.
            martingaleValues[martingaleValues.Count - 1] = 0;
            bettingValues.Clear();
        }
    }
}
