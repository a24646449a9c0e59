using ArcGIS.Desktop.LocationReferencing.Utilities;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.LocationReferencing
{
    /// <summary>
    /// Interaction logic for RenameRouteView.xaml
    /// </summary>
    internal partial class RenameRouteView : BaseRouteEditView<RenameRouteViewModel>
    {
        private bool isInitialized = false;

        /// <summary>
        /// View model setup is deferred to the Loaded handler.
        /// </summary>
        public RenameRouteView()
        {
            InitializeComponent();
        }

        private void RenameRouteView_Loaded(object sender, RoutedEventArgs e)
        {
            // Did this because initializing the viewmodel in the constructor raises an error.
            //    There was an error opening the DisplayTable viewmodel within the view constructor due to a 
            //    timing/threading issue with the webservice.
            if (!isInitialized)
            {
                // Init is deferred to Loaded for the same timing/threading reason, and runs once.
                ViewModel.Init();
                isInitialized = true;
            }
        }

        private void mainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Child controls are resized from the current width of the label column, so they
            // follow the label width whenever the grid size changes.
            ResourceUtilities.ResizeChildControls(mainGrid, mainGrid.ColumnDefinitions[0].ActualWidth, 7);
        }
    }
}
