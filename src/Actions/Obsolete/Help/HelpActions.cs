/*
 * Two help actions, both always enabled, that open help through the HelpSystem component as
 * context help under the "profiler" profile. They differ only in the topic constant they pass: one
 * opens the introduction topic, the other the keyboard shortcuts reference. Changing a constant
 * changes which help page the menu item shows.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.Help;
using JetBrains.DotTrace.DataStructures;

namespace JetBrains.dotTrace.VS.Product.Actions.Obsolete.Help
{
  [Action("Help Contents", Id = 23869)]
  public class HelpContentsAction : IExecutableAction
  {
    private const string ShortcutsAddress = "Introduction";
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      return true;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var helpSystem = context.GetDotTraceComponent<HelpSystem>();
      helpSystem.ShowHelp(ShortcutsAddress, HelpSystem.HelpKind.ContextHelp, profile: "profiler");
    }
  }

  [Action("Keyboard Shortcuts", Id = 17873)]
  public class KeymapAction : IExecutableAction
  {
    private const string ShortcutsAddress = "Reference__Keyboard_Shortcuts";
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      return true;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var helpSystem = context.GetDotTraceComponent<HelpSystem>();
      helpSystem.ShowHelp(ShortcutsAddress, HelpSystem.HelpKind.ContextHelp, profile: "profiler");
    }
  }
}
