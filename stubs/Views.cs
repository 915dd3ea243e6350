// Stand-in for the profiler's view models and the WPF helpers the panes use (behaviours, tree grid,
// control factory, theming, attached resources). WPF does not run here: these are the plainest
// types that let the pane code build and join.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Metadata;
using JetBrains.Common.Util.ViewModel;
using JetBrains.DataFlow;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.DataStructures.Snapshot;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace System.Windows.Interactivity
{
  /// <summary>Behaviour attached to a WPF object of type T.</summary>
  public abstract class Behavior<T> : DependencyObject where T : DependencyObject
  {
    public T AssociatedObject { get; private set; }

    /// <summary>
    /// Unlike System.Windows.Interactivity, whose Behavior throws InvalidOperationException when an
    /// instance already attached to one object is attached to a different one, this stub overwrites
    /// AssociatedObject without any check and runs OnAttached again.
    /// </summary>
    public void Attach(T associatedObject)
    {
      AssociatedObject = associatedObject;
      OnAttached();
    }

    public void Detach()
    {
      OnDetaching();
      AssociatedObject = null;
    }

    protected virtual void OnAttached() { }
    protected virtual void OnDetaching() { }
  }
}

namespace JetBrains.UI.Controls.TreeGrid.Revised
{
  public class TreeGridColumnDefinition : DependencyObject
  {
    public static readonly DependencyProperty WidthProperty =
      DependencyProperty.Register("Width", typeof(GridLength), typeof(TreeGridColumnDefinition));
    public string SortMemberPath { get; set; }
  }

  public class TreeGridView : ListBox
  {
    public ObservableCollection<TreeGridColumnDefinition> ColumnDefinitions { get; } = new ObservableCollection<TreeGridColumnDefinition>();
  }
}

namespace JetBrains.UI.Extensions
{
  public static class PanelExtensions
  {
    public static void AddChild(this Panel panel, UIElement element) => panel.Children.Add(element);
  }
}

namespace JetBrains.UI.Theming
{
  /// <summary>A WPF control that can stand where either toolkit's control is expected.</summary>
  public class EitherControl
  {
    private readonly FrameworkElement myElement;
    public EitherControl(FrameworkElement element) { myElement = element; }
    public EitherControl BindToLifetime(Lifetime lifetime) => this;
    public FrameworkElement AsFrameworkElement() => myElement;
  }
}

namespace JetBrains.UI.SrcView.Extensions
{
  /// <summary>A property whose value is written into a dependency property.</summary>
  public class DependencyPropertyChangeSink<T>
  {
    public DependencyPropertyChangeSink(Lifetime lifetime, DependencyObject target, DependencyProperty property)
    {
      Property.Advise(lifetime, v => target.SetValue(property, v));
    }

    public IProperty<T> Property { get; } = new Property<T>();
  }
}

namespace JetBrains.Application.UI.UIAutomation
{
  public static class ActualVisibility
  {
    public static readonly DependencyProperty IsActuallyVisibleProperty =
      DependencyProperty.RegisterAttached("IsActuallyVisible", typeof(bool), typeof(ActualVisibility));
  }
}

namespace JetBrains.Common.UI.Shell
{
  public enum ResourcesTarget { GlobalMerged }

  public interface ITopLevelControlFactory
  {
    JetBrains.UI.Theming.EitherControl CreateControl(Lifetime lifetime, object content);
  }

  /// <summary>Hosts a view model in a content control, whose view comes from the data templates.</summary>
  [ShellComponent]
  public class TopLevelControlFactory : ITopLevelControlFactory
  {
    public JetBrains.UI.Theming.EitherControl CreateControl(Lifetime lifetime, object content) =>
      new JetBrains.UI.Theming.EitherControl(new ContentControl { Content = content });
  }
}

namespace JetBrains.Common.UI.WPF
{
  public interface IResourceProvider
  {
    ResourceDictionary Resources { get; }
    JetBrains.Common.UI.Shell.ResourcesTarget Target { get; }
  }
}

namespace JetBrains.Application.UI.Components.Theming
{
  public interface ITheming
  {
    void PrepareFrameworkElement(FrameworkElement element);
  }

  [ShellComponent]
  public class Theming : ITheming
  {
    public void PrepareFrameworkElement(FrameworkElement element) => element.SetResourceReference(FrameworkElement.StyleProperty, element.GetType());
  }
}

namespace JetBrains.Common.ViewModels.Wrappers
{
  public interface IViewModelWrapperFactory { }
  [ShellComponent] public class ViewModelWrapperFactory : IViewModelWrapperFactory { }
}

namespace JetBrains.Common.Util.ViewModel
{
  public class ResourceDictionaryId
  {
    public ResourceDictionaryId(string name) { Name = name; }
    public string Name { get; }
  }
}

namespace JetBrains.Common.UI.WPF.AttachedResources
{
  /// <summary>A view model with the resource dictionaries its view needs.</summary>
  public class ResourcesAttached
  {
    public ResourcesAttached(object content, ResourceDictionaryId resources) { Content = content; Resources = resources; }
    public object Content { get; }
    public ResourceDictionaryId Resources { get; }
  }

  public static class AttachedResourcesEx
  {
    public static object AttachResources(this object content, ResourceDictionaryId resources) => new ResourcesAttached(content, resources);
  }
}

namespace JetBrains.DotTrace.ViewModel
{
  public static class TimelineResourceDictionaries
  {
    public static readonly ResourceDictionaryId DefaultStyles = new ResourceDictionaryId("TimelineDefaultStyles");
  }

  public interface ITableWindowDescriptor
  {
    ExpanderKey Key { get; }
  }
}

namespace JetBrains.DotTrace.ViewModel.Actions
{
  /// <summary>The timeline viewer's global shortcuts.</summary>
  [ActionGroup(ActionGroupInsertStyles.None)]
  public class TimelineGlobalShortcuts : IAction { }
}

namespace JetBrains.UI.DataContext
{
  public static class MenuGroupActionsEx
  {
    /// <summary>The view that binds the group's actions does not run here: the content as it is.</summary>
    public static object AddActionsForMenuGroup<TGroup>(this object content,
      JetBrains.Common.ViewModels.Wrappers.IViewModelWrapperFactory factory) => content;
  }
}

namespace JetBrains.DotTrace.ViewModel._New
{
  public interface IProcessingViewModelComponent
  {
    object ViewModel { get; }
  }
}

namespace JetBrains.dotTraceInstant.ViewModel.Interface
{
  public interface IActionBarCreator
  {
    void Create(FrameworkElement owner, Type actionGroupType, Action<UIElement> add);
  }

  /// <summary>Builds a tool bar with a button per item of the action group.</summary>
  [ShellComponent]
  public class ActionBarCreator : IActionBarCreator
  {
    private readonly StandIn.ActionManager myActions;
    public ActionBarCreator(StandIn.ActionManager actions) { myActions = actions; }

    public void Create(FrameworkElement owner, Type actionGroupType, Action<UIElement> add)
    {
      var bar = new ToolBar();
      foreach (var item in myActions.Items(myActions.GetActionDefByType(actionGroupType)))
        bar.Items.Add(item is JetBrains.Application.UI.Actions.ActionManager.ActionDef def ? new Button { Content = def.Text } : (object) new System.Windows.Controls.Separator());
      add(bar);
    }
  }

  public interface ISnapshotListVM
  {
    IList SelectedItems { get; set; }
  }

  public interface IDotTraceVSIntegrationVM
  {
    object Data { get; }
  }

  /// <summary>The snapshot list the profiler pane shows.</summary>
  public class SnapshotListVM : ISnapshotListVM
  {
    public SnapshotListVM(JetBrains.Profiler.ProfilingSessions.RecentSnapshots.IRecentSnapshotsCollection snapshots) { Snapshots = snapshots; }
    public JetBrains.Profiler.ProfilingSessions.RecentSnapshots.IRecentSnapshotsCollection Snapshots { get; }
    public IList SelectedItems { get; set; }
  }

  [SolutionComponent]
  public class DotTraceVSIntegrationVM : IDotTraceVSIntegrationVM
  {
    public DotTraceVSIntegrationVM(JetBrains.Profiler.ProfilingSessions.RecentSnapshots.IRecentSnapshotsCollection snapshots)
    {
      Data = new SnapshotListVM(snapshots);
    }

    public object Data { get; }
  }
}

namespace JetBrains.dotTraceInstant.ViewModel.Interface.ToolWindows
{
  public interface IVSThreadsToolWindowVM { }

  [SnapshotComponent]
  public class ThreadsToolWindowVM : IVSThreadsToolWindowVM { }
}

namespace JetBrains.DotTrace.ViewModel.EventCollector
{
  public interface IEventTableVM { }

  [SnapshotComponent]
  public class EventTableVM : IEventTableVM { }
}

namespace JetBrains.Timeline.ViewModel.SnapshotComponents.Local.UIInteractive.Table
{
  public class TableVM { }

  /// <summary>The snapshot's tables, one per expander key.</summary>
  [SnapshotComponent]
  public class TablesBuilder
  {
    public TableVM GetTable(ExpanderKey key) => new TableVM();
  }
}

namespace JetBrains.dotTraceInstant.ViewModel.SnapshotComponents.Timeline
{
  /// <summary>The containers of the snapshot's viewport: its threads and its summary.</summary>
  [SnapshotComponent]
  public class VsViewportDependentComponentContainer
  {
    public VsViewportDependentComponentContainer(IComponentContainer snapshotContainer)
    {
      ThreadsContainer = snapshotContainer;
      SummaryContainer = snapshotContainer;
    }

    public IComponentContainer ThreadsContainer { get; }
    public IComponentContainer SummaryContainer { get; }
  }
}

namespace JetBrains.Common.Util.Metadata
{
  /// <summary>A function's id in a snapshot.</summary>
  public struct FunctionUIDm
  {
    public FunctionUIDm(int id) { Id = id; }
    public int Id { get; }
    public static FunctionUIDm Invalid => new FunctionUIDm(-1);
  }
}

namespace JetBrains.DotTrace.DataStructures.Navigation
{
  public interface INavigateToCode
  {
    void NavigateToSingleMatchSilently(FunctionUIDm function);
  }

  /// <summary>The IDE's navigation to a function's source; here it prints the function.</summary>
  [SnapshotComponent]
  public class NavigateToCode : INavigateToCode
  {
    public void NavigateToSingleMatchSilently(FunctionUIDm function) => Console.WriteLine("[source] function " + function.Id);
  }
}

namespace JetBrains.DotTrace.Features.SourceView
{
  public interface ISourceViewFuidProvider
  {
    IDataProvider<FunctionUIDm> Fuid { get; }
  }

  public interface ISourceViewUpdater
  {
    void Navigate(FunctionUIDm function);
  }

  /// <summary>The function selected in the snapshot's views; the source view that would show it is not rendered here.</summary>
  [SnapshotComponent]
  public class SourceView : ISourceViewFuidProvider, ISourceViewUpdater
  {
    public IDataProvider<FunctionUIDm> Fuid { get; } = new DataController<FunctionUIDm>();
    public void Navigate(FunctionUIDm function) { }
  }
}

namespace JetBrains.DotTrace.UI.CallTree.Search
{
  public interface ICallTreeWindowActivator
  {
    void Activate();
  }

  /// <summary>The profiler's action that shows the call tree pane.</summary>
  [Action("DotInstantShowCallTree", "Show call tree")]
  public class DotInstantShowCallTree : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) =>
      context.TryGetComponent<ICallTreeWindowActivator>() != null;

    public void Execute(IDataContext context, DelegateExecute nextExecute) => context.TryGetComponent<ICallTreeWindowActivator>().Activate();
  }
}
