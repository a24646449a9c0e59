/*
 * Forwards two mouse gestures from a WPF user control: releasing the left button over a list box
 * passes its selected item to the bound CompositeCheckViewModel's AddCheck, and double-clicking a
 * grid cell opens the composite check rule of that row's item. Any unexpected sender, context or
 * item type is silently ignored.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.DataReviewer;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// Interaction logic for CompositeCheckView.xaml
    /// </summary>
    internal partial class CompositeCheckView : UserControl
    {
        public CompositeCheckView()
        {
            InitializeComponent();
        }

        private void ListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs a)
        {
            ListBox lb = sender as ListBox;
            if (lb != null)
            {
                CompositeCheckViewModel cListVM = this.DataContext as CompositeCheckViewModel;
                if (cListVM != null)
                {
                    // SelectedItem is read on every release, so clicking an item that is already
                    // selected calls AddCheck with it again.
                    CompositeCheckViewModel.CompositeCheckItem selectedItem = lb.SelectedItem as CompositeCheckViewModel.CompositeCheckItem;
                    if (selectedItem != null)
                    {
                        cListVM.AddCheck(selectedItem);
                    }
                }
            }
        }

        private void CompositeRule_Datagrid_MouseDoubleClick(object sender, MouseButtonEventArgs a)
        {
            DataGridCell cell = sender as DataGridCell;
            if (cell != null)
            {
                // A grid cell's DataContext is its row item, which is how the clicked row is
                // found.
                CompositeCheckViewModel.ValidationCheckItem check = cell.DataContext as CompositeCheckViewModel.ValidationCheckItem;
                if (check != null)
                {
                    DataReviewerModule.OpenCompositeCheckRule(check.CompositeCheckModel);
                }
            }
        }
    }
}
