/*
 * Starts profiling sessions for an IDE run configuration in one of two ways. RunImmediately builds
 * a profile configuration directly, and RunWithConfigurator lets the user edit one in a dialog
 * first. Either way the result goes through the elevation step and then to
 * SessionLauncherHelpers.StartSessionAndCatch with the session launcher. CanStart forwards to the
 * injected availability check.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.dotTrace.VS.Product.Actions.Helpers;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.ProfilingSessions.Sessions;
using JetBrains.Profiler.InternalLauncher.SnapshotManagement;

namespace JetBrains.dotTrace.VS.Product.ShellComponents.ConfigurationBuilder
{
  [ShellComponent]
  public class ProfileConfigurationLauncher
  {
    private readonly IProfileConfigurationManager myConfigurationManager;
    private readonly DotTraceSessionLauncher myLauncher;
    private readonly ICanStartProfiling myCanStartProfiling;
    private readonly IPerformElevation myPerformElevation;

    public ProfileConfigurationLauncher(
      Lifetime lifetime,
      [NotNull] IProfileConfigurationManager configurationManager,
      [NotNull] DotTraceSessionLauncher launcher,
      [NotNull] ICanStartProfiling canStartProfiling,
      [NotNull] IPerformElevation performElevation)
    {
      // Each dependency is checked for null here, so the run methods never meet a missing
      // collaborator.
      this.myConfigurationManager = configurationManager ?? throw new ArgumentNullException(nameof (configurationManager));
      this.myLauncher = launcher ?? throw new ArgumentNullException(nameof (launcher));
      this.myCanStartProfiling = canStartProfiling ?? throw new ArgumentNullException(nameof (canStartProfiling));
      this.myPerformElevation = performElevation ?? throw new ArgumentNullException(nameof (performElevation));
    }

    public void RunImmediately(ConfigurationSource source, [NotNull] IdeProfilingConfiguration runConfiguration)
    {
      // A run configuration without an argument can't be started directly, so the user sees the
      // unsupported-project-type error and no session starts.
      if (!runConfiguration.HasArgument)
      {
        SessionLauncherHelpers.ShowUnsupportedProjectTypeError();
        return;
      }

      // No base configuration is supplied, so the manager builds one from the source and the run
      // configuration alone.
      var profileConfiguration = this.myConfigurationManager.BuildProfileConfiguration(source, (ProfileConfiguration) null, runConfiguration);
      // Elevation is applied before the launch, here and on the dialog path.
      SessionLauncherHelpers.StartSessionAndCatch(this.myLauncher, this.myPerformElevation.IfNecessary(profileConfiguration));
    }

    public void RunWithConfigurator(ConfigurationSource source, [NotNull] IdeProfilingConfiguration runConfiguration)
    {
      // Example: a configuration with an argument gets the title "Profile Startup Project", and
      // one without gets "Profile Application". Unlike RunImmediately, a missing argument does not
      // stop this path.
      var title = runConfiguration.HasArgument ? "Profile Startup Project" : "Profile Application";
      var profileConfiguration = this.myConfigurationManager.EditProfileConfiguration(source, runConfiguration, title);
      // A null result from the editor ends the call without starting a session.
      if (profileConfiguration != null)
        SessionLauncherHelpers.StartSessionAndCatch(this.myLauncher, this.myPerformElevation.IfNecessary(profileConfiguration));
    }

    public bool CanStart()
    {
      return this.myCanStartProfiling.CanStart();
    }
  }
}
