/*
 * Validates a route reassignment in this view model, running checks that query the LRS network's
 * route feature class. ValidateInputs runs a fixed series of checks and stops at the first
 * failure, which it posts as the validation message. The network queries run inside
 * QueuedTask.Run. ValidateRouteId and ValidateSourceMeasure look up a route by id, limited to
 * routes in effect at the operation time. ValidateRouteId also stores the from-route's start date
 * and, on station series networks, its line fields. ValidateChangedSourceMeasure resets the
 * field's errors, validates the typed or clicked measure and draws a map graphic at the point it
 * resolves.
 */
using System;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.LocationReferencing
{
	internal partial class ReassignRouteViewModel : BaseRouteEditViewModel, System.IDisposable, System.ComponentModel.IDataErrorInfo
	{
		/// <summary>
		/// Validates all the input
		/// </summary>
		/// <returns>True if there are no validation errors, otherwise false.</returns>
		private async System.Threading.Tasks.Task<bool> ValidateInputs(bool reassignToNewRoute)
		{
			// Errors and the message from an earlier run are cleared first, so each run starts
			// with no field errors and no validation message.
			this.ClearAllErrors();
			string errorMsg = null;
			// The from/to measure range is only checked when the method is not a transfer to
			// another line.
			if (this.SelectedMethod != ReassignRouteViewRes.Method_TransferToAnotherLine)
			{
				double mTolerance = await ArcGIS.Desktop.LocationReferencing.MapUtilities.GetMTolerance(this.SelectedNetworkLayer, this._spatialReference);
				// Equal or nearly equal measures fail. For example, with an M tolerance of 0.001,
				// from 5.0005 and to 5.001 count as equal. A reversed range fails here only when
				// reassigning to an existing route; for a new route that case is checked later,
				// after the rule checks.
				if (this.ReassignFromMeasure == this.ReassignToMeasure
					||
					this.ReassignFromMeasure.Value.IsWithinTolerance(this.ReassignToMeasure.Value, mTolerance)
					||
					(!reassignToNewRoute && this.ReassignFromMeasure > this.ReassignToMeasure))
				{
					SetValidationMessageIfNotSet(ReassignRouteViewRes.NonMonotonicFromTo, ValidationMessageType.Error);
					return false;
				}
			}
			errorMsg = this.ValidateReassignMethodRules(reassignToNewRoute);
			if (!errorMsg.IsEmpty())
			{
				SetValidationMessageIfNotSet(errorMsg, ValidationMessageType.Error);
				return false;
			}
			if (IsStationSeriesNetwork(this.SelectedNetworkLayer))
			{
				// Applies when the route is reassigned onto itself or the network is postmile.
				if (this.RouteId == this.ToRouteId || this.SelectedNetworkLayer.Network.IsPostmile())
				{
					// Check for no route length because range is not 0.
					if (this.RouteInfo.FirstM.ToString(MeasureFormat) == this.RouteInfo.LastM.ToString(MeasureFormat))
					{
						SetValidationMessageIfNotSet(EditRouteViewRes.SameFromToRouteAndMeasure, ValidationMessageType.Error);
						return false;
					}
					// Check for from m > to m.
					if (this.RouteInfo.FirstM > this.RouteInfo.LastM)
					{
						SetValidationMessageIfNotSet(EditRouteViewRes.FromMeasureCannotBeGreaterThanToMeasure2, ValidationMessageType.Error);
						return false;
					}
				}
				else if (!this.SelectedNetworkLayer.Network.IsPostmile())
				{
					// Reached for a different target route on a network that is not postmile.
					errorMsg = await this.ValidateLine();
					if (!string.IsNullOrEmpty(errorMsg))
					{
						SetValidationMessageIfNotSet(errorMsg, ValidationMessageType.Error);
						return false;
					}
				}
				// Check to see if reassigning from one line to another (different line names and line id's)
				var (isValid, message) = await this.ValidateRulesForReassignmentToDifferentLine();
				if (!isValid)
				{
					SetValidationMessageIfNotSet(message, ValidationMessageType.Error);
					return false;
				}
			}
			// The general reassign rules are skipped only when a target line name is set and
			// differs from the current line, on a network that is not postmile and with any method
			// other than transfer to another line.
			if (this.SelectedNetworkLayer.Network.IsPostmile() || string.IsNullOrEmpty(this.TargetLineName) || this.TargetLineName == this.LineName || this.SelectedMethod == ReassignRouteViewRes.Method_TransferToAnotherLine)
			{
				errorMsg = await this.ValidateReassignRules();
				if (!string.IsNullOrEmpty(errorMsg))
				{
					SetValidationMessageIfNotSet(errorMsg, ValidationMessageType.Error);
					return false;
				}
			}
			// A reversed range on a new route is reported only after all the rule checks above
			// have passed.
			if (reassignToNewRoute && this.ReassignFromMeasure > this.ReassignToMeasure)
			{
				this.SetValidationMessageIfNotSet(ReassignRouteViewRes.NonMonotonicFromTo, ValidationMessageType.Error);
				return false;
			}
			// Validate cp transfer if table network
			if (this.SelectedNetworkLayer.LrsConnectionType != LrsConnectionType.service)
			{
				errorMsg = await this.ValidateCpTransfer();
				if (!string.IsNullOrEmpty(errorMsg))
				{
					SetValidationMessageIfNotSet(errorMsg, ValidationMessageType.Error);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Resets the per-property errors, the route id view model's error and the shared
		/// validation message.
		/// </summary>
		private void ClearAllErrors()
		{
			this.ClearError(() => this.NetworkLayers);
			this.ClearError(() => this.OperationTime);
			this.ClearError(() => this.RouteName);
			this.ClearError(() => this.RouteId);
			this.ClearError(() => this.FromMeasureStr);
			this.ClearError(() => this.ToRouteName);
			this.ClearError(() => this.ToMeasureStr);
			this.RouteIdViewModel.ClearError();
			this.ClearError(() => this.ReassignFromMeasureStr);
			this.ClearError(() => this.ReassignToMeasureStr);
			this.ClearValidationMessage();
		}

		/// <summary>
		/// Validates input route id and provides error message
		/// </summary>
		private async System.Threading.Tasks.Task<string> ValidateRouteId(string routeId, bool isFromRoute)
		{
			// Runs inside QueuedTask.Run because geodatabase searches in ArcGIS Pro must run on
			// that thread. It returns string.Empty when a matching route is found and an error
			// text otherwise.
			return await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
			{
				string errorMsg = null;
				if (this._networkFeatureClass == null || string.IsNullOrWhiteSpace(routeId))
				{
					errorMsg = EditRouteViewRes.InvalidRouteId;
				}
				else
				{
					try
					{
						var queryFilter = new ArcGIS.Core.Data.QueryFilter();
						// The route id has its single quotes escaped and is then quoted, so the
						// value is matched as a string literal.
						queryFilter.WhereClause = this.SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + routeId.EscapeSingleQuotes().Enquote(true);
						var temporalImp = new TemporalViewDateImplementation(this.SelectedNetworkLayer.Network.FromDateFieldName, this.SelectedNetworkLayer.Network.ToDateFieldName, this.RouteInfo.OperationTime, WorkspaceUtilities.GetDBMSType(this._networkFeatureClass));
						// Restricts the search to route versions that are in effect at the route
						// info's operation time.
						temporalImp.AddTemporalFilter(queryFilter, false);
						using (var rows = this._networkFeatureClass.Search(queryFilter, true))
						{
							// Only the first matching row is read. A match returns success even if
							// the row is not a Feature.
							if (rows.MoveNext())
							{
								if (rows.Current is ArcGIS.Core.Data.Feature feature)
								{
									int currentRouteIndx = feature.FindField(this._selectedNetworkLayer.Network.FromDateFieldName);
									if (currentRouteIndx >= 0)
									{
										this.FromRouteStartDate = feature[currentRouteIndx].ToNullableDateTime();
									}
									// Line name, id and order are captured only for the from-route
									// on station series networks. Line name is not read on
									// postmile networks.
									if (IsStationSeriesNetwork(this.SelectedNetworkLayer) && isFromRoute)
									{
										if (!this.SelectedNetworkLayer.Network.IsPostmile())
										{
											this.LineName = feature[this.SelectedNetworkLayer.Network.LineNameFieldName].ToNullableString();
										}
										this.LineId = feature[this.SelectedNetworkLayer.Network.LineIdFieldName].ToNullableString();
										this.LineOrder = feature[this.SelectedNetworkLayer.Network.LineOrderFieldName].ToLong();
									}
								}
								return string.Empty;
							}
						}
						// The same id is searched again without the temporal filter. A hit means
						// the route exists but is not in effect at the operation time; no hit
						// means the id does not exist.
						queryFilter.WhereClause = this.SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + routeId.EscapeSingleQuotes().Enquote(true);
						using (var rows = this._networkFeatureClass.Search(queryFilter, true))
						{
							return rows.MoveNext() ? EditRouteViewRes.InvalidEffectiveDate : ReassignRouteViewRes.NonExistentRouteId;
						}
					}
					catch (System.Exception ex)
					{
						// Any query failure is logged and reported as the generic invalid route id
						// message.
						Logger.Error(ex);
						errorMsg = EditRouteViewRes.InvalidRouteId;
					}
				}
				return errorMsg;
			});
		}

		/// <summary>
		/// Validates input route id and measure and provides error message
		/// </summary>
		private async System.Threading.Tasks.Task<bool> ValidateChangedSourceMeasure(bool isFrom)
		{
			// The earlier click point is kept as a fallback location for the graphic in case
			// validation resolves no point.
			ArcGIS.Core.Geometry.MapPoint geom = isFrom ? this.FromMeasureClickPoint : this.ToMeasureClickPoint;
			// A measure typed into the text box makes the stored click point stale, so it is
			// dropped.
			if (isFrom && this.IsFromMeasureTxtBoxUsed)
			{
				this.FromMeasureClickPoint = null;
			}
			else if (!isFrom && this.IsToMeasureTxtBoxUsed)
			{
				this.ToMeasureClickPoint = null;
			}
			this.ClearValidationMessage();
			if (isFrom)
			{
				this.ClearError(() => this.FromMeasureStr);
			}
			else
			{
				this.ClearError(() => this.ToMeasureStr);
			}
			var measure = isFrom ? this.FromMeasure.Value : this.ToMeasure.Value;
			// An empty (NaN) measure removes the graphic and counts as valid.
			if (double.IsNaN(measure))
			{
				await this.ClearMeasureGraphic(MapUtilities.ActiveMapViewInternal, isFrom);
				return true;
			}
			string routeId = this.RouteId;
			// On station series networks that are not postmile, the to-measure is checked against
			// the target route instead of the source route.
			if (!isFrom && IsStationSeriesNetwork(this.SelectedNetworkLayer) && !this.SelectedNetworkLayer.Network.IsPostmile())
			{
				routeId = this.ToRouteId;
			}
			if (string.IsNullOrEmpty(routeId))
			{
				return true;
			}
			var (isValid, newGeom) = await this.ValidateSourceMeasure(isFrom, routeId);
			// newGeom is null when the measure failed or was not checked, so the earlier click
			// point is used instead.
			geom = newGeom ?? geom;
			await this.AddMeasureGraphic(MapUtilities.ActiveMapViewInternal, geom, measure, isFrom);
			// The resolved point is stored only when no click point remains, which is after a
			// typed measure cleared it.
			if (isFrom && this.FromMeasureClickPoint == null)
			{
				this.FromMeasureClickPoint = geom;
			}
			else if (!isFrom && this.ToMeasureClickPoint == null)
			{
				this.ToMeasureClickPoint = geom;
			}
			return isValid;
		}

		private async System.Threading.Tasks.Task<(bool IsValid, ArcGIS.Core.Geometry.MapPoint MapPoint)> ValidateSourceMeasure(bool isFrom, string routeId)
		{
			bool isValid = true;
			// This is the default failure text. The range branches below replace it with a more
			// specific message.
			string errorMsg = EditRouteViewRes.InvalidMeasure;
			var measure = isFrom ? this.FromMeasure.Value : this.ToMeasure.Value;
			ArcGIS.Core.Geometry.MapPoint geometry = null;
			if (double.IsNaN(measure))
			{
				isValid = false;
			}
			else
			{
				// With no feature class or route id, nothing can be checked, so the measure passes
				// with no point.
				if (this._networkFeatureClass == null || string.IsNullOrEmpty(routeId))
				{
					isValid = true;
				}
				else
				{
					isValid = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
					{
						try
						{
							var queryFilter = new ArcGIS.Core.Data.QueryFilter();
							queryFilter.WhereClause = this.SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + routeId.EscapeSingleQuotes().Enquote(true);
							var temporalImp = new TemporalViewDateImplementation(this.SelectedNetworkLayer.Network.FromDateFieldName, this.SelectedNetworkLayer.Network.ToDateFieldName, this.RouteInfo.OperationTime, WorkspaceUtilities.GetDBMSType(this._networkFeatureClass));
							temporalImp.AddTemporalFilter(queryFilter, false);
							using (var rows = this._networkFeatureClass.Search(queryFilter, true))
							{
								if (!rows.MoveNext())
								{
									return false;
								}
								if (rows.Current is not ArcGIS.Core.Data.Feature feature)
								{
									return false;
								}
								var polyline = feature.GetShape() as ArcGIS.Core.Geometry.Polyline;
								// Check for graphic location.
								if ((isFrom && this._lrExtension.FromMeasurePoint != null) || (!isFrom && this._lrExtension.ToMeasurePoint != null))
								{
									geometry = isFrom ? this._lrExtension.FromMeasurePoint : this._lrExtension.ToMeasurePoint;
								}
								else
								{
									// Otherwise, calculate at measure.
									geometry = ServiceMethods.GetPointAtM(polyline, measure, isFrom);
								}
								// No point at the measure, so the message reports the route's
								// range instead. For example, start M 0 and end M 12.5 at
								// precision 2 give "0.00" and "12.50".
								if (geometry.IsNullOrEmpty())
								{
									var startPoint = polyline.FromPoint();
									var endPoint = polyline.ToPoint();
									if (startPoint.IsNullOrEmpty() || endPoint.IsNullOrEmpty()
										|| startPoint.M.IsNaNOrInfinity()
										|| endPoint.M.IsNaNOrInfinity())
									{
										errorMsg = RetireRouteViewRes.MeasureOutOfRange;
									}
									else
									{
										int measurePrecision = this.SelectedNetworkLayer.Network.MeasuresDisplayPrecision;
										string minMeasure = startPoint.M.ToFixedPointString(measurePrecision,
																												System.Globalization.NumberFormatInfo.CurrentInfo);
										string maxMeasure = endPoint.M.ToFixedPointString(measurePrecision,
																												System.Globalization.NumberFormatInfo.CurrentInfo);
										errorMsg = string.Format(RetireRouteViewRes.MeasureRange, minMeasure, maxMeasure);
									}
									return false;
								}
							}
							return true;
						}
						catch (System.Exception ex)
						{
							// A query failure is logged and reported as a measure that could not
							// be validated.
							errorMsg = ReassignRouteViewRes.MeasureNotValidated;
							Logger.Error(ex);
							return false;
						}
					});
				}
			}
			// The result is raised on the matching text field. On failure, a general from or to
			// measure message is also set.
			if (isFrom)
			{
				this.RaiseError(() => this.FromMeasureStr, errorMsg, isValid, true);
			}
			else
			{
				this.RaiseError(() => this.ToMeasureStr, errorMsg, isValid, true);
			}
			if (!isValid)
			{
				this.SetValidationMessageIfNotSet(isFrom ? EditRouteViewRes.InvalidFromMeasure : EditRouteViewRes.InvalidToMeasure, ValidationMessageType.Error);
			}
			return (isValid, geometry);
		}
	}
}
