/*
 * Formats a measurement taken in the map's units into display text for an overlay panel, and reads
 * the tool's measure type from the module. Initialize must run first: it records the map spatial
 * reference, derives the unit that raw values arrive in, and builds the unit choices with a
 * default. Assigning that default already formats the stored value. UpdateMeasureResults then
 * converts each new value either to the chosen unit or to an automatically scaled metric or
 * imperial unit, and every failure path shows an error message with a dash. Each changed formatted
 * text is pushed through the label callback, and the text can be copied unless an error is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.MotionImagery.LocalResources;
using ArcGIS.Desktop.MotionImagery;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls.ToolOverlays
{
	internal class MeasureResultsViewModel : ViewModelBase
	{
		/// <summary>
		/// Called with each changed formatted text; the task it returns is not awaited.
		/// </summary>
		private readonly Func<string, Task> _updateLabel;

		/// <summary>
		/// Last raw value, in _measuredUnit units; it is kept so that a unit change can reformat it
		/// without a new measurement.
		/// </summary>
		private double _measured;
		private bool _isExpanded = true;
		private bool _isErrorMessageDisplayed;
		private string _error;
		private string _formatted;
		private SpatialReference _mapSR;
		/// <summary>
		/// Unit that raw values arrive in, set by Initialize from the map unit, or fixed to meters
		/// for height; it is null when no unit can be resolved.
		/// </summary>
		private DisplayUnit _measuredUnit;
		private DisplayUnit _selectedUnit;
		private ReadOnlyCollection<DisplayUnit> _units;

		/// <summary>
		/// Initializes an instance of the <see cref="MeasureResultsViewModel"/> class.
		/// </summary>
		public MeasureResultsViewModel(Func<Task> clearResultsAsync, Func<string, Task> updateLabelAsync)
		{
			_updateLabel = updateLabelAsync;

			CloseToolCmd = new RelayCommand(CloseToolAsync, true);
			ClearResultsCmd = new RelayCommand(clearResultsAsync, true);
			// Copying is offered only while no error is displayed, so the dash placeholder is not
			// copied.
			CopyResultsCmd = new RelayCommand(CopyResults, () => !IsErrorMessageDisplayed, true, true);
		}

		/// <summary>
		/// Type of measurements being performed.
		/// </summary>
		public MeasureType MeasureType => MotionImageryModule.MeasureType;

		public bool IsControlExpanded
		{
			get => _isExpanded;
			set => SetProperty(ref _isExpanded, value, () => IsControlExpanded);
		}

		public bool IsErrorMessageDisplayed
		{
			get => _isErrorMessageDisplayed;
			set => SetProperty(ref _isErrorMessageDisplayed, value, () => IsErrorMessageDisplayed);
		}

		public string FormattedMeasurement
		{
			get => _formatted;
			set
			{
				// SetProperty returns false for an unchanged value, so repeating the same text
				// does not fire the label callback again.
				if (SetProperty(ref _formatted, value, () => FormattedMeasurement))
					_updateLabel(_formatted);
			}
		}

		public string MeasuringErrorMessage
		{
			get => _error;
			set => SetProperty(ref _error, value, () => MeasuringErrorMessage);
		}

		public DisplayUnit SelectedUnit
		{
			get => _selectedUnit;
			set
			{
				// Choosing a different unit reformats the stored raw value immediately.
				if (SetProperty(ref _selectedUnit, value, () => SelectedUnit))
					UpdateMeasureResults(_measured);
			}
		}

		public ReadOnlyCollection<DisplayUnit> MeasureUnits
		{
			get => _units;
			private set => SetProperty(ref _units, value, () => MeasureUnits);
		}

		internal void Initialize(SpatialReference mapSR)
		{
			_mapSR = mapSR;
			// The source unit must be set before SelectedUnit, because the deconstruction below
			// assigns SelectedUnit first and that runs UpdateMeasureResults with the currently
			// stored value, which is 0 on first use.
			_measuredUnit = (MotionImageryModule.MeasureType == MeasureType.Area) ? GetAreaMeasureUnit() : GetLinearMeasureUnit();
			if (MotionImageryModule.MeasureType == MeasureType.Area)
				(SelectedUnit, MeasureUnits) = GetAreaDisplayUnits();
			else
				(SelectedUnit, MeasureUnits) = GetLinearDisplayUnits();

			// Raised by hand because MeasureType has no setter and reads the module's current
			// value.
			NotifyPropertyChanged("MeasureType");
		}

		internal void Uninitialize()
		{
			// Disconnects all three commands created in the constructor; nothing in this class
			// reconnects them.
			CloseToolCmd.Disconnect();
			CopyResultsCmd.Disconnect();
			ClearResultsCmd.Disconnect();
		}

		internal string UpdateErrorMessage(string message)
		{
			MeasuringErrorMessage = message;
			IsErrorMessageDisplayed = true;
			// Returns the dash placeholder, so callers get the same string the label was given.
			return FormattedMeasurement = "-";
		}

		/// <summary>
		/// Returns the displayed text on every path: the formatted value on success, or a dash
		/// after any error.
		/// </summary>
		internal string UpdateMeasureResults(double measured)
		{
			string UpdateFormattedMeasurement(double converted, DisplayUnit displayUnit)
			{
				MeasuringErrorMessage = "";
				IsErrorMessageDisplayed = false;
				// N2 uses the current culture with two decimals and group separators, so 1234.567
				// becomes 1,234.57 followed by a space and the unit abbreviation under an English
				// culture.
				return FormattedMeasurement = converted.ToString("N2") + " " + displayUnit.AbbreviationName;
			}

			AreaDisplayUnit GetInteractiveAreaDisplayUnit(AreaDisplayUnit measuredUnit)
			{
				// Only the two synthetic choices built by the display-unit lists match these
				// names, and they pick a unit by size in square meters. For example, a raw
				// 2,000,000 in a unit of 1 square meter exceeds 1,000,000, so the code commented
				// as square kilometers is used, while 500 gets square meters.
				if (SelectedUnit.DisplayNamePlural == MeasureResultsRes.Units_Metric)
					return GetAreaDisplayUnit(Math.Abs(_measured) * measuredUnit.SquareMetersPerUnit > 1000000 ? 109414 /* SquareKilometers */ : 109404 /* SquareMeters */);
				if (SelectedUnit.DisplayNamePlural == MeasureResultsRes.Units_Imperial)
					return GetAreaDisplayUnit(Math.Abs(_measured) * measuredUnit.SquareMetersPerUnit > 2590000 ? 109439 /* Square Miles */ : 109405 /* Square Feet */);
				// A concrete unit chosen from the map list is used as is.
				return SelectedUnit as AreaDisplayUnit;
			}

			LinearDisplayUnit GetInteractiveLinearDisplayUnit(LinearDisplayUnit measuredUnit)
			{
				// The length in meters is compared with 10,000 for both systems: a raw 12,000
				// meters picks the first code, and 500 picks the second.
				if (SelectedUnit.DisplayNamePlural == MeasureResultsRes.Units_Metric)
					return GetLinearDisplayUnit(_measured * measuredUnit.MetersPerUnit > 10000 ? 9036 : 9001 /* Meter */);
				if (SelectedUnit.DisplayNamePlural == MeasureResultsRes.Units_Imperial)
					return GetLinearDisplayUnit(_measured * measuredUnit.MetersPerUnit > 10000 ? 9093 /* US Miles */ : 9002 /* Feet */);
				return SelectedUnit as LinearDisplayUnit;
			}

			// Stored before the helpers run, because they read _measured rather than the argument.
			_measured = measured;
			if (!double.IsNaN(_measured))
			{
				if (MotionImageryModule.MeasureType == MeasureType.Area)
				{
					// A null source unit ends here, as happens when no map area unit matches the
					// squared linear unit.
					if (_measuredUnit is not AreaDisplayUnit sourceUnit)
						return UpdateErrorMessage(MeasureResultsRes.Error_InvalidMeasurementUnit);
					var interactiveUnit = GetInteractiveAreaDisplayUnit(sourceUnit);
					if (interactiveUnit is not AreaDisplayUnit targetUnit)
						return UpdateErrorMessage(MeasureResultsRes.Error_InvalidDisplayUnit);
					try
					{
						// Area is converted as an absolute value, so a negative input displays as
						// positive; the distance and height branches keep the sign.
						var converted = GeodesyUtilities.ConvertArea(Math.Abs(measured), sourceUnit, targetUnit);
						return UpdateFormattedMeasurement(converted, targetUnit);
					}
					catch
					{
						// Any conversion exception becomes a message that names both unit
						// abbreviations.
						return UpdateErrorMessage(string.Format(MeasureResultsRes.Error_ConversionFailed, sourceUnit.AbbreviationName, targetUnit.AbbreviationName));
					}
				}
				else if (MotionImageryModule.MeasureType == MeasureType.Distance)
				{
					if (_measuredUnit is not LinearDisplayUnit sourceUnit)
						return UpdateErrorMessage(MeasureResultsRes.Error_InvalidMeasurementUnit);
					var interactiveUnit = GetInteractiveLinearDisplayUnit(sourceUnit);
					if (interactiveUnit is not LinearDisplayUnit targetUnit)
						return UpdateErrorMessage(MeasureResultsRes.Error_InvalidDisplayUnit);
					try
					{
						var converted = GeodesyUtilities.ConvertDistance(measured, sourceUnit, targetUnit);
						return UpdateFormattedMeasurement(converted, targetUnit);
					}
					catch
					{
						return UpdateErrorMessage(string.Format(MeasureResultsRes.Error_ConversionFailed, sourceUnit.AbbreviationName, targetUnit.AbbreviationName));
					}
				}
				else if (MotionImageryModule.MeasureType == MeasureType.Height)
				{
					// Heights are taken as meters here whatever the map's units are, matching
					// GetLinearMeasureUnit.
					if (GetLinearDisplayUnit(9001 /* Meter */) is not LinearDisplayUnit sourceUnit)
						return UpdateErrorMessage(MeasureResultsRes.Error_InvalidMeasurementUnit);
					var interactiveUnit = GetInteractiveLinearDisplayUnit(sourceUnit);
					if (interactiveUnit is not LinearDisplayUnit targetUnit)
						return UpdateErrorMessage(MeasureResultsRes.Error_InvalidDisplayUnit);
					try
					{
						var converted = GeodesyUtilities.ConvertDistance(measured, sourceUnit, targetUnit);
						return UpdateFormattedMeasurement(converted, targetUnit);
					}
					catch
					{
						return UpdateErrorMessage(string.Format(MeasureResultsRes.Error_ConversionFailed, sourceUnit.AbbreviationName, targetUnit.AbbreviationName));
					}
				}
			}
			// Reached for NaN and for any measure type not handled above.
			return UpdateErrorMessage(MeasureResultsRes.Error_InvalidMeasurement);
		}

		private DisplayUnit GetAreaMeasureUnit()
		{
			// Squares the linear unit's meters per unit and looks for a map area unit with exactly
			// that value; for example, 0.3048 squared gives 0.09290304. No match, or no linear
			// unit, yields null.
			if (GetLinearMeasureUnit() is LinearDisplayUnit linearUnit)
			{
				var computedSquareMetersPerUnit = Math.Pow(linearUnit.MetersPerUnit, 2);
				return DisplayUnitEnvironment.GetEnvironment.MapAreaUnits.FirstOrDefault(mau => mau.SquareMetersPerUnit == computedSquareMetersPerUnit);
			}
			return null;
		}

		private DisplayUnit GetLinearMeasureUnit()
		{
			// Height uses meters; other types use the unit code of the map spatial reference, and
			// a missing reference or unit gives null.
			if (MotionImageryModule.MeasureType == MeasureType.Height)
				return GetLinearDisplayUnit(9001 /* Meter */);
			else if (_mapSR?.Unit?.FactoryCode is int unitCode)
				return DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(unitCode, DisplayUnitType.MapUnits);
			return null;
		}

		private Tuple<DisplayUnit, ReadOnlyCollection<DisplayUnit>> GetAreaDisplayUnits()
		{
			var units = new List<DisplayUnit>();
			// The two synthetic entries carry a resource name as their abbreviation, plural and
			// singular, which the interactive helpers match in order to scale automatically. They
			// head the list, ahead of the map's area units.
			var metric = new AreaDisplayUnit(MeasureResultsRes.Units_Metric, MeasureResultsRes.Units_Metric, MeasureResultsRes.Units_Metric, 109404 /* SquareMeters */);
			var imperial = new AreaDisplayUnit(MeasureResultsRes.Units_Imperial, MeasureResultsRes.Units_Imperial, MeasureResultsRes.Units_Imperial, 109405 /* Square Feet */);
			units.Add(metric);
			units.Add(imperial);
			foreach (var mapareaunit in DisplayUnitEnvironment.GetEnvironment.MapAreaUnits)
				units.Add(mapareaunit);
			DisplayUnit defaultUnit;
			// A non-geographic reference with a unit code decides between metric and imperial;
			// geographic or missing references fall back to the environment's default area unit.
			if (!(_mapSR?.IsGeographic ?? false) && _mapSR?.Unit?.FactoryCode is int unitCode)
				defaultUnit = IsMetricUnit(unitCode) ? metric : imperial;
			else
				defaultUnit = IsMetricUnit(DisplayUnitEnvironment.GetEnvironment.DefaultMapAreaUnit.PECode) ? metric : imperial;
			return Tuple.Create<DisplayUnit, ReadOnlyCollection<DisplayUnit>>(defaultUnit, new ReadOnlyCollection<DisplayUnit>(units));
		}

		private Tuple<DisplayUnit, ReadOnlyCollection<DisplayUnit>> GetLinearDisplayUnits()
		{
			var units = new List<DisplayUnit>();
			var metric = new LinearDisplayUnit(MeasureResultsRes.Units_Metric, MeasureResultsRes.Units_Metric, MeasureResultsRes.Units_Metric, 9001 /* Meter */);
			var imperial = new LinearDisplayUnit(MeasureResultsRes.Units_Imperial, MeasureResultsRes.Units_Imperial, MeasureResultsRes.Units_Imperial, 9002 /* Feet */);
			units.Add(metric);
			units.Add(imperial);
			foreach (var maplinearunit in DisplayUnitEnvironment.GetEnvironment.MapLinearUnits)
				units.Add(maplinearunit);
			DisplayUnit defaultUnit;
			// Height always defaults to metric, matching its meter source unit.
			if (MotionImageryModule.MeasureType == MeasureType.Height)
				defaultUnit = metric;
			else if (!(_mapSR?.IsGeographic ?? false) && _mapSR?.Unit?.FactoryCode is int unitCode)
				defaultUnit = IsMetricUnit(unitCode) ? metric : imperial;
			else
				defaultUnit = IsMetricUnit(DisplayUnitEnvironment.GetEnvironment.DefaultMapLinearUnit.PECode) ? metric : imperial;
			return Tuple.Create<DisplayUnit, ReadOnlyCollection<DisplayUnit>>(defaultUnit, new ReadOnlyCollection<DisplayUnit>(units));
		}

		private static bool IsMetricUnit(int code)
		{
			// A code listed in either switch counts as metric; every other code, including unknown
			// ones, selects the imperial default.
			switch (code)
			{
				case 1025:
				case 1033:
				case 9001:
				case 9031:
				case 9036:
				case 109005:
				case 109017:
				case 109018:
				case 109030:
				case 109031:
				case 109006:
				case 109007:
					return true;
			}
			switch (code)
			{
				case 109401:
				case 109404:
				case 109410:
				case 109414:
				case 109450:
				case 109451:
				case 109452:
				case 109460:
				case 109461:
				case 109463:
				case 109465:
				case 109466:
					return true;
				default:
					return false;
			}
		}

		private static AreaDisplayUnit GetAreaDisplayUnit(int code)
		{
			// The environment's unit is preferred; otherwise a new unit is built from names that
			// the geodesy service writes into the empty strings.
			if (DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(code, DisplayUnitType.MapUnits) is AreaDisplayUnit unit)
				return unit;
			string abbreviation = string.Empty, plural = string.Empty, singular = string.Empty;
			GeodesyUtilities.GeodesyService.QueryAreaUnitNameValues(code, ref abbreviation, ref plural, ref singular);
			return new AreaDisplayUnit(abbreviation, plural, singular, code);
		}

		private static LinearDisplayUnit GetLinearDisplayUnit(int code)
		{
			// Same lookup as GetAreaDisplayUnit, for linear codes.
			if (DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(code, DisplayUnitType.MapUnits) is LinearDisplayUnit unit)
				return unit;
			string abbreviation = string.Empty, plural = string.Empty, singular = string.Empty;
			GeodesyUtilities.GeodesyService.QueryLinearUnitNameValues(code, ref abbreviation, ref plural, ref singular);
			return new LinearDisplayUnit(abbreviation, plural, singular, code);
		}

		#region Commands

		/// <summary>
		/// Activate mapping explore tool and close the result display.
		/// </summary>
		public RelayCommand CloseToolCmd { get; private init; }
		/// <summary>
		/// Closing the overlay switches the active tool to the explore tool.
		/// </summary>
		private Task CloseToolAsync() => FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");

		/// <summary>
		/// Copy the formatted measurement to the clipboard.
		/// </summary>
		public RelayCommand CopyResultsCmd { get; private init; }
		/// <summary>
		/// Copies whatever text is currently displayed.
		/// </summary>
		private void CopyResults() => System.Windows.Clipboard.SetText(FormattedMeasurement);

		/// <summary>
		/// Clear the map-based measurement results.
		/// </summary>
		public RelayCommand ClearResultsCmd { get; private init; }

		#endregion
	}
}
