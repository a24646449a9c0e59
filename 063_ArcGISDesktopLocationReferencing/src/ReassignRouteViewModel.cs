/*
 * Backs the route reassignment pane with measure inputs, target-line details, method choice and
 * visibility of the recalibration options. Each numeric measure setter rounds to the network's
 * display precision, keeps a full-precision copy and clears the error on the matching text
 * property. Route lookups run on the QueuedTask against the network feature class that
 * getNetworkFeatureClass caches with its spatial reference. That method must succeed first:
 * PopulateRouteMeasure and GetRouteFeature quietly do nothing while the cache is null, and
 * isReassignWholeRoute uses it without checking. CleanupModel returns the model, the extension's
 * selections and the route id input to their initial state.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.LocationReferencing
{
	partial class ReassignRouteViewModel : BaseRouteEditViewModel, IDisposable, System.ComponentModel.IDataErrorInfo
	{
        /// <summary>
        /// The backing store is _routeInfo.FirstM, so the route info used for the edit always holds
        /// the displayed, rounded value rather than a separate copy.
        /// </summary>
        public double? FromMeasure
        {
            get
			{
                return _routeInfo.FirstM;
            }
			set
			{
                // A null input is stored as NaN, which the check at the end of the setter treats
                // as having no value.
                double result = value ?? double.NaN;
                if (_selectedNetworkLayer != null && _selectedNetworkLayer.Network != null && value.HasValue && !value.Value.IsNaNOrInfinity())
                {
                    // Math.Round without a MidpointRounding argument rounds halves to even; with
                    // precision 3, 12.34567 becomes 12.346, and with precision 0, 2.5 becomes 2.
                    // Without a layer or network the value is stored unrounded.
                    result = Math.Round(value.Value, _selectedNetworkLayer.Network.MeasuresDisplayPrecision);
                }
                this._routeInfo.FirstM = result;
                NotifyPropertyChanged(() => FromMeasure);

				// True marks the from side; the ToMeasure setter passes false. Validation runs
				// after the new value is stored and before the full-precision copy is refreshed.
				ValidateChangedSourceMeasure(true);
                // Setting the display value overwrites the full-precision copy with the rounded
                // value; PopulateRouteMeasure sets its full-precision value after FromMeasure, so
                // a picked route end keeps the unrounded measure.
                this.FromMeasureFullPrecision = this._routeInfo.FirstM;
				// The error is reported on the text property, so it is only cleared once a real
				// number has been stored; NaN leaves it in place.
				if ( FromMeasure.HasValue && ! double.IsNaN(FromMeasure.Value) )
					ClearError( ()=> FromMeasureStr );
			}
		}

		/// <summary>
		/// Map points for the picked measures; PopulateRouteMeasure sets them to the route's ends
		/// and CleanupModel clears them.
		/// </summary>
		public MapPoint FromMeasureClickPoint { get; set;}
		public MapPoint ToMeasureClickPoint { get; set; }

		/// <summary>
		/// Unrounded measures that isReassignWholeRoute snaps and compares against the route's end
		/// measures, and that SetRecalibrateSourceDownstreamVisibility compares with the target
		/// route end.
		/// </summary>
		public double FromMeasureFullPrecision { get; set; }

		public double ToMeasureFullPrecision { get; set; }

		/// <summary>
		/// Only assigned here from the rounded ReassignFromMeasure value, so it carries display
		/// precision rather than full precision.
		/// </summary>
		public double ReassignFromMeasureFullPrecision { get; set; }

		public double ReassignToMeasureFullPrecision { get; set; }

		/// <summary>
		/// Raw text from the input box; setting it neither parses nor validates, and errors keyed
		/// on it are cleared by the numeric ReassignFromMeasure setter.
		/// </summary>
		public string ReassignFromMeasureStr
		{
			get
			{
				return _reassignFromMeasureStr;
			}

			set
			{
				_reassignFromMeasureStr = value;
				NotifyPropertyChanged(() => ReassignFromMeasureStr);
			}
		}

		/// <summary>
		/// Rounds like FromMeasure but keeps the value in a private field instead of the route
		/// info, and triggers no validation.
		/// </summary>
		public double? ReassignFromMeasure
		{
			get
			{
				return _reassignFromMeasure;
			}

			set
			{
                double result = value ?? double.NaN;
                if (_selectedNetworkLayer != null && _selectedNetworkLayer.Network != null && value.HasValue && !value.Value.IsNaNOrInfinity())
                {
                    result = Math.Round(value.Value, _selectedNetworkLayer.Network.MeasuresDisplayPrecision);
                }
                this._reassignFromMeasure = result;
                NotifyPropertyChanged(() => ReassignFromMeasure);

                this.ReassignFromMeasureFullPrecision = this._reassignFromMeasure;
                if (ReassignFromMeasure.HasValue && !double.IsNaN(ReassignFromMeasure.Value))
					ClearError( ()=> ReassignFromMeasureStr );
			}
		}

		public string FromMeasureLabel
		{
			get { return _fromMeasureLabel; }
			set
			{
				SetProperty(ref _fromMeasureLabel, value, () => FromMeasureLabel);
			}
		}

		public string ToMeasureStr
		{
			get
			{
				return _toMeasureStr;
			}

			set
			{
				_toMeasureStr = value;
				NotifyPropertyChanged(() => ToMeasureStr);
			}
		}

		/// <summary>
		/// Mirrors FromMeasure for the route's last measure, stored in _routeInfo.LastM.
		/// </summary>
		public double? ToMeasure
		{
			get
			{
				return _routeInfo.LastM;
			}

			set
			{
                double result = value ?? double.NaN;
                if (_selectedNetworkLayer != null && _selectedNetworkLayer.Network != null && value.HasValue && !value.Value.IsNaNOrInfinity())
                {
                    result = Math.Round(value.Value, _selectedNetworkLayer.Network.MeasuresDisplayPrecision);
                }
                this._routeInfo.LastM = result;
                NotifyPropertyChanged(() => ToMeasure);

                // False selects the to side; as with FromMeasure, validation sees the new rounded
                // value before ToMeasureFullPrecision is refreshed.
                ValidateChangedSourceMeasure(false);
                this.ToMeasureFullPrecision = this._routeInfo.LastM;
				// The returned task is not awaited, so when the route feature has to be queried
				// the visibility can change after this setter has returned.
				SetRecalibrateSourceDownstreamVisibility();

				if (ToMeasure.HasValue && !double.IsNaN(ToMeasure.Value))
					ClearError(() => ToMeasureStr);
			}
		}

		public string ReassignToMeasureStr
		{
			get
			{
				return _reassignToMeasureStr;
			}

			set
			{
				_reassignToMeasureStr = value;
				NotifyPropertyChanged(() => ReassignToMeasureStr);
			}
		}

		/// <summary>
		/// Same rounding and error clearing as ReassignFromMeasure, applied to the end of the
		/// reassigned range.
		/// </summary>
		public double? ReassignToMeasure
		{
			get
			{
				return _reassignToMeasure;
			}

			set
			{
                double result = value ?? double.NaN;
                if (_selectedNetworkLayer != null && _selectedNetworkLayer.Network != null && value.HasValue && !value.Value.IsNaNOrInfinity())
                {
                    result = Math.Round(value.Value, _selectedNetworkLayer.Network.MeasuresDisplayPrecision);
                }
                this._reassignToMeasure = result;
                NotifyPropertyChanged(() => ReassignToMeasure);

                this.ReassignToMeasureFullPrecision = this._reassignToMeasure;
                if (ReassignToMeasure.HasValue && !double.IsNaN(ReassignToMeasure.Value))
					ClearError( ()=> ReassignToMeasureStr );
			}
		}

		public string ToMeasureLabel
		{
			get { return _toMeasureLabel; }
			set
			{
				SetProperty(ref _toMeasureLabel, value, () => ToMeasureLabel);
			}
		}

		/// <summary>
		/// Turning this on starts PopulateRouteMeasure(true) without awaiting it, so the flag is
		/// set and the tool switched before the route query finishes. Turning it off leaves the
		/// current measure in place.
		/// </summary>
		public bool IsUseRouteBeginMeasure 
		{
			get
			{
				return _isUseRouteBeginMeasure;
			}

			set
			{
				if (value)
					PopulateRouteMeasure(true);

				SetProperty(ref _isUseRouteBeginMeasure, value, () => IsUseRouteBeginMeasure);

				// When the tool that picks the from measure on the map is active it is swapped for
				// the explore tool, so a click cannot override the route's begin measure.
				if ( value && FrameworkApplication.CurrentTool == "esri_locationReferencing_IdentifyFromMeasureTool")
				{
					FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
				}

				// Bound controls re-read SelectFromMeasureEnabled after this flag changes.
				NotifyPropertyChanged(() => SelectFromMeasureEnabled);
			}
		}

		/// <summary>
		/// Same pattern as IsUseRouteBeginMeasure for the route's end measure and its identify
		/// tool.
		/// </summary>
		public bool IsUseRouteEndMeasure 
		{
			get
			{
				return _isUseRouteEndMeasure;
			}

			set
			{
				if (value)
					PopulateRouteMeasure(false);

				SetProperty(ref _isUseRouteEndMeasure, value, () => IsUseRouteEndMeasure);

				if (value && FrameworkApplication.CurrentTool == "esri_locationReferencing_IdentifyToMeasureTool")
				{
					FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
				}

				NotifyPropertyChanged(() => SelectToMeasureEnabled);
			}
		}

		/// <summary>
		/// The date is pushed to three places: the route info, this property's field and the LR
		/// extension when one is present.
		/// </summary>
		public DateTime? OperationTime
		{
			get { return _operationTime; }
			set
			{
                // The comparison must happen before RouteInfo.OperationTime is overwritten, or a
                // change would never be seen. Because of the OR, this setter can only raise the
                // outdated flag, never lower it.
                this._isAttributesTableOutdated = this._isAttributesTableOutdated || RouteInfo.OperationTime != value;
                RouteInfo.OperationTime = value;

				SetProperty(ref _operationTime, value, () => OperationTime);
				if (_lrExtension != null)
					_lrExtension.OperationTime = _operationTime;

				// determine if to clear the error
				if (OperationTime.HasValue)
					ClearError(() => OperationTime);
			}
		}

		public bool SupportsLines
		{
			get { return _supportsLines; }
			private set { SetProperty(ref _supportsLines, value, () => SupportsLines); }
		}

		public bool IsLineNetwork
		{
			get { return _isLineNetwork; }
			private set { SetProperty(ref _isLineNetwork, value, () => IsLineNetwork); }
		}
		public bool IsPostmileNetwork
		{
			get { return _isPostmileNetwork; }
			private set { SetProperty(ref _isPostmileNetwork, value, () => IsPostmileNetwork); }
		}

        public bool IsTransferToAnotherLineMethod
        {
            get { return _isTransferToAnotherLineMethod; }
            private set { SetProperty(ref _isTransferToAnotherLineMethod, value, () => IsTransferToAnotherLineMethod); }
        }

		public string LabelLineInput
		{
			get { return _labelLineInput; }
			private set { SetProperty(ref _labelLineInput, value, () => LabelLineInput); }
		}

		public int LineNameLength
		{
			get { return _lineNameLength; }
			set { SetProperty(ref _lineNameLength, value, () => LineNameLength); }
		}
		public int LineIdLength
		{
			get { return _lineIdLength; }
			set { SetProperty(ref _lineIdLength, value, () => LineIdLength); }
		}

		public string LineId { get; private set; }
		public string LineName { get; private set; }
		public long LineOrder { get; private set; }

		/// <summary>
		/// The error on this property is cleared only on postmile networks; on other networks it
		/// stays until handled by other code.
		/// </summary>
		public string TargetLineId
		{
			get { return _targetLineId; }
			set
			{
				_targetLineId = value;

				NotifyPropertyChanged(() => TargetLineId);

                // A null SelectedNetworkLayer skips the clear entirely.
                if (SelectedNetworkLayer != null && SelectedNetworkLayer.Network.IsPostmile())
                    ClearError(() => TargetLineId);
			}
		}

		/// <summary>
		/// Unlike TargetLineId, the error is cleared on every assignment, including an empty name.
		/// </summary>
		public string TargetLineName
		{
			get { return _targetLineName; }
			set
			{
				_targetLineName = value;

				NotifyPropertyChanged(() => TargetLineName);
				ClearError(() => TargetLineName);
			}
		}

		public long? TargetLineOrder
		{
			get; private set;
		}

		public bool IsFromMeasureTxtBoxUsed { get; set; }
		public bool IsToMeasureTxtBoxUsed { get; set; }

		private DateTime? FromRouteStartDate { get; set; }

		/// <summary>
		/// Measures are reset through their setters, so rounding, validation and error clearing
		/// run. Because 0 counts as a number, the errors on the measure text properties are
		/// cleared.
		/// </summary>
		internal void CleanupModel()
		{
			// model
			RouteId = null;
            // Route ids and names are cleared before ToMeasure is set to 0. On a station-series
            // network the visibility check that the setter starts then sees an empty source route
            // and collapses the source recalibration option.
            ToRouteId = null;
            RouteName = string.Empty;
            ToRouteName = string.Empty;
            // Going through the setter also sends null to the extension, and it marks the
            // attributes outdated when the route info still held a date.
            OperationTime = null;

			FromMeasureClickPoint = null;
			ToMeasureClickPoint = null;
			FromMeasure = 0;
			ToMeasure = 0;
			FromMeasureStr = string.Empty;
			ToMeasureStr = string.Empty;
			ReassignFromMeasure = 0;
			ReassignToMeasure = 0;
			ReassignFromMeasureStr = string.Empty;
			ReassignToMeasureStr = string.Empty;
			// Setting false does not populate measures; it only updates the flag, resets the tool
			// if needed and notifies.
			IsUseRouteBeginMeasure = false;
			IsUseRouteEndMeasure = false;

            RouteInfo.IsPerformDownstreamCalibration = true;
            IsPerformTargetDownstreamCalibration = true;

			// lr extension
			_lrExtension.SelectedRouteName = null;
			_lrExtension.SelectedRouteId = null;
            _lrExtension.SelectedToRouteName = null;
            _lrExtension.SelectedToRouteId = null;
			_lrExtension.SelectedTargetRouteName = null;
			_lrExtension.SelectedTargetRouteId = null;
			_lrExtension.FromMeasurePoint = null;
			_lrExtension.ToMeasurePoint = null;
			_lrExtension.Attributes = null;
			_lrExtension.NewRouteAttributes = null;

			LineId = null;
			LineName = string.Empty;
			LineOrder = 0;

			TargetLineId = null;
			TargetLineName = string.Empty;
			TargetLineOrder = 0;

			// The route id input is re-initialized against the currently selected network layer
			// after its values are cleared.
			RouteIdViewModel.Init(_selectedNetworkLayer, false);
		}

		/// <summary>
		/// Builds the method choices. Station-series networks, and the case where no layer or LRS
		/// is known, get three choices, including transfer to another line; other networks get only
		/// merge and form new route.
		/// </summary>
		private void SetMethodList()
		{
            if (SelectedNetworkLayer == null || SelectedNetworkLayer.Lrs == null || IsStationSeriesNetwork(SelectedNetworkLayer))
            {
                MethodList = new ObservableCollection<string>
	                            {
		                            ReassignRouteViewRes.Method_MergeToAdjacentRoute,
		                            ReassignRouteViewRes.Method_FormNewRoute,
		                            ReassignRouteViewRes.Method_TransferToAnotherLine
	                            };
            }
            else
            {
                MethodList = new ObservableCollection<string>
	                            {
		                            ReassignRouteViewRes.Method_MergeToAdjacentRoute,
		                            ReassignRouteViewRes.Method_FormNewRoute
	                            };
            }

			// Both lists are non-empty, so index 0, merge to adjacent route, always exists. This
			// relies on the MethodList assignment having filled _methodList.
			SelectedMethod = _methodList[0];
		}

		/// <summary>
		/// On networks that are not station series the option is always visible. On station-series
		/// networks it is visible when the source and target routes match (a merge) and collapsed
		/// when there is no source route or the routes differ. The exception is a to measure that
		/// differs from the target route's end measure.
		/// </summary>
		private async Task SetRecalibrateSourceDownstreamVisibility()
		{
			Visibility visibility = Visibility.Visible;

            if (IsStationSeriesNetwork(SelectedNetworkLayer))
			{
				// setback
				if (string.IsNullOrEmpty(RouteName) && string.IsNullOrEmpty(RouteId))
					visibility = Visibility.Collapsed;
					// merge
                else if ((!string.IsNullOrEmpty(RouteName) && RouteName == ToRouteName) ||
                         (!string.IsNullOrEmpty(RouteId) && RouteId == ToRouteId))
					visibility = Visibility.Visible;
					// move
				else
					visibility = Visibility.Collapsed;

                // if downstream was recalibrated before, display the check box
                if (!double.IsNaN(ToMeasureFullPrecision))
                {
                    // Only a known source route that differs from the target reaches the feature
                    // query. An empty source route never does.
                    if ((!string.IsNullOrEmpty(RouteName) && RouteName != ToRouteName) ||
                        (!string.IsNullOrEmpty(RouteId) && RouteId != ToRouteId))
                    {
                        bool sameMeasures = false;
                        Feature routeFeature = await GetRouteFeature(ToRouteName, ToRouteId);

                        if (routeFeature != null)
                        {
                            Polyline routeShape = await GetRouteShape(routeFeature);
                            if (routeShape != null)
                            {
                                MapPoint toPoint = routeShape.ToPoint();
                                // Both sides are rounded half-to-even at display precision, with
                                // no tolerance. With precision 2, an end M of 105.004 and a to
                                // measure of 105.001 both give 105.00, so the option stays
                                // collapsed; 105.02 would make it visible.
                                if (toPoint != null && toPoint.M.Round(SelectedNetworkLayer.Network.MeasuresDisplayPrecision, MidpointRounding.ToEven) == ToMeasureFullPrecision.Round(SelectedNetworkLayer.Network.MeasuresDisplayPrecision, MidpointRounding.ToEven))
                                {
                                    sameMeasures = true;
                                }
                            }
                        }

                        if (!sameMeasures)
                        {
                            visibility = Visibility.Visible;
                        }
                    }
                }
			}

			RecalibrateSourceDownstreamVisibility = visibility;
		}

        /// <summary>
        /// Hidden, rather than collapsed, keeps the option's layout space. With no target route the
        /// option is hidden. On station-series networks it is hidden when no target feature exists
        /// at the operation time. Otherwise it is hidden for transfer to another line, a check
        /// never reached on station-series networks.
        /// </summary>
        private async Task SetRecalibrateTargetDownstreamVisibility(string routeName, string routeId)
        {
            Visibility visibility = Visibility.Visible;

            // setback
            if (string.IsNullOrEmpty(routeName) && string.IsNullOrEmpty(routeId))
                visibility = Visibility.Hidden;
            else if (IsStationSeriesNetwork(SelectedNetworkLayer))
            {
                Feature routeFeature = await GetRouteFeature(routeName, routeId);

                // route doesn't exist yet
                if (routeFeature == null)
                {
                    visibility = Visibility.Hidden;
                }
            }
            else if (IsTransferToAnotherLineMethod)
            {
                visibility = Visibility.Hidden;
            }

            RecalibrateTargetDownstreamVisibility = visibility;
        }

		/// <summary>
		/// On failure all three cached values are nulled and the error logged, so later lookups see
		/// null and return early. With no layer or LRS a completed task is returned and the
		/// existing cache is left untouched.
		/// </summary>
		private Task getNetworkFeatureClass()
		{
            if (SelectedNetworkLayer == null || SelectedNetworkLayer.Lrs == null)
                return Task.FromResult(0);

			return QueuedTask.Run(async () =>
			{
				try
				{
					this._networkLayer = ExtendsLayer.GetLayer(MapUtilities.ActiveMap, this.SelectedNetworkLayer.LayerId);
					this._networkFeatureClass = await ExtendsLayer.GetFeatureClass(this._networkLayer);
					_spatialReference = this._networkFeatureClass.GetDefinition().GetSpatialReference();
				}
				catch (Exception ex)
				{
					this._networkLayer = null;
					this._networkFeatureClass = null;
					this._spatialReference = null;
					Logger.Error(ex);
				}
			});
		}

		/// <summary>
		/// Fills the from or to measure with the matching end of the route as it exists at the
		/// operation time. The lower M becomes the from measure and the higher M the to measure, so
		/// a route digitized against its measures still gives from below to. Any exception is
		/// logged and leaves the values unchanged.
		/// </summary>
		private async Task PopulateRouteMeasure(bool populateStartMeasure)
		{
			string routeId = this.RouteId;
            // For the to side on station-series networks that are not postmile, the end measure
            // comes from the target route rather than the source route.
            if (!populateStartMeasure && IsStationSeriesNetwork(SelectedNetworkLayer) && ! SelectedNetworkLayer.Network.IsPostmile())
			{
				routeId = this.ToRouteId;
			}

			if (string.IsNullOrWhiteSpace(routeId))
			{
				return;
			}

			await QueuedTask.Run(() =>
			{
				try
				{
					if (this._networkFeatureClass == null)
						return;

					QueryFilter queryFilter = new QueryFilter();
                    // The id is quoted after its single quotes are escaped, so an id containing a
                    // quote still forms one literal.
                    queryFilter.WhereClause = this.SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + routeId.EscapeSingleQuotes().Enquote(true);

					// Restricts the query with the network's from and to date fields at the route
					// info's operation time; the DBMS type is passed so the date condition suits
					// the database.
					TemporalViewDate temporalFeatureClassHelper = new TemporalViewDateImplementation(this.SelectedNetworkLayer.Network.FromDateFieldName,
																										   this.SelectedNetworkLayer.Network.ToDateFieldName, 
																										   this.RouteInfo.OperationTime,
																                                                           this._networkFeatureClass.GetDBMSType());
					temporalFeatureClassHelper.AddTemporalFilter(queryFilter, false);

					// A recycling cursor is enough because only the first matching row is read,
					// and all its values are taken before the cursor moves or is disposed.
					using (RowCursor routeCursor = this._networkFeatureClass.Search(queryFilter, useRecyclingCursor: true))
					{
						if (!routeCursor.MoveNext())
							return;

						Feature networkFeature = routeCursor.Current as Feature;
						if (networkFeature == null)
							return;

						Polyline shape = networkFeature.GetShape() as Polyline;
						if (shape == null)
							return;

                        int msPrecision = this.SelectedNetworkLayer.Network.MeasuresDisplayPrecision;
                        double fromM = shape.FromPoint().M;
                        double toM = shape.ToPoint().M;

						// Example: with a FromPoint M of 50, a ToPoint M of 10 and precision 1,
						// the start gives 10.0 at the ToPoint and the end gives 50.0 at the
						// FromPoint. With equal M values, the start takes the ToPoint and the end
						// takes the FromPoint.
						if (populateStartMeasure)
						{
							// Clearing the extension's picked point makes the route end, not an
							// earlier map click, the source of this measure.
							this._lrExtension.FromMeasurePoint = null;
							FromMeasureClickPoint = fromM < toM ? shape.FromPoint() : shape.ToPoint();
                            FromMeasure = fromM < toM ? Math.Round(fromM, msPrecision, MidpointRounding.ToEven) : Math.Round(toM, msPrecision, MidpointRounding.ToEven);
                            FromMeasureFullPrecision = fromM < toM ? fromM : toM;
							FromMeasureStr = FromMeasure.Value.ToString(this.MeasureFormat);
							// For transfer to another line, the first new-route attribute record
							// receives the from measure and the last receives the to measure.
							if (this.SelectedMethod == ReassignRouteViewRes.Method_TransferToAnotherLine && this._lrExtension.NewRouteAttributes.Count > 0)
							{
								((this._lrExtension.NewRouteAttributes[0]) as ServiceContracts.IFieldValuesEdit).Update("FromMeasure", FromMeasure.Value);
							}
						}
						else
						{
							this._lrExtension.ToMeasurePoint = null;
							ToMeasureClickPoint = fromM < toM ? shape.ToPoint() : shape.FromPoint();
                            ToMeasure = fromM < toM ? Math.Round(toM, msPrecision, MidpointRounding.ToEven) : Math.Round(fromM, msPrecision, MidpointRounding.ToEven);
                            ToMeasureFullPrecision = fromM < toM ? toM : fromM;
							ToMeasureStr = ToMeasure.Value.ToString(this.MeasureFormat);
							if (this.SelectedMethod == ReassignRouteViewRes.Method_TransferToAnotherLine && this._lrExtension.NewRouteAttributes.Count > 0)
							{
								var version = ((this._lrExtension.NewRouteAttributes[this._lrExtension.NewRouteAttributes.Count - 1])) as ServiceContracts.IFieldValuesEdit;
								version.Update("ToMeasure", ToMeasure.Value);
							}
						}
					}
				}
				catch (Exception ex)
				{
					Logger.ErrorException("Unable to auto-suggest measures.", ex);
				}
			});
		}

        /// <summary>
        /// Returns true when both full-precision measures lie within the network's M tolerance of
        /// the source route's lowest and highest end measures. As a side effect, a measure within
        /// tolerance is snapped to that end. If no route is found the bounds stay at the double
        /// extremes, so the result is false.
        /// </summary>
        private async Task<bool> isReassignWholeRoute()
        {
            double minM = Double.MinValue;
            double maxM = Double.MaxValue;

            await QueuedTask.Run(() =>
            {
                QueryFilter queryFilter = new QueryFilter();
                queryFilter.WhereClause = this.SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + this.RouteId.EscapeSingleQuotes().Enquote(true);

                TemporalViewDate temporalFeatureClassHelper = new TemporalViewDateImplementation(this.SelectedNetworkLayer.Network.FromDateFieldName,
                                                                                                this.SelectedNetworkLayer.Network.ToDateFieldName, this.RouteInfo.OperationTime,
                                                                                                this._networkFeatureClass.GetDBMSType());
                temporalFeatureClassHelper.AddTemporalFilter(queryFilter, false);

                using (RowCursor routeCursor = this._networkFeatureClass.Search(queryFilter, useRecyclingCursor: true))
                {
                    if (!routeCursor.MoveNext())
                        return;

                    Feature networkFeature = routeCursor.Current as Feature;
                    if (networkFeature == null)
                        return;

                    Polyline shape = networkFeature.GetShape() as Polyline;

                    int msPrecision = this.SelectedNetworkLayer.Network.MeasuresDisplayPrecision;
                    minM = shape.FromPoint().M;
                    maxM = shape.ToPoint().M;

                    // The ends are swapped so that minM is never above maxM, whichever way the
                    // route was digitized.
                    if (minM > maxM)
                    {
                        double tmpM = minM;
                        minM = maxM;
                        maxM = tmpM;
                    }
                }
            });

            // consider it's whole route if within ms tolerance
            double lineTolerance = await MapUtilities.GetMTolerance(this.SelectedNetworkLayer, this._spatialReference);
            // Example: for a route from 0 to 100 with tolerance 0.001, a from measure of 0.0004
            // snaps to 0 and a to measure of 99.9995 snaps to 100, so the result is true.
            if (Math.Abs(FromMeasureFullPrecision - minM) <= lineTolerance)
            {
                FromMeasureFullPrecision = minM;
            }
            if (Math.Abs(ToMeasureFullPrecision - maxM) <= lineTolerance)
            {
                ToMeasureFullPrecision = maxM;
            }

            return (Math.Abs(FromMeasureFullPrecision - minM) <= lineTolerance &&
                    Math.Abs(ToMeasureFullPrecision - maxM) <= lineTolerance);
        }

		/// <summary>
		/// Looks a route up by name when one is given, otherwise by id, at the operation time. It
		/// returns null when the layer, network or cached feature class is missing, when both keys
		/// are empty, or when the field for the supplied key is not configured.
		/// </summary>
		private Task<Feature> GetRouteFeature(string routeName, string routeId)
		{
			return QueuedTask.Run(() =>
			{
				if (SelectedNetworkLayer == null || SelectedNetworkLayer.Network == null || this._networkFeatureClass == null)
					return null;
                // A non-empty name with no route name field returns null even if an id was
                // supplied; the id is not used as a fallback.
                if ((string.IsNullOrEmpty(routeName) && string.IsNullOrEmpty(routeId)) ||
                    (!string.IsNullOrEmpty(routeName) && String.IsNullOrEmpty(SelectedNetworkLayer.Network.RouteNameFieldName)) ||
                    (!string.IsNullOrEmpty(routeId) && String.IsNullOrEmpty(SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName)))
					return null;

				QueryFilter queryFilter = new QueryFilter();
				if (!string.IsNullOrEmpty(routeName))
				{
                    queryFilter.WhereClause = this.SelectedNetworkLayer.Network.RouteNameFieldName + "=" + routeName.EscapeSingleQuotes().Enquote(true);
				}
				else
				{
                    queryFilter.WhereClause = this.SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + routeId.EscapeSingleQuotes().Enquote(true);
				}

                TemporalViewDate temporalFeatureClassHelper = new TemporalViewDateImplementation(this.SelectedNetworkLayer.Network.FromDateFieldName,
                                                                                                 this.SelectedNetworkLayer.Network.ToDateFieldName, this.RouteInfo.OperationTime,
                                                                                                 this._networkFeatureClass.GetDBMSType());

				temporalFeatureClassHelper.AddTemporalFilter(queryFilter, false);

				// Not a recycling cursor, because the Feature is returned and used after the
				// cursor is disposed; a recycled row would be reused by the cursor.
				using (RowCursor routeCursor = this._networkFeatureClass.Search(queryFilter, useRecyclingCursor: false))
				{
					if (!routeCursor.MoveNext())
						return null;

					return routeCursor.Current as Feature;
				}
			});
		}

		/// <summary>
		/// Reading the shape from a geodatabase row is done on the QueuedTask, as the ArcGIS Pro
		/// SDK requires for data access.
		/// </summary>
		private Task<Polyline> GetRouteShape(Feature routeFeature)
		{
			return QueuedTask.Run(() =>
			{
				Polyline shape = routeFeature.GetShape() as Polyline;
				return shape;
			});
		}
	}
}
