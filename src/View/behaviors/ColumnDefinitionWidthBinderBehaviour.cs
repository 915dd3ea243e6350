/*
 * Binds each column width of a tree grid two-way to the Value of the writeable notifier at the
 * same index in Notifiers. Bindings are applied whenever Notifiers is set while attached or the
 * grid's column collection changes; attaching only subscribes to column changes, so bindings wait
 * for one of those events.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interactivity;
using JetBrains.Common.Util.DataPipes;
using JetBrains.UI.Controls.TreeGrid.Revised;

namespace JetBrains.dotTrace.VS.Product.View.behaviors
{
  public class ColumnDefinitionWidthBinderBehaviour : Behavior<TreeGridView>
  {
    /// <summary>
    /// Defaults to null; the change callback runs TrySetBindings only once the behaviour is
    /// attached.
    /// </summary>
    public static readonly DependencyProperty NotifiersProperty = DependencyProperty.Register("Notifiers",
        typeof(IList<IWriteableDataNotifier<GridLength>>), typeof(ColumnDefinitionWidthBinderBehaviour), new PropertyMetadata(null, OnNotifiersChanged));

    private static void OnNotifiersChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
    {
      var behaviour = dependencyObject as ColumnDefinitionWidthBinderBehaviour;
      if (behaviour != null && behaviour.AssociatedObject != null)
        behaviour.TrySetBindings();
    }

    public IList<IWriteableDataNotifier<GridLength>> Notifiers
    {
      get { return (IList<IWriteableDataNotifier<GridLength>>)GetValue(NotifiersProperty); }
      set { SetValue(NotifiersProperty, value); }
    }

    protected override void OnAttached()
    {
      AssociatedObject.ColumnDefinitions.CollectionChanged += OnColumnDefinitionsChanged;
    }

    private void OnColumnDefinitionsChanged(object sender, NotifyCollectionChangedEventArgs args)
    {
      TrySetBindings();
    }

    private void TrySetBindings()
    {
      if (AssociatedObject == null) return;
      // Nothing is bound unless both lists exist, are non-empty and have equal counts: 3 columns
      // and 3 notifiers bind column i to notifiers[i], while 3 columns and 2 notifiers bind
      // nothing and leave earlier bindings in place.
      var defs = AssociatedObject.ColumnDefinitions;
      var notifiers = Notifiers;
      if (defs == null || notifiers == null || defs.Count != notifiers.Count || defs.Count == 0)
        return;


      for (int i = 0; i < defs.Count; i++)
      {
        var column = defs[i];
        var binding = new Binding("Value")
        {
          Source = notifiers[i],
          Mode = BindingMode.TwoWay
        };
        // SetBinding replaces any binding already on the column's width, so repeated calls do not
        // stack.
        BindingOperations.SetBinding(column, TreeGridColumnDefinition.WidthProperty, binding);
      }
    }

    protected override void OnDetaching()
    {
      AssociatedObject.ColumnDefinitions.CollectionChanged -= OnColumnDefinitionsChanged;
    }
  }
}
