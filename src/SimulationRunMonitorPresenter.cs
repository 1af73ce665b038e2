/*
 * Presents the simulation run monitor. It lets the user start an in-process engine run and
 * announces when that run ends. The command handler checks the license and that the project is
 * saved, asks for the run mode, and validates the scenario. It then records the mode in the
 * configuration table, shows the monitor panel and passes the project file path to the view. When
 * the run completes, RunSimulationFinished reads the stored mode back from that same table, picks
 * the project table that supplies the result file path, and publishes that path on a global event
 * topic.
 */
using CABDevExpress.SmartPartInfos;
using DevExpress.XtraBars.Docking;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.DataModule.Interface.DataType;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.ProjectLoaderPFS.Interface.Service;
using LANNOLOR.Amelia.SimulationModule.Interface.EventArgs;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using System;
using System.IO;
using System.Windows.Forms;

namespace LANNOLOR.Amelia.SimulationModule
{
    public class SimulationRunMonitorPresenter : Presenter<ISimulationRunMonitor>
    {
        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        /// <summary>
        /// The requested type is tried first as a dock panel, placed at the bottom under the
        /// LogView parent, and then as a nav bar group. If the type is neither, the second cast
        /// yields null and null is returned.
        /// </summary>
        internal ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            DockManagerSmartPartInfo smartPartInfo = Activator.CreateInstance(smartPartInfoType) as DockManagerSmartPartInfo;
            if (smartPartInfo != null)
            {
                smartPartInfo.Name = "SimulationRunMonitor";
                smartPartInfo.ParentPanelName = "LogView";
                smartPartInfo.Title = "Simulation";
                smartPartInfo.Dock = DockingStyle.Bottom;
                return smartPartInfo;
            }
            XtraNavBarGroupSmartPartInfo viewInfo = Activator.CreateInstance(smartPartInfoType) as XtraNavBarGroupSmartPartInfo;
            if (viewInfo != null)
            {
                viewInfo.Title = "Simulation View";
            }
            return viewInfo;
        }

        [CommandHandler("RunMIKE1DInProcess")]
        public void RunEngine_ItemClick(object sender, EventArgs e)
        {
            var dataTableContainer = WorkItem.Services.Get<IDataTableContainer>(true);
            if (!dataTableContainer.HaveLicense)
            {
                MessageBox.Show("Can't run simulation due to License check failure.", "License Check",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // This lookup has no ensure-exists flag, so a missing service is handled by the null
            // check below and ends the command quietly.
            IProjectFileOperations projectFileOperations =
                WorkItem.Services.Get<IProjectFileOperations>();
                    
            if (null == projectFileOperations)
            {
                return;
            }
            
            // The run needs the project file path on disk, and the results are found later
            // relative to its directory, so an unsaved project is rejected.
            if (String.IsNullOrEmpty(projectFileOperations.ProjectFilePath))
            {
                MessageBox.Show("The project file is not saved, please save it before running the engine.");
                return;
            }

            try 
            {
                // The three buttons map onto run modes: Yes selects HD, No selects RR, and Cancel
                // selects the combined HD and RR run rather than aborting.
                DialogResult answer = MessageBox.Show("Which simulation mode you want to run? \t\nYes for HD, No for RR.", 
                    "MIKE URBAN", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                MUSimulationOption setSimOption = MUSimulationOption.NotSpecified;
                if(DialogResult.Yes == answer)
                {
                    setSimOption = MUSimulationOption.RunHD;
                }
                else if(DialogResult.No == answer)
                {
                    setSimOption = MUSimulationOption.RunRR;
                }
                else if(DialogResult.Cancel== answer)
                {
                    setSimOption = MUSimulationOption.RunHDRR;
                }

                // On a failed check the handler returns without changing the configuration or
                // starting the view.
                if(!RunSimulationViewPresenter.VerifyScenarioConsistency(dataTableContainer, setSimOption))
                {
                    return;
                }

                var configurationTable = (IMConfigurationTable)dataTableContainer["m_Configuration"];
                // The chosen mode is written into the configuration table here because
                // RunSimulationFinished later reads it back with GetRunSimOption.
                switch(setSimOption)
                {
                    case MUSimulationOption.RunHD:
                        configurationTable.RunHD();
                        break;
                    case MUSimulationOption.RunRR:
                        configurationTable.RunRR();
                        break;
                    case MUSimulationOption.RunHDRR:
                        configurationTable.RunHDRR();
                        break;
                }

                //Disable LTS runs for normal in-process simulation
                var hdProjectTable = (IMSMHDProjectTable)dataTableContainer["msm_HDProject"];
                hdProjectTable.DisableLTSJobListGeneration();

                IWorkspace dockManagerWorkspace = WorkItem.Workspaces["DockManagerWorkspace"];
                // An existing SimulationRunMonitor registered under this name is reused instead of
                // adding a second one. It is shown in the dock workspace only if that workspace
                // does not already hold it, so repeated runs open no duplicate panels.
                object smartPart = WorkItem.SmartParts.Contains("SimulationRunMonitor")
                                       ? WorkItem.SmartParts.Get<SimulationRunMonitor>("SimulationRunMonitor")
                                       : WorkItem.SmartParts.AddNew<SimulationRunMonitor>("SimulationRunMonitor");

                if (!dockManagerWorkspace.SmartParts.Contains(smartPart))
                {
                    dockManagerWorkspace.Show(smartPart);
                }

                View.StartSimulation(projectFileOperations.ProjectFilePath);

            }
            catch (Exception ex)
            {
                // After the message, the exception is rethrown, so callers still see the failure.
                MessageBox.Show("Unable to start calculation engine: " + ex.Message);
                throw;    
            }

        }

        public void RunSimulationFinished()
        {
            // Makes the run command available to the user again now that the run has ended.
            WorkItem.Commands["RunMIKE1DInProcess"].Status = CommandStatus.Enabled;
            var dataTableContainer = WorkItem.Services.Get<IDataTableContainer>(true);
            var configTable = (IMConfigurationTable)dataTableContainer["m_Configuration"];
            MUSimulationOption simOption = configTable.GetRunSimOption();
            string projectFile = String.Empty;
            var pfoService = WorkItem.Services.Get<IProjectFileOperations>(true);
            if(null != pfoService)
            {
                projectFile = pfoService.ProjectFilePath;
            }
            string mike1dresultFilePath = null;
            // HD and combined runs take their result file from the HD project table, and RR runs
            // take it from the RR project table. Each path is resolved against the project file's
            // directory. Any other mode leaves the path null, so the event carries a one-element
            // array holding null.
            switch (simOption)
            {
                case MUSimulationOption.RunHD:
                case MUSimulationOption.RunHDRR:
                    var hdTable = (IMSMHDProjectTable)dataTableContainer["msm_HDProject"];
                    mike1dresultFilePath = hdTable.GetResultFilePath(Path.GetDirectoryName(projectFile));
                    break;
                case MUSimulationOption.RunRR:
                    var rrTable = (IMSMRRProjectTable)dataTableContainer["msm_RRProject"];
                    mike1dresultFilePath = rrTable.GetResultFilePath(Path.GetDirectoryName(projectFile));
                    break;
                
            }            
            const string topicName = "topic://RunSimulation/RunSimulationFinished";
            var simulationFinishedTopic = WorkItem.EventTopics[topicName];
            var eventArgs = new RunSimEndEventArgs(simOption, new string[]{ mike1dresultFilePath });
            // Publishing with global scope lets subscribers to this topic in any work item receive
            // the run mode and result path.
            simulationFinishedTopic.Fire(this, eventArgs, null, PublicationScope.Global);
        }
        
    }

    public interface ISimulationRunMonitor
    {
        /// <summary>
        /// Receives the saved project file path from the run command after all checks and
        /// configuration updates are done.
        /// </summary>
        void StartSimulation(string inputFileName);
    }

}
