/*
 * Adds a "Performance Profiler" entry at the end of the Windows menu that activates the dotTrace
 * tool window. All of its behaviour comes from ActivateToolWindowActionHandler specialised with
 * DotTraceToolWindowDescriptor.
 */
using JetBrains.Application.UI.Actions.MenuGroups;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ToolWindowManagement;
using JetBrains.DotTrace.DataStructures.resources.DotTraceCore.ThemedIcons;
using JetBrains.dotTrace.VS.Product.ToolWindows;

namespace JetBrains.dotTrace.VS.Product.Actions.ToolWindows
{
  [Action("DotInstantShowSnapshotList", "Performance Profiler", Icon = typeof (DotTraceCoreThemedIcons.DotTraceWindowsIcon), Id = 80300)]
  public class DotTraceShowSnapshotList : ActivateToolWindowActionHandler<DotTraceToolWindowDescriptor>, IInsertLast<WindowsMenu>
  {
  }
}
