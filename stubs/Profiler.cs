// Stand-in for the profiler engine and its IDE core: profiling configurations, the session
// launcher (which starts the program as a plain process), sessions, modes, snapshots and their
// viewer, export, the licence evaluation tracker and the data-context helpers. Nothing here
// profiles: it starts, prints and records.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Snapshot.Recent;
using JetBrains.DataFlow;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.DataStructures.Snapshot;
using JetBrains.DotTrace.DataStructures.ViewModelSharedInterfaces;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.ProfilingSessions.RecentSnapshots;
using JetBrains.Profiler.Windows.Argument;
using JetBrains.Profiler.Windows.Info;
using JetBrains.ProjectModel;
using JetBrains.Util;
using StandIn;

namespace JetBrains.Profiler.Windows.Argument
{
  public abstract class ProfilingArgument { }

  /// <summary>Profile one program started by the profiler.</summary>
  public class StandaloneArgument : ProfilingArgument
  {
    public string FileName { get; set; }
    public string Arguments { get; set; }
    public string WorkingDirectory { get; set; }
  }

  /// <summary>Profile every process that starts from now on.</summary>
  public class EverythingArgument : ProfilingArgument { }
}

namespace JetBrains.Profiler.Windows.HostParameters
{
  public class LocalHostParameters { }
}

namespace JetBrains.Profiler.Windows.Info
{
  public abstract class ProfilingInfo
  {
    public bool StartImmediately { get; set; }
  }

  public enum MeasureType { Time, Sampling, Tracing, LineByLine }

  public class PerformanceInfo : ProfilingInfo
  {
    public MeasureType MeasureType { get; set; }
    public override string ToString() => MeasureType + " profiling";
  }

  public class TimelineInfo : ProfilingInfo
  {
    public override string ToString() => "Timeline profiling";
  }
}

namespace JetBrains.Profiler.Configuration
{
  public class RunConfiguration
  {
    public RunConfiguration(ProfilingArgument argument, JetBrains.Profiler.Windows.HostParameters.LocalHostParameters host,
      IDictionary<string, string> envVars)
    {
      Argument = argument;
      EnvVars = envVars;
    }

    public ProfilingArgument Argument { get; }
    public IDictionary<string, string> EnvVars { get; }
  }

  /// <summary>What a profiling session runs and how it profiles; Info is a ProfilingInfo of any kind.</summary>
  public class ProfileConfiguration
  {
    public dynamic Info { get; set; }
    public ProfilingArgument Argument { get; set; }
    public IDictionary<string, string> EnvVars { get; set; }
  }

  public interface IPerformElevation
  {
    ProfileConfiguration IfNecessary(ProfileConfiguration configuration);
  }

  /// <summary>Nothing needs elevation here: it says it checked, and the configuration goes through as it is.</summary>
  [ShellComponent]
  public class PerformElevation : IPerformElevation
  {
    public ProfileConfiguration IfNecessary(ProfileConfiguration configuration)
    {
      Console.WriteLine("[elevation] not needed");
      return configuration;
    }
  }
}

namespace JetBrains.Profiler.ProfilingSessions.Sessions
{
  public interface ISessionsCollection
  {
    IDataProvider<bool> HasProfilingSession { get; }
  }

  public interface ICanStartProfiling
  {
    bool CanStart();
  }

  /// <summary>The sessions started; one runs until its process exits, one without a process of its own until the IDE ends.</summary>
  [ShellComponent]
  public class SessionsCollection : ISessionsCollection, ICanStartProfiling, IDataProvider<bool>
  {
    private readonly List<Process> myProcesses = new List<Process>();
    private bool myEveryProcess;

    public IDataProvider<bool> HasProfilingSession => this;

    public void Add(Process process)
    {
      if (process != null) myProcesses.Add(process);
      else myEveryProcess = true;
    }

    public bool GetValue() => myEveryProcess || myProcesses.Any(p => !p.HasExited);

    /// <summary>
    /// In this stub the lifetime is ignored and the handler gets only the current value, once, when
    /// fireCurrent is true. In the JetBrains data-flow model, a subscription tied to a lifetime
    /// keeps its handler until that lifetime terminates and calls it again on each change.
    /// </summary>
    public void Subscribe(Lifetime lifetime, Action<bool> handler, bool fireCurrent = true)
    {
      if (fireCurrent) handler(GetValue());
    }

    public bool CanStart() => !GetValue();
  }
}

namespace JetBrains.Profiler.InternalLauncher.SnapshotManagement
{
  /// <summary>The engine can't run here: a session starts the configured program as a plain process.</summary>
  [ShellComponent]
  public class DotTraceSessionLauncher
  {
    private readonly JetBrains.Profiler.ProfilingSessions.Sessions.SessionsCollection mySessions;

    public DotTraceSessionLauncher(JetBrains.Profiler.ProfilingSessions.Sessions.SessionsCollection sessions)
    {
      mySessions = sessions;
    }

    public void StartNewSession(ProfileConfiguration configuration)
    {
      var kind = ((ProfilingInfo) configuration.Info)?.ToString() ?? "Default profiling";
      if (configuration.Argument is StandaloneArgument standalone)
      {
        var startInfo = new ProcessStartInfo(standalone.FileName, standalone.Arguments ?? "")
        {
          WorkingDirectory = string.IsNullOrEmpty(standalone.WorkingDirectory) ? Environment.CurrentDirectory : standalone.WorkingDirectory,
          UseShellExecute = false
        };
        foreach (var variable in configuration.EnvVars ?? new Dictionary<string, string>())
          startInfo.EnvironmentVariables[variable.Key] = variable.Value;
        Console.WriteLine("[profiler] " + kind + " of: " + startInfo.FileName + " " + startInfo.Arguments + " (in " + startInfo.WorkingDirectory + ")");
        mySessions.Add(Process.Start(startInfo));
      }
      else if (configuration.Argument is EverythingArgument)
      {
        Console.WriteLine("[profiler] " + kind + " of every process started from now on");
        mySessions.Add(null);
      }
      else
        throw new InvalidOperationException("Nothing to profile");
    }
  }
}

namespace JetBrains.DotTrace.Ide.Core.Common.Interfaces
{
  public enum ConfigurationSource { TEMPORARY, PluginSettings }

  /// <summary>What the IDE hands to profiling: the argument and the environment.</summary>
  public class IdeProfilingConfiguration
  {
    private IdeProfilingConfiguration(ProfilingArgument argument, IDictionary<string, string> envVars)
    {
      Argument = argument;
      EnvVars = envVars;
    }

    public ProfilingArgument Argument { get; }
    public IDictionary<string, string> EnvVars { get; }

    /// <summary>Whether there is something to launch: a standalone argument needs a program.</summary>
    public bool HasArgument => Argument != null && !(Argument is StandaloneArgument standalone && string.IsNullOrEmpty(standalone.FileName));

    public static IdeProfilingConfiguration CreateEmpty() => new IdeProfilingConfiguration(null, null);

    public static IdeProfilingConfiguration Create(ProfilingArgument argument, IDictionary<string, string> envVars) =>
      new IdeProfilingConfiguration(argument, envVars);
  }

  public interface IProfileConfigurationManager
  {
    ProfileConfiguration BuildProfileConfiguration(ConfigurationSource source, ProfileConfiguration baseConfiguration,
      IdeProfilingConfiguration runConfiguration);

    /// <summary>Null when the user cancels.</summary>
    ProfileConfiguration EditProfileConfiguration(ConfigurationSource source, IdeProfilingConfiguration runConfiguration, string title);
  }

  public interface IProfileConfigurationEditor
  {
    /// <summary>True when the user confirmed the edit of the configuration.</summary>
    bool Edit(ProfileConfiguration configuration, string title);
  }

  public interface ISnapshotActivator
  {
    void Activate(IRecentSnapshot snapshot, SnapshotOpeningScenario scenario);
    void Activate(FileSystemPath snapshotFile, SnapshotOpeningScenario scenario);
  }

  public interface ISnapshotDeactivator
  {
    void CloseSnaphot();
  }

  public interface IIdeIntegrationSolutionSettingsProvider
  {
    IDataController<bool> FilterSnapshotsBySolution { get; }
  }

  [JetBrains.Application.Settings.SettingsKey(typeof(System.Reflection.Missing), "Solution integration settings")]
  public class IdeIntegrationSolutionSettings
  {
    [JetBrains.Application.Settings.SettingsEntry(false, "Show snapshots only for the current solution")]
    public bool FilterSnapshotsBySolution;
  }

  [SolutionComponent]
  public class IdeIntegrationSolutionSettingsProvider : IIdeIntegrationSolutionSettingsProvider
  {
    public IdeIntegrationSolutionSettingsProvider(Lifetime lifetime, JetBrains.Application.Settings.SettingsStore store)
    {
      FilterSnapshotsBySolution = store.GetValueController(lifetime, (IdeIntegrationSolutionSettings s) => s.FilterSnapshotsBySolution);
    }

    public IDataController<bool> FilterSnapshotsBySolution { get; }
  }

  /// <summary>The snapshot viewer can't run here: opening makes the snapshot's container and prints.</summary>
  [SolutionComponent]
  public class SnapshotViewer : ISnapshotActivator, ISnapshotDeactivator
  {
    private readonly Host myHost;
    private readonly IRecentSnapshotsCollection myRecent;
    private readonly IActiveSnapshotComponentTracker myTracker;
    private LifetimeDefinition myOpen;

    public SnapshotViewer(Host host, IRecentSnapshotsCollection recent, IActiveSnapshotComponentTracker tracker)
    {
      myHost = host;
      myRecent = recent;
      myTracker = tracker;
    }

    public void Activate(IRecentSnapshot snapshot, SnapshotOpeningScenario scenario) => Activate(snapshot.IndexFilePath.Value, scenario);

    public void Activate(FileSystemPath snapshotFile, SnapshotOpeningScenario scenario)
    {
      CloseSnaphot();
      ((RecentSnapshotsCollection) myRecent).Add(snapshotFile);
      myOpen = new LifetimeDefinition();
      Console.WriteLine("[viewer] opened " + snapshotFile + " (" + scenario + ")");
      myTracker.Provider.Value = myHost.OpenSnapshot(myOpen.Lifetime, new SnapshotOrigin(snapshotFile));
    }

    public void CloseSnaphot()
    {
      if (myOpen == null) return;
      myTracker.Provider.Value = null;
      myOpen.Terminate();
      myOpen = null;
      Console.WriteLine("[viewer] closed");
    }
  }
}

namespace JetBrains.DotTrace.Ide.Core.Common.ShellComponents.Profiling
{
  /// <summary>The profiler's own configuration editor, replaced by the plug-in's.</summary>
  [ShellComponent]
  public class ProfileConfigurationEditorBase { }
}

namespace JetBrains.Common.Util.ViewModel.ModalWindows
{
  public interface IWpfDialogController
  {
    /// <summary>Shows the configuration dialog; true when confirmed.</summary>
    bool ShowDialog(Lifetime lifetime, string title, ProfileConfiguration configuration);
  }

  /// <summary>The profiler's configuration dialog can't run here: it shows the configuration on the
  /// console and asks for each value; an empty answer keeps the shown one, "cancel" cancels.</summary>
  [ShellComponent]
  public class WpfDialogController : IWpfDialogController
  {
    public bool ShowDialog(Lifetime lifetime, string title, ProfileConfiguration configuration)
    {
      Console.WriteLine("[dialog] " + title);
      var standalone = configuration.Argument as StandaloneArgument ?? new StandaloneArgument();
      string Ask(string what, string shown)
      {
        var answer = ConsoleDialog.Ask(what + " [" + shown + "]");
        if (answer == "cancel") throw new OperationCanceledException();
        return answer == "" ? shown : answer;
      }
      try
      {
        var program = Ask("Program", standalone.FileName ?? "");
        if (program == "") return false;
        standalone.FileName = program;
        standalone.Arguments = Ask("Arguments", standalone.Arguments ?? "");
        standalone.WorkingDirectory = Ask("Working folder", standalone.WorkingDirectory ?? Environment.CurrentDirectory);
        ProfilingInfo info = configuration.Info;
        var type = Ask("Profiling type (timeline, sampling, tracing, line-by-line, time)", Describe(info));
        var edited = Parse(type) ?? info;
        if (edited != null) edited.StartImmediately = info?.StartImmediately ?? true;
        configuration.Info = edited;
        configuration.Argument = standalone;
        return true;
      }
      catch (OperationCanceledException)
      {
        return false;
      }
    }

    private static string Describe(ProfilingInfo info) =>
      info is PerformanceInfo performance ? (performance.MeasureType == MeasureType.LineByLine ? "line-by-line" : performance.MeasureType.ToString().ToLowerInvariant())
      : info is TimelineInfo ? "timeline" : "";

    private static ProfilingInfo Parse(string type)
    {
      switch (type.ToLowerInvariant())
      {
        case "timeline": return new TimelineInfo();
        case "sampling": return new PerformanceInfo { MeasureType = MeasureType.Sampling };
        case "tracing": return new PerformanceInfo { MeasureType = MeasureType.Tracing };
        case "line-by-line": return new PerformanceInfo { MeasureType = MeasureType.LineByLine };
        case "time": return new PerformanceInfo { MeasureType = MeasureType.Time };
        default: return null;
      }
    }
  }
}

namespace JetBrains.dotTrace.Home.GUI.WPF.Assembler.Scoping
{
  public interface IDotTraceHomeScopeShellDependencies { }
  [ShellComponent] public class DotTraceHomeScopeShellDependencies : IDotTraceHomeScopeShellDependencies { }
}

namespace JetBrains.dotTraceInstant.ViewModel.Interface
{
  public enum ProfilingConfigurationKey { Timeline, Sampling, Tracing, LineByLine, WallTime, TracingAPI }

  public static class ProfilingConfigurationKeyTexts
  {
    public static string GetText(this ProfilingConfigurationKey key)
    {
      switch (key)
      {
        case ProfilingConfigurationKey.LineByLine: return "Line-by-line";
        case ProfilingConfigurationKey.WallTime: return "Wall time";
        case ProfilingConfigurationKey.TracingAPI: return "Tracing API";
        default: return key.ToString();
      }
    }

    public static string GetDescriptionForStartProfiling(this ProfilingConfigurationKey key) =>
      "Start " + key.GetText() + " profiling";
  }

  public interface IProfilingConfigurationKeySelector
  {
    IDataProvider<ProfilingConfigurationKey> ActiveType { get; }
    void SetActiveKey(ProfilingConfigurationKey key);
  }

  [SolutionComponent]
  public class ProfilingConfigurationKeySelector : IProfilingConfigurationKeySelector
  {
    private readonly DataController<ProfilingConfigurationKey> myActive = new DataController<ProfilingConfigurationKey>();
    public IDataProvider<ProfilingConfigurationKey> ActiveType => myActive;
    public void SetActiveKey(ProfilingConfigurationKey key) => myActive.Value = key;
  }
}

namespace JetBrains.DotTrace.DataStructures.Other
{
  public enum SnapshotOpeningScenario { SNAPSHOT_OPEN, MENU, FromStartupGroup, REPORT }

  public class ExpanderKey
  {
    public ExpanderKey(string name) { Name = name; }
    public string Name { get; }
    public override string ToString() => Name;
  }

  public static class ExpanderKeys
  {
    public static readonly ExpanderKey FileIoName = new ExpanderKey("FileIoName");
    public static readonly ExpanderKey HttpRequestUrl = new ExpanderKey("HttpRequestUrl");
    public static readonly ExpanderKey SqlCommandText = new ExpanderKey("SqlCommandText");
  }
}

namespace JetBrains.DotTrace.DataStructures.Snapshot
{
  /// <summary>The file an open snapshot came from; a component of the snapshot's container.</summary>
  public class SnapshotOrigin
  {
    public SnapshotOrigin(FileSystemPath snapshotFile) { SnapshotFile = snapshotFile; }
    public FileSystemPath SnapshotFile { get; }
    public string CreateExportFileName() => SnapshotFile.Name;
  }

  public static class SnapshotKinds
  {
    /// <summary>A timeline snapshot is a .dtt file; any other is a performance snapshot.</summary>
    public static bool IsTimeline(this IRecentSnapshot snapshot) =>
      string.Equals(Path.GetExtension(snapshot.IndexFilePath.Value.FullPath), ".dtt", StringComparison.OrdinalIgnoreCase);
  }
}

namespace JetBrains.DotTrace.DataStructures.ViewModelSharedInterfaces
{
  public interface IActiveSnapshotComponentTracker
  {
    IDataController<IComponentContainer> Provider { get; }
  }

  [SolutionComponent]
  public class ActiveSnapshotComponentTracker : IActiveSnapshotComponentTracker
  {
    public IDataController<IComponentContainer> Provider { get; } = new DataController<IComponentContainer>();
  }
}

namespace JetBrains.Common.Util.Snapshot.Recent
{
  public interface IRecentSnapshot
  {
    IDataController<FileSystemPath> IndexFilePath { get; }
    IDataController<string> Name { get; }
    IDataController<bool> IsIndexFileExists { get; }
    IDataController<DateTime> LastAccessDate { get; }
    IDataController<bool> IsTemporary { get; }
  }
}

namespace JetBrains.Timeline.ViewModel.Processing
{
  public interface IRecentSnapshotInfoReader { }
  [ShellComponent] public class RecentSnapshotInfoReader : IRecentSnapshotInfoReader { }
}

namespace JetBrains.Profiler.ProfilingSessions.RecentSnapshots
{
  public interface IRecentSnapshotsCollection
  {
    IEnumerable<IRecentSnapshot> Snapshots { get; }
    void RefreshSnapshot(IRecentSnapshot snapshot);
    void TrySetSnapshotAsSaved(IRecentSnapshot snapshot, FileSystemPath savedPath);
  }

  public class RecentSnapshot : IRecentSnapshot
  {
    public RecentSnapshot(FileSystemPath path)
    {
      IndexFilePath.Value = path;
      Name.Value = path.Name;
    }

    public IDataController<FileSystemPath> IndexFilePath { get; } = new DataController<FileSystemPath>();
    public IDataController<string> Name { get; } = new DataController<string>();
    public IDataController<bool> IsIndexFileExists { get; } = new DataController<bool>();
    public IDataController<DateTime> LastAccessDate { get; } = new DataController<DateTime>();
    public IDataController<bool> IsTemporary { get; } = new DataController<bool>();
  }

  /// <summary>The snapshots the host knows: those selected at the start and those opened since.
  /// A snapshot is temporary while it lies in the folder that STANDIN_TEMP_SNAPSHOTS names.</summary>
  [ShellComponent]
  public class RecentSnapshotsCollection : IRecentSnapshotsCollection
  {
    public const string TemporaryFolderVariable = "STANDIN_TEMP_SNAPSHOTS";
    private readonly List<IRecentSnapshot> mySnapshots = new List<IRecentSnapshot>();

    public RecentSnapshotsCollection(HostOptions options)
    {
      foreach (var file in options.SelectedSnapshots) Add(FileSystemPath.Parse(file));
    }

    public IEnumerable<IRecentSnapshot> Snapshots => mySnapshots;

    public IRecentSnapshot Add(FileSystemPath path)
    {
      var snapshot = mySnapshots.FirstOrDefault(s => s.IndexFilePath.Value == path);
      if (snapshot == null) mySnapshots.Add(snapshot = new RecentSnapshot(path));
      RefreshSnapshot(snapshot);
      return snapshot;
    }

    public void RefreshSnapshot(IRecentSnapshot snapshot)
    {
      var path = snapshot.IndexFilePath.Value;
      snapshot.IsIndexFileExists.Value = File.Exists(path.FullPath);
      var temporary = Environment.GetEnvironmentVariable(TemporaryFolderVariable);
      snapshot.IsTemporary.Value = !string.IsNullOrEmpty(temporary) && path.Directory == FileSystemPath.Parse(temporary);
    }

    public void TrySetSnapshotAsSaved(IRecentSnapshot snapshot, FileSystemPath savedPath)
    {
      snapshot.IndexFilePath.Value = savedPath;
      snapshot.Name.Value = savedPath.Name;
      RefreshSnapshot(snapshot);
      Console.WriteLine("[snapshots] " + savedPath + " saved");
    }
  }
}

namespace JetBrains.Common.Util.Shell.Viewers
{
  /// <summary>The standalone viewer can't run here: what it is given is printed.</summary>
  [ShellComponent]
  public class OpenSnapshotUtil
  {
    public void OpenInExternalViewer(FileSystemPath path, string name = null, string source = null) =>
      Console.WriteLine("[standalone viewer] " + path + " name=" + (name ?? path.Name) + " source=" + source);
  }
}

namespace JetBrains.DotTrace.Features.Export
{
  /// <summary>Copies the open snapshot to the path asked for on the console.</summary>
  public static class ExportSnapshotLogic
  {
    public static bool Update(IDataContext context) => context.TryGetComponent<SnapshotOrigin>() != null;

    public static (Lifetime, IDataController<bool>, FileSystemPath) Execute(IDataContext context, FileSystemPath snapshot, string exportName)
    {
      var hasError = new DataController<bool>();
      var done = new LifetimeDefinition();
      var answer = ConsoleDialog.Ask("Save snapshot to [" + exportName + "]");
      if (answer == "cancel") return (done.Lifetime, hasError, null);
      var target = FileSystemPath.Parse(answer == "" ? exportName : answer);
      try { File.Copy(snapshot.FullPath, target.FullPath, true); }
      catch (Exception e) { hasError.Value = true; Console.WriteLine("[export] failed: " + e.Message); }
      done.Terminate();
      return (done.Lifetime, hasError, target);
    }
  }
}

namespace JetBrains.Application.UI.Controls.FileSystem
{
  public interface ICommonLocateFile
  {
    string LocateActionName();
    void LocateFile(FileSystemPath path);
  }

  /// <summary>Reveals a file or folder by printing it.</summary>
  [ShellComponent]
  public class CommonLocateFile : ICommonLocateFile
  {
    public string LocateActionName() => "Show in Files";
    public void LocateFile(FileSystemPath path) => Console.WriteLine("[reveal] " + path);
  }
}

namespace JetBrains.Application.License2
{
  public enum EvaluationUsageMode { NonCommercial }

  public abstract class LicensedEntity
  {
    public abstract IEnumerable<string> Signatures { get; }
    public abstract EvaluationUsageMode Mode { get; }
  }
}

namespace JetBrains.Application.Environment
{
  [EnvironmentComponent] public class ApplicationPackages { }
}

namespace JetBrains.DotTrace.DataStructures
{
  public abstract class DotTraceLicensedEntity : JetBrains.Application.License2.LicensedEntity
  {
    protected DotTraceLicensedEntity(JetBrains.Application.Environment.ApplicationPackages packages) { }
  }

  public static class DotTraceDataContextEx
  {
    public static T TryGetDotTraceComponent<T>(this IDataContext context) where T : class => context.TryGetComponent<T>();

    public static T GetDotTraceComponent<T>(this IDataContext context) where T : class =>
      context.TryGetComponent<T>() ?? throw new InvalidOperationException("No component " + typeof(T).Name);
  }
}

namespace JetBrains.Application.License2.Evaluation
{
  /// <summary>Counts the uses fired for each licensed entity; it grants nothing.</summary>
  [ShellComponent]
  public class EvaluationTracker
  {
    private readonly Dictionary<JetBrains.Application.License2.LicensedEntity, int> myUses = new Dictionary<JetBrains.Application.License2.LicensedEntity, int>();

    public EvaluationTracker()
    {
      EntityUsedSignal.Advise(Lifetime.Eternal, entity =>
      {
        myUses[entity] = UsesOf(entity) + 1;
        Console.WriteLine("[evaluation] use of " + entity.GetType().Name + " (" + myUses[entity] + ")");
      });
    }

    public Signal<JetBrains.Application.License2.LicensedEntity> EntityUsedSignal { get; } = new Signal<JetBrains.Application.License2.LicensedEntity>();

    public int UsesOf(JetBrains.Application.License2.LicensedEntity entity) => myUses.TryGetValue(entity, out var n) ? n : 0;
  }
}

namespace JetBrains.DotTrace.Ide.Core.Common.Helpers.Actions
{
  public static class DotTraceIdeDataConstants
  {
    public static readonly DataConstant<IList<IRecentSnapshot>> Snapshots = new DataConstant<IList<IRecentSnapshot>>("Snapshots");
  }

  public static class SnapshotSelection
  {
    public static bool HasValidArtifacts(this IDataContext context) => context.GetData(DotTraceIdeDataConstants.Snapshots)?.Count > 0;

    public static IRecentSnapshot TryGetSingleArtefact(this IDataContext context)
    {
      var snapshots = context.GetData(DotTraceIdeDataConstants.Snapshots);
      return snapshots != null && snapshots.Count == 1 ? snapshots[0] : null;
    }
  }

  /// <summary>An action whose update and execution go through PerformUpdate and PerformExecute.</summary>
  public abstract class InterceptableDotTraceAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) =>
      PerformUpdate(context, presentation, nextUpdate);

    public void Execute(IDataContext context, DelegateExecute nextExecute) => PerformExecute(context, nextExecute);

    protected abstract bool PerformUpdate(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate);
    protected abstract void PerformExecute(IDataContext context, DelegateExecute nextExecute);
  }
}

namespace JetBrains.DotTrace.Ide.Core.Common.Actions.SnapshotList
{
  /// <summary>The profiler's common snapshot-list context menu.</summary>
  [ActionGroup(ActionGroupInsertStyles.Embedded)]
  public class CommonSnapshotListContextMenu : IAction { }
}

namespace JetBrains.DotTrace.Ide.Core.Common.ShellComponents
{
  public abstract class IdeOpenReason
  {
    public abstract string Reason { get; }
  }
}

namespace JetBrains.dotTraceInstant.Model.Interface
{
  public interface IVSIntegrationShellSettingsProvider
  {
    IDataController<bool> OpenTimelineSnapshotInVSByDefault { get; }
    IDataController<bool> OpenPerformanceSnapshotsInVSByDefault { get; }
    IDataController<bool> ShowTopMethods { get; }
    IDataController<bool> ShowCharts { get; }
  }
}
