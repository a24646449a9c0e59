using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Behaviors;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Events;
using System.Windows.Media.TextFormatting;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
	/// <summary>
	/// Values pair up as a base map and its dateline-centered variant for each body.
	/// </summary>
	public enum AreaOfUseBasemapType
	{
		EarthGreenwich = 0,
		EarthDateline = 1,
		Moon = 2,
		MoonDateline = 3,
		Mars = 4,
		MarsDateline = 5,
		Graticule = 6,
		GraticuleDateline = 7
	}

	/// <summary>
	/// Numbered like flags, yet Percentage equals Positive OR PositiveOrZero, so test for it by
	/// equality, not by bit.
	/// </summary>
	public enum Attributes
	{
		None = 0,
		Positive = 0x1,
		PositiveOrZero = 0x2,
		Percentage = 0x3,
		IncludeNegativeSign = 0x4,
		AllowNegative = 0x8
		, RangeFrom0To1 = 0x10 // a fraction from 0 to 1 (the style boxes' corner rounding)
	}

	public enum MapUnitType
	{
		None = -1, // actual unit type from the map. It is unset or set to an unhandled value.
		Native,    // use the map's native unit: -- undefined.
		Display,    // express linear/angular units in linear/angular display units; express geodetic length in meters.
		Degrees     // express linear/angular units in linear/angular 'sexagesimal' display units; express geodetic length in meters.
	}

	/// <summary>
	/// Type tags that tell horizontal coordinate systems from vertical ones.
	/// </summary>
	internal static class CSTypeConstants
	{
		public const string HORIZONTAL_CS = "HORIZONTAL_CS";
		public const string VERTICAL_CS = "VERTICAL_CS";
	}

	/// <summary>
	/// Chooses how a double editor parses and displays its value.
	/// </summary>
	public enum DoubleEditType
	{
		None = 0, // standard double value entry
		Percent = 1,  // from 0.0 to 1.0 and stored value is a percent, ex. typing 1.0  gives 100%
		PercentNoMax = 2,// ex. typing 2 gives 200%
		Degrees = 3,  // from 0 to 360.  Show degree symbol on value, ex. 235°
		AngularUnits = 4,  // localized sexagesimal DMS angular value
		LinearUnits = 5,  // from 0.0 thru inf. Use display units 
		AreaUnits = 6,  // from 0.0 thru inf. 
		PageUnits = 7,  // Page units ( inches, points, cm,  etc. )
		Symbol2DUnits = 8, // 2D symbol based units ( inches, points, cm,  etc. )
		Symbol3DUnits = 9  // 3D symbol based units ( inches, points, cm,  etc. )
		,
		// The layout dialogs' names: a plain double, a whole number, a page measurement in the layout's units.
		Double = None,
		Integer = 10,
		Millimeters = PageUnits
	}

	/// <summary>
	/// Notified when the coordinate system edit state changes and when a combination is validated.
	/// </summary>
	public interface ICSModifiedListener
	{
		void OnCSModified(bool isModified);
		void OnCSCombinationValidated(bool isValid);
	}

	/// <summary>
	/// Controls call NotifyChanged only after Initialized returns true.
	/// </summary>
	public interface IControlParent
	{
		bool Initialized();
		void NotifyChanged(string propName, bool setModified = false);
	}

	public interface ICoordinateSystemFilterProvider
	{
		/// <summary>
		/// Given the current set of CoordinateSystemPickerProperties, modify 
		/// the CoordinateSystemFilterProperties object.  Return 'true' if 
		/// filter properties are to be used, else 'false' if no filtering should occur.
		/// </summary>
		Task<bool> GetCoordinateSystemFilters(CoordinateSystemPickerProperties coordinateSystemPickerProperties, CoordinateSystemFilterProperties coordinateSystemFilterProperties);
	}

	// For projection.
	public interface ICoordinateSystemsProvider
	{
		/* Implemented by the service implementation of an ICSPickerFilter.
		* The service brokers the call into the client-side pane instance.
		*/

		string GetName();

		/// <summary>
		/// Called by the CS picker to get an the display wkt and the ICoordinateSystemInfoInterop.
		/// For top node, use the .FullName of the returned CoordinateSystemInfo.
		/// </summary>
		Task<List<Tuple<string, ICoordinateSystemInfoInterop>>> GetCoordinateSystemsInfos(CoordinateSystemPickerProperties props, CoordSystemShowType showType);
	}

	/// <summary>
	/// validateProjectionName is passed to the provider to check the name the user enters.
	/// </summary>
	public interface ICustomProjectionProvider
	{
		/// <summary>
		/// Called when the user selects a projection item that is identified as a custom projection.
		/// </summary>
		/// <returns>Returns a tuple with the new display wkt and projection identifier value.</returns>
		Task<Tuple<string, string>> GetCustomProjection(CoordinateSystemPickerProperties props, string customProjectionName, Func<string, string> validateProjectionName);
	}

}
