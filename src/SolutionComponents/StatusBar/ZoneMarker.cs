/*
 * Limits this namespace's status-bar components to environments where the monitoring zone is
 * present.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.dotTraceInstant.Model.Interface.ZoneDefinitions;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents.StatusBar
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IMonitoringZone>
  {
  }
}
