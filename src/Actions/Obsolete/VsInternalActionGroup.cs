/*
 * The internal-only "&Internal" menu group. Its constructor parameters list its items in order:
 * the themed icons window first, then the shortcut dump.
 */
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.dotTrace.VS.Product.Actions.Obsolete.Internal;

namespace JetBrains.dotTrace.VS.Product.Actions.Obsolete
{
  [ActionGroup(ActionGroupInsertStyles.All, Id = 18655, Text = "&Internal")]
  [InternalAction]
  public class VsInternalActionGroup : IAction
  {
    public VsInternalActionGroup(
      ShowInternalThemedIconsWindowActionHandler themedIcons,
      DumpShortcutsActionHandler dumpShortcuts)
    {
    }
  }
}
