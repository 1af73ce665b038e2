/*
 * Tests the in-process engine run shown in SimulationRunMonitor, started with StartSimulation
 * instead of the run command. The monitor's controls are read by name through Text. The shell's
 * log box shows what the run publishes to the host. The tests cover a run to completion, suspend,
 * resume and halt, and three inputs that fail.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using LANNOLOR.Amelia.DataModule.Interface.DataType;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.Shell;
using LANNOLOR.Amelia.SimulationModule.Constants;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Xunit;

namespace LANNOLOR.Amelia.SimulationModule.Tests
{
    /// <summary>The engine run in-process, in the simulation monitor.</summary>
    public class InProcessRunTests
    {
        /// <summary>Shows the monitor as the in-process command does behind the licence check.</summary>
        private static SimulationRunMonitor ShowMonitor(ShellForm shell)
        {
            var monitor = (SimulationRunMonitor)shell.RootWorkItem.WorkItems["SimulationWorkItem"].SmartParts[ViewNames.SimulationRunMonitor];
            shell.RootWorkItem.Workspaces["DockManagerWorkspace"].Show(monitor);
            return monitor;
        }

        private static string Text(Control monitor, string name)
        {
            // Searches nested controls too. If no control has the name, the [0] throws instead of
            // giving null.
            return monitor.Controls.Find(name, true)[0].Text;
        }

        [Fact]
        public void RunShowsStatesProgressAndTimesAndPublishesTheResult()
        {
            string project = TestHelpers.WriteProject(TestHelpers.ValidProject);
            using (var shell = TestHelpers.OpenShell(project))
            {
                ((IMConfigurationTable)shell.RootWorkItem.Services.Get<IDataTableContainer>()["m_Configuration"]).RunHD();
                SimulationRunMonitor monitor = ShowMonitor(shell);
                var log = TestHelpers.Find<TextBox>(shell, "logTextBox");
                monitor.StartSimulation(project);
                // The shell enabled this command when it opened the project. Checking it right
                // after StartSimulation shows that starting disables it at once; the last
                // assertion shows the end of the run enables it again.
                Command command = shell.RootWorkItem.WorkItems["SimulationWorkItem"].Commands[CommandNames.RunMIKE1DInProcess];
                Assert.Equal(CommandStatus.Disabled, command.Status);
                TestHelpers.Pump(() => log.Text.Contains("Run HD finished"));

                Assert.Contains("Run HD finished: " + Path.Combine(Path.GetDirectoryName(project), "HD1.res1d"), log.Text);
                // This line is written by the shell's UpdateSimSummaryTools subscription, so the
                // run also fires that topic.
                Assert.Contains("Simulation summary tools updated", log.Text);
                // The node and link counts come from the project written from
                // TestHelpers.ValidProject.
                Assert.Contains("Info: Setup project loaded: 2 nodes, 1 links", Text(monitor, "listBoxLog"));
                Assert.Equal("Simulation Completed", Text(monitor, "textBoxMessage"));
                Assert.Equal("2000-01-02 00:00:00", Text(monitor, "textBoxEndTime"));
                Assert.Equal(100, TestHelpers.Find<ProgressBar>(monitor, "progressBarLog").Value);
                Assert.Equal(CommandStatus.Enabled, command.Status);
            }
        }

        [Fact]
        public void SuspendPausesAndResumesAndHaltStops()
        {
            string project = TestHelpers.WriteProject(TestHelpers.ValidProject);
            using (var shell = TestHelpers.OpenShell(project))
            {
                SimulationRunMonitor monitor = ShowMonitor(shell);
                var suspend = TestHelpers.Find<Button>(monitor, "buttonSuspendResume");
                var halt = TestHelpers.Find<Button>(monitor, "buttonHalt");
                var progress = TestHelpers.Find<ProgressBar>(monitor, "progressBarLog");
                monitor.StartSimulation(project);
                // The click is made only once the button is usable and progress has moved past 0,
                // so a run in progress is paused.
                TestHelpers.Pump(() => suspend.Enabled && progress.Value > 0);

                suspend.PerformClick();
                TestHelpers.Pump(() => Text(monitor, "textBoxMessage") == "Simulation Paused");
                int paused = progress.Value;
                TestHelpers.Wait(1000);
                // A second of waiting without any change in the bar shows that the pause holds.
                Assert.Equal(paused, progress.Value);

                suspend.PerformClick();
                // This is checked without waiting, so resuming sets the message within the click.
                // The expected strings differ in case: "Paused" but "running".
                Assert.Equal("Simulation running", Text(monitor, "textBoxMessage"));
                TestHelpers.Pump(() => progress.Value > paused);

                halt.PerformClick();
                TestHelpers.Pump(() => Text(monitor, "textBoxMessage") == "Simulation stopped");
                Assert.Contains("Simulation stopped", Text(monitor, "listBoxLog"));
                Assert.False(halt.Enabled);
                // A halted run stops short of a full bar.
                Assert.True(progress.Value < 100);
            }
        }

        [Fact]
        public void MissingOrFaultyProjectsFailInRed()
        {
            // With no project path, the shell enables no run commands, but the monitor is started
            // directly with its own paths. The one monitor is reused for three failing runs in a
            // row.
            using (var shell = TestHelpers.OpenShell(string.Empty))
            {
                SimulationRunMonitor monitor = ShowMonitor(shell);
                var progress = TestHelpers.Find<ProgressBar>(monitor, "progressBarLog");
                // With a null message, the wait condition holds at once, so only the 100 ms wait
                // comes before the check. A failure counts only when the bar is full and its fore
                // colour is Color.Red.
                Func<string, bool> failedInRed = message =>
                {
                    TestHelpers.Pump(() => Text(monitor, "textBoxMessage") == message || message == null);
                    TestHelpers.Wait(100);
                    return progress.Value == 100 && progress.ForeColor == Color.Red;
                };

                // A missing file has no status message to wait for, hence the null.
                monitor.StartSimulation("/nonexistent/project.txt");
                Assert.True(failedInRed(null));
                Assert.Contains("ERROR: Input file /nonexistent/project.txt does not exist.", Text(monitor, "listBoxLog"));

                // The second line cannot be parsed, so loading fails with one error.
                monitor.StartSimulation(TestHelpers.WriteProject("node N1", "pipe P1"));
                Assert.True(failedInRed("Setup could not be loaded: 1 error(s)"));
                Assert.Contains("ERROR: Line 2 cannot be read: pipe P1", Text(monitor, "listBoxLog"));

                // The file parses, but the link's second node N2 is never declared, so the check
                // of the setup fails instead.
                monitor.StartSimulation(TestHelpers.WriteProject("node N1", "link L1 N1 N2 10"));
                Assert.True(failedInRed("Failed: 1 error(s) in setup"));
                Assert.Contains("ERROR: Link L1 connects to undeclared node N2", Text(monitor, "listBoxLog"));
            }
        }
    }
}
