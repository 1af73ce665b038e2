/*
 * Drives the simulation module's ribbon commands, views and engine checks. Run wires five disabled
 * ribbon buttons to run commands and adds the three views to the work item; event subscriptions
 * then show a chosen view or start engine validation. Validation loads the saved project file
 * through the engine bridge on a background task and validates the loaded data. It reports counts
 * through the global StatusUpdate topic and sends errors and warnings as validation items to the
 * ShowEngineValidation topic. RunEngine_ItemClick instead starts the engine as a separate process
 * on the project file; both paths require the project to be saved first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using LANNOLOR.Amelia.Infrastructure.Interface;
using LANNOLOR.Amelia.ProjectLoaderPFS.Interface.Service;
using LANNOLOR.Amelia.SimulationModule.Constants;
using LANNOLOR.Amelia.SimulationModule.Interface;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using EventArgs = System.EventArgs;

namespace LANNOLOR.Amelia.SimulationModule
{
    public class ModuleController : WorkItemController
    {
        #region Fields

        /// <summary>
        /// Filled through the LogService property; RunEngineValidation writes its timing lines
        /// here.
        /// </summary>
        private ILogService _logService;

        /// <summary>
        /// Holds the most recent validation task. While it has not completed, further validation
        /// events are dropped rather than queued.
        /// </summary>
        private Task _runValidationTask;

        #endregion

        #region WorkItemController implementation

        /// <summary>
        /// Do not use the Run() method to do initialization of the workitem.
        /// Use the OnWorkItemActivate method for that.
        /// </summary>
        public override void Run()
        {
            AddServices();
            ExtendMenu();
            ExtendToolStrip();
            AddViews();
        }

        #endregion

        #region Add methods

        private void AddServices()
        {
        }
        
        /// <summary>
        /// Extend the menu with new commands that can be invoked
        /// </summary>
        private void ExtendMenu()
        {
            // Each button starts disabled, matching the Disabled status given to its command right
            // after it is wired.
            BarButtonItem runMIKE1DHD = new BarButtonItem
            {
                Caption = Properties.Resources.RunMIKE1DHD,
                Enabled = false,
                Glyph = Properties.Resources.AmeliaRunSimulationHD,
                LargeGlyph = Properties.Resources.AmeliaRunSimulationHD
            };
            // Only this command is looked up on the root work item; the other four come from this
            // module's work item. AddInvoker ties the button's ItemClick event to the command, so
            // a click fires that command.
            WorkItem.RootWorkItem.Commands[CommandNames.RunMIKE1DHD].AddInvoker(runMIKE1DHD, "ItemClick");
            WorkItem.RootWorkItem.Commands[CommandNames.RunMIKE1DHD].Status =
                Microsoft.Practices.CompositeUI.Commands.CommandStatus.Disabled;

            BarButtonItem runMIKE1DInProcess = new BarButtonItem
            {
                Caption = "Run MIKE1D Inprocess",
                Enabled = false,
                Glyph = Properties.Resources.AmeliaRunSimulationHD,
                LargeGlyph = Properties.Resources.AmeliaRunSimulationHD
            };
            WorkItem.Commands[CommandNames.RunMIKE1DInProcess].AddInvoker(runMIKE1DInProcess, "ItemClick");
            WorkItem.Commands[CommandNames.RunMIKE1DInProcess].Status =
                Microsoft.Practices.CompositeUI.Commands.CommandStatus.Disabled;


            BarButtonItem runMIKE1DRR = new BarButtonItem
            {
                Caption = Properties.Resources.RunMIKE1DRR,
                Enabled = false,
                Glyph = Properties.Resources.AmeliaRunSimulationRR,
                LargeGlyph = Properties.Resources.AmeliaRunSimulationRR
            };
            WorkItem.Commands[CommandNames.RunMIKE1DRR].AddInvoker(runMIKE1DRR, "ItemClick");
            WorkItem.Commands[CommandNames.RunMIKE1DRR].Status =
                Microsoft.Practices.CompositeUI.Commands.CommandStatus.Disabled;

            BarButtonItem runMIKE1DHDRR = new BarButtonItem
            {
                Caption = Properties.Resources.RunMIKE1DHDRR,
                Enabled = false,
                Glyph = Properties.Resources.AmeliaRunSimulationHD,
                LargeGlyph = Properties.Resources.AmeliaRunSimulationHD
            };
            WorkItem.Commands[CommandNames.RunMIKE1DHDRR].AddInvoker(runMIKE1DHDRR, "ItemClick");
            WorkItem.Commands[CommandNames.RunMIKE1DHDRR].Status =
                Microsoft.Practices.CompositeUI.Commands.CommandStatus.Disabled;

            BarButtonItem run2DFlooding = new BarButtonItem
            {
                Caption = Properties.Resources.ExportTom1dx,
                Enabled = false,
                Glyph = Properties.Resources.AmeliaRunSimulationHD,
                LargeGlyph = Properties.Resources.AmeliaRunSimulationHD
            };
            WorkItem.Commands["Run2DFlooding"].AddInvoker(run2DFlooding, "ItemClick");
            WorkItem.Commands["Run2DFlooding"].Status =
                Microsoft.Practices.CompositeUI.Commands.CommandStatus.Disabled;


            // Without a RunPage site, the buttons are still wired to their commands but are never
            // placed in the ribbon.
            if (WorkItem.UIExtensionSites.Contains(UIExtensionSiteNames.RunPage))
            {
                RibbonPageGroup RunPage = new RibbonPageGroup("Run simulation");
                WorkItem.UIExtensionSites[UIExtensionSiteNames.RunPage].Add(RunPage);
                // The group is registered as a site on the root work item, so the lines below can
                // add the buttons to it by its site name.
                WorkItem.RootWorkItem.UIExtensionSites.RegisterSite(UIExtensionSiteNames.RunSimulationGroup, RunPage);
                // Buttons appear in the group in the order they are added here.
                WorkItem.UIExtensionSites[UIExtensionSiteNames.RunSimulationGroup].Add(runMIKE1DHD);
                WorkItem.UIExtensionSites[UIExtensionSiteNames.RunSimulationGroup].Add(runMIKE1DInProcess);
                WorkItem.UIExtensionSites[UIExtensionSiteNames.RunSimulationGroup].Add(runMIKE1DRR);
                WorkItem.UIExtensionSites[UIExtensionSiteNames.RunSimulationGroup].Add(runMIKE1DHDRR);
                WorkItem.UIExtensionSites[UIExtensionSiteNames.RunSimulationGroup].Add(run2DFlooding);
            }
        }

        /// <summary>
        /// Extend tool strips with new items that can be invoked
        /// </summary>
        private void ExtendToolStrip()
        {
        }

        #endregion

        #region Overriden methods

        /// <summary>
        /// Add views (controls) to the workitem controller component
        /// </summary>
        private void AddViews()
        {
            // Each view is created once and stored under its ViewNames key; OnSetupTreeNodeClick
            // later finds the views by that key.
            WorkItem.SmartParts.AddNew<RunSimulationView>(ViewNames.M1DSimulationModulesView);
            WorkItem.SmartParts.AddNew<SimulationRunMonitor>(ViewNames.SimulationRunMonitor);
            WorkItem.SmartParts.AddNew<SimulationPeriodView.SimulationPeriodView>(ViewNames.SimulationPeriodView);
        }
        #endregion
        #region Event handlers
        /// <summary>
        /// ThreadOption.UserInterface runs the handler on the UI thread, which is needed for
        /// showing a WinForms view in a workspace.
        /// </summary>
        [EventSubscription("topic://SimulationModule/SimulationViewsActive", ThreadOption.UserInterface)]
        public void OnSetupTreeNodeClick(object sender, DataEventArgs<object[]> eventArgs)
        {
            try
            {
                if (eventArgs.Data != null)
                {
                    // Data must hold the view name at index 0 and a node key at index 1. An array
                    // shorter than two elements throws when a matching view is found and index 1
                    // is read.
                    string viewName = eventArgs.Data[0] as string;
                    IBackNodeEditor view = WorkItem.SmartParts[viewName] as IBackNodeEditor;
                    // Nothing is shown when the name doesn't match an IBackNodeEditor.
                    if (view != null)
                    {
                        // The view is shown in the MDI content workspace first, and only then
                        // receives its node key.
                        this.WorkItem.Workspaces["ShellMdiContentWorkspace"].Show(view);
                        view.SetPresenterNodeViewIdKey(eventArgs.Data[1] as string);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// No thread option is given, so the handler runs on whichever thread fires the topic; the
        /// slow work itself is moved onto a task.
        /// </summary>
        [EventSubscription("topic://SimulationModule/RunValidation")]
        public void RunEngineValidation_Event(object sender, EventArgs e)
        {
            // A request that arrives while validation is still running is ignored. A completed
            // task, or no task yet, lets a new validation begin.
            if (_runValidationTask != null && !_runValidationTask.IsCompleted) return;
            var project = WorkItem.Services.Get<IProjectFileOperations>();
            // When the project file service is missing, nothing happens and no message is shown.
            if (project == null) return;
            if (String.IsNullOrEmpty(project.ProjectFilePath))
            {
                MessageBox.Show(Properties.Resources.ProjectFileIsNotSaved);
                return;
            }
            // The task runs RunEngineValidation on a thread-pool thread, so this handler returns
            // at once and the UI stays responsive.
            _runValidationTask = new Task(() => RunEngineValidation(project));
            _runValidationTask.Start();
        }

        #region Public methods

        /// <summary>
        /// Returns false when the engine cannot load the file, when loading yields no data, or when
        /// validation throws. Returns true once diagnostics have been reported, including when load
        /// errors stop it before validation. Status messages use global scope, so subscribers in
        /// any work item receive them.
        /// </summary>
        public bool RunEngineValidation(IProjectFileOperations projectFile)
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            // The engine reads the project from the file at ProjectFilePath.
            var connection = Connection.Create(new Mike1D.Generic.FilePath(projectFile.ProjectFilePath));
            var mike1DBridge = new Mike1DBridge { FlexibleLoad = false };
            var diagnostics = new Diagnostics("Load");
            Mike1DData mike1DData = null;
            try
            {
                mike1DData = mike1DBridge.Open(connection, diagnostics);
            }
            catch (Exception ex)
            {
                var exception = ex;
                // Fires one StatusUpdate message per exception in the inner-exception chain. For
                // example, an exception wrapping one inner exception gives two messages, outermost
                // first.
                while (exception != null)
                {
                    WorkItem.EventTopics["StatusUpdate"].Fire(this, new StatusInfoEventArgs(string.Format("Exception during engine load: {0}", exception.Message), true, TraceEventType.Error, -1, 100), null, PublicationScope.Global);
                    exception = exception.InnerException;
                }

                // On this path no diagnostics are passed on and no load time is logged.
                return false;
            }
            // Load errors end the run here, so the loaded data is not validated.
            if (diagnostics.ErrorCountRecursive > 0)
            {
                stopwatch.Stop();
                // Example: 3 errors among 5 issues gives "5 issues found during engine load (3
                // errors)". Exactly one issue is reported at Information level instead of Error.
                string message = diagnostics.ErrorCountRecursive == 1 ? "(1 error)" : String.Format("({0} errors)", diagnostics.ErrorCountRecursive);
                if (diagnostics.IssueCountRecursive == 1)
                {
                    WorkItem.EventTopics["StatusUpdate"].Fire(this, new StatusInfoEventArgs(String.Format("1 issue found during engine load {0}", message), false, TraceEventType.Information, -1, 100), null, PublicationScope.Global);
                }
                else
                {
                    // A zero issue count drops the error suffix from the message.
                    if (diagnostics.IssueCountRecursive == 0) message = "";
                    WorkItem.EventTopics["StatusUpdate"].Fire(this, new StatusInfoEventArgs(String.Format("{0} issues found during engine load {1}", diagnostics.IssueCountRecursive, message), true, TraceEventType.Error, -1, 100), null, PublicationScope.Global);
                }
                HandleDiagnostics(diagnostics);
                _logService.AddToView(String.Format("Load performed in {0} seconds", stopwatch.Elapsed.TotalSeconds), TraceEventType.Verbose);
                return true;
            }
            // Warnings alone only add a status message, and loading carries on to validation.
            if (diagnostics.WarningCountRecursive > 0)
            {
                WorkItem.EventTopics["StatusUpdate"].Fire(this, new StatusInfoEventArgs(String.Format("{0} warning(s) found during engine load", diagnostics.WarningCountRecursive), true, TraceEventType.Warning, -1, 100), null, PublicationScope.Global);
            }
            // A null result without an exception still shows the load diagnostics before the
            // method returns false.
            if (mike1DData == null)
            {
                HandleDiagnostics(diagnostics);
                return false;
            }
            // The load diagnostics are copied into a fresh object, so the final counts and the
            // shown list cover both load and validation findings.
            var newDiagnostics = new Diagnostics();
            newDiagnostics.Append(diagnostics);
            try
            {
                newDiagnostics.Append(mike1DData.Validate());
            }
            catch (Exception ex)
            {
                // If Validate throws, the diagnostics merged so far are still shown, so load
                // warnings reach the validation topic.
                stopwatch.Stop();
                WorkItem.EventTopics["StatusUpdate"].Fire(this, new StatusInfoEventArgs(string.Format("Exception during engine load: {0}", ex.Message), false, TraceEventType.Error, -1, 100), null, PublicationScope.Global);
                _logService.AddToView(String.Format("Load performed in {0} seconds", stopwatch.Elapsed.TotalSeconds), TraceEventType.Verbose);
                HandleDiagnostics(newDiagnostics);
                return false;
            }
            stopwatch.Stop();
            // Uses the same message scheme as the load report. With 0 issues the suffix is
            // dropped, and the message is fired at Information level with a false flag.
            string validationMessage = newDiagnostics.ErrorCountRecursive == 1 ? "(1 error)" : String.Format("({0} errors)", newDiagnostics.ErrorCountRecursive);
            if (newDiagnostics.IssueCountRecursive == 1)
            {
                WorkItem.EventTopics["StatusUpdate"].Fire(this, new StatusInfoEventArgs(String.Format("1 issue found during engine load and validation {0}", validationMessage), false, TraceEventType.Information, -1, 100), null, PublicationScope.Global);
            }
            else
            {
                if (newDiagnostics.IssueCountRecursive == 0) validationMessage = "";
                WorkItem.EventTopics["StatusUpdate"].Fire(this, new StatusInfoEventArgs(String.Format("{0} issues found during engine load and validation {1}", newDiagnostics.IssueCountRecursive, validationMessage), newDiagnostics.IssueCountRecursive > 0, newDiagnostics.IssueCountRecursive > 0 ? TraceEventType.Error : TraceEventType.Information, -1, 100), null, PublicationScope.Global);                
            }
            HandleDiagnostics(newDiagnostics);
            // The stopwatch was stopped before reporting, so the logged time covers only load and
            // validation.
            _logService.AddToView(String.Format("Engine load performed in {0} seconds", stopwatch.Elapsed.TotalSeconds), TraceEventType.Verbose);
            return true;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Property injection fills _logService when the controller is built; until then it is
        /// null.
        /// </summary>
        [ServiceDependency]
        public ILogService LogService
        {
            get { return _logService; }
            set { _logService = value; }
        }

        private void HandleDiagnostics(Diagnostics diagnostics)
        {
            // Errors are added before warnings, so the resulting list holds all errors first.
            List<IValidationItem> items = new List<IValidationItem>();
            AddValidationItems(items, diagnostics.ErrorsRecursive, ValidationItemType.Error);
            AddValidationItems(items, diagnostics.WarningsRecursive, ValidationItemType.Warning);

            // The list is fired even when it is empty.
            WorkItem.EventTopics[EventTopicNames.ShowEngineValidation].Fire(this, new Infrastructure.Interface.EventArgs<List<IValidationItem>>(items), null, PublicationScope.Global);
        }

        private void AddValidationItems(List<IValidationItem> validationItems, IDiagnosticItems diagnosticItems, ValidationItemType type)
        {
            foreach (IDiagnosticItem diagnosticItem in diagnosticItems)
            {
                ValidationItem item = new ValidationItem{ Text = diagnosticItem.Message, Type = type};
                // Without a location, MUID and LocationTable stay null and Chainage stays 0.
                if (diagnosticItem.Location != null)
                {
                    
                    item.Chainage = diagnosticItem.Location.Chainage;
                    // The location type picks the table name. For example, a Node location with ID
                    // N1 gives MUID N1 and table msm_Node.
                    switch (diagnosticItem.Location.Type)
                    {
                        case DiagnosticsLocationType.Link:
                            item.MUID = diagnosticItem.Location.ID;
                            item.LocationTable = "msm_Link";
                            break;
                        case DiagnosticsLocationType.Node:
                            item.MUID = diagnosticItem.Location.ID;
                            item.LocationTable = "msm_Node";
                            break;
                        case DiagnosticsLocationType.BoundDatPoint:
                            item.MUID = diagnosticItem.Location.ID;
                            item.LocationTable = "msm_BBoundary";
                            break;
                        default:
                            // Other location types keep their chainage but get no MUID, only the
                            // NullTable name.
                            item.LocationTable = "NullTable";
                            break;
                    }
                }
                validationItems.Add(item);
            }
        }

        /// <summary>
        /// A plain data holder; callers see these items only through IValidationItem.
        /// </summary>
        private class ValidationItem : IValidationItem
        {
            public string MUID { get; set; }
            public double Chainage { get; set; }
            public ValidationItemType Type { get; set; }
            public string LocationTable { get; set; }
            public string Text { get; set; }
        }

        /// <summary>
        /// Run the selected engine
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void RunEngine_ItemClick(object sender, EventArgs e)
        {
            // Like validation, the engine only starts for a saved project; a missing project
            // service ends the call silently.
            var project = WorkItem.Services.Get<IProjectFileOperations>();
            if (project == null) return;
            if (String.IsNullOrEmpty(project.ProjectFilePath))
            {
                MessageBox.Show("The project file is not saved, please save it before running the engine.");
                return;
            }
            try
            {
                // The path is wrapped in quotes so that a path containing spaces reaches the
                // engine as one argument. For example, D:\work\my model becomes -gui "D:\work\my
                // model".
                string arguments = String.Format("-gui \"{0}\"", project.ProjectFilePath);
                // CreateNoWindow only takes effect because UseShellExecute is false, which starts
                // the executable directly without a console window.
                ProcessStartInfo processInfo = new ProcessStartInfo("LANNOLOR.Mike1D.Application.exe", arguments)
                {
                    CreateNoWindow = true,
                    UseShellExecute = false
                };
                // Disposing releases only the handle; the engine keeps running.
                Process.Start(processInfo).Dispose();
            }
            catch (Exception ex)
            {
                // On failure the message is shown, and the exception is still rethrown to the
                // caller.
                MessageBox.Show("Unable to start calculation engine: " + ex.Message);
                throw;
            }
        }

        #endregion

        #endregion
    }
}
