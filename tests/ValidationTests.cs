/*
 * Checks how engine validation reports a project in the line format written by TestHelpers. Runs
 * go either through the Project menu's validate item on an opened project, or straight to
 * ModuleController.RunEngineValidation with a stub project file. Results are read from the first
 * status strip item and the log text box. The cases keep load errors from unreadable lines apart
 * from validation issues such as undeclared nodes, unused nodes and bad lengths. They also cover
 * an unsaved project and a missing file.
 */
using System;
using System.Windows.Forms;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.ProjectLoaderPFS.Interface.Service;
using LANNOLOR.Amelia.Shell;
using Xunit;

namespace LANNOLOR.Amelia.SimulationModule.Tests
{
    /// <summary>Engine validation of the saved project, as the shell shows it.</summary>
    public class ValidationTests
    {
        /// <summary>
        /// Minimal IProjectFileOperations that only carries a path to hand to RunEngineValidation.
        /// </summary>
        private class ProjectFile : IProjectFileOperations
        {
            public string ProjectFilePath { get; set; }
        }

        private static string Status(ShellForm shell)
        {
            return TestHelpers.Find<StatusStrip>(shell, "statusStrip").Items[0].Text;
        }

        [Fact]
        public void ValidateShowsTheIssuesWithTheirTables()
        {
            // Three problems: L2 ends on undeclared N9 and B2 sits on undeclared N8 (two errors),
            // and N3 is used by no link (a warning).
            string project = TestHelpers.WriteProject("node N1", "node N2", "node N3", "link L1 N1 N2 10", "link L2 N2 N9 5", "boundary B2 N8");
            using (var shell = TestHelpers.OpenShell(project))
            {
                var log = TestHelpers.Find<TextBox>(shell, "logTextBox");
                TestHelpers.ClickMenu(shell, "validateMenuItem");
                // Validation started from the menu finishes later, so the test pumps messages
                // until the timing line appears in the log.
                TestHelpers.Pump(() => log.Text.Contains("Engine load performed"));

                Assert.Equal("3 issues found during engine load and validation (2 errors)", Status(shell));
                int link = log.Text.IndexOf("Error msm_Link L2 0: Link L2 connects to undeclared node N9", StringComparison.Ordinal);
                int boundary = log.Text.IndexOf("Error msm_BBoundary B2 0: Boundary B2 is on undeclared node N8", StringComparison.Ordinal);
                int node = log.Text.IndexOf("Warning msm_Node N3 0: Node N3 is not used by any link", StringComparison.Ordinal);
                // Issues must be logged in this order: links, then boundaries, then nodes. The
                // full log is the failure message.
                Assert.True(link >= 0 && boundary > link && node > boundary, log.Text);
            }
        }

        [Fact]
        public void ValidateWithoutASavedProjectSaysSoOnce()
        {
            using (var shell = TestHelpers.OpenShell(string.Empty))
            {
                var texts = TestHelpers.AnswerMessageBoxes(DialogResult.OK, () =>
                {
                    TestHelpers.ClickMenu(shell, "validateMenuItem");
                    // Pumping for half a second lets any second message box be caught; exactly one
                    // is expected.
                    TestHelpers.Wait(500);
                });
                Assert.Equal(new[] { "The project file is not saved, please save it before running the engine" }, texts);
            }
        }

        [Fact]
        public void StatusCountsLoadErrorsApartFromValidationIssues()
        {
            using (var shell = TestHelpers.OpenShell(string.Empty))
            {
                var controller = ((ControlledWorkItem<ModuleController>)shell.RootWorkItem.WorkItems["SimulationWorkItem"]).Controller;
                var log = TestHelpers.Find<TextBox>(shell, "logTextBox");
                Func<string[], bool> validate = lines => controller.RunEngineValidation(new ProjectFile { ProjectFilePath = TestHelpers.WriteProject(lines) });

                // A node line with an extra field cannot be read, so the status counts it as a
                // load error and does not mention validation.
                Assert.True(validate(new[] { "node N1 N2", "node N3" }));
                Assert.Equal("1 issue found during engine load (1 error)", Status(shell));
                Assert.Contains("Error   0: Line 1 cannot be read: node N1 N2", log.Text);
                Assert.Contains("Load performed in", log.Text);

                Assert.True(validate(new[] { "pipe P1", "link L1 N1 N2 x" }));
                Assert.Equal("2 issues found during engine load (2 errors)", Status(shell));

                // A lone node is only a warning, giving 1 issue with 0 errors.
                Assert.True(validate(new[] { "node N1" }));
                Assert.Equal("1 issue found during engine load and validation (0 errors)", Status(shell));

                // Lengths 0 and -1 both count as errors here, giving two.
                Assert.True(validate(new[] { "node N1", "node N2", "link L1 N1 N2 0", "link L2 N2 N1 -1" }));
                Assert.Equal("2 issues found during engine load and validation (2 errors)", Status(shell));
                Assert.Contains("Error msm_Link L2 -1: Link L2 has length -1", log.Text);

                Assert.True(validate(TestHelpers.ValidProject));
                // With no issues the error clause is empty, which leaves the trailing space.
                Assert.Equal("0 issues found during engine load and validation ", Status(shell));

                string before = log.Text;
                // A missing file returns false and puts the exception in the status. The log text
                // must not change.
                Assert.False(controller.RunEngineValidation(new ProjectFile { ProjectFilePath = "/nonexistent/project.txt" }));
                Assert.StartsWith("Exception during engine load: ", Status(shell));
                Assert.Equal(before, log.Text);
            }
        }
    }
}
