using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.Util.Shell.Remoting.Zones;
using JetBrains.DotTrace.Common.DalInterface.Zones;
using JetBrains.DotTrace.DataStructures.Zones;
using JetBrains.VsIntegration.Shell.Zones;

namespace JetBrains.dotTrace.VS.Product.SnapshotComponents
{
	/// <summary>
	/// Declares that snapshot components in this namespace require the snapshot features, dotTrace
	/// VS integration, local-side, dotTrace and Visual Studio frontend zones.
	/// </summary>
	[ZoneMarker]
	public class ZoneMarker : IRequire<ISnapshotFeaturesZone>, IRequire<IDotTraceVsIntegrationZone>, IRequire<ILocalSideZone>, IRequire<IDotTraceZone>, IRequire<IVisualStudioFrontendEnvZone>
	{
	}
}
