/*
 * Loads the call-tree components in this namespace only when the C# language and project model
 * zones are present.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.ProjectModel;
using JetBrains.ReSharper.Psi.CSharp;

namespace JetBrains.dotTrace.VS.Product.ShellComponents.CallTreeLogic
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<ILanguageCSharpZone>, IRequire<IProjectModelZone>
  {
  }
}
