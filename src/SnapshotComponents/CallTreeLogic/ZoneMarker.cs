using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.ReSharper.Psi.CSharp;

namespace JetBrains.dotTrace.VS.Product.SnapshotComponents.CallTreeLogic
{
	/// <summary>
	/// Requires the C# language zone for the components in this namespace.
	/// </summary>
	[ZoneMarker]
	public class ZoneMarker : IRequire<ILanguageCSharpZone>
	{
	}
}
