/*
 * Adds no names of its own; every command name comes from the interface base class.
 */
namespace LANNOLOR.Amelia.SimulationModule.Constants
{
    public class CommandNames : Interface.Constants.CommandNames
    {
    }
}
