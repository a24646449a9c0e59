/*
 * On first load, gives the view model the tree control's data context as its TreeViewModel, so the
 * view model can reach the tree built in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.DefenseMapping.Internal.ViewModels;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Views
{
    /// <summary>
    /// Interaction logic for GeoNameToFeatureView.xaml
    /// </summary>
    internal partial class GeoNameToFeatureView : UserControl
    {
        public GeoNameToFeatureView()
        {
            InitializeComponent();
            this.Loaded += GeoNameToFeatureView_Loaded;
        }

        private void GeoNameToFeatureView_Loaded(object sender, RoutedEventArgs e)
        {
            GeoNameToFeatureViewModel gntfvm = this.DataContext as GeoNameToFeatureViewModel;
            // The null check keeps an existing tree model when Loaded fires again; unlike the
            // contour view, this does not start a population.
            if (gntfvm != null && gntfvm.TreeViewModel == null)
            {
                gntfvm.TreeViewModel = this.TreeView.DataContext as TreeViewModel;
            }
        }
    }
}
