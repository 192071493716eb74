/*
 * Tests a power martingale built by MartingaleFactory on a flat series followed by a slow trend,
 * and checks that FileDataSequence writes each value beside its martingale.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Martingales.Tests
{
    public class FactoryTests
    {
        [Theory]
        [InlineData(StrangenessFunctionType.SlowPosTrend, 99.0, 1.0)]
        [InlineData(StrangenessFunctionType.SlowNegTrend, 1.0, -1.0)]
        public void TrendMartingaleRisesOnASlowTrend(StrangenessFunctionType type, double percentile, double direction)
        {
            var pars = new Parameters();
            pars.Set("power-history-size", 100);
            pars.Set("history-size", 100);
            pars.Set("power-betting-epsilon", 0.95);
            pars.Set("percentile-number", percentile);
            pars.Set("strangeness-function-type", type);
            IMartingale m = MartingaleFactory.CreateMartingale(MartingaleType.Power, pars);

            // The fixed seed 7 makes the noise, and so the martingale values, repeat on every run.
            var rand = new Random(7);
            var start = new DateTime(2020, 1, 1);
            double flat = 0;
            // Gives 100 flat values in [100, 101), one minute apart.
            for (int i = 0; i < 100; i++)
                flat = m.Compute(InstanceFactory.CreateInstance(100 + rand.NextDouble(), start.AddMinutes(i)));
            double trend = 0;
            // The trend is half a unit a step in the chosen direction. With direction 1, step 99
            // reaches 101 + 49.5 plus noise.
            for (int i = 0; i < 100; i++)
                trend = m.Compute(InstanceFactory.CreateInstance(101 + direction * i * 0.5 + rand.NextDouble(), start.AddMinutes(100 + i)));
            // The trend must end more than ln 25 ≈ 3.22 above the flat phase's last value.
            Assert.True(trend > flat + Math.Log(25), flat + " -> " + trend);
        }

        [Fact]
        public void FileDataSequenceDumpsValueAndMartingalePerLine()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "2020-01-01,5", "2020-01-02,6", "2020-01-03,7" });
            // The 1 is passed as the column index, so the values are 5, 6 and 7, which the
            // expected lines pair with the martingales.
            var seq = new FileDataSequence(file, 1);

            seq.DumpOutput(new[] { "0.1", "0.2", "0.3" }, file + ".out");

            Assert.Equal(new[] { "5,0.1", "6,0.2", "7,0.3" }, File.ReadAllLines(file + ".out"));
            // Three values with only one martingale must throw. Assert.Throws passes only if the
            // type is exactly Exception.
            Assert.Throws<Exception>(() => seq.DumpOutput(new[] { "0.1" }, file + ".out"));
        }
    }
}
