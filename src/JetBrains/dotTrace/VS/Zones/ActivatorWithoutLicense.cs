/*
 * Switches on eleven zones, from the project, document and text control models through the
 * timeline and performance profilers to the local and remote sides, on one condition: the
 * installed products discovery returns a host folder for dotTrace. Each explicit ActivatorEnabled
 * implementation forwards to the same private check, so every zone listed here is decided by the
 * identical test. That test is also the one ActivatorWithLicense uses, so the licensed and
 * unlicensed zones follow the same install check.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.Application.Install.Installable;
using JetBrains.Common.Util.Shell.Remoting.Zones;
using JetBrains.DocumentModel;
using JetBrains.DotTrace.DalInterface.Timeline.Statistics;
using JetBrains.DotTrace.Features.Zones;
using JetBrains.ProjectModel;
using JetBrains.Profiler.Zones;
using JetBrains.TextControl;
using JetBrains.Timeline.ViewModel;

namespace JetBrains.dotTrace.VS.Zones
{
    [ZoneActivator]
    public class ActivatorWithoutLicense : IActivateDynamic<IDotTraceVsIntegrationZone>,
        IActivateDynamic<IProjectModelZone>,
        IActivateDynamic<IDocumentModelZone>,
        IActivateDynamic<ITextControlsZone>,
        IActivateDynamic<ITimelineStatisticsZone>,
        IActivateDynamic<ILocalSideZone>,
        IActivateDynamic<ITimelineViewerZone>,
        IActivateDynamic<ITimelineProfilerZone>,
        IActivateDynamic<IPerformanceProfilerZone>,
        IActivateDynamic<IRemoteProfilerZone>,
        IActivatorDependsOn<IDotTraceVsIntegrationZone>,
        IActivateDynamic<ITimelineViewModelZone>
    {
        /// <summary>
        /// Injected by the container; it is queried again on every ActivatorEnabled call, with no
        /// caching of the result.
        /// </summary>
        private readonly InstalledProductsDiscoveryComponent myDiscoveryComponent;

        public ActivatorWithoutLicense(InstalledProductsDiscoveryComponent discoveryComponent)
        {
            myDiscoveryComponent = discoveryComponent;
        }

        /// <summary>
        /// Returns true when a dotTrace host folder is found; a null result disables every zone
        /// this class activates.
        /// </summary>
        private bool IsActivatorEnabled()
        {
            return myDiscoveryComponent.GetInstalledHostFolder("dotTrace") != null;
        }

        bool IActivateDynamic<ITimelineViewModelZone>.ActivatorEnabled()
        {
            return IsActivatorEnabled();
        }

        bool IActivateDynamic<ITimelineProfilerZone>.ActivatorEnabled()
        {
            return IsActivatorEnabled();
        }

        bool IActivateDynamic<ITimelineViewerZone>.ActivatorEnabled()
        {
            return IsActivatorEnabled();
        }

        bool IActivateDynamic<ILocalSideZone>.ActivatorEnabled()
        {
            return IsActivatorEnabled();
        }

        bool IActivateDynamic<ITimelineStatisticsZone>.ActivatorEnabled()
        {
            return IsActivatorEnabled();
        }

        bool IActivateDynamic<ITextControlsZone>.ActivatorEnabled()
        {
            return IsActivatorEnabled();
        }

        bool IActivateDynamic<IDocumentModelZone>.ActivatorEnabled()
        {
            return IsActivatorEnabled();
        }

        bool IActivateDynamic<IProjectModelZone>.ActivatorEnabled()
        {
            return IsActivatorEnabled();
        }

        /// <summary>
        /// The integration zone is activated by the same test, even though the class also declares
        /// a dependency on that zone.
        /// </summary>
        bool IActivateDynamic<IDotTraceVsIntegrationZone>.ActivatorEnabled()
        {
            return IsActivatorEnabled();
        }

        bool IActivateDynamic<IPerformanceProfilerZone>.ActivatorEnabled()
        {
            return IsActivatorEnabled();
        }

        bool IActivateDynamic<IRemoteProfilerZone>.ActivatorEnabled()
        {
            return IsActivatorEnabled();
        }
    }
}
