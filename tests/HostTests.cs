/*
 * Checks the host's start-up, menus, panes and packaging step through the text the program prints.
 * Each test runs it with command words such as menus, action or package, then checks the exit code
 * and the output lines. Menu cuts one menu's entries out of that text by indentation, so a test
 * can compare them in order however deep the menu sits.
 */
using System;
using System.Linq;
using JetBrains.dotTrace.VS;
using Xunit;

/// <summary>Jobs 16, 25, 28 and 30: the start, the zones, the panes, the menus, the packaging step.</summary>
public class HostTests
{
  [Fact]
  public void NotInstalledLoadsNothing()
  {
    // Set before the run so that Program.Main sees the product as absent; the test then expects
    // exit code 1 and no profile menu group in the output.
    Start.Installed(false);
    var (code, output) = Start.Capture("", () => Program.Main(new[] { "menus" }));
    Assert.Equal(1, code);
    Assert.Contains("not installed", output);
    Assert.DoesNotContain("VsMainMenuProfileActionGroup", output);
  }

  /// <summary>The lines of the menu under the header, without their indent.</summary>
  private static string[] Menu(string output, string header)
  {
    // Dropping carriage returns first makes the split and the indent counts the same whether the
    // output used CRLF or LF line ends.
    var lines = output.Replace("\r", "").Split('\n');
    // Takes the first line whose trimmed text starts with the header; if none matches, FindIndex
    // gives -1 and the next line throws, which fails the test.
    var at = Array.FindIndex(lines, l => l.TrimStart().StartsWith(header));
    var indent = lines[at].Length - lines[at].TrimStart().Length;
    var menu = new System.Collections.Generic.List<string>();
    // Collects every following line indented deeper than the header and stops at the first line at
    // the same or a shallower indent. For example, with the header at 2 spaces, children at 4 and
    // grandchildren at 6, both levels are kept (trimmed, so nesting is lost), and the next 2-space
    // sibling ends the menu.
    for (var i = at + 1; i < lines.Length && lines[i].Length - lines[i].TrimStart().Length > indent; i++)
      menu.Add(lines[i].Trim());
    return menu.ToArray();
  }

  [Fact]
  public void MenusFollowConstructorsAndInserts()
  {
    var (_, output) = Start.Run("", "menus");
    Assert.Equal(new[]
    {
      "+ VsMainMenuProfileActionGroup",
      "- DotTraceShowSnapshotListFromProfiler \"Show dotTrace &Performance Profiler\" icon=DotTraceWindowsIcon",
      "----",
      "- DotTraceProfileStartupProject \"Run &Startup Configuration Performance Profiling...\"",
      "- DotTraceProfileApplication \"Run &Application Performance Profiling...\" icon=DotTraceExecute",
      "- DotTraceOpenTimelineSnapshot \"Open Snapshot...\" icon=OpenExtraSnapshot"
    }, Menu(output, "+ MainMenuIntegratedToolsProfileGroup"));
    // Only positions 0, 1, 5, 6 and 7 of the toolbar are pinned; entries 2 to 4 may be anything.
    var toolbar = Menu(output, "+ SnapshotBrowserActionBarGroup");
    Assert.Equal("+ ProfilingConfigurationKeysGroup \"Timeline\" icon=DotTraceExecute", toolbar[0]);
    Assert.Equal("+ ProfileConfigurationItems", toolbar[1]);
    Assert.Equal("- SelectLineByLineProfilingConfigurationKey \"Line-by-line\"", toolbar[5]);
    Assert.StartsWith("- DotTraceVSFilterBySolution", toolbar[6]);
    Assert.StartsWith("- DotTraceOpenTimelineSnapshot", toolbar[7]);
    var build = Menu(output, "+ SolutionBuilderOtherToolsActions");
    Assert.Equal(new[] { "+ SolutionBuilderRestoreNugetActions \"Restore packages\"", "+ ProfileInBuildAndRunGroup", "----",
      "+ ProfilingConfigurationKeysGroupForBuildAndRun icon=DotTraceExecute" }, build.Take(4));
    Assert.Equal(new[] { "- DotInstantShowSnapshotList \"Performance Profiler\" icon=DotTraceWindowsIcon" }, Menu(output, "+ WindowsMenu"));
    // The Open in Visual Studio entry must be listed yet marked unavailable in this run.
    Assert.Equal(new[] { "- DotInstantOpenInVS \"Open in Visual Studio\" [unavailable]", "+ CommonSnapshotListContextMenu" },
      Menu(output, "+ SessionListContextMenu"));
    // Without --internal, neither the internal group nor the reprocess entry may appear anywhere
    // in the output.
    Assert.DoesNotContain("VsInternalActionGroup", output);
    Assert.DoesNotContain("DotTraceReprocessTimelineSnapshot", output);
  }

  [Fact]
  public void InternalMenuOnlyInInternalMode()
  {
    var (_, output) = Start.Run("", "--internal", "menus");
    Assert.Equal(new[] { "- ShowInternalThemedIconsWindowActionHandler \"Show Themed &Icons\"", "- DumpShortcutsActionHandler \"Dump &Shortcuts\"" },
      Menu(output, "+ VsInternalActionGroup \"&Internal\""));
    // In internal mode, the reprocess action is appended as the last entry of the profile group.
    Assert.StartsWith("- DotTraceReprocessTimelineSnapshot", Menu(output, "+ VsMainMenuProfileActionGroup").Last());
  }

  [Theory]
  [InlineData("DotTraceShowSnapshotListFromProfiler")]
  [InlineData("DotInstantShowSnapshotList")]
  public void ShowPaneShowsProfilerPane(string action)
  {
    var (code, output) = Start.Run("", "action", action);
    Assert.Equal(0, code);
    Assert.Contains("[pane shown] Performance Profiler", output);
  }

  [Fact]
  public void PackagingStepYieldsComponentOnlyWhenSourcesHoldIt()
  {
    // The source path is given with backslashes, while the printed component name uses forward
    // slashes; a path without the VisualStudio component must print no package line at all.
    var (_, with) = Start.Run("", "package", @"dotTrace\Ide\VisualStudio");
    Assert.Contains("[package] dotTrace/Ide/VisualStudio complements dotTrace for VS2017, VS2019, VS2022", with);
    var (_, without) = Start.Run("", "package", @"dotTrace\Ide\Other");
    Assert.DoesNotContain("[package]", without);
  }
}
