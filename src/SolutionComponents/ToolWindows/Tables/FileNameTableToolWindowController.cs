/*
 * File I/O table window controller: it hands the file name expander key to the shared table base,
 * which uses it to pick the table from the snapshot's table builder; the descriptor exposes the
 * same key.
 */
using JetBrains.Annotations;
using JetBrains.dotTrace.VS.Product.ToolWindows;
using JetBrains.dotTrace.VS.Product.ToolWindows.Tables;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents.ToolWindows.Tables
{
  [SolutionComponent]
  public class FileNameTableToolWindowController : TableToolWindowController
  {
    public FileNameTableToolWindowController([NotNull] Lifetime lifetime,
      [NotNull] FileNameTableWindowDescriptor descriptor,
      [NotNull] ToolWindowControllerArgs args)
      : base(lifetime, descriptor, args, ExpanderKeys.FileIoName)
    {
    }
  }
}
