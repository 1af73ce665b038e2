/*
 * Presents the simulation period view on the shared back-node editor base. It takes its module
 * data from the work item's ISetupDataAccessor service and closes the view when asked.
 */
using System.Windows.Forms;
using LANNOLOR.Amelia.DbEditorCommon.BackNodeEditorBase;
using LANNOLOR.Amelia.Navigator.Interface.Services;
using LANNOLOR.Amelia.ProjectNodeData.Interface;

namespace LANNOLOR.Amelia.SimulationModule
{
    public class SimulationPeriodViewPresenter : BackNodeEditorPresenterBase<ISimulationPeriodView>
    {

        public override void OnViewReady()
        {
            base.OnViewReady();
        }
        
        protected override void InitModuleData()
        {
            ModuleDataAccessor = WorkItem.Services.Get<ISetupDataAccessor>();
        }

        public override void OnCloseView()
        {
            CloseView();
        }

    }

}
