/*
 * Adds no names of its own; every extension site name comes from the interface base class.
 */
namespace LANNOLOR.Amelia.SimulationModule.Constants
{
    public class UIExtensionSiteNames : Interface.Constants.UIExtensionSiteNames
    {
    }
}
