/*
 * Declares that the shell components in this namespace require the dotTrace VS integration,
 * local-side, dotTrace, project model, Visual Studio frontend and WPF UI zones.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.Util.Shell.Remoting.Zones;
using JetBrains.DotTrace.DataStructures.Zones;
using JetBrains.ProjectModel;
using JetBrains.VsIntegration.Shell.Zones;

namespace JetBrains.dotTrace.VS.Product.ShellComponents
{
	[ZoneMarker]
	public class ZoneMarker : IRequire<IDotTraceVsIntegrationZone>, IRequire<ILocalSideZone>, IRequire<IDotTraceZone>, IRequire<IProjectModelZone>, IRequire<IVisualStudioFrontendEnvZone>, IRequire<IWpfUIEnvZone>
	{
	}
}
