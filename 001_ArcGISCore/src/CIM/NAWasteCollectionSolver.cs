using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Contains methods to solve a waste collection analysis by using a network dataset.
    /// </summary>
    public sealed class NAWasteCollectionSolver : NADirectionsCapableSolverDefinition
    {
        private const string XmlElementNameTimeUnits = "TimeUnits";
        private const string XmlElementNameDistanceUnits = "DistanceUnits";
        private const string XmlElementNameRouteStartTime = "RouteStartTime";
        private const string XmlElementNameMaxRouteTotalTime = "MaxRouteTotalTime";
        private const string XmlElementNameStopCollectionMode = "StopCollectionMode";

        private const string JsonElementNameTimeUnits = "timeUnits";
        private const string JsonElementNameDistanceUnits = "distanceUnits";
        private const string JsonElementNameRouteStartTime = "routeStartTime";
        private const string JsonElementNameMaxRouteTotalTime = "maxRouteTotalTime";
        private const string JsonElementNameStopCollectionMode = "stopCollectionMode";

        private esriNetworkAttributeUnits _timeUnitsEnumValue;
        private esriNetworkAttributeUnits _distanceUnitsEnumValue;
        /// <summary>
        /// This field holds only a time of day. The date part is always the OLE Automation epoch,
        /// so 06:00 is stored as 1899-12-30 06:00.
        /// </summary>
        private DateTime? _nullableRouteStartTimePart;
        /// <summary>
        /// Year 100, January 1. Stored values at or before this are treated as "no value".
        /// Epoch-anchored times are always later, so they pass this check.
        /// </summary>
        private readonly DateTime SentinelDateTimeValueForNull = DateTime.MinValue.AddYears(99);
        /// <summary>
        /// Fixed date that every stored route start time is anchored to. Equal times then compare
        /// and serialize identically.
        /// </summary>
        private readonly DateTime OleAutomationEpochDateTime = DateTime.FromOADate(0);  // 1899-12-30
        private double? _nullableMaxRouteTotalTime;
        /// <summary>
        /// Null means "no mode set". The setter and the JSON reader keep only values that are
        /// defined members of the enum.
        /// </summary>
        private esriNACollectionMode? _nullableStopCollectionModeEnumValue;
        /// <summary>
        /// Negative seed for the JSON read, so a missing member fails the "&gt;= 0" test and the
        /// limit stays null.
        /// </summary>
        private const double SentinelDoubleValueForNull = double.MinValue;

        /// <summary>
        /// Specifies the time units of cost attributes used by the solver. Cost attributes have units associated with them so that the solver assumes cost values are expressed in these units. This property does not change how the cost values numerically passed to the solver are interpreted—that remains the responsibility of the caller. Additionally, if the time unit is different from the network’s default time unit, this may impact the graphical display of output routes.
        /// </summary>
        public esriNetworkAttributeUnits TimeUnits
        {
            get { return _timeUnitsEnumValue; }
            set
            {
                _timeUnitsEnumValue = value;
                RaisePropertyChanged(XmlElementNameTimeUnits);
            }
        }

        /// <summary>
        /// Specifies the distance units of any distance-based cost attributes and restrictions used by the solver. Attributes have units associated with them so that the solver assumes values are expressed in these units. This property does not change how the values numerically passed to the solver are interpreted-that remains the caller's responsibility.
        /// </summary>
        public esriNetworkAttributeUnits DistanceUnits
        {
            get { return _distanceUnitsEnumValue; }
            set
            {
                _distanceUnitsEnumValue = value;
                RaisePropertyChanged(XmlElementNameDistanceUnits);
            }
        }

        /// <summary>
        /// Specifies the earliest time from which routes can start.
        /// </summary>
        public TimeOnly? RouteStartTime
        {
            // Returns only the time of day. The anchoring epoch date is dropped.
            get => _nullableRouteStartTimePart.HasValue ? TimeOnly.FromDateTime(_nullableRouteStartTimePart.Value) : null;
            set
            {
                // Anchors the time to the OLE epoch. For example, 05:45 becomes 1899-12-30 05:45,
                // the same form the readers produce.
                _nullableRouteStartTimePart = value is { } v
                    ? OleAutomationEpochDateTime + v.ToTimeSpan()
                    : null;
                RaisePropertyChanged(XmlElementNameRouteStartTime);
            }
        }

        /// <summary>
        /// Specifies the maximum total travel cost, including stop service times, which a route can have. For example, if you specify 90 with TimeUnits set to esriNetworkAttributeUnits.esriNAUMinutes, no route found by the solver can have a total travel time of more than 90 minutes. Generally, you should specify a value for this property in most uses of the solver.
        /// </summary>
        public double? MaxRouteTotalTime
        {
            get { return _nullableMaxRouteTotalTime; }
            set
            {
                // A negative value clears the limit to null instead of throwing.
                _nullableMaxRouteTotalTime = value is not null and >= 0 ? value : null;
                RaisePropertyChanged(XmlElementNameMaxRouteTotalTime);
            }
        }

        /// <summary>
        /// Specifies the stop collection mode.
        /// </summary>
        public esriNACollectionMode? StopCollectionMode
        {
            get { return _nullableStopCollectionModeEnumValue; }
            set
            {
                // An undefined numeric value, such as a cast integer outside the enum, is stored
                // as null.
                _nullableStopCollectionModeEnumValue = value is not null && Enum.IsDefined(value.Value) ? value : null;
                RaisePropertyChanged(XmlElementNameStopCollectionMode);
            }
        }

        /// <summary>
        /// Read a Xml subelement.
        /// </summary>
        /// <param name="reader">The Xml reader.</param>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class gets each element first. Only unhandled names are tested here.
            if (base.ReadXmlElement(reader))
                return true;

            if (reader.Name == XmlElementNameTimeUnits)
            {
                _timeUnitsEnumValue = reader.ReadBasicElement<esriNetworkAttributeUnits>();
                return true;
            }

            if (reader.Name == XmlElementNameDistanceUnits)
            {
                _distanceUnitsEnumValue = reader.ReadBasicElement<esriNetworkAttributeUnits>();
                return true;
            }

            if (reader.Name == XmlElementNameRouteStartTime)
            {
                var v = reader.ReadBasicElement<DateTime>();
                // Keeps only the time of day from the XML value, re-anchored to the epoch. The
                // kind is set to Unspecified to avoid any time-zone conversion.
                var vToo = OleAutomationEpochDateTime + v.TimeOfDay;
                _nullableRouteStartTimePart = DateTime.SpecifyKind(vToo, DateTimeKind.Unspecified);
                return true;
            }

            if (reader.Name == XmlElementNameMaxRouteTotalTime)
            {
                // The value read is assigned without the non-negative check the setter applies.
                // Negative values are skipped on the next write.
                _nullableMaxRouteTotalTime = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == XmlElementNameStopCollectionMode)
            {
                // Assigned without the defined-value check used by the setter and the JSON reader.
                _nullableStopCollectionModeEnumValue = reader.ReadBasicElement<esriNACollectionMode>();
                return true;
            }

            // Returning false tells the caller this element was not consumed here.
            return false;
        }

        /// <summary>
        /// Write Xml subelements.
        /// </summary>
        /// <param name="writer">The Xml writer.</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            writer.WriteElement(XmlElementNameTimeUnits, _timeUnitsEnumValue);
            writer.WriteElement(XmlElementNameDistanceUnits, _distanceUnitsEnumValue);
            // An absent start time writes no element. Reading that XML back leaves the field
            // unchanged.
            if (_nullableRouteStartTimePart.HasValue && _nullableRouteStartTimePart.Value > SentinelDateTimeValueForNull)
            {
                var v = OleAutomationEpochDateTime + _nullableRouteStartTimePart.Value.TimeOfDay;
                writer.WriteElement(XmlElementNameRouteStartTime, DateTime.SpecifyKind(v, DateTimeKind.Unspecified));
            }
            if (_nullableMaxRouteTotalTime.HasValue && _nullableMaxRouteTotalTime.Value >= 0)
            {
                writer.WriteElement(XmlElementNameMaxRouteTotalTime, _nullableMaxRouteTotalTime.Value);
            }
            // A null or undefined mode writes no element, so the XML never holds an unknown mode
            // number.
            if (_nullableStopCollectionModeEnumValue is not null && Enum.IsDefined(_nullableStopCollectionModeEnumValue.Value))
            {
                writer.WriteElement(XmlElementNameStopCollectionMode, _nullableStopCollectionModeEnumValue.Value);
            }
        }

        /// <summary>
        /// Serializes to JSON.
        /// </summary>
        /// <param name="jObject">The JSON object being constructed.</param>
        /// <param name="settings">The JSON serialization settings.</param>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // Enums are written by name. Renaming an enum member changes the JSON output and
            // breaks reading of older JSON.
            jObject[JsonElementNameTimeUnits] = _timeUnitsEnumValue.ToString();
            jObject[JsonElementNameDistanceUnits] = _distanceUnitsEnumValue.ToString();
            if (_nullableRouteStartTimePart.HasValue && _nullableRouteStartTimePart.Value > SentinelDateTimeValueForNull)
            {
                var v = OleAutomationEpochDateTime + _nullableRouteStartTimePart.Value.TimeOfDay;
                jObject.AddValueProperty(JsonElementNameRouteStartTime, DateTime.SpecifyKind(v, DateTimeKind.Unspecified));
            }
            if (_nullableMaxRouteTotalTime.HasValue && _nullableMaxRouteTotalTime.Value >= 0)
            {
                jObject.AddValueProperty(JsonElementNameMaxRouteTotalTime, _nullableMaxRouteTotalTime.Value, default, settings);
            }
            // Uses the same condition as the XML writer, so null and undefined modes both leave
            // the member out.
            if (_nullableStopCollectionModeEnumValue.HasValue && Enum.IsDefined(_nullableStopCollectionModeEnumValue.Value))
            {
                jObject[JsonElementNameStopCollectionMode] = _nullableStopCollectionModeEnumValue.Value.ToString();
            }
        }

        /// <summary>
        /// Deserializes from JSON.
        /// </summary>
        /// <param name="jObject">The JSON object being read.</param>
        /// <param name="settings">The JSON deserialization settings.</param>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            JsonUtils.TrySetEnumMember(jObject, JsonElementNameTimeUnits, ref _timeUnitsEnumValue);
            JsonUtils.TrySetEnumMember(jObject, JsonElementNameDistanceUnits, ref _distanceUnitsEnumValue);
            // The nullable fields are cleared before reading, so absent members yield null rather
            // than earlier values.
            _nullableRouteStartTimePart = null;
            // Seeded with the sentinel so that a missing member fails the "> sentinel" test and
            // the field stays null.
            var setTime = SentinelDateTimeValueForNull;
            if (JsonUtils.TrySetDateMember(jObject, JsonElementNameRouteStartTime, ref setTime) && setTime > SentinelDateTimeValueForNull)
            {
                var v = OleAutomationEpochDateTime + setTime.TimeOfDay;
                _nullableRouteStartTimePart = DateTime.SpecifyKind(v, DateTimeKind.Unspecified);
            }
            _nullableMaxRouteTotalTime = null;
            double dblValue = SentinelDoubleValueForNull;
            // Only a present, non-negative value is kept. For example, 480 is kept and -2 leaves
            // the field null.
            if (JsonUtils.TrySetSimpleMember(jObject, JsonElementNameMaxRouteTotalTime, ref dblValue) && dblValue >= 0)
            {
                _nullableMaxRouteTotalTime = dblValue;
            }
            _nullableStopCollectionModeEnumValue = null;
            // Seeded with the enum default. The result is used only when the member is found and
            // names a defined value.
            esriNACollectionMode enumValue = default;
            if (JsonUtils.TrySetEnumMember(jObject, JsonElementNameStopCollectionMode, ref enumValue) && Enum.IsDefined(enumValue))
            {
                _nullableStopCollectionModeEnumValue = enumValue;
            }
        }

        /// <summary>
        /// Deserializes from JSON using supplied settings.
        /// </summary>
        /// <param name="json">The JSON string.</param>
        /// <param name="settings">The JSON deserialization settings.</param>
        /// <returns><see cref="NAWasteCollectionSolver"/></returns>
        public static NAWasteCollectionSolver FromJson(string json, JsonDeserializationSettings settings = default)
        {
            return JsonUtils.FromJson<NAWasteCollectionSolver>(json, settings);
        }

        /// <summary>
        /// Serializes to JSON string using supplied settings.
        /// </summary>
        /// <param name="settings">The JSON serialization settings.</param>
        /// <returns><see cref="NAWasteCollectionSolver"/> JSON string.</returns>
        public override string ToJson(JsonSerializationSettings settings = default)
        {
            return JsonUtils.ToJson(this, settings);
        }

        #region Binary Members
        /// <summary>
        /// Deserializes from given CIM binary reader.
        /// <para>Developer can overide to customize the deserialize behavior.</para>
        /// </summary>
        /// <remarks>
        /// This allows developers to create their own <see cref="NAWasteCollectionSolver"/>, call Deserialize and set on objects.
        /// </remarks>
        /// <param name="reader">The binary reader to deserialize from.</param>
        internal override void Deserialize(BinaryReader reader) => BinaryUtil.DeserializeExternalCIMObjectImpl(this, reader);

        /// <summary>
        /// Serializes to given CIM binary reader (optionally with CLSID).
        /// <para>Developer can overide to customize the serialize behavior.</para>
        /// </summary>
        /// <remarks>
        /// This allows developers to create their own <see cref="NAWasteCollectionSolver"/>, set properties and then Serailize and post via GeodatabaseTools.ExecuteGPTool.
        /// </remarks>
        /// <param name="writer">The binary writer to serialize to.</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true) => BinaryUtil.SerializeExternalCIMObjectImpl(this, writer, CLSID);
        #endregion //Binary Members

        /// <summary>
        /// Identifies this type in the binary form. Changing it breaks reading of binary data
        /// already written.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(3096880066u, 49367, 16957, 157, 5, 217, 130, 64, 152, 78, 190);
    }
}
