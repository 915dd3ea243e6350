/*
 * Threads tool window controller: when the snapshot base asks for content, it returns the threads
 * tool window view model.
 */
using System.Windows.Controls;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.dotTrace.VS.Product.ToolWindows;
using JetBrains.dotTraceInstant.ViewModel.Interface;
using JetBrains.dotTraceInstant.ViewModel.Interface.ToolWindows;
using JetBrains.DotTrace.ViewModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents.ToolWindows
{
  [SolutionComponent]
  public class ThreadsToolWindowController : SnapshotToolWindowController
  {
    public ThreadsToolWindowController([NotNull] Lifetime lifetime,
      [NotNull] ThreadsToolWindowDescriptor descriptor,
      [NotNull] ToolWindowControllerArgs args)
      : base(lifetime, descriptor, args)
    {
    }

    protected override object CreateVM(
      IComponentContainer threadsContainer,
      IComponentContainer summaryContainer)
    {
      // Unlike the event table and table controllers, which read the summary container, this one
      // reads the threads container and returns the view model directly, with no ContentControl
      // around it.
      return threadsContainer.GetComponent<IVSThreadsToolWindowVM>();
    }
  }
}
