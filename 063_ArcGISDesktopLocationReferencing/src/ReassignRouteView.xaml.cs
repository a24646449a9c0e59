using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
    /// <summary>
    /// Interaction logic for the Reassign Route View (First Screen)
    /// This uses the Generic View
    /// Although the order of the XAML code in this view is <Source Route> first and <Target Route> second, 
    /// the viewModel is named <Reassign and ReassignTo> to match the existing Line Designer and SQL names.
    /// </summary>
    internal partial class ReassignRouteView : BaseRouteEditView<ReassignRouteViewModel>
    {
        private bool isInitialized;

        /// <summary>
        /// Constructor for Re-assign Route View 
        /// </summary>
        public ReassignRouteView()
            : base()
        {
            InitializeComponent();
            // The view model keeps back-references to this view and to the route id control's view
            // model. InitializeComponent must run first, or RouteIdControl would still be null
            // here.
            ViewModel.ReassignRouteView = this;
            ViewModel.RouteIdViewModel = this.RouteIdControl.DataContext as RouteIdControlViewModel;

            // set default visibility
            ChangeToRouteNameVisibility();
        }

        /// <summary>
        /// Control Loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReassignRouteView_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, for example when the view is re-shown, so the flag
            // makes sure ViewModel.Init runs only once for each view instance.
            if (!isInitialized)
            {
                ViewModel.Init();
                isInitialized = true;
            }
        }

        /// <summary>
        /// When the network combo box selection changes 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Network_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChangeToRouteNameVisibility(ViewModel.SelectedNetworkLayer);
        }

        /// <summary>
        /// For double click in DateTimePicker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <seealso cref="System.Windows.FrameworkElement.MouseDoubleClick" />
        private void DateTimePicker_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.EnsureDefaultDate(sender as DateTimePicker);
        }

        #region Focus Events And Overrides
        /// <summary>
        /// Sets the focus to the control that has loaded on the first tab
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FocusOnLoaded(object sender, RoutedEventArgs e)
        {
            UIElement element = sender as UIElement;

            if (element == null)
                return;

            // Focus is set later through the dispatcher so that it is applied after layout
            // finishes. Every measure box uses this handler, so the box that loads last ends up
            // with focus.
            base.Dispatcher.BeginInvoke((Action)(() =>
            {
                element.SetValue(FocusManager.FocusedElementProperty, element);
            }));
        }

        ///<summary>
        ///Moves the focus to the next element when the Enter key is released
        ///</summary>
        private void OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement elementWithFocus = Keyboard.FocusedElement as UIElement;

                if (elementWithFocus != null)
                {
                    elementWithFocus.MoveFocus(request);
                }
            }
        }
        #endregion

        #region Item Selection on MouseDown
        /// <summary>
        /// For mouse down in Source RouteId
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <seealso cref="System.Windows.FrameworkElement.MouseDown" />
        private void SourceRouteId_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// For mouse down in Source FromMeasure
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <seealso cref="System.Windows.FrameworkElement.MouseDown" />
        private void SourceFromMeasure_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ReassignRouteViewModel vmodel = this.DataContext as ReassignRouteViewModel;
            LocationReferencingExtension ext =
                ArcGIS.Desktop.Internal.LocationReferencing.LocationReferencingModule.
                LocationReferencing.LRExtension;
            // Clicking into either source measure box makes the source route the current route on
            // the extension, so that measures picked on the map apply to that route.
            ext.SelectedRouteId = vmodel.RouteId;
        }

        /// <summary>
        /// For mouse down in Source ToMeasure
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <seealso cref="System.Windows.FrameworkElement.MouseDown" />
        private void SourceToMeasure_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ReassignRouteViewModel vmodel = this.DataContext as ReassignRouteViewModel;
            LocationReferencingExtension ext =
                ArcGIS.Desktop.Internal.LocationReferencing.LocationReferencingModule.
                LocationReferencing.LRExtension;
            ext.SelectedRouteId = vmodel.RouteId;
        }

        /// <summary>
        /// For mouse down in Target RouteId
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <seealso cref="System.Windows.FrameworkElement.MouseDown" />
        private void TargetRouteId_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// For mouse down in Target to FromMeasure
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <seealso cref="System.Windows.FrameworkElement.MouseDown" />
        private void TargetFromMeasure_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ReassignRouteViewModel vmodel = this.DataContext as ReassignRouteViewModel;
            LocationReferencingExtension ext =
                ArcGIS.Desktop.Internal.LocationReferencing.LocationReferencingModule.
                LocationReferencing.LRExtension;
            // The target measure handlers publish the target route name instead. This dereferences
            // RouteIdViewModel, which is only assigned from the control's DataContext in the
            // constructor.
            ext.SelectedToRouteName = vmodel.RouteIdViewModel.RouteName;
        }

        /// <summary>
        /// For mouse down in ToRouteId ToMeasure
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <seealso cref="System.Windows.FrameworkElement.MouseDown" />
        private void TargetToMeasure_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ReassignRouteViewModel vmodel = this.DataContext as ReassignRouteViewModel;
            LocationReferencingExtension ext =
                ArcGIS.Desktop.Internal.LocationReferencing.LocationReferencingModule.
                LocationReferencing.LRExtension;
            ext.SelectedToRouteName = vmodel.RouteIdViewModel.RouteName;
        }
        #endregion Item Selection on MouseDown

        private void ContentControl_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void ContentControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        public void ChangeToRouteNameVisibility(LrsLayerInfo selectedNetworkLayer = null)
        {
            // here if the network has linename, set routeName to From Route Name, display to route name
            if (selectedNetworkLayer != null && selectedNetworkLayer.Network != null && selectedNetworkLayer.Lrs != null && txtToRouteName != null && selectToRouteName != null && lblRouteName != null)
            {
                GridLength gridlength;

                // Check if the RouteId should be read-only
                bool? isReadOnly = null;
                // A NetworkId of -1 leaves isReadOnly null, so the route id control keeps whatever
                // read-only state it already has. For any other id the input is read-only exactly
                // when the network auto-generates route ids.
                if (this.ViewModel.SelectedNetworkLayer.Network.NetworkId != -1)
                {
                    // UMR50708 we want to disable input only if the Network exists and auto-generation is disabled
                    //          otherwise, keep the control as is (based on "HasRouteMeasureUnit)
                    // UMR43828 if the random generator is used, routes with the same id may exist.
                    //          So we enable the input here to prevent FID and RouteId from being different
                    isReadOnly = !this.ViewModel.SelectedNetworkLayer.Network.AutoGenerateRouteId;
                }

                // A network with no line name field gets no To Route box, and its source route
                // label reads as a plain route name. When the field exists, the screen shows both
                // a From and a To route name.
                if (string.IsNullOrEmpty(selectedNetworkLayer.Network.LineNameFieldName))
                {
                    txtToRouteName.Visibility = Visibility.Hidden;
                    selectToRouteName.Visibility = Visibility.Hidden;
                    lblRouteName.Content = EditRouteViewRes.RouteName;
                    this.DisplayRouteNamesOrIds(false, isReadOnly, lblRouteName, this.lblToRouteName, this.txtRouteName, this.txtToRouteName);

                    gridlength = new GridLength(0, GridUnitType.Pixel);
                }
                else
                {
                    txtToRouteName.Visibility = Visibility.Visible;
                    selectToRouteName.Visibility = Visibility.Visible;
                    lblRouteName.Content = EditRouteViewRes.FromRouteName;
                    this.DisplayRouteNamesOrIds(true, isReadOnly, lblRouteName, this.lblToRouteName, this.txtRouteName, this.txtToRouteName);
                    gridlength = new GridLength(0, GridUnitType.Auto);
                }

                // Rows 10 and 11 hold the line name and line id boxes. A zero pixel height hides
                // them on networks without a line name field, and Auto height shows them again.
                // The row indexes must follow the XAML row layout.
                mainGrid.RowDefinitions[10].Height = gridlength;
                mainGrid.RowDefinitions[11].Height = gridlength;
            }
            else
            {
                // set to default
                if (selectedNetworkLayer == null || selectedNetworkLayer.Lrs == null || selectedNetworkLayer.Network == null)
                {
                    // With no usable network selected, only the source label is reset. The To
                    // Route controls and the line rows keep the visibility they had before.
                    if (lblRouteName != null)
                    {
                        lblRouteName.Content = EditRouteViewRes.FromRoute;
                    }
                }
            }
        }

        #region  TextBox LostFocus
        /// <summary>
        /// When the focus on From Measure Control loses focus,
        /// the entered value will be validated for correct measure format
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FromMeasure_LostFocus(object sender, RoutedEventArgs e)
        {
            // reset
            LocationReferencingExtension ext =
                ArcGIS.Desktop.Internal.LocationReferencing.LocationReferencingModule.LocationReferencing.LRExtension;
            // The stored map point is cleared first. A typed measure then replaces any earlier map
            // click, even when the text does not parse.
            ext.FromMeasurePoint = null;

            // Station series networks parse measures in their own text format. A result of null
            // means the text could not be read, and the measure is then stored as NaN instead of
            // keeping its old value.
            double? fromMeasure = ViewModel.FromMeasureStr.ToNullableDouble(ViewModel.IsStationSeriesNetwork(ViewModel.SelectedNetworkLayer));
            if (fromMeasure != null)
            {
                ViewModel.IsFromMeasureTxtBoxUsed = true;
                ViewModel.FromMeasure = fromMeasure;
                // The text is rewritten in MeasureFormat so the box shows the normalized value.
                // With UpdateSourceTrigger=PropertyChanged, this write goes back through the
                // binding.
                ViewModel.FromMeasureStr = fromMeasure.Value.ToString(ViewModel.MeasureFormat);

                // For a transfer, the typed from measure is also pushed into the first new route
                // attribute record. The to measure goes into the last record, so both ends of the
                // attribute list follow the edited range.
                if (ViewModel.SelectedMethod == ReassignRouteViewRes.Method_TransferToAnotherLine && ext.NewRouteAttributes != null && ext.NewRouteAttributes.Count > 0)
                    (ext.NewRouteAttributes[0] as ServiceContracts.IFieldValuesEdit).Update("FromMeasure", ViewModel.FromMeasure.Value);
            }
            else
            {
                ViewModel.FromMeasure = double.NaN; // reset
            }
        }

        /// <summary>
        /// When the focus on To Measure Control loses focus,
        /// the entered value will be validated for correct measure format
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToMeasure_LostFocus(object sender, RoutedEventArgs e)
        {
            LocationReferencingExtension ext =
                ArcGIS.Desktop.Internal.LocationReferencing.LocationReferencingModule.LocationReferencing.LRExtension;
            ext.ToMeasurePoint = null;

            double? toMeasure = ViewModel.ToMeasureStr.ToNullableDouble(ViewModel.IsStationSeriesNetwork(ViewModel.SelectedNetworkLayer));
            if (toMeasure != null)
            {
                ViewModel.IsToMeasureTxtBoxUsed = true;
                ViewModel.ToMeasure = toMeasure;
                ViewModel.ToMeasureStr = toMeasure.Value.ToString(ViewModel.MeasureFormat);

                if (ViewModel.SelectedMethod == ReassignRouteViewRes.Method_TransferToAnotherLine && ext.NewRouteAttributes != null && ext.NewRouteAttributes.Count > 0)
                    (ext.NewRouteAttributes[ext.NewRouteAttributes.Count - 1] as ServiceContracts.IFieldValuesEdit).Update("ToMeasure", ViewModel.ToMeasure.Value);
            }
            else
            {
                ViewModel.ToMeasure = double.NaN; // reset
            }
        }

        /// <summary>
        /// When the focus on ReassignFromMeasure control loses focus,
        /// the entered value will be validated for correct measure format
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReassignFromMeasure_LostFocus(object sender, RoutedEventArgs e)
        {
            double? reassignFromMeasure = ViewModel.ReassignFromMeasureStr.ToNullableDouble(ViewModel.IsStationSeriesNetwork(ViewModel.SelectedNetworkLayer));
            if (reassignFromMeasure != null)
            {
                ViewModel.ReassignFromMeasure = reassignFromMeasure;
                ViewModel.ReassignFromMeasureStr = reassignFromMeasure.Value.ToString(ViewModel.MeasureFormat);
            }
            else
            {
                ViewModel.ReassignFromMeasure = double.NaN; // reset
            }
        }

        /// <summary>
        /// When the focus on ReassignToMeasure control loses focus,
        /// the entered value will be validated for correct measure format
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReassignToMeasure_LostFocus(object sender, RoutedEventArgs e)
        {
            double? reassignToMeasure = ViewModel.ReassignToMeasureStr.ToNullableDouble(ViewModel.IsStationSeriesNetwork(ViewModel.SelectedNetworkLayer));
            if (reassignToMeasure != null)
            {
                ViewModel.ReassignToMeasure = reassignToMeasure;
                ViewModel.ReassignToMeasureStr = reassignToMeasure.Value.ToString(ViewModel.MeasureFormat);
            }
            else
            {
                ViewModel.ReassignToMeasure = double.NaN; // reset
            }
        }

        #endregion  TextBox LostFocus

        #region Method Combo Control Handlers

        /// <summary>
        /// Resizes the child controls to match the width of the second column
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <seealso cref="System.Windows.FrameworkElement.SizeChanged" />
        private void mainGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Child controls are resized to the current width of the value column, with 4 passed
            // as the margin argument.
            ResourceUtilities.ResizeChildControls(mainGrid, mainGrid.ColumnDefinitions[1].ActualWidth, 4);
        }

        /// <summary>
        /// Displays the help for a reassign method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <seealso cref="System.Windows.RoutedEventArgs" />
        private void DisplayHelp_Click(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.Button && this.DataContext is ReassignRouteViewModel)
            {
                // get html file for parameter
                string parameter = (e.Source as System.Windows.Controls.Button).DataContext as string;
                ViewModel.ShowMethodHelp(parameter);
            }
        }
        #endregion

    }
}
