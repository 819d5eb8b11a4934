/*
 * Clears the data bindings in a content tree, children before their parent. It descends through
 * ContentControl content, ItemsControl items, Decorator children and Panel children, taking the
 * first type that matches; any other element only has its own bindings cleared.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Utilities.Disposer
{
    public class BindingDisposer
    {
        public void ClearBindingsRecursive(DependencyObject dependencyObject)
        {
            if (dependencyObject == null)
            {
                return;
            }
            else if (dependencyObject is ContentControl)
            {
                ClearBindingsRecursive(((ContentControl)dependencyObject).Content as DependencyObject);
            }
            else if (dependencyObject is ItemsControl)
            {
                // Only items that are themselves DependencyObjects are visited; the cast turns
                // plain data items into null, which returns at once.
                foreach (var item in ((ItemsControl)dependencyObject).Items)
                {
                    ClearBindingsRecursive(item as DependencyObject);
                }
            }
            else if (dependencyObject is Decorator)
            {
                ClearBindingsRecursive(((Decorator)dependencyObject).Child);
            }
            else if (dependencyObject is Panel)
            {
                foreach (var item in ((Panel)dependencyObject).Children)
                {
                    ClearBindingsRecursive(item as DependencyObject);
                }
            }
            BindingOperations.ClearAllBindings(dependencyObject);
        }
    }
}
