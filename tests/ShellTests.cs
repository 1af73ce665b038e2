/*
 * Exercises the module through the shell's own controls: ribbon buttons, the Project menu, an
 * event topic and the simulation period editor. Each test opens a fresh ShellForm, either empty or
 * on a project written to a temporary folder. It drives the form synchronously, with message boxes
 * answered through TestHelpers. The run buttons are expected to stop at the licence check and the
 * fifth button to reach the flooding service log. The period editor is expected to keep its end
 * date and its duration boxes consistent.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using LANNOLOR.Amelia.DataModule.Interface.DataType;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Xunit;

namespace LANNOLOR.Amelia.SimulationModule.Tests
{
    /// <summary>The jobs reached from the shell's window.</summary>
    public class ShellTests
    {
        [Fact]
        public void RunCommandsStopAtTheLicenceCheck()
        {
            using (var shell = TestHelpers.OpenShell(TestHelpers.WriteProject(TestHelpers.ValidProject)))
            {
                var data = shell.RootWorkItem.Services.Get<IDataTableContainer>();
                // The first four buttons are the run buttons. Each click must show exactly the
                // licence failure message and nothing else.
                foreach (BarButtonItem button in TestHelpers.Buttons(shell).Take(4))
                {
                    Assert.True(button.Enabled);
                    Assert.Equal(new[] { "Can't run simulation due to License check failure." },
                        TestHelpers.AnswerMessageBoxes(DialogResult.OK, button.PerformClick));
                }
                // After all four refusals no view has been docked and the run option is still
                // NotSpecified, so a refused run leaves no state behind.
                Assert.Empty(shell.RootWorkItem.Workspaces["DockManagerWorkspace"].SmartParts);
                Assert.Equal(MUSimulationOption.NotSpecified, ((IMConfigurationTable)data["m_Configuration"]).GetRunSimOption());
            }
        }

        [Fact]
        public void FloodingButtonReachesTheFloodingService()
        {
            using (var shell = TestHelpers.OpenShell(TestHelpers.WriteProject(TestHelpers.ValidProject)))
            {
                TestHelpers.Buttons(shell)[4].PerformClick();
                Assert.Contains("2D flooding run requested", TestHelpers.Find<TextBox>(shell, "logTextBox").Text);
            }
        }

        [Fact]
        public void SimulationPeriodMenuShowsTheEditorWithItsNode()
        {
            using (var shell = TestHelpers.OpenShell(string.Empty))
            {
                // An unknown view and node pair fired on the views-active topic must be ignored,
                // not open a view.
                var unknown = new DataEventArgs<object[]>(new object[] { "NoSuchView", "NoSuchNode" });
                shell.RootWorkItem.EventTopics["topic://SimulationModule/SimulationViewsActive"].Fire(this, unknown, null, PublicationScope.Global);
                Assert.Empty(shell.RootWorkItem.Workspaces["ShellMdiContentWorkspace"].SmartParts);

                TestHelpers.ClickMenu(shell, "simulationPeriodMenuItem");
                // Single() also proves the menu opened exactly one view in the MDI workspace.
                var view = (SimulationPeriodView.SimulationPeriodView)shell.RootWorkItem.Workspaces["ShellMdiContentWorkspace"].SmartParts.Single();
                Assert.Equal("SimulationPeriod", view.NodeIdKey);
                Assert.True(view.Visible);
            }
        }

        [Fact]
        public void PeriodEditorKeepsEndAndDurationInStep()
        {
            using (var shell = TestHelpers.OpenShell(string.Empty))
            {
                TestHelpers.ClickMenu(shell, "simulationPeriodMenuItem");
                var view = (SimulationPeriodView.SimulationPeriodView)shell.RootWorkItem.Workspaces["ShellMdiContentWorkspace"].SmartParts.Single();
                var start = TestHelpers.Find<DateTimePicker>(view, "dateTimePickerStart");
                var end = TestHelpers.Find<DateTimePicker>(view, "dateTimePickerEnd");
                Func<string, TextBox> box = name => TestHelpers.Find<TextBox>(view, name);

                // Start 1 Jan 00:00 and end 2 Jan 02:03:04 differ by 1 day 2 h 3 min 4 s, which
                // the four duration boxes must show.
                start.Value = new DateTime(2020, 1, 1);
                end.Value = new DateTime(2020, 1, 2, 2, 3, 4);
                Assert.Equal(new[] { "1", "2", "3", "4" }, new[] { "tbDay", "tbHour", "tbMin", "tbSecond" }.Select(n => box(n).Text));

                // 30 hours is 1 day 6 h, so with the existing 1 day, 3 min and 4 s the duration
                // becomes 2 d 6 h 3 min 4 s. That moves the end to 3 Jan 06:03:04 and normalises
                // the boxes to 2 and 6.
                box("tbHour").Text = "30";
                Assert.True(view.ValidateChildren());
                Assert.Equal(new DateTime(2020, 1, 3, 6, 3, 4), end.Value);
                Assert.Equal(new[] { "2", "6" }, new[] { box("tbDay").Text, box("tbHour").Text });

                // A fractional minute is refused: validation fails and the box is cleared, not
                // rounded.
                box("tbMin").Text = "1.5";
                Assert.False(view.ValidateChildren());
                Assert.Equal(string.Empty, box("tbMin").Text);

                // Leaving the day box with an end past the pickers' range.
                box("tbDay").Text = "99999999";
                var leaving = new CancelEventArgs();
                // OnValidating is invoked by reflection to act as leaving the box without moving
                // focus. The oversized day count must cancel validation, clear the box and keep
                // the previous end value.
                typeof(Control).GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box("tbDay"), new object[] { leaving });
                Assert.True(leaving.Cancel);
                Assert.Equal(string.Empty, box("tbDay").Text);
                Assert.Equal(new DateTime(2020, 1, 3, 6, 3, 4), end.Value);
            }
        }
    }
}
