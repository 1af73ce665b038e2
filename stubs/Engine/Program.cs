// Stand-in for the external engine program (LANNOLOR.Mike1D.Application.exe): it loads and
// validates the project file with the engine stand-in, then steps a short run, appending log lines
// to <file>.log and percentages to <file>._spi_, and stops early when <file>._kill_ appears.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Mike1DDataAccess;

namespace LANNOLOR.Mike1D.Application
{
    public static class Program
    {
        private const int Steps = 20;
        private const int StepMilliseconds = 150;

        /// <summary>Usage: [-mz|-gui] "file". Exit code 0: completed, 1: failed, 2: stopped.</summary>
        public static int Main(string[] args)
        {
            string file = args.LastOrDefault(a => !a.StartsWith("-"));
            if (file == null)
            {
                Console.Error.WriteLine("Usage: LANNOLOR.Mike1D.Application.exe [-mz|-gui] \"<file>\"");
                return 1;
            }
            string log = Path.ChangeExtension(file, ".log");
            string progress = Path.ChangeExtension(file, "._spi_");
            string kill = Path.ChangeExtension(file, "._kill_");
            Action<string> write = line => File.AppendAllText(log, line + Environment.NewLine);

            write("Loading " + Path.GetFileName(file));
            var diagnostics = new Diagnostics("Load");
            try
            {
                Mike1DData data = new Mike1DBridge().Open(Connection.Create(new FilePath(file)), diagnostics);
                if (diagnostics.ErrorCountRecursive == 0)
                    diagnostics.Append(data.Validate());
            }
            catch (Exception ex)
            {
                write("ERROR: " + ex.Message);
                return 1;
            }
            var report = new DiagnosticsHandler();
            report.MessageEvent += (type, message) => write(type.ToString().ToUpperInvariant() + ": " + message);
            report.Report(diagnostics);
            if (diagnostics.ErrorCountRecursive > 0)
            {
                write("Simulation failed");
                return 1;
            }
            write("Simulation started");
            for (int step = 1; step <= Steps; step++)
            {
                if (File.Exists(kill))
                {
                    write("Simulation stopped");
                    return 2;
                }
                Thread.Sleep(StepMilliseconds);
                write(string.Format("Time step {0} of {1}", step, Steps));
                File.AppendAllText(progress, (100 * step / Steps) + Environment.NewLine);
            }
            write("Simulation completed");
            return 0;
        }
    }
}
