using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Core.Geometry;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Core
{
    /// <summary>
    /// Interaction logic for AuthenticationBackstage.xaml
    /// </summary>
    ///
    internal partial class AuthenticationBackstage : UserControl
    {
        public AuthenticationBackstage()
        {
            InitializeComponent();
        }

        private void removeOAuthItem_Click(object sender, RoutedEventArgs e)
        {
            // Get the item from the sender
            var menuItem = sender as MenuItem;

            DependencyObject? parent = null;
            if (sender is MenuItem sender_menuItem)
            {
                parent = sender_menuItem.Parent;
            }

            // Parent is the ContextMenu, the clicked ListBoxItem is the PlacementTarget
            var listBoxItem = (parent as ContextMenu)?.PlacementTarget as FrameworkElement;
            // Walks up from the placement target to find the owning ListBox. The result is null
            // when the menu has no placement target.
            var listBox = FindParent<ListBox>(listBoxItem);
            // list with only one item :-(
            if (listBox?.Items.Count == 1)
            {
                //reset initial dialog focus
                Keyboard.Focus(addOneDriveButton);
            }
            // The menu item inherits the ContextMenu's DataContext, which is the clicked entry's
            // view model.
            var oAuthItemViewModel = ((FrameworkElement)menuItem).DataContext // <- ContextMenu DataContext
                as OAuthItemViewModel;
            oAuthItemViewModel?.RemoveOAuthCmd.Execute(null);
        }

        /// <summary>
        /// Returns the child itself if it already matches, and null when the parent chain ends
        /// without a match.
        /// </summary>
        private T? FindParent<T>(DependencyObject? child) where T : DependencyObject
        {
            //walk up the visual tree, starting with the item itself
            while (child != null)
            {
                //check if the item matches the type we're looking for
                if (child is T match)
                {
                    return match;
                }

                //get parent item
                child = VisualTreeHelper.GetParent(child);
            }

            //we've reached the end of the tree
            return null;
        }

        private void OneDriveItemsDiscardCheckout_Button_Click(object sender, RoutedEventArgs e)
        {
            var vm = new OneDriveItemsDiscardCheckoutViewModel();
            // A new view model is created for each click. Showing the dialog is marshalled to the
            // application dispatcher when the click is handled off the UI thread.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DialogManager.ShowDialog(vm);
                });
            }
            else
                DialogManager.ShowDialog(vm);
        }
    }
}
