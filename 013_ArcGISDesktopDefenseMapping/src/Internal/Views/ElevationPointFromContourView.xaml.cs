/*
 * Code-behind that links the view model to the tree's own view model on load, starts filling the
 * tree and lets Escape request cancellation of that fill.
 */
using ArcGIS.Desktop.DefenseMapping.Internal.ViewModels;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Views
{
    /// <summary>
    /// Interaction logic for ElevationPointFromContourView.xaml
    /// </summary>
    internal partial class ElevationPointFromContourView : UserControl
    {
        public ElevationPointFromContourView()
        {
            InitializeComponent();
            // Loaded can fire more than once when the control re-enters the visual tree; the
            // handler's TreeViewModel null check limits population to the first time.
            this.Loaded += this.ElevationPointFromContourView_Loaded;
            this.KeyDown += this.ElevationPointFromContourView_KeyDown;
        }

        private void ElevationPointFromContourView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                ElevationPointFromContourViewModel mm = (this.DataContext as ElevationPointFromContourViewModel);
                // Escape only sets a flag for the code that reads CancelPopulatingTree, and it is
                // ignored before the tree model is attached.
                if (mm != null && mm.TreeViewModel != null)
                    mm.CancelPopulatingTree = true;
            }
        }

        private async void ElevationPointFromContourView_Loaded(object sender, RoutedEventArgs e)
        {
            ElevationPointFromContourViewModel epfvm = this.DataContext as ElevationPointFromContourViewModel;
            if (epfvm != null && epfvm.TreeViewModel == null)
            {
                epfvm.TreeViewModel = this.TreeView.DataContext as TreeViewModel;
                // The tree model is assigned before the await, so a second Loaded during
                // population sees it set and does not start another fill.
                await epfvm.PopulateTreeAsync(null);
            }
        }
    }
}
