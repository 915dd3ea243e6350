/*
 * Makes this namespace require the dotTrace VS integration and WPF UI zones.
 */
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.dotTrace.VS.Templates
{
    [ZoneMarker]
    public class ZoneMarker : IRequire<IDotTraceVsIntegrationZone>, IRequire<IWpfUIEnvZone>
    {
    }
}
