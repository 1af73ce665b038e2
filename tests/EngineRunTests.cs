/*
 * Tests the engine run as a separate program, shown in the RunSimulationView engine panel. Each
 * test writes its own valid project and opens the shell on it. Two tests attach a launcher by hand
 * through AttachRun; the third starts the run through the controller's RunEngine_ItemClick. The
 * results are read from three places: the shell's log box, which the shell's run-finished
 * subscription writes; the panel's rich text box and progress bar; and the engine's own log file
 * next to the project.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using LANNOLOR.Amelia.DataModule.Interface.DataType;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.Shell;
using LANNOLOR.Amelia.SimulationModule.Constants;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Xunit;

namespace LANNOLOR.Amelia.SimulationModule.Tests
{
    /// <summary>The engine run as a separate process, followed by the engine panel.</summary>
    public class EngineRunTests
    {
        /// <summary>The run commands that an engine run disables until it ends.</summary>
        private static readonly string[] RunCommands = { CommandNames.RunMIKE1DHD, CommandNames.RunMIKE1DRR, CommandNames.RunMIKE1DHDRR };

        /// <summary>Shows the engine panel and attaches a launcher, as RunEngine does behind the licence check.</summary>
        private static RunSimulationView AttachRun(ShellForm shell, string projectFile)
        {
            // The shell reads this work item by the same name after loading the module. The panel
            // is one of its smart parts, looked up by the constant view name.
            WorkItem simulation = shell.RootWorkItem.WorkItems["SimulationWorkItem"];
            var view = (RunSimulationView)simulation.SmartParts[ViewNames.M1DSimulationModulesView];
            shell.RootWorkItem.Workspaces["DockManagerWorkspace"].Show(view);
            var launcher = new LannolorEngineSimpleLauncher(projectFile, "LANNOLOR.Mike1D.Application.exe");
            launcher.ExtraArguments.Add("-mz");
            view.AttachEngineRun(launcher);
            // Only the three launcher-run commands are disabled here, and RunMIKE1DInProcess stays
            // as the shell left it. The first test's final Enabled check therefore shows that the
            // end of the run enabled these three again.
            foreach (string command in RunCommands)
                simulation.Commands[command].Status = CommandStatus.Disabled;
            return view;
        }

        [Fact]
        public void EngineRunShowsLogAndProgressAndPublishesTheResult()
        {
            string project = TestHelpers.WriteProject(TestHelpers.ValidProject);
            using (var shell = TestHelpers.OpenShell(project))
            {
                var data = shell.RootWorkItem.Services.Get<IDataTableContainer>();
                ((IMConfigurationTable)data["m_Configuration"]).RunRR();
                RunSimulationView view = AttachRun(shell, project);
                var log = TestHelpers.Find<TextBox>(shell, "logTextBox");
                TestHelpers.Pump(() => log.Text.Contains("Run RR finished"));

                // The result file is given relative to the project. It is expected to come back
                // joined to the project's folder; for a project in folder F, the text is "Run RR
                // finished: F\RR1.res1d".
                Assert.Contains("Run RR finished: " + Path.Combine(Path.GetDirectoryName(project), "RR1.res1d"), log.Text);
                // Panel lines are separated by "\n", so this checks that step 1 and step 2 arrive
                // as consecutive lines.
                Assert.Contains("Time step 1 of 20\nTime step 2 of 20", TestHelpers.Find<RichTextBox>(view, "logRichTextBox").Text);
                Assert.EndsWith("Simulation completed\n", TestHelpers.Find<RichTextBox>(view, "logRichTextBox").Text);
                var bar = TestHelpers.Find<ProgressBar>(view, "progressBarLog");
                Assert.Equal(100, bar.Value);
                WorkItem simulation = shell.RootWorkItem.WorkItems["SimulationWorkItem"];
                foreach (string command in RunCommands)
                    Assert.Equal(CommandStatus.Enabled, simulation.Commands[command].Status);

                // A strip uncovered in the middle of the full bar is painted filled.
                using (var bitmap = new Bitmap(bar.Width, bar.Height))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // Takes a 10-pixel strip starting at the bar's middle. For a bar 200 pixels
                    // wide, that is x 100 to 109, and the sampled pixel is at x 105, inside the
                    // strip.
                    var strip = new Rectangle(bar.Width / 2, 0, 10, bar.Height);
                    graphics.SetClip(strip);
                    // OnPaint is protected, so it is reached through reflection. Invoke dispatches
                    // virtually, so the bar's own override paints. The clip limits drawing to the
                    // strip.
                    typeof(Control).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(bar, new object[] { new PaintEventArgs(graphics, strip) });
                    // The colours are compared as ARGB values, because Color equality also
                    // compares names and could fail on equal colours.
                    Assert.Equal(bar.ForeColor.ToArgb(), bitmap.GetPixel(bar.Width / 2 + 5, bar.Height / 2).ToArgb());
                }
            }
        }

        [Fact]
        public void ClosingTheProjectEmptiesTheEnginePanel()
        {
            string project = TestHelpers.WriteProject(TestHelpers.ValidProject);
            using (var shell = TestHelpers.OpenShell(project))
            {
                RunSimulationView view = AttachRun(shell, project);
                var log = TestHelpers.Find<RichTextBox>(view, "logRichTextBox");
                // Waiting for step 2 ensures the engine is partway through its run when the
                // project is closed.
                TestHelpers.Pump(() => log.Text.Contains("Time step 2"));

                TestHelpers.ClickMenu(shell, "closeProjectMenuItem");
                // The engine's log file shares the project's path with a ".log" extension.
                // Reaching "Simulation completed" there shows the engine ran to its end after the
                // close.
                TestHelpers.Pump(() => File.ReadAllText(Path.ChangeExtension(project, ".log")).Contains("Simulation completed"));
                // Handles any queued UI work before the panel is checked, so a late update would
                // show up as text or a nonzero bar.
                Application.DoEvents();
                Assert.Equal(string.Empty, log.Text);
                Assert.Equal(0, TestHelpers.Find<ProgressBar>(view, "progressBarLog").Value);
            }
        }

        [Fact]
        public void RunEngineStartsTheEngineProgramOnTheSavedProject()
        {
            string project = TestHelpers.WriteProject(TestHelpers.ValidProject);
            using (var shell = TestHelpers.OpenShell(project))
            {
                // A program or file named without a folder resolves against the current directory.
                // This points such names at the test output folder, where the engine program lies.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                var controller = ((ControlledWorkItem<ModuleController>)shell.RootWorkItem.WorkItems["SimulationWorkItem"]).Controller;
                // Any message box is answered with OK, and the returned collection must be empty.
                Assert.Empty(TestHelpers.AnswerMessageBoxes(DialogResult.OK, () => controller.RunEngine_ItemClick(this, EventArgs.Empty)));
                string log = Path.ChangeExtension(project, ".log");
                TestHelpers.Pump(() => File.Exists(log) && File.ReadAllText(log).Contains("Simulation completed"));
            }
        }
    }
}
