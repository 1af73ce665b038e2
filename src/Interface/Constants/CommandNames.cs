namespace LANNOLOR.Amelia.SimulationModule.Interface.Constants
{
    /// <summary>
    /// Names of the module's commands; each value is the name the presenters' command handlers use.
    /// </summary>
    public class CommandNames : LANNOLOR.Amelia.Infrastructure.Interface.Constants.CommandNames
    {
        public const string RunMIKE1DHD = "RunMIKE1DHD";
        public const string RunMIKE1DInProcess = "RunMIKE1DInProcess";
        public const string RunMIKE1DRR = "RunMIKE1DRR";
        public const string RunMIKE1DHDRR = "RunMIKE1DHDRR";
    }
}
