/*
 * Loads this namespace's components only where all six required zones are present: the
 * integration, local side, profiler, project model, front-end environment and IRiderModelZone
 * zones.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.Util.Shell.Remoting.Zones;
using JetBrains.DotTrace.DataStructures.Zones;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.VsIntegration.Shell.Zones;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents
{
  [ZoneMarker]
  public class ZoneMarker: IRequire<IDotTraceVsIntegrationZone>
    ,IRequire<ILocalSideZone>
    ,IRequire<IDotTraceZone>
    ,IRequire<IProjectModelZone>
    ,IRequire<IVisualStudioFrontendEnvZone>
    ,IRequire<IRiderModelZone>
  {
  }
}
