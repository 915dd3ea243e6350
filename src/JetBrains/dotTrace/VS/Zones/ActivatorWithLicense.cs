/*
 * Switches on the licensed dotTrace VS integration zone and the Rd framework zone on one shared
 * condition: the installed products discovery returns a host folder for dotTrace. It also declares
 * a dependency on the dotTrace VS integration zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.Application.Install.Installable;
using JetBrains.dotTraceInstant.Model.Interface.ZoneDefinitions;
using JetBrains.Platform.RdFramework;

namespace JetBrains.dotTrace.VS.Zones
{
    [ZoneActivator]
    public class ActivatorWithLicense : IActivateDynamic<IDotTraceLicensedVsIntegrationZone>,
                                         IActivateDynamic<IRdFrameworkZone>,
                                         IActivatorDependsOn<IDotTraceVsIntegrationZone>
    {
        private readonly InstalledProductsDiscoveryComponent myDiscoveryComponent;

        public ActivatorWithLicense(InstalledProductsDiscoveryComponent discoveryComponent)
        {
            myDiscoveryComponent = discoveryComponent;
        }

        bool IActivateDynamic<IDotTraceLicensedVsIntegrationZone>.ActivatorEnabled()
        {
            return IsActivatorEnabled();
        }

        /// <summary>
        /// Both explicit ActivatorEnabled implementations forward here, so the two zones use the
        /// identical test, and a null folder disables both.
        /// </summary>
        private bool IsActivatorEnabled()
        {
            return myDiscoveryComponent.GetInstalledHostFolder("dotTrace") != null;
        }

        bool IActivateDynamic<IRdFrameworkZone>.ActivatorEnabled()
        {
            return IsActivatorEnabled();
        }
    }
}
