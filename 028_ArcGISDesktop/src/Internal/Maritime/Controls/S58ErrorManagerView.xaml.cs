/*
 * Code-behind for the S58 error manager control, turning UI events into calls on the
 * S58ErrorManagerVM taken from each control's DataContext. Tree selection drives two detail
 * panels: a check node fills only the check details, an error node fills both the check and source
 * details, and a feature error node is also flashed on the map. A change in either combo box asks
 * the view model to refresh the product selection. Opening the product or series drop-down
 * re-reads products from the selected source's database before the list is filled.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Maritime.Resources;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using TreeView = System.Windows.Controls.TreeView;
using ComboBox = System.Windows.Controls.ComboBox;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    public partial class S58ErrorManagerView : UserControl
    {
		public S58ErrorManagerView()
        {
            InitializeComponent();
		}
		
        private void s58ErrorTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The details panel is shown first so any non-null selection displays it; only the
            // null case below hides it again.
            if (this.detailsGrid.Visibility != Visibility.Visible)
                this.detailsGrid.Visibility = Visibility.Visible;

            TreeView TreeView = (TreeView)sender;
            // A null selection collapses the details and stops, so the details for an earlier item
            // are not left on screen.
            if(TreeView.SelectedItem == null)
            {
                this.detailsGrid.Visibility = Visibility.Collapsed;
                return;
            }

            S58CheckNode selectedS58Check = TreeView.SelectedItem as S58CheckNode;
            if (selectedS58Check != null)
            {
                this.s58ErrorDetails.DataContext = selectedS58Check.S58Check;
                // Only error nodes fill the source panel, so it is hidden for a check node.
                sourceDetails.Visibility = Visibility.Collapsed;
            }
            else
            {
                var selectedError = TreeView.SelectedItem as ErrorNode;
                if (selectedError != null)
                {
                    // An error shows the details of its parent check, while the error itself is
                    // bound to the source panel.
                    this.s58ErrorDetails.DataContext = selectedError.ParentCheckNode.S58Check;
                    this.sourceDetails.DataContext = selectedError;
                    this.sourceDetails.Visibility = Visibility.Visible;

                    //flash the feature in the map
                    S58ErrorManagerVM vm = (S58ErrorManagerVM)TreeView.DataContext;
                    // Only FENode errors are flashed; other error nodes just update the panels.
                    if(selectedError is FENode)
                    {
                        vm.FlashCmd.Execute(selectedError as FENode);
                    }                    
                }
            }
        }

        private void productsSourceCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(((ComboBox)sender).DataContext is S58ErrorManagerVM viewModel)
            {
                //the cmd parameter can contain the new item but we will ignore it. Just grab the new SelectedProductsSource again
                viewModel.RefreshProductSelection(false);
            }
        }    

        private void seriesCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).DataContext is S58ErrorManagerVM viewModel)
            {
                //the cmd parameter can contain the new item but we will ignore it. Just grab the new SelectedProductsSource again
                viewModel.RefreshProductSelection(false);
            }
        }

        private void searchBar_Search(object sender, RoutedEventArgs e)
        {
            SearchTextBox searchBar = (SearchTextBox)sender;
            (searchBar.DataContext as S58ErrorManagerVM).SearchErrorTree(searchBar.Text);
        }

        private void productsSourceCombobox_DropDownOpened(object sender, EventArgs e)
        {
            // Opening the source list reloads sources from the current map and updates the
            // invalid-configuration status.
            if (((ComboBox)sender).DataContext is S58ErrorManagerVM viewModel)
            {
                viewModel.LoadProductsFromCurrentMapAsync();
                viewModel.RefreshInvalidConfigStatus();
            }
        }

        private async void productsCombobox_DropDownOpened(object sender, EventArgs e)
        {
            // A DataContext that is not the view model makes the handler return without doing
            // anything.
            if (!(((ComboBox)sender).DataContext is S58ErrorManagerVM viewModel)) return;

            viewModel.RefreshInvalidConfigStatus();

            ProductsSourceVM productsSourceVM = viewModel.SelectedProductsSource;
            if (productsSourceVM == null) return;

            // As an async void handler it has no caller to receive exceptions, so database or
            // population failures are caught here and shown in a message box.
            try
            {
                // Products are read from the database on each opening, keyed by Guid, and then
                // passed to the product collection.
                Dictionary<Guid, Tuple<long, string, string>> products = await productsSourceVM.GetProductsFromDB();
                await productsSourceVM.PopulateProductCollection(products);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, VerifiedRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Unlike the product list, the invalid-configuration status is not refreshed here, and the
        /// series collection is filled synchronously from the same product data.
        /// </summary>
        private async void seriesCombobox_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
			
            ProductsSourceVM productsSourceVM = (comboBox.DataContext as S58ErrorManagerVM)?.SelectedProductsSource;
            if (productsSourceVM == null) return;

            try
            {
                Dictionary<Guid, Tuple<long, string, string>> products = await productsSourceVM.GetProductsFromDB();
                productsSourceVM.PopulateSeriesCollection(products);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, VerifiedRes.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
