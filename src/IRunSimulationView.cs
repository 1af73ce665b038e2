/*
 * Declares what a view must support to track an engine run: attach and detach a launcher, clear
 * itself, and signal completion.
 */
using System;
using System.Windows.Forms;
using LANNOLOR.Mike1D.SimLauncher;
using DevExpress.XtraBars;

namespace LANNOLOR.Amelia.SimulationModule
{
    public interface IRunSimulationView
    {
        void AttachEngineRun(LannolorEngineSimpleLauncher launcher);
        void DetachEngineRun();
        void Clear();
        event EventHandler<EventArgs> RunEngineFinished;
    }

}
