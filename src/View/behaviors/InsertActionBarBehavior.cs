/*
 * Fills a grid with action bar elements when attached: the creator receives the grid, the action
 * group type and a callback that adds each produced element as a child. On detaching every child
 * of the grid is removed, not only those the creator added.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using JetBrains.UI.Extensions;
using JetBrains.dotTraceInstant.ViewModel.Interface;

namespace JetBrains.dotTrace.VS.Product.View.behaviors
{
    internal class InsertActionBarBehavior : Behavior<Grid>
    {
        public static readonly DependencyProperty ActionBarCreatorProperty =
            DependencyProperty.Register("ActionBarCreator", typeof (IActionBarCreator), typeof (InsertActionBarBehavior),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty ActionGroupTypeProperty =
            DependencyProperty.Register("ActionGroupType", typeof (Type), typeof (InsertActionBarBehavior),
                                        new PropertyMetadata(null));


        public IActionBarCreator ActionBarCreator
        {
            get { return (IActionBarCreator) GetValue(ActionBarCreatorProperty); }
            set { SetValue(ActionBarCreatorProperty, value); }
        }

        public Type ActionGroupType
        {
            get { return (Type) GetValue(ActionGroupTypeProperty); }
            set { SetValue(ActionGroupTypeProperty, value); }
        }

        /// <summary>
        /// ActionBarCreator must be set before attachment because it is dereferenced without a null
        /// check; later changes to either property have no effect.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            ActionBarCreator.Create(AssociatedObject, ActionGroupType, element => AssociatedObject.AddChild(element));
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Children.Clear();

            base.OnDetaching();
        }
    }
}
