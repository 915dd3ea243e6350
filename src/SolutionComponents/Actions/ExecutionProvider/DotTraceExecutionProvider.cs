/*
 * Provides the "Profile" execution provider, which launches dotTrace either for a run
 * configuration's process or for a project. Both Execute overloads first ask the launcher whether
 * a session can start and show a message if one is already running. The run-configuration path
 * builds a standalone argument from the process start info. The project path asks the
 * configuration builder manager to detect a configuration. Run then starts the plugin-settings
 * configuration through the configurator or immediately, depending on the shared
 * StartProfilingSwitcher flag that ProfileRunConfiguration sets. The menu name follows the
 * selector's current configuration text.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.dotTrace.VS.Product.Actions.Helpers;
using JetBrains.dotTrace.VS.Product.ShellComponents.ConfigurationBuilder;
using JetBrains.DocumentModel;
using JetBrains.DotTrace.Ide.Core.Common.Icons;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.Platform.RdFramework;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.RunConfig;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.VsIntegration;
using JetBrains.Profiler.Windows.Argument;
using JetBrains.UI.Icons;
using JetBrains.VsIntegration.IDE.RunConfig;
using JetBrains.VsIntegration.ProjectDocuments.Projects.Builder;
using JetBrains.VsIntegration.Shell.EnvDte;
using JetBrains.Lifetimes;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents.Actions.ExecutionProvider
{
	[SolutionComponent]
    [ZoneMarker(typeof(IRdFrameworkZone))]
    public class DotTraceExecutionProvider : ProfilingExecutionProviderBase
	{
		[NotNull] private readonly IConfigurationBuilderManager myConfigurationBuilderManager;
		[NotNull] private readonly StartProfilingSwitcher myStartSwitcher;
		[NotNull] private readonly ProfileConfigurationLauncher myConfigurationLauncher;
		[NotNull] private readonly ISolution mySolution;
		[NotNull] private readonly RunConfigManager myRunMgr;
		[NotNull] private readonly IRunConfigBuilder myConfigBuilder;
		[NotNull] private readonly DotTraceConfigurationSelector myConfigurationSelection;

		public DotTraceExecutionProvider(
			Lifetime lifetime,
			[NotNull] IConfigurationBuilderManager mgr,
			[NotNull] ProjectModelSynchronizer projectModelSynchronizer,
			[NotNull] IThreading threading,
			[NotNull] IShellLocks shellLocks,
			[NotNull] DotTraceConfigurationSelector configurationSelection,
			[NotNull] StartProfilingSwitcher startSwitcher,
			[NotNull] ProfileConfigurationLauncher configurationLauncher,
			[NotNull] ISolution solution,
			[NotNull] RunConfigManager runMgr,
			[NotNull] IRunConfigBuilder configBuilder)
			: base(threading, shellLocks, projectModelSynchronizer)
		{
			// Only these five dependencies are checked for null; runMgr and configBuilder are
			// stored as given.
			myConfigurationBuilderManager = mgr ?? throw new ArgumentNullException("mgr");
			myConfigurationSelection = configurationSelection ?? throw new ArgumentNullException("configurationSelection");
			myStartSwitcher = startSwitcher ?? throw new ArgumentNullException("startSwitcher");
			myConfigurationLauncher = configurationLauncher ?? throw new ArgumentNullException("configurationLauncher");
			mySolution = solution ?? throw new ArgumentNullException("solution");

		    myRunMgr = runMgr;
            myConfigBuilder = configBuilder;
		}

		/// <summary>
		/// The name is built on every read, so it tracks the configuration currently chosen in
		/// DotTraceConfigurationSelector.
		/// </summary>
		public override string Name =>
			"Profile (" + myConfigurationSelection.GetCurrentConfigurationPresentableName() + ")";

		public override string Id => "ProfilePerformance";

		public override string Caption => "Profile performance";

		public override IconId Icon => CommonThemedIcons.DotTraceExecute.Id;

		public override IconId IconWithoutBuild => DotTraceThemedIcons.DotTraceNoBuild.Id;

		public override void Execute(ProcessStartInfo processStartInfo, RunConfigContext context, IRunConfig config)
		{
			if (!myConfigurationLauncher.CanStart())
			{
				SessionLauncherHelpers.ShowProfilingSessionAlreadyStarted();
				return;
			}

			// Only the arguments, working directory and file name are taken from the process start
			// info. The process is profiled on the local host.
			var argument = new StandaloneArgument
			{
				Arguments = processStartInfo.Arguments,
				WorkingDirectory = processStartInfo.WorkingDirectory,
				FileName = processStartInfo.FileName
			};
			Run(new RunConfiguration(argument, new JetBrains.Profiler.Windows.HostParameters.LocalHostParameters(), null));
		}

		public override async void Execute([NotNull] IProject project)
		{
			if (!myConfigurationLauncher.CanStart())
			{
				SessionLauncherHelpers.ShowProfilingSessionAlreadyStarted();
				return;
			}

			// The DTE project may be null. That case matters in the follow-up run below.
			var dteProject = ResolveToDteProject(project);

			var runConfiguration = await myConfigurationBuilderManager.DetectConfiguration(
			mySolution,
			project,
			dteProject);
			switch (runConfiguration.Type)
			{
				case ConfigurationBuilderResultType.Success:
					Run(runConfiguration.RunConfiguration);
					break;
				case ConfigurationBuilderResultType.Cancelled:
					// A cancelled detection still starts the launcher, with a configuration whose
					// argument and environment variables are null.
					Run(null);
					break;
				case ConfigurationBuilderResultType.GeneralError:
					// On a general error the message is shown and nothing is launched.
					JetBrains.Util.MessageBox.ShowError(runConfiguration.ErrorMessage, "Error");
                    break;
				default:
					throw new ArgumentOutOfRangeException();
			}

		    // After a successful detection that yields an EverythingArgument for a project without
		    // a DTE counterpart, the active run configuration is also executed with the ordinary
		    // run provider and without a build.
		    if (runConfiguration.Type == ConfigurationBuilderResultType.Success
		        && runConfiguration.RunConfiguration.Argument is EverythingArgument
		        && dteProject == null)
		        myConfigBuilder.ExecuteRunConfig(myRunMgr.ActiveConfig.Value, new RunConfigContext
		                                                                      {
		                                                                          ExecutionProvider = mySolution.GetComponent<RunExecutionProvider>(),
		                                                                          Solution = mySolution
		                                                                      }, buildBeforeRun: false);
		}

		private void Run([CanBeNull] RunConfiguration runConfiguration)
		{
			// The flag is read at launch time, so it reflects the last value written by
			// ProfileRunConfiguration.Profile.
			if (myStartSwitcher.WithConfigurator)
				myConfigurationLauncher
				        .RunWithConfigurator(ConfigurationSource.PluginSettings, BuildProfileConfiguration(runConfiguration));
			else
				myConfigurationLauncher.RunImmediately(ConfigurationSource.PluginSettings, BuildProfileConfiguration(runConfiguration));
		}

		/// <summary>
		/// A null run configuration produces a configuration with null argument and environment
		/// variables.
		/// </summary>
		[NotNull]
		private static DotTrace.Ide.Core.Common.Interfaces.IdeProfilingConfiguration BuildProfileConfiguration(
			[CanBeNull] RunConfiguration runConfiguration) =>
			DotTrace.Ide.Core.Common.Interfaces.IdeProfilingConfiguration.Create(
				runConfiguration?.Argument, runConfiguration?.EnvVars);
	}
}
