// Stand-in for the host application's own interfaces (LANNOLOR.Amelia.*): the base classes and
// services the module is built on, written from how src/ calls them.
using System;
using System.Diagnostics;
using Microsoft.Practices.CompositeUI;

namespace LANNOLOR.Amelia.Infrastructure.Interface
{
    /// <summary>Controller of a work item; the work item is injected.</summary>
    public abstract class WorkItemController
    {
        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        public virtual void Run()
        {
        }
    }

    /// <summary>A work item that creates its controller when it is built.</summary>
    public class ControlledWorkItem<TController> : WorkItem
    {
        public TController Controller { get; private set; }

        protected override void OnBuiltUp()
        {
            Controller = Items.AddNew<TController>();
        }
    }

    /// <summary>Base of a view's presenter; the view links itself, the work item is injected.</summary>
    public abstract class Presenter<TView> : IDisposable
    {
        public TView View { get; set; }

        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        public virtual void OnViewReady()
        {
        }

        public abstract void OnCloseView();

        /// <summary>Takes the view out of the work item's smart parts.</summary>
        public void CloseView()
        {
            WorkItem.SmartParts.Remove(View);
        }

        public virtual void Dispose()
        {
        }
    }

    public interface ILogService
    {
        void AddToView(string text, TraceEventType type);
    }

    /// <summary>A view that edits one node of the project tree.</summary>
    public interface IBackNodeEditor
    {
        void SetPresenterNodeViewIdKey(string nodeviewIdKey);
    }

    /// <summary>A status message for the shell's status line.</summary>
    public class StatusInfoEventArgs : EventArgs
    {
        public StatusInfoEventArgs(string message, bool showInLog, TraceEventType type, int progress, int maximum)
        {
            Message = message;
            ShowInLog = showInLog;
            Type = type;
            Progress = progress;
            Maximum = maximum;
        }

        public string Message { get; private set; }
        public bool ShowInLog { get; private set; }
        public TraceEventType Type { get; private set; }
        public int Progress { get; private set; }
        public int Maximum { get; private set; }
    }

    /// <summary>Event data of one value.</summary>
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }
}

namespace LANNOLOR.Amelia.Infrastructure.Interface.Constants
{
    public class CommandNames
    {
    }

    public class EventTopicNames
    {
    }

    public class UIExtensionSiteNames
    {
        /// <summary>The shell's ribbon page of run actions.</summary>
        public const string RunPage = "RunPage";
    }

    public class WorkspaceNames
    {
    }
}

namespace LANNOLOR.Amelia.ProjectLoaderPFS.Interface.Service
{
    public interface IProjectFileOperations
    {
        string ProjectFilePath { get; }
    }
}

namespace LANNOLOR.Amelia.Flooding.Interface.Services
{
    public interface IFloodingService
    {
        void Run2DFlooding();
    }
}

namespace LANNOLOR.Amelia.Navigator.Interface.Services
{
    /// <summary>The host's access to the setup data behind the project tree.</summary>
    public interface ISetupDataAccessor
    {
    }
}

namespace LANNOLOR.Amelia.ProjectNodeData.Interface
{
    /// <summary>Data of one project-tree node.</summary>
    public interface IProjectData
    {
    }
}

namespace LANNOLOR.Amelia.DbEditorCommon.BackNodeEditorBase
{
    using LANNOLOR.Amelia.Infrastructure.Interface;
    using LANNOLOR.Amelia.Navigator.Interface.Services;

    /// <summary>Presenter of a node editor: the node it edits and the data accessor it uses.</summary>
    public abstract class BackNodeEditorPresenterBase<TView> : Presenter<TView>
    {
        public string CurrentBackNodeId { get; set; }

        protected ISetupDataAccessor ModuleDataAccessor { get; set; }

        protected abstract void InitModuleData();

        public override void OnViewReady()
        {
            base.OnViewReady();
            InitModuleData();
        }

        /// <summary>Tells the host that the edited node changed; the stand-in host keeps no node data.</summary>
        public void UpdataBackNode()
        {
        }
    }
}
