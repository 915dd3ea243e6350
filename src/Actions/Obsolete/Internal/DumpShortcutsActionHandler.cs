/*
 * An internal diagnostic action that writes the shortcuts of all actions into a new temporary
 * UTF-8 text file and then opens that file. The current scheme is written first, then a blank
 * line, then one line per action that has a shortcut.
 */
using System.Diagnostics;
using System.IO;
using System.Text;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionsRevised.Shortcuts;
using JetBrains.Application.UI.ActionSystem.ActionManager;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.Shortcuts;
using JetBrains.DotTrace.DataStructures;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.dotTrace.VS.Product.Actions.Obsolete.Internal
{
  [Action("Dump &Shortcuts", Id = 31120)]
  [InternalAction]
  public class DumpShortcutsActionHandler : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      return true;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var tempFile = FileSystemDefinition.CreateTemporaryFile(extension: ".txt");
      using (var stream = tempFile.OpenFileForWriting())
      {
        using (var sw = new StreamWriter(stream, Encoding.UTF8))
        {
          var actionManager = context.GetDotTraceComponent<IActionManager>();
          var actShortcuts = actionManager.Shortcuts;

          sw.WriteLine("Scheme: {0}", actShortcuts.CurrentScheme);
          sw.WriteLine();
          foreach (var def in actionManager.Defs.GetAllActionDefs())
          {
            // Actions without a shortcut to present are skipped, so the file lists only bound
            // actions. A line reads like MyAction = "Ctrl+Alt+D".
            var shortcut = actionManager.Shortcuts.GetShortcuts(def).SelectShortcutForPresentation();
            if (shortcut != null)
              sw.WriteLine("{0} = \"{1}\"", def.ActionId, shortcut.GetBindingsString());
          }
          // The writer is flushed and both streams are closed before the file is opened, so the
          // opened file holds the complete text.
          sw.Flush();
        }
      }
      // Logger.Catch wraps the process start, so a failure to open the file is logged and does not
      // break the action.
      Logger.Catch(() => Process.Start(new ProcessStartInfo(tempFile.FileAccessPath)));
    }
  }
}
