/*
 * Registers a shell component whose open reason is the fixed string "vs".
 */
using JetBrains.Application; 
using JetBrains.DotTrace.Ide.Core.Common.ShellComponents;

namespace JetBrains.dotTrace.VS.Product.ShellComponents
{
  [ShellComponent]
  public class VSOpenReason : IdeOpenReason
  {
    public override string Reason
    {
      get { return "vs"; }
    }
  }
}
