/*
 * Base for the profiler tool windows. It builds one hosted WPF control per controller, registers
 * it with the tool window manager, and lets subclasses change what the control shows through
 * SetContent. Content flows from SetContent into a data controller; its published side is wrapped
 * with global shortcut actions, two style dictionaries and a window view model before the
 * top-level control factory renders it. Window visibility is bound one way onto the host. When the
 * solution is not the real solution owner, no window is registered and Show does nothing, while
 * SetContent still stores its value.
 */
using System.Windows;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Components.Theming;
using JetBrains.Application.UI.ToolWindowManagement;
using JetBrains.Application.UI.UIAutomation;
using JetBrains.Common.UI.Shell;
using JetBrains.Common.UI.WPF.AttachedResources;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.ViewModels.Wrappers;
using JetBrains.DataFlow;
using JetBrains.dotTrace.VS.Product.SolutionComponents.ToolWindows;
using JetBrains.dotTrace.VS.Product.View;
using JetBrains.dotTraceInstant.ViewModel.Interface;
using JetBrains.DotTrace.ViewModel;
using JetBrains.DotTrace.ViewModel.Actions;
using JetBrains.DotTrace.ViewModel.Zones;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.UI.DataContext;
using JetBrains.UI.SrcView.Extensions;
using JetBrains.UI.Theming;
using JetBrains.Util.Logging;

namespace JetBrains.dotTrace.VS.Product.ToolWindows
{
  public abstract class ToolWindowController
  {
    private readonly IViewModelWrapperFactory myViewModelWrapperFactory;
    private readonly IDataController<object> myContentDataController;
    private readonly ToolWindowDescriptor myDescriptor;
    private readonly IShellLocks myShellLocks;
    private readonly ToolWindowManager myToolWindowManager;
    /// <summary>
    /// Set once from the solution owner check; when false, the constructor registers nothing and
    /// Show returns at once.
    /// </summary>
    private readonly bool myToolWindowsAllowed;

    protected ToolWindowController([NotNull] Lifetime lifetime, [NotNull] ToolWindowDescriptor descriptor,
      [NotNull] ToolWindowControllerArgs args)
    {
      myDescriptor = descriptor;
      myShellLocks = args.ShellLocks;
      myToolWindowManager = args.ToolWindowManager;
      myToolWindowsAllowed = args.Solution.GetComponent<ISolutionOwner>().IsRealSolutionOwner;
      // Holds the current content: SetContent writes its value, and CreateHost builds the host
      // from its published side.
      myContentDataController = DataProviders.Create<object>();
      myViewModelWrapperFactory = args.ViewModelWrapperFactory;

      if (myToolWindowsAllowed)
      {
        var toolWindowClass = myToolWindowManager.Classes[myDescriptor];
        // The host is built once, here; every window instance created later wraps this same host.
        var host = CreateHost(lifetime, args.TopLevelControlFactory, args.Theming);
        toolWindowClass.RegisterInstance<EitherControl>(lifetime, null, null, (lt, twi) =>
        {
          // Creation is wrapped in Logger.Catch, and each EitherControl is bound to the instance
          // lifetime lt rather than the controller lifetime.
          return Logger.Catch(() => new EitherControl(host).BindToLifetime(lt));
        });
      }
    }

    private FrameworkElement CreateHost(Lifetime lifetime, ITopLevelControlFactory topLevelControlFactory,
      ITheming theming)
    {
      // Wrapping order: the shortcut actions are attached to the published content first, then
      // both style dictionaries, and the result goes into the window view model.
      object contentData = myContentDataController.Publish()
        .AddActionsForMenuGroup<TimelineGlobalShortcuts>(myViewModelWrapperFactory);
      contentData = new DotTraceVSToolWindowVM(contentData
          .AttachResources(TimelineResourceDictionaries.DefaultStyles)
          .AttachResources(DotTraceVSResourceDictionaries.DefaultStyles));

      FrameworkElement hostControl = topLevelControlFactory.CreateControl(lifetime, contentData).AsFrameworkElement();

      // Theming is applied to the host before the visibility binding is queued.
      theming.PrepareFrameworkElement(hostControl);

      BindActualVisibility(lifetime, hostControl);

      return hostControl;
    }

    private void BindActualVisibility(Lifetime lifetime, FrameworkElement frameworkElement)
    {
      // The binding is queued rather than made at once; if the lifetime has ended before the
      // queued call runs, no binding is created.
      myShellLocks.ExecuteOrQueue(nameof(ToolWindowController) + ".Show", () =>
      {
        if (lifetime.IsTerminated)
          return;
        var isVisibleSource = myToolWindowManager.Classes[myDescriptor].Visible;
        // Window visibility drives the host's IsActuallyVisible property one way; changes on the
        // control never flow back to the window.
        CreateOneWayBinding<bool, bool>(lifetime, isVisibleSource, frameworkElement,
          ActualVisibility.IsActuallyVisibleProperty);
      });
    }

    private static void CreateOneWayBinding<TSource, TTarget>(Lifetime lifetime, IProperty<TSource> source,
      DependencyObject targetObject, DependencyProperty targetProperty)
    {
      // The change sink turns the dependency property into a property the binding can write to;
      // both sink and binding are tied to the given lifetime.
      var target = new DependencyPropertyChangeSink<TTarget>(lifetime, targetObject, targetProperty)
        .Property;
      var binding = new PropertyBinding<TSource, TTarget>(lifetime, source, target, DataFlowDirection.OneWay);
    }

    public void Show()
    {
      if (!myToolWindowsAllowed)
        return;
      // Opening is queued through the shell locks, like the visibility binding, and passes true to
      // the window class Show.
      myShellLocks.ExecuteOrQueue(nameof(ToolWindowController) + ".Show",
        () => { myToolWindowManager.Classes[myDescriptor].Show(true); });
    }

    protected void SetContent(object content)
    {
      // Null clears what the window shows; DotTraceToolWindowController sets null when its
      // lifetime ends.
      myContentDataController.Value = content;
    }
  }
}
