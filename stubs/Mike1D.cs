// Stand-in for the engine's libraries (LANNOLOR.Mike1D.Generic, .Mike1DDataAccess, .SimLauncher):
// it reads a project file of node, link and boundary lines, validates it, and steps a short run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Mike1DDataAccess;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>A file path and its parts.</summary>
    public class FilePath
    {
        public FilePath(string path)
        {
            FullFilePath = Path.GetFullPath(path);
        }

        public string FullFilePath { get; private set; }

        public string FileName
        {
            get { return Path.GetFileName(FullFilePath); }
        }

        public string Extension
        {
            get { return Path.GetExtension(FullFilePath); }
        }
    }

    /// <summary>Where a setup is read from.</summary>
    public class Connection
    {
        public FilePath FilePath { get; private set; }

        public static Connection Create(FilePath filePath)
        {
            return new Connection { FilePath = filePath };
        }
    }

    public enum DiagnosticsLocationType
    {
        Node,
        Link,
        BoundDatPoint
    }

    /// <summary>The item of the setup that a diagnostic is about.</summary>
    public class DiagnosticsLocation
    {
        public DiagnosticsLocation(DiagnosticsLocationType type, string id)
        {
            Type = type;
            ID = id;
        }

        public DiagnosticsLocationType Type { get; private set; }
        public string ID { get; private set; }
        public double Chainage { get; set; }
    }

    public interface IDiagnosticItem
    {
        string Message { get; }
        DiagnosticsLocation Location { get; }
    }

    public interface IDiagnosticItems : IEnumerable<IDiagnosticItem>
    {
    }

    /// <summary>
    /// Errors and warnings of one step, with those of the diagnostics appended to it; an issue is
    /// either.
    /// </summary>
    public class Diagnostics
    {
        private readonly DiagnosticItems _errors = new DiagnosticItems();
        private readonly DiagnosticItems _warnings = new DiagnosticItems();
        private readonly List<Diagnostics> _appended = new List<Diagnostics>();

        public Diagnostics() : this(null)
        {
        }

        /// <summary>The stand-in keeps no name; callers name the step for their own reading.</summary>
        public Diagnostics(string name)
        {
        }

        public IDiagnosticItems ErrorsRecursive
        {
            get { return Collect(d => d._errors); }
        }

        public IDiagnosticItems WarningsRecursive
        {
            get { return Collect(d => d._warnings); }
        }

        public int ErrorCountRecursive
        {
            get { return ErrorsRecursive.Count(); }
        }

        public int WarningCountRecursive
        {
            get { return WarningsRecursive.Count(); }
        }

        public int IssueCountRecursive
        {
            get { return ErrorCountRecursive + WarningCountRecursive; }
        }

        public void Error(string message, DiagnosticsLocation location = null)
        {
            _errors.Add(new DiagnosticItem { Message = message, Location = location });
        }

        public void Warning(string message, DiagnosticsLocation location = null)
        {
            _warnings.Add(new DiagnosticItem { Message = message, Location = location });
        }

        public void Append(Diagnostics diagnostics)
        {
            _appended.Add(diagnostics);
        }

        private DiagnosticItems Collect(Func<Diagnostics, DiagnosticItems> items)
        {
            var all = new DiagnosticItems();
            all.AddRange(items(this));
            foreach (Diagnostics appended in _appended)
                all.AddRange(appended.Collect(items));
            return all;
        }

        private class DiagnosticItems : List<IDiagnosticItem>, IDiagnosticItems
        {
        }

        private class DiagnosticItem : IDiagnosticItem
        {
            public string Message { get; set; }
            public DiagnosticsLocation Location { get; set; }
        }
    }

    /// <summary>Passes the engine's messages on to whoever shows them.</summary>
    public class DiagnosticsHandler
    {
        public enum MessageType
        {
            Error,
            Warning,
            Hint,
            Info,
            Action
        }

        public delegate void MessageEventHandler(MessageType messageType, string message);

        public event MessageEventHandler MessageEvent;

        public void Message(MessageType messageType, string message)
        {
            if (MessageEvent != null)
                MessageEvent(messageType, message);
        }

        /// <summary>Passes on every error, then every warning, of the diagnostics.</summary>
        public void Report(Diagnostics diagnostics)
        {
            foreach (IDiagnosticItem item in diagnostics.ErrorsRecursive)
                Message(MessageType.Error, item.Message);
            foreach (IDiagnosticItem item in diagnostics.WarningsRecursive)
                Message(MessageType.Warning, item.Message);
        }
    }
}

namespace LANNOLOR.Mike1D.Mike1DDataAccess
{
    /// <summary>Reads a setup: one item a line, fields split by white space.</summary>
    public class Mike1DBridge
    {
        /// <summary>Kept for the caller; the stand-in always reads strictly.</summary>
        public bool FlexibleLoad { get; set; }

        /// <summary>
        /// Reads <c>node id</c>, <c>link id from to length</c> and <c>boundary id node</c> lines; any
        /// other line is a load error without location. A missing file throws.
        /// </summary>
        public Mike1DData Open(Connection connection, Diagnostics diagnostics)
        {
            var data = new Mike1DData(connection);
            string[] lines = File.ReadAllLines(connection.FilePath.FullFilePath);
            for (int i = 0; i < lines.Length; i++)
            {
                string[] fields = lines[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                double length;
                if (fields.Length == 0)
                    continue;
                if (fields[0] == "node" && fields.Length == 2)
                    data.Nodes.Add(fields[1]);
                else if (fields[0] == "link" && fields.Length == 5 && double.TryParse(fields[4], NumberStyles.Float, CultureInfo.InvariantCulture, out length))
                    data.Links.Add(new Mike1DData.Link { Id = fields[1], From = fields[2], To = fields[3], Length = length });
                else if (fields[0] == "boundary" && fields.Length == 3)
                    data.Boundaries[fields[1]] = fields[2];
                else
                    diagnostics.Error(string.Format("Line {0} cannot be read: {1}", i + 1, lines[i].Trim()));
            }
            return data;
        }
    }

    /// <summary>A loaded setup: nodes, links and boundaries.</summary>
    public class Mike1DData
    {
        public Mike1DData(Connection connection)
        {
            Connection = connection;
            Id = Path.GetFileNameWithoutExtension(connection.FilePath.FileName);
            Nodes = new List<string>();
            Links = new List<Link>();
            Boundaries = new Dictionary<string, string>();
        }

        public Connection Connection { get; private set; }
        public string Id { get; private set; }
        public string ScenarioId { get; set; }
        public List<string> Nodes { get; private set; }
        public List<Link> Links { get; private set; }

        /// <summary>Node of each boundary, by boundary id.</summary>
        public Dictionary<string, string> Boundaries { get; private set; }

        /// <summary>
        /// A link to an undeclared node or of length &lt;= 0 is an error at that link, a boundary on
        /// an undeclared node an error at that boundary, a node that no link uses a warning.
        /// </summary>
        public Diagnostics Validate()
        {
            var diagnostics = new Diagnostics("Validate");
            foreach (Link link in Links)
            {
                foreach (string node in new[] { link.From, link.To }.Where(n => !Nodes.Contains(n)))
                    diagnostics.Error(string.Format("Link {0} connects to undeclared node {1}", link.Id, node), new DiagnosticsLocation(DiagnosticsLocationType.Link, link.Id));
                if (link.Length <= 0)
                    diagnostics.Error(string.Format("Link {0} has length {1}", link.Id, link.Length), new DiagnosticsLocation(DiagnosticsLocationType.Link, link.Id) { Chainage = link.Length });
            }
            foreach (KeyValuePair<string, string> boundary in Boundaries.Where(b => !Nodes.Contains(b.Value)))
                diagnostics.Error(string.Format("Boundary {0} is on undeclared node {1}", boundary.Key, boundary.Value), new DiagnosticsLocation(DiagnosticsLocationType.BoundDatPoint, boundary.Key));
            foreach (string node in Nodes.Where(n => !Links.Any(l => l.From == n || l.To == n)))
                diagnostics.Warning(string.Format("Node {0} is not used by any link", node), new DiagnosticsLocation(DiagnosticsLocationType.Node, node));
            return diagnostics;
        }

        public class Link
        {
            public string Id { get; set; }
            public string From { get; set; }
            public string To { get; set; }
            public double Length { get; set; }
        }
    }
}

namespace LANNOLOR.Mike1D.SimLauncher
{
    /// <summary>Settings of a run; the stand-in runs with its defaults.</summary>
    public class SimulationParameters
    {
    }

    public enum ControllerState
    {
        InitialisingSetup,
        PreparingSetup,
        SetupLoaded,
        SetupInvalid,
        RunSetup,
        RunSetupPause,
        RunSetupStop,
        RunSetupComplete,
        Finalizing,
        Finished,
        Failed
    }

    public class ControllerEventArgs : EventArgs
    {
        public ControllerEventArgs(ControllerState state, string additionalInfo)
        {
            State = state;
            AdditionalInfo = additionalInfo;
        }

        public ControllerState State { get; private set; }
        public string AdditionalInfo { get; private set; }
    }

    public interface IMike1DController
    {
        event EventHandler<ControllerEventArgs> ControllerEvent;
        Mike1DData Mike1DData { get; }
    }

    /// <summary>What a progress writer reports to.</summary>
    public interface ISimulationUI
    {
        System.Windows.Forms.Timer Timer { get; }
        void UpdateProgress(int value);
        void SetLabelName(string text);
        void SetLabelSimType(string text);
        void SetLabelSimTimeStart(string text);
        void SetLabelSimTimeEnd(string text);
        void SetLabelSimTimeCurrent(string text);
        void SetLabelWallTimeStart(string text);
        void SetLabelWallTimeCurrent(string text);
        void SetLabelWallTimeEnd(string text);
        void SetLabelWallTimeLeft(string text);
        void SetStatus(string text);
        void SetMessage(string text);
    }

    /// <summary>Runs a loaded setup: one simulated day in twenty steps of 150 ms.</summary>
    public class Mike1DController : IMike1DController
    {
        private const int Steps = 20;
        private const int StepMilliseconds = 150;

        public Mike1DController(Mike1DData mike1DData, SimulationParameters parameters)
        {
            Mike1DData = mike1DData;
            SimulationStart = new DateTime(2000, 1, 1);
            SimulationEnd = SimulationStart.AddDays(1);
            CurrentTime = SimulationStart;
        }

        public event EventHandler<ControllerEventArgs> ControllerEvent;

        public Mike1DData Mike1DData { get; private set; }
        public DateTime SimulationStart { get; private set; }
        public DateTime SimulationEnd { get; private set; }
        public DateTime CurrentTime { get; private set; }
        public volatile bool Paused;
        public volatile bool Stopped;

        /// <summary>Validates, then steps; obeys Paused and Stopped between steps.</summary>
        public void Run(DiagnosticsHandler handler)
        {
            Raise(ControllerState.InitialisingSetup);
            Diagnostics validation = Mike1DData.Validate();
            handler.Report(validation);
            if (validation.ErrorCountRecursive > 0)
            {
                Raise(ControllerState.SetupInvalid);
                Raise(ControllerState.Failed, string.Format("{0} error(s) in setup", validation.ErrorCountRecursive));
                return;
            }
            Raise(ControllerState.PreparingSetup);
            Raise(ControllerState.SetupLoaded);
            Raise(ControllerState.RunSetup);
            for (int step = 1; step <= Steps; step++)
            {
                if (Paused)
                    Raise(ControllerState.RunSetupPause);
                while (Paused && !Stopped)
                    Thread.Sleep(50);
                if (Stopped)
                {
                    Raise(ControllerState.RunSetupStop);
                    return;
                }
                Thread.Sleep(StepMilliseconds);
                CurrentTime = SimulationStart.AddTicks((SimulationEnd - SimulationStart).Ticks * step / Steps);
            }
            Raise(ControllerState.RunSetupComplete);
            Raise(ControllerState.Finalizing);
            Raise(ControllerState.Finished);
        }

        private void Raise(ControllerState state, string additionalInfo = null)
        {
            if (ControllerEvent != null)
                ControllerEvent(this, new ControllerEventArgs(state, additionalInfo));
        }
    }

    /// <summary>A calibration run; the stand-in engine makes none.</summary>
    public class Mike1DControllerRRCalibrate : IMike1DController
    {
        public event EventHandler<ControllerEventArgs> ControllerEvent;
        public Mike1DData Mike1DData { get; private set; }
    }

    /// <summary>Refreshes the view from a running controller on each tick of the view's timer.</summary>
    public class ProgressWriterGuiTimeStepping : IDisposable
    {
        private readonly Mike1DController _controller;
        private readonly ISimulationUI _ui;
        private readonly DateTime _wallStart = DateTime.Now;

        public ProgressWriterGuiTimeStepping(IMike1DController controller, ISimulationUI ui)
        {
            _controller = (Mike1DController)controller;
            _ui = ui;
            _ui.SetLabelName(controller.Mike1DData.Connection.FilePath.FileName);
            _ui.SetLabelSimType("HD");
            _ui.SetLabelSimTimeStart(_controller.SimulationStart.ToString("yyyy-MM-dd HH:mm:ss"));
            _ui.SetLabelSimTimeEnd(_controller.SimulationEnd.ToString("yyyy-MM-dd HH:mm:ss"));
            _ui.SetLabelWallTimeStart(_wallStart.ToString("HH:mm:ss"));
            _ui.Timer.Tick += OnTick;
        }

        private void OnTick(object sender, EventArgs e)
        {
            double done = (double)(_controller.CurrentTime - _controller.SimulationStart).Ticks / (_controller.SimulationEnd - _controller.SimulationStart).Ticks;
            TimeSpan elapsed = DateTime.Now - _wallStart;
            _ui.UpdateProgress((int)(done * 100));
            _ui.SetLabelSimTimeCurrent(_controller.CurrentTime.ToString("yyyy-MM-dd HH:mm:ss"));
            _ui.SetLabelWallTimeCurrent(DateTime.Now.ToString("HH:mm:ss"));
            if (done > 0)
            {
                TimeSpan left = TimeSpan.FromTicks((long)(elapsed.Ticks * (1 - done) / done));
                _ui.SetLabelWallTimeLeft(left.ToString(@"hh\:mm\:ss"));
                _ui.SetLabelWallTimeEnd((DateTime.Now + left).ToString("HH:mm:ss"));
                _ui.SetStatus(string.Format("{0:0} x real time", (_controller.CurrentTime - _controller.SimulationStart).TotalSeconds / elapsed.TotalSeconds));
            }
        }

        public void Dispose()
        {
            _ui.Timer.Tick -= OnTick;
        }
    }

    /// <summary>Progress of a calibration run; the stand-in engine makes no calibration run.</summary>
    public class ProgressWriterGuiRRCalibration : IDisposable
    {
        public ProgressWriterGuiRRCalibration(Mike1DControllerRRCalibrate controller, ISimulationUI ui)
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Loads a setup and runs it on a background thread, reporting through its events and its
    /// diagnostics handler; SimulationDoneEvent ends every run.
    /// </summary>
    public class SimulationWorker
    {
        private readonly FilePath _setupFile;
        private Mike1DController _controller;

        public SimulationWorker(FilePath setupFile)
        {
            _setupFile = setupFile;
            DiagnosticsHandler = new DiagnosticsHandler();
        }

        public event Action<string> SetupLoadingEvent;
        public event Action NewControllerEvent;
        public event Action SimulationDoneEvent;
        public event Action<bool> SimulationPauseEvent;
        public event Action<string> ErrorEvent;

        public SimulationParameters SimulationParameters { get; set; }
        public DiagnosticsHandler DiagnosticsHandler { get; private set; }

        public IMike1DController Controller
        {
            get { return _controller; }
        }

        public void StartWorkInBackground()
        {
            new Thread(Work) { IsBackground = true }.Start();
        }

        /// <summary>Pauses a running simulation, or resumes a paused one.</summary>
        public void FlipPauseFlag()
        {
            _controller.Paused = !_controller.Paused;
            if (SimulationPauseEvent != null)
                SimulationPauseEvent(!_controller.Paused);
        }

        public void StopSimulation()
        {
            _controller.Stopped = true;
        }

        private void Work()
        {
            try
            {
                if (SetupLoadingEvent != null)
                    SetupLoadingEvent(_setupFile.FullFilePath);
                var diagnostics = new Diagnostics("Load");
                Mike1DData data = new Mike1DBridge().Open(Connection.Create(_setupFile), diagnostics);
                DiagnosticsHandler.Report(diagnostics);
                if (diagnostics.ErrorCountRecursive > 0)
                {
                    RaiseError(string.Format("Setup could not be loaded: {0} error(s)", diagnostics.ErrorCountRecursive));
                    return;
                }
                DiagnosticsHandler.Message(DiagnosticsHandler.MessageType.Info, string.Format("Setup {0} loaded: {1} nodes, {2} links", data.Id, data.Nodes.Count, data.Links.Count));
                _controller = new Mike1DController(data, SimulationParameters);
                if (NewControllerEvent != null)
                    NewControllerEvent();
                _controller.Run(DiagnosticsHandler);
            }
            catch (Exception ex)
            {
                DiagnosticsHandler.Message(DiagnosticsHandler.MessageType.Error, ex.Message);
                RaiseError(ex.Message);
            }
            finally
            {
                if (SimulationDoneEvent != null)
                    SimulationDoneEvent();
            }
        }

        private void RaiseError(string message)
        {
            if (ErrorEvent != null)
                ErrorEvent(message);
        }
    }
}
