/*
 * Adds no names of its own; every workspace name comes from the interface base class.
 */
namespace LANNOLOR.Amelia.SimulationModule.Constants
{
    public class WorkspaceNames : Interface.Constants.WorkspaceNames
    {
    }
}
