/*
 * Main profiler tool window controller: while its lifetime lasts, the window shows the integration
 * view model's data.
 */
using JetBrains.Annotations;
using JetBrains.dotTrace.VS.Product.ToolWindows;
using JetBrains.dotTraceInstant.ViewModel.Interface;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents.ToolWindows
{
  [SolutionComponent]
  public class DotTraceToolWindowController : ToolWindowController
  {
    public DotTraceToolWindowController([NotNull] Lifetime lifetime, [NotNull] DotTraceToolWindowDescriptor descriptor,
      [NotNull] ToolWindowControllerArgs args, [NotNull] IDotTraceVSIntegrationVM dotTraceVSIntegrationVM) :
      base(lifetime, descriptor, args)
    {
      // The bracket sets the content now and sets it back to null when the lifetime ends, so the
      // window drops its reference to that data.
      lifetime.AddBracket(() => SetContent(dotTraceVSIntegrationVM.Data), () => SetContent(null));
    }
  }
}
