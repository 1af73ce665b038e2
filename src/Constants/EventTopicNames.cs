/*
 * Adds no names of its own; every event topic name comes from the interface base class.
 */
namespace LANNOLOR.Amelia.SimulationModule.Constants
{
    public class EventTopicNames : Interface.Constants.EventTopicNames
    {
    }
}
