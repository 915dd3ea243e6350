/*
 * Registers an internal action that, when run, shows an information box titled "Debug action" with
 * an empty message. The zone marker below limits this namespace to hosts where the project model,
 * internal launcher, Visual Studio frontend, dotTrace integration, local side and dotTrace zones
 * are all present.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Common.Util.Shell.Remoting.Zones;
using JetBrains.DotTrace.DataStructures.Zones;
using JetBrains.ProjectModel;
using JetBrains.VsIntegration.Shell.Zones;
using JetBrains.Profiler.InternalLauncher;
using JetBrains.Util;

namespace JetBrains.dotTrace.VS.Product.Actions
{
  [Action("DotTraceVSDebugAction", "DotTraceVSDebugAction", Id = 85234)]
  [InternalAction]
  public class DotTraceVSDebugAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      // Returning true without changing the presentation makes the action available in any
      // context, and nextUpdate is never called.
      return true;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      // The message body is an empty string, so the box carries only its title.
      MessageBox.ShowInfo("Debug action", "");
    }
  }

  [ZoneMarker]
  public class ZoneMarker
    : IRequire<IProjectModelZone>, IRequire<IInternalLauncherZone>, IRequire<IVisualStudioFrontendEnvZone>, IRequire<IDotTraceVsIntegrationZone>, IRequire<ILocalSideZone>, IRequire<IDotTraceZone>
  {
  }
}
