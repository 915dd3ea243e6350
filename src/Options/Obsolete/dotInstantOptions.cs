/*
 * Keeps an empty "dotInstant" options page with no icon registered, and loads it only where the
 * instant profiling zone is present.
 */
using System;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.dotTraceInstant.Model.Interface.ZoneDefinitions;

namespace JetBrains.dotTrace.VS.Product.Options.Obsolete
{
  [OptionsPage("dotInstantOptions", "dotInstant", (Type) null, Sequence = 5.4)]
  public class DotInstantOptionsPage : AEmptyOptionsPage
  {
    /// <summary>
    /// Matches the id in the attribute, so other code can name the page by this constant.
    /// </summary>
    public const string PageId = "dotInstantOptions";
  }

  [ZoneMarker]
  public class ZoneMarker : IRequire<IInstantProfilingZone>
  {
  }
}
