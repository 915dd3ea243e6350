/*
 * Declares the File I/O table tool window, first docked bottom left at a height of 400 and a width
 * of 800, with visibility kept product-wide. Through ITableWindowDescriptor it also exposes the
 * file name expander key, the same key its controller passes to the table base.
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
    ProductNeutralId = "DotInstantFileNameTableToolWindow", Text = "File I/O",
    VisibilityPersistenceScope = ToolWindowVisibilityPersistenceScope.ProductWide, Type = ToolWindowType.Tool,
    Icon = typeof(ToolWindowThemedIcons.TimelineFileIO),
    InitialDocking = ToolWindowInitialDocking.DockedBottomLeft, InitialHeight = 400, InitialWidth = 800)]
  public class FileNameTableWindowDescriptor : ToolWindowDescriptor, ITableWindowDescriptor
  {
    public FileNameTableWindowDescriptor(IApplicationHost product, IWindowBranding branding) : base(product, branding)
    {
    }

    public ExpanderKey Key => ExpanderKeys.FileIoName;
  }
}
