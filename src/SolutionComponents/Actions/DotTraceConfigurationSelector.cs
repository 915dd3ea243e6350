/*
 * Keeps the selected profiling configuration key and the stored plugin profile configuration in
 * step, in both directions. When ActiveType changes, it caches the key's display text and rewrites
 * the stored configuration through UpdateFunc. When the user edits the plugin-settings
 * configuration, the handler maps the new Info back to a key and selects it. UpdateFunc compares
 * keys first, so selecting a key that already matches leaves the configuration unchanged.
 * GetCurrentConfigurationPresentableName serves the cached text to the execution provider's menu
 * name.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTrace.VS.Product.ShellComponents.Configuration;
using JetBrains.dotTrace.VS.Zones;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.dotTraceInstant.ViewModel.Interface;
using JetBrains.ProjectModel;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Lifetimes;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents.Actions
{
	[SolutionComponent]
	public class DotTraceConfigurationSelector
	{
		[NotNull] private readonly IProfilingConfigurationKeySelector myConfigurationSelection;

		private string myCurrentConfigurationPresentableName;

		public DotTraceConfigurationSelector(
			[NotNull] Lifetime lifetime,
			[NotNull] IProfilingConfigurationKeySelector configurationSelection,
			[NotNull] VSProfileConfigurationManager configurationManager)
		{
			myConfigurationSelection = configurationSelection;
			if (configurationSelection == null)
				throw new ArgumentNullException("configurationSelection");
			if (configurationManager == null)
				throw new ArgumentNullException("configurationManager");

			configurationSelection.ActiveType.Subscribe(
				lifetime,
				activeType =>
				{
					// The cached text is what GetCurrentConfigurationPresentableName returns. It
					// changes only when ActiveType emits a value.
					myCurrentConfigurationPresentableName =
						activeType.GetText();

					configurationManager
						.UpdateStoredConfiguration(
							ConfigurationSource.PluginSettings,
							config =>
								UpdateFunc(config, activeType));
				});

			// The bracket attaches the handler now and detaches it when the lifetime ends, so the
			// manager does not call into this component afterwards.
			lifetime.AddBracket(
				() => { configurationManager.ConfigurationChangedByUser += ConfigurationBuilderOnConfigurationChangedByUser; },
				() => { configurationManager.ConfigurationChangedByUser -= ConfigurationBuilderOnConfigurationChangedByUser; }
			);
		}

		private void ConfigurationBuilderOnConfigurationChangedByUser(
			[CanBeNull] object sender,
			[NotNull] JetBrains.DataFlow.EventArgs<JetBrains.Util.Pair<ConfigurationSource, ProfileConfiguration>> eventArgs)
		{
			// Only changes to the plugin-settings source are mirrored into the selection. Changes
			// from other sources are ignored.
			if (eventArgs.Value.First != ConfigurationSource.PluginSettings)
				return;
			var key = GetConfigKeyFromConfig(eventArgs.Value.Second);
			// A null key means the configuration's Info is neither performance nor timeline, so
			// there is no key to select.
			if (key == null)
				return;
			myConfigurationSelection.SetActiveKey(key.Value);
		}

		/// <returns>true if config was changed, false otherwise</returns>
		private static bool UpdateFunc(ProfileConfiguration config, ProfilingConfigurationKey activeType)
		{
			// For example, if the stored MeasureType is Sampling and Sampling is selected, the
			// keys are equal and the method returns false without touching config.
			var profilingConfigurationKey = GetConfigKeyFromConfig(config);
			if (profilingConfigurationKey == activeType)
				return false;
			switch (activeType)
			{
				case ProfilingConfigurationKey.Timeline:
					SetTimelineConfiguration(config);
					break;
				case ProfilingConfigurationKey.WallTime:
				case ProfilingConfigurationKey.Sampling:
				case ProfilingConfigurationKey.Tracing:
				case ProfilingConfigurationKey.LineByLine:
				case ProfilingConfigurationKey.TracingAPI:
					SetPerformanceConfiguration(config, activeType);
					break;
				default:
					// Keys not listed above throw, so any new key needs a case here.
					throw new ArgumentOutOfRangeException();
			}

			return true;
		}

		private static void SetPerformanceConfiguration(ProfileConfiguration config, ProfilingConfigurationKey activeType)
		{
			// Switching from timeline to a performance type creates a new PerformanceInfo. It
			// copies StartImmediately from the old TimelineInfo and defaults to true for any other
			// Info, including null.
			var settings = config.Info as PerformanceInfo;
			if (settings == null)
			{
				var startImmediately = true;
				var timelineInfo = config.Info as TimelineInfo;
				if (timelineInfo != null) startImmediately = timelineInfo.StartImmediately;
				settings = config.Info = new PerformanceInfo {StartImmediately = startImmediately};
			}

			switch (activeType)
			{
				case ProfilingConfigurationKey.WallTime:
					settings.MeasureType = MeasureType.Time;
					break;
				case ProfilingConfigurationKey.Sampling:
					settings.MeasureType = MeasureType.Sampling;
					break;
				case ProfilingConfigurationKey.Tracing:
				// TracingAPI and Tracing both store MeasureType.Tracing. Reading such a
				// configuration back through GetConfigKeyFromConfig therefore yields Tracing.
				case ProfilingConfigurationKey.TracingAPI:
					settings.MeasureType = MeasureType.Tracing;
					break;
				case ProfilingConfigurationKey.LineByLine:
					settings.MeasureType = MeasureType.LineByLine;
					break;
				default:
					throw new ArgumentOutOfRangeException("activeType", activeType, null);
			}
		}

		private static void SetTimelineConfiguration(ProfileConfiguration config)
		{
			// An existing TimelineInfo is kept as is, so its settings survive reselecting
			// Timeline.
			if (config.Info is TimelineInfo)
			{
				return;
			}

			var startImmediately = true;
			var settings = config.Info as PerformanceInfo;
			if (settings != null)
				startImmediately = settings.StartImmediately;
			// Replacing Info drops performance-only settings such as MeasureType. Only
			// StartImmediately is carried across.
			config.Info = new TimelineInfo {StartImmediately = startImmediately};
		}

		[CanBeNull]
		private static ProfilingConfigurationKey? GetConfigKeyFromConfig([NotNull] ProfileConfiguration config)
		{
			var configInfo = config.Info as PerformanceInfo;
			if (configInfo != null)
			{
				switch (configInfo.MeasureType)
				{
					case MeasureType.Time:
						return ProfilingConfigurationKey.WallTime;
					case MeasureType.Sampling:
						return ProfilingConfigurationKey.Sampling;
					case MeasureType.Tracing:
						return ProfilingConfigurationKey.Tracing;
					case MeasureType.LineByLine:
						return ProfilingConfigurationKey.LineByLine;
					default:
						// A MeasureType without a matching key throws instead of returning null.
						throw new ArgumentOutOfRangeException();
				}
			}

			var timelineInfo = config.Info as TimelineInfo;
			if (timelineInfo != null)
				return ProfilingConfigurationKey.Timeline;
			// Null is also returned when Info is null.
			return null;
		}

		[NotNull]
		public string GetCurrentConfigurationPresentableName() => myCurrentConfigurationPresentableName;
	}
}
