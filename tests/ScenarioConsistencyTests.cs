/*
 * Drives VerifyScenarioConsistency against the shell's data container and edits the first
 * msm_HDProject row between calls to reach each refusal and the activation path. Message boxes
 * raised by the check are answered automatically and their texts captured in shown. Each case can
 * then assert both the boolean result and exactly what the user was told.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Amelia.DataModule.Interface.DataType;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using Xunit;

namespace LANNOLOR.Amelia.SimulationModule.Tests
{
    /// <summary>The check behind the licence that the run's configuration and scenario agree.</summary>
    public class ScenarioConsistencyTests
    {
        [Fact]
        public void RefusesUnlessOneActiveConfigurationNamesTheActiveScenario()
        {
            using (var shell = TestHelpers.OpenShell(string.Empty))
            {
                var data = shell.RootWorkItem.Services.Get<IDataTableContainer>();
                DataRow hd = ((ProjectTable)data["msm_HDProject"]).Rows.Rows[0];
                string[] shown = null;
                // Wraps one call: every message box it raises is answered with reply, and their
                // texts are left in shown for the next assertion.
                Func<DialogResult, MUSimulationOption, bool> verify = (reply, option) =>
                {
                    bool result = false;
                    shown = TestHelpers.AnswerMessageBoxes(reply, () => result = RunSimulationViewPresenter.VerifyScenarioConsistency(data, option)).ToArray();
                    return result;
                };

                Assert.True(verify(DialogResult.OK, MUSimulationOption.HD));
                Assert.True(verify(DialogResult.OK, MUSimulationOption.RR));
                Assert.Empty(shown);
                // NotSpecified is not a run option the check accepts: it throws instead of
                // returning false.
                Assert.Throws<Exception>(() => RunSimulationViewPresenter.VerifyScenarioConsistency(data, MUSimulationOption.NotSpecified));

                // ActiveProject 0 leaves no active configuration; the row is set back to 1
                // afterwards so later cases start from one active configuration.
                hd["ActiveProject"] = 0;
                Assert.False(verify(DialogResult.OK, MUSimulationOption.HDRR));
                Assert.Equal(new[] { "No active simulation configuration" }, shown);
                hd["ActiveProject"] = 1;

                hd["ScenarioID"] = "";
                Assert.False(verify(DialogResult.OK, MUSimulationOption.HD));
                Assert.Equal(new[] { "Active simulation has no scenario selected" }, shown);

                hd["ScenarioID"] = "Wet";
                // UndoCount starts at 2 so the last case can show that activating a scenario
                // resets undo history to 0.
                data.UndoRedoManager.UndoCount = 2;
                string prompt = "Running this simulation requires that the scenario 'Wet' is activated.\r\nDo you want to activate it now?";
                // Answering No to the activation prompt refuses the run and leaves Base as the
                // active scenario.
                Assert.False(verify(DialogResult.No, MUSimulationOption.HD));
                Assert.Equal(new[] { prompt }, shown);
                Assert.Equal("Base", data.DataSource.ScenarioManager.ActiveScenario.Name);

                hd["ScenarioID"] = "Dry";
                // With Yes but an unknown scenario, the activation prompt is still the first box
                // and the not-found message is the second.
                Assert.False(verify(DialogResult.Yes, MUSimulationOption.HD));
                Assert.Equal("The scenario specified in simulation doesn't exist.", shown[1]);

                hd["ScenarioID"] = "Wet";
                Assert.True(verify(DialogResult.Yes, MUSimulationOption.HD));
                Assert.Equal("Wet", data.DataSource.ScenarioManager.ActiveScenario.Name);
                Assert.Equal(0, data.UndoRedoManager.UndoCount);
            }
        }
    }
}
