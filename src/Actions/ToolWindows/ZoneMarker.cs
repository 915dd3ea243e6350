/*
 * Limits the tool-window actions in this namespace to hosts where the dotInstant zone is present.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.dotTraceInstant.Model.Interface.ZoneDefinitions;

namespace JetBrains.dotTrace.VS.Product.Actions.ToolWindows
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IDotInstantZone>
  {
  }
}
