/*
 * Loads the simulation module. The root work item is injected through the constructor, and Load
 * adds a child work item named SimulationWorkItem, then runs that child's controller.
 */
using LANNOLOR.Amelia.Infrastructure.Interface;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;

namespace LANNOLOR.Amelia.SimulationModule
{
    public class Module : ModuleInit
    {
        #region Fields

        private WorkItem _rootWorkItem;

        #endregion

        #region Constructor

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }
        #endregion

        #region Overriden methods

        public override void Load()
        {
            base.Load();
            // AddNew creates the child work item together with its ModuleController. Run must
            // follow, so that the controller's commands, ribbon buttons and views get registered.
            ControlledWorkItem<ModuleController> controlledWorkItem = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>("SimulationWorkItem");
            controlledWorkItem.Controller.Run();
        }

        #endregion
    }
}
