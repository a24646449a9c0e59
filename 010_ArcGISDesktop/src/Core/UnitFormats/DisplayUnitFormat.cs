using System.Security.Principal;
using ArcGIS.Desktop.Internal.Core;
using System.Linq;
using System.Windows  ;
using ArcGIS.Desktop.Core.Utilities;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using AngularUnit = ArcGIS.Core.Geometry.AngularUnit;
using AreaUnit = ArcGIS.Core.Geometry.AreaUnit;
using ArcGIS.Core.Geometry;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using Unit = ArcGIS.Core.Geometry.Unit;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Core.UnitFormats
{
	/// <summary>
	/// This class defines all properties of a manageable .NET display unit.
	/// </summary>
	public class DisplayUnitFormat : PropertyChangedBase
	{
		#region Properties

		/// <summary>
		/// Indicates if any of the properties on this object have been changed.
		/// </summary>
		private bool _isDirty;

		/// <summary>
		/// Get the unit definition used to create the <see cref="DisplayUnitFormat"/>
		/// </summary>
		public Unit MeasurementUnit { get; }

		/// <summary>
		/// This is the PE unit name.
		/// </summary>
		public string UnitName
		{
			get
			{
				return this.DisplayUnitInternal.PEName;
			}
		}

		private string _displayName = "";

		/// <summary>
		/// This is used when a unit's value is 1 (one) &quot;Foot&quot; for example.
		/// </summary>
		public string DisplayName
		{
			get { return _displayName; }
			set
			{
				if (_displayName != value)
				{
					// The lock is static, so every instance shares it; it keeps each field and the
					// dirty flag consistent when FormatValue and GetFormatCopy read them on the
					// worker thread.
					lock (_lock)
					{
						_displayName = value;
						_isDirty = true;
					}

					// The notification is raised outside the lock, so handlers that read other
					// properties cannot deadlock on it.
					NotifyPropertyChanged();
				}
			}
		}

		private string _displayNamePlural = "";

		/// <summary>
		/// This is used when a unit's value is greater than one. &quot;1,000 Feet&quot; for example. When used for direction, this is equal to <see cref="DisplayName"/>.
		/// </summary>
		public string DisplayNamePlural
		{
			get
			{
				// Direction units have no plural form; the getter returns the singular name and
				// the setter ignores writes.
				if (UnitFormatType == UnitFormatType.Direction)
					return _displayName;
				return _displayNamePlural;
			}
			set
			{
				if (UnitFormatType == UnitFormatType.Direction)
					return;

				if (_displayNamePlural != value)
				{
					lock (_lock)
					{
						_displayNamePlural = value;
						_isDirty = true;
					}

					NotifyPropertyChanged();
				}
			}

		}

		private string _abbreviationName = "";

		/// <summary>
		/// This is used when abbreviating a unit, &quot;Ft&quot; for example.
		/// </summary>
		public string Abbreviation
		{
			get { return _abbreviationName; }
			set
			{
				if (_abbreviationName != value)
				{
					lock (_lock)
					{
						_abbreviationName = value;
						_isDirty = true;
					}

					NotifyPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Returns the PE Unit Code like &quot;9001&quot; for a Meter.
		/// </summary>
		public int UnitCode
		{
			get
			{
				return DisplayUnitInternal.PECode;
			}
		}

		/// <summary>
		/// Contains the type of the <see cref="ArcGIS.Desktop.Core.UnitFormats.DisplayUnitFormat"/>. Read Only. Not Settable; used in selection filtering.
		/// </summary>
		public UnitFormatType UnitFormatType { get; internal set; }

		/// <summary>
		/// Gets the format value for this unit as defined by <see cref="ArcGIS.Core.CIM.CIMObject"/>.
		/// This is the primary method used to access or modify the unit&apos;s format.
		/// </summary>
		/// <remarks>
		/// Requires that this instance be constructed from the singleton internal unit OR when using one of the following properties:
		/// <see cref="ArcGIS.Desktop.Core.UnitsUtilities.LinearUnits"/>, 
		/// <see cref="ArcGIS.Desktop.Core.UnitsUtilities.AreaUnits"/>,
		/// <see cref="ArcGIS.Desktop.Core.UnitsUtilities.AngularUnits"/>, or
		/// <see cref="ArcGIS.Desktop.Core.UnitsUtilities.LocationUnits"/>.
		/// </remarks>
		/// <returns>The format for this setting.</returns>
		public CIMObject UnitFormat
		{
			get { return GetFormatCopy(); }
		}

		/// <summary>
		/// Use this method to set a display unit&apos;s format property, <see cref="ArcGIS.Core.CIM.CIMObject"/>.
		/// </summary>
		/// <remarks>
		/// Only valid for corresponding DisplayUnitFormat instances and supported object types.
		///
		/// The format is ignored if the type is not an <see cref="ArcGIS.Core.CIM.CIMNumericFormat"/> or <see cref="CIMDirectionFormat"/> as required.
		///
		/// Requires that this instance be constructed from the singleton internal unit OR when using one of the following properties:
		/// <see cref="ArcGIS.Desktop.Core.UnitsUtilities.LinearUnits"/>, 
		/// <see cref="ArcGIS.Desktop.Core.UnitsUtilities.AreaUnits"/>,
		/// <see cref="ArcGIS.Desktop.Core.UnitsUtilities.AngularUnits"/>, or
		/// <see cref="ArcGIS.Desktop.Core.UnitsUtilities.LocationUnits"/>.
		/// </remarks>
		/// <param name="cimFormat">The format object.</param>
		public void SetUnitFormat(CIMObject cimFormat)
		{
			if (cimFormat == null)
				return;

			CIMDirectionFormat cimDirectionFormat = cimFormat as CIMDirectionFormat;
			if (cimDirectionFormat != null)
			{
				// A direction format is taken only by Direction and Angular units; for any other
				// type it is dropped without notice.
				if (UnitFormatType == UnitFormatType.Direction || UnitFormatType == UnitFormatType.Angular)
				{
					lock (_lock)
					{
						_directionFormat = cimDirectionFormat;
						_isDirty = true;
					}
					NotifyPropertyChanged("UnitFormat");
				}
			}
			else
			{
				// Any other format is accepted only if it is a CIMNumericFormat, and only for unit
				// types that are not Direction or Angular.
				CIMNumericFormat format = cimFormat as CIMNumericFormat;
				if (format != null && UnitFormatType != UnitFormatType.Direction && UnitFormatType != UnitFormatType.Angular)
				{
					lock (_lock)
					{
						this._numericFormat = format;
						_isDirty = true;
					}
					NotifyPropertyChanged("UnitFormat");
				}
			}
		}

		private CIMNumericFormat _numericFormat = null;
		private CIMDirectionFormat _directionFormat = null;

		private CIMAngleFormat _angleFormat = null;

		/// <summary>
		/// Gets the angle format. Only available if UnitFormatType = ANGULAR.
		///
		/// Angular units have both a direction and angle format. <see cref="UnitFormat"/> property returns the direction format by default.
		/// And can be used to set the direction format for an angular unit. <see cref="AngleFormat"/> is distinctly used for the angle property.
		/// 	and <see cref="UnitFormat"/> can be used to set the direction format property.
		/// </summary>
		public CIMAngleFormat AngleFormat
		{
			// The getter hands out a copy, so changes to the returned object take effect only
			// through SetAngleFormat.
			get {
				if (_angleFormat == null)
					return null;
				else
					return (CIMAngleFormat)GetFormatCopy(true);
			}
		}

		/// <summary>
		/// Use this method to set a display unit&apos;s Angular <see cref="ArcGIS.Core.CIM.CIMAngleFormat"/> property.
		/// </summary>
		/// <remarks>
		/// Only valid for corresponding DisplayUnitFormat instances and supported object types.
		///
		/// The format is ignored if the unit has no angle format.
		///
		/// Requires that this instance be constructed from the singleton internal unit OR when using one of the following properties:
		/// <see cref="ArcGIS.Desktop.Core.UnitsUtilities.LinearUnits"/>, 
		/// <see cref="ArcGIS.Desktop.Core.UnitsUtilities.AreaUnits"/>,
		/// <see cref="ArcGIS.Desktop.Core.UnitsUtilities.AngularUnits"/>, or
		/// <see cref="ArcGIS.Desktop.Core.UnitsUtilities.LocationUnits"/>.
		/// </remarks>
		/// <param name="angleFormat">The Angular format object.</param>
		public void SetAngleFormat(CIMAngleFormat angleFormat)
		{
			if (angleFormat == null)
				return;

			lock (_lock)
			{
				// Only a unit built with an angle format, which means an Angular unit, accepts a
				// new one; for the rest the call does nothing.
				if (_angleFormat == null)
					return;

				_angleFormat = angleFormat;
				_isDirty = true;
			}
			NotifyPropertyChanged("AngleFormat");
		}

		/// <summary>
		/// Returns the underlying internal singleton object.
		/// </summary>
		internal DisplayUnit DisplayUnitInternal
		{
			get { return _internalUnit; }
		}
		private DisplayUnit _internalUnit = null;

		#endregion

		#region Constructor
		/// <summary>
		/// Constructs a new display unit from the internal <paramref name="displayUnit"/>.
		/// </summary>
		/// <param name="displayUnit">Internal display unit to construct the unit format from.</param>
		/// <param name="formatType">Defines the type of unit being constructed.
		/// Avoids having to look up the unit by its PE Code.</param>
		internal DisplayUnitFormat(DisplayUnit displayUnit, UnitFormatType formatType)
		{
			UnitFormatType = formatType;
			_displayName = displayUnit.DisplayName;
			_displayNamePlural = displayUnit.DisplayNamePlural;
			_abbreviationName = displayUnit.AbbreviationName;
			_internalUnit = displayUnit;

			_numericFormat = null;
			_directionFormat = null;
			_angleFormat = null;

			_isDirty = false;

			// The casts with as assume the display unit's runtime type matches formatType; a
			// mismatch leaves a null and throws when its format is read.
			switch (formatType)
			{
				case UnitFormatType.Angular:
					var adu = displayUnit as AngularDisplayUnit;
					_directionFormat = adu.DirectionFormat;
					_angleFormat = adu.AngleFormat;
					MeasurementUnit = AngularUnit.CreateAngularUnit(displayUnit.PECode);
					break;
				case UnitFormatType.Area:
					var aru = displayUnit as AreaDisplayUnit;
					_numericFormat = aru.NumericFormat;
					MeasurementUnit = AreaUnit.CreateAreaUnit(displayUnit.PECode);
					break;
				case UnitFormatType.Direction:
					var ddu = displayUnit as DirectionDisplayUnit;
					_directionFormat = ddu.DirectionFormat;
					// A direction unit's measurement unit follows its format: DMS format maps to
					// degree-minute-second, decimal degrees to degrees, radians to radians, and any
					// other format maps to gon.
					if (ddu.DirectionFormat.Units == DirectionUnits.DegreesMinutesSeconds)
						MeasurementUnit = AngularUnit.DegreeMinuteSecond;
					else if (ddu.DirectionFormat.Units == DirectionUnits.DecimalDegrees)
						MeasurementUnit = AngularUnit.Degrees;
					else if (ddu.DirectionFormat.Units == DirectionUnits.Radians)
						MeasurementUnit = AngularUnit.Radians;
					else
						MeasurementUnit = AngularUnit.Gon;
					break;
				case UnitFormatType.Location:
					var ldu = displayUnit as LocationDisplayUnit;
					_numericFormat = ldu.NumericFormat;
					MeasurementUnit = LocationDisplayUnit.DefineCoreUnit(displayUnit.PECode);
					break;
				case UnitFormatType.Distance:
				case UnitFormatType.Page:
				case UnitFormatType.Symbol2D:
				case UnitFormatType.Symbol3D:
					var lu = displayUnit as LinearDisplayUnit;
					_numericFormat = lu.NumericFormat;
					MeasurementUnit = LinearUnit.CreateLinearUnit(displayUnit.PECode);
					break;
			}
		}
		#endregion

		#region DisplayUnit Name Formatting


		/// <summary>
		/// Formats a value of this unit based on its formatting properties
		/// </summary>
		/// <param name="value">The measurement value to format</param>
		/// <returns>A string representation of the value.</returns>
		public string FormatValue(double value)
		{
			// Formatting must run on the QueuedTask worker thread; calls from any other thread
			// throw.
			if (!QueuedTask.OnWorker)
				throw new ArcGIS.Core.CalledOnWrongThreadException();

			if (double.IsNaN(value)) return value.ToString();

			DisplayUnit DisplayUnitInternal = null;
			CIMNumericFormat numericFormat;
			CIMDirectionFormat directionFormat;
			CIMAngleFormat angleFormat;
			// A snapshot of the fields is taken under the lock so the format cannot change while
			// it is being used.
			lock(_lock)
			{
				DisplayUnitInternal = this._internalUnit;
				numericFormat = _numericFormat;
				directionFormat = _directionFormat;
				angleFormat = _angleFormat;
            }

            // Cannot use switch statement when a field can also be null
            if (DisplayUnitInternal is LinearDisplayUnit)
			{
				return new NumberFormat<CIMNumericFormat>(numericFormat).FormatNumber(value);
			}
			else if (DisplayUnitInternal is AreaDisplayUnit)
			{
				return new NumberFormat<CIMNumericFormat>(numericFormat).FormatNumber(value);
			}
			else if (DisplayUnitInternal is AngularDisplayUnit)
			{
				// For angular units the direction format takes precedence; the angle format is
				// used only when there is no direction format.
				if (directionFormat != null)
					return new NumberFormat<CIMDirectionFormat>(directionFormat).FormatNumber(value);
				else if (angleFormat != null)
					return new NumberFormat<CIMAngleFormat>(angleFormat).FormatNumber(value);
				return "";
            }
            else if (DisplayUnitInternal is DirectionDisplayUnit)
            {
                return new NumberFormat<CIMDirectionFormat>(directionFormat).FormatNumber(value);
            }
			return "";
		}

		/// <summary>
		/// Format a coordinate location.
		/// </summary>
		public string FormatLocation(double x, double y, SpatialReference sr = null)
		{
			return FormatLocationInternal(x, y, sr?.ToXml());
		}

		/// <summary>
		/// Format a coordinate location.
		/// </summary>
		internal string FormatLocationInternal(double x, double y, string srXML = null, 
			bool bothXY = true, bool onlyX = true, bool showSymbol = true, 
			bool showUnits = true, bool showDirection = true, bool addDirectiondFor180Degrees = false, bool allowOneToBeNaN = false, 
			bool truncateForGrid = true)
		{
			if (!QueuedTask.OnWorker)
				throw new ArcGIS.Core.CalledOnWrongThreadException();

			// Only Location units can format coordinates; for any other type this returns an empty
			// string.
			if (this.UnitFormatType != UnitFormatType.Location)
				return "";
			// By default one NaN coordinate is enough to return an empty string; with
			// allowOneToBeNaN the result is empty only when both are NaN.
			if (allowOneToBeNaN)
			{
				if (double.IsNaN(x) && double.IsNaN(y))
					return "";
			}
			else if (double.IsNaN(x) || double.IsNaN(y))
				return "";

			// With no spatial reference the coordinates are taken as WGS84.
			if (string.IsNullOrEmpty(srXML))
				srXML = SpatialReferences.WGS84.ToXml();

			// Convert the X Y to WKSPoint
			var pt = new WKSPoint { X = x, Y = y };

			// Get the unit with updated values, but don't apply changes.
			var unit = DisplayUnitWithChangedValues(false) as LocationDisplayUnit;

			return GeodesyUtilities.FormatLocationPart(pt, srXML, unit, bothXY, onlyX,
				showSymbol, showUnits, showDirection, truncateForGrid, addDirectiondFor180Degrees);
		}

		/// <summary>
		/// Format a coordinate location.
		/// </summary>
		public string FormatLocation(Coordinate2D location, SpatialReference sr = null)
		{
			return FormatLocation(location.X, location.Y, sr);
		}

		/// <summary>
		/// Format a coordinate location.
		/// </summary>
		public string FormatLocation(MapPoint location)
		{
			if (location == null)
				throw new System.ArgumentNullException("location");
			return FormatLocation(location.X, location.Y, location.SpatialReference);
		}
		#endregion

		#region Internal Methods

		// Return a copy of the format for this unit, if it has one, of the desired type.
		internal CIMObject GetFormatCopy(bool angle_format = false)
		{
			// Copies are made by serializing to XML and reading the XML back, so callers never get
			// the live format objects.
			CIMNumericFormat format;
			CIMDirectionFormat dir_format;
            CIMAngleFormat ang_format;

			lock(_lock)
			{
				format = this._numericFormat;
				dir_format = this._directionFormat;
				ang_format = this._angleFormat;
            }

			// The numeric format comes before the direction format, and an Angular unit has only
			// the direction format here. When an angle format is requested it is copied even if it
			// is null.
			if (!angle_format)
			{
				if (format != null)
					return XmlUtil.DeserializeXML<CIMNumericFormat>(CartoXSerializer.SerializeObject(format));
				else if (dir_format != null)
					return XmlUtil.DeserializeXML<CIMDirectionFormat>(CartoXSerializer.SerializeObject(dir_format));
				else
					return null; // should never happen.
			}
			else // only for angular
			{
				return XmlUtil.DeserializeXML<CIMAngleFormat>(CartoXSerializer.SerializeObject(ang_format));
			}
		}

		private static readonly object _lock = new object();

		/// <summary>
		/// <para>Use this internal method to get a <see cref="DisplayUnit"/> from an instance with changed values.</para>
		///
		/// <para>Will return the original instance if "isDirty = false" or the properties have not been changed.</para>
		///
		/// <para>If "applyChanges = true" this returned "DisplayUnit" instance is set to this instance's "DisplayUnitInternal" Property.</para>
		/// </summary>
		/// <param name="applyChanges"><c>true</c> to set <see cref="DisplayUnitInternal"/>; Otherwise, <c>false</c>. Default = false.</param>
		internal DisplayUnit DisplayUnitWithChangedValues(bool applyChanges = false)
		{
			bool isDirty = false;
			string displayName = "";
			string displayNamePlural = "";
			string abbreviation = "";
			CIMNumericFormat fmt;
            CIMDirectionFormat dir;
            CIMAngleFormat ang;
            int pe_code;

			// Reading the state and clearing the dirty flag in one lock means edits made after
			// this point stay dirty and are not lost.
			lock (_lock)
			{
				isDirty = this._isDirty;
				displayName = this._displayName;
                displayNamePlural = this._displayNamePlural;
                abbreviation = this._abbreviationName;
				fmt = _numericFormat;
				dir = _directionFormat;
				ang = _angleFormat;
				// For Direction units the PE code is cast back to DirectionType when the new unit
				// is built.
				pe_code = this.DisplayUnitInternal.PECode;

                if (applyChanges)
                    _isDirty = false;
            }
			// With no pending edits the current internal unit comes back unchanged, even when
			// applyChanges is true.
			if (!isDirty)
				return this.DisplayUnitInternal;

			DisplayUnit uInternal = null;
			switch(this.UnitFormatType)
			{
				case UnitFormatType.Distance:
					uInternal = new LinearDisplayUnit(displayName, displayNamePlural, abbreviation, pe_code) { NumericFormat = fmt };
					break;
				case UnitFormatType.Area:
					uInternal = new AreaDisplayUnit(displayName, displayNamePlural, abbreviation, pe_code) { NumericFormat = fmt };
					break;
				case UnitFormatType.Angular:
					uInternal = new AngularDisplayUnit(displayName, displayNamePlural, abbreviation, pe_code) { DirectionFormat = dir, AngleFormat = ang };
					break;
				case UnitFormatType.Direction:
					uInternal = new DirectionDisplayUnit(displayName, abbreviation, (DirectionType)pe_code) { DirectionFormat = dir };
					break;
				case UnitFormatType.Location:
					uInternal = new LocationDisplayUnit(displayName, displayNamePlural, abbreviation, pe_code) { NumericFormat = fmt };
					break;
				case UnitFormatType.Page:
				case UnitFormatType.Symbol2D:
				case UnitFormatType.Symbol3D:
					uInternal = new LinearDisplayUnit(displayName, displayNamePlural, abbreviation, pe_code) { NumericFormat = fmt };
					break;
				// For an unlisted format type the result is null, and with applyChanges that null
				// replaces the internal unit.
				default:
					break;
            }

            if (applyChanges)
            {
                lock (_lock)
                {
                    this._internalUnit = uInternal;
                }
                
            }
			return uInternal;
		}
		#endregion
	}
}
