/*
 * Makes these tool windows require four zones: dotTrace VS integration, local side, dotTrace and
 * WPF UI.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.Util.Shell.Remoting.Zones;
using JetBrains.DotTrace.DataStructures.Zones;

namespace JetBrains.dotTrace.VS.Product.ToolWindows
{
    [ZoneMarker]
    public class ZoneMarker : IRequire<IDotTraceVsIntegrationZone>,
        IRequire<ILocalSideZone>,
        IRequire<IDotTraceZone>,
        IRequire<IWpfUIEnvZone>
    {
    }
}
