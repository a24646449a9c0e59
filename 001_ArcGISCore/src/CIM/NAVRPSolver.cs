/*
 * Holds the settings of a vehicle routing problem solver as plain fields and moves them in and out
 * of three forms: XML, JSON and a binary stream. Each public setter stores its value and then
 * raises a change notice keyed by the matching XML element name. The XML, JSON and binary read
 * paths write the fields directly and raise no notice. Each XML and JSON step first hands the
 * reader, writer or object to the base class, then handles this class's own members. Every path
 * that sets the default date keeps only its date part and marks its kind Unspecified.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using ArcGIS.Core.Data;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data.Realtime;
using ArcGIS.Core.Data.Raster;
using System.Linq.Expressions;
using ArcGIS.Core;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Defines a Network Analyst vehicle route problem (VRP) route solver.<para>
	///This solver definition contains properties to control the functionality of the solver configured into the VRP analysis layer.</para></summary>
	public sealed class NAVRPSolver : NADirectionsCapableSolverDefinition
	{
		#region Fields

		/// <summary>
		/// XML element names in PascalCase. They are also the property names passed to
		/// RaisePropertyChanged, so renaming one changes both the stored XML element and the name
		/// carried by the change notice.
		/// </summary>
		private const string XmlElementNameCapacityCount = "CapacityCount";
		private const string XmlElementNameDefaultDate = "DefaultDate";
		private const string XmlElementNameDistanceFieldUnits = "DistanceFieldUnits";
		private const string XmlElementNameExcessTransitTimePenaltyFactor = "ExcessTransitTimePenaltyFactor";
		private const string XmlElementNameGenerateInternalRouteContext = "GenerateInternalRouteContext";
		private const string XmlElementNameInternalODCostMatrixType = "InternalODCostMatrixType";
		private const string XmlElementNameRouteSeedPointsDistancePenaltyFactor = "RouteSeedPointsDistancePenaltyFactor";
		private const string XmlElementNameRouteZonesDistancePenaltyFactor = "RouteZonesDistancePenaltyFactor";
		private const string XmlElementNameSpatiallyClusterOrders = "SpatiallyClusterOrders";
		private const string XmlElementNameTimeFieldUnits = "TimeFieldUnits";
		private const string XmlElementNameTimeWindowViolationPenaltyFactor = "TimeWindowViolationPenaltyFactor";

		/// <summary>
		/// JSON member names are the camelCase forms of the XML names. Both sets must stay in step
		/// so the two formats describe the same members and a value written in one can be read back
		/// under the same meaning.
		/// </summary>
		private const string JsonElementNameCapacityCount = "capacityCount";
		private const string JsonElementNameDefaultDate = "defaultDate";
		private const string JsonElementNameDistanceFieldUnits = "distanceFieldUnits";
		private const string JsonElementNameExcessTransitTimePenaltyFactor = "excessTransitTimePenaltyFactor";
		private const string JsonElementNameGenerateInternalRouteContext = "generateInternalRouteContext";
		private const string JsonElementNameInternalODCostMatrixType = "internalODCostMatrixType";
		private const string JsonElementNameRouteSeedPointsDistancePenaltyFactor = "routeSeedPointsDistancePenaltyFactor";
		private const string JsonElementNameRouteZonesDistancePenaltyFactor = "routeZonesDistancePenaltyFactor";
		private const string JsonElementNameTimeFieldUnits = "timeFieldUnits";
		private const string JsonElementNameTimeWindowViolationPenaltyFactor = "timeWindowViolationPenaltyFactor";
		private const string JsonElementNameSpatiallyClusterOrders = "spatiallyClusterOrders";

		/// <summary>
		/// Holds only a calendar date with no time of day; it starts as the date part of
		/// DefaultDateTime, so the field never carries a time.
		/// </summary>
		private DateTime _dateTimeDefaultDatePart = DefaultDateTime.Date;

		private esriNAOutputLineType _outputLinesEnumValue;

		private esriNetworkAttributeUnits _distanceFieldUnitsEnumValue;
	private double _excessTransitTimePenaltyFactor;
		private double _timeWindowViolationPenaltyFactor;
		private double _routeZonesDistancePenaltyFactor;
		private double _routeSeedPointsDistancePenaltyFactor;
		private int _capacityCount;
		private bool _isGenerateInternalRouteContextMode;

		private esriNAODCostMatrixType _internalODCostMatrixTypeEnumValue;

		private esriNetworkAttributeUnits _timeFieldUnitsEnumValue;
	private bool _isInputDateTimeFieldsAreUTC;
		private bool _spatiallyClusterOrders;
		#endregion

		#region Properties
		/// <summary>
		/// Identifies the kind of analysis layer output structure used by the route solver (none, lines or straight line).</summary>
		/// <returns>
		/// <see cref="ArcGIS.Core.CIM.esriNAOutputLineType">esriNAOutputLineType</see></returns>
		public esriNAOutputLineType OutputLines
		{
			get { return _outputLinesEnumValue; }
			set
			{
				_outputLinesEnumValue = value;
				RaisePropertyChanged(XmlElementNameOutputLines);
			}
		}

		/// <summary>
		/// The setter drops the time of day and marks the kind Unspecified without converting
		/// between zones. A UTC value late in the evening and a local value at noon on the same
		/// calendar day both store as midnight of that day; the day comes from the value's own
		/// clock reading.
		/// </summary>
		public DateTime DefaultDate
		{
			get { return _dateTimeDefaultDatePart; }
			set
			{
				// normalize date to DateTimeKind.Unspecified
				_dateTimeDefaultDatePart = DateTime.SpecifyKind(value.Date, DateTimeKind.Unspecified);
				RaisePropertyChanged(XmlElementNameDefaultDate);
			}
		}

		/// <summary>
		/// Specifies the units used to interpret the distance costs recorded in the distance network attribute. <para>Refer to <see cref="ArcGIS.Core.CIM.esriNetworkAttributeUnits"/> for more information.</para></summary>
		/// <returns>
		/// <see cref="ArcGIS.Core.CIM.esriNetworkAttributeUnits">ArcGIS.Core.CIM.esriNetworkAttributeUnits</see></returns>
		public esriNetworkAttributeUnits DistanceFieldUnits
		{
			get { return _distanceFieldUnitsEnumValue; }
			set
			{
				_distanceFieldUnitsEnumValue = value;
				RaisePropertyChanged(XmlElementNameDistanceFieldUnits);
			}
		}

		/// <summary>
		/// Specifies the penalty factor applied to excess transit time.
		/// </summary>
		/// <returns>
		///double
		/// </returns>
		public double ExcessTransitTimePenaltyFactor
		{
			get { return _excessTransitTimePenaltyFactor; }
			set
			{
				_excessTransitTimePenaltyFactor = value;
				RaisePropertyChanged(XmlElementNameExcessTransitTimePenaltyFactor);
			}
		}

		public double TimeWindowViolationPenaltyFactor
		{
			get { return _timeWindowViolationPenaltyFactor; }
			set
			{
				_timeWindowViolationPenaltyFactor = value;
				RaisePropertyChanged(XmlElementNameTimeWindowViolationPenaltyFactor);
			}
		}

		/// <summary>
		/// Specifies the distance penalty factor applied for route zones.</summary>
		/// <returns>
		///double
		/// </returns>
		public double RouteZonesDistancePenaltyFactor
		{
			get { return _routeZonesDistancePenaltyFactor; }
			set
			{
				_routeZonesDistancePenaltyFactor = value;
				RaisePropertyChanged(XmlElementNameRouteZonesDistancePenaltyFactor);
			}
		}

		/// <summary>
		/// Specifies the distance penalty factor applied for route seed points.</summary>
		/// <returns>
		///double
		/// </returns>
		public double RouteSeedPointsDistancePenaltyFactor
		{
			get { return _routeSeedPointsDistancePenaltyFactor; }
			set
			{
				_routeSeedPointsDistancePenaltyFactor = value;
				RaisePropertyChanged(XmlElementNameRouteSeedPointsDistancePenaltyFactor);
			}
		}

		/// <summary>
		/// Specifies whether the solver spatially clusters the orders.
		/// </summary>
		/// <returns>
		///bool
		/// </returns>
		public bool SpatiallyClusterOrders
		{
			get { return _spatiallyClusterOrders; }
			set
			{
				_spatiallyClusterOrders = value;
				RaisePropertyChanged(XmlElementNameSpatiallyClusterOrders);
			}
		}

		/// <summary>
		/// Accepts any int, including zero or a negative number, with no range check before it is
		/// stored and announced.
		/// </summary>
		public int CapacityCount
		{
			get { return _capacityCount; }
			set
			{
				_capacityCount = value;
				RaisePropertyChanged(XmlElementNameCapacityCount);
			}
		}

		/// <summary>
		/// Specifies the units used to record the time cost attribute used by the route. <para>Refer to <see cref="ArcGIS.Core.CIM.esriNetworkAttributeUnits"/> for more information.</para></summary>
		/// <returns>
		/// <see cref="ArcGIS.Core.CIM.esriNetworkAttributeUnits">ArcGIS.Core.CIM.esriNetworkAttributeUnits</see></returns>
		public esriNetworkAttributeUnits TimeFieldUnits
		{
			get { return _timeFieldUnitsEnumValue; }
			set
			{
				_timeFieldUnitsEnumValue = value;
				RaisePropertyChanged(XmlElementNameTimeFieldUnits);
			}
		}

		/// <summary>
		/// Specifies whether the input date time fields are in coordinated universal time (UTC).
		/// </summary>
		public new bool InputDateTimeFieldsAreUTC
		{
			// The new modifier hides an inherited member of the same name. A caller holding this
			// object through the base type reaches the base member and not this field, so the two
			// can differ.
			get { return _isInputDateTimeFieldsAreUTC; }
			set
			{
				_isInputDateTimeFieldsAreUTC = value;
				RaisePropertyChanged(XmlElementNameInputDateTimeFieldsAreUTC);
			}
		}

		/// <summary>
		/// This and InternalODCostMatrixType are private, so outside code cannot read or set them
		/// through properties; their fields change only through the XML, JSON and binary read paths
		/// or inside this class.
		/// </summary>
		private bool GenerateInternalRouteContext
		{
			get { return _isGenerateInternalRouteContextMode; }
			set
			{
				_isGenerateInternalRouteContextMode = value;
				RaisePropertyChanged(XmlElementNameGenerateInternalRouteContext);
			}
		}

		private esriNAODCostMatrixType InternalODCostMatrixType
		{
			get { return _internalODCostMatrixTypeEnumValue; }
			set
			{
				_internalODCostMatrixTypeEnumValue = value;
				RaisePropertyChanged(XmlElementNameInternalODCostMatrixType);
			}
		}
		#endregion
    /// <summary>
    /// Called for each element the XML reader meets. It returns true when the element was consumed
    /// here or by the base class, and false when the name matches none of the known names.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at every element, so a name it handles never
			// reaches the checks below even if this class also lists it.
			var retVal = base.ReadXmlElement(reader);

			if (retVal)
				return true;

			// Each branch reads the element content as the field's own type and stores it in the
			// field, skipping the setter, so loading raises no change notices.
			if (reader.Name == XmlElementNameOutputLines)
			{
				_outputLinesEnumValue = reader.ReadBasicElement<esriNAOutputLineType>();
				return true;
			}

			if (reader.Name == XmlElementNameDefaultDate)
			{
				// Normalized exactly as in the DefaultDate setter, so a time of day or a UTC or
				// Local kind in the stored XML never survives a load.
				_dateTimeDefaultDatePart = DateTime.SpecifyKind(reader.ReadBasicElement<DateTime>().Date, DateTimeKind.Unspecified);
				return true;
			}

			if (reader.Name == XmlElementNameDistanceFieldUnits)
			{
				_distanceFieldUnitsEnumValue = reader.ReadBasicElement<esriNetworkAttributeUnits>();
				return true;
			}


			if (reader.Name == XmlElementNameExcessTransitTimePenaltyFactor)
			{
				_excessTransitTimePenaltyFactor = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == XmlElementNameTimeWindowViolationPenaltyFactor)
			{
				_timeWindowViolationPenaltyFactor = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == XmlElementNameRouteZonesDistancePenaltyFactor)
			{
				_routeZonesDistancePenaltyFactor = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == XmlElementNameRouteSeedPointsDistancePenaltyFactor)
			{
				_routeSeedPointsDistancePenaltyFactor = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == XmlElementNameSpatiallyClusterOrders)
			{
				_spatiallyClusterOrders = reader.ReadBasicElement<bool>();
				return true;
			}


			// The count is read as an int with no check, so a zero or negative stored value is
			// kept as it is.
			if (reader.Name == XmlElementNameCapacityCount)
			{
				_capacityCount = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == XmlElementNameGenerateInternalRouteContext)
			{
				_isGenerateInternalRouteContextMode = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == XmlElementNameInternalODCostMatrixType)
			{
				_internalODCostMatrixTypeEnumValue = reader.ReadBasicElement<esriNAODCostMatrixType>();
				return true;
			}

			if (reader.Name == XmlElementNameTimeFieldUnits)
			{
				_timeFieldUnitsEnumValue = reader.ReadBasicElement<esriNetworkAttributeUnits>();
				return true;
			}

			if (reader.Name == XmlElementNameInputDateTimeFieldsAreUTC)
			{
				_isInputDateTimeFieldsAreUTC = reader.ReadBasicElement<bool>();
				return true;
			}


			// A name matched neither by the base class nor by any check here falls through to
			// false, and this class leaves the element untouched.
			return false;
		}

	/// <summary>
	/// Writes the base elements first, then each member of this class in a fixed order. Reading
	/// matches elements by name, so this order need not follow the read checks, but it fixes the
	/// layout of the XML produced.
	/// </summary>
	protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(XmlElementNameOutputLines, _outputLinesEnumValue);
			writer.WriteElement(XmlElementNameDefaultDate, _dateTimeDefaultDatePart);
			writer.WriteElement(XmlElementNameDistanceFieldUnits, _distanceFieldUnitsEnumValue);
			writer.WriteElement(XmlElementNameExcessTransitTimePenaltyFactor, _excessTransitTimePenaltyFactor);
			writer.WriteElement(XmlElementNameTimeWindowViolationPenaltyFactor, _timeWindowViolationPenaltyFactor);
			writer.WriteElement(XmlElementNameRouteZonesDistancePenaltyFactor, _routeZonesDistancePenaltyFactor);
			writer.WriteElement(XmlElementNameRouteSeedPointsDistancePenaltyFactor, _routeSeedPointsDistancePenaltyFactor);
			writer.WriteElement(XmlElementNameCapacityCount, _capacityCount);
			writer.WriteElement(XmlElementNameGenerateInternalRouteContext, _isGenerateInternalRouteContextMode);
			writer.WriteElement(XmlElementNameInternalODCostMatrixType, _internalODCostMatrixTypeEnumValue);
			writer.WriteElement(XmlElementNameTimeFieldUnits, _timeFieldUnitsEnumValue);
			writer.WriteElement(XmlElementNameInputDateTimeFieldsAreUTC, _isInputDateTimeFieldsAreUTC);
			// SpatiallyClusterOrders is written last although it is checked in the middle of the
			// read method; moving lines here changes only the output order.
			writer.WriteElement(XmlElementNameSpatiallyClusterOrders, _spatiallyClusterOrders);
		}

		/// <summary>
		/// Fills a JObject in the same pattern as the XML writer: base members first, then this
		/// class's members, each under its camelCase name.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Enum fields are stored as text from ToString, so the JSON holds member names;
			// renaming an enum member changes the JSON text that older data contains.
			jObject[JsonElementNameOutputLines] = _outputLinesEnumValue.ToString();
			jObject.AddValueProperty(JsonElementNameDefaultDate, _dateTimeDefaultDatePart);
			jObject[JsonElementNameDistanceFieldUnits] = _distanceFieldUnitsEnumValue.ToString();
			jObject.AddValueProperty(JsonElementNameExcessTransitTimePenaltyFactor, _excessTransitTimePenaltyFactor, null, settings);
			jObject.AddValueProperty(JsonElementNameTimeWindowViolationPenaltyFactor, _timeWindowViolationPenaltyFactor, null, settings);
			jObject.AddValueProperty(JsonElementNameRouteZonesDistancePenaltyFactor, _routeZonesDistancePenaltyFactor, null, settings);
			// This call and the capacity count below pass 50 and 1 as the third argument, where
			// every other AddValueProperty call here passes null.
			jObject.AddValueProperty(JsonElementNameRouteSeedPointsDistancePenaltyFactor, _routeSeedPointsDistancePenaltyFactor, 50, settings);
			jObject.AddValueProperty(JsonElementNameCapacityCount, _capacityCount, 1, settings);
			jObject.AddValueProperty(JsonElementNameGenerateInternalRouteContext, _isGenerateInternalRouteContextMode, null, settings);
			jObject[JsonElementNameInternalODCostMatrixType] = _internalODCostMatrixTypeEnumValue.ToString();
			jObject[JsonElementNameTimeFieldUnits] = _timeFieldUnitsEnumValue.ToString();
			jObject.AddValueProperty(JsonElementNameInputDateTimeFieldsAreUTC, _isInputDateTimeFieldsAreUTC, null, settings);
			jObject.AddValueProperty(JsonElementNameSpatiallyClusterOrders, _spatiallyClusterOrders, null, settings);
		}

		/// <summary>
		/// Reads base members first, then each member of this class. The TrySet helpers take the
		/// field by ref, so a value that is read lands directly in the field without passing
		/// through a setter or raising a notice.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetEnumMember(JsonElementNameOutputLines, ref _outputLinesEnumValue);

			// A local receives the date so the field changes only when the call returns true; when
			// it returns false the field keeps its current value.
			var outputDateTime = new DateTime();
			// Normalized the same way as the setter and the XML read, so every path stores a date
			// with no time and an Unspecified kind.
			if (jObject.TrySetDateMember(JsonElementNameDefaultDate, ref outputDateTime))
				_dateTimeDefaultDatePart = DateTime.SpecifyKind(outputDateTime.Date, DateTimeKind.Unspecified);

			jObject.TrySetEnumMember(JsonElementNameDistanceFieldUnits, ref _distanceFieldUnitsEnumValue);
			jObject.TrySetSimpleMember(JsonElementNameExcessTransitTimePenaltyFactor, ref _excessTransitTimePenaltyFactor);
			jObject.TrySetSimpleMember(JsonElementNameTimeWindowViolationPenaltyFactor, ref _timeWindowViolationPenaltyFactor);
			jObject.TrySetSimpleMember(JsonElementNameRouteZonesDistancePenaltyFactor, ref _routeZonesDistancePenaltyFactor);
			jObject.TrySetSimpleMember(JsonElementNameRouteSeedPointsDistancePenaltyFactor, ref _routeSeedPointsDistancePenaltyFactor);
			jObject.TrySetSimpleMember(JsonElementNameCapacityCount, ref _capacityCount);
			jObject.TrySetSimpleMember(JsonElementNameGenerateInternalRouteContext, ref _isGenerateInternalRouteContextMode);
			jObject.TrySetEnumMember(JsonElementNameInternalODCostMatrixType, ref _internalODCostMatrixTypeEnumValue);
			jObject.TrySetEnumMember(JsonElementNameTimeFieldUnits, ref _timeFieldUnitsEnumValue);
			jObject.TrySetSimpleMember(JsonElementNameInputDateTimeFieldsAreUTC, ref _isInputDateTimeFieldsAreUTC);
			jObject.TrySetSimpleMember(JsonElementNameSpatiallyClusterOrders, ref _spatiallyClusterOrders);
		}

		/// <summary>
		/// From a json string deserialize a  <see cref="ArcGIS.Core.CIM.NAVRPSolver"/>
		/// </summary>
		/// <param name="json"></param>
		/// <param name="settings">Optional deserialization settings</param>
		/// <returns>
		/// <see cref="ArcGIS.Core.CIM.NAVRPSolver"/>
		/// </returns>
		public static NAVRPSolver FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Delegates parsing to JsonUtils; settings may be left at null when the caller has
			// none to give.
			return JsonUtils.FromJson<NAVRPSolver>(json, settings);
		}

		/// <summary>
		/// Serialize <see cref="ArcGIS.Core.CIM.NAVRPSolver"/> to a json string
		/// </summary>
		/// <param name="settings">Optional serialization settings</param>
		/// <returns>
		///string
		/// </returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Delegates to JsonUtils with this object; settings may be left at null.
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Return the CIM type as a .NET <see cref="System.Guid">System.Guid type</see>
		/// </summary>
		internal new static Guid CLSID { get; } = new Guid(1387668088, 29535, 19873, 138, 78, 46, 111, 78, 59, 205, 96);

		internal override void Deserialize(BinaryReader reader)
		{
			// Binary reading goes through BinaryUtil with this object as the target, in the same
			// way the writer below goes through BinaryUtil.
			BinaryUtil.DeserializeExternalCIMObjectImpl(this, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The helper is given this type's CLSID along with the object and the writer.
			BinaryUtil.SerializeExternalCIMObjectImpl(this, writer, CLSID);
		}
	}
}
