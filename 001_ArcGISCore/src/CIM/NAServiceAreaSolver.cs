using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using XmlIgnoreAttribute = System.Xml.Serialization.XmlIgnoreAttribute;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// NAServiceAreaSolver represents the parameters of the Service Area network analysis layer. The Service Area layer creates polygon service areas surrounding the input facilities. The service areas represent the area that can be reached by traveling along the network from each facility for each travel direction until a specified impedance cutoff is surpassed.
	/// </summary>
	public sealed class NAServiceAreaSolver : NASolverDefinition
	{
		/// <summary>
		/// Default Breaks
		/// </summary>
		private const string XmlElementNameDefaultBreaks = "DefaultBreaks";
		/// <summary>
		/// Exclude Sources From Polygons
		/// </summary>
		private const string XmlElementNameExcludeSourcesFromPolygons = "ExcludeSourcesFromPolygons";
		/// <summary>
		/// Include Source Information On Lines
		/// </summary>
		private const string XmlElementNameIncludeSourceInformationOnLines = "IncludeSourceInformationOnLines";
		/// <summary>
		/// Merge Similar Polygon Ranges
		/// </summary>
		private const string XmlElementNameMergeSimilarPolygonRanges = "MergeSimilarPolygonRanges";
		/// <summary>
		/// Output Polygons
		/// </summary>
		private const string XmlElementNameOutputPolygons = "OutputPolygons";
		/// <summary>
		/// Overlap Lines
		/// </summary>
		private const string XmlElementNameOverlapLines = "OverlapLines";
		/// <summary>
		/// Overlap Polygons
		/// </summary>
		private const string XmlElementNameOverlapPolygons = "OverlapPolygons";
		/// <summary>
		/// Split Lines At Breaks
		/// </summary>
		private const string XmlElementNameSplitLinesAtBreaks = "SplitLinesAtBreaks";
		/// <summary>
		/// Split Polygons At Breaks
		/// </summary>
		private const string XmlElementNameSplitPolygonsAtBreaks = "SplitPolygonsAtBreaks";
		/// <summary>
		/// Trim Outer Polygon
		/// </summary>
		private const string XmlElementNameTrimOuterPolygon = "TrimOuterPolygon";
		/// <summary>
		/// Trim Polygon Distance
		/// </summary>
		private const string XmlElementNameTrimPolygonDistance = "TrimPolygonDistance";
		/// <summary>
		/// Trim Polygon Distance Units
		/// </summary>
		private const string XmlElementNameTrimPolygonDistanceUnits = "TrimPolygonDistanceUnits";
		/// <summary>
		/// Default Breaks
		/// </summary>
		private const string JsonElementNameDefaultBreaks = "defaultBreaks";
		/// <summary>
		/// Exclude Sources From Polygons
		/// </summary>
		private const string JsonElementNameExcludeSourcesFromPolygons = "excludeSourcesFromPolygons";
		/// <summary>
		/// Include Source Information On Lines
		/// </summary>
		private const string JsonElementNameIncludeSourceInformationOnLines = "includeSourceInformationOnLines";
		/// <summary>
		/// Merge Similar Polygon Ranges
		/// </summary>
		private const string JsonElementNameMergeSimilarPolygonRanges = "mergeSimilarPolygonRanges";
		/// <summary>
		/// Output Polygons
		/// </summary>
		private const string JsonElementNameOutputPolygons = "outputPolygons";
		/// <summary>
		/// Overlap Lines
		/// </summary>
		private const string JsonElementNameOverlapLines = "overlapLines";
		/// <summary>
		/// Overlap Polygons
		/// </summary>
		private const string JsonElementNameOverlapPolygons = "overlapPolygons";
		/// <summary>
		/// Split Lines At Breaks
		/// </summary>
		private const string JsonElementNameSplitLinesAtBreaks = "splitLinesAtBreaks";
		/// <summary>
		/// Split Polygons At Breaks
		/// </summary>
		private const string JsonElementNameSplitPolygonsAtBreaks = "splitPolygonsAtBreaks";
		/// <summary>
		/// Trim Outer Polygon
		/// </summary>
		private const string JsonElementNameTrimOuterPolygon = "trimOuterPolygon";
		/// <summary>
		/// Trim Polygon Distance
		/// </summary>
		private const string JsonElementNameTrimPolygonDistance = "trimPolygonDistance";
		/// <summary>
		/// Trim Polygon Distance Units
		/// </summary>
		private const string JsonElementNameTrimPolygonDistanceUnits = "trimPolygonDistanceUnits";

		private esriNATravelDirection _travelDirectionEnumValue;
		/// <summary>
		/// The array is held by reference. Changing an element of the array returned by
		/// DefaultBreaks alters this object without raising a property-changed notification.
		/// </summary>
		private double[] _defaultBreakValues;
		private bool _isSplitPolygonsAtBreaks;
		private bool _isMergeSimilarPolygonRanges;
		/// <summary>
		/// This is held by reference, like the breaks array. The summary on
		/// ExcludeSourcesFromPolygons says an empty list excludes nothing.
		/// </summary>
		private string[] _sourceNamesToExcludeFromOutputServiceArea;
		private bool _isSplitLinesAtBreaks;
		private bool _isOverlapLines;
		private esriNAOutputPolygonType _outputPolygonsEnumValue;
		private esriNAOutputLineType _outputLinesEnumValue;
		private bool _isIncludeSourceInformationOnLinesMode;
		private bool _isOverlapPolygons;
		private bool _isTrimOuterPolygon;
		private double _trimPolygonDistance;
		private esriUnits _trimPolygonDistanceUnitsEnumValue;
		private bool _isCreateTraversalResultMode;
		private esriNATimeOfDayUsage _timeOfDayUsageEnumValue;
		private bool _isDateTimeUTC;
		private esriNADateTimeSynchronizeUsage _synchronizationTypeOfDateTimeEnumValue;
		/// <summary>
		/// This starts at the shared solver default, so an object that is never assigned a time, or
		/// that deserializes without one, still has that value.
		/// </summary>
		private DateTime _dateTime = NASolverDefinition.DefaultDateTime;

		/// <summary>
		/// The CLSID is used to identify the class when deserializing a CIM object.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(3485945148, 39306, 19763, 183, 178, 93, 39, 156, 175, 7, 99);

		/// <summary>
		/// Direction of Service Area analysis from (esriNATravelDirectionFromFacility) or to (esriNATravelDirectionToFacility) the facility.
		/// </summary>
		public esriNATravelDirection TravelDirection
        {
            get => _travelDirectionEnumValue;
            set
            {
                _travelDirectionEnumValue = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameTravelDirection);
            }
        }
        /// <summary>
        /// 1 or more service area breaks which indicate the cut off impedance value.
        /// </summary>
        public double[] DefaultBreaks
        {
            get => _defaultBreakValues;
            set
            {
                // The caller's array is stored as given, not copied. Later edits to that same
                // array bypass this setter and its notification.
                _defaultBreakValues = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameDefaultBreaks);
            }
        }
        /// <summary>
        /// Split Service Area polygons at the Service Area breaks. Default is false.
        /// </summary>
        public bool SplitPolygonsAtBreaks
        {
            get => _isSplitPolygonsAtBreaks;
            set
            {
                _isSplitPolygonsAtBreaks = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameSplitPolygonsAtBreaks);
            }
        }
        /// <summary>
        /// Merge Service Area polygons within sub-ranges of the Service Area. Default is false.
        /// </summary>
        public bool MergeSimilarPolygonRanges
        {
            get => _isMergeSimilarPolygonRanges;
            set
            {
                _isMergeSimilarPolygonRanges = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameMergeSimilarPolygonRanges);
            }
        }
        /// <summary>
        /// Facilities to be excluded from polygon generation. An empty list means no facilities are to be excluded.
        /// </summary>
        public string[] ExcludeSourcesFromPolygons
        {
            get => _sourceNamesToExcludeFromOutputServiceArea;
            set
            {
                // The caller's array is stored as given, not copied, so later edits to it bypass
                // this notification.
                _sourceNamesToExcludeFromOutputServiceArea = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameExcludeSourcesFromPolygons);
            }
        }
        /// <summary>
        /// Split lines where they intersect service area break boundaries. Default is false.
        /// </summary>
        public bool SplitLinesAtBreaks
        {
            get => _isSplitLinesAtBreaks;
            set
            {
                _isSplitLinesAtBreaks = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameSplitLinesAtBreaks);
            }
        }
        /// <summary>
        /// Include all network lines that contribute to service area generation (overlap lines). Default is false.
        /// </summary>
        public bool OverlapLines
        {
            get => _isOverlapLines;
            set
            {
                _isOverlapLines = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameOverlapLines);
            }
        }
        /// <summary>
        /// Type of output polygons.
        /// </summary>
        public esriNAOutputPolygonType OutputPolygons
        {
            get => _outputPolygonsEnumValue;
            set
            {
                _outputPolygonsEnumValue = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameOutputPolygons);
            }
        }
        /// <summary>
        ///  Defines geometry types of output lines in the service area results. Options are no lines, lines that represent the optimal path through the network, or lines representing every traversed edge.
        /// </summary>
        public esriNAOutputLineType OutputLines
        {
            get => _outputLinesEnumValue;
            set
            {
                _outputLinesEnumValue = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameOutputLines);
            }
        }
        /// <summary>
        /// Include contributing source facility in line output.
        /// </summary>
        public bool IncludeSourceInformationOnLines
        {
            get => _isIncludeSourceInformationOnLinesMode;
            set
            {
                _isIncludeSourceInformationOnLinesMode = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameIncludeSourceInformationOnLines);
            }
        }
        /// <summary>
        /// Overlap overlapping sub-regions when multiple facilities have the same service area parameters. Default is false.
        /// </summary>
        public bool OverlapPolygons
        {
            get => _isOverlapPolygons;
            set
            {
                _isOverlapPolygons = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameOverlapPolygons);
            }
        }
        /// <summary>
        /// Trim the outer service area polygons by a specified distance. Default is false.
        /// </summary>
        public bool TrimOuterPolygon
        {
            get => _isTrimOuterPolygon;
            set
            {
                _isTrimOuterPolygon = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameTrimOuterPolygon);
            }
        }
        /// <summary>
        /// Service Area polygons are trimmed by this distance which is specified by the TrimPolygonDistanceUnits property. Used when TrimOuterPolygon = true.
        /// </summary>
        public double TrimPolygonDistance
        {
            get => _trimPolygonDistance;
            set
            {
                // No range check is made here. The value is kept as set even while
                // TrimOuterPolygon is false, and it is serialized either way.
                _trimPolygonDistance = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameTrimPolygonDistance);
            }
        }
        /// <summary>
        /// Distance units for trimming the outer service area polygon. Used when TrimOuterPolygon = true.
        /// </summary>
        public esriUnits TrimPolygonDistanceUnits
        {
            get => _trimPolygonDistanceUnitsEnumValue;
            set
            {
                _trimPolygonDistanceUnitsEnumValue = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameTrimPolygonDistanceUnits);
            }
        }
        /// <summary>
        /// Whether a traversal result is created. Default is false.
        /// </summary>
        public bool CreateTraversalResult
        {
            get => _isCreateTraversalResultMode;
            set
            {
                _isCreateTraversalResultMode = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameCreateTraversalResult);
            }
        }
        /// <summary>
        /// The time of day specified to the solver.
        /// </summary>
        public DateTime TimeOfDay
        {
            get => _dateTime;
            set
            {
                // SpecifyKind only changes the Kind label and never shifts hours. A local 09:30 is
                // stored as 09:30 Unspecified, so callers must set TimeOfDayIsUTC to state how the
                // time is meant. The XML and JSON readers apply the same rule, so a value reads
                // back the same whichever way it arrived.
                _dateTime = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameTimeOfDay);
            }
        }
        /// <summary>
        /// Controls how the time of day is used by the solver.
        /// </summary>
        public esriNATimeOfDayUsage TimeOfDayUsage
        {
            get => _timeOfDayUsageEnumValue;
            set
            {
                _timeOfDayUsageEnumValue = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameTimeOfDayUsage);
            }
        }
        /// <summary>
        /// If true, DateTime is specified in UTC time. If false, the DateTime is interpreted in the local times of the network elements specified in the datetime parameter. Default is false.
        /// </summary>
        public bool TimeOfDayIsUTC
        {
            get => _isDateTimeUTC;
            set
            {
                _isDateTimeUTC = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameTimeOfDayIsUTC);
            }
        }
        /// <summary>
        /// Defines how the analysis time will be synchronized between different network sources and multiple network locations.
        /// </summary>
        public esriNADateTimeSynchronizeUsage DateTimeSynchronizeUsage
        {
            get => _synchronizationTypeOfDateTimeEnumValue;
            set
            {
                _synchronizationTypeOfDateTimeEnumValue = value;

                // Raise property changed notification.
                RaisePropertyChanged(XmlElementNameDateTimeSynchronizeUsage);
            }
        }

        /// <summary>
        /// Each reader element is offered to the base class first, so its fields take priority over
        /// any same-named element here. A true return means the element was consumed, and false
        /// leaves an unknown element for the caller to handle. Matching is by element name, so the
        /// order of elements in the XML does not affect which field each one fills.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class handles the shared solver elements, and returning early prevents a
            // field in this class from also claiming one of them.
            if (base.ReadXmlElement(reader)) return true;

            if (reader.Name == XmlElementNameTravelDirection)
            {
                _travelDirectionEnumValue = reader.ReadBasicElement<esriNATravelDirection>();
                return true;
            }

            if (reader.Name == XmlElementNameDefaultBreaks)
            {
                _defaultBreakValues = reader.ReadCIMSimpleArrayElement<double>();
                return true;
            }

            if (reader.Name == XmlElementNameSplitPolygonsAtBreaks)
            {
                _isSplitPolygonsAtBreaks = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == XmlElementNameMergeSimilarPolygonRanges)
            {
                _isMergeSimilarPolygonRanges = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == XmlElementNameExcludeSourcesFromPolygons)
            {
                _sourceNamesToExcludeFromOutputServiceArea = reader.ReadCIMSimpleArrayElement<string>();
                return true;
            }

            if (reader.Name == XmlElementNameSplitLinesAtBreaks)
            {
                _isSplitLinesAtBreaks = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == XmlElementNameOverlapLines)
            {
                _isOverlapLines = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == XmlElementNameOutputPolygons)
            {
                _outputPolygonsEnumValue = reader.ReadBasicElement<esriNAOutputPolygonType>();
                return true;
            }

            if (reader.Name == XmlElementNameOutputLines)
            {
                _outputLinesEnumValue = reader.ReadBasicElement<esriNAOutputLineType>();
                return true;
            }

            if (reader.Name == XmlElementNameIncludeSourceInformationOnLines)
            {
                _isIncludeSourceInformationOnLinesMode = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == XmlElementNameOverlapPolygons)
            {
                _isOverlapPolygons = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == XmlElementNameTrimOuterPolygon)
            {
                _isTrimOuterPolygon = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == XmlElementNameTrimPolygonDistance)
            {
                _trimPolygonDistance = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == XmlElementNameTrimPolygonDistanceUnits)
            {
                _trimPolygonDistanceUnitsEnumValue = reader.ReadBasicElement<esriUnits>();
                return true;
            }

            if (reader.Name == XmlElementNameCreateTraversalResult)
            {
                _isCreateTraversalResultMode = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == XmlElementNameTimeOfDay)
            {
                // The parsed value's Kind is dropped to Unspecified, just as the TimeOfDay setter
                // does. Whether the time is UTC is carried only by TimeOfDayIsUTC, never by
                // DateTime.Kind.
                var dateTime = reader.ReadBasicElement<DateTime>();
                _dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
                return true;
            }

            if (reader.Name == XmlElementNameTimeOfDayUsage)
            {
                _timeOfDayUsageEnumValue = reader.ReadBasicElement<esriNATimeOfDayUsage>();
                return true;
            }

            if (reader.Name == XmlElementNameTimeOfDayIsUTC)
            {
                _isDateTimeUTC = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == XmlElementNameDateTimeSynchronizeUsage)
            {
                _synchronizationTypeOfDateTimeEnumValue = reader.ReadBasicElement<esriNADateTimeSynchronizeUsage>();
                return true;
            }

            // A false return tells the caller that this element belongs to neither the base class
            // nor this one.
            return false;
        }

        /// <summary>
        /// The base elements are written first, then this class's elements in a fixed order. Every
        /// field is always written, including false, zero and default enum values, so a round trip
        /// restores each field explicitly.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            writer.WriteElement(XmlElementNameTravelDirection, _travelDirectionEnumValue);

            // The array is handed to WriteArrayElement as stored, including when it is empty or
            // null.
            writer.WriteArrayElement(XmlElementNameDefaultBreaks, _defaultBreakValues);

            writer.WriteElement(XmlElementNameSplitPolygonsAtBreaks, _isSplitPolygonsAtBreaks);

            writer.WriteElement(XmlElementNameMergeSimilarPolygonRanges, _isMergeSimilarPolygonRanges);

            writer.WriteArrayElement(XmlElementNameExcludeSourcesFromPolygons, _sourceNamesToExcludeFromOutputServiceArea);

            writer.WriteElement(XmlElementNameSplitLinesAtBreaks, _isSplitLinesAtBreaks);

            writer.WriteElement(XmlElementNameOverlapLines, _isOverlapLines);

            writer.WriteElement(XmlElementNameOutputPolygons, _outputPolygonsEnumValue);

            writer.WriteElement(XmlElementNameOutputLines, _outputLinesEnumValue);

            writer.WriteElement(XmlElementNameIncludeSourceInformationOnLines, _isIncludeSourceInformationOnLinesMode);

            writer.WriteElement(XmlElementNameOverlapPolygons, _isOverlapPolygons);

            writer.WriteElement(XmlElementNameTrimOuterPolygon, _isTrimOuterPolygon);

            writer.WriteElement(XmlElementNameTrimPolygonDistance, _trimPolygonDistance);

            writer.WriteElement(XmlElementNameTrimPolygonDistanceUnits, _trimPolygonDistanceUnitsEnumValue);

            writer.WriteElement(XmlElementNameCreateTraversalResult, _isCreateTraversalResultMode);

            // The stored value always has Kind Unspecified, because both the setter and the
            // readers force it.
            writer.WriteElement(XmlElementNameTimeOfDay, _dateTime);

            writer.WriteElement(XmlElementNameTimeOfDayUsage, _timeOfDayUsageEnumValue);

            writer.WriteElement(XmlElementNameTimeOfDayIsUTC, _isDateTimeUTC);

            writer.WriteElement(XmlElementNameDateTimeSynchronizeUsage, _synchronizationTypeOfDateTimeEnumValue);
        }

        /// <summary>
        /// Base members are added first. Booleans and doubles go through AddValueProperty with the
        /// caller's settings, while enums are assigned directly as strings.
        /// </summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // Enums are written as their member names rather than their numeric values, so JSON
            // survives renumbering but not renaming. TrySetEnumMember reads this form back.
            jObject[JsonElementNameTravelDirection] = _travelDirectionEnumValue.ToString();

            // The array reference is passed as stored. An empty array and a null field are both
            // handed on unchanged to AddSimpleArrayProperty.
            jObject.AddSimpleArrayProperty(JsonElementNameDefaultBreaks, _defaultBreakValues);

            jObject.AddValueProperty(JsonElementNameSplitPolygonsAtBreaks, _isSplitPolygonsAtBreaks, settings: settings);

            jObject.AddValueProperty(JsonElementNameMergeSimilarPolygonRanges, _isMergeSimilarPolygonRanges, settings: settings);

            jObject.AddSimpleArrayProperty<string>(JsonElementNameExcludeSourcesFromPolygons, _sourceNamesToExcludeFromOutputServiceArea);

            jObject.AddValueProperty(JsonElementNameSplitLinesAtBreaks, _isSplitLinesAtBreaks, settings: settings);

            jObject.AddValueProperty(JsonElementNameOverlapLines, _isOverlapLines, settings: settings);

            // Written as a name string, like every other enum in this method, to pair with
            // TrySetEnumMember in Deserialize.
            jObject[JsonElementNameOutputPolygons] = _outputPolygonsEnumValue.ToString();

            jObject[JsonElementNameOutputLines] = _outputLinesEnumValue.ToString();

            jObject.AddValueProperty(JsonElementNameIncludeSourceInformationOnLines, _isIncludeSourceInformationOnLinesMode, settings: settings);

            jObject.AddValueProperty(JsonElementNameOverlapPolygons, _isOverlapPolygons, settings: settings);

            jObject.AddValueProperty(JsonElementNameTrimOuterPolygon, _isTrimOuterPolygon, settings: settings);

            jObject.AddValueProperty(JsonElementNameTrimPolygonDistance, _trimPolygonDistance, settings: settings);

            jObject[JsonElementNameTrimPolygonDistanceUnits] = _trimPolygonDistanceUnitsEnumValue.ToString();

            jObject.AddValueProperty(JsonElementNameCreateTraversalResult, _isCreateTraversalResultMode, settings: settings);

            // This call passes no settings, unlike the boolean and double members around it. The
            // value written is the Unspecified-kind time, with no UTC offset implied.
            jObject.AddValueProperty(JsonElementNameTimeOfDay, _dateTime);

            jObject[JsonElementNameTimeOfDayUsage] = _timeOfDayUsageEnumValue.ToString();

            jObject.AddValueProperty(JsonElementNameTimeOfDayIsUTC, _isDateTimeUTC, settings: settings);

            jObject[JsonElementNameDateTimeSynchronizeUsage] = _synchronizationTypeOfDateTimeEnumValue.ToString();
        }

        /// <summary>
        /// Base members are read first. Every TrySet call leaves its field unchanged when the key
        /// is absent, so a partial JSON object updates only the members it names. These writes go
        /// to the backing fields directly, so no property-changed notifications are raised during
        /// deserialization.
        /// </summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetEnumMember<esriNATravelDirection>(JsonElementNameTravelDirection, ref _travelDirectionEnumValue);

            jObject.TrySetSimpleArrayMember<double>(JsonElementNameDefaultBreaks, ref _defaultBreakValues);

            jObject.TrySetSimpleMember<bool>(JsonElementNameSplitPolygonsAtBreaks, ref _isSplitPolygonsAtBreaks);

            jObject.TrySetSimpleMember<bool>(JsonElementNameMergeSimilarPolygonRanges, ref _isMergeSimilarPolygonRanges);

            jObject.TrySetSimpleArrayMember<string>(JsonElementNameExcludeSourcesFromPolygons, ref _sourceNamesToExcludeFromOutputServiceArea);

            jObject.TrySetSimpleMember<bool>(JsonElementNameSplitLinesAtBreaks, ref _isSplitLinesAtBreaks);

            jObject.TrySetSimpleMember<bool>(JsonElementNameOverlapLines, ref _isOverlapLines);

            jObject.TrySetEnumMember<esriNAOutputPolygonType>(JsonElementNameOutputPolygons, ref _outputPolygonsEnumValue);

            jObject.TrySetEnumMember<esriNAOutputLineType>(JsonElementNameOutputLines, ref _outputLinesEnumValue);

            jObject.TrySetSimpleMember<bool>(JsonElementNameIncludeSourceInformationOnLines, ref _isIncludeSourceInformationOnLinesMode);

            jObject.TrySetSimpleMember<bool>(JsonElementNameOverlapPolygons, ref _isOverlapPolygons);

            jObject.TrySetSimpleMember<bool>(JsonElementNameTrimOuterPolygon, ref _isTrimOuterPolygon);

            jObject.TrySetSimpleMember<double>(JsonElementNameTrimPolygonDistance, ref _trimPolygonDistance);

            jObject.TrySetEnumMember<esriUnits>(JsonElementNameTrimPolygonDistanceUnits, ref _trimPolygonDistanceUnitsEnumValue);

            jObject.TrySetSimpleMember<bool>(JsonElementNameCreateTraversalResult, ref _isCreateTraversalResultMode);

            // TimeOfDayIsUTC is read before TimeOfDay here, which is the reverse of the order used
            // by Serialize. JSON members are looked up by name, so this order does not affect the
            // result.
            jObject.TrySetSimpleMember<bool>(JsonElementNameTimeOfDayIsUTC, ref _isDateTimeUTC);

            // The date goes through a temporary so that _dateTime is only replaced when the member
            // is present. A missing timeOfDay key keeps the current value, which starts as
            // NASolverDefinition.DefaultDateTime, instead of resetting it to DateTime.MinValue.
            DateTime timeOfDayValue = new DateTime();
            if (jObject.TrySetDateMember(JsonElementNameTimeOfDay, ref timeOfDayValue))
            {
                // SpecifyKind relabels the value without converting the clock time. For example,
                // 08:00 with Kind Utc stays 08:00 and becomes Unspecified. Any UTC meaning is kept
                // in _isDateTimeUTC, which is read separately just above.
                _dateTime = DateTime.SpecifyKind(timeOfDayValue, DateTimeKind.Unspecified);
            }

            // Enum members are matched by name, because Serialize writes them with ToString.
            // Renaming an enum member would stop stored JSON from loading into that field.
            jObject.TrySetEnumMember<esriNATimeOfDayUsage>(JsonElementNameTimeOfDayUsage, ref _timeOfDayUsageEnumValue);

            jObject.TrySetEnumMember<esriNADateTimeSynchronizeUsage>(JsonElementNameDateTimeSynchronizeUsage, ref _synchronizationTypeOfDateTimeEnumValue);
        }

        /// <summary>
        /// This creates the object through JsonUtils. A null settings argument is passed through
        /// unchanged.
        /// </summary>
        public static NAServiceAreaSolver FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<NAServiceAreaSolver>(json, settings);
        }

        /// <summary>
        /// This is the counterpart of FromJson, and it produces the members written by Serialize.
        /// </summary>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Binary reading and writing are both delegated to BinaryUtil's external CIM object
        /// helpers. The CLSID below is what identifies this type in the binary form.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            BinaryUtil.DeserializeExternalCIMObjectImpl(this, reader);
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The CLSID of this class is always the one passed to the helper.
            BinaryUtil.SerializeExternalCIMObjectImpl(this, writer, CLSID);
        }
    }
}
