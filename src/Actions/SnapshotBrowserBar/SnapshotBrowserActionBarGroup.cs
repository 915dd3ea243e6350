/*
 * Declares the snapshot browser's toolbar group, whose constructor parameters name its items in
 * order: the profiling mode group, the solution filter toggle and the open-snapshot action.
 */
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.dotTrace.VS.Product.Actions.Profiling;
using JetBrains.dotTrace.VS.Product.Actions.SnapshotBrowserBar.Mode;

namespace JetBrains.dotTrace.VS.Product.Actions.SnapshotBrowserBar
{
  [ActionGroup(ActionGroupInsertStyles.None, Id = 80400)]
  public class SnapshotBrowserActionBarGroup : IAction
  {
    public SnapshotBrowserActionBarGroup(
      ProfilingConfigurationKeysGroup profilingConfigurationKeysGroup,
      FilterBySolution filterBySolution,
      OpenTimelineSnapshot openTimelineSnapshot)
    {
    }
  }
}
