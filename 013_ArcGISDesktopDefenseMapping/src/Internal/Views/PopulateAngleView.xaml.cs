/*
 * Code-behind that, on first load, passes the tree control's data context to the
 * PopulateAngleViewModel as its TreeViewModel.
 */
using ArcGIS.Desktop.DefenseMapping.Internal.ViewModels;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.DefenseMapping.ViewModels;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Views
{
    /// <summary>
    /// Interaction logic for PopulateAngleView.xaml
    /// </summary>
    internal partial class PopulateAngleView : UserControl
    {
        public PopulateAngleView()
        {
            InitializeComponent();
            this.Loaded += PopulateAngleView_Loaded;
        }

        private void PopulateAngleView_Loaded(object sender, RoutedEventArgs e)
        {
            PopulateAngleViewModel nnvm = this.DataContext as PopulateAngleViewModel;
            // Assignment is skipped for other data context types or once a tree model is set, so
            // reloads keep the first one; a non-TreeViewModel tree context stores null.
            if (nnvm != null && nnvm.TreeViewModel == null)
            {
                nnvm.TreeViewModel = this.TreeView.DataContext as TreeViewModel;
            }
        }
    }
}
