/*
 * Shared base for the table tool windows: each subclass gives an expander key, and when the
 * snapshot base asks for content, that key picks one table from the summary container's table
 * builder.
 */
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.UI.ToolWindowManagement;
using JetBrains.dotTrace.VS.Product.SolutionComponents.ToolWindows;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.Lifetimes;
using JetBrains.Timeline.ViewModel.SnapshotComponents.Local.UIInteractive.Table;

namespace JetBrains.dotTrace.VS.Product.ToolWindows.Tables
{
  public abstract class TableToolWindowController : SnapshotToolWindowController
  {
    /// <summary>
    /// Fixed at construction, so every CreateVM call on one controller returns the table for the
    /// same key.
    /// </summary>
    private readonly ExpanderKey myKey;

    public TableToolWindowController([NotNull] Lifetime lifetime, [NotNull] ToolWindowDescriptor descriptor,
      [NotNull] ToolWindowControllerArgs args, ExpanderKey key)
      : base(lifetime, descriptor, args)
    {
      myKey = key;
    }

    protected override object CreateVM(IComponentContainer threadsContainer, IComponentContainer summaryContainer) =>
      summaryContainer.GetComponent<TablesBuilder>().GetTable(myKey);
  }
}
