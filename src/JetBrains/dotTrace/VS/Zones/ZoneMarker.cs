/*
 * Makes this namespace require the Visual Studio frontend environment zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.dotTrace.VS.Zones
{
    [ZoneMarker]
    public class ZoneMarker : IRequire<JetBrains.VsIntegration.Shell.Zones.IVisualStudioFrontendEnvZone>
    {
    }
}
