/*
 * Adds a profiler icon to the status bar and wires two interactions to it for as long as the
 * solution component lives. A double-click queues activation of the call-tree window through the
 * injected activator. A right-click builds a one-item context menu under a queued read lock. That
 * item comes from a registered action: its icon and enabled state are evaluated once when the menu
 * is built, against a data context carrying this solution, and clicking it evaluates the handler
 * again against a fresh context before executing it. The indicator, its subscriptions and its
 * status-bar entry all share the constructor's lifetime.
 */
using System;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using System.Windows.Forms;
using JetBrains.Application.StdApplicationUI.StatusBars;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.ActionsRevised.Handlers;
using JetBrains.Application.UI.Controls;
using JetBrains.Application.UI.Controls.JetPopupMenu;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Application.UI.UIAutomation;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DataFlow;
using JetBrains.dotTrace.VS.Product.SolutionComponents.ToolWindows;
using JetBrains.DotTrace.DataStructures.resources.Controller.ThemedIcons;
using JetBrains.DotTrace.UI.CallTree.Search;
using JetBrains.Platform.Shell.Icons;
using JetBrains.ProjectModel.DataContext;

namespace JetBrains.dotTrace.VS.Product.SolutionComponents.StatusBar
{
  [SolutionComponent]
  public class DotInstantIndicatorCreator
  {
    private readonly IActionManager myActionManager;
    /// <summary>
    /// Kept so the later menu and action callbacks can be queued against the same lifetime as the
    /// indicator itself.
    /// </summary>
    private readonly Lifetime myLifetime;
    private readonly IShellLocks myShellLocks;
    private readonly ISolution mySolution;

    public DotInstantIndicatorCreator(Lifetime lifetime, IStatusBar statusBar,
      IActionManager actionManager,
      IShellLocks shellLocks,
      ISolution solution,
      ICallTreeWindowActivator calltreeActivator)
    {
      myLifetime = lifetime;
      myActionManager = actionManager;
      myShellLocks = shellLocks;
      mySolution = solution;
      var jetStatusBarIndicator = new JetStatusBarIndicator(lifetime)
      {
        Margin = {Value = new Padding(0)},
        Content =
        {
          Value = new IconAndTooltipAutomation(ControllerThemedIcons.DotInstantProcess.Id, "dotTrace")
        }
      };
      jetStatusBarIndicator.DoubleClick.Advise(lifetime, () =>
      {
        // Activation is not run inside the event handler; it goes through the shell locks, bound
        // to the component lifetime.
        myShellLocks.ExecuteOrQueue(lifetime, "DotTraceIndicatorDoubleClick", calltreeActivator.Activate);
      });
      jetStatusBarIndicator.ContextMenu.Advise(lifetime, OnContextMenu);
      statusBar.Indicators.Add(lifetime, jetStatusBarIndicator);
    }

    /// <summary>
    /// Building the items evaluates an action handler, so the whole menu build is queued under a
    /// read lock.
    /// </summary>
    private void OnContextMenu(JetStatusBarIndicator.ContextMenuEventArgs args) =>
      myShellLocks.ExecuteOrQueueReadLock(myLifetime, "OnContextMenu", () =>
        args.ShowMenu((lifetimeMenu, menu) =>
        {
          var showCallTreeMenuItem = CreateMenuItemFromAction("DotInstantShowCallTree", "Show dotTrace");
          menu.SetItems(showCallTreeMenuItem);
        }));

    private SimpleMenuItem CreateMenuItemFromAction(string actionId, string text)
    {
      // The id must match a registered action definition; the same definition is used for both the
      // display evaluation and the click.
      var action = myActionManager.Defs.GetActionDefById(actionId);
      // The click does not reuse the evaluation made below: each click takes a read lock, builds a
      // new data context and evaluates the handler again, so it sees the state at click time.
      Action handler = () =>
      {
        myShellLocks.ExecuteOrQueueReadLock(myLifetime, "Executing action", () =>
        {
          Lifetime.Using(lifetime =>
          {
            // This context lives only for the Lifetime.Using scope, which ends as soon as Execute
            // returns.
            var dataContext = CreateDataContext(lifetime);
            var actionHandler = myActionManager.Handlers.Evaluate(action, dataContext);
            return actionHandler.Execute(); // actually do action
          });
        });
      };
      return Lifetime.Using(lifetime =>
      {
        // This evaluation only decides the icon and whether the item is enabled when the menu
        // opens; its context is dropped right after the item is built.
        var evaluated = myActionManager.Handlers.Evaluate(action, CreateDataContext(lifetime));
        var simpleMenuItem = new SimpleMenuItem(text, evaluated.Icon, handler);
        if (!evaluated.IsAvailable)
          simpleMenuItem.Style &= ~MenuItemStyle.Enabled; // set disabled
        return simpleMenuItem;
      });
    }

    /// <summary>
    /// Each call makes a new context with one extra rule that maps the solution data constant to
    /// this component's solution, so handlers asking for the solution find it.
    /// </summary>
    private IDataContext CreateDataContext(Lifetime lifetime) =>
      myActionManager.DataContexts
        .CreateWithDataRules(lifetime,
          DataRules.AddRule("ManuallyAddedBy" + nameof(DotInstantIndicatorCreator), ProjectModelDataConstants.SOLUTION, mySolution));
  }
}
