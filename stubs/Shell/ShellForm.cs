// Stand-in for the application's shell window: it holds the root work item with the host's
// services, the run page, the two workspaces, the log and the status line, and loads the module.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using CABDevExpress.SmartPartInfos;
using LANNOLOR.Amelia.DataModule.Interface.Services;
using LANNOLOR.Amelia.Flooding.Interface.Services;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.Navigator.Interface.Services;
using LANNOLOR.Amelia.ProjectLoaderPFS.Interface.Service;
using LANNOLOR.Amelia.SimulationModule;
using LANNOLOR.Amelia.SimulationModule.Constants;
using LANNOLOR.Amelia.SimulationModule.Interface;
using LANNOLOR.Amelia.SimulationModule.Interface.EventArgs;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;

namespace LANNOLOR.Amelia.Shell
{
    /// <summary>The host window; it is the log service too.</summary>
    public partial class ShellForm : Form, ILogService
    {
        #region Constructor

        /// <summary>
        /// Builds the root work item, loads the module, and, when a project is given, enables the
        /// module's run commands as the host does when a project opens.
        /// </summary>
        public ShellForm(string projectFilePath)
        {
            InitializeComponent();
            dockWorkspace.SmartPartInfoType = typeof(DockManagerSmartPartInfo);

            RootWorkItem = new WorkItem();
            RootWorkItem.Services.Add<IProjectFileOperations>(new ProjectFileOperations { ProjectFilePath = projectFilePath });
            RootWorkItem.Services.Add<IDataTableContainer>(CreateProjectData());
            RootWorkItem.Services.Add<ILogService>(this);
            RootWorkItem.Services.Add<IFloodingService>(new FloodingService(this));
            RootWorkItem.Services.Add<ISetupDataAccessor>(new SetupDataAccessor());
            RootWorkItem.UIExtensionSites.RegisterSite(UIExtensionSiteNames.RunPage, runPagePanel);
            RootWorkItem.Workspaces.Add(contentWorkspace, "ShellMdiContentWorkspace");
            RootWorkItem.Workspaces.Add(dockWorkspace, "DockManagerWorkspace");
            RootWorkItem.Items.Add(this);

            RootWorkItem.Items.AddNew<Module>().Load();
            if (!string.IsNullOrEmpty(projectFilePath))
            {
                WorkItem simulation = RootWorkItem.WorkItems["SimulationWorkItem"];
                foreach (string command in new[] { CommandNames.RunMIKE1DHD, CommandNames.RunMIKE1DInProcess, CommandNames.RunMIKE1DRR, CommandNames.RunMIKE1DHDRR, "Run2DFlooding" })
                    simulation.Commands[command].Status = CommandStatus.Enabled;
            }
        }

        #endregion

        #region Properties

        public WorkItem RootWorkItem { get; private set; }

        #endregion

        #region ILogService

        public void AddToView(string text, TraceEventType type)
        {
            if (logTextBox.InvokeRequired)
            {
                logTextBox.BeginInvoke((MethodInvoker)delegate { AddToView(text, type); });
                return;
            }
            logTextBox.AppendText(string.Format("[{0}] {1}{2}", type, text, Environment.NewLine));
        }

        #endregion

        #region Host subscribers

        [EventSubscription("StatusUpdate", ThreadOption.UserInterface)]
        public void OnStatusUpdate(object sender, StatusInfoEventArgs e)
        {
            statusLabel.Text = e.Message;
        }

        [EventSubscription(EventTopicNames.ShowEngineValidation, ThreadOption.UserInterface)]
        public void OnShowEngineValidation(object sender, EventArgs<List<IValidationItem>> e)
        {
            foreach (IValidationItem item in e.Data)
                AddToView(string.Format("{0} {1} {2} {3}: {4}", item.Type, item.LocationTable, item.MUID, item.Chainage, item.Text), TraceEventType.Information);
        }

        [EventSubscription("topic://RunSimulation/RunSimulationFinished", ThreadOption.UserInterface)]
        public void OnRunSimulationFinished(object sender, RunSimEndEventArgs e)
        {
            AddToView(string.Format("Run {0} finished: {1}", e.SimulationOption, string.Join(", ", e.ResultFiles)), TraceEventType.Information);
        }

        [EventSubscription("UpdateSimSummaryTools", ThreadOption.UserInterface)]
        public void OnUpdateSimSummaryTools(object sender, EventArgs e)
        {
            AddToView("Simulation summary tools updated", TraceEventType.Information);
        }

        #endregion

        #region Menu

        private void validateMenuItem_Click(object sender, EventArgs e)
        {
            RootWorkItem.EventTopics["topic://SimulationModule/RunValidation"].Fire(this, EventArgs.Empty, null, PublicationScope.Global);
        }

        private void simulationPeriodMenuItem_Click(object sender, EventArgs e)
        {
            var data = new DataEventArgs<object[]>(new object[] { ViewNames.SimulationPeriodView, "SimulationPeriod" });
            RootWorkItem.EventTopics["topic://SimulationModule/SimulationViewsActive"].Fire(this, data, null, PublicationScope.Global);
        }

        private void closeProjectMenuItem_Click(object sender, EventArgs e)
        {
            RootWorkItem.EventTopics["topic://Shell/ProjectClosing"].Fire(this, EventArgs.Empty, null, PublicationScope.Global);
        }

        #endregion

        #region Host services

        /// <summary>
        /// The open project's data: scenarios Base (active) and Wet, and one active HD and one
        /// active RR configuration for Base.
        /// </summary>
        private static DataTableContainer CreateProjectData()
        {
            var data = new DataTableContainer();
            data.DataSource.ScenarioManager.Add("Base");
            data.DataSource.ScenarioManager.Add("Wet");
            ((ProjectTable)data["msm_HDProject"]).Rows.Rows.Add("HD1", "Base", 1, "HD1.res1d");
            ((ProjectTable)data["msm_RRProject"]).Rows.Rows.Add("RR1", "Base", 1, "RR1.res1d");
            return data;
        }

        private class ProjectFileOperations : IProjectFileOperations
        {
            public string ProjectFilePath { get; set; }
        }

        private class FloodingService : IFloodingService
        {
            private readonly ILogService _log;

            public FloodingService(ILogService log)
            {
                _log = log;
            }

            public void Run2DFlooding()
            {
                _log.AddToView("2D flooding run requested", TraceEventType.Information);
            }
        }

        private class SetupDataAccessor : ISetupDataAccessor
        {
        }

        #endregion
    }
}
