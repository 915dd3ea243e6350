/*
 * Event table tool window controller: when the snapshot base asks for content, it takes the event
 * table view model from the summary container and wraps it in a WPF ContentControl.
 */
using System.Windows.Controls;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.dotTrace.VS.Product.ToolWindows;
using JetBrains.dotTraceInstant.ViewModel.Interface.ToolWindows;
using JetBrains.DotTrace.ViewModel;
using JetBrains.DotTrace.ViewModel.EventCollector;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents.ToolWindows
{
  [SolutionComponent]
  public class EventTableToolWindowController : SnapshotToolWindowController
  {
    public EventTableToolWindowController([NotNull] Lifetime lifetime,
                                          [NotNull] EventTableToolWindowDescriptor descriptor,
                                          [NotNull] ToolWindowControllerArgs args) : base(lifetime, descriptor, args)
    {
    }

    /// <summary>
    /// The threads container is not used here. Putting the view model in a ContentControl hands it
    /// to WPF as content, to be shown through whatever template matches its type.
    /// </summary>
    protected override object CreateVM(IComponentContainer threadsContainer, IComponentContainer summaryContainer) =>
      new ContentControl()
      {
        Content = summaryContainer.GetComponent<IEventTableVM>()
      };
  }
}
