using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace LANNOLOR.Amelia.SimulationModule
{
    /// <summary>
    /// Docked panel that follows an engine process: its log and its progress.
    /// </summary>
    [SmartPart]
    public partial class RunSimulationView : UserControl, IRunSimulationView, ISmartPartInfoProvider
    {
        #region Fields

        private RunSimulationViewPresenter _presenter;
        private LannolorEngineSimpleLauncher _launcher;

        #endregion

        #region Constructor

        public RunSimulationView()
        {
            InitializeComponent();
        }

        #endregion

        #region IRunSimulationView implementation

        public event EventHandler<EventArgs> RunEngineFinished;

        /// <summary>
        /// Subscribes to the launcher before starting it, since it raises its events without a
        /// null check.
        /// </summary>
        public void AttachEngineRun(LannolorEngineSimpleLauncher launcher)
        {
            _launcher = launcher;
            _launcher.EngineStatusCB += Launcher_EngineStatusCB;
            _launcher.EngineRTInfoCB += Launcher_EngineRTInfoCB;
            _launcher.Start();
        }

        /// <summary>
        /// Stops following the run; the engine process itself keeps running.
        /// </summary>
        public void DetachEngineRun()
        {
            if (_launcher == null)
                return;
            _launcher.StopMonitor();
            _launcher.EngineStatusCB -= Launcher_EngineStatusCB;
            _launcher.EngineRTInfoCB -= Launcher_EngineRTInfoCB;
            _launcher = null;
        }

        public void Clear()
        {
            logRichTextBox.Clear();
            progressBarLog.Value = 0;
        }

        #endregion

        #region Launcher callbacks

        /// <summary>
        /// Raised on the launcher's thread, so the view is updated through BeginInvoke; an update
        /// that arrives after DetachEngineRun is dropped.
        /// </summary>
        private void Launcher_EngineStatusCB(LannolorEngineSimpleLauncher.EngineStatusType type)
        {
            BeginInvoke((MethodInvoker)delegate
            {
                if (_launcher == null)
                    return;
                if (type == LannolorEngineSimpleLauncher.EngineStatusType.SimStart)
                {
                    Clear();
                    return;
                }
                progressBarLog.Value = 100;
                if (RunEngineFinished != null)
                    RunEngineFinished(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// The log strings are the text appended since the last read, split at each newline, so
        /// joining them with newlines rebuilds that text and a line split across two reads joins up.
        /// The last non-empty progress string is the latest percentage.
        /// </summary>
        private void Launcher_EngineRTInfoCB(LannolorEngineSimpleLauncher.EngineRTInfoType type, string[] sa)
        {
            if (sa.Length == 0)
                return;
            BeginInvoke((MethodInvoker)delegate
            {
                if (_launcher == null)
                    return;
                if (type == LannolorEngineSimpleLauncher.EngineRTInfoType.LogUpdate)
                {
                    logRichTextBox.AppendText(string.Join("\n", sa));
                    return;
                }
                int percentage;
                for (int i = sa.Length - 1; i >= 0; i--)
                {
                    if (string.IsNullOrWhiteSpace(sa[i]))
                        continue;
                    if (int.TryParse(sa[i].Trim(), out percentage))
                        progressBarLog.Value = percentage;
                    return;
                }
            });
        }

        #endregion

        #region Overriden methods

        /// <summary>
        /// The presenter is told before the base raises Load, so it is ready before any Load
        /// subscribers run.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return _presenter.GetSmartPartInfo(smartPartInfoType);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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

        #endregion

        #region Properties

        /// <summary>
        /// The presenter is injected by ObjectBuilder, and the setter links it back to this view.
        /// </summary>
        [CreateNew]
        public RunSimulationViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        #endregion
    }
}
