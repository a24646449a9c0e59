/*
 * Holds the state behind a route-and-measure input panel for location-referencing events, for
 * either the "from" or the "to" side as chosen by Init. Map clicks arrive through the
 * location-referencing extension's PropertyChanged event. LRExtensionPropertyChanged stores the
 * raw measure in network units and writes a converted, rounded copy into the measure text. Typing
 * in the route box goes to SearchRoutesByPrefixAsync, which filters a cached result list or queues
 * RunPrefixQuery; _currentSearchPrefix lets that query drop results for a prefix the user has
 * already changed. The indexer gives per-field validation messages and ValidateInputs runs the
 * full ordered check. The extension subscription is added in the constructor and in
 * RewireExtension and removed in Dispose.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;
using ArcGIS.Desktop.Internal.LocationReferencing.Models;
using ArcGIS.Desktop.LocationReferencing.Models;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.LocationReferencing
{
	class RouteAndMeasureControlViewModel : BaseMethodViewModel
	{
		#region Fields
		/// <summary>
		/// Extension whose PropertyChanged event feeds click measures into this model; the handler
		/// is added in the constructor and RewireExtension and removed in Dispose.
		/// </summary>
		private readonly LocationReferencingExtension _lrExtension;
		private AddEventViewModel2 _parentAddEventViewModel2;
		private AddMultiEventViewModel2 _parentAddMultiEventViewModel2;
		private ReplaceEventViewModel2 _parentReplaceEventViewModel2;
		private string _methodLabel;
		private string _useRouteBeginEndMeasureLabel;
		/// <summary>
		/// Backing field for UseRouteBeginEndMeasure; when the setter stores true it also queues a
		/// fill of the measure from the route's start or end.
		/// </summary>
		private bool _useRouteBeginEndMeasure;
		private string _routeToMeasureLabel;

		private ObservableCollection<string> _units;
		private string _selectedUnit;
		#endregion

		#region Properties

		// plugin wrappers for the tools
		public IPlugInWrapper SelectRouteWrapper { get; private set; }
		public IPlugInWrapper SelectToRouteWrapper { get; private set; }
		public IPlugInWrapper SelectFromMeasureWrapper { get; private set; }
		public IPlugInWrapper SelectToMeasureWrapper { get; private set; }

		public override bool IsInitializing
		{
			get { return _isInitializing; }
			set { SetProperty(ref _isInitializing, value, () => IsInitializing); }
		}

		public override AddEventViewModel2 ParentAddEventViewModel2
		{
			get { return _parentAddEventViewModel2; }
			set { SetProperty(ref _parentAddEventViewModel2, value, () => ParentAddEventViewModel2); }
		}

		public override AddMultiEventViewModel2 ParentAddMultiEventViewModel2
		{
			get { return _parentAddMultiEventViewModel2; }
			set { SetProperty(ref _parentAddMultiEventViewModel2, value, () => ParentAddMultiEventViewModel2); }
		}

		public override ReplaceEventViewModel2 ParentReplaceEventViewModel2
		{
			get { return _parentReplaceEventViewModel2; }
			set { SetProperty(ref _parentReplaceEventViewModel2, value, () => ParentReplaceEventViewModel2); }
		}

		/// <summary>
		/// Populate the unit name collection
		/// </summary>
		private string[] PopulateUnitNames()
		{
			// Display names offered in the Units list; SelectedUnit is resolved to a linear unit
			// through LrsUnits.GetLinearUnit.
			string[] unitNames = { ProjectRes.Inches, ProjectRes.Feet, ProjectRes.Yards, ProjectRes.Miles, ProjectRes.NauticalMiles, ProjectRes.IntFeet, ProjectRes.IntMiles, ProjectRes.Millimeters, ProjectRes.Centimeters, ProjectRes.Meters, ProjectRes.Kilometers, ProjectRes.Decimeters };
			return unitNames;
		}
		#endregion
		#region Autocomplete Routes

		#region Autocomplete Fields
		/// <summary>
		/// Starts true so the indexer reports no errors until the owner, or Reset(true), sets
		/// IsInitializing to false.
		/// </summary>
		private bool _isInitializing = true;
		internal readonly object _collectionOfRoutesSync = new object();
		/// <summary>
		/// Prefix whose database results are held in _routesByPrefixCache; RunPrefixQuery sets both
		/// together, and both are cleared together, so a non-empty cache always has a non-empty
		/// prefix.
		/// </summary>
		private string _routesCachePrefix = string.Empty;
		private ObservableCollection<string> _routesByPrefixCache = new ObservableCollection<string>();
		private object _lockCurrentSearchPrefix = new object();
		/// <summary>
		/// Trimmed, upper-case text the user last typed; RunPrefixQuery compares its own prefix
		/// against this under _lockCurrentSearchPrefix to detect stale results.
		/// </summary>
		private string _currentSearchPrefix = string.Empty;
		private bool _hideUseRouteBeginEndMeasureCheckBox = true;

		private bool _isRouteIdVisible = true;
		private bool _isRouteIdReadOnly = true;
		#endregion

		#region ctor
		public RouteAndMeasureControlViewModel()
		{
			// setup the tool wrappers
			SelectRouteWrapper = FrameworkApplication.GetPlugInWrapper("esri_locationReferencing_selectFromRouteTool", true);
			SelectToRouteWrapper = FrameworkApplication.GetPlugInWrapper("esri_locationReferencing_selectToRouteTool", true);
			SelectFromMeasureWrapper = FrameworkApplication.GetPlugInWrapper("esri_locationReferencing_IdentifyFromMeasureTool", true);
			SelectToMeasureWrapper = FrameworkApplication.GetPlugInWrapper("esri_locationReferencing_IdentifyToMeasureTool", true);

			// Stays false until Init reads the network's route id type.
			IsAutoGenerateRouteId = false;
			string[] unitNames = PopulateUnitNames();
			// PopulateUnitNames must run before Units is built from its result.
			Units = new ObservableCollection<string>(unitNames);
			_lrExtension = LocationReferencingModule.LocationReferencing.LRExtension;
			// From here on, click-measure changes in the extension reach
			// LRExtensionPropertyChanged.
			_lrExtension.PropertyChanged += LRExtensionPropertyChanged;
		}
		#endregion

		#region Properties used to show/hide controls on the view

		public bool HideUseRouteBeginEndMeasureCheckBox
		{
			get { return _hideUseRouteBeginEndMeasureCheckBox; }
			set { SetProperty(ref _hideUseRouteBeginEndMeasureCheckBox, value, () => HideUseRouteBeginEndMeasureCheckBox); }
		}
		#endregion

		#region Properties

		public override string MethodLabel
		{
			get { return _methodLabel; }
			set { SetProperty(ref _methodLabel, value, () => MethodLabel); }
		}

		public string UseRouteBeginEndMeasureLabel
		{
			get { return _useRouteBeginEndMeasureLabel; }
			set { SetProperty(ref _useRouteBeginEndMeasureLabel, value, () => UseRouteBeginEndMeasureLabel); }
		}

		public override bool UseRouteBeginEndMeasure
		{
			get { return _useRouteBeginEndMeasure; }
			set
			{
				// The value is stored first so that the check below reads the new value.
				SetProperty(ref _useRouteBeginEndMeasure, value, () => UseRouteBeginEndMeasure);
				if (UseRouteBeginEndMeasure)
				{
					// Fire-and-forget on the QueuedTask thread, so the setter returns before the
					// measure is filled; setting false leaves the current measure as it is.
					QueuedTask.Run(async () =>
					   {
						   await PopulateRouteMeasure(IsFrom);
					   });
				}
			}

		}

		public string RouteToMeasureLabel
		{
			get { return _routeToMeasureLabel; }
			set { SetProperty(ref _routeToMeasureLabel, value, () => RouteToMeasureLabel); }
		}

		public bool IsRouteIdVisible
		{
			get { return _isRouteIdVisible; }
			private set { SetProperty(ref _isRouteIdVisible, value, () => IsRouteIdVisible); }
		}

		public bool IsRouteIdReadOnly
		{
			get { return _isRouteIdReadOnly; }
			private set { SetProperty(ref _isRouteIdReadOnly, value, () => IsRouteIdReadOnly); }
		}
		public ObservableCollection<string> Units
		{
			get { return _units; }
			set { SetProperty(ref _units, value, () => Units); }
		}

		public override string SelectedUnit
		{
			get { return _selectedUnit; }
			set
			{
				// sets the newly selected source unit
				SelectedLrsUnit = LrsUnits.GetLinearUnit(value);
				// SelectedLrsUnit was refreshed above even when the name is unchanged; only a real
				// change goes on to convert the measure.
				if (!SetProperty(ref _selectedUnit, value, () => SelectedUnit))
				{
					return;
				}
				// if this property change occured as a result of an external change in the unit then do not convert the Station
				if (!FromLRExtension && SelectedNetworkLayer != null)
				{
					if (IsFrom && Measure.HasValue)
					{
						// ignore if not a valid double
						if (!MeasureStr.TryParseStation(out double parsedVal))
						{
							return;
						}

						// The typed text is read as a value in the newly selected unit and
						// converted toward SelectedNetworkUnit, so Measure stays in network units
						// while the text is untouched.
						double convertedVal = LrsUnits.ConvertUnits(parsedVal, SelectedLrsUnit, SelectedNetworkUnit);
						Measure = convertedVal;
						QueuedTask.Run(async () =>
						{
							await ChangeMeasureGraphic(true);
						});
					}
					else if (!IsFrom)
					{
						double parsedVal;
						// ignore if not a valid double
						if (ToMeasure.HasValue && ToMeasureStr.TryParseStation(out parsedVal))
						{
							double convertedVal = LrsUnits.ConvertUnits(parsedVal, SelectedLrsUnit, SelectedNetworkUnit);
							ToMeasure = convertedVal;
							QueuedTask.Run(async () =>
							{
								await ChangeMeasureGraphic(false);
							});
						}
					}
				}
			}
		}
		#endregion

		#region Validation

		public override string this[string columnName]
		{
			get
			{
				// Each lookup also raises or clears the error for that property as a side effect,
				// so a binding that reads the indexer updates the error state.
				var error = Validate(columnName);
				if (!error.IsEmpty())
					RaiseError(columnName, error);
				else
					ClearError(columnName);
				return error;
			}
		}

		private string Validate(string propertyName)
		{
			string validationMessage = string.Empty;

			// Don't validate when initializing
			if (IsInitializing)
				return validationMessage;


			// Each property is checked only on its own side (RouteName, SelectedFromRoute, RouteId
			// and MeasureStr when IsFrom; ToRouteName, SelectedToRoute and ToMeasureStr
			// otherwise); any other pairing returns an empty message.
			if (IsFrom && propertyName == "RouteName")
			{
				if (IsAutoGenerateRouteId && string.IsNullOrWhiteSpace(RouteName))
				{
					validationMessage = EditRouteViewRes.InvalidRouteName;
				}
			}
			else if (!IsFrom && propertyName == "ToRouteName")
			{
				if (IsAutoGenerateRouteId && string.IsNullOrWhiteSpace(ToRouteName))
				{
					validationMessage = EditRouteViewRes.InvalidRouteName;
				}
			}
			else if (IsFrom && propertyName == "SelectedFromRoute")
			{
				// Route messages are produced only when IsAutoGenerateRouteId is true; the message
				// text depends on point event, a known invalid route name, or a plain missing
				// name, checked in that order.
				if (IsAutoGenerateRouteId && string.IsNullOrWhiteSpace(SelectedFromRoute))
				{
					if (IsPointEvent)
					{
						validationMessage = LocateRouteAndMeasureRes.RouteDoesNotExistForSelectedEventLayer;
					}
					else if (!string.IsNullOrEmpty(InvalidRouteName))
					{
						validationMessage = string.Format(LocateRouteAndMeasureRes.RouteDoesNotExistOnLine, InvalidRouteName);
					}
					else
					{
						validationMessage = EditRouteViewRes.MissingRouteName;
					}
				}
			}
			else if (!IsFrom && propertyName == "SelectedToRoute")
			{
				// A missing to-route counts only for events that can span routes; otherwise the to
				// side reuses no route of its own.
				if (IsAutoGenerateRouteId && string.IsNullOrWhiteSpace(SelectedToRoute) && IsSpanningLineEvent)
				{
					if (!string.IsNullOrEmpty(InvalidRouteName))
					{
						validationMessage = string.Format(LocateRouteAndMeasureRes.RouteDoesNotExistOnLine, InvalidRouteName);
					}
					else
					{
						validationMessage = EditRouteViewRes.MissingRouteName;
					}
				}
			}
			else if (IsFrom && propertyName == "RouteId")
			{
				if (string.IsNullOrWhiteSpace(RouteId))
				{
					validationMessage = ErrorMessageRes.InvalidRouteID;
				}
			}
			else if (IsFrom && propertyName == "MeasureStr")
			{
				double parsedVal;
				// A parse failure becomes NaN so it joins the infinity check below. Blank text
				// gives no error here (ValidateInputs reports it), while text such as "abc" gives
				// InvalidMeasure.
				if (!MeasureStr.TryParseStation(out parsedVal))
				{
					parsedVal = double.NaN;
				}
				if (parsedVal.IsNaNOrInfinity() && !string.IsNullOrWhiteSpace(MeasureStr))
				{
					validationMessage = EditRouteViewRes.InvalidMeasure;
				}
			}
			else if (!IsFrom && propertyName == "ToMeasureStr")
			{
				double parsedVal;
				if (!ToMeasureStr.TryParseStation(out parsedVal))
				{
					parsedVal = double.NaN;
				}
				if (parsedVal.IsNaNOrInfinity() && !string.IsNullOrWhiteSpace(ToMeasureStr))
				{
					validationMessage = EditRouteViewRes.InvalidMeasure;
				}
			}

			return validationMessage;
		}

		public override void ClearAllErrors()
		{
			// Only the two route and two measure errors are cleared here; errors on RouteName,
			// ToRouteName or RouteId stay until the indexer re-evaluates them.
			ClearError(() => SelectedFromRoute);
			ClearError(() => SelectedToRoute);
			ClearError(() => MeasureStr);
			ClearError(() => ToMeasureStr);
			ClearValidationMessage();
		}
		#endregion

		#region Public Functions
		/// <summary>
		/// Reset all properties
		/// </summary>
		public override void Reset(bool setIsInitializing = true)
		{
			// Raising IsInitializing around the clears keeps validation silent; with
			// setIsInitializing false the caller's current setting applies.
			if (setIsInitializing)
			{
				IsInitializing = true;
			}
			// Graphics go first, before the click points they were drawn from are nulled.
			ClearAllMeasureGraphics();
			IsLineNetwork = false;
			SelectedFromRoute = string.Empty;
			SelectedToRoute = string.Empty;
			RouteName = string.Empty;
			RouteId = string.Empty;
			ToRouteName = string.Empty;
			ToRouteId = string.Empty;
			Measure = null;
			ToMeasure = null;
			MeasureStr = string.Empty;
			ToMeasureStr = string.Empty;
			FromMeasureClickPoint = null;
			ToMeasureClickPoint = null;
			ClearAllErrors();
			if (setIsInitializing)
			{
				IsInitializing = false;
			}
		}

		/// <summary>
		/// Checks run in a fixed order and stop at the first failure, which is raised on its field.
		/// From side: route present, route valid, measure present, measure parses, then
		/// ValidateRouteMeasure. To side: measure present, measure parses, then the route checks,
		/// which apply only to spanning line events, then ValidateRouteMeasure.
		/// </summary>
		public override async Task<bool> ValidateInputs()
		{
			ClearAllErrors();
			if (IsFrom)
			{
				if (string.IsNullOrWhiteSpace(SelectedFromRoute))
				{
					// Example: a network with a route name field gives MissingRouteName; a network
					// without one, or no network layer, gives MissingRouteId.
					var validationMessage = SelectedNetworkLayer != null && (SelectedNetworkLayer.Network != null && SelectedNetworkLayer.Network.IsRouteNamePresent()) ? EditRouteViewRes.MissingRouteName : EditRouteViewRes.MissingRouteId;
					RaiseError(() => SelectedFromRoute, validationMessage, false, true);
					return false;
				}
				ClearError(() => SelectedFromRoute);

				// Passes !IsSplitEventMode to ValidateRouteAsync; on failure the message names the
				// invalid route when a line network holds a line event.
				if (!await ValidateRouteAsync(SelectedFromRoute, false, !IsSplitEventMode, false))
				{
					if (IsLineNetwork && !IsPointEvent)
					{
						var validationMessage = string.Format(LocateRouteAndMeasureRes.RouteDoesNotExistOnLine, InvalidRouteName);
						RaiseError(() => SelectedFromRoute, validationMessage, false, true);
					}
					else
					{
						RaiseError(() => SelectedFromRoute, IsSplitEventMode ? LocateRouteAndMeasureRes.RouteDoesNotExistForSplitEvent : LocateRouteAndMeasureRes.RouteDoesNotExistForSelectedEventLayer, false, true);
					}
					return false;
				}
				if (string.IsNullOrWhiteSpace(MeasureStr))
				{
					var validationMessage = ErrorMessageRes.MeasureNotSpecified;
					RaiseError(() => MeasureStr, validationMessage, false, true);
					return false;
				}

				double parsedVal;
				if (!MeasureStr.TryParseStation(out parsedVal))
				{
					RaiseError(() => MeasureStr, EditRouteViewRes.InvalidMeasure, false, true);
					return false;
				}

				ClearError(() => MeasureStr);

				// Only Success decides the result; Message is not used here.
				var (Success, Message) = await ValidateRouteMeasure(IsFrom, !IsInitializing);

				if (!Success)
				{
					return false;
				}
			}
			else
			{
				if (string.IsNullOrWhiteSpace(ToMeasureStr))
				{
					var validationMessage = ErrorMessageRes.MeasureNotSpecified;
					RaiseError(() => ToMeasureStr, validationMessage, false, true);
					return false;
				}

				double parsedVal;
				if (!ToMeasureStr.TryParseStation(out parsedVal))
				{
					RaiseError(() => ToMeasureStr, EditRouteViewRes.InvalidMeasure, false, true);
					return false;
				}
				ClearError(() => ToMeasureStr);

				if (string.IsNullOrWhiteSpace(SelectedToRoute) && IsSpanningLineEvent)
				{
					var validationMessage = SelectedNetworkLayer != null && (SelectedNetworkLayer.Network != null && SelectedNetworkLayer.Network.IsRouteNamePresent()) ? EditRouteViewRes.MissingRouteName : EditRouteViewRes.MissingRouteId;
					RaiseError(() => SelectedToRoute, validationMessage, false, true);
					return false;
				}
				ClearError(() => SelectedToRoute);

				if (IsSpanningLineEvent)
				{
					if (!await ValidateRouteAsync(SelectedToRoute, false, !IsSplitEventMode, false))
					{
						if (IsLineNetwork && !IsPointEvent)
						{
							var validationMessage = string.Format(LocateRouteAndMeasureRes.RouteDoesNotExistOnLine, InvalidRouteName);
							RaiseError(() => SelectedToRoute, validationMessage, false, true);
						}
						else
						{
							RaiseError(() => SelectedToRoute, IsSplitEventMode ? LocateRouteAndMeasureRes.RouteDoesNotExistForSplitEvent : LocateRouteAndMeasureRes.RouteDoesNotExistForSelectedEventLayer, false, true);
						}
						return false;
					}
				}

				var (Success, Message) = await ValidateRouteMeasure(IsFrom, !IsInitializing);

				if (!Success)
				{
					return false;
				}
			}

			return true;
		}

		public override void Dispose()
		{
			// Unsubscribing first stops extension events from reaching this model while it is
			// being torn down.
			_lrExtension.PropertyChanged -= LRExtensionPropertyChanged;
			ClearAllMeasureGraphics();
			base.Dispose();
		}
		/// <summary>
		/// PropertyChange handler for a property change passed by the LR extension class
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public async void LRExtensionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Display precision falls back to 5 when no network layer is selected.
			var precision = SelectedNetworkLayer != null ? SelectedNetworkLayer.Network.MeasuresDisplayPrecision : 5; //Default

			if (e.PropertyName == GenericExtensionMethods.GetPropertyName(() => LRExtension.SelectedRouteClickPointMeasure))
			{
				// Only the from side with a valid from route reacts to a route click measure.
				if (IsFrom && IsValidFromRoute)
				{
					// reset the measure if useing begin\end route points
					if (UseRouteBeginEndMeasure)
					{
						await PopulateRouteMeasure(true);
					}
					else
					{
						// FromLRExtension is set before the measure properties change and is reset
						// to false at the end of this handler, after any awaits.
						FromLRExtension = true;
						FromMeasureClickPoint = LRExtension.SelectedRouteClickPoint;

						bool isNaN = double.IsNaN(LRExtension.SelectedRouteClickPointMeasure);
						double measure = LRExtension.SelectedRouteClickPointMeasure;
						// A NaN click measure in split mode means no single measure was found;
						// ChooseMeasureAtJunctionPoint picks one and, if it is a number, it is
						// written back to the extension; Measure and MeasureStr are not set on
						// this path.
						if (isNaN && IsSplitEventMode)
						{
							measure = await ChooseMeasureAtJunctionPoint(FromMeasureClickPoint, RouteId);
							if (!double.IsNaN(measure))
							{
								LRExtension.SelectedRouteClickPointMeasure = measure;
							}
						}
						else
						{
							// convert to the display units before setting the measure text                  
							Measure = measure;
							if (SelectedNetworkLayer != null)
							{
								LinearUnit oldLinearUnit = LrsUnits.GetLinearUnit(LrsUnits.GetUnitName(SelectedNetworkLayer.Network.UnitsOfMeasure));
								measure = LrsUnits.ConvertUnits(measure, oldLinearUnit, (esriUnits)LrsUnits.GetUnitValue(SelectedUnit));
								measure = measure.Round(precision, MidpointRounding.ToEven);
								// A NaN measure shows as empty text; the click point is cleared
								// only when a network layer exists.
								MeasureStr = isNaN ? "" : measure.ToString(MeasureFormat);
								FromMeasureClickPoint = null;
							}
						}
					}
				}

				// A non-spanning to side follows from-route clicks only to refresh the end
				// measure, and only when UseRouteBeginEndMeasure is set and the network has no
				// route name.
				if (!IsFrom && !IsSpanningLineEvent)
				{
					if (UseRouteBeginEndMeasure && !HasRouteName)
					{
						await PopulateRouteMeasure(false);
					}
				}
			}
			else if (e.PropertyName == GenericExtensionMethods.GetPropertyName(() => LRExtension.SelectedTargetRouteClickPointMeasure))
			{
				if (!IsFrom && IsValidToRoute)
				{
					// A target click on the same route as the from route is ignored, leaving the
					// to measure unchanged.
					if (LRExtension.SelectedRouteId == LRExtension.SelectedTargetRouteId)
						return;

					// reset the measure if useing begin\end route points
					if (UseRouteBeginEndMeasure)
					{
						await PopulateRouteMeasure(false);
					}
					else
					{
						FromLRExtension = true;
						ToMeasureClickPoint = LRExtension.SelectedTargetRouteClickPoint;

						bool isNaN = double.IsNaN(LRExtension.SelectedTargetRouteClickPointMeasure);
						double measure = LRExtension.SelectedTargetRouteClickPointMeasure;

						// convert to the display units before setting the measure text                  
						ToMeasure = measure;
						if (SelectedNetworkLayer != null)
						{
							LinearUnit newLinearUnit = LrsUnits.GetLinearUnit(LrsUnits.GetUnitName(SelectedNetworkLayer.Network.UnitsOfMeasure));
							measure = LrsUnits.ConvertUnits(measure, newLinearUnit, (esriUnits)LrsUnits.GetUnitValue(SelectedUnit));
							measure = measure.Round(precision, MidpointRounding.ToEven);
							ToMeasureStr = isNaN ? "" : measure.ToString(MeasureFormat);
							ToMeasureClickPoint = null;
						}
					}
				}
			}
			FromLRExtension = false;
		}
		public override async void RewireExtension()
		{
			// Re-adds the handler that Dispose removed.
			_lrExtension.PropertyChanged += LRExtensionPropertyChanged;

			// set the measure graphic
			if (EventModel?.EventShape != null && EventModel.FromMeasure.HasValue && !EventModel.ToMeasure.HasValue)
			{
				if (IsFrom)
				{
					await AddMeasureGraphic(MapUtilities.ActiveMapViewInternal, EventModel.EventShape as MapPoint, EventModel.FromMeasure.Value, true);
				}
			}
			else if (EventModel?.EventShape != null && EventModel.ToEventShape != null && EventModel.FromMeasure.HasValue && EventModel.ToMeasure.HasValue)
			{
				if (IsFrom)
				{
					await AddMeasureGraphic(MapUtilities.ActiveMapViewInternal, EventModel.EventShape as MapPoint, EventModel.FromMeasure.Value, true);
				}
				else
				{
					await AddMeasureGraphic(MapUtilities.ActiveMapViewInternal, EventModel.ToEventShape as MapPoint, EventModel.ToMeasure.Value, false);
				}
			}

			// EventModel must already be set (Init sets it), since it is used here without a null
			// check.
			EventModel.DisplayGraphics = false;

			base.RewireExtension();
		}

		/// <summary>
		/// Returns a Task which can be used to determine when and if the LR edit task has completed. 
		/// The Task Result will be true if the edit task was successful and is false if the task was not successful and rolled back any edits
		/// </summary>
		/// <returns></returns>
		public override Task<bool> ExecuteAsync()
		{
			// Always throws; this model supplies route and measure input to a parent view model
			// and runs no edit task itself.
			throw new NotImplementedException("Programming Error - RouteAndMeasureControlViewModel does not implement ExecuteAsync");
		}

		public override bool ValidateRunnable()
		{
			throw new NotImplementedException("Programming Error - RouteAndMeasureControlViewModel does not implement ValidateRunnable");
		}

		/// <summary>
		/// Caps RouteMatches at 100 entries; the cache itself holds the full query result.
		/// </summary>
		private static int MaxNumOfMatches = 100;
		#endregion

		#region AutocompleteTextbox

		private void ClearAutocompleteRouteNamesCache()
		{
			// LockRouteMatches is held across Dispatcher.Invoke, which waits for the UI thread to
			// clear RouteMatches before the lock is released.
			lock (LockRouteMatches)
			{
				_routesCachePrefix = string.Empty;
				_routesByPrefixCache.Clear();

				Application.Current.Dispatcher.Invoke(() =>
				{
					RouteMatches.Clear();
				});
			}
		}

		internal void SearchRoutesByPrefixAsync(string routePrefix)
		{
			// Example: " us1 " becomes "US1"; null or blank input becomes empty.
			var findNamePrefix = string.IsNullOrWhiteSpace(routePrefix) ? string.Empty : routePrefix.Trim().ToUpperInvariant();

			// Ensure there is only one query in progress at a time
			lock (_lockCurrentSearchPrefix)
			{
				// Storing the new prefix first lets an already queued RunPrefixQuery for an older
				// prefix see the mismatch and discard its rows.
				_currentSearchPrefix = findNamePrefix;
			}

			LastRouteSearch = routePrefix;
			RouteNameOrId = routePrefix;
			HasRouteNameOrId = findNamePrefix.Length > 0;

			try
			{
				// One character or none clears suggestions instead of querying; "US" is the
				// shortest prefix that searches.
				if (findNamePrefix.Length < 2)
					ClearAutocompleteRouteNamesCache();
				else
				{
					ObservableCollection<string> newCandidates = new ObservableCollection<string>();
					var alreadyRunningFromCache = false;

					lock (LockRouteMatches)
					{
						// Can we make use of the existing results?
						if (!string.IsNullOrEmpty(_routesCachePrefix)
							&& findNamePrefix.StartsWith(_routesCachePrefix)
							&& _routesByPrefixCache.Count > 0)
						{
							newCandidates = _routesByPrefixCache.Where(name => name.ToUpperInvariant().Contains(findNamePrefix)).ToObservableCollection();
							alreadyRunningFromCache = true;
						}

						if (newCandidates.Count > 0)
						{
							// Runs synchronously on the UI thread; duplicates are skipped and
							// filling stops at MaxNumOfMatches.
							Application.Current.Dispatcher.Invoke(() =>
							{
								RouteMatches.Clear();
								foreach (var nameOrId in newCandidates)
								{
									if (!RouteMatches.Contains(nameOrId))
									{
										RouteMatches.Add(nameOrId);
										if (RouteMatches.Count == MaxNumOfMatches)
											break;
									}
								}
							});
						}
					}

					if (newCandidates.IsEmpty())
					{
						ClearAutocompleteRouteNamesCache();
						// When the cache was searched and nothing matched, no query is run: the
						// cache held every name containing the shorter prefix, so no name contains
						// the longer one. Only a prefix the cache could not answer queues
						// RunPrefixQuery.
						if(!alreadyRunningFromCache)
						{
							QueuedTask.Run(() => RunPrefixQuery(findNamePrefix));
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
				ClearAutocompleteRouteNamesCache();
			}
		}

		/// <summary>
		/// /// Query asynchornously to find the routenames matching the given prefix
		/// </summary>
		/// <param name="prefix">The search string that the route names must match</param>
		private void RunPrefixQuery(string prefix)
		{
			ObservableCollection<string> newCandidates;

			try
			{
				newCandidates = new ObservableCollection<string>();
				// Despite its name, LIKE holds the SQL upper-case function name; both strings stay
				// empty if the datastore gives no SQL syntax, which turns the filter into an
				// exact, case-sensitive match.
				var LIKE = string.Empty;
				var percentOpt = string.Empty;

				using (var dataStore = NetworkFeatureClass.GetDatastore())
				{
					var sqlSyntax = dataStore.GetSQLSyntax();
					if (sqlSyntax != null)
					{
						LIKE = sqlSyntax.GetFunctionName(ArcGIS.Core.Data.SQLFunction.Upper);
						percentOpt = sqlSyntax.GetSpecialCharacter(ArcGIS.Core.Data.SQLSpecialCharacter.WildcardManyMatch);
					}
				}
				var searchAllRoutesQueryFilter = new QueryFilter
				{
					// Useful to fit the dropdown. Only distinct ids needed so we can select more and filter more
					PrefixClause = "DISTINCT",
					SubFields = QueryIdField.QualifiedName,

					WhereClause = LIKE + "(" + QueryIdField.QualifiedName + ")"
						+ " LIKE " + (percentOpt + prefix + percentOpt).EscapeSingleQuotes().Enquote(),
					PostfixClause = "ORDER BY " + QueryIdField.QualifiedName
				};

				if (!String.IsNullOrEmpty(NetworkLayerDefinitionQuery))
				{
					// Each added condition is wrapped in parentheses so an OR inside one cannot
					// widen the other.
					searchAllRoutesQueryFilter.WhereClause = $"({searchAllRoutesQueryFilter.WhereClause}) AND ({NetworkLayerDefinitionQuery})";
				}

				if (HasTimeEnabled)
				{
					var temporalCriteria = GetTemporalCriteria();
					if (!string.IsNullOrEmpty(temporalCriteria))
					{
						searchAllRoutesQueryFilter.WhereClause = $"({searchAllRoutesQueryFilter.WhereClause}) AND ({temporalCriteria})";
					}
				}

				Logger.Info("LR&M >> RunPrefixQuery(" + prefix + ") >> SELECT " + searchAllRoutesQueryFilter.PrefixClause + " " + searchAllRoutesQueryFilter.SubFields + " WHERE " + searchAllRoutesQueryFilter.WhereClause + " " + searchAllRoutesQueryFilter.PostfixClause);

				var queryPrefixChanged = false;
				using (var cursor = NetworkFeatureClass.Search(searchAllRoutesQueryFilter))
				{
					// Check the query user put in is not different now after potential delay
					lock (_lockCurrentSearchPrefix)
					{
						// Checked once the cursor is open; if the user has typed something else
						// since, no rows are read.
						queryPrefixChanged = _currentSearchPrefix != prefix;
					}

					if (!queryPrefixChanged)
					{
						var idFieldIndex = cursor.FindField(QueryIdField.QualifiedName);

						while (cursor.MoveNext())
						{
							if (cursor.Current is Feature feature)
							{
								// Null or empty ids are skipped so they never appear as
								// suggestions.
								var nameOrId = feature.GetOriginalValue(idFieldIndex).ToNullableString();
								if (!string.IsNullOrEmpty(nameOrId))
								{
									newCandidates.Add(nameOrId);
								}
							}
						}
					}
				}

				// Final check on the query user put in is not different now after potential delay
				if (!queryPrefixChanged)
				{
					lock (LockRouteMatches)
					{
						Logger.Info("LR&M >> RunPrefixQuery(" + prefix + ") ==> newCandidates.Count=" + newCandidates.Count().ToString());
						if (newCandidates.Count > 0)
						{
							// The cache keeps the full result, while RouteMatches below takes at
							// most MaxNumOfMatches; an empty result clears the cache so the next
							// keystroke queries again.
							_routesCachePrefix = prefix;
							_routesByPrefixCache = new ObservableCollection<string>(newCandidates.Select(name => name.Clone().ToString()));
						}
						else
						{
							_routesCachePrefix = string.Empty;
							_routesByPrefixCache.Clear();
						}

						Application.Current.Dispatcher.Invoke(() =>
						{
							RouteMatches.Clear();
							foreach (var nameOrId in newCandidates)
							{
								if (!RouteMatches.Contains(nameOrId))
								{
									RouteMatches.Add(nameOrId);
									if (RouteMatches.Count == MaxNumOfMatches)
										break;
								}
							}
						});
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are only logged; RouteMatches and the cache keep their previous contents.
				Logger.Error(ex);
			}
		}

		#endregion

		public override void Init(LrsLayerInfo selectedNetworkLayer, LrsLayerInfo selectedEventLayer, EventModel eventModel, bool isToRouteAndMeasure = false, bool isSplitEventMode = false)
		{
			// Send priority and Invoke make all state changes finish on the UI thread before Init
			// returns.
			Application.Current.Dispatcher.Invoke(() =>
			{
				// Ensure cache is reset if the network layer changed
				if (selectedNetworkLayer == null || selectedEventLayer == null || SelectedNetworkLayer == null || SelectedEventLayer == null
					|| (selectedNetworkLayer.Network.NetworkId != SelectedEventLayer.Network.NetworkId &&
					!selectedNetworkLayer.Network.PersistedFeatureClassName.Equals(SelectedEventLayer.Network.PersistedFeatureClassName)))
				{
					ClearAutocompleteRouteNamesCache();
				}

				IsSplitEventMode = isSplitEventMode;
				IsFrom = !isToRouteAndMeasure;
				SelectedNetworkLayer = selectedNetworkLayer;
				// Split mode is never treated as a line network, whatever the network supports.
				IsLineNetwork = selectedNetworkLayer != null && selectedNetworkLayer.Network.SupportsLines() && !IsSplitEventMode; ;
				EventModel = eventModel;
				LastRouteSelection = string.Empty;

				if (selectedEventLayer != null)
				{
					SelectedEventLayer = selectedEventLayer;
					IsPointEvent = selectedEventLayer.EventInfo.IsPointEvent;
					IsSpanningLineEvent = selectedEventLayer.EventInfo.CanSpanRoutes;
				}
				else
				{
					SelectedEventLayer = null;
					// Without an event layer, the event kind comes from eventModel.AddEventType,
					// so eventModel must not be null here; spanning needs multiple-line or replace
					// mode on a line network.
					IsPointEvent = eventModel.AddEventType == AddEventType.multiplePointEvents;
					IsSpanningLineEvent =
							(eventModel.AddEventType == AddEventType.multipleLineEvents || eventModel.AddEventType == AddEventType.replaceEvents) && IsLineNetwork;
				}

				HideUseRouteBeginEndMeasureCheckBox = IsPointEvent || IsSplitEventMode;

				// Example: the from side of a line event on a line network shows the combo box;
				// the to side of a point event shows neither control.
				DisplayFromRouteInTextBox = IsFrom && (IsPointEvent || !IsLineNetwork);
				DisplayFromRouteInComboBox = IsFrom && !IsPointEvent && IsLineNetwork;
				DisplayToRouteInTextBox = !IsFrom && !IsPointEvent && !IsLineNetwork;
				DisplayToRouteInComboBox = !IsFrom && !IsPointEvent && IsLineNetwork;

				if (IsPointEvent)
				{
					MethodLabel = EventEditingMethodsRes.RouteAndMeasure;
				}
				else
				{
					MethodLabel = IsFrom ? EventEditingMethodsRes.FromRouteAndMeasure : EventEditingMethodsRes.ToRouteAndMeasure;
				}

				// Disabled only on the to side of an event that cannot span routes.
				IsRouteIdEnabled = !IsFrom && !IsSpanningLineEvent ? false : true;

				UseRouteBeginEndMeasureLabel = IsFrom ? RetireRouteViewRes.UseRouteStartMeasure : RetireRouteViewRes.UseRouteEndMeasure;
				RouteIdLabel = EditRouteViewRes.RouteName;

				if (SelectedNetworkLayer != null && SelectedNetworkLayer.Network != null && SelectedNetworkLayer.Lrs != null)
				{
					// Goes through the SelectedUnit setter, which refreshes SelectedLrsUnit and
					// may convert a measure already entered.
					SelectedUnit = LrsUnits.GetUnitName(selectedNetworkLayer.Network.UnitsOfMeasure);
					HasRouteName = SelectedNetworkLayer.Network.IsRouteNamePresent();
					if (HasRouteName)
					{
						RouteIdLabel = EditRouteViewRes.RouteName;
					}
					else
					{
						RouteIdLabel = EditRouteViewRes.RouteId;
					}

					// enable "Auto Generated" from route Id only if the route type is AUTO_GEN
					switch (SelectedNetworkLayer.Network.GetRouteIdType())
					{

						case RouteIdType.AutoGeneratedGuid:
							IsAutoGenerateRouteId = true;
							break;
						case RouteIdType.MultiField:
							IsAutoGenerateRouteId = false;
							break;
						case RouteIdType.SingleField:
							IsAutoGenerateRouteId = false;
							break;

					}
				}
				else
				{
					// With no usable network the label falls back to the generic route caption and
					// auto-generation is off.
					IsAutoGenerateRouteId = false;
					RouteIdLabel = EditRouteViewRes.Route;
					IsRouteIdVisible = true;
				}

				Routes = new ObservableCollection<string>();
				ClearAllErrors();
			}, DispatcherPriority.Send);
			// Runs after the UI-thread block, so EventModel is already set; a null eventModel
			// fails here.
			EventModel.DisplayGraphics = false;
		}

		#endregion

		internal void DoZoomToRoute(Geometry routeGeometry)
		{
			// A null geometry does nothing.
			if (routeGeometry != null)
			{
				QueuedTask.Run(() =>
				{
					var currentMapView = MapView.Active;
					if (currentMapView is null)
						return;

					// Zooms only in a 2D map or a global scene; other viewing modes return without
					// change.
					if (currentMapView.ViewingMode != MapViewingMode.Map && currentMapView.ViewingMode != MapViewingMode.SceneGlobal)
						return;

					var extent = routeGeometry.Extent;
					// Expands the extent as a ratio, 10% per axis around its center; for example a
					// 1,000-unit-wide route extent becomes 1,100 wide, leaving a margin.
					extent = extent.Expand(1.1, 1.1, true);
					MapView.Active.ZoomTo(extent);
				});
			}
		}
	}
}
