/*
 * Runs the program end to end through ProgramRun and checks its printed rows, alerts and written
 * files. The inputs are the built-in test sequence, a generated CSV file and a benchmarks-layout
 * dataset file. Rows picks out table lines by their count of tab-separated fields. TempFolder
 * gives each file test a new directory.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Martingales.Tests
{
    public class ProgramTests
    {
        static string[] Rows(string output, int columns)
        {
            // Trimming '\r' lets both line-ending styles match. Alert lines and any line without
            // exactly that many tab fields are dropped.
            return output.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Split('\t').Length == columns).ToArray();
        }

        static string TempFolder()
        {
            // The "N" format gives 32 hex digits with no dashes, so the name is a single path
            // segment.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Theory]
        [InlineData("power", "median")]
        [InlineData("power", "")]
        [InlineData("power", "distance")]
        [InlineData("power", "percentile")]
        [InlineData("power", "rangepercentile")]
        [InlineData("poweravg", "")]
        [InlineData("poweravg", "distance")]
        [InlineData("poweravg", "percentile")]
        [InlineData("poweravg", "rangepercentile")]
        [InlineData("poweravg", "median")]
        [InlineData("poweravgcache", "")]
        [InlineData("poweravgcache", "distance")]
        [InlineData("poweravgcache", "percentile")]
        [InlineData("poweravgcache", "rangepercentile")]
        [InlineData("poweravgcache", "median")]
        public void TestSequencePrintsARowPerInstanceAndAnAlert(string type, string stype)
        {
            // An empty stype leaves out the -stype option, so the program's default is used.
            string args = "-data test -type " + type + " -thresh 25 -hist 100 -epsilon 0.95" + (stype == "" ? "" : " -stype " + stype);
            var (code, output) = ProgramRun.Run(args);

            Assert.True(code == 0, output);
            var rows = Rows(output, 3);
            // One three-column row is expected for each instance of the test data.
            Assert.Equal(270, rows.Length);
            // The third field is parsed in the current culture and must be a number, not NaN.
            Assert.All(rows, r => Assert.False(double.IsNaN(double.Parse(r.Split('\t')[2]))));
            // The sequence jumps from 5..8 to 15..19 after 200 instances.
            Assert.Contains("!!!!!!!!! Alert : data (", output);
        }

        [Fact]
        public void AllPrintsAHeaderAndFourMartingalesARow()
        {
            var (code, output) = ProgramRun.Run("-data test -type all -thresh 25 -hist 100 -epsilon 0.95");

            Assert.True(code == 0, output);
            var rows = Rows(output, 5);
            // The 271 rows are the header plus the same 270 rows. Each row has the data value and
            // one column per martingale.
            Assert.Equal(271, rows.Length);
            Assert.Equal("data\tPower_p\tPower_Avg_p\tPower_rangep\tPower_Avg_rangep", rows[0]);
            Assert.Contains("Alert", output);
        }

        [Theory]
        [InlineData("distance")]
        [InlineData("percentile")]
        public void CachedAverageEndsWhereTheAverageEnds(string stype)
        {
            string args = " -thresh 25 -hist 100 -epsilon 0.95 -stype " + stype;
            // The last rows are compared as text, so both runs must print the same digits.
            var avg = Rows(ProgramRun.Run("-data test -type poweravg" + args).Out, 3).Last().Split('\t');
            var cached = Rows(ProgramRun.Run("-data test -type poweravgcache" + args).Out, 3).Last().Split('\t');

            Assert.Equal(avg[2], cached[2]);
        }

        [Theory]
        [InlineData(",", "")]
        [InlineData(";", " -delim ;")]
        public void CsvFileWritesARowPerValueAndAlerts(string delim, string delimOption)
        {
            string csv = Path.Combine(TempFolder(), "data.csv");
            var lines = new[] { "time" + delim + "value" }.Concat(Enumerable.Range(0, 150).Select(i =>
                new DateTime(2020, 1, 1).AddMinutes(i).ToString("yyyy-MM-dd HH:mm:ss") + delim + (i < 100 ? 5 + i % 4 : 30 + i % 5)));
            File.WriteAllLines(csv, lines);

            // -index 1 selects the value column, after the time column.
            var (code, output) = ProgramRun.Run("-data " + csv + " -index 1" + delimOption + " -type poweravg -thresh 25 -hist 50 -epsilon 0.95");

            Assert.True(code == 0, output);
            Assert.Contains("Alert", output);
            // The file name is the CSV path plus "poweravg-out.txt". It has one line per value,
            // and the header is not counted.
            var rows = File.ReadAllLines(csv + "poweravg-out.txt");
            Assert.Equal(150, rows.Length);
            Assert.Equal("5", rows[0].Split('\t')[1]);
            Assert.Equal("34", rows[149].Split('\t')[1]);
        }

        [Fact]
        public void DatasetReaderWritesARowPerSeries()
        {
            string file = Path.Combine(TempFolder(), "benchmarks.csv");
            // Forty values: 5 to 8 for the first 30, then 30 to 34.
            var data = string.Join(",", Enumerable.Range(0, 40).Select(i => i < 30 ? 5 + i % 4 : 30 + i % 5));
            // The path contains "benchmarks", so the reader uses that layout: 40 observations,
            // forecast start 30, validation start 10 (NA for s2), history 6. Data begins at the
            // eighth field.
            File.WriteAllLines(file, new[]
            {
                "s1,40,10,30,35,10,6," + data,
                "s2,40,10,30,35,NA,6," + data,
            });

            var (code, output) = ProgramRun.Run("-data datasetreader -file " + file + " -type power -thresh 25 -hist 100 -epsilon 0.95");

            Assert.True(code == 0, output);
            // The output goes to the input path plus "-power.csv", with one line per series.
            var rows = File.ReadAllLines(file + "-power.csv").Select(r => r.Split(',')).ToArray();
            Assert.Equal(2, rows.Length);
            Assert.Equal("s1", rows[0][0]);
            Assert.Equal("s2", rows[1][0]);
            // There are 5 summary fields (name, validation max and mean, forecast max and mean)
            // followed by the 40 martingale values.
            Assert.Equal(45, rows[0].Length);
            var values = rows[0].Skip(5).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            // The validation window is values 10 to 15: it starts at 10 and its length equals the
            // history size, 6.
            Assert.Equal(values.Skip(10).Take(6).Max(), double.Parse(rows[0][1], CultureInfo.InvariantCulture));
            Assert.Equal(values.Skip(30).Max(), double.Parse(rows[0][3], CultureInfo.InvariantCulture));
            // The mean is compared to 9 decimal places.
            Assert.Equal(values.Skip(30).Average(), double.Parse(rows[0][4], CultureInfo.InvariantCulture), 9);
            // A series with NA validation gets NA in both validation columns.
            Assert.Equal(new[] { "NA", "NA" }, rows[1].Skip(1).Take(2));
        }

        [Fact]
        public void TooFewArgumentsPrintUsage()
        {
            var (code, output) = ProgramRun.Run("-data test");

            // Too few arguments must exit with code 1 and print the usage line.
            Assert.Equal(1, code);
            Assert.Contains("Usage: Martingales -data <test|datasetreader>", output);
        }
    }
}
