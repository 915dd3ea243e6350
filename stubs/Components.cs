// Stand-in for the platform's component model and zones: the attributes that mark components,
// the container interface, the zone markers and activators, and the zone definitions the plug-in names.
using System;
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Application
{
  [AttributeUsage(AttributeTargets.Class)] public class ShellComponentAttribute : Attribute { }
}

namespace JetBrains.Application.Environment
{
  [AttributeUsage(AttributeTargets.Class)] public class EnvironmentComponentAttribute : Attribute { }
}

namespace JetBrains.ProjectModel
{
  [AttributeUsage(AttributeTargets.Class)] public class SolutionComponentAttribute : Attribute { }
  public interface IProjectModelZone : IZone { }
}

namespace JetBrains.DotTrace.DataStructures.Snapshot
{
  /// <summary>A component made once per open snapshot.</summary>
  [AttributeUsage(AttributeTargets.Class)] public class SnapshotComponentAttribute : Attribute { }
}

namespace JetBrains.Application.Components
{
  public interface IComponentContainer
  {
    T GetComponent<T>() where T : class;
    T TryGetComponent<T>() where T : class;
  }

  /// <summary>Marks the class that replaces the component T in the container.</summary>
  public interface IHideImplementation<T> { }
}

namespace JetBrains.Application.BuildScript.Application.Zones
{
  public interface IZone { }
  public interface IRequire<TZone> where TZone : IZone { }
  public interface IActivateDynamic<TZone> where TZone : IZone { bool ActivatorEnabled(); }
  public interface IActivatorDependsOn<TZone> where TZone : IZone { }
  public interface IWpfUIEnvZone : IZone { }

  [AttributeUsage(AttributeTargets.Class)]
  public class ZoneMarkerAttribute : Attribute
  {
    public ZoneMarkerAttribute(params Type[] zones) { Zones = zones; }
    public Type[] Zones { get; }
  }

  [AttributeUsage(AttributeTargets.Class)] public class ZoneActivatorAttribute : Attribute { }
}

namespace JetBrains.Platform.VisualStudio.Util
{
  /// <summary>Parts under this zone are offered only when the host runs in internal mode.</summary>
  public interface IInternalVisibilityZone : IZone { }
}

namespace JetBrains.Common.Util.Shell.Remoting.Zones { public interface ILocalSideZone : IZone { } }
namespace JetBrains.DotTrace.DataStructures.Zones { public interface IDotTraceZone : IZone { } }
namespace JetBrains.VsIntegration.Shell.Zones { public interface IVisualStudioFrontendEnvZone : IZone { } }
namespace JetBrains.Profiler.InternalLauncher { public interface IInternalLauncherZone : IZone { } }
namespace JetBrains.Platform.RdFramework { public interface IRdFrameworkZone : IZone { } }
namespace JetBrains.DocumentModel { public interface IDocumentModelZone : IZone { } }
namespace JetBrains.TextControl { public interface ITextControlsZone : IZone { } }
namespace JetBrains.DotTrace.DalInterface.Timeline.Statistics { public interface ITimelineStatisticsZone : IZone { } }
namespace JetBrains.Timeline.ViewModel { public interface ITimelineViewModelZone : IZone { } }
namespace JetBrains.DotTrace.Common.DalInterface.Zones { public interface ISnapshotFeaturesZone : IZone { } }
namespace JetBrains.ReSharper.Psi.CSharp { public interface ILanguageCSharpZone : IZone { } }
namespace JetBrains.ReSharper.Resources.Shell { public interface PsiFeaturesImplZone : IZone { } }
namespace JetBrains.Rider.Model { public interface IRiderModelZone : IZone { } }
namespace JetBrains.Common.SystemModulesOptionsManager { public interface IDotCommonSystemModulesZone : IZone { } }

namespace JetBrains.DotTrace.Features.Zones
{
  public interface ITimelineViewerZone : IZone { }
  public interface IPerformanceProfilerZone : IZone { }
}

namespace JetBrains.Profiler.Zones
{
  public interface ITimelineProfilerZone : IZone { }
  public interface IRemoteProfilerZone : IZone { }
}

namespace JetBrains.dotTraceInstant.Model.Interface.ZoneDefinitions
{
  public interface IDotInstantZone : IZone { }
  public interface IMonitoringZone : IZone { }
  public interface IInstantProfilingZone : IZone { }
}

namespace JetBrains.Application.Install.Installable
{
  /// <summary>Finds installed products under the folder that the STANDIN_PRODUCTS environment variable names.</summary>
  [JetBrains.Application.ShellComponent]
  public class InstalledProductsDiscoveryComponent
  {
    public const string ProductsFolderVariable = "STANDIN_PRODUCTS";

    public string GetInstalledHostFolder(string productName)
    {
      var root = System.Environment.GetEnvironmentVariable(ProductsFolderVariable);
      if (string.IsNullOrEmpty(root)) return null;
      var folder = System.IO.Path.Combine(root, productName);
      return System.IO.Directory.Exists(folder) ? folder : null;
    }
  }
}
