/*
 * Starts a simulation run for an input file and shows its progress, status texts and log in a
 * docked WinForms control. StartSimulation clears the log, checks the input path, disables the
 * "RunMIKE1DInProcess" command, builds a SimulationWorker and hooks its events before starting it
 * in the background. Worker and controller events may arrive off the UI thread, so each UI setter
 * re-posts itself with BeginInvoke when InvokeRequired. Controller state changes drive the message
 * box, the 500 ms timer, the halt and suspend buttons and the progress bar colour. The presenter
 * arrives through the Presenter setter and must be set before OnLoad, StartSimulation or a
 * finished run, since those call it without a null check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LANNOLOR.Amelia.SimulationModule.Views.RunSimulationView;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using LANNOLOR.Mike1D.SimLauncher;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using System.IO;

namespace LANNOLOR.Amelia.SimulationModule
{
    /// <summary>
    /// Composite interface for presenting and receiving status from simulation controllers.
    /// </summary>
    [SmartPart]
    public partial class SimulationRunMonitor : UserControl, ISimulationRunMonitor, ISmartPartInfoProvider, ISimulationUI
    {
        /// <summary>
        /// Started when a run begins or resumes, stopped on pause, stop, completion or failure; no
        /// Tick handler is attached in this class, and it is exposed through the Timer property.
        /// </summary>
        private readonly Timer _timer;
        /// <summary>
        /// Replaced on each valid StartSimulation and null before the first one; the button
        /// handlers rely on the buttons staying disabled until the SetupLoaded state enables them.
        /// </summary>
        private SimulationWorker _simulationWorker;
        /// <summary>
        /// Typed as object because it holds either a time-stepping or a calibration progress
        /// writer, chosen by controller type in the RunSetup state.
        /// </summary>
        private object _progress;
        private SimulationRunMonitorPresenter _presenter;

        /// <summary>
        /// Designer layout is built first; the timer has a 500 ms interval.
        /// </summary>
        public SimulationRunMonitor()
        {
            InitializeComponent();
            _timer = new Timer { Interval = 500 };
        }

        public void StartSimulation(string inputFileName)
        {
            // Log and bar are reset before validation, so a rejected path shows only its own error
            // on a cleared log.
            logRichTextBox.ResetText();
            UpdateProgress(0, Color.Green);

            // A null name returns quietly with an empty green bar; an invalid path has already
            // written a red error and filled the bar red.
            if (inputFileName == null || !CheckIfInputFileIsValid(inputFileName, this))
            {
                return;
            }

            // Disabling the command keeps a second in-process run from being launched through it
            // while this worker runs.
            _presenter.WorkItem.Commands["RunMIKE1DInProcess"].Status = Microsoft.Practices.CompositeUI.Commands.CommandStatus.Disabled;

            _simulationWorker = new SimulationWorker(new FilePath(inputFileName))
            {
                SimulationParameters = new SimulationParameters()
            };
            // Events are hooked before StartWorkInBackground so that early events such as setup
            // loading reach this control.
            _InitNewWorker();
            _simulationWorker.StartWorkInBackground();
        }

        private void _InitNewWorker()
        {
            if (_simulationWorker == null) return;
            _simulationWorker.SetupLoadingEvent += setupFilePath => SetMessage("Loading setup... please wait");
            _simulationWorker.NewControllerEvent += HandleNewControllerEvent;
            _simulationWorker.SimulationDoneEvent += HandleWorkerSimulationDoneEvent;
            // True means the run is resuming: the timer restarts; false means it is pausing: the
            // timer stops.
            _simulationWorker.SimulationPauseEvent += resuming =>
                                                     {
                                                         if (resuming)
                                                         {
                                                             SetMessage("Simulation running");
                                                             _timer.Start();
                                                         }
                                                         else
                                                         {
                                                             SetMessage("Simulation paused");
                                                             _timer.Stop();
                                                         }
                                                     };
            // Any worker error fills the bar red and shows the error text in the message box.
            _simulationWorker.ErrorEvent += errorMsgs => { UpdateProgress(100, Color.Red); SetMessage(errorMsgs); };
            _simulationWorker.DiagnosticsHandler.MessageEvent += HandleMessageEvent;
        }

        private void HandleWorkerSimulationDoneEvent()
        {
            _presenter.RunSimulationFinished();
        }

        public Timer Timer => _timer;

        private void HandleNewControllerEvent()
        {
            // Each new controller gets this handler; calibration controllers skip the rest of the
            // method.
            _simulationWorker.Controller.ControllerEvent += HandleControllerEvent;
            if (_simulationWorker.Controller is Mike1DControllerRRCalibrate)
                return;

            Mike1DData details = _simulationWorker.Controller.Mike1DData;
            if (details.Id != null && details.ScenarioId != null)
            {
                string.Concat(details.Connection.FilePath.FileName, " - ", details.Id, details.ScenarioId);
            }
        }

        /// <summary>
        /// Invoke runs the change on the UI thread and waits for it; enabled buttons turn red and
        /// yellow, disabled ones go back to the grey set in the designer.
        /// </summary>
        public void _EnableUIElements(bool bEnable)
        {
            Invoke(
                (MethodInvoker)delegate
                {
                    buttonHalt.Enabled = bEnable;
                    buttonSuspendResume.Enabled = bEnable;
                    buttonHalt.BackColor = bEnable ? Color.Red : Color.DarkGray;
                    buttonSuspendResume.BackColor = bEnable ? Color.Yellow : Color.LightGray;
                }
                );
        }

        private void HandleControllerEvent(object sender, ControllerEventArgs args)
        {
            // States that only set a message call SetMessage directly, which marshals itself;
            // states that start or stop the WinForms timer post their work to the UI thread with
            // BeginInvoke.
            switch (args.State)
            {
                case ControllerState.SetupLoaded:
                    SetMessage("Initializing setup");
                    // Halt and suspend become usable only once the setup has loaded.
                    _EnableUIElements(true);
                    return;
                case ControllerState.SetupInvalid:
                    SetMessage("Setup invalid");
                    return;
                case ControllerState.InitialisingSetup:
                    SetMessage("Initializing setup");
                    return;
                case ControllerState.PreparingSetup:
                    SetMessage("Preparing setup");
                    return;
                case ControllerState.RunSetup:
                        {
                            // The writer from any earlier run is disposed before a new one is
                            // created for this run.
                            RemoveLastTimeHandler();
                            string runText = "Simulation running";
                            // The writer type follows the controller type, and calibration runs
                            // also show a different running message.
                            if (_simulationWorker.Controller is Mike1DController)
                            {
                                _progress = new ProgressWriterGuiTimeStepping(_simulationWorker.Controller, this);
                            }
                            else if (_simulationWorker.Controller is Mike1DControllerRRCalibrate)
                            {
                                _progress = new ProgressWriterGuiRRCalibration(
                                (Mike1DControllerRRCalibrate)_simulationWorker.Controller, this);
                                runText = "Calibration running";
                            }
                            BeginInvoke(
                                (MethodInvoker)delegate
                                {
                                    SetMessage(runText);
                                    _timer.Start();
                                }
                                );
                            return;
                        }
                // Completion fills the bar green and stops the timer; the final message and button
                // reset come with the Finished state.
                case ControllerState.RunSetupComplete:
                    BeginInvoke(
                        (MethodInvoker)delegate
                        {
                            UpdateProgress(100, Color.Green);
                            _timer.Stop();
                        }
                        );
                    return;
                case ControllerState.RunSetupPause:
                    BeginInvoke(
                        (MethodInvoker)delegate
                        {
                            SetMessage("Simulation Paused");
                            _timer.Stop();
                        }
                        );
                    return;
                case ControllerState.RunSetupStop:
                    BeginInvoke(
                        (MethodInvoker)delegate
                        {
                            SetMessage("Simulation stopped");
                            AddToText("Simulation stopped", Color.Green);
                            _timer.Stop();
                            _EnableUIElements(false);
                        }
                        );
                    return;
                case ControllerState.Finalizing:
                    SetMessage("Finalizing");
                    return;
                // Not wrapped in BeginInvoke because UpdateProgress and SetMessage marshal
                // themselves and _EnableUIElements uses Invoke; the global UpdateSimSummaryTools
                // topic is fired after the buttons are disabled.
                case ControllerState.Finished:
                    UpdateProgress(100, Color.Green);
                    SetMessage("Simulation Completed");
                    _EnableUIElements(false);
                    _presenter.WorkItem.EventTopics["UpdateSimSummaryTools"].Fire(this, new EventArgs(), null, PublicationScope.Global);
                    return;
                case ControllerState.Failed:
                    BeginInvoke(
                        (MethodInvoker)delegate
                        {
                            UpdateProgress(100, Color.Red);
                            _timer.Stop();
                            // Extra detail from the controller is appended when present, giving
                            // for example "Failed: " followed by that text.
                            if (string.IsNullOrEmpty(args.AdditionalInfo))
                            {
                                SetMessage("Failed");
                            }
                            else
                            {
                                SetMessage("Failed: " + args.AdditionalInfo);
                            }
                            _EnableUIElements(false);
                        }
                        );
                    return;
            }
        }

        /// <summary>
        /// Disposes whichever writer type _progress holds and does nothing when it is null or of
        /// another type; the field itself keeps its reference.
        /// </summary>
        private void RemoveLastTimeHandler()
        {
            var timeStepping = _progress as ProgressWriterGuiTimeStepping;
            if (timeStepping != null)
            {
                timeStepping.Dispose();
                return;
            }
            var writerGuiRRCalibration = _progress as ProgressWriterGuiRRCalibration;
            if (writerGuiRRCalibration != null)
            {
                writerGuiRRCalibration.Dispose();
                return;
            }
        }

        /// <summary>
        /// Check if input file is valid. 
        /// </summary>
        /// <param name="filename">file</param>
        /// <param name="control">progress bar control or window</param>
        /// <returns>true: valid</returns>
        private static bool CheckIfInputFileIsValid(string filename, SimulationRunMonitor control)
        {
            // The extension check ignores case, so "Model.GDB" is also treated as a directory
            // input that must exist as a folder.
            var file = new FilePath(filename);
            if (file.Extension.ToLower() == ".gdb")
            {
                if (Directory.Exists(file.FullFilePath)) return true;
                // A null control lets the check run without writing to the log or the bar.
                if (control != null)
                {
                    control.AddToText($"ERROR: Input directory {filename} does not exist.", Color.Red);
                    control.UpdateProgress(100, Color.Red);
                }

                return false;
            }
            else
            {
                if (File.Exists(filename)) return true;
                if (control != null)
                {
                    control.AddToText($"ERROR: Input file {filename} does not exist.", Color.Red);
                    control.UpdateProgress(100, Color.Red);
                }

                return false;
            }
        }

        /// <summary>
        /// Marshals to the bar's thread if needed, sets the colour, then passes the value to the
        /// single-argument overload.
        /// </summary>
        public void UpdateProgress(int value, Color color)
        {
            if (progressBarLog.InvokeRequired)
            {
                progressBarLog.BeginInvoke(
                    (MethodInvoker)delegate { UpdateProgress(value, color); }
                    );

                return;
            }
            progressBarLog.ForeColor = color;
            UpdateProgress(value);
        }

        /// <summary>
        /// Returns at once when the value is unchanged, so calling with 100 twice changes nothing
        /// the second time.
        /// </summary>
        public void UpdateProgress(int value)
        {
            if (value == progressBarLog.Value)
                return;

            if (progressBarLog.InvokeRequired)
            {
                progressBarLog.BeginInvoke(
                    (MethodInvoker)delegate { UpdateProgress(value); }
                    );

                return;
            }

            // Step is set to 100 only for a full bar; lower values leave Step as it was.
            if (value == 100)
                progressBarLog.Step = 100;
            progressBarLog.Value = value;
        }

        /// <summary>
        /// Error gets a red "ERROR: " prefix, Warning blue, and Hint, Info and Action green with
        /// their own prefixes; any other type is logged in black with no prefix.
        /// </summary>
        private void HandleMessageEvent(DiagnosticsHandler.MessageType messageType, string message)
        {
            var color = Color.Black;
            switch (messageType)
            {
                case DiagnosticsHandler.MessageType.Error:
                    message = "ERROR: " + message;
                    color = Color.Red;
                    break;
                case DiagnosticsHandler.MessageType.Warning:
                    message = "WARNING: " + message;
                    color = Color.Blue;
                    break;
                case DiagnosticsHandler.MessageType.Hint:
                    message = "Hint: " + message;
                    color = Color.Green;
                    break;
                case DiagnosticsHandler.MessageType.Info:
                    message = "Info: " + message;
                    color = Color.Green;
                    break;
                case DiagnosticsHandler.MessageType.Action:
                    message = "Action: " + message;
                    color = Color.Green;
                    break;
            }
            AddToText(message, color);
        }

        /// <summary>
        /// Posted calls can run after the control is gone, hence the IsDisposed check before
        /// writing.
        /// </summary>
        public void AddToText(string text, Color color)
        {
            if (logRichTextBox != null)
            {
                if (logRichTextBox.InvokeRequired)
                {
                    logRichTextBox.BeginInvoke(
                        (MethodInvoker)delegate { AddToText(text, color); }
                        );

                    return;
                }
                if (!logRichTextBox.IsDisposed)
                {
                    // The selection colour is set before appending so the new line takes it; each
                    // line starts with a timestamp such as "2000-01-31 12:00:00: ".
                    logRichTextBox.SelectionColor = color;
                    logRichTextBox.AppendText(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ": " + text + Environment.NewLine);
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The presenter is told the view is ready before the base class raises the Load event.
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return _presenter.GetSmartPartInfo(smartPartInfoType);
        }

        private void buttonSuspendResume_Click(object sender, EventArgs e)
        {
            // Toggles the worker between paused and running; the worker's pause event then updates
            // the message and timer.
            _simulationWorker.FlipPauseFlag();
        }

        private void buttonHalt_Click(object sender, EventArgs e)
        {
            // Asks the worker to stop; the RunSetupStop state then logs the stop and disables the
            // buttons.
            _simulationWorker.StopSimulation();
        }

        /// <summary>
        /// Shows the simulation start time in the first status box, marshalling to the UI thread
        /// when needed.
        /// </summary>
        public void SetLabelSimTimeStart(string text)
        {
            if (textBoxTime.InvokeRequired)
            {
                textBoxTime.BeginInvoke(
                    (MethodInvoker)delegate { SetLabelSimTimeStart(text); }
                    );

                return;
            }
            textBoxTime.Text = text;
        }

        public void SetLabelWallTimeCurrent(string text)
        {
        }

        public void SetLabelWallTimeEnd(string text)
        {
        }

        public void SetLabelWallTimeLeft(string text)
        {
        }

        public void SetLabelWallTimeStart(string text)
        {
        }

        /// <summary>
        /// Status text is written to the speed box, marshalled to its thread when needed.
        /// </summary>
        public void SetStatus(string text)
        {
            if (textBoxSpeed.InvokeRequired)
            {
                textBoxSpeed.BeginInvoke(
                    (MethodInvoker)delegate { SetStatus(text); }
                    );

                return;
            }
            textBoxSpeed.Text = text;
        }

        public void SetLabelName(string text)
        {
        }

        /// <summary>
        /// Shows the simulation end time in the end-time box, marshalled when needed.
        /// </summary>
        public void SetLabelSimTimeEnd(string text)
        {
            if (textBoxEndTime.InvokeRequired)
            {
                textBoxEndTime.BeginInvoke(
                    (MethodInvoker)delegate { SetLabelSimTimeEnd(text); }
                    );

                return;
            }
            textBoxEndTime.Text = text;
        }

        public void SetLabelSimType(string text)
        {
        }

        /// <summary>
        /// Every status message goes through here, so it marshals itself and can be called from any
        /// thread.
        /// </summary>
        public void SetMessage(string text)
        {
            if (textBoxMessage.InvokeRequired)
            {
                textBoxMessage.BeginInvoke(
                    (MethodInvoker)delegate { SetMessage(text); }
                    );

                return;
            }
            textBoxMessage.Text = text;
        }

        public void SetLabelSimTimeCurrent(string text)
        {
        }

        /// <summary>
        /// Disposes the timer, the presenter if set, and the designer's component container before
        /// the base class cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ObjectBuilder creates a fresh presenter and injects it here; the setter links the
        /// presenter back to this view.
        /// </summary>
        [CreateNew]
        public SimulationRunMonitorPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }
    }
}
