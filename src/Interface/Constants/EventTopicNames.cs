namespace LANNOLOR.Amelia.SimulationModule.Interface.Constants
{
    /// <summary>
    /// Names of the topics the module publishes.
    /// </summary>
    public class EventTopicNames : LANNOLOR.Amelia.Infrastructure.Interface.Constants.EventTopicNames
    {
        /// <summary>
        /// Carries the engine validation items, errors first, as a list of IValidationItem.
        /// </summary>
        public const string ShowEngineValidation = "ShowEngineValidation";
    }
}
