/*
 * Settings key with four view flags for the Visual Studio integration. Charts, the plain list and
 * opening timeline snapshots in VS default to on, and opening performance snapshots in VS defaults
 * to off.
 */
using System.Reflection;
using JetBrains.Application.Settings;

namespace JetBrains.dotTrace.VS.Product.Settings
{
  [SettingsKey(typeof (Missing), "dotTrace Vs integration settings")]
  public class VsIntegrationViewOptions
  {
    [SettingsEntry(true, "Show charts")]
    public bool ShowCharts;
    [SettingsEntry(true, "Show plain list")]
    public bool ShowPlainList;
    [SettingsEntry(true, "Open timeline snapshots in VS")]
    public bool OpenTimelineSnapshotInVSByDefault;
    [SettingsEntry(false, "Open performance snapshots in VS")]
    public bool OpenPerformanceSnapshotsInVSByDefault;
  }
}
