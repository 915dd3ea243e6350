/*
 * Shared helpers for launching profiling. An extension method starts a session and hands any
 * exception to the logger. Two other methods show fixed error texts in an error message box.
 */
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Profiler.InternalLauncher.SnapshotManagement;
using JetBrains.Profiler.Configuration;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.DotTrace.Ide.Core.Common.Helpers.Actions;

namespace JetBrains.dotTrace.VS.Product.Actions.Helpers
{
	public static class SessionLauncherHelpers
	{

		const string UnableToStartProfiling = "Unable to start profiling";

		/// <summary>
		/// Shown by ShowUnsupportedProjectTypeError, and it points the user to the unit test window
		/// as the place to profile tests.
		/// </summary>
		const string UnsupportedProjectTypeText = "Unable to start profiling: This project type is not supported by dotTrace. If you want to profile unit tests, you can do this from the Unit Test Explorer tool window (ReSharper | Unit Tests | Unit Tests).";
		const string ProfilingSessionAlreadyStartedText = "Unable to start profiling: Another profiling session is already in progress.";

		public static void StartSessionAndCatch(this DotTraceSessionLauncher launcher, ProfileConfiguration config)
		{
			// Logger.Catch receives any exception from StartNewSession, so a failed start is
			// logged instead of reaching the caller.
			Logger.Catch(() => launcher.StartNewSession(config));
		}

		public static void ShowProfilingSessionAlreadyStarted()
		{
			MessageBox.ShowError(ProfilingSessionAlreadyStartedText, "");
		}

		public static void ShowUnsupportedProjectTypeError()
		{
			MessageBox.ShowError(UnsupportedProjectTypeText, "");
		}

	}
}
