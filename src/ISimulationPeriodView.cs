namespace LANNOLOR.Amelia.SimulationModule
{
    /// <summary>
    /// The simulation-period editor as its presenter sees it.
    /// </summary>
    public interface ISimulationPeriodView
    {
    }
}
