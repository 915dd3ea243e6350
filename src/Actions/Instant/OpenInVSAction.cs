/*
 * Snapshot menu actions. One opens a timeline snapshot through the snapshot activator. Another
 * reveals the snapshot file on disk, and a context-menu group takes the open action and the common
 * snapshot list menu. Update methods decide availability from components found in the data
 * context. Execute methods check those components again before using them.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.DotTrace.DataStructures;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.Ide.Core.Common.Helpers.Actions;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.Profiler.ProfilingSessions.RecentSnapshots;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.DotTrace.Ide.Core.Common.Actions.SnapshotList;
using JetBrains.DotTrace.DataStructures.Snapshot;
using JetBrains.Util;

namespace JetBrains.dotTrace.VS.Product.Actions.Instant
{
	[Action("DotInstantOpenInVS", "Open in Visual Studio", Id = 80102)]
	public class OpenInVSAction : IExecutableAction
	{
		public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
		{
			var snapshot = context.TryGetSingleArtefact();
			// The action is enabled only for a single timeline snapshot whose index file exists,
			// and only when an activator component is present. Any missing piece gives false.
			return snapshot != null && snapshot.IsTimeline() && context.TryGetDotTraceComponent<ISnapshotActivator>() != null && snapshot.IsIndexFileExists.Value;
		}
		
		public void Execute(IDataContext context, DelegateExecute nextExecute)
		{
			var snapshot = context.TryGetSingleArtefact();
			if (snapshot == null)
				return;


			var snapshotsCollection = context.GetDotTraceComponent<IRecentSnapshotsCollection>();
			// Refreshing first lets the IsIndexFileExists check below see the snapshot as it is
			// now. If the index is absent, the action does nothing.
			snapshotsCollection.RefreshSnapshot(snapshot);

			if (!snapshot.IsIndexFileExists.Value)
				return;

			var activator = context.GetDotTraceComponent<ISnapshotActivator>();
			activator.Activate(snapshot, SnapshotOpeningScenario.MENU);
		}
	}


	/// <summary>
	/// The constructor parameters list the actions in this context-menu group, so the body has no
	/// code.
	/// </summary>
	[ActionGroup(default(ActionGroupInsertStyles), Id = 80200)]
	public class SessionListContextMenu : IAction
	{
		public SessionListContextMenu(OpenInVSAction openInVsAction, CommonSnapshotListContextMenu common)
		{
		}
	}

	[Action("DotInstantShowActiveSnapshotInExplorerAction", "Show in Explorer")]
	public class ShowActiveSnapshotInExplorerAction : IExecutableAction
	{
		public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
		{
			var commandLocator = context.TryGetComponent<ICommonLocateFile>();
			if (commandLocator == null)
				return false;
		
			// The locator's own action name becomes the menu text when it provides one; otherwise
			// the default label stays.
			var locateActionName = commandLocator.LocateActionName();
			if (locateActionName != null)
				presentation.Text = locateActionName;
		
			var snapshotOrigin = context.TryGetDotTraceComponent<SnapshotOrigin>();
			// The action is enabled only when a snapshot origin with a non-empty file path is
			// present.
			return snapshotOrigin != null && !snapshotOrigin.SnapshotFile.IsNullOrEmpty();
		}

		public void Execute(IDataContext context, DelegateExecute nextExecute)
		{
			var locator = context.TryGetComponent<ICommonLocateFile>();
			if (locator == null)
				return;

			var snapshotOrigin = context.TryGetDotTraceComponent<SnapshotOrigin>();
			if (snapshotOrigin == null)
				return;

			var path = snapshotOrigin.SnapshotFile;
			if (path.IsNullOrEmpty())
				return;

			// If the snapshot file is missing on disk, its containing directory is located
			// instead, so the command still opens a useful folder.
			locator.LocateFile(path.Exists != FileSystemPath.Existence.Missing ? path : path.Directory);
		}
	}
}
