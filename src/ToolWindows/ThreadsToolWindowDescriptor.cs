using JetBrains.Application;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.UI.ToolWindowManagement;

namespace JetBrains.dotTrace.VS.Product.ToolWindows
{
  /// <summary>
  /// Describes the threads pane. Its visibility is remembered product-wide, like the table panes.
  /// </summary>
  [ToolWindowDescriptor(
    ProductNeutralId = "DotInstantThreadsToolWindow", Text = "Threads",
    VisibilityPersistenceScope = ToolWindowVisibilityPersistenceScope.ProductWide, Type = ToolWindowType.Tool,
    InitialDocking = ToolWindowInitialDocking.DockedBottomLeft)]
  public class ThreadsToolWindowDescriptor : ToolWindowDescriptor
  {
    public ThreadsToolWindowDescriptor(IApplicationHost product, IWindowBranding branding) : base(product, branding)
    {
    }
  }
}
