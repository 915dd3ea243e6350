/*
 * Menu action "Open Snapshot..." that takes its behaviour from OpenTimelineSnapshotBase.
 */
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.DataStructures.resources.DotTraceCore.ThemedIcons;

namespace JetBrains.dotTrace.VS.Product.Actions.Profiling
{
  [Action("DotTraceOpenTimelineSnapshot", "Open Snapshot...", Id = 80131, Icon = typeof(DotTraceCoreThemedIcons.OpenExtraSnapshot))]
  public class OpenTimelineSnapshot : OpenTimelineSnapshotBase
  {
    /// <summary>
    /// The override only fixes the scenario reported to the base, the startup-group one.
    /// </summary>
    protected override SnapshotOpeningScenario Scenario => SnapshotOpeningScenario.FromStartupGroup;
  }
}
