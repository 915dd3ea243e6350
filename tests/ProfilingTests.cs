/*
 * Checks the profiling entry points: the Profile Application dialog, the startup configuration
 * with its build step, the four profiling modes, profiling a project from the run menu, and the
 * rule that only one session may run at a time. Most tests pass a script of answers as the first
 * argument to Start.Run, one line per prompt, followed by options and action words. Two tests open
 * a live host instead, so several actions share one state and the stored configuration can be read
 * back between them.
 */
using System.Linq;
using JetBrains.dotTrace.VS.Product.ShellComponents.Configuration;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.Profiler.Windows.Info;
using StandIn;
using Xunit;

/// <summary>Jobs 1 to 6: profiling an application, the startup configuration, the modes, a project.</summary>
public class ProfilingTests
{
  [Fact]
  public void ProfileApplicationStartsWhatTheDialogGets()
  {
    // The answers fill, in order, the dialog's program, arguments, working directory and mode, as
    // the printed profiler line shows.
    var (_, output) = Start.Run("/bin/echo\nhello\n/tmp\nsampling\n", "action", "DotTraceProfileApplication");
    Assert.Contains("[dialog] Profile Application", output);
    Assert.Contains("[ask] Program []:", output);
    // Carriage returns are removed so the two-line expectation matches on any platform.
    Assert.Contains("[elevation] not needed\n[profiler] Sampling profiling of: /bin/echo hello (in /tmp)", output.Replace("\r", ""));
  }

  [Fact]
  public void CancelledDialogStartsNothing()
  {
    // Answering cancel at the first prompt must end the action before any profiler start.
    var (_, output) = Start.Run("cancel\n", "action", "DotTraceProfileApplication");
    Assert.DoesNotContain("[profiler]", output);
  }

  [Fact]
  public void RunningSessionBlocksAnother()
  {
    // The first run of /bin/sleep with argument 3 is still going when the second action arrives,
    // so exactly one profiler line may appear and the second start must be refused.
    var (_, output) = Start.Run("/bin/sleep\n3\n\n\n", "action", "DotTraceProfileApplication", "action", "DotTraceProfileApplication");
    Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, @"\[profiler\]"));
    Assert.Contains("Another profiling session is already in progress", output);
    // Empty answers accept the dialog's defaults; the mode selection that follows would start a
    // profile of its own, but the startup run still occupies the session.
    var (_, startup) = Start.Run("\n\n\n\n", "--program", "/bin/sleep", "--args", "3", "action", "DotTraceProfileStartupProject",
      "action", "SelectSamplingProfilingConfigurationKey");
    Assert.Single(System.Text.RegularExpressions.Regex.Matches(startup, @"\[profiler\]"));
    Assert.Contains("Another profiling session is already in progress", startup);
    // Answering a starts profiling of every later process; the following Profile Application
    // action must be refused before its dialog opens.
    var (_, everything) = Start.Run("a\n", "--program", "/bin/echo", "--project", "/bin/echo", "provider", "ProfilePerformance",
      "action", "DotTraceProfileApplication");
    Assert.Contains("Another profiling session is already in progress", everything);
    Assert.DoesNotContain("[dialog]", everything);
  }

  [Fact]
  public void StartupConfigurationBuildsThenProfilesThroughDialog()
  {
    // Four empty answers keep the defaults shown in brackets, which come from --program and
    // --args.
    var (_, output) = Start.Run("\n\n\n\n", "--program", "/bin/echo", "--args", "hi", "action", "DotTraceProfileStartupProject");
    Assert.Contains("[build] building the solution before the run", output);
    Assert.Contains("[dialog] Profile Startup Project", output);
    Assert.Contains("[ask] Program [/bin/echo]:", output);
    Assert.Contains("[profiler] Timeline profiling of: /bin/echo hi", output);
    // With --skip-build, the build step reports that it was skipped instead of building.
    var (_, skipped) = Start.Run("\n\n\n\n", "--skip-build", "--program", "/bin/echo", "action", "DotTraceProfileStartupProject");
    Assert.Contains("[build] skipped", skipped);
  }

  [Fact]
  public void StartupConfigurationWithoutOrFailingConfiguration()
  {
    // Without a run configuration the action does nothing visible: no build and no dialog.
    var (_, none) = Start.Run("", "action", "DotTraceProfileStartupProject");
    Assert.DoesNotContain("[build]", none);
    Assert.DoesNotContain("[dialog]", none);
    // A missing working directory must surface as an error box naming that directory.
    var (_, failing) = Start.Run("", "--program", "/bin/echo", "--workdir", "/nonexistent", "action", "DotTraceProfileStartupProject");
    Assert.Contains("[Error box] Failed to execute run configuration: Working directory '/nonexistent' does not exist", failing);
  }

  [Theory]
  [InlineData("Timeline", "Timeline profiling")]
  [InlineData("Sampling", "Sampling profiling")]
  [InlineData("Tracing", "Tracing profiling")]
  [InlineData("LineByLine", "LineByLine profiling")]
  public void ModeBecomesActiveAndProfilesWithoutDialog(string mode, string profiling)
  {
    // Selecting a mode starts profiling at once, without a dialog, and the menus printed
    // afterwards must mark that mode as active.
    var (_, output) = Start.Run("", "--program", "/bin/echo", "action", "Select" + mode + "ProfilingConfigurationKey", "menus");
    Assert.DoesNotContain("[dialog]", output);
    Assert.Contains("[profiler] " + profiling + " of: /bin/echo", output);
    Assert.Matches("Select" + mode + "ProfilingConfigurationKey \"[^\"]+ \\(active\\)\"", output);
    // Pins the total count of active marks in the whole output at two.
    Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(output, @"\(active\)").Count);
  }

  /// <summary>
  /// Reads the configuration kept in the plugin settings by building it from an empty IDE
  /// configuration with no further argument, and returns only its profiling info.
  /// </summary>
  private static ProfilingInfo Stored(Host host) =>
    host.Shell.GetComponent<VSProfileConfigurationManager>()
      .BuildProfileConfiguration(ConfigurationSource.PluginSettings, null, IdeProfilingConfiguration.CreateEmpty()).Info;

  [Fact]
  public void StoredConfigurationFollowsModeKeepingStartImmediately()
  {
    // A live host keeps the stored configuration across the actions below, unlike Start.Run, which
    // starts afresh on each call.
    var host = Start.Open(new HostOptions { Program = "/bin/true" });
    Assert.IsType<TimelineInfo>(Stored(host));
    // The later asserts expect this flag to survive every mode switch, so each switch must carry
    // it over into the new info.
    Stored(host).StartImmediately = false;
    foreach (var (action, measure) in new[] { ("SelectTracingProfilingConfigurationKey", MeasureType.Tracing),
               ("SelectLineByLineProfilingConfigurationKey", MeasureType.LineByLine), ("SelectSamplingProfilingConfigurationKey", MeasureType.Sampling) })
    {
      // Tracing, line-by-line and sampling all give PerformanceInfo with the matching measure
      // type, while timeline gives TimelineInfo.
      Start.Capture("", () => host.RunAction(action));
      var info = Assert.IsType<PerformanceInfo>(Stored(host));
      Assert.Equal(measure, info.MeasureType);
      Assert.False(info.StartImmediately);
      // Selecting a mode starts a run of /bin/true; the pause lets it end, since a session still
      // running would block the start made by the next selection.
      System.Threading.Thread.Sleep(200);
    }
    Start.Capture("", () => host.RunAction("SelectTimelineProfilingConfigurationKey"));
    Assert.False(Assert.IsType<TimelineInfo>(Stored(host)).StartImmediately);
  }

  [Fact]
  public void CurrentModeAndToolbarGroups()
  {
    // With no mode chosen, profiling the current configuration uses Timeline.
    var (_, output) = Start.Run("", "--program", "/bin/echo", "action", "ProfileCurrentConfiguration");
    Assert.Contains("[profiler] Timeline profiling of: /bin/echo", output);
    var (_, group) = Start.Run("", "--program", "/bin/echo", "action", "ProfilingConfigurationKeysGroupForBuildAndRun");
    Assert.Contains("[profiler] Timeline profiling of: /bin/echo", group);
    // An empty program makes the group's action show the unsupported project error, and no
    // profiler starts.
    var (_, noProgram) = Start.Run("", "--program", "", "action", "ProfilingConfigurationKeysGroup");
    Assert.Contains("[Error box] : Unable to start profiling: This project type is not supported", noProgram);
    Assert.DoesNotContain("[profiler]", noProgram);
    // With --skip-build, both toolbar groups switch their icon to DotTraceNoBuild, where HostTests
    // expects DotTraceExecute without the option.
    var (_, menus) = Start.Run("", "--skip-build", "--program", "/bin/true", "menus");
    Assert.Contains("+ ProfilingConfigurationKeysGroup \"Timeline\" icon=DotTraceNoBuild", menus);
    Assert.Contains("+ ProfilingConfigurationKeysGroupForBuildAndRun icon=DotTraceNoBuild", menus);
  }

  /// <summary>
  /// The answer to the project prompt picks the case: y profiles the project's output in its
  /// folder, n refuses, and a profiles every later process and then starts the run configuration,
  /// or reports that nothing can start when there is none.
  /// </summary>
  [Theory]
  [InlineData("y\n", "[profiler] Timeline profiling of: /bin/echo  (in /bin)")]
  [InlineData("n\n", "[Error box] : Unable to start profiling: This project type is not supported")]
  [InlineData("a\n", "[profiler] Timeline profiling of every process started from now on\n[build] skipped\n[run] /bin/echo from run config")]
  [InlineData("a\n", "[run] no run configuration: nothing to start", false)]
  public void ProjectFromRunMenu(string answer, string expected, bool runConfig = true)
  {
    var runConfigArgs = runConfig ? new[] { "--program", "/bin/echo", "--args", "from run config" } : new string[0];
    // The run-configuration options, if any, go before the project and the provider command.
    var (code, output) = Start.Run(answer, runConfigArgs.Concat(new[] { "--project", "/bin/echo", "provider", "ProfilePerformance" }).ToArray());
    Assert.Equal(0, code);
    Assert.Contains("[run menu] Profile (Timeline)", output);
    Assert.Contains(expected, output.Replace("\r", ""));
  }

  [Fact]
  public void ProjectWithoutOutputIsAnError()
  {
    // The project name in the error is the output file name without its folder or extension, here
    // app.
    var (_, output) = Start.Run("y\n", "--project", "/nonexistent/app.exe", "provider", "ProfilePerformance");
    Assert.Contains("[Error box] Error: The output of project 'app' is missing: /nonexistent/app.exe", output);
    Assert.DoesNotContain("[profiler]", output);
  }

  [Fact]
  public void ProjectAfterStartupCallUsesDialog()
  {
    // Four empty answers complete the startup dialog, y answers the project prompt, and the
    // remaining lines serve the dialog the project run is expected to open.
    var (_, output) = Start.Run("\n\n\n\ny\n\n\n\n\n", "--project", "/bin/echo", "--workdir", "/nonexistent", "--program", "/bin/echo",
      "action", "DotTraceProfileStartupProject", "provider", "ProfilePerformance");
    Assert.Contains("[dialog] Profile Startup Project\n[ask] Program [/bin/echo]", output.Replace("\r", ""));
  }

  [Fact]
  public void UserEditOfPluginSettingsSelectsMode()
  {
    // The fourth answer changes the mode inside the startup dialog; because that edits the plugin
    // settings, Tracing becomes the active mode.
    var (_, output) = Start.Run("\n\n\ntracing\n", "--program", "/bin/true", "action", "DotTraceProfileStartupProject", "menus");
    Assert.Contains("SelectTracingProfilingConfigurationKey \"Tracing (active)\"", output);
    // An edit made in the Profile Application dialog is used for that run only: it profiles with
    // Tracing, while Timeline stays the active mode.
    var (_, temporary) = Start.Run("/bin/true\n\n\ntracing\n", "action", "DotTraceProfileApplication", "menus");
    Assert.Contains("[profiler] Tracing profiling", temporary);
    Assert.Contains("SelectTimelineProfilingConfigurationKey \"Timeline (active)\"", temporary);
  }
}
