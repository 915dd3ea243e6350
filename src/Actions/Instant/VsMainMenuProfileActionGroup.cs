/*
 * Defines the main-menu profiling group, which is inserted first inside the integrated tools
 * profile group. Its constructor parameters declare the items in order: the dotTrace window
 * action, a separator, startup-configuration profiling, application profiling and opening a
 * timeline snapshot. The body stays empty.
 */
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions.MenuGroups;
using JetBrains.dotTrace.VS.Product.Actions.Profiling;

namespace JetBrains.dotTrace.VS.Product.Actions.Instant
{
  [ActionGroup(ActionGroupInsertStyles.All)]
  public class VsMainMenuProfileActionGroup : IAction,
                                              IInsertFirst<MainMenuIntegratedToolsProfileGroup>
  {
    public VsMainMenuProfileActionGroup(DotTraceShowSnapshotListFromProfiler list,
                                        Separator separator,
                                        ProfileStartupConfigurationAction profileStartupProject,
                                        ProfileApplicationActionHandler profileApplication,
                                        OpenTimelineSnapshot open)
    {
    }
  }
}
