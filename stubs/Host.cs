// The stand-in host: plays the IDE's part for the plug-in. It computes the zones from the zone
// activators, keeps the shell, solution and snapshot component containers, defines the actions and
// menus from their attributes, and hands actions a data context.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.Environment;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.ActionsRevised.Handlers;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionManager;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.ToolWindowManagement;
using JetBrains.Common.Util.Snapshot.Recent;
using JetBrains.DotTrace.DataStructures.Snapshot;
using JetBrains.DotTrace.DataStructures.ViewModelSharedInterfaces;
using JetBrains.DotTrace.Ide.Core.Common.Helpers.Actions;
using JetBrains.Lifetimes;
using JetBrains.Platform.VisualStudio.Util;
using JetBrains.Profiler.ProfilingSessions.RecentSnapshots;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace StandIn
{
  /// <summary>What the start was given: the run configuration, the project, the selected snapshots, the mode.</summary>
  public class HostOptions
  {
    public string Program { get; set; }
    public string Arguments { get; set; }
    public string WorkingDirectory { get; set; }
    public bool SkipBuild { get; set; }
    public bool Internal { get; set; }
    public string ProjectOutput { get; set; }
    public List<string> SelectedSnapshots { get; } = new List<string>();
  }

  /// <summary>The host's questions: asked on the console, answered on standard input.</summary>
  public static class ConsoleDialog
  {
    public static string Ask(string question)
    {
      Console.WriteLine("[ask] " + question + ":");
      return Console.In.ReadLine()?.Trim() ?? "";
    }
  }

  public class HostSolution : ISolution
  {
    private readonly Host myHost;
    public HostSolution(Host host, string name) { myHost = host; Name = name; }
    public string Name { get; }
    public T GetComponent<T>() where T : class => myHost.Solution.GetComponent<T>();
  }

  public class HostProject : IProject
  {
    public HostProject(string outputPath) { OutputPath = outputPath; }
    public string Name => Path.GetFileNameWithoutExtension(OutputPath);
    public string OutputPath { get; }
  }

  public class MissingComponentException : InvalidOperationException
  {
    public MissingComponentException(Type type, string container) : base("No component " + type.Name + " in the " + container + " container") { Type = type; }
    public Type Type { get; }
  }

  /// <summary>Components of one level (shell, solution, snapshot), made through their public constructor
  /// with parameters from this container or its parents; one instance each.</summary>
  public class ComponentContainer : IComponentContainer
  {
    private readonly ComponentContainer myParent;
    private readonly List<Type> myTypes;
    private readonly List<object> myInstances = new List<object>();
    private readonly Dictionary<Type, object> myMade = new Dictionary<Type, object>();
    private readonly HashSet<Type> myMaking = new HashSet<Type>();

    public ComponentContainer(string name, ComponentContainer parent, Lifetime lifetime, IEnumerable<Type> types)
    {
      Name = name;
      myParent = parent;
      Lifetime = lifetime;
      var all = types.ToList();
      var hidden = new HashSet<Type>(all.SelectMany(t => t.GetInterfaces())
        .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IHideImplementation<>))
        .Select(i => i.GetGenericArguments()[0]));
      myTypes = all.Where(t => !hidden.Contains(t)).ToList();
      Register(this);
    }

    public string Name { get; }
    public Lifetime Lifetime { get; }
    public IReadOnlyList<Type> Types => myTypes;

    public void Register(object instance) => myInstances.Add(instance);

    public T GetComponent<T>() where T : class => (T) Resolve(typeof(T), false);
    public T TryGetComponent<T>() where T : class => (T) Resolve(typeof(T), true);

    public object Resolve(Type type, bool optional)
    {
      for (var container = this; container != null; container = container.myParent)
      {
        var instance = container.myInstances.FirstOrDefault(type.IsInstanceOfType);
        if (instance != null) return instance;
        var component = container.myTypes.FirstOrDefault(t => t == type) ?? container.myTypes.FirstOrDefault(type.IsAssignableFrom);
        if (component != null) return container.Make(component);
      }
      if (optional) return null;
      throw new MissingComponentException(type, Name);
    }

    private object Make(Type type)
    {
      if (myMade.TryGetValue(type, out var made)) return made;
      if (!myMaking.Add(type)) throw new InvalidOperationException("Cycle at component " + type.Name);
      try { return myMade[type] = Create(type); }
      finally { myMaking.Remove(type); }
    }

    /// <summary>Makes an instance of the type with its parameters from the containers, without keeping it.</summary>
    public object Create(Type type)
    {
      var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
      var arguments = constructor.GetParameters().Select(p => p.ParameterType == typeof(Lifetime)
        ? Lifetime
        : Resolve(p.ParameterType, p.IsDefined(typeof(OptionalAttribute)))).ToArray();
      try { return constructor.Invoke(arguments); }
      catch (TargetInvocationException e) { throw e.InnerException; }
    }

    /// <summary>Makes every component, as the IDE does when the level opens; one that fails is left out.</summary>
    public void MakeAll(Action<Type, Type[], Exception> leftOut)
    {
      foreach (var type in myTypes.ToList())
      {
        var services = type.GetInterfaces();
        try { Make(type); }
        catch (Exception e)
        {
          myTypes.Remove(type);
          leftOut(type, services, e);
        }
      }
    }
  }

  /// <summary>The IDE: zones, component containers, actions and menus.</summary>
  public class Host
  {
    private readonly LifetimeDefinition myLifetime = new LifetimeDefinition();
    private readonly List<Type> myTypes;
    private readonly Dictionary<Type, bool> myZones = new Dictionary<Type, bool>();
    private List<Type> myEnabled = new List<Type>();

    public Host(HostOptions options, params Assembly[] plugins)
    {
      Options = options;
      myTypes = plugins.Concat(new[] { typeof(Host).Assembly }).Distinct().SelectMany(LoadableTypes).ToList();
    }

    public HostOptions Options { get; }
    /// <summary>The types of the plug-in and the stand-ins that load here.</summary>
    public IReadOnlyList<Type> Types => myTypes;
    public ComponentContainer Shell { get; private set; }
    public ComponentContainer Solution { get; private set; }
    public ActionManager Actions { get; private set; }

    private static IEnumerable<Type> LoadableTypes(Assembly assembly)
    {
      try { return assembly.GetTypes(); }
      catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
    }

    private static bool Has<TAttribute>(Type type) where TAttribute : Attribute
    {
      try { return type.IsDefined(typeof(TAttribute), false); }
      catch (Exception) { return false; }
    }

    /// <summary>A zone with an activator is on when its activators say so; the host's own zones are on,
    /// the internal-visibility zone only in internal mode.</summary>
    public bool IsZoneActive(Type zone) =>
      zone == typeof(IInternalVisibilityZone) ? Options.Internal : !myZones.TryGetValue(zone, out var on) || on;

    private static IEnumerable<Type> Arguments(Type type, Type generic) => type.GetInterfaces()
      .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == generic).Select(i => i.GetGenericArguments()[0]);

    private bool IsEnabled(Type type)
    {
      var markers = myTypes.Where(m => Has<ZoneMarkerAttribute>(m) && m.Namespace != null &&
                                       (type.Namespace == m.Namespace || (type.Namespace ?? "").StartsWith(m.Namespace + ".")));
      var required = markers.SelectMany(m => Arguments(m, typeof(IRequire<>)))
        .Concat(type.GetCustomAttribute<ZoneMarkerAttribute>()?.Zones ?? new Type[0]);
      return required.All(IsZoneActive);
    }

    /// <summary>Asks the zone activators, then loads the shell's components; false, with nothing of the
    /// plug-in loaded, when the given zone is off.</summary>
    public bool Start(Type integrationZone)
    {
      var boot = new ComponentContainer("shell", null, myLifetime.Lifetime, myTypes.Where(Has<ShellComponentAttribute>));
      foreach (var activator in myTypes.Where(Has<ZoneActivatorAttribute>).Select(boot.Create))
      {
        foreach (var zone in Arguments(activator.GetType(), typeof(IActivateDynamic<>)))
        {
          var enabled = (bool) typeof(IActivateDynamic<>).MakeGenericType(zone).GetMethod("ActivatorEnabled").Invoke(activator, null);
          myZones[zone] = myZones.TryGetValue(zone, out var before) && before || enabled;
        }
      }
      if (!IsZoneActive(integrationZone))
        return false;

      myEnabled = myTypes.Where(IsEnabled).ToList();
      Shell = new ComponentContainer("shell", null, myLifetime.Lifetime, myEnabled.Where(t =>
        Has<ShellComponentAttribute>(t) || Has<EnvironmentComponentAttribute>(t) || Has<ZoneActivatorAttribute>(t) || Has<ToolWindowDescriptorAttribute>(t)));
      Actions = new ActionManager(this, myEnabled.Where(t => Options.Internal || !Has<InternalActionAttribute>(t)));
      Shell.Register(this);
      Shell.Register(Options);
      Shell.Register(Actions);
      Shell.MakeAll(Skip);
      return true;
    }

    /// <summary>Opens the solution and makes its components, as the IDE does at solution open.</summary>
    public void OpenSolution(string name)
    {
      // The solution container is given the host's lifetime, not one of its own, so its components
      // last until the host ends; in the IDE, closing the solution ends the solution's lifetime
      // and tears its components down.
      Solution = new ComponentContainer("solution", Shell, myLifetime.Lifetime, myEnabled.Where(Has<SolutionComponentAttribute>));
      Solution.Register(new HostSolution(this, name));
      Solution.MakeAll(Skip);
    }

    /// <summary>Makes an opened snapshot's container with its components.</summary>
    public IComponentContainer OpenSnapshot(Lifetime lifetime, SnapshotOrigin origin)
    {
      var snapshot = new ComponentContainer("snapshot", Solution, lifetime, myEnabled.Where(Has<SnapshotComponentAttribute>));
      snapshot.Register(origin);
      snapshot.MakeAll(Skip);
      return snapshot;
    }

    private readonly List<Type> myNeedWpf = new List<Type>();

    private void Skip(Type type, Type[] services, Exception e)
    {
      var wpf = e is TypeLoadException || e is FileNotFoundException ||
                e is MissingComponentException missing && myNeedWpf.Contains(missing.Type);
      if (wpf) myNeedWpf.AddRange(services.Concat(new[] { type }));
      var reason = wpf ? "needs WPF, which does not run under Mono" : e.Message;
      Console.WriteLine("[host] left out " + type.Name + ": " + reason);
    }

    /// <summary>The snapshots selected in the list, as the start named them.</summary>
    public IList<IRecentSnapshot> SelectedSnapshots
    {
      get
      {
        if (Options.SelectedSnapshots.Count == 0) return null;
        var recent = (RecentSnapshotsCollection) Shell.GetComponent<IRecentSnapshotsCollection>();
        return Options.SelectedSnapshots.Select(f => recent.Add(FileSystemPath.Parse(f))).ToList();
      }
    }

    public IComponentContainer ActiveSnapshot => Solution?.TryGetComponent<IActiveSnapshotComponentTracker>()?.Provider.Value;

    public IDataContext CreateDataContext(DataRules rules = null) => new HostDataContext(this, rules);

    /// <summary>Runs an action as a menu click does: Update first, Execute only when available.</summary>
    public bool RunAction(string actionId)
    {
      var def = Actions.GetActionDefById(actionId);
      if (def == null)
      {
        Console.WriteLine("[host] no action " + actionId + " is offered");
        return false;
      }
      var evaluated = Actions.Evaluate(def, CreateDataContext());
      if (!evaluated.IsAvailable)
      {
        Console.WriteLine("[host] " + actionId + " is unavailable");
        return false;
      }
      return evaluated.Execute();
    }
  }

  public class HostDataContext : IDataContext
  {
    private readonly Host myHost;
    private readonly DataRules myRules;

    public HostDataContext(Host host, DataRules rules) { myHost = host; myRules = rules; }

    /// <summary>
    /// Only the given rules, the selected snapshots and the solution are answered here; every other
    /// constant gives null. In the IDE, the data context also draws data from the focused window
    /// and its selection.
    /// </summary>
    public T GetData<T>(DataConstant<T> constant) where T : class
    {
      if (myRules != null && myRules.Values.TryGetValue(constant, out var value)) return (T) value;
      if (constant == (object) DotTraceIdeDataConstants.Snapshots) return (T) myHost.SelectedSnapshots;
      if (constant == (object) ProjectModelDataConstants.SOLUTION) return (T) myHost.Solution?.TryGetComponent<ISolution>();
      return null;
    }

    public T TryGetComponent<T>() where T : class =>
      myHost.ActiveSnapshot?.TryGetComponent<T>() ?? myHost.Solution?.TryGetComponent<T>() ?? myHost.Shell.TryGetComponent<T>();
  }

  /// <summary>One definition per action and group class; menus from the groups' constructor parameters
  /// and the insert interfaces.</summary>
  public class ActionManager : IActionManager, IActionDefs, IActionHandlers, IDataContexts
  {
    private readonly Host myHost;
    private readonly List<ActionDef> myDefs = new List<ActionDef>();
    private readonly Dictionary<ActionDef, object> myHandlers = new Dictionary<ActionDef, object>();

    public ActionManager(Host host, IEnumerable<Type> types)
    {
      myHost = host;
      foreach (var type in types)
      {
        var action = type.GetCustomAttribute<ActionAttribute>(false);
        var group = type.GetCustomAttribute<ActionGroupAttribute>(false);
        if (action == null && group == null) continue;
        myDefs.Add(new ActionDef
        {
          ActionId = action?.ActionId ?? type.Name,
          Text = action?.Text ?? group.Text,
          Icon = IconId.Of(action?.Icon),
          HandlerType = type,
          IsGroup = group != null
        });
      }
    }

    public IActionDefs Defs => this;
    public IActionHandlers Handlers => this;
    public IDataContexts DataContexts => this;
    public ActionShortcuts Shortcuts { get; } = new ActionShortcuts();

    public IEnumerable<ActionDef> GetAllActionDefs() => myDefs;
    public ActionDef GetActionDefById(string actionId) => myDefs.FirstOrDefault(d => d.ActionId == actionId);
    public ActionDef GetActionDefByType(Type type) => myDefs.FirstOrDefault(d => d.HandlerType == type);
    public IDataContext CreateWithDataRules(Lifetime lifetime, DataRules rules) => myHost.CreateDataContext(rules);

    private object Handler(ActionDef def)
    {
      if (!myHandlers.TryGetValue(def, out var handler))
        myHandlers[def] = handler = def.HandlerType.GetConstructor(Type.EmptyTypes) != null && !def.HandlerType.IsAbstract
          ? Activator.CreateInstance(def.HandlerType) : null;
      return handler;
    }

    public EvaluatedAction Evaluate(ActionDef def, IDataContext context)
    {
      switch (Handler(def))
      {
        case ICheckableAction checkable:
        {
          var presentation = new CheckedActionPresentation { Text = def.Text, Image = def.Icon };
          return new EvaluatedAction(checkable.Update(context, presentation), presentation, () => { checkable.Execute(context); return true; });
        }
        case IExecutableAction executable:
        {
          var presentation = new ActionPresentation { Text = def.Text, Image = def.Icon };
          // Each action has exactly one handler here, so nextUpdate always answers false and
          // nextExecute does nothing. In the IDE these delegates pass the call on to the next
          // handler registered for the same action.
          return new EvaluatedAction(executable.Update(context, presentation, () => false), presentation,
            () => { executable.Execute(context, () => { }); return true; });
        }
        default:
          return new EvaluatedAction(true, new ActionPresentation { Text = def.Text, Image = def.Icon }, () => false);
      }
    }

    /// <summary>The items of a group: its constructor's parameters in order, then the inserted ones.</summary>
    public List<object> Items(ActionDef group)
    {
      var constructor = group.HandlerType.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
      var items = (constructor?.GetParameters() ?? new ParameterInfo[0])
        .Select(p => p.ParameterType == typeof(Separator) ? (object) new Separator() : GetActionDefByType(p.ParameterType))
        .Where(i => i != null).ToList();
      foreach (var def in myDefs)
      {
        foreach (var i in def.HandlerType.GetInterfaces().Where(i => i.IsGenericType && i.GetGenericArguments()[0] == group.HandlerType))
        {
          var kind = i.GetGenericTypeDefinition();
          if (kind == typeof(IInsertFirst<>)) items.Insert(0, def);
          else if (kind == typeof(IInsertLast<>)) items.Add(def);
          else if (kind == typeof(IInsertAfter<,>))
          {
            var anchor = items.IndexOf(GetActionDefByType(i.GetGenericArguments()[1]));
            items.Insert(anchor < 0 ? items.Count : anchor + 1, def);
          }
        }
      }
      return items;
    }

    /// <summary>The groups that no other group holds.</summary>
    public IEnumerable<ActionDef> RootGroups =>
      myDefs.Where(d => d.IsGroup && !myDefs.Where(g => g.IsGroup && g != d).Any(g => Items(g).Contains(d)));

    /// <summary>Prints a group's tree with each item's text and availability.</summary>
    public void PrintMenu(ActionDef def, IDataContext context, TextWriter output, string indent = "")
    {
      var evaluated = Evaluate(def, context);
      var text = string.IsNullOrEmpty(evaluated.Text) ? "" : " \"" + evaluated.Text + "\"";
      var icon = evaluated.Icon != null ? " icon=" + evaluated.Icon : "";
      var check = evaluated.Presentation is CheckedActionPresentation c && c.Checked ? " (checked)" : "";
      output.WriteLine(indent + (def.IsGroup ? "+ " : "- ") + def.ActionId + text + icon + check + (evaluated.IsAvailable ? "" : " [unavailable]"));
      if (!def.IsGroup) return;
      foreach (var item in Items(def))
      {
        if (item is ActionDef child) PrintMenu(child, context, output, indent + "  ");
        else output.WriteLine(indent + "  ----");
      }
    }
  }
}
