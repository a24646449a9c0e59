/*
 * Code-behind for a panel view that routes two UI events to the overview view model. When a combo
 * box changes selection, the model that was deselected is handed to
 * ResetOverviewPanelModelParameters. When the flow canvas loads, its Image children become the
 * view model's image list and are then refreshed. The remaining load handlers have empty bodies.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ComboBox = System.Windows.Controls.ComboBox;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>
    /// Interaction logic for CompareParamsPanelView.xaml
    /// </summary>
    public partial class CompareParamsPanelView : UserControl
    {
        public CompareParamsPanelView()
        {
            InitializeComponent();          
        }

        // resetting convenient controls when the combobox changes selections
        private void OverviewParamsModel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // If the sender is not a ComboBox, control is null and ctx below is also null, so no
            // reset happens.
            ComboBox control = sender as ComboBox;
            if (control != null && control.SelectedIndex < 0)
                return; // Ignore this combo box selection change - can happen when active map changes and compare params panel is open..

            // Only the first removed item is considered. No removed items, or one that is not a
            // ModelInfo, gives null and skips the reset.
            var removedModel = (e.RemovedItems != null && e.RemovedItems.Count > 0) ? e.RemovedItems[0] as CompareParameters.ModelInfo : null;

            var ctx = (control != null) ? control.DataContext as OverviewParametersViewModel : null;           
            if (ctx != null && removedModel != null)
            {
              ctx.ResetOverviewPanelModelParameters(removedModel);  
            }
        }

        private void OverviewParamsCriteriaInfo_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void OverviewParamsSuitabilityInfo_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void OverviewParamsFlow_Loaded(object sender, RoutedEventArgs e)
        {
            // The sender is expected to be a Canvas whose DataContext is the overview view model;
            // otherwise nothing is assigned.
            var canvas = sender as Canvas;
            var ctx = (canvas != null) ? canvas.DataContext as OverviewParametersViewModel : null;
            if (canvas != null && canvas.Children != null && ctx != null)
            {
                // Image children are collected in child order, and any other child type is
                // dropped; the list is stored before RefreshOverviewImages runs so the refresh
                // works on these controls.
                ctx.OverviewImages = canvas.Children.OfType<System.Windows.Controls.Image>().ToList();
                ctx.RefreshOverviewImages();
            }
        }

        private void OverviewParamsLocateInfo_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void OverviewParamsLocateRegionInfo_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
