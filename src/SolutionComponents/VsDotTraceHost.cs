/*
 * Creates the profiler host model on a local in-process protocol stub and binds it for the
 * component's lifetime.
 */
using JetBrains.Application.Threading;
using JetBrains.DotTrace.Ide.Core.Common.SolutionComponents.Ui;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rider.Model;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents
{
  [SolutionComponent]
  public class VsDotTraceHost : DotTraceHostContainerBase
  {
    public VsDotTraceHost(Lifetime lifetime, IShellLocks shellLocks)
    {
      var localProtocolStub = new LocalProtocolStub(shellLocks, lifetime);
      // The solution model is built from an unknown solution description and is used here only to
      // reach the host model.
      var model = new Solution(new RdOpenSolution(new RdSolutionDescription_Unknown(), false));
      RdHost = model.GetDotTraceHost();
      // A host that is already bound returns early, so identify and bind run only on a host that
      // is not yet bound.
      if (RdHost != null && RdHost.IsBound)
        return;
      RdHost.Identify(localProtocolStub.Identities, RdId.Root.Mix(nameof(DotTraceHost)));
      RdHost.Bind(lifetime, localProtocolStub, nameof(DotTraceHost) + ".LocalProtocolStub");
    }
  }
}
