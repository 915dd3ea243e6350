using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.dotTrace.VS
{
  /// <summary>
  /// The zone of the profiler's integration; on only where the profiler is installed.
  /// </summary>
  public interface IDotTraceVsIntegrationZone : IZone
  {
  }
}
