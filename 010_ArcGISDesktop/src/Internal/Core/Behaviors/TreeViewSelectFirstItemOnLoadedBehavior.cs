/*
 * An attached bool that, when set to true on a TreeView, selects the tree's first top-level item
 * each time the tree raises Loaded; setting it to false removes that handler.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Core.Behaviors
{
    public class TreeViewSelectFirstItemOnLoadedBehavior
    {
        /// <summary>
        /// The registered name SelectFirstItemOnLoaded matches the Get and Set accessor names that
        /// XAML uses, not the field name.
        /// </summary>
        public static readonly DependencyProperty IsSelectFirstItemOnLoadedProperty =
            DependencyProperty.RegisterAttached(
                "SelectFirstItemOnLoaded",
                typeof(bool),
                typeof(TreeViewSelectFirstItemOnLoadedBehavior),
                new UIPropertyMetadata(false, OnSelectFirstItemOnLoadedPropertyChanged));

        public static bool GetSelectFirstItemOnLoaded(TreeView treeView)
        {
            return (bool)treeView.GetValue(IsSelectFirstItemOnLoadedProperty);
        }

        public static void SetSelectFirstItemOnLoaded(TreeView treeView, bool value)
        {
            treeView.SetValue(IsSelectFirstItemOnLoadedProperty, value);
        }

        private static void OnSelectFirstItemOnLoadedPropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            TreeView treeView = depObj as TreeView;
            if (treeView == null)
            {
                return;
            }

            if (!(e.NewValue is bool))
            {
                return;
            }

            // Change callbacks run only when the value actually changes, so setting true
            // repeatedly does not subscribe twice.
            if ((bool)e.NewValue)
            {
                treeView.Loaded += OnTreeViewLoaded;
            }
            else
            {
                treeView.Loaded -= OnTreeViewLoaded;
            }
        }

        static void OnTreeViewLoaded(object sender, RoutedEventArgs e)
        {
            TreeView treeView = sender as TreeView;
            if (treeView == null)
            {
                return;
            }

            if (treeView.HasItems)
            {
                // ContainerFromItem returns null when the first item's container has not been
                // generated yet, and then nothing is selected. Only top-level item zero is ever
                // considered.
                if (treeView.ItemContainerGenerator.ContainerFromItem(treeView.Items[0]) is TreeViewItem treeViewItem)
                {
                    treeViewItem.IsSelected = true;
                }
            }
        }
    }
}
