/*
 * Menu actions for snapshots in Visual Studio: opening one picked from the recent list, saving the
 * temporary snapshot behind the active view, closing it, and reopening it in the standalone
 * viewer. Each Update checks the data context for the components its Execute needs, and Execute
 * fetches them again. The active snapshot comes from the SnapshotOrigin component, and its
 * SnapshotFile path is matched against the recent snapshots collection.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Common.Util.Shell.Viewers;
using JetBrains.DotTrace.DataStructures;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.Features.Export;
using JetBrains.DotTrace.Ide.Core.Common.Helpers.Actions;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.dotTrace.VS.Product.Actions.Obsolete;
using JetBrains.dotTraceInstant.Model.Interface;
using JetBrains.Profiler.ProfilingSessions.RecentSnapshots;
using JetBrains.Timeline.ViewModel.Processing;
using JetBrains.Util;
using JetBrains.Util.Logging;
using System;
using JetBrains.DotTrace.DataStructures.Snapshot;
using JetBrains.Common.Util.Snapshot.Recent;
using System.Linq;

namespace JetBrains.dotTrace.VS.Product.Actions.Instant
{
  [Action("DotInstantActivateNode", Id = 80101)]
  public class ActivateNodeAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      return context.HasValidArtifacts();
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var snapshots = context.GetData(DotTraceIdeDataConstants.Snapshots);
      // A null list means nothing is selected, so nothing happens. A multi-selection is refused
      // with a message because only one snapshot can be opened here.
      if (snapshots == null)
        return;

      if (snapshots.Count > 1)
      {
        MessageBox.ShowInfo("You can open only one snapshot at a time in Visual Studio");
        return;
      }

      var snapshot = snapshots[0];
      var activator = context.TryGetDotTraceComponent<ISnapshotActivator>();
      var recentSnapshotsCollection = context.GetDotTraceComponent<IRecentSnapshotsCollection>();
      // The refresh runs before the index-file check, so that check sees the refreshed state. A
      // snapshot whose index file is missing is left alone and gets no new access date.
      recentSnapshotsCollection.RefreshSnapshot(snapshot);

      if (!snapshot.IsIndexFileExists.Value)
        return;

      snapshot.LastAccessDate.Value = DateTime.UtcNow;

      // The snapshot opens inside Visual Studio only when an activator exists and the settings
      // allow that kind of snapshot; otherwise it goes to the external viewer. For example, a
      // timeline snapshot with OpenTimelineSnapshotInVSByDefault off opens externally even when an
      // activator is present.
      if (activator != null && AllowedToBeOpenInVS(snapshot.IsTimeline(), context))
      {
        activator.Activate(snapshot, SnapshotOpeningScenario.SNAPSHOT_OPEN);
      }
      else
      {
        var openFile = context.GetDotTraceComponent<OpenSnapshotUtil>();
        openFile.OpenInExternalViewer(snapshot.IndexFilePath.Value, snapshot.Name.Value, "vsl");
      }
    }

    /// <summary>
    /// Picks the timeline or the performance setting by snapshot kind. With no settings provider it
    /// returns false, which sends every snapshot to the external viewer.
    /// </summary>
    private static bool AllowedToBeOpenInVS(bool isTimeline, IDataContext context)
    {
      var settings = context.TryGetDotTraceComponent<IVSIntegrationShellSettingsProvider>();
      if (settings == null)
        return false;

      return isTimeline ? settings.OpenTimelineSnapshotInVSByDefault.Value : 
        settings.OpenPerformanceSnapshotsInVSByDefault.Value;
    }
  }

  [Action("DotTraceVSSaveActiveSnapshot", "Save To...", Id = 80127)]
  public class SaveActiveSnapshot : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      // Enabled only when there is an active snapshot, a recent-snapshots collection and a
      // temporary recent entry for the active file, and the shared export logic also agrees.
      var origin = context.TryGetDotTraceComponent<SnapshotOrigin>();
      if (origin == null) return false;
      var snapshotsCollection = context.TryGetDotTraceComponent<IRecentSnapshotsCollection>();
      if (snapshotsCollection == null) return false;
      var tempSnapshot = FindTempSnapshotRecentItem(snapshotsCollection, origin);
      return tempSnapshot != null &&
             ExportSnapshotLogic.Update(context);
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var origin = context.GetDotTraceComponent<SnapshotOrigin>();
      var snapshotsCollection = context.GetDotTraceComponent<IRecentSnapshotsCollection>();
      var recentSnapshotItem = FindTempSnapshotRecentItem(snapshotsCollection, origin);
      if (recentSnapshotItem == null)
        return;


      var recentSnapshotInfoReader = context.TryGetDotTraceComponent<IRecentSnapshotInfoReader>();
      if (recentSnapshotInfoReader == null)
        return;

      // Passes the active snapshot file and an export name built from the origin to the shared
      // export logic. The logic returns a lifetime, an error flag and the chosen path.
      var (lifetime, hasError, savedSnapshotPath)
        = ExportSnapshotLogic.Execute(context, origin.SnapshotFile, origin.CreateExportFileName());

      if (savedSnapshotPath != null)
      {
        //we are setting a new RecentSnapshot item to manage saved file
        //but only if the file saving is successfully finished
        lifetime.OnTermination(() =>
        {
          // The flag is read when the lifetime ends, not when the callback is registered, so it
          // reflects the final outcome of the save.
          if (!hasError.Value) 
            snapshotsCollection.TrySetSnapshotAsSaved(recentSnapshotItem, savedSnapshotPath);
        });
      }
    }

    /// <summary>
    /// Returns the first temporary recent entry whose index path equals the active snapshot's file,
    /// or null. Null disables Save To... and makes Execute stop early.
    /// </summary>
    static IRecentSnapshot FindTempSnapshotRecentItem(IRecentSnapshotsCollection snapshotsCollection,
      SnapshotOrigin origin)
    {
      return snapshotsCollection.Snapshots
        .Where(s => s.IsTemporary.Value)
        .FirstOrDefault(s => s.IndexFilePath.Value == origin.SnapshotFile);
    }
  }


  [Action("DotTraceVSCloseSnapshot", "Close snapshot", Id = 80103)]
  public class CloseSnapshotAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      // Enabled whenever a snapshot is active. Closing goes through ISnapshotDeactivator and does
      // not use the origin.
      var origin = context.TryGetDotTraceComponent<SnapshotOrigin>();
      return origin != null;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var snapshotDeactivator = context.GetDotTraceComponent<ISnapshotDeactivator>();
      snapshotDeactivator.CloseSnaphot();
    }
  }

  [Action("DotInstantReOpenInViewer", "Open in standalone dotTrace", Id = 80105)]
  public class ReOpenInViewerAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      var viewer = context.TryGetDotTraceComponent<OpenSnapshotUtil>();
      if (viewer == null)
        return false;

      return context.TryGetDotTraceComponent<SnapshotOrigin>() != null;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var openSnapshotUtil = context.GetDotTraceComponent<OpenSnapshotUtil>();
      var origin = context.GetDotTraceComponent<SnapshotOrigin>();
      // This passes the source tag "vs", while ActivateNodeAction passes "vsl" to the same viewer.
      openSnapshotUtil.OpenInExternalViewer(origin.SnapshotFile, source: "vs");
    }
  }
}
