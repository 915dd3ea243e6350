using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Profiler.InternalLauncher;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents.Actions
{
	/// <summary>
	/// Requires the WPF UI and internal launcher zones for the action components here.
	/// </summary>
	[ZoneMarker]
	public class ZoneMarker : IRequire<IWpfUIEnvZone>, IRequire<IInternalLauncherZone>
	{
	}
}
