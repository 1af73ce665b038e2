/*
 * Starts an external simulation engine run in one of three modes (HD, RR or combined HDRR) and
 * reports when it ends. A run starts only after a license check, a check that the project is
 * saved, and a check that the active scenario matches the one the simulation names. Starting a run
 * disables the three run commands. When the view raises RunEngineFinished, the presenter enables
 * them again, works out the result file path and publishes a global finished event. OnViewReady
 * must run first so that this handler is subscribed. The presenter also runs flooding, supplies
 * docking info for the view and detaches the run when the project closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using LANNOLOR.Amelia.Infrastructure.Interface;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.SmartParts;
using LANNOLOR.Amelia.DataModule.Interface.DataType;
using LANNOLOR.Amelia.SimulationModule.Interface;
using LANNOLOR.Amelia.SimulationModule.Interface.EventArgs;
using Microsoft.Practices.CompositeUI;
using CABDevExpress.SmartPartInfos;
using LANNOLOR.Amelia.ProjectLoaderPFS.Interface.Service;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Amelia.Flooding.Interface.Services;

namespace LANNOLOR.Amelia.SimulationModule
{
	public class RunSimulationViewPresenter : Presenter<IRunSimulationView>
	{
		public override void OnViewReady()
		{
			base.OnViewReady();
			// Without this subscription the run commands, which RunEngine disables, would stay
			// disabled after the first run finishes.
			View.RunEngineFinished += View_RunEngineFinished;
		}

		/// <summary>
		/// The mode comes from the configuration table's stored run option, not from the argument
		/// RunEngine received, so the result path follows whatever option that table holds now.
		/// </summary>
		private void View_RunEngineFinished(object sender, EventArgs e)
		{
			WorkItem.Commands["RunMIKE1DHD"].Status = CommandStatus.Enabled;
			WorkItem.Commands["RunMIKE1DRR"].Status = CommandStatus.Enabled;
			WorkItem.Commands["RunMIKE1DHDRR"].Status = CommandStatus.Enabled;

            var dataTables = WorkItem.Services.Get<IDataTableContainer>(true);
		    var configTable = (IMConfigurationTable) dataTables["m_Configuration"];

            MUSimulationOption selOption = configTable.GetRunSimOption();

		    // If the service lookup gives null, the path stays empty and its directory is what
		    // gets passed to the project tables below.
		    string projectFilePath = string.Empty;
            IProjectFileOperations fileOperationsSvc = WorkItem.Services.Get<IProjectFileOperations>(true);
            if (fileOperationsSvc != null)
                projectFilePath = fileOperationsSvc.ProjectFilePath;

            // This stays null for any option other than HD, HDRR or RR, and null is then sent as
            // the only element of the result array.
            string resultFilePath = null;
            

            switch (selOption)
            {
                // Both HD and HDRR read their result path from the HD project table; only RR uses
                // the RR project table.
                case MUSimulationOption.HD:
                case MUSimulationOption.HDRR:
                    var hdProjectTable = (IMSMHDProjectTable) dataTables["msm_HDProject"];
                    resultFilePath = hdProjectTable.GetResultFilePath(Path.GetDirectoryName(projectFilePath));
                    break;
                case MUSimulationOption.RR:
                    var rrProjectTable = (IMSMRRProjectTable)dataTables["msm_RRProject"];
                    resultFilePath = rrProjectTable.GetResultFilePath(Path.GetDirectoryName(projectFilePath));
                    break;
            }

            RunSimEndEventArgs args = new RunSimEndEventArgs(selOption, new string[] { resultFilePath });
			// Global scope lets subscribers outside this work item receive the finished event too.
			WorkItem.EventTopics["topic://RunSimulation/RunSimulationFinished"].Fire(this, args, null, PublicationScope.Global);
		}

		public override void OnCloseView()
		{
			CloseView();
		}

        [CommandHandler("Run2DFlooding")]
        public void RunFloodingEngine_ItemClick(object sender, EventArgs e)
        {
            var flooding = WorkItem.Services.Get<IFloodingService>(true);
            flooding.Run2DFlooding();
        }

        [CommandHandler("RunMIKE1DHD")]
		public void RunEngineHD_ItemClick(object sender, EventArgs e)
		{
            RunEngine(MUSimulationOption.HD);
		}

		[CommandHandler("RunMIKE1DRR")]
		public void RunEngineRR_ItemClick(object sender, EventArgs e)
		{
            RunEngine(MUSimulationOption.RR);
		}

		[CommandHandler("RunMIKE1DHDRR")]
		public void RunEngineHDRR_ItemClick(object sender, EventArgs e)
		{
            RunEngine(MUSimulationOption.HDRR);
		}

        /// <summary>
        /// Returns true only when all of these hold: exactly one active project row exists for the
        /// mode, its ScenarioID is non-empty, and that scenario is already active or the user
        /// agrees to activate it and it exists. Each failing step shows its own message box and
        /// returns false.
        /// </summary>
        internal static bool VerifyScenarioConsistency(IDataTableContainer dataTables, MUSimulationOption simType)
        {
            Dictionary<string, string> activeSimRecords;
            switch (simType)
            {
                case MUSimulationOption.HD:
                case MUSimulationOption.HDRR:
                    activeSimRecords = dataTables["msm_HDProject"].
                        GetMuidStringFieldsWhereOrder("ScenarioID", "ActiveProject = 1", null, true);
                    break;
                case MUSimulationOption.RR:
                    activeSimRecords = dataTables["msm_RRProject"].
                        GetMuidStringFieldsWhereOrder("ScenarioID", "ActiveProject = 1", null, true);
                    break;
                default:
                    // RunEngine calls this inside its try block, so this exception reaches its
                    // catch, which shows the message and rethrows.
                    throw new Exception("Invalid sim mode.");
            }
            // Zero rows and several rows both fail here. For example, two rows matching
            // "ActiveProject = 1" give Count 2 and the "No active simulation configuration"
            // message.
            if (activeSimRecords == null || activeSimRecords.Count != 1)
            {
                MessageBox.Show("No active simulation configuration", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            // The dictionary holds the ScenarioID field per row, so this value is a scenario name,
            // compared by name with the active scenario below.
            string scenarioSim = activeSimRecords.First().Value;
            if (string.IsNullOrEmpty(scenarioSim))
            {
                MessageBox.Show("Active simulation has no scenario selected", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            var scenMgr = dataTables.DataSource.ScenarioManager;
            IScenario activeScen = scenMgr.ActiveScenario;
            if (activeScen.Name != scenarioSim)
            {
                string message = "Running this simulation requires that the scenario '" + scenarioSim + "' is activated.\r\n" +
                                 "Do you want to activate it now?";
                if (MessageBox.Show(message, "Message", MessageBoxButtons.YesNo, MessageBoxIcon.Question) !=
                    DialogResult.Yes)
                {
                    return false;
                }
                // The lookup uses the same name that failed the comparison, and the scenario is
                // then activated by the Id found here.
                IScenario scenToActivate = scenMgr.FindScenarioByName(scenarioSim);
                if (scenToActivate == null)
                {
                    MessageBox.Show("The scenario specified in simulation doesn't exist.",
                        "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                // The undo and redo history is cleared whenever either holds entries, so after the
                // switch neither buffer holds steps recorded before the scenario changed.
                var undoRedoMgr = dataTables.UndoRedoManager;
                if (undoRedoMgr.UndoCount > 0 || undoRedoMgr.RedoCount > 0)
                {
                    undoRedoMgr.ClearUndoRedoBuffer();
                }
                scenMgr.ActivateScenario(scenToActivate.Id);
            }

            return true;
        }

        /// <summary>
        /// Checks run in this order: license, saved project path, scenario consistency, file
        /// update, launch. Each early return leaves the run commands enabled, because they are
        /// disabled only after the run is attached.
        /// </summary>
        private void RunEngine(MUSimulationOption mode)
        {
            var dataTables = WorkItem.Services.Get<IDataTableContainer>(true);
            
            if (!dataTables.HaveLicense)
            {
                MessageBox.Show(null, "Can't run simulation due to License check failure.", "License Check", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var fileOperationsSvc = WorkItem.Services.Get<IProjectFileOperations>(true);

            // The launcher below is built from this path, so an unsaved project is stopped here
            // before any engine work.
            if (string.IsNullOrEmpty(fileOperationsSvc.ProjectFilePath))
            {
                MessageBox.Show("The project file is not saved, please save it before running the engine.");
                return;
            }

            try
            {
                if (!VerifyScenarioConsistency(dataTables, mode))
                {
                    return;
                }

                // Ensure that simulation files are up to date relative to scenario
                var configTable = (IMConfigurationTable)dataTables["m_Configuration"];
                // The mode only ever comes from the three command handlers, so there is no default
                // case.
                switch (mode)
                {
                    case MUSimulationOption.HD:
                        configTable.RunHD();
                        break;
                    case MUSimulationOption.RR:
                        configTable.RunRR();
                        break;
                    case MUSimulationOption.HDRR:
                        configTable.RunHDRR();
                        break;
                }

                string engineName = "LANNOLOR.Mike1D.Application.exe";
                var launcher = new LannolorEngineSimpleLauncher(fileOperationsSvc.ProjectFilePath, engineName);
                // The list is cleared first so that "-mz" is the only extra argument passed to the
                // engine.
                launcher.ExtraArguments.Clear();
                launcher.ExtraArguments.Add("-mz");

                IWorkspace dockManagerWorkspace = WorkItem.Workspaces["DockManagerWorkspace"];

            	// The view is registered under one fixed name, so repeated runs reuse it instead
            	// of adding a second copy. It is shown in the dock workspace only if that
            	// workspace does not hold it yet.
            	object simulationView = WorkItem.SmartParts.Contains("M1DSimulationModulesView") ?
                    WorkItem.SmartParts.Get<RunSimulationView>("M1DSimulationModulesView") :
                    WorkItem.SmartParts.AddNew<RunSimulationView>("M1DSimulationModulesView");

            	if (!dockManagerWorkspace.SmartParts.Contains(simulationView))
            		dockManagerWorkspace.Show(simulationView);

                // The run is attached to this presenter's View, whose RunEngineFinished event
                // later enables the commands again.
                View.AttachEngineRun(launcher);
            	
                // set enabled status to false
                WorkItem.Commands["RunMIKE1DHD"].Status = CommandStatus.Disabled;
                WorkItem.Commands["RunMIKE1DRR"].Status = CommandStatus.Disabled;
                WorkItem.Commands["RunMIKE1DHDRR"].Status = CommandStatus.Disabled;
            }
            catch (Exception e)
            {
                // After the message the exception is rethrown to the command caller. Any exception
                // here comes before the commands are disabled, so they stay enabled.
                MessageBox.Show("Unable to start calculation engine: " + e.Message);
                throw;
            }
        }

        // parent panel   (string): name of other part view to attached as parent, before own object, destination
		internal ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
		{
            // The requested type is created through its parameterless constructor. A dock manager
            // info gets a name, bottom docking and LogView as its parent panel; a nav bar group
            // info gets only a title. Any other type makes this return null.
            object smPartInfObj = Activator.CreateInstance(smartPartInfoType);
            var damSi = smPartInfObj as DockManagerSmartPartInfo;
            if (damSi != null)
            {
				damSi.Name = "M1DSimulationModulesView";
				damSi.ParentPanelName = "LogView";
                damSi.Title = "Simulation";
                damSi.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            }
            else
            {
                var xnbgSi = smPartInfObj as XtraNavBarGroupSmartPartInfo;
                if (xnbgSi != null)
                {
                	xnbgSi.Title = "Simulation View";
                }
                return xnbgSi;
            }
        	return damSi;
		}

        [EventSubscription("topic://Shell/ProjectClosing")]
        public void ResetLogView(object sender, EventArgs e)
		{
            // On project close the engine run is detached and the view cleared; the run commands'
            // status is not changed here.
            View.DetachEngineRun();
            View.Clear();
		}
	}
}
