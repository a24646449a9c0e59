/*
 * Sets up one step of a route reassignment edit. The constructor copies the source route, target
 * route, measure and recalibration choices it is given onto the view model, without checking them.
 * It also takes the routes to retire from the previous view and draws the from and to measure
 * points on the active map. While the user edits, the from and to measure text is re-parsed and
 * reformatted whenever those fields lose focus. Initialization of the view model is put off until
 * the view's first Loaded event.
 */
using ArcGIS.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ArcGIS.Desktop.LocationReferencing
{
    /// <summary>
    /// Interaction logic for ReassignRouteView3.xaml
    /// </summary>
    internal partial class ReassignRouteView3 : BaseRouteEditView<ReassignRouteViewModel3>
    {
        /// <summary>
        /// Guards the Loaded handler so that ViewModel.Init runs only once, even though WPF can
        /// raise Loaded each time the view is added back to the visual tree.
        /// </summary>
        private bool isInitialized = false;

        #region Ctor

        /// <summary>
        /// Only code inside this class can call this constructor, and it skips all the view model
        /// setup that the public constructor does.
        /// </summary>
        private ReassignRouteView3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every argument is stored on the view model as given, so any later checks of ids,
        /// measures or flags happen in the view model or the caller, not here.
        /// </summary>
        public ReassignRouteView3(UserControl callerUserControl
                                    , LRDockPaneViewModel callerParent
                                    , LrsLayerInfo networkLayer
                                    , MapPoint fromMeasureClickPoint
                                    , MapPoint toMeasureClickPoint
                                    , string sourceLineId
                                    , string sourceLineName
                                    , long sourceLineOrder
                                    , string sourceRouteId
                                    , string sourceRouteName
                                    , string sourceToRouteId
                                    , string sourceToRouteName
                                    , DateTime? startDate
                                    , double sourceFromM
                                    , double sourceToM
                                    , bool reassignWholeRoute
                                    , bool reassignToNewRoute
                                    , string targetLineId
                                    , string targetLineName
                                    , long targetLineOrder
                                    , string reassignRouteId
                                    , string reassignRouteName
                                    , double reassignFromM
                                    , double reassignToM
                                    , bool recalibrateSourceRouteDownstream
                                    , bool recalibrateReassignRouteDownstream
                                    , bool transferCalibrationPoints
                                    , bool isAttributesTableOutdated
                                    , RouteIdControlViewModel routeIdViewModel
                                    , string reassignMethod)
        {
            InitializeComponent();

            // The heading shows the target (reassign) route name, not the source route name.
            lblRouteAttributes.Text = string.Format(EditRouteViewRes.RouteAndValue, reassignRouteName);

            ViewModel.CallerUserControl = callerUserControl;
            // Parent has to be assigned here, because the two lines after it read through
            // ViewModel.Parent and would throw on a null parent.
            ViewModel.Parent = callerParent;
            ViewModel.Parent.BackButtonVisibility = Visibility.Visible;

            ViewModel.Parent.ClearValidationMessage(new HashSet<ValidationMessageType>());

            ViewModel.IsAttributesTableOutdated = isAttributesTableOutdated;

            // This view model comes from the DataContext of the control declared in XAML, so it is
            // null if that DataContext is not a RouteIdControlViewModel. It is separate from the
            // routeIdViewModel argument assigned further down.
            ViewModel.TransferRouteIdViewModel = TransferRouteIdControl.DataContext as RouteIdControlViewModel;

            ViewModel.ReassignMethod = reassignMethod;
            // The flag is true only when the method string exactly matches the resource text,
            // using case-sensitive ordinal string equality.
            ViewModel.IsTransferToAnotherLineMethod = (reassignMethod == ReassignRouteViewRes.Method_TransferToAnotherLine);

            // Source route info
            ViewModel.SourceRouteId = sourceRouteId;
            ViewModel.SourceFromM = sourceFromM;

            ViewModel.SourceToM = sourceToM;


            ViewModel.SelectedNetworkLayer = networkLayer;

            ViewModel.FromMeasureClickPoint = fromMeasureClickPoint;
            ViewModel.ToMeasureClickPoint = toMeasureClickPoint;

            ViewModel.SourceLineId = sourceLineId;
            ViewModel.SourceLineName = sourceLineName;
            ViewModel.SourceLineOrder = sourceLineOrder;

            ViewModel.SourceRouteName = sourceRouteName;

            ViewModel.SourceToRouteId = sourceToRouteId;
            ViewModel.SourceToRouteName = sourceToRouteName;

            ViewModel.StartDate = startDate;

            ViewModel.ReassignWholeRoute = reassignWholeRoute;
            ViewModel.ReassignToNewRoute = reassignToNewRoute;

            // Target (Reassign) route info
            ViewModel.TargetLineId = targetLineId;
            ViewModel.TargetLineName = targetLineName;
            ViewModel.TargetLineOrder = targetLineOrder;

            ViewModel.ReassignRouteId = reassignRouteId;
            ViewModel.ReassignRouteName = reassignRouteName;

            ViewModel.ReassignFromM = reassignFromM;
            ViewModel.ReassignToM = reassignToM;

            ViewModel.RecalibrateSourceRouteDownstream = recalibrateSourceRouteDownstream;
            ViewModel.RecalibrateReassignRouteDownstream = recalibrateReassignRouteDownstream;
            ViewModel.TransferCalibrationPoints = transferCalibrationPoints;

            ViewModel.RouteIdViewModel = routeIdViewModel;

            // These are those source routes that will be retired by reassignment
            ViewModel.RoutesToRetire = callerUserControl is ReassignRouteView2 ? (callerUserControl as ReassignRouteView2).ViewModel.RoutesToRetire : null;

            // Don't need to zoom to the selected routes on this view, because this is destined for the reassigned routes page
            ViewModel.HighlightSelectedRoutes(new List<int> { 0 }, false);

            // Both markers are placed using the source measures, not the reassign measures. The
            // from point is passed true and the to point false.
            ViewModel.AddMeasureGraphic(MapUtilities.ActiveMapViewInternal, fromMeasureClickPoint, sourceFromM, true);
            ViewModel.AddMeasureGraphic(MapUtilities.ActiveMapViewInternal, toMeasureClickPoint, sourceToM, false);
        }

        #endregion Ctor

        private void FromMeasure_LostFocus(object sender, RoutedEventArgs e)
        {
            // When the text does not parse, value is null and the user's text is left as typed.
            // When it parses, it is rewritten in MeasureFormat, so the field shows a consistent
            // format. Whether the network is a station series network is passed to the parse.
            double? value = ViewModel.FromMeasureStr.ToNullableDouble(ViewModel.IsStationSeriesNetwork(ViewModel.SelectedNetworkLayer));

            if (value.HasValue)
                ViewModel.FromMeasureStr = value.Value.ToString(ViewModel.MeasureFormat);
        }

        private void ToMeasure_LostFocus(object sender, RoutedEventArgs e)
        {
            // Applies the same parse-and-reformat rule to the to measure. Text that does not parse
            // stays unchanged.
            double? value = ViewModel.ToMeasureStr.ToNullableDouble(ViewModel.IsStationSeriesNetwork(ViewModel.SelectedNetworkLayer));

            if (value.HasValue)
                ViewModel.ToMeasureStr = value.Value.ToString(ViewModel.MeasureFormat);
        }

        private void ReassignRouteView3_Loaded(object sender, RoutedEventArgs e)
        {
            // Did this because initializing the viewmodel in the constructor raises an error.
            //    There was an error opening the DisplayTable viewmodel within the view constructor due to a 
            //    timing/threading issue with the webservice.
            if (!isInitialized)
            {
                // The flag is set only after Init returns, so if Init throws, the next Loaded
                // event will try again.
                ViewModel.Init();
                isInitialized = true;
            }
        }
    }
}
