/*
 * Shared base for actions that let the user pick a timeline or nettrace snapshot file and open it
 * in the dotTrace tool window. Subclasses only supply the opening scenario that is handed to the
 * activator. The action is enabled only when the snapshot activator, the tool window descriptor
 * and the tool window manager are all in the data context.
 */
using System.Windows.Forms;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ToolWindowManagement;
using JetBrains.DotTrace.DataStructures;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.Ide.Core.Common.Helpers.Actions;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.dotTrace.VS.Product.ToolWindows;
using JetBrains.Util;

namespace JetBrains.dotTrace.VS.Product.Actions.Profiling
{
  public abstract class OpenTimelineSnapshotBase : InterceptableDotTraceAction
  {
    private const string TimelineSnapshotFilter = "Timeline snapshots|*.dtt";
    private const string NettraceFilesFilter = "NetTrace files|*.nettrace";
    private const string SnapshotFilesFilter = "Snapshot Files|*.dtt;*.nettrace";

    protected override bool PerformUpdate(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      return context.TryGetDotTraceComponent<ISnapshotActivator>() != null 
          && context.TryGetDotTraceComponent<DotTraceToolWindowDescriptor>() != null
          && context.TryGetDotTraceComponent<ToolWindowManager>() != null;
    }

    protected override void PerformExecute(IDataContext context, DelegateExecute nextExecute)
    {
      var snapshotActivator = context.GetDotTraceComponent<ISnapshotActivator>();
      var solutionWindow = context.GetDotTraceComponent<DotTraceToolWindowDescriptor>();
      // The tool window class is resolved before the dialog opens. It is shown only after a file
      // has been chosen and passed to the activator, so cancelling changes nothing.
      var toolWindowClass = context.GetDotTraceComponent<ToolWindowManager>().Classes[solutionWindow];

      // The filter joins to "Snapshot Files|*.dtt;*.nettrace|Timeline snapshots|*.dtt|NetTrace
      // files|*.nettrace". With the default FilterIndex of 1, the dialog starts by showing both
      // file types.
      var dialog = new OpenFileDialog
      {
        Title = "Open Snapshot...",
        CheckFileExists = true,
        Multiselect = false,
        Filter = SnapshotFilesFilter + '|' + TimelineSnapshotFilter + '|' + NettraceFilesFilter
      };

      if (dialog.ShowDialog() == DialogResult.OK)
      {
        snapshotActivator.Activate(FileSystemPath.Parse(dialog.FileName), Scenario);
        toolWindowClass.Show();
      }
    }

    protected abstract SnapshotOpeningScenario Scenario { get; }
  }
}
