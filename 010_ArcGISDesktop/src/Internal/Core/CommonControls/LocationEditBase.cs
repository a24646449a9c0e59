/*
 * A WPF user-control base that shows one location, or a pair of locations, as latitude and
 * longitude or grid text and turns edited text back into points. A new spatial reference is
 * resolved asynchronously into units. Changes to units or display options call UpdateLatLon, which
 * sets the label and mode flags and then calls the subclass's QueryValue while IsBusy is raised.
 * FormatCoordinate and ParseCoordinate convert between points and field text using the effective
 * input units from GetInputUnits. Edited fields set dirty flags, and ApplyValue commits them after
 * a delay in simple mode, on focus loss, or on Enter.
 */
using ArcGIS.Desktop.Core;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core.Properties;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
	public abstract class LocationEditBase : UserControl
	{
		#region Dependency Properties

		public static readonly DependencyProperty IsReadOnlyProperty =
			DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(LocationEditBase));

		/// <summary>
		/// Defaults to true. When false, InternalDisplayUnits ignores DisplayUnitType and always
		/// returns DisplayUnits.
		/// </summary>
		public static readonly DependencyProperty ShowUnitTypeProperty =
			DependencyProperty.Register(nameof(ShowUnitType), typeof(bool), typeof(LocationEditBase), new PropertyMetadata(true, OnShowUnitTypeChanged));

		public bool IsReadOnly
		{
			get { return (bool)GetValue(IsReadOnlyProperty); }
			set { SetCurrentValue(IsReadOnlyProperty, value); }
		}

		public bool ShowUnitType
		{
			get { return (bool)GetValue(ShowUnitTypeProperty); }
			set { SetCurrentValue(ShowUnitTypeProperty, value); }
		}

		/// <summary>
		/// Does nothing while IsBusy is set or when the value is unchanged, so UpdateLatLon is not
		/// re-entered by writes made during its own refresh.
		/// </summary>
		private static void OnShowUnitTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is LocationEditBase control))
				return;

			if (control.IsBusy)
				return;

			if ((bool)e.NewValue == (bool)e.OldValue)
				return;

			control.UpdateLatLon();
		}

		public static readonly DependencyProperty IsCoordinateValidProperty =
			DependencyProperty.Register(nameof(IsCoordinateValid), typeof(bool), typeof(LocationEditBase), new PropertyMetadata(true));

		public static readonly DependencyProperty DisplayUnitsProperty =
			DependencyProperty.Register(nameof(DisplayUnits), typeof(LocationDisplayUnit), typeof(LocationEditBase), new PropertyMetadata(OnDisplayUnitsChanged));

		public bool IsCoordinateValid
		{
			get { return (bool)GetValue(IsCoordinateValidProperty); }
			set { SetCurrentValue(IsCoordinateValidProperty, value); }
		}

		public LocationDisplayUnit DisplayUnits
		{
			get { return (LocationDisplayUnit)GetValue(DisplayUnitsProperty); }
			set { SetCurrentValue(DisplayUnitsProperty, value); }
		}

		private static void OnDisplayUnitsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is LocationEditBase control))
				return;

			if (control.IsBusy)
				return;

			if (e.NewValue as LocationDisplayUnit == e.OldValue as LocationDisplayUnit)
				return;

			control.UpdateLatLon();
		}

		public static readonly DependencyProperty SpatialReferenceXmlProperty =
			DependencyProperty.Register(nameof(SpatialReferenceXml), typeof(string), typeof(LocationEditBase), new PropertyMetadata(OnSpatialReferenceXmlChanged));

		public string SpatialReferenceXml
		{
			get { return (string)GetValue(SpatialReferenceXmlProperty); }
			set { SetCurrentValue(SpatialReferenceXmlProperty, value); }
		}

		/// <summary>
		/// Both lookups are awaited, so the property can change again before they finish. The check
		/// after them drops a stale result. For example, if the value goes from A to B while A's
		/// lookup is pending, A's result is discarded because SpatialReferenceXml is now B. The
		/// IsBusy check applies only before the awaits.
		/// </summary>
		private static async void OnSpatialReferenceXmlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is LocationEditBase control))
				return;

			if (control.IsBusy)
				return;

			var srXml = e.NewValue as string;
			if (srXml == e.OldValue as string)
				return;

			int pecode = await GeodesyUtilities.QueryUnitCodeAsync(srXml);
			if (pecode == 9102) // geographic --> simple, map units
				pecode = 909003;

			var units = await DisplayUnitEnvironment.GetEnvironment.FindLocationUnit(pecode, true);

			if (control.SpatialReferenceXml != srXml)
				return;

			// Units is the fallback that GetInputUnits returns when InternalDisplayUnits is null,
			// which is the Native choice.
			control.Units = units;
			control.UpdateLatLon();
		}

		protected static readonly DependencyProperty IsBusyProperty =
			DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(LocationEditBase));

		protected static readonly DependencyProperty IsGridCoordinateProperty =
			DependencyProperty.Register(nameof(IsGridCoordinate), typeof(bool), typeof(LocationEditBase));

		protected static readonly DependencyProperty IsSimpleCoordinateProperty =
			DependencyProperty.Register(nameof(IsSimpleCoordinate), typeof(bool), typeof(LocationEditBase));

		protected static readonly DependencyProperty UnitLabelProperty =
			DependencyProperty.Register(nameof(UnitLabel), typeof(string), typeof(LocationEditBase), new PropertyMetadata(string.Empty));

		protected bool IsBusy
		{
			get { return (bool)GetValue(IsBusyProperty); }
			set { SetCurrentValue(IsBusyProperty, value); }
		}

		protected bool IsGridCoordinate
		{
			get { return (bool)GetValue(IsGridCoordinateProperty); }
			set { SetCurrentValue(IsGridCoordinateProperty, value); }
		}

		protected bool IsSimpleCoordinate
		{
			get { return (bool)GetValue(IsSimpleCoordinateProperty); }
			set { SetCurrentValue(IsSimpleCoordinateProperty, value); }
		}

		/// <summary>
		/// When true, UpdateLatLon shows the unknown-unit label, makes the control read-only and
		/// hides the unit-type choice.
		/// </summary>
		protected bool IsUnknown { get; set; }

		protected string UnitLabel
		{
			get { return (string)GetValue(UnitLabelProperty); }
			set { SetCurrentValue(UnitLabelProperty, value); }
		}

		protected static readonly DependencyProperty LonProperty =
			DependencyProperty.Register(nameof(Lon), typeof(string), typeof(LocationEditBase), new FrameworkPropertyMetadata(OnLonChanged) { BindsTwoWayByDefault = true });

		private readonly DelayedExecute _deLonChanged = new DelayedExecute();
		/// <summary>
		/// Passed as the delay to every DelayedExecute call. Derived controls may change it.
		/// </summary>
		protected int delayBeforeControlUpdate = 400;

		/// <summary>
		/// Reads all four fields when it runs, so any of the four timers commits the whole current
		/// set, not just the field that changed.
		/// </summary>
		private void DelayedUpdateValue(object obj)
		{
			if (obj is LocationEditBase control)
				control.ApplyValue(control.Lat, control.Lon, control.Lat1, control.Lon1);
		}

		/// <summary>
		/// Empty text and unchanged text are ignored, so clearing a field neither marks it dirty
		/// nor commits it. Only simple mode schedules a delayed commit. In other modes the edit
		/// waits for focus loss or Enter.
		/// </summary>
		private static void OnLonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is LocationEditBase control))
				return;

			if (control.IsBusy)
				return;

			if (!(e.NewValue is string text))
				return;

			if (string.IsNullOrEmpty(text))
				return;

			if (text == e.OldValue as string)
				return;

			control._lonDirty = true;
			if (control.IsSimpleCoordinate)
				control._deLonChanged.Execute(control.delayBeforeControlUpdate, control.DelayedUpdateValue, control);
		}

		protected string Lon
		{
			get { return (string)GetValue(LonProperty); }
			set { SetCurrentValue(LonProperty, value); }
		}

		protected static readonly DependencyProperty LatProperty =
			DependencyProperty.Register(nameof(Lat), typeof(string), typeof(LocationEditBase), new FrameworkPropertyMetadata(OnLatChanged) { BindsTwoWayByDefault = true });

		private readonly DelayedExecute _deLatChanged = new DelayedExecute();

		/// <summary>
		/// Same rules as OnLonChanged, with its own timer and dirty flag.
		/// </summary>
		private static void OnLatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is LocationEditBase control))
				return;

			if (control.IsBusy)
				return;

			if (!(e.NewValue is string text))
				return;

			if (string.IsNullOrEmpty(text))
				return;

			if (text == e.OldValue as string)
				return;

			control._latDirty = true;
			if (control.IsSimpleCoordinate)
				control._deLatChanged.Execute(control.delayBeforeControlUpdate, control.DelayedUpdateValue, control);
		}

		protected string Lat
		{
			get { return (string)GetValue(LatProperty); }
			set { SetCurrentValue(LatProperty, value); }
		}
		
		/// <summary>
		/// Lon1 and Lat1 hold the optional second point. Formatting writes them only when a second
		/// point or second text is given.
		/// </summary>
		protected static readonly DependencyProperty Lon1Property =
			DependencyProperty.Register(nameof(Lon1), typeof(string), typeof(LocationEditBase), new FrameworkPropertyMetadata(OnLon1Changed) { BindsTwoWayByDefault = true });

		private readonly DelayedExecute _deLon1Changed = new DelayedExecute();

		private static void OnLon1Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is LocationEditBase control))
				return;

			if (control.IsBusy)
				return;

			if (!(e.NewValue is string text))
				return;

			if (string.IsNullOrEmpty(text))
				return;

			if (text == e.OldValue as string)
				return;

			control._lon1Dirty = true;
			if (control.IsSimpleCoordinate)
				control._deLon1Changed.Execute(control.delayBeforeControlUpdate, control.DelayedUpdateValue, control);
		}

		protected string Lon1
		{
			get { return (string)GetValue(Lon1Property); }
			set { SetCurrentValue(Lon1Property, value); }
		}

		protected static readonly DependencyProperty Lat1Property =
			DependencyProperty.Register(nameof(Lat1), typeof(string), typeof(LocationEditBase), new FrameworkPropertyMetadata(OnLat1Changed) { BindsTwoWayByDefault = true });

		private readonly DelayedExecute _deLat1Changed = new DelayedExecute();

		private static void OnLat1Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is LocationEditBase control))
				return;

			if (control.IsBusy)
				return;

			if (!(e.NewValue is string text))
				return;

			if (string.IsNullOrEmpty(text))
				return;

			if (text == e.OldValue as string)
				return;

			control._lat1Dirty = true;
			if (control.IsSimpleCoordinate)
				control._deLat1Changed.Execute(control.delayBeforeControlUpdate, control.DelayedUpdateValue, control);
		}

		protected string Lat1
		{
			get { return (string)GetValue(Lat1Property); }
			set { SetCurrentValue(Lat1Property, value); }
		}

		/// <summary>
		/// Nullable with a default of Display. InternalDisplayUnits treats null the same as
		/// ShowUnitType being false.
		/// </summary>
		public static readonly DependencyProperty DisplayUnitTypeProperty =
			DependencyProperty.Register(nameof(DisplayUnitType), typeof(MapUnitType?), typeof(LocationEditBase), new FrameworkPropertyMetadata(MapUnitType.Display, OnDisplayUnitTypeChanged) { BindsTwoWayByDefault = true });

		public MapUnitType? DisplayUnitType
		{
			get { return (MapUnitType?)GetValue(DisplayUnitTypeProperty); }
			set { SetCurrentValue(DisplayUnitTypeProperty, value); }
		}

		private static void OnDisplayUnitTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is LocationEditBase control))
				return;

			// Unlike the other callbacks, this one has no IsBusy check. When FormatCoordinate
			// switches to Native during UpdateLatLon, this callback starts a nested UpdateLatLon.
			if (!(e.NewValue as MapUnitType?).HasValue)
				return;

			if (e.NewValue as MapUnitType? == e.OldValue as MapUnitType?)
				return;

			control.UpdateLatLon();
		}

		/// <summary>
		/// A copy of the location unit with code 909003 that is given code 9102 and no numeric
		/// format. It stays null if no such unit exists. InternalDisplayUnits returns it for
		/// Degrees, so UpdateLatLon puts the control in simple mode.
		/// </summary>
		private LocationDisplayUnit _simpleDegrees;

		/// <summary>
		/// These flags are set by the text-change callbacks and cleared only at the end of
		/// UpdateLatLon. Focus loss and Enter commit only if at least one is set.
		/// </summary>
		private bool _lonDirty;
		private bool _latDirty;
		private bool _lon1Dirty;
		private bool _lat1Dirty;

		#endregion

		#region Constructor

		public LocationEditBase()
		{
			var location = DisplayUnitEnvironment.GetEnvironment.LocationUnits.FirstOrDefault(u => u.PECode == 909003);
			if (location != null)
				_simpleDegrees = new LocationDisplayUnit(location.DisplayName, location.DisplayNamePlural, location.AbbreviationName, 9102) { NumericFormat = null };
		}

		#endregion

		#region Events

		/// <summary>
		/// SelectAll is posted to the dispatcher rather than called directly, so it runs after the
		/// current focus event has finished.
		/// </summary>
		protected void Control_GotFocus(object sender, RoutedEventArgs e)
		{
			if (!(sender is TextBox control))
				return;

			Application.Current.Dispatcher.BeginInvoke((Action)(() =>
			{
				control.SelectAll();
			}), DispatcherPriority.Normal);
		}

		/// <summary>
		/// Forces any pending delayed commit for each dirty field in the order Lat, Lon, Lat1,
		/// Lon1. It then calls ApplyValue once more directly with the current text.
		/// </summary>
		protected void Control_LostFocus(object sender, RoutedEventArgs e)
		{
			if (_lonDirty || _latDirty || _lon1Dirty || _lat1Dirty)
			{
				if (_latDirty)
					_deLatChanged.ForceExecute();
				if (_lonDirty)
					_deLonChanged.ForceExecute();
				if (_lat1Dirty)
					_deLat1Changed.ForceExecute();
				if (_lon1Dirty)
					_deLon1Changed.ForceExecute();
				ApplyValue(Lat, Lon, Lat1, Lon1);
			}
		}

		/// <summary>
		/// Commits straight away on Enter without forcing the pending timers.
		/// </summary>
		protected void Control_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Enter)
				return;

			if (_lonDirty || _latDirty || _lon1Dirty || _lat1Dirty)
				ApplyValue(Lat, Lon, Lat1, Lon1);
		}

		#endregion

		#region Properties
		
		protected abstract bool IsValidValue();

		protected abstract bool CanUseDisplayUnit();

		/// <summary>
		/// Resolves the unit choice. For example, with ShowUnitType true and Degrees selected it
		/// returns _simpleDegrees, whose code 9102 turns on simple mode. Native returns null, which
		/// makes GetInputUnits fall back to Units from the spatial reference.
		/// </summary>
		protected LocationDisplayUnit InternalDisplayUnits
		{
			get
			{
				if (!ShowUnitType || !DisplayUnitType.HasValue)
					return DisplayUnits;

				switch (DisplayUnitType.Value)
				{
					case MapUnitType.Native:
						return null;

					case MapUnitType.Display:
						return DisplayUnits;

					case MapUnitType.Degrees:
						return _simpleDegrees;

					default:
						return _simpleDegrees;
				}
			}
		}

		protected LocationDisplayUnit Units { get; set; }

		#endregion

		#region Methods

		protected abstract void QueryValue();

		/// <summary>
		/// Both mode flags are set to true along with clearing the text.
		/// </summary>
		protected virtual void ClearLatLon()
		{
			IsGridCoordinate = true;
			IsSimpleCoordinate = true;
			Lon = string.Empty;
			Lat = string.Empty;
			Lon1 = string.Empty;
			Lat1 = string.Empty;
			UnitLabel = string.Empty;
		}

		/// <summary>
		/// Shows the NullField marker. The second pair is written only when a second point is
		/// given.
		/// </summary>
		protected virtual void SetCoordinateFieldsToNull(DesktopService.WKSPoint coord, DesktopService.WKSPoint? coord1 = null)
		{
			Lon = NullField;
			Lat = NullField;

			if (coord1 != null)
			{
				Lon1 = NullField;
				Lat1 = NullField;
			}
		}
		/// <summary>
		/// Writes the raw doubles with ToString, with no rounding or unit label.
		/// </summary>
		protected virtual void SimpleFormatCoordinate(DesktopService.WKSPoint coord, DesktopService.WKSPoint? coord1)
		{
			Lon = coord.X.ToString();
			Lat = coord.Y.ToString();

			if (coord1 != null)
			{
				Lon1 = coord1.Value.X.ToString();
				Lat1 = coord1.Value.Y.ToString();
			}
		}

		protected void AdvancedFormatCoordinate(string format, string format1)
		{
			if (IsGridCoordinate)
				Lon = format;
			else
			{
				// Non-grid text must be exactly two space-separated parts, latitude first. For
				// example, "A B" gives Lat "A" and Lon "B". Grid text stays whole in Lon.
				var parts = format.Split(' ');
				if (parts == null || parts.Length != 2)
				{
					Lon = string.Empty;
					Lat = string.Empty;
					return;
				}

				Lat = parts[0].Trim();
				Lon = parts[1].Trim();
			}

			// An empty second text means there is a single point, so Lon1 and Lat1 are left
			// unchanged.
			if (!string.IsNullOrEmpty(format1))
			{
				if (IsGridCoordinate)
					Lon1 = format1;
				else
				{
					var parts = format1.Split(' ');
					// If the first text fails to split, the method returns earlier and never
					// reaches the second pair.
					if (parts == null || parts.Length != 2)
					{
						Lon1 = string.Empty;
						Lat1 = string.Empty;
						return;
					}

					Lat1 = parts[0].Trim();
					Lon1 = parts[1].Trim();
				}
			}
		}

		/// <summary>
		/// UnitLabel is set before UpdateFormat because ParseFormat reads it. The grid and simple
		/// flags are set afterwards, just before QueryValue.
		/// </summary>
		protected void UpdateLatLon()
		{
			var inputUnits = GetInputUnits(this);

			if (!IsValidValue() || inputUnits == null || string.IsNullOrEmpty(SpatialReferenceXml))
			{
				ClearLatLon();
				return;
			}

			if (IsUnknown)
			{
				UnitLabel = Properties.Resources.UnknownUnitAbbreviation;
				IsReadOnly = true;
				ShowUnitType = false;
			}
			else
				UnitLabel = inputUnits.PECode == 9102 ? Properties.Resources.Degrees : inputUnits.AbbreviationName;

			UpdateFormat(inputUnits);

			// IsBusy stays raised through QueryValue so that its writes to the fields are not
			// treated as user edits. The dirty flags are cleared afterwards because the fields
			// were just reloaded.
			IsBusy = true;
			IsCoordinateValid = CanUseDisplayUnit();
			IsGridCoordinate = inputUnits.Type == LocationType.Grid;
			// Simple mode applies only when the effective display units carry code 9102. For
			// example, choosing Degrees, or choosing Display when DisplayUnits has code 9102,
			// turns it on. Native gives null here, so simple mode is off.
			IsSimpleCoordinate = InternalDisplayUnits != null && InternalDisplayUnits.PECode == 9102;

			QueryValue();

			_lonDirty = _latDirty = _lon1Dirty = _lat1Dirty = false;
			IsBusy = false;
		}

		/// <summary>
		/// Points with any NaN coordinate show NullField and leave simple mode. Simple mode formats
		/// raw converted numbers. Otherwise the text comes from GeodesyUtilities, and an empty
		/// result switches the display to Native and stops.
		/// </summary>
		protected static void FormatCoordinate(LocationEditBase control, DesktopService.WKSPoint coord, DesktopService.WKSPoint? coord1 = null)
		{
			if (double.IsNaN(coord.X) || double.IsNaN(coord.Y) || (coord1 != null && (double.IsNaN(coord1.Value.X) || double.IsNaN(coord1.Value.Y))))
			{
				control.IsSimpleCoordinate = false;
				control.SetCoordinateFieldsToNull(coord, coord1);
				return;
			}

			var inputUnits = GetInputUnits(control);

			if (inputUnits == null)
				return;

			if (control.IsSimpleCoordinate)
			{
				PerformSimpleCoordinateFormatting(control, coord, coord1, inputUnits);
				return;
			}

			var text = GeodesyUtilities.FormatLocation(coord, control.SpatialReferenceXml, inputUnits, true);
			if (string.IsNullOrEmpty(text))
			{
				control.DisplayUnitType = MapUnitType.Native;
				return;
			}

			string text1 = string.Empty;
			if (coord1 != null)
			{
				text1 = GeodesyUtilities.FormatLocation(coord1.Value, control.SpatialReferenceXml, inputUnits, true);
				if (string.IsNullOrEmpty(text1))
				{
					control.DisplayUnitType = MapUnitType.Native;
					return;
				}
			}

			control.AdvancedFormatCoordinate(text, text1);

			// Falls back to raw numbers when the split fails. For example, non-grid text "A B C"
			// has three parts, so Lon ends up empty and simple formatting is used.
			if (string.IsNullOrEmpty(control.Lon) || (!string.IsNullOrEmpty(text1) && string.IsNullOrEmpty(control.Lon1)))
			{
				control.IsSimpleCoordinate = true;
				PerformSimpleCoordinateFormatting(control, coord, coord1, inputUnits);
			}
		}

		/// <summary>
		/// If conversion throws, the values not yet converted are shown unchanged. If only the
		/// second conversion throws, the first point is converted and the second is raw.
		/// </summary>
		private static void PerformSimpleCoordinateFormatting(LocationEditBase control, DesktopService.WKSPoint coord, DesktopService.WKSPoint? coord1, LocationDisplayUnit inputUnits)
		{
			if (!string.IsNullOrEmpty(control.SpatialReferenceXml) && inputUnits != null)
			{
				try
				{
					coord = GeodesyUtilities.GeodesyService.ConvertCoordinate(coord.X, coord.Y, control.SpatialReferenceXml, inputUnits.PECode, false);
					if (coord1 != null)
						coord1 = GeodesyUtilities.GeodesyService.ConvertCoordinate(coord1.Value.X, coord1.Value.Y, control.SpatialReferenceXml, inputUnits.PECode, false);
				}
				catch (Exception)
				{
				}
			}

			control.SimpleFormatCoordinate(coord, coord1);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Grid text is parsed from Lon alone. In simple mode with input units other than 909003,
		/// the text is joined as "lon lat", and in every other case as "lat lon". If that parse
		/// returns null, codes 909003 and 9102 fall back to the DD field parsers, 909004 to DMS and
		/// 909005 to DDM, with the flag true for latitude. Any other code returns null.
		/// </summary>
		protected System.Nullable<DesktopService.WKSPoint> ParseCoordinate(string _lat, string _lon)
		{
			var lat = NormalizeText(_lat);
			var lon = NormalizeText(_lon);

			if (!ValidateLocation(lon, lat))
				return null;

			// A grid location needs only Lon. Other locations need both fields.
			if (string.IsNullOrEmpty(lon) || (!IsGridCoordinate && string.IsNullOrEmpty(lat)))
				return null;

			System.Nullable <DesktopService.WKSPoint> coordinate;
			if (IsGridCoordinate)
				coordinate = ParseCoordinate(this, lon);
			else if (IsSimpleCoordinate && GetInputUnits(this)?.PECode != 909003)
				coordinate = ParseCoordinate(this, $"{lon} {lat}");
			else
				coordinate = ParseCoordinate(this, $"{lat} {lon}");

			if (coordinate == null)
			{
				double Lat;
				double Lon;
				if (GetInputUnits(this)?.PECode == 909003 || GetInputUnits(this)?.PECode == 9102)
				{
					try
					{
						Lat = GeodesyUtilities.ParseDDCoordinateString(lat, true);
						Lon = GeodesyUtilities.ParseDDCoordinateString(lon, false);
					}
					catch (FormatException)
					{
						// A field that the fallback parser cannot read makes the whole coordinate
						// invalid.
						return null;
					}
					coordinate = new DesktopService.WKSPoint { X = Lon, Y = Lat };
				}
				else if (GetInputUnits(this)?.PECode == 909004)
				{
					try
					{
						Lat = GeodesyUtilities.ParseDMSCoordinateString(lat, true);
						Lon = GeodesyUtilities.ParseDMSCoordinateString(lon, false);
					}
					catch (FormatException)
					{
						return null;
					}
					coordinate = new DesktopService.WKSPoint { X = Lon, Y = Lat };
				}
				else if (GetInputUnits(this)?.PECode == 909005)
				{
					try
					{
						Lat = GeodesyUtilities.ParseDDMCoordinateString(lat, true);
						Lon = GeodesyUtilities.ParseDDMCoordinateString(lon, false);
					}
					catch (FormatException)
					{
						return null;
					}
					coordinate = new DesktopService.WKSPoint { X = Lon, Y = Lat };
				}
			}

			return coordinate;
		}

		/// <summary>
		/// Returns null for empty text, missing units, NaN results or any exception. In simple mode
		/// with code 9102, the parsed point is converted again and NaN is checked a second time.
		/// </summary>
		protected static System.Nullable<DesktopService.WKSPoint> ParseCoordinate(LocationEditBase control, string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;

			var displayUnits = GetInputUnits(control);
			if (displayUnits == null)
				return null;

			try
			{
				var coordinate = GeodesyUtilities.ParseLocation(text, control.SpatialReferenceXml, displayUnits);

				if (double.IsNaN(coordinate.X) || double.IsNaN(coordinate.Y))
					return null;

				if (control.IsSimpleCoordinate && displayUnits.PECode == 9102)
				{
					coordinate = GeodesyUtilities.GeodesyService.ConvertCoordinate(coordinate.X, coordinate.Y, control.SpatialReferenceXml, displayUnits.PECode, true);
					if (double.IsNaN(coordinate.X) || double.IsNaN(coordinate.Y))
						return null;
				}

				return coordinate;
			}
			catch (Exception)
			{
			}

			return null;
		}

		/// <summary>
		/// Uses the selected display units. When that choice is Native (null), it falls back to
		/// Units resolved from the spatial reference.
		/// </summary>
		protected static LocationDisplayUnit GetInputUnits(LocationEditBase control)
		{
			if (control.InternalDisplayUnits == null)
				return control.Units;

			return control.InternalDisplayUnits;
		}

		/// <summary>
		/// Null becomes empty. In grid mode all spaces are removed, so "1 2 3" becomes "123". Other
		/// text is returned as is.
		/// </summary>
		protected string NormalizeText(string text)
		{
			if (string.IsNullOrEmpty(text))
				return string.Empty;

			var result = text;
			if (IsGridCoordinate)
				result = result.Replace(" ", "");
			return result;
		}


		protected bool ValidateLocation(string lonStr, string latStr)
		{
			return true;
		}

		/// <summary>
		/// Builds a .NET custom numeric format string. With no numeric format it is "#,0.##". For
		/// example, UseSeparator true, RoundingValue 3 and UnitLabel "m" give "#,0.###' m'", where
		/// the quotes make the label literal text. Null units return the default before any label
		/// is added.
		/// </summary>
		protected string ParseFormat(DisplayUnit units)
		{
			var numericFormat = "#,0.##";
			if (units == null)
				return numericFormat;

			CIMNumericFormat cimNumericFormat = null;
			if (units as LocationDisplayUnit != null)
				cimNumericFormat = (units as LocationDisplayUnit).NumericFormat;
			else if (units as LinearDisplayUnit != null)
				cimNumericFormat = (units as LinearDisplayUnit).NumericFormat;
			else if (units as AreaDisplayUnit != null)
				cimNumericFormat = (units as AreaDisplayUnit).NumericFormat;

			if (cimNumericFormat != null)
			{
				numericFormat = cimNumericFormat.UseSeparator ? "#,0." : "0.";
				for (int i = 0; i < cimNumericFormat.RoundingValue; i++)
					numericFormat += "#";
			}

			// A non-empty UnitLabel takes precedence over the unit's own abbreviation.
			var unitsLabel = string.IsNullOrEmpty(UnitLabel) ? units.AbbreviationName : UnitLabel;
			if (!string.IsNullOrEmpty(unitsLabel))
				numericFormat = numericFormat + "' " + unitsLabel + "'";
			return numericFormat;
		}

		/// <summary>
		/// Displayed in place of coordinates that are NaN.
		/// </summary>
		private const string NullField = "<NULL>";

		/// <summary>
		/// Called by UpdateLatLon with the effective input units after UnitLabel has been set.
		/// </summary>
		protected abstract void UpdateFormat(DisplayUnit inputUnits);

		/// <summary>
		/// Called with the current field text by the delayed timers, on focus loss, and on Enter.
		/// </summary>
		protected abstract void ApplyValue(string lat, string lon, string _lat1 = null, string _lon1 = null);

		#endregion
	}
}
