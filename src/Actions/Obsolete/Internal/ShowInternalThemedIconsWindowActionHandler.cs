/*
 * An internal-only menu action that opens the themed icon viewer tool window. All its behaviour is
 * inherited from the generic tool-window activation handler.
 */
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.Icons.ThemedIconsToolWindow;
using JetBrains.Application.UI.ToolWindowManagement;

namespace JetBrains.dotTrace.VS.Product.Actions.Obsolete.Internal
{
  [Action("Show Themed &Icons", Id = 20111)]
  [InternalAction]
  public class ShowInternalThemedIconsWindowActionHandler : ActivateToolWindowActionHandler<ThemedIconViewerToolWindow>
  {
  }
}
