using ArcGIS.Desktop.Core;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using System.Globalization;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
	/// <summary>
	/// Interaction logic for ExtentDisplay.xaml
	/// </summary>
	public partial class ExtentDisplay : LocationEditBase
	{
		/// <summary>
		/// Register a dependency property with the specified property name, property type, owner type, and property
		/// metadata.
		/// </summary>
		public static readonly DependencyProperty ExtentProperty = DependencyProperty.Register("Extent", typeof(EnvelopeN), typeof(ExtentDisplay),
		new FrameworkPropertyMetadata(new PropertyChangedCallback(OnExtentChanged)) { BindsTwoWayByDefault = true });

		/// <summary>
		/// Construct the ExtentDisplay
		/// </summary>
		public ExtentDisplay()
		{
			// IsBusy stays set while the XAML loads, so an Extent assigned during
			// InitializeComponent is ignored by OnExtentChanged instead of reaching UpdateLatLon
			// on a half-built control.
			IsBusy = true;
			InitializeComponent();
			Loaded += OnLoaded;
			IsBusy = false;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Unhooked on first load, so the layout below runs once even if the control is
			// unloaded and reloaded.
			Loaded -= OnLoaded;

			// Coordinates always read left to right; under a right-to-left UI culture only the
			// alignment follows the reading direction.
			FlowDirection = FlowDirection.LeftToRight;
			HorizontalContentAlignment = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
				? HorizontalAlignment.Right : HorizontalAlignment.Left;
		}

		/// <summary>
		/// The extent.
		/// </summary>
		public EnvelopeN Extent
		{
			get { return (EnvelopeN)GetValue(ExtentProperty); }
			// SetCurrentValue keeps an existing binding on Extent in place, where SetValue would
			// replace it.
			set { SetCurrentValue(ExtentProperty, value); }
		}

		/// <summary>
		/// Handles Extent property changed.
		/// </summary>
		/// <param name="d">Dependency object.</param>
		/// <param name="e">The event arguments.</param>
		private static void OnExtentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ExtentDisplay thisControl = d as ExtentDisplay;
			if (thisControl == null)
				return;
			// Changes that arrive while IsBusy is set are dropped and not replayed later.
			if (thisControl.IsBusy)
				return;
			EnvelopeN newExtent = e.NewValue as EnvelopeN;
			// A null extent leaves the previous text on screen.
			if (newExtent == null)
				return;

			EnvelopeN oldExtent = e.OldValue as EnvelopeN;
			// An equal envelope skips reformatting, so rebinding the same extent causes no display
			// update.
			if (newExtent.Equals(oldExtent))
				return;

			if (newExtent.SpatialReference is UnknownCoordinateSystem)
			{
				// IsUnknown is only ever set here, never cleared, so a later known coordinate
				// system leaves the flag true.
				thisControl.IsUnknown = true;
			}

			thisControl.UpdateLatLon();
		}

		/// <summary>
		/// Implements applying user input to the coordinate and updating the coordinate value. Override in subclasses.
		/// </summary>
		/// <param name="lat">Lat value.</param>
		/// <param name="lon">Lon value.</param>
		protected override void ApplyValue(String lat, String lon, String _lat1 = null, String _lon1 = null)
		{
		}

		/// <summary>
		/// Implements determining whether the display units can be used for the extent. Override in subclasses.
		/// </summary>
		/// <returns>True if usable.</returns>
		protected override Boolean CanUseDisplayUnit()
		{
			if (!IsValidValue())
				return false;

			if (DisplayUnits == null)
				return false;

			// verify that the coordinates are valid using the defined conversion
			if (SpatialReferenceXml == null)
				return false;

			// Both corners must format to non-empty text; if either fails, the display units are
			// reported unusable.
			WKSPoint pt;
			pt.X = Extent.XMin;
			pt.Y = Extent.YMin;

			if (String.IsNullOrEmpty(GeodesyUtilities.FormatLocation(pt, SpatialReferenceXml, DisplayUnits, false)))
				return false;

			pt.X = Extent.XMax;
			pt.Y = Extent.YMax;

			if (String.IsNullOrEmpty(GeodesyUtilities.FormatLocation(pt, SpatialReferenceXml, DisplayUnits, false)))
				return false;

			return true;
		}

		/// <summary>
		/// Implements determining whether the control's value is valid. Override in subclasses.
		/// </summary>
		/// <returns>True if valid.</returns>
		protected override Boolean IsValidValue()
		{
			return Extent != null;
		}

		/// <summary>
		/// Implements querying the underlying value and updating user display. Override in
		/// subclasses.
		/// </summary>
		protected override void QueryValue()
		{
			if (Extent == null)
				return;

			// pt1 is the lower-left corner (XMin, YMin) and pt2 the upper-right (XMax, YMax).
			WKSPoint pt1;
			pt1.X = Extent.XMin;
			pt1.Y = Extent.YMin;

			WKSPoint pt2;
			pt2.X = Extent.XMax;
			pt2.Y = Extent.YMax;

			FormatCoordinate(this, pt1, pt2);
		}

		/// <summary>
		/// Implements updating the format string. Override in subclasses.
		/// </summary>
		/// <param name="inputUnits">Input display units.</param>
		protected override void UpdateFormat(DisplayUnit inputUnits)
		{
			_format = ParseFormat(inputUnits);
		}

		String _format;

		/// <summary>
		/// Do coordinate formatting using the simple string formatting routines.
		/// </summary>
		/// <param name="coord">Coordinate value to format.</param>
		/// <param name="coord1">(Optional) Optional second coordinate value to format.</param>
		protected override void SimpleFormatCoordinate(WKSPoint coord, WKSPoint? coord1)
		{
			// Use string formatting routines and simplified lat/lon display.
			Lon = coord.X.ToString(_format, CultureInfo.CurrentCulture);
			// X goes to Lon and Y to Lat, so the extent is assumed to be in x = longitude, y =
			// latitude order.
			Lat = coord.Y.ToString(_format, CultureInfo.CurrentCulture);
			if (coord1.HasValue)
			{
				var val = coord1.Value;
				// The second corner fills Lon1 and Lat1 only when coord1 is given; otherwise those
				// keep their previous text.
				this.Lon1 = val.X.ToString(_format, CultureInfo.CurrentCulture);
				val = coord1.Value;
				this.Lat1 = val.Y.ToString(_format, CultureInfo.CurrentCulture);
			}
		}
	}
}
