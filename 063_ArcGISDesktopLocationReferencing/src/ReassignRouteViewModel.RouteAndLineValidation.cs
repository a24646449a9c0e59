/*
 * Looks up routes and line attributes in the network feature class and checks a reassign route
 * edit's inputs before it runs. Every geodatabase read runs inside QueuedTask.Run, and each search
 * is limited by a temporal filter built from the network's from-date and to-date fields and an
 * operation time. The lookups read SelectedNetworkLayer and _networkFeatureClass, then write
 * results into view model properties or return them as tuples and messages. ValidateInputsBasic
 * checks the inputs in a fixed order and stops at the first failure, raising the error on the
 * bound property. ValidateLine and ValidateResultantRouteGeometry return messages that are empty
 * on success.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.Internal.Indoors;
using ArcGIS.Desktop.LocationReferencing.Models;

namespace ArcGIS.Desktop.LocationReferencing
{
	internal partial class ReassignRouteViewModel
		: BaseRouteEditViewModel, IDataErrorInfo, IDisposable
	{
		//=================================================================
		#region Route edit methods 
		//=================================================================

		private async Task<Tuple<bool, bool, string, string, bool>> QueryNetworkForRoute(string reassignRouteName, string reassignRouteId)
		{
			// The tuple holds, in order: a flag that is false only when a feature is active at the
			// operation time, the calibration state, the route id, the line name, and a flag that
			// is set only by the third search.
			return await QueuedTask.Run(() =>
			{
				// Having no name and no id, having no network, or auto-generating ids without a
				// route name field gives the same "not found" tuple as the final return.
				if ((string.IsNullOrEmpty(reassignRouteName) && string.IsNullOrEmpty(reassignRouteId)) ||
				    SelectedNetworkLayer == null ||
					SelectedNetworkLayer.Network == null ||
					(RouteIdViewModel.IsAutoGenerateRouteId &&
					                    string.IsNullOrEmpty(SelectedNetworkLayer.Network.RouteNameFieldName)))
				{
					return new Tuple<bool, bool, string, string, bool>(true, true, string.Empty, string.Empty, false);
				}

				// With no operation time set, today's date is used for all three searches.
				var startOperationTime = RouteInfo.OperationTime ?? DateTime.Today;
				var whereClause = string.Empty;
				// The route id wins over the name when both are given; the value is escaped and
				// quoted before it is joined into the SQL text.
				if (!string.IsNullOrEmpty(reassignRouteId))
				{
					whereClause = SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + ((string) reassignRouteId).EscapeSingleQuotes().Enquote();
				}
				else
				{
					whereClause = SelectedNetworkLayer.Network.RouteNameFieldName + "=" + ((string)reassignRouteName).EscapeSingleQuotes().Enquote();
				}
				var queryFilter = new QueryFilter { WhereClause = whereClause };
				// The temporal view is applied to the filter, so the first search only sees
				// features active at the start time.
				var v = new TemporalViewDateImplementation(SelectedNetworkLayer.Network.FromDateFieldName, SelectedNetworkLayer.Network.ToDateFieldName, startOperationTime, _networkFeatureClass.GetDBMSType());
				v.AddTemporalFilter(queryFilter);
				using (var rows = _networkFeatureClass.Search(queryFilter))
				{
					// Only the first matching row is read. A match here is the single case that
					// reports false in the first slot and a calibration state read from the
					// polyline.
					if (rows.MoveNext() && rows.Current is Feature feature)
					{
						var routeId = feature[SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName].ToNullableString();
						// The line name is read only on station series networks that are not
						// postmile; elsewhere it stays empty.
						var lineName = (IsStationSeriesNetwork(SelectedNetworkLayer) && !SelectedNetworkLayer.Network.IsPostmile()) ? feature[SelectedNetworkLayer.Network.LineNameFieldName].ToNullableString() : string.Empty;
						var calibrated = (feature.GetShape() as Polyline).IsCalibrated();

						return new Tuple<bool, bool, string, string, bool>(false, calibrated, routeId, lineName, false);
					}
				}

				// Second pass: the base clause plus a between-dates clause from the operation time
				// with no upper bound. A match reports true, calibrated true and false in the last
				// slot.
				queryFilter = new QueryFilter {WhereClause = whereClause + " AND " + v.GetTemporalWhereClauseBetweenDates(startOperationTime, null) };
				using (var rows = _networkFeatureClass.Search(queryFilter))
				{
					if (rows.MoveNext() && rows.Current is Feature feature)
					{
						var routeId = feature[SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName].ToNullableString();
						var lineName = (IsStationSeriesNetwork(SelectedNetworkLayer) && !SelectedNetworkLayer.Network.IsPostmile()) ? feature[SelectedNetworkLayer.Network.LineNameFieldName].ToNullableString() : string.Empty;

						return new Tuple<bool, bool, string, string, bool>(true, true, routeId, lineName, false);
					}
				}
				// Third pass: the between-dates clause runs from no lower bound up to the
				// operation time. A match is the only case that returns true in the last slot.
				queryFilter = new QueryFilter {WhereClause = whereClause + " AND " + v.GetTemporalWhereClauseBetweenDates(null, startOperationTime) };
				using (var rows = _networkFeatureClass.Search(queryFilter))
				{
					if (rows.MoveNext() && rows.Current is Feature feature)
					{
						var routeId = feature[SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName].ToNullableString();
						var lineName = (IsStationSeriesNetwork(SelectedNetworkLayer) && !SelectedNetworkLayer.Network.IsPostmile()) ? feature[SelectedNetworkLayer.Network.LineNameFieldName].ToNullableString() : string.Empty;

						return new Tuple<bool, bool, string, string, bool>(true, true, routeId, lineName, true);
					}
				}

				// No match in any pass gives the same tuple as the early exit at the top.
				return new Tuple<bool, bool, string, string, bool>(true, true, string.Empty, string.Empty, false);
			});
		}

		/// <summary>
		/// With no layer selected, RouteNameLength becomes 255 and an already completed task is
		/// returned without queuing any work.
		/// </summary>
		public Task GetRouteNameLength()
		{
			if (_selectedNetworkLayer == null)
			{
				RouteNameLength = 255;
				return Task.FromResult(-1);
			}
			return QueuedTask.Run(async () =>
			{
				// If the layer has no feature class, RouteNameLength keeps its previous value.
				var fc = await MapUtilities.ActiveMap.GetLayer(_selectedNetworkLayer.LayerId).GetFeatureClass();
				if (fc == null)
				{
					return;
				}
				// Field names are compared in the current culture, ignoring case. When the route
				// name field is not found, the length falls back to 255.
				var fld = fc.Fields().FirstOrDefault(fld => fld.Name.Equals(_selectedNetworkLayer.Network.RouteNameFieldName, System.StringComparison.CurrentCultureIgnoreCase));
				if (fld != null)
				{
					RouteNameLength = fld.Length;
				}
				else
				{
					RouteNameLength = 255;
				}
			});
		}

		/// <summary>
		/// Reads the line name, id and order of the route active at _routeInfo.OperationTime into
		/// LineName, LineId and LineOrder.
		/// </summary>
		private async Task PopulateLineProperties(string routeId)
		{
			await QueuedTask.Run(() =>
			{
				var lineName = string.Empty;
				var lineId = string.Empty;
				long? lineOrder = null;
				try
				{
					// This return still runs the finally block. Non-station-series networks
					// therefore reset the line properties to empty strings and order 0.
					if (_networkFeatureClass == null || !IsStationSeriesNetwork(SelectedNetworkLayer))
						return;

					var queryFilter = new QueryFilter { WhereClause = SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + ((string)routeId).EscapeSingleQuotes().Enquote() };
					var v = new TemporalViewDateImplementation(SelectedNetworkLayer.Network.FromDateFieldName, SelectedNetworkLayer.Network.ToDateFieldName, _routeInfo.OperationTime, _networkFeatureClass.GetDBMSType());
					v.AddTemporalFilter(queryFilter);
					using (var rows = _networkFeatureClass.Search(queryFilter))
					{
						if (!rows.MoveNext())
						{
							return;
						}

						if (rows.Current is Feature feature)
						{
							lineName = feature[SelectedNetworkLayer.Network.LineNameFieldName].ToNullableString();
							lineId = feature[SelectedNetworkLayer.Network.LineIdFieldName].ToNullableString();
							lineOrder = feature[SelectedNetworkLayer.Network.LineOrderFieldName].ToNullableLong();
						}
					}
				}
				catch (Exception e) // Not expected.
				{
					// A failure is only logged. The finally block still writes the default values.
					Logger.ErrorException(@"PopulateLineProperties() failed.", e);
				}
				finally
				{
					// The finally block always assigns, so a missing row or a failed read clears
					// any earlier values. A null order is stored as 0.
					LineName = lineName;
					LineId = lineId;
					LineOrder = lineOrder ?? 0;
				}
			});
		}

		/// <summary>
		/// Works the same way as PopulateLineProperties, but writes to the TargetLineName,
		/// TargetLineId and TargetLineOrder properties.
		/// </summary>
		private async Task PopulateTargetLineProperties(string routeId)
		{
			await QueuedTask.Run(() =>
			{
				var lineName = string.Empty;
				var lineId = string.Empty;
				long? lineOrder = null;
				try
				{
					if (_networkFeatureClass == null || !IsStationSeriesNetwork(SelectedNetworkLayer))
						return;

					var queryFilter = new QueryFilter { WhereClause = SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + ((string)routeId).EscapeSingleQuotes().Enquote() };
					var v = new TemporalViewDateImplementation(SelectedNetworkLayer.Network.FromDateFieldName, SelectedNetworkLayer.Network.ToDateFieldName, _routeInfo.OperationTime, _networkFeatureClass.GetDBMSType());
					v.AddTemporalFilter(queryFilter);
					using (var rows = _networkFeatureClass.Search(queryFilter))
					{
						if (!rows.MoveNext())
						{
							return;
						}

						if (rows.Current is Feature feature)
						{
							lineName = feature[SelectedNetworkLayer.Network.LineNameFieldName].ToNullableString();
							lineId = feature[SelectedNetworkLayer.Network.LineIdFieldName].ToNullableString();
							lineOrder = feature[SelectedNetworkLayer.Network.LineOrderFieldName].ToNullableLong();
						}
					}
				}
				catch (Exception e) // Not expected.
				{
					Logger.ErrorException(@"PopulateTargetLineProperties() failed.", e);
				}
				finally
				{
					TargetLineName = lineName;
					TargetLineId = lineId;
					TargetLineOrder = lineOrder ?? 0;
				}
			});
		}

		/// <summary>
		/// Returns an empty string when the source and to routes share one line and the order is
		/// valid; otherwise it returns a user message.
		/// </summary>
		private async Task<string> ValidateLine()
		{
			return await QueuedTask.Run(() =>
			{
				try
				{
					// Without a feature class, or on a network that is not station series, the
					// routes count as not on the same line.
					if (_networkFeatureClass == null || !IsStationSeriesNetwork(SelectedNetworkLayer))
						return EditRouteViewRes.NotTheSameLine;

					// One IN query fetches both routes. When RouteId equals ToRouteId, both values
					// are the same and only that route is compared.
					var queryFilter = new QueryFilter { WhereClause = SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + " IN (" + RouteId.EscapeSingleQuotes().Enquote() + "," + ToRouteId.EscapeSingleQuotes().Enquote() + ")" };
					var v = new TemporalViewDateImplementation(SelectedNetworkLayer.Network.FromDateFieldName, SelectedNetworkLayer.Network.ToDateFieldName, _routeInfo.OperationTime, _networkFeatureClass.GetDBMSType());
					v.AddTemporalFilter(queryFilter);
					using (var rows = _networkFeatureClass.Search(queryFilter))
					{
						// The loop ends at the first row that is not a Feature, and it checks
						// every feature it reaches against LineName.
						while (rows.MoveNext() && rows.Current is Feature feature)
						{
							var lineName = feature[SelectedNetworkLayer.Network.LineNameFieldName].ToNullableString();
							if (lineName != LineName)
							{
								return string.Format(EditRouteViewRes.FromRouteLineNameIsNotTheSameAsToRouteLineName, LineName,
									lineName);
							}

							if (feature[SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName].ToNullableString() == ToRouteId)
							{
								// Example: with LineOrder 3, a to route with order 2 fails, while
								// orders 3 or 4 pass because the test is strictly less than.
								var lineOrder = feature[SelectedNetworkLayer.Network.LineOrderFieldName].ToNullableLong();
								// The target route must not sit earlier on the line than the source
								// route; a missing line order also fails.
								if (lineOrder == null || lineOrder < LineOrder)
								{
									return EditRouteViewRes.WrongLineOrders;
								}
							}
						}
					}

					return string.Empty;
				}
				catch (Exception e) //Not expected.
				{
					Logger.ErrorException (@"ValidateLine() failed.", e);
					// Errors come back as a message rather than an exception, so callers treat
					// them like any other validation failure.
					return @"ValidateLine() failed: " + e.Message;
				}
			});
		}

		/// <summary>
		/// result and errorMsg are captured locals. The queued lambda writes them, and they are
		/// read only after the await finishes.
		/// </summary>
		private async Task<Tuple<bool, string>> ValidateResultantRouteGeometry()
		{
			var result = true;
			var errorMsg = string.Empty;

			await QueuedTask.Run(async () =>
			{
				try
				{
					var queryFilter = new ArcGIS.Core.Data.QueryFilter { WhereClause = SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + ((string)RouteId).EscapeSingleQuotes().Enquote() };
					var v = new TemporalViewDateImplementation(SelectedNetworkLayer.Network.FromDateFieldName, SelectedNetworkLayer.Network.ToDateFieldName, OperationTime, _networkFeatureClass.GetDBMSType());
					v.AddTemporalFilter(queryFilter);
					ArcGIS.Core.Data.Feature fromFeature = null;
					// Passing false to Search asks for a non-recycling cursor, so the returned row
					// is its own object and is not reused by the cursor. The feature is kept for
					// later use.
					using (var rows = _networkFeatureClass.Search(queryFilter, false))
					{
						rows.MoveNext();
						// Only the first row is taken. If nothing matches, the feature is null,
						// the later GetShape call throws, and the catch reports the failure.
						fromFeature = rows.Current as ArcGIS.Core.Data.Feature;
					}

					ArcGIS.Core.Data.Feature toFeature = null;
					// On station series networks that are not postmile the stretch may end on
					// another route, found by its id; otherwise it ends on the source route.
					if (IsStationSeriesNetwork(SelectedNetworkLayer) && !SelectedNetworkLayer.Network.IsPostmile())
					{
						// The where clause is replaced outright, so the temporal filter is applied
						// again for this search.
						queryFilter.WhereClause = SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + ((string)ToRouteId).EscapeSingleQuotes().Enquote();
						v.AddTemporalFilter(queryFilter);
						using (var rows = _networkFeatureClass.Search(queryFilter, false))
						{
							rows.MoveNext();
							toFeature = rows.Current as ArcGIS.Core.Data.Feature;
						}
					}
					else
					{ 
						toFeature = fromFeature;
					}

					if (RouteIdViewModel.IsAutoGenerateRouteId)
					{ 
						queryFilter.WhereClause = SelectedNetworkLayer.Network.RouteNameFieldName + "=" + ((string) RouteIdViewModel.RouteName).EscapeSingleQuotes().Enquote();
					}
					else
					{
						queryFilter.WhereClause = SelectedNetworkLayer.Network.PersistedFeatureClassRouteIdFieldName + "=" + ((string) RouteIdViewModel.RouteId).EscapeSingleQuotes().Enquote();
					}
					v.AddTemporalFilter(queryFilter);
					ArcGIS.Core.Data.Feature reassignFeature = null;
					using (var rows = _networkFeatureClass.Search(queryFilter, false))
					{
						rows.MoveNext();
						reassignFeature = rows.Current as ArcGIS.Core.Data.Feature;
					}

					// Measures are rounded to the network's display precision before they are
					// compared.
					var precision = SelectedNetworkLayer.Network.MeasuresDisplayPrecision;
					var srcRouteShape = fromFeature.GetShape() as Polyline;
					var toRouteShape = toFeature.GetShape() as Polyline;
					var reassignouteShape = reassignFeature.GetShape() as Polyline;
					// The stretch starts at FromMeasure on the source route and ends at ToMeasure
					// on the to route, which is the source route itself off station series.
					var srcFromPoint = await ServiceMethods.GetPointAtMAsync(srcRouteShape, FromMeasureFullPrecision, true);
					var srcToPoint = await ServiceMethods.GetPointAtMAsync(toRouteShape, ToMeasureFullPrecision, false);
					var reassignFromPoint = reassignouteShape.FromPoint();
					var reassignToPoint = reassignouteShape.ToPoint();

					// Both monotonicity checks run only when the stretch's two end points differ
					// and the target route's own two ends differ.
					if (srcFromPoint.IsDisjoint(srcToPoint) && reassignFromPoint.IsDisjoint(reassignToPoint))
					{
						// If the stretch starts where the target route starts, the target's to
						// measure must not exceed the source from measure, unless target
						// downstream calibration is on. Example: FromMeasure 10 and
						// ReassignToMeasure 12 fails.
						if (!srcFromPoint.IsDisjoint(reassignFromPoint) && (ReassignToMeasureFullPrecision.Round(precision) > FromMeasureFullPrecision.Round(precision)) && !IsPerformTargetDownstreamCalibration)
						{
							result = false;
							errorMsg = EditRouteViewRes.NonmonotonicResultantRoute;
							// Returning here keeps the first message, so the second check cannot
							// overwrite it.
							return;
						}

						// If the stretch ends where the target route ends, the target's from
						// measure must not be below the source to measure.
						if (!srcToPoint.IsDisjoint(reassignToPoint) && (ReassignFromMeasureFullPrecision.Round(precision) < ToMeasureFullPrecision.Round(precision)))
						{
							result = false;
							errorMsg = EditRouteViewRes.NonmonotonicResultantRoute;
						}
					}
				}
				catch (Exception e) // Not expected.
				{
					Logger.ErrorException(@"ValidateResultantRouteGeometry() failed.", e);
					result = false;
					errorMsg = @"ValidateResultantRouteGeometry() failed: " + e.Message;
				}
			});

			return new Tuple<bool, string>(result, errorMsg);
		}
		#endregion

		//=================================================================
		#region Validation Methods  
		//=================================================================
		public override bool ValidateRunnable()
		{
			// The tool can run only with a layer, an LRS and a network, plus either persisted
			// route ids or a service connection.
			return SelectedNetworkLayer != null && SelectedNetworkLayer.Lrs != null && SelectedNetworkLayer.Network != null && 
			       ((SelectedNetworkLayer.Network.GetRouteIdType() == RouteIdType.persisted) 
			       || (SelectedNetworkLayer.LrsConnectionType == LrsConnectionType.service));
		}

		/// <summary>
		/// Each failed check raises an error on its property and returns false at once. Each passed
		/// check clears its own error, so only the first problem is shown.
		/// </summary>
		private async Task<bool> ValidateInputsBasic()
		{
			ClearAllErrors();

			var errorMsg = string.Empty;

			// A negative network id or an empty LRS guid means no network has been chosen.
			if (_routeInfo.NetworkId < 0 || _routeInfo.LrsId == Guid.Empty)
			{
				RaiseError(() => NetworkLayers, EditRouteViewRes.SelectNetwork);
				return false;
			}
			ClearError(() => NetworkLayers);

			// effective date
			if (OperationTime == null)
			{
				RaiseError(() => OperationTime, EditRouteViewRes.EnterEffectiveDate);
				return false;
			}
			ClearError(() => OperationTime);

			// reassign route name or route id
			if (RouteIdViewModel.IsAutoGenerateRouteId && string.IsNullOrWhiteSpace(RouteName))
			{
				RaiseError(() => RouteName, ReassignRouteViewRes.SourceRouteNameIsMissing);
				return false;
			}
			else
			{
				if (string.IsNullOrWhiteSpace(RouteId))
				{
					RaiseError(() => RouteId, ReassignRouteViewRes.SourceRouteIDIsMissing);
					return false;
				}
			}

			// validate route id and route name
			errorMsg = await ValidateRouteId(_routeInfo.RouteId, true);

			// The error goes to the name field or the id field, depending on the route id mode.
			if (!string.IsNullOrEmpty(errorMsg))
			{
				if (RouteIdViewModel.IsAutoGenerateRouteId)
				{
					RaiseError(() => RouteName, errorMsg);
				}
				else
				{
					RaiseError(() => RouteId, errorMsg);
				}
				return false;
			}
			else
			{
				if (RouteIdViewModel.IsAutoGenerateRouteId)
				{
					ClearError(() => RouteName);
				}
				else
				{
					ClearError(() => RouteId);
				}
			}

			// The from measure fails if the value or its text is null, if FirstM is NaN, or if the
			// changed-measure check fails.
			if (FromMeasure == null || double.IsNaN(_routeInfo.FirstM) || FromMeasureStr == null || !(await ValidateChangedSourceMeasure(true)))
			{
				RaiseError(() => FromMeasureStr, EditRouteViewRes.InvalidFromMeasure);
				return false;
			}
			else
			{
				ClearError(() => FromMeasureStr);
			}

			// Only station series networks that are not postmile take a separate to route.
			if(IsStationSeriesNetwork(SelectedNetworkLayer) && !SelectedNetworkLayer.Network.IsPostmile())
			{
				if (RouteIdViewModel.IsAutoGenerateRouteId && string.IsNullOrWhiteSpace(ToRouteName))
				{
					RaiseError(() => ToRouteName, ReassignRouteViewRes.SourceRouteNameIsMissing);
					return false;
				}
				else
				{
					if (string.IsNullOrWhiteSpace(ToRouteId))
					{
						RaiseError(() => ToRouteId, ReassignRouteViewRes.SourceRouteIDIsMissing);
						return false;
					}
				}

				// A to route equal to the source route was already validated, so ValidateRouteId
				// is skipped for it.
				if (RouteId != ToRouteId)
				{
					// validate route id and route name
					errorMsg = await ValidateRouteId(ToRouteId, false);

					if (!string.IsNullOrEmpty(errorMsg))
					{
						if (RouteIdViewModel.IsAutoGenerateRouteId)
						{
							RaiseError(() => ToRouteName, errorMsg);
						}
						else
						{
							RaiseError(() => ToRouteId, errorMsg);
						}
						return false;
					}
					else
					{
						if (RouteIdViewModel.IsAutoGenerateRouteId)
						{
							ClearError(() => ToRouteName);
						}
						else
						{
							ClearError(() => ToRouteId);
						}
					}
				}
			}

			var mTolerance = await SelectedNetworkLayer.GetMTolerance(_spatialReference);
			if (ToMeasure == null || double.IsNaN(_routeInfo.LastM) || ToMeasureStr == null)
			{
				RaiseError(() => ToMeasureStr, EditRouteViewRes.InvalidToMeasure);
				return false;
			}
			else
			{
				// Equal or reversed measures are rejected only off station series. Example: FirstM
				// 5 and LastM 3 gives ToMeasureIsLessThanFromMeasure.
				if (RouteInfo.LastM == RouteInfo.FirstM && !IsStationSeriesNetwork(SelectedNetworkLayer))
				{
					RaiseError(() => ToMeasureStr, EditRouteViewRes.SameFromAndToMeasures);
					return false;
				}
				if (RouteInfo.LastM < RouteInfo.FirstM && !IsStationSeriesNetwork(SelectedNetworkLayer))
				{
					RaiseError(() => ToMeasureStr, EditRouteViewRes.ToMeasureIsLessThanFromMeasure);
					return false;
				}
				// Measures within M tolerance fail unless the stretch spans two different routes
				// on a station series network.
				if (GenericExtensionMethods.IsWithinTolerance(RouteInfo.FirstM, RouteInfo.LastM, mTolerance))
				{
					if (!IsStationSeriesNetwork(SelectedNetworkLayer) || (RouteId == ToRouteId))
					{
						// This message is set on the view rather than on one property, and only if
						// no message is already set.
						SetValidationMessageIfNotSet(EditRouteViewRes.FromAndToMeasuresAreWithinMTolerance, ValidationMessageType.Error);
						return false;
					}
				}
			}

			if (!(await ValidateChangedSourceMeasure(false)))
			{
				RaiseError(() => ToMeasureStr, EditRouteViewRes.InvalidMeasure);
				return false;
			}
			else
			{
				ClearError(() => ToMeasureStr);
			}

			// Transferring to another line needs only a target line: the id on postmile networks,
			// the name otherwise. The target route checks below are skipped.
			if (SelectedMethod == ReassignRouteViewRes.Method_TransferToAnotherLine)
			{
				if (SelectedNetworkLayer.Network.IsPostmile())
				{
					if (string.IsNullOrEmpty(TargetLineId))
					{
						RaiseError(() => TargetLineId, EditRouteViewRes.InvalidLineId);
						return false;
					}
				}
				else if (string.IsNullOrEmpty(TargetLineName))
				{
					RaiseError(() => TargetLineName, EditRouteViewRes.InvalidLineName);
					return false;
				}
			}
			else
			{
				if (RouteIdViewModel.IsMultiFieldRouteId)
				{
					// validate if all route Id fields are filled.
					var missingRequiredValues = RouteIdViewModel.MissingRequiredValues();
					if (missingRequiredValues.Count > 0)
					{
						// All missing required route id parts are listed in one message, joined by
						// commas.
						var routeIdErrorMsg = string.Format(ReassignRouteViewRes.InvalidTargetRouteIdMissingValues, string.Join(",", missingRequiredValues.ToArray()));
						RouteIdViewModel.RaiseError(true, routeIdErrorMsg);
						return false;
					}
				}

				if (RouteIdViewModel.IsAutoGenerateRouteId && string.IsNullOrEmpty(RouteIdViewModel.RouteName))
				{
					RouteIdViewModel.RaiseError(false, ReassignRouteViewRes.InvalidTargetRouteName);
					return false;
				}
				else if(!RouteIdViewModel.IsAutoGenerateRouteId && string.IsNullOrEmpty(RouteIdViewModel.RouteId))
				{
					RouteIdViewModel.RaiseError(true, ReassignRouteViewRes.InvalidTargetRouteId);
					return false;
				}

				// The target route must differ from the source route. In auto-generate mode that
				// is checked by name, and also against the to route name on station series.
				if (RouteIdViewModel.IsAutoGenerateRouteId && !string.IsNullOrEmpty(RouteName) && RouteIdViewModel.RouteName == RouteName)
				{
					RouteIdViewModel.RaiseError(false, ReassignRouteViewRes.InvalidReassignRouteId);
					return false;
				}
				if (RouteIdViewModel.IsAutoGenerateRouteId && IsStationSeriesNetwork(SelectedNetworkLayer) && !string.IsNullOrEmpty(ToRouteName) && RouteIdViewModel.RouteName == ToRouteName)
				{
					RouteIdViewModel.RaiseError(false, ReassignRouteViewRes.InvalidReassignRouteId);
					return false;
				}
				if (!RouteIdViewModel.IsAutoGenerateRouteId && RouteIdViewModel.RouteId == RouteId)
				{
					RouteIdViewModel.RaiseError(true, ReassignRouteViewRes.InvalidReassignRouteId);
					return false;
				}

				// Route id errors are cleared only after every target route check has passed.
				RouteIdViewModel.ClearError();

				// A null value, a NaN value or null text each make the target from measure
				// invalid. The to measure below follows the same rule.
				if (ReassignFromMeasure == null || double.IsNaN(ReassignFromMeasure.Value) || ReassignFromMeasureStr == null)
				{
					RaiseError(() => ReassignFromMeasureStr, ReassignRouteViewRes.InvalidTargetFromMeasure);
					return false;
				}
				else
				{
					ClearError(() => ReassignFromMeasureStr);
				}

				if (ReassignToMeasure == null || double.IsNaN(ReassignToMeasure.Value) || ReassignToMeasureStr == null)
				{
					RaiseError(() => ReassignToMeasureStr, ReassignRouteViewRes.InvalidTargetToMeasure);
					return false;
				}
				else
				{
					ClearError(() => ReassignToMeasureStr);
				}
			}
			// Reached only when every check in the chosen branch has passed.
			return true;
	    }
		#endregion
	}
}
