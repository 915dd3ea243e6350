/*
 * Carries out call-tree window activation by showing the main profiler tool window, and also shows
 * that window on its own whenever the active snapshot tracker reports a non-null value.
 */
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.DataStructures.ViewModelSharedInterfaces;
using JetBrains.DotTrace.UI.CallTree.Search;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents.ToolWindows
{
  [SolutionComponent]
  public class MainToolWindowActivator : ICallTreeWindowActivator
  {
    private readonly DotTraceToolWindowController myDotTraceToolWindowController;

    public MainToolWindowActivator([NotNull] Lifetime lifetime,
      [NotNull] DotTraceToolWindowController dotTraceToolWindowController,
      [NotNull] IActiveSnapshotComponentTracker contextTracker)
    {
      myDotTraceToolWindowController = dotTraceToolWindowController;
      contextTracker.Provider.Subscribe(lifetime, s =>
      {
        // A null value is skipped, so this subscription only ever shows the window and never hides
        // it; it ends with the component lifetime.
        if (s != null)
          Activate();
      });
    }

    /// <summary>
    /// Show returns at once when tool windows are not allowed for this solution.
    /// </summary>
    public void Activate() => myDotTraceToolWindowController.Show();
  }
}
