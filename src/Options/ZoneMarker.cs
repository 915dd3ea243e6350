/*
 * Registers options specific to Visual Studio: a general-options shell component and the Profiles
 * page under the dotTrace options section. The zone marker gates both on WPF UI, text controls,
 * project model, dotTrace integration, local side, system modules, Rider model and PSI features
 * zones.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.UI.Options;
using JetBrains.Common.SubsystemsManagement.Resources;
using JetBrains.Common.SystemModulesOptionsManager;
using JetBrains.Common.Util.Shell.Remoting.Zones;
using JetBrains.DotTrace.DataStructures.Zones;
using JetBrains.DotTrace.Ide.Core.Common.Options;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ReSharper.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.TextControl;

namespace JetBrains.dotTrace.VS.Product.Options
{
  /// <summary>
  /// As a shell component, it is created once per shell with the product configurations injected.
  /// </summary>
  [ShellComponent]
  internal class DotTraceVsSpecificGeneralOptions : DotTraceIdeSpecificGeneralOptions
  {
    private readonly ProductConfigurations myConf;

    public DotTraceVsSpecificGeneralOptions(ProductConfigurations conf)
    {
      this.myConf = conf;
    }
  }

  /// <summary>
  /// The page has id "Profiles" and title "Subsystems", and it sits under the "dotTrace" parent
  /// page. Sequence 5.0 orders it among its siblings, and HelpKeyword links it to its help topic.
  /// </summary>
  [OptionsPage("Profiles", "Subsystems", typeof (SubsystemsManagementCoreThemedIcons.SubsystemSettings), Sequence = 5.0, ParentId = "dotTrace", HelpKeyword = "Reference_Options_dotTrace_Profiles")]
  public class ProfilesEditorOptionsPageVs : JetBrains.Common.SubsystemsManagement.Settings.ProfilesEditorOptionsPageBase
  {
    /// <summary>
    /// Passes the lifetime, the settings context and the setting manager factory to the base,
    /// casting the factory to the interface the base constructor takes. The body adds nothing.
    /// </summary>
    public ProfilesEditorOptionsPageVs(
      [NotNull] Lifetime lifetime,
      [NotNull] JetBrains.Common.SubsystemsManagement.ShellComponents.SubsystemSettingManagerFactory profileSettingManager,
      [NotNull] JetBrains.Common.UI.Shell.ITopLevelControlFactory topLevelControlFactory,
      [NotNull] OptionsSettingsSmartContext optionsSettingsSmartContext)
      : base(lifetime, (JetBrains.Common.SubsystemsManagement.Settings.ISubsystemSettingManagerFactory) profileSettingManager, optionsSettingsSmartContext)
    {
    }
  }

  [ZoneMarker]
  public class ZoneMarker : IRequire<IDotTraceVsIntegrationZone>, IRequire<ILocalSideZone>, IRequire<IDotTraceZone>, IRequire<IWpfUIEnvZone>, IRequire<IProjectModelZone>, IRequire<ITextControlsZone>, IRequire<IDotCommonSystemModulesZone>, IRequire<IRiderModelZone>, IRequire<PsiFeaturesImplZone>
  {
  }
}
