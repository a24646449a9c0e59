/*
 * Hosts the search-field editing panel. It is either built bare or given its view model as data
 * context, and once loaded it asks an EditCategoryPropertyBaseViewModel found in the data context
 * to initialize itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Indoors
{
    /// <summary>
    /// Interaction logic for EditCategorySearchFieldsView.xaml
    /// </summary>
    internal partial class EditCategorySearchFieldsView : EditCategoryPropertyBaseView
    {
        public EditCategorySearchFieldsView()
        {
            InitializeComponent();
        }

        public EditCategorySearchFieldsView(ref EditCategorySearchFieldsViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;

        }

        /// <summary>
        /// Any other data context type is skipped.
        /// </summary>
        private void EditCategorySearchFieldsView_Loaded(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as EditCategoryPropertyBaseViewModel;
            if (viewModel != null)
                viewModel.Initialize();
        }
    }
}
