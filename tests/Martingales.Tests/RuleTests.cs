/*
 * Checks percentile interpolation, p-values with random tie-breaking, log-martingale values,
 * strangeness scores, the windows read from dataset files, and option parsing. Several tests
 * replay a generator seeded with 123 in step with the code under test. They draw once per computed
 * p-value, so the expected tie-breaking draw u matches the one the code makes, and the order of
 * draws matters. Expected values are worked out by hand, or by numerical integration for the
 * averaged power martingale.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Martingales.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Builds instances in ascending order, since percentile and the strangeness functions here
        /// are handed the sorted history.
        /// </summary>
        static List<Instance> Sorted(params double[] values)
        {
            return values.OrderBy(v => v).Select(v => InstanceFactory.CreateInstance(v)).ToList();
        }

        [Fact]
        public void Percentile()
        {
            Assert.Equal(2.5, Utils.percentile(Sorted(1, 2, 3, 4), 50), 9);
            // Both fit linear interpolation at rank (n - 1) * p / 100: 10 gives rank 0.3, so 1 +
            // 0.3 = 1.3, and 50 gives rank 1.5, so 2.5.
            Assert.Equal(1.3, Utils.percentile(Sorted(1, 2, 3, 4), 10), 9);
            // One value answers every percentile, 100 and any larger percentile give the largest
            // value, and an empty list throws.
            Assert.Equal(7, Utils.percentile(Sorted(7), 10));
            Assert.Equal(4, Utils.percentile(Sorted(1, 2, 3, 4), 100));
            Assert.Equal(4, Utils.percentile(Sorted(1, 2, 3, 4), 120));
            Assert.Throws<ArgumentException>(() => Utils.percentile(Sorted(), 50));
        }

        /// <summary>
        /// Scores an instance by its value.
        /// </summary>
        class ValueStrangeness : IStrangenessFunction
        {
            public double ComputeStrangeness(Instance x, List<Instance> history, List<Instance> sortedHistory)
            {
                return x.Value;
            }

            public bool RecomputeStrangnessInWindow { get { return true; } }
        }

        /// <summary>
        /// Reaches the protected p-value path of MartingaleBase with a history of 10 and the value
        /// as its score; Compute and Reset are stubbed because only ComputePValue is under test.
        /// </summary>
        class PValueProbe : MartingaleBase
        {
            public PValueProbe()
            {
                strangenessHistory = 10;
                strangenessFunc = new ValueStrangeness();
            }

            public double PValue(double v)
            {
                var x = InstanceFactory.CreateInstance(v);
                // The instance joins the history before scoring, so x is counted among its own
                // ties.
                AddInstance(x);
                return ComputePValue(x);
            }

            public override double Compute(Instance x) { return 0; }

            public override void Reset() { }
        }

        [Fact]
        public void PValueCountsGreaterScoresAndTiesByADraw()
        {
            var probe = new PValueProbe();
            var rand = new Random(123);
            // Each PValue call consumes one draw, so the test discards one draw per call to stay
            // in step with the seeded generator.
            probe.PValue(2);
            rand.NextDouble();
            probe.PValue(3);
            rand.NextDouble();
            probe.PValue(0);
            rand.NextDouble();

            // Scores {2, 3, 0, 0}: two are greater and two tie with x, x among them.
            double u = rand.NextDouble();
            // p = (greater + u * ties) / n, here (2 + 2u) / 4, with u the fourth draw.
            Assert.Equal((2 + u * 2) / 4, probe.PValue(0), 12);
        }

        [Fact]
        public void PowerMartingaleRestartsFromItsNextBet()
        {
            IMartingale m = new PowerMartingale(0.95, 2, 10, new ValueStrangeness());
            var rand = new Random(123);
            for (int i = 0; i < 3; i++)
            {
                m.Compute(InstanceFactory.CreateInstance(5));
                // Three draws match the three pre-reset p-values; after Reset the next draw is
                // still the fourth, so Reset clears the bets without reseeding.
                rand.NextDouble();
            }
            m.Reset();

            // Every score ties, so p = u; the bets from before the reset no longer count.
            double u = rand.NextDouble();
            // ln(epsilon * p^(epsilon - 1)) with epsilon = 0.95 and p = u, a single bet on the log
            // scale.
            Assert.Equal(Math.Log(0.95) - 0.05 * Math.Log(u), m.Compute(InstanceFactory.CreateInstance(5)), 12);
        }

        [Fact]
        public void StrangenessOfNegativeAndChangingHistories()
        {
            var negative = Sorted(-20, -19, -18, -17);
            // Shifted by 20: median 1.5 and x 15 give floor(16 / 1.5) = 10.
            Assert.Equal(10, new MedianStrangeness(10).ComputeStrangeness(InstanceFactory.CreateInstance(-5), negative, negative));

            var range = new RangePercentileStrangeness(100, 10);
            var wide = Sorted(Enumerable.Range(1, 100).Select(v => (double)v).ToArray());
            var narrow = Sorted(1, 2, 3, 4, 5, 6, 7, 8, 9, 10);
            // The 10th to 90th percentile band of 1 to 100 is 10.9 to 90.1, so 50 lies inside and
            // scores 0.
            Assert.Equal(0, range.ComputeStrangeness(InstanceFactory.CreateInstance(50), wide, wide));
            // Band 1.9 to 9.1 of the current history: floor(50 / 9.1) = 5.
            Assert.Equal(5, range.ComputeStrangeness(InstanceFactory.CreateInstance(50), narrow, narrow));
            var low = Sorted(-10, -9, -8, -7, -6, -5, -4, -3, -2, -1);
            // This score is not checked; the next expectation is worked from the current history
            // alone.
            range.ComputeStrangeness(InstanceFactory.CreateInstance(-100), low, low);
            // Band -9.1 to -1.9, shifted by 10 with x: floor(15 / 8.1) = 1.
            Assert.Equal(1, range.ComputeStrangeness(InstanceFactory.CreateInstance(5), low, low));
        }

        /// <summary>
        /// Columns marked x are skipped, and NA in place of the validation figure yields start -1
        /// and length 0.
        /// </summary>
        [Theory]
        [InlineData("benchmarks", "s,50,6,30,35,12,6", 6, 19, 6, 37, 20)]
        [InlineData("benchmarks", "s,50,6,30,35,NA,6", 6, -1, 0, 37, 20)]
        [InlineData("mc1001", "s,50,x,x,x,x,x,30,x,12,6", 6, 23, 6, 41, 20)]
        [InlineData("m2call", "s,x,50,x,x,25,x,12,6", 6, 21, 6, 34, 25)]
        [InlineData("m3c", "s,50,x,x,x,x,x,30,x,NA,6", 6, -1, 0, 41, 20)]
        public void DatasetWindows(string format, string meta, int history, int valStart, int valLength, int forecastStart, int forecastLength)
        {
            // A fresh temp path per case; the layout name ends the file name, which is how the
            // layout reaches the reader, as it gets only the path.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + format + ".csv");
            // One row: the metadata columns, then the series 1, 2, 3, 4.
            File.WriteAllText(file, meta + ",1,2,3,4\n");
            var reader = new DatasetsReader(file);

            Assert.True(reader.HasNextDataset());
            Assert.Equal("s", reader.DatasetName);
            Assert.Equal(history, reader.HistorySize);
            Assert.Equal(valStart, reader.ValidationWindowStart);
            Assert.Equal(valLength, reader.ValidationWindowLength);
            Assert.Equal(forecastStart, reader.ForecastWindowStart);
            Assert.Equal(forecastLength, reader.ForecastWindowLength);
            // The series' values start after the layout's metadata columns.
            Assert.Equal(1, reader.NextDataset().GetNext().Value);
            Assert.False(reader.HasNextDataset());
        }

        [Fact]
        public void OptionsParse()
        {
            var o = Options.Parse(new[] { "-hist", "100", "-type", "power" });

            // The same text converts to double or int; absent keys give null for strings and 0 for
            // ints.
            Assert.Equal(100.0, o.Get<double>("hist"));
            Assert.Equal(100, o.Get<int>("hist"));
            Assert.Equal("power", o.Get<string>("type"));
            Assert.Null(o.Get<string>("stype"));
            Assert.Equal(0, o.Get<int>("index"));
            // Two flag-value pairs count as two parameters and the clone keeps them; a key without
            // a leading dash throws.
            Assert.Equal(2, o.clone().NumParams);
            Assert.Throws<ArgumentException>(() => Options.Parse(new[] { "hist", "100" }));
        }

        /// <summary>
        /// ln of the mixture over epsilon of the power martingales, the integral from 0 to 1 of
        /// the product of epsilon p^(epsilon-1), by Simpson's rule.
        /// </summary>
        static double LogMixture(double[] pvalues)
        {
            // Simpson's rule needs an even step count; weights run 1, 4, 2, ..., 4, 1 and the sum
            // is scaled by h / 3 with h = 1 / steps, hence 3.0 * steps.
            int steps = 20000;
            double sum = 0;
            for (int i = 0; i <= steps; i++)
            {
                // At e = 0 each factor is 0 times p^-1, so that endpoint adds 0 when every p is
                // positive.
                double e = (double)i / steps;
                double f = pvalues.Select(p => e * Math.Pow(p, e - 1)).Aggregate(1.0, (a, b) => a * b);
                sum += f * (i == 0 || i == steps ? 1 : (i % 2 == 1 ? 4 : 2));
            }
            return Math.Log(sum / (3.0 * steps));
        }

        [Theory]
        [InlineData(false, 4)] // constant values: every score ties, p = u
        [InlineData(true, 6)]  // rising values: x alone scores highest, p = u / window
        public void PowerAverageLogMartingale(bool rising, int count)
        {
            IMartingale m = new PowerMartingaleAverage(100, 100, new ValueStrangeness());
            var rand = new Random(123);
            // The expected p-values replay the same seed, with i + 1 as the window size for rising
            // input.
            var pvalues = new double[count];
            double result = 0;
            for (int i = 0; i < count; i++)
            {
                result = m.Compute(InstanceFactory.CreateInstance(rising ? i : 5));
                pvalues[i] = rand.NextDouble() / (rising ? i + 1 : 1);
            }

            // Rising input divides each p by its window size, which pushes b past count + 1.
            double b = -pvalues.Sum(p => Math.Log(p));
            // The continued fraction serves b > 1 and b > n (n = count + 1), the series the rest.
            Assert.Equal(rising, b > 1 && b > count + 1);
            // Both cases must match the numerical mixture to 4 decimal places, whichever branch
            // runs.
            Assert.Equal(LogMixture(pvalues), result, 4);
        }
    }
}
