/*
 * Bundles the seven shell services the tool window controllers need into one solution component,
 * so each controller constructor takes a single argument. The constructor rejects any null service
 * with ArgumentNullException naming that parameter, then stores the references in the properties.
 * ToolWindowController reads the shell locks, tool window manager, solution, control factory,
 * theming and wrapper factory from it.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Components.Theming;
using JetBrains.Application.UI.ToolWindowManagement;
using JetBrains.Common.UI.Shell;
using JetBrains.Common.ViewModels.Wrappers;
using JetBrains.DotTrace.DataStructures.ViewModelSharedInterfaces;
using JetBrains.ProjectModel;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents.ToolWindows
{
  [SolutionComponent]
  public class ToolWindowControllerArgs
  {
    public ToolWindowControllerArgs(
      [NotNull] ToolWindowManager toolWindowManager,
      [NotNull] ISolution solution,
      [NotNull] IShellLocks shellLocks,
      [NotNull] ITopLevelControlFactory topLevelControlFactory,
      [NotNull] IActiveSnapshotComponentTracker snapshotTracker,
      [NotNull] ITheming theming,
      [NotNull] IViewModelWrapperFactory viewModelWrapperFactory)
    {
      // All checks run before any property is assigned, so a failing call stops before storing
      // anything.
      if (toolWindowManager == null)
        throw new ArgumentNullException(nameof(toolWindowManager));
      if (solution == null)
        throw new ArgumentNullException(nameof(solution));
      if (shellLocks == null)
        throw new ArgumentNullException(nameof(shellLocks));
      if (topLevelControlFactory == null)
        throw new ArgumentNullException(nameof(topLevelControlFactory));
      if (snapshotTracker == null)
        throw new ArgumentNullException(nameof(snapshotTracker));
      if (theming == null)
        throw new ArgumentNullException(nameof(theming));
      if (viewModelWrapperFactory == null)
        throw new ArgumentNullException(nameof(viewModelWrapperFactory));
      if (snapshotTracker == null)
        throw new ArgumentNullException(nameof(snapshotTracker));
      ToolWindowManager = toolWindowManager;
      Solution = solution;
      ShellLocks = shellLocks;
      TopLevelControlFactory = topLevelControlFactory;
      SnapshotTracker = snapshotTracker;
      Theming = theming;
      ViewModelWrapperFactory = viewModelWrapperFactory;
    }

    /// <summary>
    /// ToolWindowController looks up each window class by its descriptor through this manager.
    /// </summary>
    [NotNull]
    public ToolWindowManager ToolWindowManager { get; }

    [NotNull]
    public ISolution Solution { get; }

    /// <summary>
    /// Used by the controllers to queue window work and visibility bindings.
    /// </summary>
    [NotNull]
    public IShellLocks ShellLocks { get; }

    /// <summary>
    /// Renders the wrapped content data as the host control of each tool window.
    /// </summary>
    [NotNull]
    public ITopLevelControlFactory TopLevelControlFactory { get; }

    /// <summary>
    /// Unlike the other properties this one has a setter, so holders of the args object can replace
    /// the tracker; the constructor's null check applies to the first value only.
    /// </summary>
    [NotNull]
    public IActiveSnapshotComponentTracker SnapshotTracker { get; set; }

    [NotNull]
    public ITheming Theming { get; }

    /// <summary>
    /// Used when attaching the global shortcut actions to a tool window's content.
    /// </summary>
    [NotNull]
    public IViewModelWrapperFactory ViewModelWrapperFactory { get; }
  }
}
