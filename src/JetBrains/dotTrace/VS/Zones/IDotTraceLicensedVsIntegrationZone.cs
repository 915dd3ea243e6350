using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.dotTrace.VS.Zones
{
  /// <summary>
  /// The licensed part of the profiler's integration, on top of the integration zone.
  /// </summary>
  public interface IDotTraceLicensedVsIntegrationZone : IZone, IRequire<IDotTraceVsIntegrationZone>
  {
  }
}
