/*
 * Starts the built Martingales.exe under mono with the given arguments, then returns its exit code
 * and its output.
 */
using System.Diagnostics;
using System.IO;

namespace Martingales.Tests
{
    /// <summary>
    /// Runs the built Martingales.exe under mono, as a user would.
    /// </summary>
    static class ProgramRun
    {
        public static (int Code, string Out) Run(string args)
        {
            string exe = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Martingales.exe");
            // The exe path is quoted so a space in it survives. The arguments are appended as
            // given.
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var p = Process.Start(info))
            {
                // Stdout is read to its end before stderr, so the text holds all of stdout first,
                // not interleaved.
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
                return (p.ExitCode, output);
            }
        }
    }
}
