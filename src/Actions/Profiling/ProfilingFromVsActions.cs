/*
 * Menu actions for starting profiling and for showing or reprocessing snapshots.
 * ReprocessTimelineSnapshot reuses the file-open flow of OpenTimelineSnapshotBase with the REPORT
 * scenario. It sits after the open-timeline item in the main profile group, and its zone marker
 * limits it to the internal visibility zone. Application profiling goes through
 * ProfileConfigurationLauncher, while startup-configuration profiling inherits its execution from
 * ProfileConfigurationBase.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ToolWindowManagement;
using JetBrains.DotTrace.DataStructures;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.Ide.Core.Common.Helpers.Actions;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.dotTrace.VS.Product.ShellComponents.ConfigurationBuilder;
using JetBrains.dotTrace.VS.Product.SolutionComponents.Actions.ExecutionProvider;
using JetBrains.dotTrace.VS.Product.Actions.Helpers;
using JetBrains.dotTrace.VS.Product.ToolWindows;
using JetBrains.Application.UI.Actions.MenuGroups;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.dotTrace.VS.Product.Actions.Instant;
using JetBrains.Platform.VisualStudio.Util;
using JetBrains.Util;

namespace JetBrains.dotTrace.VS.Product.Actions.Profiling
{
  [ZoneMarker(typeof(IInternalVisibilityZone))]
  [Action("DotTraceReprocessTimelineSnapshot", "Reprocess Snapshot...", Id = 80132)]
  public class ReprocessTimelineSnapshot : OpenTimelineSnapshotBase,
    IInsertAfter<VsMainMenuProfileActionGroup, OpenTimelineSnapshot>
  {
    protected override SnapshotOpeningScenario Scenario => SnapshotOpeningScenario.REPORT;
  }

  /// <summary>
  /// Shows the dotTrace tool window through the generic tool-window activation handler, using the
  /// dotTrace descriptor.
  /// </summary>
  [Action("DotTraceShowSnapshotListFromProfiler", "Show dotTrace &Performance Profiler",
    Icon = typeof(JetBrains.DotTrace.DataStructures.resources.DotTraceCore.ThemedIcons.DotTraceCoreThemedIcons.DotTraceWindowsIcon),
    Id = 80031)]
  public class DotTraceShowSnapshotListFromProfiler : ActivateToolWindowActionHandler<DotTraceToolWindowDescriptor>
  {
  }

  [Action("DotTraceProfileApplication", "Run &Application Performance Profiling...",
    Icon = typeof(JetBrains.Application.UI.Icons.CommonThemedIcons.CommonThemedIcons.DotTraceExecute),
    Id = 80001)]
  public class ProfileApplicationActionHandler : InterceptableDotTraceAction
  {
    protected override bool PerformUpdate(IDataContext context, ActionPresentation presentation,
      DelegateUpdate nextUpdate)
    {
      var profileLauncher = context.TryGetDotTraceComponent<ProfileConfigurationLauncher>();
      return profileLauncher != null;
    }

    protected override void PerformExecute(IDataContext context, DelegateExecute nextExecute)
    {
      // The launcher is looked up again because Update and Execute are separate calls. A missing
      // launcher makes the action do nothing.
      var profileLauncher = context.TryGetDotTraceComponent<ProfileConfigurationLauncher>();
      if (profileLauncher == null) return;

      // When the launcher cannot start, the user is told that a profiling session is already
      // running, and nothing is launched.
      if (profileLauncher.CanStart() == false)
      {
        SessionLauncherHelpers.ShowProfilingSessionAlreadyStarted();
        return;
      }

      // Otherwise profiling starts from an empty configuration marked as a temporary source.
      profileLauncher.RunWithConfigurator(
        ConfigurationSource.TEMPORARY, JetBrains.DotTrace.Ide.Core.Common.Interfaces.IdeProfilingConfiguration.CreateEmpty());
    }
  }

  [Action("DotTraceProfileStartupProject", "Run &Startup Configuration Performance Profiling...", Id = 80002)]
  public class ProfileStartupConfigurationAction : ProfileConfigurationBase
  {
    protected override bool PerformUpdate(IDataContext context, ActionPresentation presentation,
      DelegateUpdate nextUpdate)
    {
      // Enabled only when a DotTraceExecutionProvider is available. Execution itself is inherited
      // from ProfileConfigurationBase.
      var executionProvider = context.TryGetDotTraceComponent<DotTraceExecutionProvider>();
      return executionProvider != null;
    }

    /// <summary>
    /// Overrides the base class's ExecuteWithConfigurator flag to true for startup-configuration
    /// profiling.
    /// </summary>
    protected override bool ExecuteWithConfigurator => true;
  }
}
