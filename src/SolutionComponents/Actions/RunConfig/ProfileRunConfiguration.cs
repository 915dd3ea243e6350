/*
 * Runs the solution's active run configuration under dotTrace. It first records on the shared
 * StartProfilingSwitcher whether the configurator should be shown. It then executes the
 * configuration with DotTraceExecutionProvider as the execution provider, which reads that flag
 * when it launches.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Platform.RdFramework;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.RunConfig;
using JetBrains.dotTrace.VS.Product.SolutionComponents.Actions.ExecutionProvider;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents.Actions.RunConfig
{
	[SolutionComponent]
	[ZoneMarker(typeof(IRdFrameworkZone))]
    public class ProfileRunConfiguration
	{
		[NotNull] private readonly ISolution mySolution;
		[NotNull] private readonly IRunConfigManager myRunConfigManager;
		[NotNull] private readonly IRunConfigBuilder myRunConfigBuilder;
		[NotNull] private readonly DotTraceExecutionProvider myDotTraceExecutionProvider;
	    [NotNull] private readonly StartProfilingSwitcher myStartProfileSwitcher;

	    public ProfileRunConfiguration(
            [NotNull] ISolution solution,
            [NotNull] IRunConfigManager runConfigManager,
            [NotNull] IRunConfigBuilder runConfigBuilder,
            [NotNull] DotTraceExecutionProvider dotTraceExecutionProvider,
            [NotNull] StartProfilingSwitcher startProfileSwitcher)
		{
			mySolution = solution;
			myRunConfigManager = runConfigManager;
			myRunConfigBuilder = runConfigBuilder;
			myDotTraceExecutionProvider = dotTraceExecutionProvider;
		    myStartProfileSwitcher = startProfileSwitcher;
		}

		public void Profile(bool withConfigurator)
		{
		    // The flag is stored before the null check, so it changes even when there is no active
		    // configuration to run.
		    myStartProfileSwitcher.WithConfigurator = withConfigurator;
			var config = myRunConfigManager.ActiveConfig.Value;
			if (config == null)
				return;

			var context = new RunConfigContext
			              {
				              Solution = mySolution,
				              ExecutionProvider = myDotTraceExecutionProvider
			              };

			try
			{
				// The build runs first unless SkipBuildByPrimary is set. The provider's Execute
				// then receives the built process start info.
				myRunConfigBuilder.ExecuteRunConfig(config, context, !myRunConfigManager.SkipBuildByPrimary.Value);
			}
			catch (Exception e)
			{
				// Failures are logged and shown to the user rather than propagated to the caller.
				Logger.LogExceptionSilently(e);
				MessageBox.ShowError(e.Message, "Failed to execute run configuration");
			}
		}
	}
}
