/*
 * Drives LannolorEngineSimpleLauncher directly against the engine program in the test output
 * folder, without the shell; the last test covers FileMonitor. Each test builds a Run, which
 * writes a fresh valid project and records every status and run-time callback from the launcher.
 * The tests cover a soft end, a hard end, starting again during a run, following an engine that is
 * already running, and stopping the monitor while the engine goes on. Each test waits on recorded
 * callbacks, or on the engine's log file, before it asserts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;
using Status = LANNOLOR.Amelia.SimulationModule.LannolorEngineSimpleLauncher.EngineStatusType;
using Info = LANNOLOR.Amelia.SimulationModule.LannolorEngineSimpleLauncher.EngineRTInfoType;

namespace LANNOLOR.Amelia.SimulationModule.Tests
{
    /// <summary>The launcher's public calls on the engine program.</summary>
    public class LauncherTests
    {
        private const string Engine = "LANNOLOR.Mike1D.Application.exe";

        /// <summary>A launcher on a new valid project, recording what it reports.</summary>
        private class Run
        {
            public readonly string Project = TestHelpers.WriteProject(TestHelpers.ValidProject);
            public readonly LannolorEngineSimpleLauncher Launcher;
            /// <summary>
            /// One lock object, _statuses, guards all three lists. Callbacks and the test's reads
            /// therefore never touch a list at the same time.
            /// </summary>
            private readonly List<string> _log = new List<string>();
            private readonly List<string> _progress = new List<string>();
            private readonly List<Status> _statuses = new List<Status>();

            public Run()
            {
                Launcher = new LannolorEngineSimpleLauncher(Project, Engine);
                Launcher.ExtraArguments.Add("-mz");
                Launcher.EngineStatusCB += type => { lock (_statuses) _statuses.Add(type); };
                Launcher.EngineRTInfoCB += (type, sa) =>
                {
                    // LogUpdate lines go to the log list, and every other info type goes to the
                    // progress list.
                    lock (_statuses) (type == Info.LogUpdate ? _log : _progress).AddRange(sa);
                };
            }

            public string Log
            {
                // The lines are joined with "\n". An expected ending such as "Simulation
                // stopped\n" therefore means the last reported line was empty and the one before
                // it was "Simulation stopped".
                get { lock (_statuses) return string.Join("\n", _log); }
            }

            public string[] Progress
            {
                // Empty entries are dropped so the tests can pass every entry to int.Parse.
                get { lock (_statuses) return _progress.Where(p => p.Length > 0).ToArray(); }
            }

            public bool Has(Status status)
            {
                lock (_statuses) return _statuses.Contains(status);
            }
        }

        [Fact]
        public void SoftEndStopsTheEngineThroughTheKillFile()
        {
            var run = new Run();
            run.Launcher.Start();
            TestHelpers.Pump(() => run.Log.Contains("Time step 2"));
            // A soft end (true) lets the engine finish by writing "Simulation stopped" itself, as
            // the first assertion checks.
            run.Launcher.End(true);
            TestHelpers.Pump(() => run.Has(Status.SimEnd));

            Assert.EndsWith("Simulation stopped\n", run.Log);
            Assert.Equal(new[] { "Loading project.txt", "Simulation started", "Time step 1 of 20" }, run.Log.Split('\n').Take(3));
            // Progress must never decrease: the parsed list has to equal its sorted copy. For
            // example, 5, 10, 10, 20 passes, but 10, 5 fails.
            Assert.Equal(run.Progress.Select(p => int.Parse(p)).OrderBy(p => p), run.Progress.Select(p => int.Parse(p)));
            Assert.True(run.Launcher.IsEngineExit);
        }

        [Fact]
        public void HardEndKillsTheEngine()
        {
            var run = new Run();
            run.Launcher.Start();
            TestHelpers.Pump(() => run.Has(Status.SimStart));
            // The priority starts at 3, and the setter's value reads back unchanged.
            Assert.Equal(3, run.Launcher.PrcPriority);
            run.Launcher.PrcPriority = 2;
            Assert.Equal(2, run.Launcher.PrcPriority);
            // The flag is set before Suspend and must still be true afterwards. It is cleared
            // again before the hard end.
            run.Launcher.IsEngineSuspend = true;
            run.Launcher.Suspend();
            Assert.True(run.Launcher.IsEngineSuspend);
            run.Launcher.IsEngineSuspend = false;
            run.Launcher.End(false);
            TestHelpers.Pump(() => run.Has(Status.SimEnd), 2000);

            // With "Simulation started" removed, no "Simulation" may remain. The killed engine
            // wrote neither a completed nor a stopped line.
            Assert.DoesNotContain("Simulation", run.Log.Replace("Simulation started", ""));
        }

        [Fact]
        public void StartingAgainKillsTheRunningEngineAndRunsAnew()
        {
            var run = new Run();
            run.Launcher.Start();
            TestHelpers.Pump(() => run.Log.Contains("Time step 2"));
            // The second Start happens while the first run is past step 2. Any message box it
            // raises is answered with OK, and none is expected.
            Assert.Empty(TestHelpers.AnswerMessageBoxes(System.Windows.Forms.DialogResult.OK, () =>
            {
                run.Launcher.Start();
                TestHelpers.Pump(() => run.Has(Status.SimEnd));
            }));

            Assert.EndsWith("Simulation completed\n", run.Log);
            // Exactly one completed line means the first run was ended and only the new one
            // finished.
            Assert.Equal(1, run.Log.Split('\n').Count(line => line == "Simulation completed"));
        }

        [Fact]
        public void ProcessIdFollowsAnEngineAlreadyRunning()
        {
            var run = new Run();
            string folder = Path.GetDirectoryName(run.Project);
            // The engine is started by hand in the project's folder, with the project named
            // relative to that folder. The launcher has no part in this start.
            Process engine = Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Engine), "-mz project.txt")
            {
                UseShellExecute = false,
                WorkingDirectory = folder
            });
            // With ProcessID set before Start, the launcher follows the running engine. Its log
            // from the first line and its final progress of "100" still reach the callbacks.
            run.Launcher.ProcessID = engine.Id;
            run.Launcher.Start();
            TestHelpers.Pump(() => run.Has(Status.SimEnd));

            Assert.StartsWith("Loading project.txt", run.Log);
            Assert.EndsWith("Simulation completed\n", run.Log);
            Assert.Equal("100", run.Progress.Last());
        }

        [Fact]
        public void StopMonitorLeavesTheEngineRunning()
        {
            var run = new Run();
            run.Launcher.Start();
            TestHelpers.Pump(() => run.Has(Status.SimStart));
            run.Launcher.StopMonitor();
            string log = Path.ChangeExtension(run.Project, ".log");
            // The engine keeps running and writes its own log file to completion.
            TestHelpers.Pump(() => File.Exists(log) && File.ReadAllText(log).Contains("Simulation completed"));
            TestHelpers.Wait(500);

            // After the extra wait, the launcher has reported neither the end status nor the
            // completed line.
            Assert.False(run.Has(Status.SimEnd));
            Assert.DoesNotContain("Simulation completed", run.Log);
        }

        [Fact]
        public void FileMonitorReturnsOnlyTextAppendedSinceItsLastRead()
        {
            string file = TestHelpers.WriteProject();
            var monitor = new FileMonitor(file + ".missing");
            // A file that does not exist reads as no lines.
            Assert.Empty(monitor.ReadFile());
            File.WriteAllText(file + ".missing", "a\nb");
            Assert.Equal(new[] { "a", "b" }, monitor.ReadFile());
            File.AppendAllText(file + ".missing", "c\n");
            // Only the appended text is returned, split at "\n". The file becomes "a\nbc\n", yet
            // "c" comes back apart from "b", with an empty last entry from the trailing newline.
            Assert.Equal(new[] { "c", "" }, monitor.ReadFile());
            // With nothing appended since the last read, the result is empty.
            Assert.Empty(monitor.ReadFile());
            monitor.CloseFile();
        }
    }
}
