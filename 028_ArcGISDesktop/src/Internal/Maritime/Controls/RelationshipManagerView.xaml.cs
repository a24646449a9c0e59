/*
 * Code-behind for a tree view of relationships. Both a mouse press on a tree item and the opening
 * of the tree's context menu reset the view model's creation count and its two completion flags.
 * This clears status left by an earlier add or remove action before the user starts the next one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    /// <summary>
    /// Interaction logic for RelationshipManagerView.xaml
    /// </summary>
    public partial class RelationshipManagerView : UserControl
    {
        public RelationshipManagerView()
        {
            InitializeComponent();
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
        }

        private void TreeViewItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The pattern match skips the reset when DataContext is null or of another type.
            if (DataContext is RelationshipManagerVM vm)
            {
                // Reset the completed values.
                vm.RelationshipCreationCount = 0;
                vm.AddRelationshipCompleted = false;
                vm.RemoveBrokenRelationshipsCompleted = false;
            }
        }

        private void TreeView_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // This runs the same reset as the mouse-press handler, which covers menus opened from
            // the keyboard as well as by mouse.
            if (DataContext is RelationshipManagerVM vm)
            {
                // Reset the completed values.
                vm.RelationshipCreationCount = 0;
                vm.AddRelationshipCompleted = false;
                vm.RemoveBrokenRelationshipsCompleted = false;
            }
        }
    }
}
