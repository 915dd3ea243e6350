using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.ProjectModel;
using JetBrains.Profiler.InternalLauncher;

namespace JetBrains.dotTrace.VS.Product.ShellComponents.ConfigurationBuilder
{
  /// <summary>
  /// Loads this namespace only when both the project model and the internal launcher zones are
  /// active.
  /// </summary>
  [ZoneMarker]
  public class ZoneMarker : IRequire<IProjectModelZone>, IRequire<IInternalLauncherZone>
  {
  }
}
