/*
 * Hands the grid's live SelectedItems collection to a snapshot list view model taken from the
 * DataContext, and sets it back to null on detach.
 */
using System.Windows;
using System.Windows.Interactivity;
using JetBrains.dotTraceInstant.ViewModel.Interface;
using JetBrains.UI.Controls.TreeGrid.Revised;

namespace JetBrains.dotTrace.VS.Product.View.behaviors
{
    /// <summary>
    /// just behavior helper for snapshot list view
    /// </summary>
    public class SetSelectedItemsBehaviour : Behavior<TreeGridView>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            // The DataContext is read once here; if it is not an ISnapshotListVM, or changes
            // later, the view model is not updated.
            var vm = AssociatedObject.DataContext as ISnapshotListVM;
            if (vm != null)
                vm.SelectedItems = AssociatedObject.SelectedItems;
        }

        protected override void OnDetaching()
        {
            var vm = AssociatedObject.DataContext as ISnapshotListVM;
            if (vm != null)
                vm.SelectedItems = null;
            base.OnDetaching();
        }
    }
}
