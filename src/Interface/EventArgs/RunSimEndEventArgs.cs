using LANNOLOR.Amelia.DataModule.Interface.DataType;

namespace LANNOLOR.Amelia.SimulationModule.Interface.EventArgs
{
    /// <summary>
    /// Published when a run ends: the run's option and its result files.
    /// </summary>
    public class RunSimEndEventArgs : System.EventArgs
    {
        public RunSimEndEventArgs(MUSimulationOption simulationOption, string[] resultFiles)
        {
            SimulationOption = simulationOption;
            ResultFiles = resultFiles;
        }

        public MUSimulationOption SimulationOption { get; private set; }
        public string[] ResultFiles { get; private set; }
    }
}
