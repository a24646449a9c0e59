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
    /// Contains methods to solve a last-mile delivery analysis by using a network dataset.
    /// </summary>
    public sealed partial class NALastMileDeliverySolver : NADirectionsCapableSolverDefinition
    {
        /// <summary>
        /// XML element names double as the property names passed to RaisePropertyChanged, so
        /// renaming one changes both the stored element and the change notification.
        /// </summary>
        private const string XmlElementNameTimeUnits = "TimeUnits";
        private const string XmlElementNameDistanceUnits = "DistanceUnits";
        private const string XmlElementNameEarliestRouteStartDate = "EarliestRouteStartDate";
        private const string XmlElementNameEarliestRouteStartTime = "EarliestRouteStartTime";
        private const string XmlElementNameMaxRouteTotalTime = "MaxRouteTotalTime";
        private const string XmlElementNameSequenceGap = "SequenceGap";

        /// <summary>
        /// JSON member names are camel-case copies of the XML names. Changing one breaks reading of
        /// JSON already written with the old name.
        /// </summary>
        private const string JsonElementNameTimeUnits = "timeUnits";
        private const string JsonElementNameDistanceUnits = "distanceUnits";
        private const string JsonElementNameEarliestRouteStartDate = "earliestRouteStartDate";
        private const string JsonElementNameEarliestRouteStartTime = "earliestRouteStartTime";
        private const string JsonElementNameMaxRouteTotalTime = "maxRouteTotalTime";
        private const string JsonElementNameSequenceGap = "sequenceGap";

        private esriNetworkAttributeUnits _timeUnitsEnumValue;
        private esriNetworkAttributeUnits _distanceUnitsEnumValue;
        /// <summary>
        /// The date and the time of day are stored as separate DateTime values. This field holds
        /// only the date at midnight.
        /// </summary>
        private DateTime? _nullableEarliestRouteStartDatePart;
        /// <summary>
        /// Only the time of day is meaningful here. The date part is always the OLE Automation
        /// epoch, so 08:30 is stored as 1899-12-30 08:30.
        /// </summary>
        private DateTime? _nullableEarliestRouteStartTimePart;
        /// <summary>
        /// Year 100, January 1. Stored dates at or before this are treated as "no value" and are
        /// never written. The OLE epoch (1899) is later, so stored times always pass this check.
        /// </summary>
        private readonly DateTime SentinelDateTimeValueForNull = DateTime.MinValue.AddYears(99);
        /// <summary>
        /// Fixed date that every stored time of day is anchored to. Equal times then compare and
        /// serialize identically, whatever date they were read with.
        /// </summary>
        private readonly DateTime OleAutomationEpochDateTime = DateTime.FromOADate(0);  // 1899-12-30
        private double? _nullableMaxRouteTotalTime;
        private bool _isInputDateTimeFieldsAreUTC;
        /// <summary>
        /// Starts at 1. The setter raises values below 1 to 1. The XML and JSON readers assign the
        /// read value as it is.
        /// </summary>
        private int _sequenceGap = 1;  // Default value, Min value 1
        private esriNAOutputLineType _outputLinesEnumValue;
        /// <summary>
        /// Seed for the JSON read of MaxRouteTotalTime. Because it is negative, a missing or
        /// unreadable member fails the "&gt;= 0" test and the property stays null.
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
        /// Specifies the earliest date that can be assigned to routes on which stops are scheduled to be delivered. This is necessary to properly interpret any time-of-day restrictions scheduled on deliveries.
        /// </summary>
        public DateOnly? EarliestRouteStartDate
        {
            // Drops the stored midnight time and returns only the calendar date.
            get => _nullableEarliestRouteStartDatePart.HasValue ? DateOnly.FromDateTime(_nullableEarliestRouteStartDatePart.Value) : null;
            set
            {
                // Null, and any date on or before 0100-01-01, both clear the value. This keeps the
                // property from holding a date that the writers would skip.
                _nullableEarliestRouteStartDatePart = value is { } v && v > DateOnly.FromDateTime(SentinelDateTimeValueForNull)
                    ? v.ToDateTime(TimeOnly.MinValue)
                    : null;
                RaisePropertyChanged(XmlElementNameEarliestRouteStartDate);
            }
        }

        /// <summary>
        /// Specifies the earliest time from which routes can start. This is necessary to properly interpret any time-of-day restrictions scheduled on deliveries.
        /// </summary>
        public TimeOnly? EarliestRouteStartTime
        {
            // Returns only the time of day. The anchoring epoch date is discarded.
            get => _nullableEarliestRouteStartTimePart.HasValue ? TimeOnly.FromDateTime(_nullableEarliestRouteStartTimePart.Value) : null;
            set
            {
                // Anchors the time to the OLE epoch. For example, 14:15 becomes 1899-12-30 14:15,
                // the same form the readers produce.
                _nullableEarliestRouteStartTimePart = value is { } v
                    ? OleAutomationEpochDateTime + v.ToTimeSpan()
                    : null;
                RaisePropertyChanged(XmlElementNameEarliestRouteStartTime);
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
                // Negative values are stored as null, not rejected. Setting -5 clears the limit,
                // and the writers then omit the element.
                _nullableMaxRouteTotalTime = value is not null and >= 0 ? value : null;
                RaisePropertyChanged(XmlElementNameMaxRouteTotalTime);
            }
        }

        /// <summary>
        /// Specifies if the output route will calculate pickup and delivery dates and times in Coordinated Universal Time (UTC).
        /// </summary>
        public bool InputDateTimeFieldsAreUTC
        {
            get { return _isInputDateTimeFieldsAreUTC; }
            set
            {
                _isInputDateTimeFieldsAreUTC = value;
                RaisePropertyChanged(XmlElementNameInputDateTimeFieldsAreUTC);
            }
        }

        /// <summary>
        /// Specifies the step increment between values for the Sequence field on output Stops. Values of 1 or greater are supported. A value of 10, for example, would result in the Sequence values being 10, 20, etc; internally this is represented by 0, 10, 20, etc.
        /// </summary>
        public int SequenceGap
        {
            get { return _sequenceGap; }
            set
            {
                // Setting the current value does nothing and raises no notification. A value below
                // 1 that clamps to the current value still raises a notification.
                if (value != _sequenceGap)
                {
                    // Values of 0 or below become 1. For example, -3 stores 1 and 10 stores 10.
                    _sequenceGap = value > 1 ? value : 1;
                    RaisePropertyChanged(XmlElementNameSequenceGap);
                }
            }
        }

        /// <summary>
        /// Specifies the output lines type.
        /// </summary>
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
        /// Read a Xml subelement.
        /// </summary>
        /// <param name="reader">The Xml reader.</param>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class gets the element first. Only names it does not handle are tested
            // here, so a name the base also uses never reaches these branches.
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

            if (reader.Name == XmlElementNameEarliestRouteStartDate)
            {
                var v = reader.ReadBasicElement<DateTime>();
                // The kind is forced to Unspecified so the stored date is not converted between
                // local time and UTC when written back.
                _nullableEarliestRouteStartDatePart = DateTime.SpecifyKind(v, DateTimeKind.Unspecified);
                return true;
            }

            if (reader.Name == XmlElementNameEarliestRouteStartTime)
            {
                var v = reader.ReadBasicElement<DateTime>();
                // Keeps only the time of day from the XML value and re-anchors it to the epoch. A
                // stored 2024-style date with 09:00 becomes 1899-12-30 09:00.
                var vToo = OleAutomationEpochDateTime + v.TimeOfDay;
                _nullableEarliestRouteStartTimePart = DateTime.SpecifyKind(vToo, DateTimeKind.Unspecified);
                return true;
            }

            if (reader.Name == XmlElementNameMaxRouteTotalTime)
            {
                // The value read is assigned without the ">= 0" check the setter applies. A
                // negative value is kept in memory but is skipped on the next write.
                _nullableMaxRouteTotalTime = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == XmlElementNameInputDateTimeFieldsAreUTC)
            {
                _isInputDateTimeFieldsAreUTC = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == XmlElementNameSequenceGap)
            {
                // Assigned directly, without the lower bound of 1 the setter enforces.
                _sequenceGap = reader.ReadBasicElement<int>();
                return true;
            }

            if (reader.Name == XmlElementNameOutputLines)
            {
                _outputLinesEnumValue = reader.ReadBasicElement<esriNAOutputLineType>();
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
            // Base elements are written first, and this class's elements follow in a fixed order.
            base.WriteXmlElements(writer);

            writer.WriteElement(XmlElementNameTimeUnits, _timeUnitsEnumValue);
            writer.WriteElement(XmlElementNameDistanceUnits, _distanceUnitsEnumValue);
            // An empty date or a date at or before the sentinel writes no element. Reading that
            // XML back then leaves the field at its prior value.
            if (_nullableEarliestRouteStartDatePart.HasValue && _nullableEarliestRouteStartDatePart.Value > SentinelDateTimeValueForNull)
            {
                writer.WriteElement(XmlElementNameEarliestRouteStartDate, DateTime.SpecifyKind(_nullableEarliestRouteStartDatePart.Value, DateTimeKind.Unspecified));
            }
            if (_nullableEarliestRouteStartTimePart.HasValue && _nullableEarliestRouteStartTimePart.Value > SentinelDateTimeValueForNull)
            {
                // Re-anchoring before writing means the written date part is always 1899-12-30,
                // whatever date the field carries.
                var v = OleAutomationEpochDateTime + _nullableEarliestRouteStartTimePart.Value.TimeOfDay;
                writer.WriteElement(XmlElementNameEarliestRouteStartTime, DateTime.SpecifyKind(v, DateTimeKind.Unspecified));
            }
            // The maximum route time is written only when it holds a non-negative value. Otherwise
            // the element is left out.
            if (_nullableMaxRouteTotalTime.HasValue && _nullableMaxRouteTotalTime.Value >= 0)
            {
                writer.WriteElement(XmlElementNameMaxRouteTotalTime, _nullableMaxRouteTotalTime.Value);
            }
            // These three are always written, even at default values.
            writer.WriteElement(XmlElementNameInputDateTimeFieldsAreUTC, _isInputDateTimeFieldsAreUTC);
            writer.WriteElement(XmlElementNameSequenceGap, _sequenceGap);
            writer.WriteElement(XmlElementNameOutputLines, _outputLinesEnumValue);
        }

        /// <summary>
        /// Serializes to JSON.
        /// </summary>
        /// <param name="jObject">The JSON object being constructed.</param>
        /// <param name="settings">The JSON serialization settings.</param>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // Enums are written by name, not by number. Renaming an enum member changes the JSON
            // output and breaks reading of older JSON.
            jObject[JsonElementNameTimeUnits] = _timeUnitsEnumValue.ToString();
            jObject[JsonElementNameDistanceUnits] = _distanceUnitsEnumValue.ToString();
            // Written with the same conditions as XML, so absent values produce no JSON member.
            if (_nullableEarliestRouteStartDatePart.HasValue && _nullableEarliestRouteStartDatePart.Value > SentinelDateTimeValueForNull)
            {
                jObject.AddValueProperty(JsonElementNameEarliestRouteStartDate, DateTime.SpecifyKind(_nullableEarliestRouteStartDatePart.Value, DateTimeKind.Unspecified));
            }
            if (_nullableEarliestRouteStartTimePart.HasValue && _nullableEarliestRouteStartTimePart.Value > SentinelDateTimeValueForNull)
            {
                var v = OleAutomationEpochDateTime + _nullableEarliestRouteStartTimePart.Value.TimeOfDay;
                jObject.AddValueProperty(JsonElementNameEarliestRouteStartTime, DateTime.SpecifyKind(v, DateTimeKind.Unspecified));
            }
            if (_nullableMaxRouteTotalTime.HasValue && _nullableMaxRouteTotalTime.Value >= 0)
            {
                // Only non-negative values are written. A null or negative limit leaves the member
                // out.
                jObject.AddValueProperty(JsonElementNameMaxRouteTotalTime, _nullableMaxRouteTotalTime.Value, default, settings);
            }
            jObject.AddValueProperty(JsonElementNameInputDateTimeFieldsAreUTC, _isInputDateTimeFieldsAreUTC, default, settings);
            jObject.AddValueProperty(JsonElementNameSequenceGap, _sequenceGap, default, settings);
            jObject[JsonElementNameOutputLines] = _outputLinesEnumValue.ToString();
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
            // Fields are cleared before reading, so a member missing from the JSON yields null
            // rather than keeping a value from an earlier read.
            _nullableEarliestRouteStartDatePart = null;
            // Seeded with the sentinel so that a missing member fails the "> sentinel" test and
            // the date stays null.
            var setDate = SentinelDateTimeValueForNull;
            if (JsonUtils.TrySetDateMember(jObject, JsonElementNameEarliestRouteStartDate, ref setDate) && setDate > SentinelDateTimeValueForNull)
            {
                _nullableEarliestRouteStartDatePart = DateTime.SpecifyKind(setDate, DateTimeKind.Unspecified);
            }
            _nullableEarliestRouteStartTimePart = null;
            var setTime = SentinelDateTimeValueForNull;
            if (JsonUtils.TrySetDateMember(jObject, JsonElementNameEarliestRouteStartTime, ref setTime) && setTime > SentinelDateTimeValueForNull)
            {
                // Only the time of day from the JSON value is kept, re-anchored to the epoch the
                // same way as the XML reader.
                var v = OleAutomationEpochDateTime + setTime.TimeOfDay;
                _nullableEarliestRouteStartTimePart = DateTime.SpecifyKind(v, DateTimeKind.Unspecified);
            }
            _nullableMaxRouteTotalTime = null;
            double dblValue = SentinelDoubleValueForNull;
            // A value is accepted only when it is present and non-negative. For example, 90 is
            // kept and -1 leaves the field null.
            if (JsonUtils.TrySetSimpleMember(jObject, JsonElementNameMaxRouteTotalTime, ref dblValue) && dblValue >= 0)
            {
                _nullableMaxRouteTotalTime = dblValue;
            }
            // The remaining members keep their current values when absent, unlike the nullable
            // members above, which are reset first.
            JsonUtils.TrySetSimpleMember(jObject, JsonElementNameInputDateTimeFieldsAreUTC, ref _isInputDateTimeFieldsAreUTC);
            // The value read is stored as it is, with no lower bound of 1.
            JsonUtils.TrySetSimpleMember(jObject, JsonElementNameSequenceGap, ref _sequenceGap);
            JsonUtils.TrySetEnumMember(jObject, JsonElementNameOutputLines, ref _outputLinesEnumValue);
        }

        /// <summary>
        /// Deserializes from JSON using supplied settings.
        /// </summary>
        /// <param name="json">The JSON string.</param>
        /// <param name="settings">The JSON deserialization settings.</param>
        /// <returns><see cref="NALastMileDeliverySolver"/></returns>
        public static NALastMileDeliverySolver FromJson(string json, JsonDeserializationSettings settings = default)
        {
            return JsonUtils.FromJson<NALastMileDeliverySolver>(json, settings);
        }

        /// <summary>
        /// Serializes to JSON string using supplied settings.
        /// </summary>
        /// <param name="settings">The JSON serialization settings.</param>
        /// <returns><see cref="NALastMileDeliverySolver"/> JSON string.</returns>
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
        /// This allows developers to create their own <see cref="NALastMileDeliverySolver"/>, call Deserialize and set on objects.
        /// </remarks>
        /// <param name="reader">The binary reader to deserialize from.</param>
        internal override void Deserialize(BinaryReader reader) => BinaryUtil.DeserializeExternalCIMObjectImpl(this, reader);

        /// <summary>
        /// Serializes to given CIM binary reader (optionally with CLSID).
        /// <para>Developer can overide to customize the serialize behavior.</para>
        /// </summary>
        /// <remarks>
        /// This allows developers to create their own <see cref="NALastMileDeliverySolver"/>, set properties and then Serailize and post via GeodatabaseTools.ExecuteGPTool.
        /// </remarks>
        /// <param name="writer">The binary writer to serialize to.</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true) => BinaryUtil.SerializeExternalCIMObjectImpl(this, writer, CLSID);
        #endregion //Binary Members

        /// <summary>
        /// Identifies this type in the binary form. Changing it breaks reading of binary data
        /// already written.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(351753497u, 41842, 17961, 145, 90, 190, 209, 215, 175, 87, 65);
    }
}
