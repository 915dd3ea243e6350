/*
 * Places the icon-only profiling group into the solution builder's menu, positioned relative to
 * its other-tools and NuGet-restore action groups. The zone marker restricts this to Visual Studio
 * frontend hosts that have PSI features, dotTrace integration, local side and the internal
 * launcher.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Common.Util.Shell.Remoting.Zones;
using JetBrains.dotTrace.VS.Product.Actions.SnapshotBrowserBar.Mode;
using JetBrains.ProjectModel.Features.SolutionBuilders.Prototype.Actions;
using JetBrains.Profiler.InternalLauncher;
using JetBrains.ReSharper.Resources.Shell;
using JetBrains.VsIntegration.Shell.Zones;

namespace JetBrains.dotTrace.VS.Product.ResharperBuild.Actions
{
  [ZoneMarker]
  public class ZoneMarker
    : IRequire<PsiFeaturesImplZone>,
      IRequire<IVisualStudioFrontendEnvZone>,
      IRequire<IDotTraceVsIntegrationZone>,
      IRequire<ILocalSideZone>,
      IRequire<IInternalLauncherZone>
  {
  }

  [ActionGroup(ActionGroupInsertStyles.None)]
  public class ProfileInBuildAndRunGroup : IAction, IInsertAfter<SolutionBuilderOtherToolsActions, SolutionBuilderRestoreNugetActions>
  {
    /// <summary>
    /// The separator comes first in the parameter list, so it is placed before the profile button.
    /// </summary>
    public ProfileInBuildAndRunGroup(Separator separator1, ProfilingConfigurationKeysGroupForBuildAndRun profile)
    {
    }
  }
}
