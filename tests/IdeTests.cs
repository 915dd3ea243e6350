/*
 * Checks IDE-side pieces of the host: options pages, help topics, internal-only actions, the
 * keymap dump, the protocol host model and two shell components. Each test runs the program with
 * command words and looks for the tagged lines it prints, such as [options page], [help] or
 * [component]. One run may chain several action or component words, and each is reported
 * separately.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Jobs 22 to 29: options pages, help, the internal menu, the protocol host, the open reason, the editor.</summary>
public class IdeTests
{
  [Fact]
  public void OptionsPagesAreMadeThroughContainer()
  {
    var (code, output) = Start.Run("", "options");
    Assert.Equal(0, code);
    Assert.Contains("[options page] Subsystems (parent dotTrace): ProfilesEditorOptionsPageVs", output);
    Assert.Contains("[options page] dotInstant (parent none): DotInstantOptionsPage", output);
    Assert.Contains("[general options] DotTraceVsSpecificGeneralOptions", output);
  }

  [Fact]
  public void HelpShowsTopicsOfProfilerProfile()
  {
    var (_, output) = Start.Run("", "action", "HelpContentsAction", "action", "KeymapAction");
    Assert.Contains("[help] help://profiler/Introduction", output);
    Assert.Contains("[help] help://profiler/Reference__Keyboard_Shortcuts", output);
  }

  [Fact]
  public void InternalActionsOnlyInInternalMode()
  {
    // All three internal actions are requested without --internal in one run; each must be refused
    // by name rather than run.
    var (_, output) = Start.Run("", "action", "DumpShortcutsActionHandler", "action", "DotTraceVSDebugAction", "action", "ShowInternalThemedIconsWindowActionHandler");
    Assert.Contains("[host] no action DumpShortcutsActionHandler is offered", output);
    Assert.Contains("[host] no action DotTraceVSDebugAction is offered", output);
    Assert.Contains("[host] no action ShowInternalThemedIconsWindowActionHandler is offered", output);
    var (_, internalMode) = Start.Run("", "--internal", "action", "DotTraceVSDebugAction", "action", "ShowInternalThemedIconsWindowActionHandler");
    Assert.Contains("[Info box] Debug action: ", internalMode);
    Assert.Contains("[pane shown] Themed Icons", internalMode);
  }

  [Fact]
  public void DumpShortcutsWritesBoundActionsAndTriesToOpen()
  {
    // The keymap names one action that does not exist; the expected dump leaves it out and keeps
    // the scheme name taken from the file name.
    var keymap = Start.File("MyScheme.keymap", "DotInstantShowSnapshotList=Ctrl+Alt+P\nDotTraceVSFilterBySolution=Ctrl+Alt+F\nNoSuchAction=Ctrl+X\n");
    Environment.SetEnvironmentVariable("STANDIN_KEYMAP", keymap);
    // The temp folder is listed before and after the run so that the dump can be found as the one
    // new .txt file; Single fails if none or several appear.
    var before = Directory.GetFiles(Path.GetTempPath(), "*.txt");
    var (_, output) = Start.Run("", "--internal", "action", "DumpShortcutsActionHandler");
    // Cleared before the asserts, so a failing assert does not leave the variable set for later
    // tests in the process.
    Environment.SetEnvironmentVariable("STANDIN_KEYMAP", null);
    var dump = Directory.GetFiles(Path.GetTempPath(), "*.txt").Except(before).Single();
    Assert.Equal(new[] { "Scheme: MyScheme", "", "DotInstantShowSnapshotList = \"Ctrl+Alt+P\"", "DotTraceVSFilterBySolution = \"Ctrl+Alt+F\"" },
      File.ReadAllLines(dump));
    // After writing the file, the action tries to open it, and the failure of that attempt is
    // expected to be logged as a Win32Exception.
    Assert.Contains("[log] Win32Exception", output);
  }

  [Fact]
  public void ProtocolHostModelIsBound()
  {
    var (_, output) = Start.Run("", "component", "VsDotTraceHost");
    // The host model must carry the stub protocol's location and report itself as bound once the
    // shell is up.
    Assert.Contains("Location=DotTraceHost.LocalProtocolStub", output);
    Assert.Contains("IsBound=True", output);
  }

  [Fact]
  public void OpenReasonAndEditorAreShellComponents()
  {
    var (_, output) = Start.Run("", "component", "IdeOpenReason", "component", "IProfileConfigurationEditor");
    Assert.Contains("Reason = vs", output);
    Assert.Contains("[component] IProfileConfigurationEditor: JetBrains.dotTrace.VS.Product.ShellComponents.ConfigurationBuilder.ProfileConfigurationEditor", output);
  }
}
