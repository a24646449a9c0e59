using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Shapes;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.LocationReferencing;
using static ArcGIS.Desktop.Internal.LocationReferencing.LocationReferencingModule;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
    /// <summary>
    /// Interaction logic for the Reassign Route View (Second Screen)
    /// This uses the Generic View
    /// Although the order of the XAML code in this view is <Source Route> first and <Target Route> second, 
    /// the viewModel is named <Reassign and ReassignTo> to match the existing Line Designer and SQL names.
    /// </summary>
    internal partial class ReassignRouteView2 : BaseRouteEditView<ReassignRouteViewModel2>
    {
        /// <summary>
        /// Constructor for Re-assign Route View 
        /// </summary>
        public ReassignRouteView2()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialize all of the parameters for the view. Done as a separate method from the constructor as it needs access to the DataContext
        /// </summary>
        /// <param name="routesToRetire">The routes to retire.</param>
        /// <param name="networkFeatureClass">The network feature class.</param>
        /// <param name="networkLayer"></param>
        /// <param name="callerUserControl">The caller control.</param>
        /// <param name="callerParent">The caller parent.</param>
        /// <param name="reassignToM">To measure.</param>
        /// <param name="recalibrateReassignRouteDownstreamM">The recalibrate re assign route downstream m.</param>
        /// <param name="reassignRouteId">The re assign route id.</param>
        /// <param name="reassignRouteName">Name of the re assign route.</param>
        /// <param name="reassignFromM">From measure.</param>
        /// <param name="transferCalibrationPoints">if set to <c>true</c> [transfer calibration points].</param>
        /// <param name="sourceLineId">The source line identifier.</param>
        /// <param name="sourceLineName">Name of the source line.</param>
        /// <param name="sourceLineOrder">The source line order.</param>
        /// <param name="sourceRouteId">The source route identifier.</param>
        /// <param name="sourceRouteName">Name of the source route.</param>
        /// <param name="sourceToRouteId">The source to route identifier.</param>
        /// <param name="sourceToRouteName">Name of the source to route.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="sourceFromM">The source from m.</param>
        /// <param name="sourceToM">The source to m.</param>
        /// <param name="reassignWholeRoute">if set to <c>true</c> [re assign whole route].</param>
        /// <param name="reassignToNewRoute">if set to <c>true</c> [reassign to new route].</param>
        /// <param name="targetLineId">The target line identifier.</param>
        /// <param name="targetLineName">Name of the target line.</param>
        /// <param name="targetLineOrder">The target line order.</param>
        /// <param name="recalibrateSourceRouteDownstream">if set to <c>true</c> [recalibrate source route downstream].</param>
        /// <param name="recalibrateReassignRouteDownstream">if set to <c>true</c> [recalibrate re assign route downstream].</param>
        /// <param name="isAttributesTableOutdated">if set to <c>true</c> " is Attributes Table Outdated ".</param>
        /// <param name="reassignMethod"></param>
        /// <returns>Task</returns>
        public async Task InitializeParameters(List<RetireRouteInfo> routesToRetire, FeatureClass networkFeatureClass,
            UserControl callerUserControl, LRDockPaneViewModel callerParent, LrsLayerInfo networkLayer,
            MapPoint fromMeasureClickPoint, MapPoint toMeasureClickPoint, string sourceLineId, string sourceLineName, long sourceLineOrder, string sourceRouteId, string sourceRouteName,
            string sourceToRouteId, string sourceToRouteName, DateTime? startDate, double sourceFromM, double sourceToM, bool reassignWholeRoute,
            bool reassignToNewRoute,
            string targetLineId, string targetLineName, long targetLineOrder, string reassignRouteId, string reassignRouteName, double reassignFromM, double reassignToM, bool recalibrateSourceRouteDownstream, bool recalibrateReassignRouteDownstream,
            bool transferCalibrationPoints, bool isAttributesTableOutdated, RouteIdControlViewModel routeIdViewModel,
            string reassignMethod)
        {
            // This must run after the constructor. The view model and its DataContext are only
            // usable once the view exists, which is why it is not done inside the constructor.
            this.ViewModel.ReassignRouteView2 = this;
            this.ViewModel.RoutesToRetire = routesToRetire;
            this.ViewModel.NetworkFeatureClass = networkFeatureClass;
            this.ViewModel.CallerUserControl = callerUserControl;
            this.ViewModel.Parent = callerParent;
            this.ViewModel.Parent.BackButtonVisibility = Visibility.Visible;
            // An empty set is passed to clear the messages that the first screen left on the
            // shared dock pane.
            this.ViewModel.Parent.ClearValidationMessage(new HashSet<ValidationMessageType>() { });

            // UMR43129 Run only for all screens if no additional fields and the Reassign To Method is not Transfer, otherwise show Next
            bool hasAdditionalFields = await this.ViewModel.DoesNetworkHaveAdditionalFields(networkLayer);
            this.ViewModel.Parent.RunButtonName = (hasAdditionalFields ||
                reassignMethod == ReassignRouteViewRes.Method_TransferToAnotherLine) ?
                EditRouteViewRes.Next : EditRouteViewRes.Run;
            this.ViewModel.NetworkHasAdditionalFields = hasAdditionalFields;

            this.ViewModel.SelectedNetworkLayer = networkLayer;
            this.ViewModel.FromMeasureClickPoint = fromMeasureClickPoint;
            this.ViewModel.ToMeasureClickPoint = toMeasureClickPoint;

            this.ViewModel.SourceLineId = sourceLineId;
            this.ViewModel.SourceLineName = sourceLineName;
            this.ViewModel.SourceLineOrder = sourceLineOrder;
            this.ViewModel.SourceRouteId = sourceRouteId;
            this.ViewModel.SourceRouteName = sourceRouteName;
            this.ViewModel.SourceToRouteId = sourceToRouteId;
            this.ViewModel.SourceToRouteName = sourceToRouteName;
            this.ViewModel.StartDate = startDate;
            this.ViewModel.SourceFromM = sourceFromM;
            this.ViewModel.SourceToM = sourceToM;
            this.ViewModel.ReassignWholeRoute = reassignWholeRoute;
            this.ViewModel.ReassignToNewRoute = reassignToNewRoute;
            
            this.ViewModel.TargetLineId = targetLineId;
            this.ViewModel.TargetLineName = targetLineName;
            this.ViewModel.TargetLineOrder = targetLineOrder;
            this.ViewModel.ReassignRouteId = reassignRouteId;
            this.ViewModel.ReassignRouteName = reassignRouteName;
            this.ViewModel.ReassignFromM = reassignFromM;
            this.ViewModel.ReassignToM = reassignToM;
            this.ViewModel.RecalibrateSourceRouteDownstream = recalibrateSourceRouteDownstream;
            this.ViewModel.RecalibrateReassignRouteDownstream = recalibrateReassignRouteDownstream;
            this.ViewModel.TransferCalibrationPoints = transferCalibrationPoints;
            this.ViewModel.IsAttributesTableOutdated = isAttributesTableOutdated;
            this.ViewModel.RouteIdViewModel = routeIdViewModel;
            this.ViewModel.ReassignMethod = reassignMethod;

            // To fix bug UMR51221
            if (!routeIdViewModel.IsAutoGenerateRouteId && this.dataGrid != null && !dataGrid.Columns.IsEmpty() && dataGrid.Columns[0] is DataGridBoundColumn)
            {
                var binding = (dataGrid.Columns[0] as DataGridBoundColumn).Binding as Binding;
                if (binding != null && binding.Path != null)
                {
                    dataGrid.Columns[0].Header = EditRouteViewRes.RouteId;
                    binding.Path.Path = "RouteId";
                }
            }

            // display source measures
            this.ViewModel.AddMeasureGraphic(MapUtilities.ActiveMapViewInternal, fromMeasureClickPoint, sourceFromM, true);
            this.ViewModel.AddMeasureGraphic(MapUtilities.ActiveMapViewInternal, toMeasureClickPoint, sourceToM, false);

            // Every row index is passed at the start, so all routes to be retired are highlighted
            // before the user selects anything.
            if (this.dataGrid != null)
            {
                List<int> selectedIndexes = new List<int>();
                for (int i = 0; i < this.dataGrid.Items.Count; i++)
                    selectedIndexes.Add(i);
                this.ViewModel.HighlightSelectedRoutes(selectedIndexes, false);
            }

            // The note is chosen by comparing the method against the localized method strings. A
            // method matching none of the three leaves the note empty.
            if (reassignMethod == ReassignRouteViewRes.Method_MergeToAdjacentRoute)
                this.noteMessage.Text = ReassignRouteViewRes.RoutesWillBeRetired_MergeToAdjacentRoute;
            else if (reassignMethod == ReassignRouteViewRes.Method_FormNewRoute)
                this.noteMessage.Text = ReassignRouteViewRes.RoutesWillBeRetired_FormNewRoute;
            else if (reassignMethod == ReassignRouteViewRes.Method_TransferToAnotherLine)
                this.noteMessage.Text = ReassignRouteViewRes.RoutesWillBeRetired_TransferToAnotherLine;
        }

        #region Selection Changes

        /// <summary>
        /// Fired when there is a <b>SelectionChanged</b> event on the route list control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            List<int> selectedIndexes = new List<int>();
            // With no rows selected, the handler falls back to highlighting every route, the same
            // as the initial view. It never clears the highlight completely.
            if (this.dataGrid.SelectedItems.Count > 0)
            {
                for (int i = 0; i < this.dataGrid.SelectedItems.Count; i++)
                {
                    // Each selected item is mapped to its index in Items, because
                    // HighlightSelectedRoutes works with row positions and not with the item
                    // objects.
                    int index = this.dataGrid.Items.IndexOf(this.dataGrid.SelectedItems[i]);
                    selectedIndexes.Add(index);
                }
            }
            else
            {
                for (int i = 0; i < this.dataGrid.Items.Count; i++)
                    selectedIndexes.Add(i);
            }
            this.ViewModel.HighlightSelectedRoutes(selectedIndexes, false);
        }

        #endregion Selection Changes
    }
}
