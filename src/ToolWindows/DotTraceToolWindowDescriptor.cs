/*
 * Declares the main profiler tool window, titled Performance Profiler, first docked top right. Its
 * visibility is remembered per solution, while the table windows keep theirs product-wide. Its
 * controller looks up the window class by this descriptor.
 */
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.UI.ToolWindowManagement;
using JetBrains.DotTrace.DataStructures.resources.DotTraceCore.ThemedIcons;

namespace JetBrains.dotTrace.VS.Product.ToolWindows
{
  [ToolWindowDescriptor(
    ProductNeutralId = "DotTraceVSIntegrationToolWindow", Text = "Performance Profiler",
    VisibilityPersistenceScope = ToolWindowVisibilityPersistenceScope.SolutionIsolated, Type = ToolWindowType.Tool,
    Icon = typeof(DotTraceCoreThemedIcons.DotTraceWindowsIcon),
    InitialDocking = ToolWindowInitialDocking.DockedRightTop)]
  public class DotTraceToolWindowDescriptor : ToolWindowDescriptor
  {
    public DotTraceToolWindowDescriptor(IApplicationHost product, IWindowBranding branding) : base(product, branding)
    {
    }
  }
}
