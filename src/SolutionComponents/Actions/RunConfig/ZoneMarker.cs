using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.TextControl;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents.Actions.RunConfig
{
	/// <summary>
	/// Requires the text control zone for the run configuration components.
	/// </summary>
	[ZoneMarker]
	public class ZoneMarker : IRequire<ITextControlsZone>
	{
	}
}
