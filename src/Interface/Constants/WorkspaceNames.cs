namespace LANNOLOR.Amelia.SimulationModule.Interface.Constants
{
    /// <summary>
    /// Names of the module's workspaces; it adds none.
    /// </summary>
    public class WorkspaceNames : LANNOLOR.Amelia.Infrastructure.Interface.Constants.WorkspaceNames
    {
    }
}
