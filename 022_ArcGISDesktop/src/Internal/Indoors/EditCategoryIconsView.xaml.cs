/*
 * Hosts the icon-editing panel. It is either built bare or given its view model as data context,
 * and once WPF has loaded it, it asks whatever EditCategoryPropertyBaseViewModel sits in that data
 * context to initialize itself.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
    /// <summary>
    /// Interaction logic for EditCategoryIconsView.xaml
    /// </summary>
    internal partial class EditCategoryIconsView : EditCategoryPropertyBaseView
    {
        public EditCategoryIconsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The ref argument is only read here. It becomes the data context that the Loaded handler
        /// initializes later.
        /// </summary>
        public EditCategoryIconsView(ref EditCategoryIconsViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;

        }

        /// <summary>
        /// Initialization waits for Loaded, and a data context of any other type is skipped.
        /// </summary>
        private void EditCategoryIconsView_Loaded(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as EditCategoryPropertyBaseViewModel;
            if (viewModel != null)
                viewModel.Initialize();
        }
    }
}
