/*
 * Runs four martingales side by side over the same instances and reports their mean. The
 * constructor writes settings into one Parameters object, builds a power and a power-average
 * martingale with percentile strangeness, then a second pair with range-percentile strangeness,
 * and adds a tab-separated header to outputs. Each Compute call feeds the instance to all four in
 * that order, appends a row holding the value and each result rounded to two places, and returns
 * their average; Reset passes through to each martingale.
 */
using System;
using System.Linq;

namespace Martingales
{
    class AllMartingales : MartingaleBase
    {
        IMartingale[] martingales;
        public AllMartingales(Parameters pars)
            : base()
        {
            martingales = CreateMartingales(pars);
        }

        public override double Compute(Instance x)
        {
            string outline = x.Value.ToString();

            double[] eachMartingale = new double[martingales.Count()];
            for (int i = 0; i < martingales.Count(); i++)
            {
                eachMartingale[i] = martingales[i].Compute(x);
                outline += "\t" + Math.Round(eachMartingale[i], 2);
            }

            outputs.Add(outline);

            return eachMartingale.Average();
        }

        public override void Reset()
        {
            foreach (IMartingale m in martingales)
            {
                m.Reset();
            }
        }

        private IMartingale[] CreateMartingales(Parameters pars)
        {
            object ph = pars.Get("power-history-size");
            // The value is unboxed straight to int, so power-history-size must be set and stored
            // as an int, or this line throws.
            pars.Set("history-size", (int)ph);

            // Both pairs are built from the same pars, so these Set calls must come before the
            // factory calls that should see them.
            pars.Set("strangeness-function-type", StrangenessFunctionType.Percentile);
            pars.Set("percentile-number", 95);

            IMartingale[] mparray = new IMartingale[4];

            mparray[0] = MartingaleFactory.CreateMartingale(MartingaleType.Power, pars);
            mparray[1] = MartingaleFactory.CreateMartingale(MartingaleType.PowerAvg, pars);

            pars.Set("strangeness-function-type", StrangenessFunctionType.RangePercentile);
            pars.Set("percentile-number", 5);

            mparray[2] = MartingaleFactory.CreateMartingale(MartingaleType.Power, pars);
            mparray[3] = MartingaleFactory.CreateMartingale(MartingaleType.PowerAvg, pars);

            outputs.Add("data"
                + "\t" + "Power_p"
                + "\t" + "Power_Avg_p"
                + "\t" + "Power_rangep"
                + "\t" + "Power_Avg_rangep"
                );

            return mparray;
        }
    }
}
