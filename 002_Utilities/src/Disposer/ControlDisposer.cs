/*
 * Tears down a content tree bottom-up: each branch first recurses into a child and then detaches
 * it from its parent, so the subtree is emptied. ContentControl content and Decorator children are
 * set to null and Panel children are removed one by one. ItemsControl items are either removed or
 * dropped by clearing ItemsSource.
 */
using System.Windows;
using System.Windows.Controls;

namespace Utilities.Disposer
{
    public class ControlDisposer
    {
        public void RemoveControlsRecursive(DependencyObject dependencyObject)
        {
            if (dependencyObject == null)
            {
                return;
            }
            else if (dependencyObject is ContentControl)
            {
                var contentControl = (ContentControl)dependencyObject;
                RemoveControlsRecursive(contentControl.Content as DependencyObject);
                contentControl.Content = null;
            }
            else if (dependencyObject is ItemsControl)
            {
                var itemsControl = (ItemsControl)dependencyObject;
                // Items cannot be removed while ItemsSource is set, so a bound control is emptied
                // by clearing ItemsSource after the loop instead.
                bool hasItemSource = itemsControl.ItemsSource != null;
                // Iterating from the end keeps the remaining indexes valid as each item is
                // removed.
                for (var i = itemsControl.Items.Count - 1; i >= 0; i--)
                {
                    var item = itemsControl.Items[i];
                    RemoveControlsRecursive(item as DependencyObject);
                    if (!hasItemSource) itemsControl.Items.Remove(item);
                }
                if (hasItemSource) itemsControl.ItemsSource = null;
            }
            else if (dependencyObject is Decorator)
            {
                var decorator = (Decorator)dependencyObject;
                RemoveControlsRecursive(decorator.Child);
                decorator.Child = null;
            }
            else if (dependencyObject is Panel)
            {
                var panel = (Panel)dependencyObject;
                for (var i = panel.Children.Count - 1; i >= 0; i--)
                {
                    var item = panel.Children[i];
                    RemoveControlsRecursive(item);
                    panel.Children.Remove(item);
                }
            }
        }
    }
}
