/*
 * Exercises the profiler plug-in's snapshot actions in two ways: some tests open a `Host` and run
 * action ids on it, and others pass command-line arguments to the start program through
 * `Start.Run`. Both capture the console and assert on the tagged lines the host prints, such as
 * `[viewer] opened` or `[reveal]`. A WinForms timer answers file dialogs while an action blocks.
 * Snapshot files and the temporary-snapshots environment variable live under the shared
 * `Start.Work` folder, so tests can see what earlier tests left there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JetBrains.Application.License2.Evaluation;
using JetBrains.Common.Util.Snapshot.Recent;
using JetBrains.DotTrace.Ide.Core.Common.Helpers.Actions;
using JetBrains.dotTrace.VS.Zones;
using StandIn;
using Xunit;

/// <summary>Jobs 7 to 15 and 21: snapshots opened, saved, closed, revealed; the list's filter; licence uses.</summary>
public class SnapshotTests
{
  /// <summary>
  /// Flattens a control tree depth-first with each parent before its children; for a form holding a
  /// panel that holds a button, it yields form, panel, button.
  /// </summary>
  private static IEnumerable<Control> All(Control control) => new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(All));

  /// <summary>Runs the action while the test answers its file dialog: picks the file, or cancels when null.</summary>
  private static (string Output, List<string> Filters) WithFileDialog(Host host, string actionId, string file)
  {
    // The dialog title goes in first and the filter names after it, in combo order, which is the
    // exact sequence the open test compares against.
    var seen = new List<string>();
    // This is a WinForms timer, so Tick runs on the UI message loop, which the modal dialog keeps
    // pumping while `RunAction` blocks; it checks for the dialog every 300 ms.
    var timer = new Timer { Interval = 300 };
    timer.Tick += (s, e) =>
    {
      var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible);
      // No visible form yet, so the handler waits for the next tick.
      if (form == null) return;
      // Stopping before acting makes the handler answer only one dialog, even if the action shows
      // further forms.
      timer.Stop();
      seen.Add(form.Text);
      // The exact-type check leaves out any ComboBox subclasses, and tree order decides which box
      // is the filter list and which is the file name.
      var boxes = All(form).OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).ToList();
      var filters = boxes.First(b => b.Items.Count > 0);
      seen.AddRange(filters.Items.Cast<object>().Select(i => i.ToString()));
      // The file-name box is the first plain combo that is not the filter list; on cancel nothing
      // is typed.
      if (file != null) boxes.First(b => b != filters).Text = file;
      // Clicks the button whose text is Open, or Cancel when no file was given; First throws if no
      // such button exists.
      All(form).OfType<Button>().First(b => b.Text == (file == null ? "Cancel" : "Open")).PerformClick();
    };
    timer.Start();
    var output = Start.Capture("", () => host.RunAction(actionId)).Output;
    timer.Dispose();
    return (output, seen);
  }

  [Fact]
  public void OpenSnapshotThroughFileDialog()
  {
    var host = Start.Open(new HostOptions());
    var file = Start.File("picked.dtt");
    var (output, dialog) = WithFileDialog(host, "DotTraceOpenTimelineSnapshot", file);
    // The expected list is the title followed by three filter entries.
    Assert.Equal(new[] { "Open Snapshot...", "Snapshot Files", "Timeline snapshots", "NetTrace files" }, dialog);
    // Carriage returns are stripped so the expected `\n` also matches `\r\n` line ends.
    Assert.Contains("[viewer] opened " + file + " (FromStartupGroup)\n", output.Replace("\r", ""));
    Assert.Contains("[pane shown] Performance Profiler", output);
    Assert.NotNull(host.ActiveSnapshot);
    // Cancelling uses a fresh host, so that host's output holds nothing from the earlier open.
    var (cancelled, _) = WithFileDialog(Start.Open(new HostOptions()), "DotTraceOpenTimelineSnapshot", null);
    Assert.DoesNotContain("[viewer]", cancelled);
    Assert.DoesNotContain("[pane shown]", cancelled);
  }

  [Fact]
  public void ReprocessOnlyInInternalModeWithReportScenario()
  {
    // Without internal mode the reprocess action is not registered at all, so its definition comes
    // back null.
    Assert.Null(Start.Open(new HostOptions()).Actions.GetActionDefById("DotTraceReprocessTimelineSnapshot"));
    var file = Start.File("report.nettrace");
    var (output, _) = WithFileDialog(Start.Open(new HostOptions { Internal = true }), "DotTraceReprocessTimelineSnapshot", file);
    Assert.Contains("[viewer] opened " + file + " (REPORT)", output);
  }

  [Fact]
  public void ActivateNodeOpensBySettingsDefaults()
  {
    var (_, timeline) = Start.Run("", "--snapshot", Start.File("t.dtt"), "action", "ActivateNodeAction");
    Assert.Contains("[viewer] opened " + Start.File("t.dtt") + " (SNAPSHOT_OPEN)", timeline);
    var (_, performance) = Start.Run("", "--snapshot", Start.File("p.dtp"), "action", "ActivateNodeAction");
    Assert.Contains("[standalone viewer] " + Start.File("p.dtp") + " name=p.dtp source=vsl", performance);
    Assert.DoesNotContain("[viewer]", performance);
    // With two snapshots selected, only the info box appears; `viewer]` matches both `[viewer]`
    // and `[standalone viewer]`, so neither kind of viewer may open.
    var (_, two) = Start.Run("", "--snapshot", Start.File("t.dtt"), "--snapshot", Start.File("p.dtp"), "action", "ActivateNodeAction");
    Assert.Contains("[Info box] : You can open only one snapshot at a time in Visual Studio", two);
    Assert.DoesNotContain("viewer]", two);
  }

  [Fact]
  public void ActivateNodeSkipsMissingFileLeavingAccessDate()
  {
    var file = Start.File("gone.dtt");
    var host = Start.Open(new HostOptions { SelectedSnapshots = { file } });
    var snapshot = host.SelectedSnapshots.Single();
    // The file is deleted after the host has selected it, so the action finds the snapshot in its
    // list but no file on disk.
    File.Delete(file);
    var output = Start.Capture("", () => host.RunAction("ActivateNodeAction")).Output;
    Assert.DoesNotContain("viewer]", output);
    // A skipped open leaves the access date at its default; once the file is written back, the
    // next activation stamps the date and opens it.
    Assert.Equal(default(DateTime), snapshot.LastAccessDate.Value);
    File.WriteAllText(file, "back");
    Start.Capture("", () => host.RunAction("ActivateNodeAction"));
    Assert.NotEqual(default(DateTime), snapshot.LastAccessDate.Value);
    Assert.NotNull(host.ActiveSnapshot);
  }

  [Fact]
  public void OpenInIdeOnlyForOneExistingTimelineSnapshot()
  {
    var (_, output) = Start.Run("", "--snapshot", Start.File("t.dtt"), "action", "DotInstantOpenInVS");
    Assert.Contains("[viewer] opened " + Start.File("t.dtt") + " (MENU)", output);
    Assert.Contains("[host] DotInstantOpenInVS is unavailable", Start.Run("", "--snapshot", Start.File("p.dtp"), "action", "DotInstantOpenInVS").Output);
    // Only `gone2.dtt` was created, so the path with `.missing` appended does not exist.
    Assert.Contains("[host] DotInstantOpenInVS is unavailable", Start.Run("", "--snapshot", Start.File("gone2.dtt") + ".missing", "action", "DotInstantOpenInVS").Output);
    Assert.Contains("[host] DotInstantOpenInVS is unavailable",
      Start.Run("", "--snapshot", Start.File("t.dtt"), "--snapshot", Start.File("u.dtt"), "action", "DotInstantOpenInVS").Output);
  }

  [Fact]
  public void OpenSnapshotActionsRevealReopenClose()
  {
    var file = Start.File("open.dtt");
    var host = Start.Open(new HostOptions { SelectedSnapshots = { file } });
    // Before anything is open in the IDE, reveal, reopen and close are all unavailable.
    foreach (var id in new[] { "DotInstantShowActiveSnapshotInExplorerAction", "DotInstantReOpenInViewer", "DotTraceVSCloseSnapshot" })
      Assert.False(host.Actions.Evaluate(host.Actions.GetActionDefById(id), host.CreateDataContext()).IsAvailable);
    Start.Capture("", () => host.RunAction("DotInstantOpenInVS"));
    var reveal = host.Actions.Evaluate(host.Actions.GetActionDefById("DotInstantShowActiveSnapshotInExplorerAction"), host.CreateDataContext());
    Assert.Equal("Show in Files", reveal.Text);
    Assert.Contains("[reveal] " + file + "\n", Start.Capture("", reveal.Execute).Output.Replace("\r", ""));
    File.Delete(file);
    // Once the file is gone, reveal shows `Start.Work`, the folder that held it.
    Assert.Contains("[reveal] " + Start.Work + "\n", Start.Capture("", () => host.RunAction("DotInstantShowActiveSnapshotInExplorerAction")).Output.Replace("\r", ""));
    Assert.Contains("[standalone viewer] " + file + " name=open.dtt source=vs", Start.Capture("", () => host.RunAction("DotInstantReOpenInViewer")).Output);
    Assert.Contains("[viewer] closed", Start.Capture("", () => host.RunAction("DotTraceVSCloseSnapshot")).Output);
    Assert.Null(host.ActiveSnapshot);
  }

  /// <summary>A host whose selected snapshot lies in the temporary snapshots folder; opened when asked.</summary>
  private static Host Temporary(string name, bool open)
  {
    var temporary = Path.Combine(Start.Work, "temporary");
    Directory.CreateDirectory(temporary);
    // The variable is set before `Start.Open`, so the new host treats files in this folder as
    // temporary; it stays set for any later test.
    Environment.SetEnvironmentVariable("STANDIN_TEMP_SNAPSHOTS", temporary);
    File.WriteAllText(Path.Combine(temporary, name), "timeline");
    var host = Start.Open(new HostOptions { SelectedSnapshots = { Path.Combine(temporary, name) } });
    if (open) Start.Capture("", () => host.RunAction("DotInstantOpenInVS"));
    return host;
  }

  [Fact]
  public void SaveTemporarySnapshot()
  {
    var saved = Path.Combine(Start.Work, "saved.dtt");
    var host = Temporary("temp.dtt", false);
    var snapshot = host.SelectedSnapshots.Single();
    Assert.True(snapshot.IsTemporary.Value);
    // Save is offered only for a snapshot that is open in the IDE.
    Assert.Contains("DotTraceVSSaveActiveSnapshot is unavailable", Start.Capture("", () => host.RunAction("DotTraceVSSaveActiveSnapshot")).Output);
    Start.Capture("", () => host.RunAction("DotInstantOpenInVS"));
    // The standard input answers the `[ask]` prompt with the target path.
    var output = Start.Capture(saved + "\n", () => host.RunAction("DotTraceVSSaveActiveSnapshot")).Output;
    Assert.Contains("[ask] Save snapshot to [temp.dtt]:", output);
    Assert.Equal("timeline", File.ReadAllText(saved));
    // After a successful save the snapshot points at the saved copy and is no longer temporary, so
    // save becomes unavailable again.
    Assert.Equal(saved, snapshot.IndexFilePath.Value.FullPath);
    Assert.False(snapshot.IsTemporary.Value);
    Assert.Contains("DotTraceVSSaveActiveSnapshot is unavailable", Start.Capture("", () => host.RunAction("DotTraceVSSaveActiveSnapshot")).Output);
  }

  [Fact]
  public void FailedSaveKeepsSnapshotTemporary()
  {
    var host = Temporary("temp2.dtt", true);
    var file = host.Options.SelectedSnapshots.Single();
    // The target lies under a root folder that does not exist, so the export fails and the
    // snapshot keeps its temporary path and flag.
    var output = Start.Capture("/nonexistent/saved.dtt\n", () => host.RunAction("DotTraceVSSaveActiveSnapshot")).Output;
    Assert.Contains("[export] failed", output);
    Assert.True(host.SelectedSnapshots.Single().IsTemporary.Value);
    Assert.Equal(file, host.SelectedSnapshots.Single().IndexFilePath.Value.FullPath);
  }

  [Fact]
  public void FilterBySolutionFlipsSetting()
  {
    // Menus are printed three times, around two toggles of the filter.
    var (_, output) = Start.Run("", "menus", "action", "DotTraceVSFilterBySolution", "menus", "action", "DotTraceVSFilterBySolution", "menus");
    // Each printed menu gives one flag for whether the filter entry ends in `(checked)`.
    var states = output.Replace("\r", "").Split('\n').Where(l => l.Contains("- DotTraceVSFilterBySolution")).Select(l => l.EndsWith("(checked)")).ToArray();
    Assert.Equal(new[] { false, true, false }, states);
  }

  [Fact]
  public void EachOpenedTimelineSnapshotReportsOneUse()
  {
    var host = Start.Open(new HostOptions { SelectedSnapshots = { Start.File("one.dtt") } });
    Start.Capture("", () => host.RunAction("DotInstantOpenInVS"));
    // The selected path is changed between the two opens, so the second open is a different file
    // and should count as a second use.
    host.Options.SelectedSnapshots[0] = Start.File("two.dtt");
    Start.Capture("", () => host.RunAction("DotInstantOpenInVS"));
    var tracker = host.Shell.GetComponent<EvaluationTracker>();
    Assert.Equal(2, tracker.UsesOf(host.Shell.GetComponent<VsLicensedEntity>()));
  }

  [Fact]
  public void IntegrationSettingsDefaultsAreLive()
  {
    var (_, output) = Start.Run("", "component", "VSIntegrationShellSettingsProvider");
    // By default timeline snapshots open in the IDE and performance snapshots do not.
    Assert.Contains("OpenTimelineSnapshotInVSByDefault = JetBrains.Common.Util.DataPipes.DataController`1[System.Boolean] {Value=True}", output);
    Assert.Contains("OpenPerformanceSnapshotsInVSByDefault = JetBrains.Common.Util.DataPipes.DataController`1[System.Boolean] {Value=False}", output);
    var host = Start.Open(new HostOptions { SelectedSnapshots = { Start.File("p.dtp") } });
    // Changing the setting on the running host makes activating a `.dtp` file open it in the IDE
    // viewer instead of the standalone one.
    host.Shell.GetComponent<JetBrains.dotTraceInstant.Model.Interface.IVSIntegrationShellSettingsProvider>().OpenPerformanceSnapshotsInVSByDefault.Value = true;
    Assert.Contains("[viewer] opened", Start.Capture("", () => host.RunAction("ActivateNodeAction")).Output);
  }
}
