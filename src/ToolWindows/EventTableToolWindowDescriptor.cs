using JetBrains.Application;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.UI.ToolWindowManagement;

namespace JetBrains.dotTrace.VS.Product.ToolWindows
{
  /// <summary>
  /// Describes the events pane. Its visibility is remembered product-wide, like the table panes.
  /// </summary>
  [ToolWindowDescriptor(
    ProductNeutralId = "DotInstantEventTableToolWindow", Text = "Events",
    VisibilityPersistenceScope = ToolWindowVisibilityPersistenceScope.ProductWide, Type = ToolWindowType.Tool,
    InitialDocking = ToolWindowInitialDocking.DockedBottomLeft)]
  public class EventTableToolWindowDescriptor : ToolWindowDescriptor
  {
    public EventTableToolWindowDescriptor(IApplicationHost product, IWindowBranding branding) : base(product, branding)
    {
    }
  }
}
