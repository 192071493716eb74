using System.Linq;
using Xunit;

namespace Martingales.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void TestSequencePowerMedianPrintsRowsAndAlert()
        {
            var (code, output) = ProgramRun.Run("-data test -type power -thresh 25 -hist 100 -epsilon 0.95 -stype median");

            Assert.True(code == 0, output);
            var rows = output.Split('\n').Where(l => l.Split('\t').Length == 3).ToList();
            Assert.Equal(270, rows.Count);
            Assert.All(rows, r => double.Parse(r.Split('\t')[2]));
            // The sequence jumps from 5..8 to 15..19 at instance 200.
            Assert.Contains("Alert : data (2", output);
        }
    }
}
