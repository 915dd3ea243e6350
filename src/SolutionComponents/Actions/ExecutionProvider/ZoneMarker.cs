/*
 * Requires the text control and document model zones for the execution provider components.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.DocumentModel;
using JetBrains.TextControl;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents.Actions.ExecutionProvider
{
	[ZoneMarker]
	public class ZoneMarker : IRequire<ITextControlsZone>, IRequire<IDocumentModelZone>
	{
	}
}
