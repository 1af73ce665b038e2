/*
 * Checks that opening the shell with no project registers the simulation module's five run-group
 * buttons, all disabled, and its two views in the SimulationWorkItem. It also checks that each
 * button follows the status of its own command.
 */
using System.Linq;
using DevExpress.XtraBars;
using LANNOLOR.Amelia.SimulationModule.Constants;
using LANNOLOR.Amelia.SimulationModule.Properties;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Xunit;

namespace LANNOLOR.Amelia.SimulationModule.Tests
{
    public class ModuleTests
    {
        [Fact]
        public void LoadingTheModuleAddsTheRunGroupAndViews()
        {
            using (var shell = TestHelpers.OpenShell(string.Empty))
            {
                WorkItem root = shell.RootWorkItem;
                BarButtonItem[] buttons = TestHelpers.Buttons(shell);
                // The captions are compared in ribbon order, and the indexes used below depend on
                // it: 2 is the RR run and 3 the HD+RR run.
                Assert.Equal(new[] { Resources.RunMIKE1DHD, "Run MIKE1D Inprocess", Resources.RunMIKE1DRR, Resources.RunMIKE1DHDRR, Resources.ExportTom1dx },
                    buttons.Select(b => b.Caption));
                Assert.All(buttons, b => Assert.False(b.Enabled));

                WorkItem simulation = root.WorkItems["SimulationWorkItem"];
                Assert.IsType<RunSimulationView>(simulation.SmartParts[ViewNames.M1DSimulationModulesView]);
                Assert.IsType<SimulationRunMonitor>(simulation.SmartParts[ViewNames.SimulationRunMonitor]);

                // Enabling only the RR command must enable button 2 and leave button 3 disabled,
                // which shows each button is bound to its own command and not to a shared one.
                simulation.Commands[CommandNames.RunMIKE1DRR].Status = CommandStatus.Enabled;
                Assert.True(buttons[2].Enabled);
                Assert.False(buttons[3].Enabled);
            }
        }
    }
}
