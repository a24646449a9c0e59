/*
 * Wraps a set of unit properties filled by native geometry interop calls and exposes them as
 * linear, angular and area units of measure. Instances come from the internal constructors, which
 * the sealed subclasses call, or from static factories that read properties from an ID, well-known
 * text, JSON, XML or a stream and then pick the subclass from the stored unit type. Conversions
 * multiply or divide by the stored conversion factor to or from the base unit. Native
 * COMExceptions become managed exceptions either directly through the translator or through
 * HandleComException, which rewrites unsupported-type errors as ArgumentExceptions named for the
 * expected unit type.
 */
using ArcGIS.Core.CIM;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using ArcGIS.Core.Geometry.Exceptions;
using ArcGIS.Core.Internal.CIM;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Geometry
{
	/// <summary>
	/// Abstract base class for linear, angular, and area units of measure.
	/// </summary>
	public abstract class Unit
	{
		/// <summary>
		/// Every member reads this state; subclasses read its conversion factor and unit type, and
		/// the grid subclass fills its fields directly.
		/// </summary>
		internal UnitProperties _unitProperties;
		/// <summary>
		/// These names are given to the custom decimal-degree, degree-decimal-minute and
		/// degree-minute-second codes after their properties are fetched as plain degrees.
		/// </summary>
		private const string DD_NAME = "Decimal Degree";
		private const string DDM_NAME = "Degree Decimal Minute";
		private const string DMS_NAME = "Degree Minute Second";

        /// <summary>
        /// Creates a Unit object from a Json
        /// </summary>
        /// <param name="jsonString">A Json string.</param>
        /// <returns>A new Unit object.</returns>
        /// <example>
        /// The following example explains how to create a Unit from a Json and get its name.
        /// <code language="C#">
        ///	<![CDATA[
        ///UnitTest unitTest = new UnitTest();
        ///string myUnitProperties = JSONHelper.GetJson("UnitJson6.json");
        ///var unit = ArcGIS.Core.Geometry.Unit.CreateFromJson(myUnitProperties);
        ///unitTest.AssertStringEqual("Centimeter", unit.Name, "Unit create from Json failed!");
        /// ]]>
        ///	</code>
        ///</example>
        public static Unit CreateFromJson(string jsonString)
		{
			UnitProperties unitProperties = new UnitProperties();

			try
			{
				// Native parsing fills the whole property record and also receives its name and
				// WKT fields as separate out arguments.
				ArcGIS.Core.Internal.Interop.GeometryUnits.GetUnitPropertiesFromJson(jsonString, out unitProperties, out unitProperties._name, out unitProperties._wkt);
			}
			catch (System.Runtime.InteropServices.COMException comEx)
			{
				// JSON errors go straight to the translator, without the per-unit-type
				// ArgumentException mapping that the constructors use.
				throw GeometryExceptionTranslator.TranslateException(comEx);
			}
			// The stored type picks the subclass; a grid or unknown type ends in
			// ArgumentException, so JSON never yields a GridUnit.
			return ConstructFromProperties(unitProperties);
		}

		/// <summary>
		/// Factory code of this unit.
		/// </summary>
		public int FactoryCode
		{
			get
			{
				return _unitProperties._wkid;
			}
		}

		/// <summary>
		/// Well-known text representation of this unit.
		/// </summary>
		public string Wkt
		{
			get
			{
				return _unitProperties._wkt;
			}
		}

		/// <summary>
		/// Name of this unit.
		/// </summary>
		public string Name
		{
			get
			{
				// A unit with no stored name reads as, for example, "Factor=0.01", formatted with
				// the invariant culture so the decimal separator is always a dot.
				if (String.IsNullOrEmpty(_unitProperties._name))
				{
					return string.Format(CultureInfo.InvariantCulture, "Factor={0}", _unitProperties._conversionFactor);
				}
				else
				{
					return _unitProperties._name;
				}
			}
		}

		/// <summary>
		/// Gets the conversion factor to the base unit type.
		/// </summary>
		public virtual double ConversionFactor
		{
			get
			{
				return _unitProperties._conversionFactor;
			}
		}

		/// <summary>
		/// Gets the unit type category of this unit.
		/// </summary>
		public virtual UnitType UnitType
		{
			get
			{
				return _unitProperties._unitType;
			}
		}

		/// <summary>
		/// Returns a string that represents the unit.
		/// </summary>
		/// <returns>The unit's name.</returns>
		public override string ToString()
		{
			// Unlike Name, this returns the raw stored name with no factor fallback, so it can be
			// null or empty.
			return _unitProperties._name;
		}

        /// <summary>
        /// Generates a Json string based on an object's properties
        /// </summary>
        /// <returns>A Json string</returns>
        /// <exception cref="System.NotImplementedException">Thrown if the unit is Latitute/Longitude or Grid.</exception>
        /// <example>
        ///	The following example explains how to create a Unit from name.
        /// <code language="C#">
        ///	<![CDATA[
        ///UnitTest unitTest = new UnitTest();
        ///var unit = ArcGIS.Core.Geometry.LinearUnit.Centimeters;
        ///unitTest.AssertStringEqual("{\"uwkid\":1033,\"wkt\":\"UNIT[\\\"Centimeter\\\",0.01]\",\"isLinear\":true,\"isAngular\":false,\"isArea\":false,\"wkidG\":9001}", unit.ToJson(), "Unable to create unit from name!");
        /// ]]>
        ///	</code>
        ///</example>
        public string ToJson()
		{
			// Lat-long codes (DD, DDM, DMS) and grid units are refused before any native call is
			// made.
			if (this.IsLatLong || _unitProperties._unitType == UnitType.Grid)
				throw new NotImplementedException();

			var json = string.Empty;
			try
			{
				json = ArcGIS.Core.Internal.Interop.GeometryUnits.UnitPropertiesToJson(_unitProperties, _unitProperties._name);
			}
			catch (System.Runtime.InteropServices.COMException comEx)
			{
				// HandleComException always throws, so the return below runs only when
				// serialization succeeded.
				HandleComException(comEx, _unitProperties._unitType);
			}

			return json;
		}
		#region Internal Constructors

		/// <summary>
		/// The properties stay at their defaults here; the grid subclass fills them itself.
		/// </summary>
		internal Unit() { }
		internal Unit(UnitProperties unitProperties)
		{
			_unitProperties = unitProperties;
		}

		internal Unit(int code, UnitType unitType)
		{
			try
			{
				// Passing false lets the raw COMException reach the catch below, so
				// HandleComException can report it with the requested unit type; the subclass then
				// checks that the fetched type matches.
				_unitProperties = GetPropertiesFromNonGridUnitID(code, false);
			}
			catch (System.Runtime.InteropServices.COMException comEx)
			{
				HandleComException(comEx, unitType);
			}
		}

		internal Unit(string name, double factor, UnitType unitType)
		{
			// Name, type and factor come from the caller; the native call fills in only the
			// factory code and WKT.
			_unitProperties._name = name;
			_unitProperties._unitType = unitType;
			_unitProperties._conversionFactor = factor;
			try
			{
				ArcGIS.Core.Internal.Interop.GeometryUnits.GetUnitPropertiesFromNameAndFactor(name, factor, (int)unitType, out _unitProperties._wkid, out _unitProperties._wkt);
			}
			catch (System.Runtime.InteropServices.COMException comEx)
			{
				// UnitType reads the type already stored above, so this equals the unitType
				// argument.
				HandleComException(comEx, UnitType);
			}
		}

		internal Unit(string unitWkt, UnitType unitType)
		{
			try
			{
				// Only the WKT and the type are supplied; the code argument is 0.
				ArcGIS.Core.Internal.Interop.GeometryUnits.GetUnitProperties(0, unitWkt, (int)unitType, out _unitProperties, out _unitProperties._name, out _unitProperties._wkt);
			}
			catch (System.Runtime.InteropServices.COMException comEx)
			{
				// The given unit type selects the message, since the stored type may still be the
				// default value.
				HandleComException(comEx, unitType);
			}
		}
		#endregion Internal Constructors

		internal static Unit ConstructFromID(int code)
		{
			UnitTypeCode wkid = (UnitTypeCode)code;

			// The three grid codes are built by the grid subclass, since ConstructFromProperties
			// has no grid branch; every other code is looked up natively with translated
			// exceptions.
			switch (wkid)
			{
				case UnitTypeCode.MGRS:
				case UnitTypeCode.UTM:
				case UnitTypeCode.USNG:
					return GridUnit.CreateGridUnit(code);
				default:
					return ConstructFromProperties(GetPropertiesFromNonGridUnitID(code, true));
			}
		}

		internal static Unit ConstructUnit(int code, string wkt, UnitType unitType)
		{
			UnitProperties unitProperties = new UnitProperties();
			try
			{
				// The factory code and the WKT are both handed to the native call unchanged.
				ArcGIS.Core.Internal.Interop.GeometryUnits.GetUnitProperties(code, wkt, (int)unitType, out unitProperties, out unitProperties._name, out unitProperties._wkt);
			}
			catch (System.Runtime.InteropServices.COMException comEx)
			{
				HandleComException(comEx, unitType);
			}
			return ConstructFromProperties(unitProperties);
		}

		internal static Unit ConstructFromXml(string xmlString)
		{
			// Null and empty input both raise ArgumentNullException before any native call.
			if (String.IsNullOrEmpty(xmlString))
			{
				throw new ArgumentNullException();
			}
			UnitProperties unitProperties = new UnitProperties();
			try
			{
				ArcGIS.Core.Internal.Interop.GeometryUnits.GetUnitPropertiesFromXml(xmlString, out unitProperties, out unitProperties._name, out unitProperties._wkt);
			}
			catch (System.Runtime.InteropServices.COMException comEx)
			{
				throw GeometryExceptionTranslator.TranslateException(comEx);
			}
			return ConstructFromProperties(unitProperties);
		}

		internal static Unit ConstructFromJson(string jsonString)
		{
			return CreateFromJson(jsonString);
		}

		internal static Unit ConstructFromStream(IStream stream)
		{
			UnitProperties properties = new UnitProperties();
			bool empty = false;
			try
			{
				ArcGIS.Core.Internal.Interop.GeometryUnits.LoadUnitPropertiesFromStream(stream, out properties, out properties._name, out properties._wkt, out empty);
			}
			catch (System.Runtime.InteropServices.COMException comEx)
			{
				throw GeometryExceptionTranslator.TranslateException(comEx);
			}
			// An empty stream record yields null rather than a unit, so callers must handle null.
			if (empty)
			{
				return null;
			}
			return ConstructFromProperties(properties);
		}

		internal UnitProperties UnitProperties
		{
			get
			{
				return _unitProperties;
			}
		}

		internal string ToXml()
		{
			try
			{
				return ArcGIS.Core.Internal.Interop.GeometryUnits.GetXmlFromUnitProperties(_unitProperties, _unitProperties._name);
			}
			catch (System.Runtime.InteropServices.COMException comEx)
			{
				throw GeometryExceptionTranslator.TranslateException(comEx);
			}
		}

		internal void SaveToStream(IStream stream)
		{
			try
			{
				ArcGIS.Core.Internal.Interop.GeometryUnits.SaveUnitPropertiesToStream(_unitProperties, _unitProperties._name, stream);
			}
			catch (System.Runtime.InteropServices.COMException comEx)
			{
				throw GeometryExceptionTranslator.TranslateException(comEx);
			}
		}

		internal double ConvertFromBaseUnit(double value)
		{
			// The value is divided by the factor; with Centimeter's factor of 0.01, 1 base unit
			// becomes 100. A factor of 0 gives infinity or NaN, not an exception.
			return (value / _unitProperties._conversionFactor);
		}

		internal double ConvertToBaseUnit(double value)
		{
			return (value * _unitProperties._conversionFactor);
		}

		internal double ConvertTo(double value, Unit outUnit)
		{
			if (outUnit == null)
			{
				throw new ArgumentNullException();
			}
			// Only units of the same type convert; for example, a linear unit cannot convert to an
			// area unit.
			if (outUnit.UnitType != this._unitProperties._unitType)
			{
				throw new ArgumentException("Unit types are not of the same type");
			}
			// The ratio of the two factors carries the value through the base unit: 250 in a unit
			// with factor 0.01, converted to a unit with factor 1.0, gives 250 × (0.01 / 1.0) =
			// 2.5.
			return (value * (this._unitProperties._conversionFactor / outUnit.UnitProperties._conversionFactor));
		}

		internal ArcGIS.Core.Internal.CIM.Unit ToCIMUnit()
		{

			// The CIM unit is produced by round-tripping through the native XML form and
			// deserializing into the CIM class that matches the stored type.
			string xmlString = this.ToXml();
			ArcGIS.Core.Internal.CIM.Unit unit = null;

			switch (_unitProperties._unitType)
			{
				case UnitType.Angular:
					// Lat-long codes have no CIM form here and raise NotImplementedException.
					if (IsLatLong)
						throw new NotImplementedException();

					unit = XmlUtil.DeserializeXML<ArcGIS.Core.Internal.CIM.AngularUnit>(xmlString, false);
					break;

				case UnitType.Area:
					unit = XmlUtil.DeserializeXML<ArcGIS.Core.Internal.CIM.AreaUnit>(xmlString, false);
					break;

				case UnitType.Linear:
					unit = XmlUtil.DeserializeXML<ArcGIS.Core.Internal.CIM.LinearUnit>(xmlString, false);
					break;

				default:
					// Grid and any other type end here.
					throw new ArgumentException(GeometryResources.UnsupportedGeometryType);
			}

			return unit;
		}

		private static UnitProperties GetPropertiesFromNonGridUnitID(int code, bool translateException)
		{
			// custom IDs for DD, DMS, and DDM are treated the same as Degrees
			int getCode = code;

			switch ((UnitTypeCode)code)
			{
				// InternationalYard is replaced by 9096 in both the lookup code and the stored
				// code, so the result reports 9096 and skips the rename block below.
				case UnitTypeCode.InternationalYard:
					code = 9096;
					getCode = code;
					break;

				case UnitTypeCode.DecimalDegree:
				case UnitTypeCode.DegreeDecimalMinute:
				case UnitTypeCode.DMS:
					// Only the lookup code changes; code keeps the custom value so the block below
					// can restore it.
					getCode = 9102;
					break;
			}

			UnitProperties properties = new UnitProperties();
			try
			{
				ArcGIS.Core.Internal.Interop.GeometryUnits.GetUnitPropertiesFromID(getCode, out properties, out properties._name, out properties._wkt);
			}
			catch (System.Runtime.InteropServices.COMException comEx)
			{
				// Callers choose between a translated exception and the raw COMException, which
				// the int constructor maps itself.
				if (translateException)
				{
					throw GeometryExceptionTranslator.TranslateException(comEx);
				}
				else
				{
					throw;
				}
			}
			// This block is reached only for DD, DDM and DMS. The degree properties keep their
			// factor but get the custom name, the custom code and a WKT rebuilt from them, such as
			// UNIT["Decimal Degree",factor], with the factor written in invariant culture.
			if (getCode != code)
			{
				switch ((UnitTypeCode)code)
				{
					case UnitTypeCode.DecimalDegree:
						properties._name = DD_NAME;
						break;
					case UnitTypeCode.DMS:
						properties._name = DMS_NAME;
						break;
					case UnitTypeCode.DegreeDecimalMinute:
						properties._name = DDM_NAME;
						break;
				}
				properties._wkid = code;
				properties._wkt = string.Format(CultureInfo.InvariantCulture, "UNIT[\"{0}\",{1}]", properties._name, properties._conversionFactor);
			}
			return properties;
		}

		private static Unit ConstructFromProperties(UnitProperties unitProperties)
		{
			UnitType unitType = unitProperties._unitType;
			Unit unit = null;

			switch (unitType)
			{
				case UnitType.Linear:
					unit = new LinearUnit(unitProperties);
					break;
				case UnitType.Angular:
					unit = new AngularUnit(unitProperties);
					break;
				case UnitType.Area:
					unit = new AreaUnit(unitProperties);
					break;
				default:
					throw new ArgumentException(GeometryResources.UnsupportedGeometryType);
			}
			return unit;
		}

		private static void HandleComException(System.Runtime.InteropServices.COMException comEx, UnitType unitType)
		{
			Exception ex = GeometryExceptionTranslator.TranslateException(comEx);
			// Only a GeometryObjectException whose message ends with the unsupported-type text is
			// rewritten; every other translated exception is rethrown as is, so this method never
			// returns normally.
			if (ex is GeometryObjectException geometryObjEx && ex.Message.EndsWith("The geometry type is not supported."))
			{
				switch (unitType)
				{
					case UnitType.Angular:
						throw new ArgumentException(GeometryResources.InvalidAngularUnit);
					case UnitType.Linear:
						throw new ArgumentException(GeometryResources.InvalidLinearUnit);
					case UnitType.Area:
						throw new ArgumentException(GeometryResources.InvalidAreaUnit);
					default:
						throw new ArgumentException(GeometryResources.UnsupportedGeometryType);
				}
			}
			else
			{
				throw ex;
			}
		}

		private protected bool IsLatLong
		{
			get
			{
				// This is true only for the three custom degree-based codes; plain Degrees (9102)
				// does not count as lat-long here.
				UnitTypeCode wkid = (UnitTypeCode)this._unitProperties._wkid;
				if (wkid == UnitTypeCode.DecimalDegree ||
					wkid == UnitTypeCode.DegreeDecimalMinute ||
					wkid == UnitTypeCode.DMS)
				{
					return true;
				}
				return false;
			}
		}
	}
}
