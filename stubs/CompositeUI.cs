// Stand-in for the composite-UI container (Microsoft.Practices.CompositeUI and
// Microsoft.Practices.ObjectBuilder): a small working container with work items, services,
// commands, event topics, smart parts, workspaces and extension sites, written from how src/ calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>Marks the constructor the container calls.</summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public class InjectionConstructorAttribute : Attribute
    {
    }

    /// <summary>Marks a property that receives a new object built in the same work item.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public class CreateNewAttribute : Attribute
    {
    }
}

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>Marks a parameter or property that receives a service of the work item.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public class ServiceDependencyAttribute : Attribute
    {
    }

    /// <summary>Base of a module; the shell builds it in the root work item and calls Load.</summary>
    public abstract class ModuleInit
    {
        public virtual void Load()
        {
        }
    }

    /// <summary>
    /// A node of the container: services, commands and sites are looked up the parent chain,
    /// event topics are one set for the whole tree.
    /// </summary>
    public class WorkItem
    {
        #region Fields

        private readonly Dictionary<string, Command> _commands = new Dictionary<string, Command>();
        private readonly Dictionary<string, EventTopic> _topics = new Dictionary<string, EventTopic>();

        #endregion

        public WorkItem()
        {
            Services = new ServiceCollection(this);
            WorkItems = new WorkItemCollection(this);
            Items = new ItemCollection(this);
            SmartParts = new SmartPartCollection(this);
            Workspaces = new WorkspaceCollection(this);
            UIExtensionSites = new UIExtensionSiteCollection(this);
        }

        #region Properties

        public WorkItem Parent { get; private set; }

        public WorkItem RootWorkItem
        {
            get { return Parent == null ? this : Parent.RootWorkItem; }
        }

        public ServiceCollection Services { get; private set; }
        public WorkItemCollection WorkItems { get; private set; }
        public ItemCollection Items { get; private set; }
        public SmartPartCollection SmartParts { get; private set; }
        public WorkspaceCollection Workspaces { get; private set; }
        public UIExtensionSiteCollection UIExtensionSites { get; private set; }

        /// <summary>A command found up the chain, else created in this work item.</summary>
        public IndexedLookup<Command> Commands
        {
            get { return new IndexedLookup<Command>(name => FindCommand(name) ?? (_commands[name] = new Command())); }
        }

        /// <summary>Topics live on the root, so every work item of the tree shares them.</summary>
        public IndexedLookup<EventTopic> EventTopics
        {
            get
            {
                var topics = RootWorkItem._topics;
                return new IndexedLookup<EventTopic>(name =>
                {
                    EventTopic topic;
                    if (!topics.TryGetValue(name, out topic))
                        topics[name] = topic = new EventTopic();
                    return topic;
                });
            }
        }

        #endregion

        #region Building

        /// <summary>Called once the work item is built and joined to its parent.</summary>
        protected virtual void OnBuiltUp()
        {
        }

        private Command FindCommand(string name)
        {
            return FindUp(name, workItem => workItem._commands);
        }

        /// <summary>The value under the key in this work item's store, else in its parent's, and so on up.</summary>
        internal TValue FindUp<TKey, TValue>(TKey key, Func<WorkItem, Dictionary<TKey, TValue>> store) where TValue : class
        {
            for (WorkItem workItem = this; workItem != null; workItem = workItem.Parent)
            {
                TValue value;
                if (store(workItem).TryGetValue(key, out value))
                    return value;
            }
            return null;
        }

        internal object Build(Type type)
        {
            ConstructorInfo constructor = type.GetConstructors().FirstOrDefault(c => c.IsDefined(typeof(InjectionConstructorAttribute), false))
                                          ?? type.GetConstructor(Type.EmptyTypes);
            if (constructor == null)
                throw new InvalidOperationException("No constructor to build " + type.FullName);
            object[] arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType, p.IsDefined(typeof(CreateNewAttribute), false))).ToArray();
            return BuildUp(constructor.Invoke(arguments));
        }

        /// <summary>
        /// Injects the [ServiceDependency] and [CreateNew] properties of an existing object and joins
        /// its [CommandHandler] and [EventSubscription] methods.
        /// </summary>
        internal object BuildUp(object item)
        {
            var child = item as WorkItem;
            if (child != null && child != this)
                child.Parent = this;
            foreach (PropertyInfo property in item.GetType().GetProperties())
            {
                bool createNew = property.IsDefined(typeof(CreateNewAttribute), true);
                if (createNew || property.IsDefined(typeof(ServiceDependencyAttribute), true))
                    property.SetValue(item, Resolve(property.PropertyType, createNew), null);
            }
            foreach (MethodInfo method in item.GetType().GetMethods())
            {
                foreach (CommandHandlerAttribute handler in method.GetCustomAttributes(typeof(CommandHandlerAttribute), true))
                    Commands[handler.CommandName].AddHandler((EventHandler)Delegate.CreateDelegate(typeof(EventHandler), item, method));
                foreach (EventSubscriptionAttribute subscription in method.GetCustomAttributes(typeof(EventSubscriptionAttribute), true))
                    EventTopics[subscription.Topic].AddSubscription(item, method, subscription.Thread);
            }
            if (child != null)
                child.OnBuiltUp();
            return item;
        }

        private object Resolve(Type type, bool createNew)
        {
            return createNew ? Build(type) : Services.Get(type, true);
        }

        #endregion
    }

    /// <summary>A read-only indexer over a lookup function.</summary>
    public class IndexedLookup<T>
    {
        private readonly Func<string, T> _lookup;

        public IndexedLookup(Func<string, T> lookup)
        {
            _lookup = lookup;
        }

        public T this[string name]
        {
            get { return _lookup(name); }
        }
    }

    /// <summary>Services of a work item; a lookup climbs the parent chain.</summary>
    public class ServiceCollection
    {
        private readonly WorkItem _owner;
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        internal ServiceCollection(WorkItem owner)
        {
            _owner = owner;
        }

        public void Add<TService>(TService service)
        {
            _services[typeof(TService)] = service;
        }

        public TService Get<TService>()
        {
            return Get<TService>(false);
        }

        public TService Get<TService>(bool ensureExists)
        {
            return (TService)Get(typeof(TService), ensureExists);
        }

        public object Get(Type type, bool ensureExists)
        {
            if (typeof(WorkItem).IsAssignableFrom(type) && type.IsInstanceOfType(_owner))
                return _owner;
            object service = _owner.FindUp(type, workItem => workItem.Services._services);
            if (service != null || !ensureExists)
                return service;
            // A missing required service throws InvalidOperationException in this stub, whereas
            // CAB throws ServiceMissingException.
            throw new InvalidOperationException("Service " + type.FullName + " is not available");
        }
    }

    /// <summary>Child work items by id.</summary>
    public class WorkItemCollection
    {
        private readonly WorkItem _owner;
        private readonly Dictionary<string, WorkItem> _items = new Dictionary<string, WorkItem>();

        internal WorkItemCollection(WorkItem owner)
        {
            _owner = owner;
        }

        public TWorkItem AddNew<TWorkItem>(string id) where TWorkItem : WorkItem
        {
            var workItem = (TWorkItem)_owner.Build(typeof(TWorkItem));
            _items[id] = workItem;
            return workItem;
        }

        public WorkItem this[string id]
        {
            get { return _items[id]; }
        }
    }

    /// <summary>Objects built into, or joined to, a work item.</summary>
    public class ItemCollection
    {
        private readonly WorkItem _owner;
        private readonly List<object> _items = new List<object>();

        internal ItemCollection(WorkItem owner)
        {
            _owner = owner;
        }

        /// <summary>Builds an object into the work item; building already joins it.</summary>
        public TItem AddNew<TItem>()
        {
            object item = _owner.Build(typeof(TItem));
            _items.Add(item);
            return (TItem)item;
        }

        /// <summary>Joins an object made elsewhere: its dependencies, handlers and subscriptions.</summary>
        public object Add(object item)
        {
            _owner.BuildUp(item);
            _items.Add(item);
            return item;
        }
    }

    /// <summary>Views registered in a work item by id.</summary>
    public class SmartPartCollection
    {
        private readonly WorkItem _owner;
        private readonly Dictionary<string, object> _smartParts = new Dictionary<string, object>();

        internal SmartPartCollection(WorkItem owner)
        {
            _owner = owner;
        }

        public TSmartPart AddNew<TSmartPart>(string id)
        {
            var smartPart = (TSmartPart)_owner.Build(typeof(TSmartPart));
            _smartParts[id] = smartPart;
            return smartPart;
        }

        public bool Contains(string id)
        {
            return _smartParts.ContainsKey(id);
        }

        public TSmartPart Get<TSmartPart>(string id)
        {
            return (TSmartPart)this[id];
        }

        public object this[string id]
        {
            get
            {
                object smartPart;
                return _smartParts.TryGetValue(id, out smartPart) ? smartPart : null;
            }
        }

        public void Remove(object smartPart)
        {
            foreach (string id in _smartParts.Where(pair => pair.Value == smartPart).Select(pair => pair.Key).ToList())
                _smartParts.Remove(id);
        }
    }

    /// <summary>Workspaces by name, found up the chain; the shell adds them.</summary>
    public class WorkspaceCollection
    {
        private readonly WorkItem _owner;
        private readonly Dictionary<string, IWorkspace> _workspaces = new Dictionary<string, IWorkspace>();

        internal WorkspaceCollection(WorkItem owner)
        {
            _owner = owner;
        }

        public void Add(IWorkspace workspace, string name)
        {
            _workspaces[name] = workspace;
        }

        public IWorkspace this[string name]
        {
            get { return _owner.FindUp(name, workItem => workItem.Workspaces._workspaces); }
        }
    }

    /// <summary>Named places in the UI that items are added to, found up the chain.</summary>
    public class UIExtensionSiteCollection
    {
        private readonly WorkItem _owner;
        private readonly Dictionary<string, UIExtensionSite> _sites = new Dictionary<string, UIExtensionSite>();

        internal UIExtensionSiteCollection(WorkItem owner)
        {
            _owner = owner;
        }

        public void RegisterSite(string name, object uiElement)
        {
            _sites[name] = new UIExtensionSite(uiElement);
        }

        public bool Contains(string name)
        {
            return Find(name) != null;
        }

        public UIExtensionSite this[string name]
        {
            get
            {
                UIExtensionSite site = Find(name);
                if (site == null)
                    throw new KeyNotFoundException("No extension site " + name);
                return site;
            }
        }

        private UIExtensionSite Find(string name)
        {
            return _owner.FindUp(name, workItem => workItem.UIExtensionSites._sites);
        }
    }

    /// <summary>One extension site: a Control takes Controls, a ToolStrip takes ToolStripItems.</summary>
    public class UIExtensionSite
    {
        public UIExtensionSite(object uiElement)
        {
            UIElement = uiElement;
        }

        public object UIElement { get; private set; }

        public TItem Add<TItem>(TItem item)
        {
            var strip = UIElement as ToolStrip;
            if (strip != null && item is ToolStripItem)
                strip.Items.Add(item as ToolStripItem);
            else
                ((Control)UIElement).Controls.Add((Control)(object)item);
            return item;
        }
    }
}

namespace Microsoft.Practices.CompositeUI.Commands
{
    public enum CommandStatus
    {
        Enabled,
        Disabled,
        Unavailable
    }

    /// <summary>Joins a method to the named command.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CommandHandlerAttribute : Attribute
    {
        public CommandHandlerAttribute(string commandName)
        {
            CommandName = commandName;
        }

        public string CommandName { get; private set; }
    }

    /// <summary>
    /// A named action: its invokers' events run the handlers, and its status sets each invoker's
    /// Enabled.
    /// </summary>
    public class Command
    {
        private readonly List<object> _invokers = new List<object>();
        private CommandStatus _status = CommandStatus.Enabled;

        public event EventHandler ExecuteAction;

        public CommandStatus Status
        {
            get { return _status; }
            set
            {
                _status = value;
                foreach (object invoker in _invokers)
                    SetEnabled(invoker);
            }
        }

        public void AddHandler(EventHandler handler)
        {
            ExecuteAction += handler;
        }

        public void AddInvoker(object invoker, string eventName)
        {
            EventInfo eventInfo = invoker.GetType().GetEvent(eventName);
            MethodInfo execute = typeof(Command).GetMethod("OnInvoked", BindingFlags.NonPublic | BindingFlags.Instance);
            eventInfo.AddEventHandler(invoker, Delegate.CreateDelegate(eventInfo.EventHandlerType, this, execute));
            _invokers.Add(invoker);
            SetEnabled(invoker);
        }

        public void Execute()
        {
            if (ExecuteAction != null)
                ExecuteAction(this, EventArgs.Empty);
        }

        private void OnInvoked(object sender, EventArgs e)
        {
            Execute();
        }

        private void SetEnabled(object invoker)
        {
            // Both Disabled and Unavailable only set Enabled to false here. CAB's command adapters
            // also hide an invoker whose command is Unavailable.
            PropertyInfo enabled = invoker.GetType().GetProperty("Enabled");
            if (enabled != null)
                enabled.SetValue(invoker, _status == CommandStatus.Enabled, null);
        }
    }
}

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    public enum ThreadOption
    {
        Publisher,
        UserInterface,
        Background
    }

    public enum PublicationScope
    {
        Global,
        WorkItem,
        Descendants
    }

    /// <summary>Joins a method to the named topic.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class EventSubscriptionAttribute : Attribute
    {
        public EventSubscriptionAttribute(string topic) : this(topic, ThreadOption.Publisher)
        {
        }

        public EventSubscriptionAttribute(string topic, ThreadOption thread)
        {
            Topic = topic;
            Thread = thread;
        }

        public string Topic { get; private set; }
        public ThreadOption Thread { get; private set; }
    }

    /// <summary>
    /// A named event: Fire calls every subscriber, on the thread that subscribed for
    /// ThreadOption.UserInterface.
    /// </summary>
    public class EventTopic
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        internal void AddSubscription(object subscriber, MethodInfo method, ThreadOption thread)
        {
            // Only ThreadOption.UserInterface captures a context. A Background subscriber
            // therefore runs on the publisher's thread in this stub, while the CAB event broker
            // runs it on a background thread.
            System.Threading.SynchronizationContext context = thread == ThreadOption.UserInterface ? System.Threading.SynchronizationContext.Current : null;
            lock (_subscriptions)
                _subscriptions.Add(new Subscription { Subscriber = subscriber, Method = method, Context = context });
        }

        /// <summary>
        /// The workItem and scope arguments are ignored: every subscriber in the tree is called. In
        /// CAB, PublicationScope.WorkItem and PublicationScope.Descendants limit delivery to
        /// subscribers in that work item, or in that work item and its children.
        /// </summary>
        public void Fire(object sender, EventArgs e, WorkItem workItem, PublicationScope scope)
        {
            List<Subscription> subscriptions;
            lock (_subscriptions)
                subscriptions = _subscriptions.ToList();
            foreach (Subscription subscription in subscriptions)
            {
                object[] arguments = { sender, e };
                Subscription target = subscription;
                if (target.Context != null && target.Context != System.Threading.SynchronizationContext.Current)
                    target.Context.Send(state => Invoke(target, arguments), null);
                else
                    Invoke(target, arguments);
            }
        }

        private static void Invoke(Subscription subscription, object[] arguments)
        {
            // In this stub, the first subscriber that throws stops the loop in Fire, and its inner
            // exception propagates. CAB calls the remaining subscribers first, then throws one
            // EventTopicException that gathers every exception.
            try
            {
                subscription.Method.Invoke(subscription.Subscriber, arguments);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        private class Subscription
        {
            public object Subscriber;
            public MethodInfo Method;
            public System.Threading.SynchronizationContext Context;
        }
    }
}

namespace Microsoft.Practices.CompositeUI.Utility
{
    /// <summary>Event data of one value.</summary>
    public class DataEventArgs<TData> : EventArgs
    {
        public DataEventArgs(TData data)
        {
            Data = data;
        }

        public TData Data { get; private set; }
    }
}

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>Marks a control as a view the container can show.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SmartPartAttribute : Attribute
    {
    }

    public interface ISmartPartInfo
    {
        string Title { get; set; }
        string Description { get; set; }
    }

    public class SmartPartInfo : ISmartPartInfo
    {
        public string Title { get; set; }
        public string Description { get; set; }
    }

    public interface ISmartPartInfoProvider
    {
        ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType);
    }

    public interface IWorkspace
    {
        IList<object> SmartParts { get; }
        void Show(object smartPart);
    }

    /// <summary>
    /// A workspace that shows each view on a tab page, titled from the view's smart-part info of
    /// type SmartPartInfoType.
    /// </summary>
    public class TabWorkspace : TabControl, IWorkspace
    {
        private readonly List<object> _smartParts = new List<object>();

        public TabWorkspace()
        {
            SmartPartInfoType = typeof(SmartPartInfo);
        }

        public Type SmartPartInfoType { get; set; }

        public IList<object> SmartParts
        {
            get { return _smartParts.AsReadOnly(); }
        }

        /// <summary>Brings a view already shown to the front, else adds it on a new page.</summary>
        public void Show(object smartPart)
        {
            var control = (Control)smartPart;
            TabPage page = TabPages.Cast<TabPage>().FirstOrDefault(p => p.Controls.Contains(control));
            if (page == null)
            {
                var provider = smartPart as ISmartPartInfoProvider;
                ISmartPartInfo info = provider == null ? null : provider.GetSmartPartInfo(SmartPartInfoType);
                page = new TabPage(info != null && info.Title != null ? info.Title : control.Name);
                control.Dock = DockStyle.Fill;
                page.Controls.Add(control);
                TabPages.Add(page);
                _smartParts.Add(smartPart);
            }
            SelectedTab = page;
        }
    }
}
