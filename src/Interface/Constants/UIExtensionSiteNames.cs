namespace LANNOLOR.Amelia.SimulationModule.Interface.Constants
{
    /// <summary>
    /// Names of the extension sites the module registers.
    /// </summary>
    public class UIExtensionSiteNames : LANNOLOR.Amelia.Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
        /// <summary>
        /// The ribbon group of run buttons, registered on the root work item.
        /// </summary>
        public const string RunSimulationGroup = "RunSimulationGroup";
    }
}
