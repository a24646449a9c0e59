/*
 * Code-behind for a version-change dialog: it focuses the window on load, stops clicks on the
 * current version's text, and confirms through the view model on double-click.
 */
using ArcGIS.Desktop.Internal.Mapping.DesignView.Versioning;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Table.ChangeVersion
{
    /// <summary>
    /// Interaction logic for ChangeVersionDialogView.xaml
    /// </summary>
    internal partial class ChangeVersionDialogView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {
        public ChangeVersionDialogView()
        {
            InitializeComponent();
        }

        private void ChangeVersionDialogView_OnLoaded(object sender, RoutedEventArgs e)
        {
            //Sets a logical focus on this item
            Focus();
        }

        private void EventSetter_OnHandler(object sender, MouseButtonEventArgs e)
        {
            var vm = (sender as TextBlock)?.DataContext as VersionViewModel;
            // Marking the click handled stops it from routing further, so the current version's
            // entry ignores the mouse.
            if (vm != null && vm.IsCurrentVersion)
                e.Handled = true;
        }

        private void Item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem item = sender as TreeViewItem;
            // An unselected item is ignored, so only the selected item confirms; a sender that is
            // not a tree item still confirms.
            if (item != null && !item.IsSelected)
                return;
            
            if (DataContext is ChangeVersionDialogViewModel vm)
                vm.OnOK();
        }
    }
}
