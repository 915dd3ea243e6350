/*
 * Declares the Incoming HTTP Requests table tool window, first docked bottom left at a height of
 * 400 and a width of 800, with visibility kept product-wide. Through ITableWindowDescriptor it
 * also exposes the request URL expander key, the same key its controller passes to the table base.
 */
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.UI.ToolWindowManagement;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.DataStructures.resources.ToolWindow.ThemedIcons;
using JetBrains.DotTrace.ViewModel;

namespace JetBrains.dotTrace.VS.Product.ToolWindows.Tables
{
  [ToolWindowDescriptor(
    ProductNeutralId = "DotInstantHttpUrlTableToolWindow", Text = "Incoming HTTP Requests",
    VisibilityPersistenceScope = ToolWindowVisibilityPersistenceScope.ProductWide, Type = ToolWindowType.Tool,
    Icon = typeof(ToolWindowThemedIcons.TimelineHttpRequests),
    InitialDocking = ToolWindowInitialDocking.DockedBottomLeft, InitialHeight = 400, InitialWidth = 800)]
  public class HttpUrlTableWindowDescriptor : ToolWindowDescriptor, ITableWindowDescriptor
  {
    public HttpUrlTableWindowDescriptor(IApplicationHost product, IWindowBranding branding) : base(product, branding)
    {
    }

    public ExpanderKey Key => ExpanderKeys.HttpRequestUrl;
  }
}
