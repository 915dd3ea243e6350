/*
 * Base for actions that start a profiling run. On execution it refuses to start while a profiling
 * session already exists and shows an error. Otherwise it asks the run-configuration component to
 * profile, passing a flag that each subclass supplies.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.DataStructures;
using JetBrains.DotTrace.Ide.Core.Common.Helpers.Actions;
using JetBrains.DotTrace.DataStructures.Snapshot;
using JetBrains.dotTrace.VS.Product.SolutionComponents.Actions.RunConfig;
using JetBrains.Profiler.ProfilingSessions.Sessions;
using JetBrains.Lifetimes;

namespace JetBrains.dotTrace.VS.Product.Actions.Helpers
{
	public abstract class ProfileConfigurationBase : InterceptableDotTraceAction
	{
		/// <summary>
		/// Each subclass supplies this value, and PerformExecute passes it unchanged to
		/// ProfileRunConfiguration.Profile.
		/// </summary>
		protected abstract bool ExecuteWithConfigurator
		{
			get;
		}
	
		protected override void PerformExecute(IDataContext context, DelegateExecute nextExecute)
		{
			// The temporary lifetime bounds the sink made from HasProfilingSession, so the sink
			// ends when this block exits.
			using (var lifetimeDefinition = new LifetimeDefinition())
			{
				var collection = context.GetDotTraceComponent<ISessionsCollection>();
				// The value is read once, when the action runs, rather than watched.
				var hasProfilingSession = collection.HasProfilingSession.ToSink(lifetimeDefinition.Lifetime).Value;
				if (hasProfilingSession)
				{
					SessionLauncherHelpers.ShowProfilingSessionAlreadyStarted();
				}
				else
				{
					var profileRunConfiguration = context.GetDotTraceComponent<ProfileRunConfiguration>();
					profileRunConfiguration.Profile(this.ExecuteWithConfigurator);
				}
			}
		}
	}
}
