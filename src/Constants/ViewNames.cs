/*
 * Holds the keys under which the controller registers its three views, and by which it finds them
 * later.
 */
namespace LANNOLOR.Amelia.SimulationModule.Constants
{
    public class ViewNames
    {
        public const string M1DSimulationModulesView = "M1DSimulationModulesView";
        public const string SimulationRunMonitor = "SimulationRunMonitor";
        public const string SimulationPeriodView = "SimulationPeriodView";
    }
}
