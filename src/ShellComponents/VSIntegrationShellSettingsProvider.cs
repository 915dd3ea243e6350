/*
 * Exposes four application-wide boolean view options from VsIntegrationViewOptions as live data
 * controllers. The constructor binds the settings store once for the component lifetime. Each
 * controller then reads and writes its own setting through that binding until the lifetime ends.
 */
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Components;
using JetBrains.dotTrace.VS.Product.Settings;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotTraceInstant.Model.Interface;
using JetBrains.Lifetimes;

namespace JetBrains.dotTrace.VS.Product.ShellComponents
{
	[ShellComponent]
	public class VSIntegrationShellSettingsProvider : IVSIntegrationShellSettingsProvider
	{
		public VSIntegrationShellSettingsProvider(Lifetime lifetime, IUIApplication environment)
		{
			// Binding at ApplicationWide scope means these values are shared across solutions
			// rather than stored per solution.
			var store = environment.Settings.BindToContextLive(lifetime, ContextRange.ApplicationWide);
			OpenTimelineSnapshotInVSByDefault = store.GetValueController(lifetime, (VsIntegrationViewOptions s) => s.OpenTimelineSnapshotInVSByDefault);
			OpenPerformanceSnapshotsInVSByDefault = store.GetValueController(lifetime, (VsIntegrationViewOptions s) => s.OpenPerformanceSnapshotsInVSByDefault);
			ShowCharts = store.GetValueController(lifetime, (VsIntegrationViewOptions s) => s.ShowCharts);
			// ShowTopMethods is backed by the ShowPlainList setting, so the property name and the
			// stored key differ.
			ShowTopMethods = store.GetValueController(lifetime, (VsIntegrationViewOptions s) => s.ShowPlainList);
		}

		public IDataController<bool> OpenTimelineSnapshotInVSByDefault { get; }
		public IDataController<bool> OpenPerformanceSnapshotsInVSByDefault { get; }
		public IDataController<bool> ShowTopMethods { get; }
		public IDataController<bool> ShowCharts { get; }
		}
}
