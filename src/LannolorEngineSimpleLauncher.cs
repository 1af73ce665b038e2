/*
 * Runs an external simulation engine, or attaches to one by process id, and streams its output to
 * subscribers while it runs. Start spins up a worker thread that launches the engine against a
 * setup file. The worker then polls the .log and ._spi_ files beside that file and raises
 * EngineRTInfoCB with the new lines, between EngineStatusCB SimStart and SimEnd. The worker and
 * the control methods share _EngineProcess: End stops the engine by a ._kill_ file or a hard kill,
 * Suspend and Resume freeze its threads through kernel32, and PrcPriority maps its priority class
 * to 1 to 6. FileMonitor keeps each output file open, so every read returns only what was appended
 * since the last one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace LANNOLOR.Amelia.SimulationModule
{
    public class LannolorEngineSimpleLauncher
    {
        public enum EngineStatusType
        {
            SimStart, SimEnd
        }

        public enum EngineRTInfoType
        {
            LogUpdate, ProgreUpdate
        }

        public string SetupFilePath { get; set; }
        public string Engine { get; set; }
        public int ProcessID { get; set; }
        public int UpdateFrequencyMilliSeconds { get; set; }

        public List<String> ExtraArguments { get; private set; }

        /// <summary>
        /// Maps the engine's priority class to 1 (Idle) through 6 (RealTime), in the order of the
        /// cases below. With no process the getter reports 3 and the setter does nothing. A value
        /// outside 1 to 6 leaves the priority unchanged, and a class outside the six reads as 1.
        /// </summary>
        public int PrcPriority
        {
            get
            {
                if (_EngineProcess == null)
                    return 3;    //ProcessPriorityClass.Normal;

                int prio = 1;     //ProcessPriorityClass.Idle
                switch (_EngineProcess.PriorityClass)
                {
                    case ProcessPriorityClass.Idle:
                        prio = 1;
                        break;
                    case ProcessPriorityClass.BelowNormal:
                        prio = 2;
                        break;
                    case ProcessPriorityClass.Normal:
                        prio = 3;
                        break;
                    case ProcessPriorityClass.AboveNormal:
                        prio = 4;
                        break;
                    case ProcessPriorityClass.High:
                        prio = 5;
                        break;
                    case ProcessPriorityClass.RealTime:
                        prio = 6;
                        break;
                    default:
                        prio = 1;
                        break;
                }

                return prio;
            }

            set
            {
                if (_EngineProcess == null)
                    return;

                switch (value)
                {
                    case 1:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.Idle;
                        break;
                    case 2:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.BelowNormal;
                        break;
                    case 3:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.Normal;
                        break;
                    case 4:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.AboveNormal;
                        break;
                    case 5:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.High;
                        break;
                    case 6:
                        _EngineProcess.PriorityClass = ProcessPriorityClass.RealTime;
                        break;
                }
            }
        }

        /// <summary>
        /// False while suspended even though the process is alive, so this is not the negation of
        /// IsEngineExit; Resume relies on that to act only on a suspended engine.
        /// </summary>
        public bool IsEngineRunning
        {
            get
            {
                if (_EngineProcess == null)
                    return false;

                return !_EngineProcess.HasExited && !IsEngineSuspend;
            }
        }

        public bool IsEngineSuspend { get; set; }

        public bool IsEngineExit
        {
            get
            {
                if (this._EngineProcess == null)
                    return true;

                return this._EngineProcess.HasExited;
            }
        }

        /// <summary>
        /// Both events are raised on the monitor thread, not the thread that called Start, so
        /// handlers that touch controls must marshal to the UI thread; sa holds the newly read
        /// lines and may be empty.
        /// </summary>
        public delegate void EngineRTInfoCBDelegate(EngineRTInfoType type, string[] sa);
        public delegate void EngineStatusCBDelegate(EngineStatusType type);
        public event EngineRTInfoCBDelegate EngineRTInfoCB;
        public event EngineStatusCBDelegate EngineStatusCB;

        private Process _EngineProcess;
        private Thread _EngineControlthread;

        /// <summary>
        /// ProcessID starts at -1, which makes the worker launch a new engine; set it to a running
        /// process's id before Start to attach instead.
        /// </summary>
        public LannolorEngineSimpleLauncher(string setupfile, string engine)
        {
            SetupFilePath = setupfile;
            Engine = engine;
            ProcessID = -1;
            UpdateFrequencyMilliSeconds = 300;

            _EngineProcess = null;
            _EngineControlthread = null;
            IsEngineSuspend = false;
            ExtraArguments = new List<string>();
        }

        /// <summary>
        /// Does nothing if the setup file is missing. A previous engine's monitor is stopped and the
        /// engine killed hard before a new monitor thread starts.
        /// </summary>
        public void Start()
        {
            if (File.Exists(SetupFilePath))
            {
                if (_EngineProcess != null)
                {
                    StopMonitor();
                    End(false);
                    _EngineProcess.Close();
                }

                // Start returns once the thread is started; the engine is launched or attached on
                // that thread, so _EngineProcess and ProcessID are set only some time later.
                _EngineControlthread = new Thread(EngineRunning);
                _EngineControlthread.Start();
            }
        }

        /// <summary>
        /// Aborts the monitor thread and waits for it to finish; the worker's catch keeps the abort
        /// from being reported and its finally block still runs. A thread that has already ended is
        /// left alone.
        /// </summary>
        public void StopMonitor()
        {
            if (_EngineControlthread == null)
                return;

            if (_EngineControlthread.ThreadState != System.Threading.ThreadState.Stopped)
            {
                _EngineControlthread.Abort();
                _EngineControlthread.Join();
            }
        }

        /// <summary>
        /// Ends Engine Process
        /// </summary>
        /// <param name="bSoftEnd">Perform soft end(through sending a '_kill_' file) or hard kill.</param>
        public void End(bool bSoftEnd)
        {
            if (_EngineProcess != null && !_EngineProcess.HasExited)
            {
                if (bSoftEnd)
                {
                    // Example: setup file model.stp gives model._kill_ in the same folder. The
                    // empty file is only a signal left for the engine; this method returns at once
                    // without waiting for the process to end.
                    string inputFilenameKillKey = Path.ChangeExtension(SetupFilePath, "._kill_");
                    FileStream fsKeyfile = new FileStream(inputFilenameKillKey, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                    fsKeyfile.Close();
                }
                else
                    _EngineProcess.Kill();
            }
        }

        [Flags]
        public enum ThreadAccess : int
        {
            TERMINATE = (0x0001),
            SUSPEND_RESUME = (0x0002),
            GET_CONTEXT = (0x0008),
            SET_CONTEXT = (0x0010),
            SET_INFORMATION = (0x0020),
            QUERY_INFORMATION = (0x0040),
            SET_THREAD_TOKEN = (0x0080),
            IMPERSONATE = (0x0100),
            DIRECT_IMPERSONATION = (0x0200)
        }

        [DllImport("kernel32.dll")]
        static extern IntPtr OpenThread(ThreadAccess dwDesiredAccess, bool bInheritHandle, uint dwThreadId);
        [DllImport("kernel32.dll")]
        static extern int SuspendThread(IntPtr hThread);
        [DllImport("kernel32.dll")]
        static extern int ResumeThread(IntPtr hThread);
        [DllImport("kernel32.dll")]
        static extern bool CloseHandle(IntPtr hObject);

        public void Suspend()
        {
            if (_EngineProcess == null || _EngineProcess.HasExited || IsEngineSuspend)
            {
                // An engine already suspended stays so; only a missing or exited one clears the flag.
                IsEngineSuspend = IsEngineSuspend && _EngineProcess != null && !_EngineProcess.HasExited;
                return;
            }

            IsEngineSuspend = true;

            // Every engine thread is opened and suspended in turn, and threads that cannot be
            // opened are skipped. SuspendThread returns -1 on failure, which clears the flag, and
            // no later success sets it again, so one failure makes the engine count as not
            // suspended even if other threads were frozen.
            foreach (ProcessThread pT in _EngineProcess.Threads)
            {
                IntPtr pOpenThread = OpenThread(ThreadAccess.SUSPEND_RESUME, false, (uint)pT.Id);

                if (pOpenThread == IntPtr.Zero)
                    continue;

                if (SuspendThread(pOpenThread) < 0)
                    IsEngineSuspend = false;
                CloseHandle(pOpenThread);
            }
        }

        public void Resume()
        {
            // The process is alive past the first two checks, so IsEngineRunning is true exactly
            // when IsEngineSuspend is false; this returns unless the engine was suspended.
            if (_EngineProcess == null || _EngineProcess.HasExited || IsEngineRunning)
                return;

            IsEngineSuspend = false;
            foreach (ProcessThread pT in _EngineProcess.Threads)
            {
                IntPtr pOpenThread = OpenThread(ThreadAccess.SUSPEND_RESUME, false, (uint)pT.Id);

                if (pOpenThread == IntPtr.Zero)
                    continue;

                if (ResumeThread(pOpenThread) < 0)
                    IsEngineSuspend = true;
                CloseHandle(pOpenThread);
            }
        }

        #region Engine Running
        private void EngineRunning()
        {
            _EngineProcess = null;
            FileMonitor LogFile = null;
            FileMonitor ProgFile = null;

            try
            {
                string filename = SetupFilePath;

                if (ProcessID == -1)
                {
                    // The executable is looked up in the application's base directory. The
                    // arguments are each extra argument followed by a space, then a space and the
                    // quoted setup file name alone. Example: ExtraArguments {"-a","-b"} with setup
                    // file m.stp gives: -a -b  "m.stp". The engine finds that file because the
                    // working directory is set to its folder.
                    string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Engine);
                    string args = String.Empty;
                    if (ExtraArguments.Count > 0)
                        foreach (var item in ExtraArguments)
                            args += item + " ";

                    ProcessStartInfo pi = new ProcessStartInfo();
                    pi.CreateNoWindow = true;
                    pi.UseShellExecute = false;
                    pi.FileName = path;
                    pi.Arguments = args + " \"" + Path.GetFileName(filename) + "\"";
                    pi.WorkingDirectory = Directory.GetParent(filename).FullName;

                    // Log, progress and kill files from an earlier run are removed first, so the
                    // monitors read only this run's output. Attaching by ProcessID skips this
                    // step.
                    File.Delete(Path.ChangeExtension(filename, ".log"));
                    File.Delete(Path.ChangeExtension(filename, "._spi_"));
                    File.Delete(Path.ChangeExtension(filename, "._kill_"));

                    _EngineProcess = Process.Start(pi);
                }
                else
                    _EngineProcess = Process.GetProcessById(ProcessID);

                if (_EngineProcess == null)
                    return;

                // get ID
                ProcessID = _EngineProcess.Id;

                EngineStatusCB(EngineStatusType.SimStart);

                String[] sa = new String[0];
                // Each monitor opens its file once the file exists, so output the engine has not
                // written yet simply reads as empty.
                LogFile = new FileMonitor(Path.ChangeExtension(filename, ".log"));
                ProgFile = new FileMonitor(Path.ChangeExtension(filename, "._spi_"));

                // Each pass reads both files and raises both callbacks, even with empty arrays. It
                // then waits up to UpdateFrequencyMilliSeconds, and WaitForExit returns true as
                // soon as the process ends. Example: at 300 ms, a 1-second run gives about four
                // passes.
                do
                {
                    sa = LogFile.ReadFile();
                    this.EngineRTInfoCB(EngineRTInfoType.LogUpdate, sa);
                    sa = ProgFile.ReadFile();
                    this.EngineRTInfoCB(EngineRTInfoType.ProgreUpdate, sa);
                }
                while (!_EngineProcess.WaitForExit(UpdateFrequencyMilliSeconds));

                // One last read after exit picks up lines written between the final poll and the
                // end of the process, so SimEnd follows the complete output.
                sa = LogFile.ReadFile();
                this.EngineRTInfoCB(EngineRTInfoType.LogUpdate, sa);
                sa = ProgFile.ReadFile();
                this.EngineRTInfoCB(EngineRTInfoType.ProgreUpdate, sa);

                EngineStatusCB(EngineStatusType.SimEnd);

                File.Delete(Path.ChangeExtension(filename, "._kill_"));
            }
            catch (Exception ex)
            {
                // An abort from StopMonitor is not shown to the user. Any other failure, such as
                // Process.Start not finding the executable, goes to a message box.
                if (!(ex is ThreadAbortException))
                    MessageBox.Show(ex.Message);
            }
            finally
            {
                // Files are closed and ProcessID reset only when both monitors were created, so a
                // failure before that point leaves ProcessID as it was. Resetting it makes the
                // next Start launch a fresh engine instead of attaching to the finished one.
                if (LogFile != null && ProgFile != null)
                {
                    LogFile.CloseFile();
                    ProgFile.CloseFile();
                    ProcessID = -1;
                }
            }

            //clean up process
            try
            {
                // Under an abort the runtime raises ThreadAbortException again at the end of the
                // catch, so this delete runs only after a normal end or another caught exception.
                File.Delete(Path.ChangeExtension(SetupFilePath, "._spi_"));
            }
            catch { }
        }

        #endregion
    }



    /// <summary>
    /// Tails one text file. The stream stays open between calls, so its position advances and each
    /// ReadFile returns only bytes appended since the previous call.
    /// </summary>
    public class FileMonitor
    {
        private String InputPath;
        private FileStream fs;

        public FileMonitor(String path)
        {
            InputPath = path;

            if (File.Exists(path))
                fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite); //open read-only and allow write in other apps
        }

        /// <summary>
        /// Returns the new text split on '\n'. Example: new bytes "a\r\nb\n" give ["a\r", "b", ""].
        /// A line the engine has only half written arrives in two pieces over consecutive calls.
        /// With no file or nothing new, the result is an empty array.
        /// </summary>
        public String[] ReadFile()
        {
            String[] sa = new String[0];

            // Opening here picks up a file that the engine created after this monitor was
            // constructed.
            if (fs == null && File.Exists(InputPath))
                fs = new FileStream(InputPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            if (fs != null)
            {
                StringBuilder sb = new StringBuilder();
                byte[] bytes = new byte[1024];
                int read;
                while ((read = fs.Read(bytes, 0, 1024)) != 0)
                {
                    sb.Append(Encoding.ASCII.GetString(bytes, 0, read));
                    bytes = new byte[1024];
                }
                if (sb.Length > 0)
                    sa = sb.ToString().Split('\n');
            }
            return sa;
        }

        public void CloseFile()
        {
            if (fs != null)
                fs.Close();
        }
    }

}
