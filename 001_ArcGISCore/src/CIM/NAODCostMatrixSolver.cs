/*
 * Holds the settings of an origin-destination cost matrix solver and converts them to and from
 * XML, JSON and a binary form, following the same pattern as the location-allocation solver: the
 * base class first, then the members declared here. Two settings, the default cutoff and the
 * default target destination count, are stored as nullable values and are written only when above
 * zero, so leaving them unset or setting them to zero or below keeps them out of XML and JSON.
 * Setters notify property changes by XML element name, while the read paths fill the fields
 * directly without notifying.
 */
using ArcGIS.Core.Internal.CIM;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	public sealed class NAODCostMatrixSolver : NASolverDefinition
	{
		/// <summary>
		/// Fixed class identifier handed to BinaryUtil when this object is written in binary form.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0x865BE173, 0x5D20, 0x4F11, 0x90, 0x16, 0xFF, 0x27, 0xBC, 0xA1, 0x67, 0xE2);
		private const string XmlElementNameDefaultTargetDestinationCount = "DefaultTargetDestinationCount";
		private const string XmlElementNameMatrixResultType = "MatrixResultType";
		private const string XmlElementNamePopulateODLines = "PopulateODLines";
		private const string JsonElementNameDefaultTargetDestinationCount = "defaultTargetDestinationCount";
		private const string JsonElementNameMatrixResultType = "matrixResultType";
		private const string JsonElementNamePopulateODLines = "populateODLines";
        /// <summary>
        /// Zero is both the conversion fallback and the output threshold for the two nullable
        /// settings, so cutoffs and counts of zero or less are never written.
        /// </summary>
        private const int SentinelIntegerValueForNull = 0;
        private const double SentinelDoubleValueForNull = 0d;

        /// <summary>
        /// Null on a new instance and after a JSON read without the cutoff key; the getter below
        /// reports null as 0.0.
        /// </summary>
        private double? _nullableDoubleDefaultCutoff;
		public object DefaultCutoff
		{
            get
            {
                return _nullableDoubleDefaultCutoff.GetValueOrDefault();
            }
            set
			{
                // The object is converted to a double with 0 as the fallback, then passed through
                // ConvertToNullable with the same 0 before being stored.
                _nullableDoubleDefaultCutoff = ConvertToNullable(ConvertToDouble(value, SentinelDoubleValueForNull), SentinelDoubleValueForNull);
                RaisePropertyChanged(XmlElementNameDefaultCutoff);
			}
		}

		/// <summary>
		/// Null until set through the property or read from XML or JSON; the getter reports null as
		/// 0, so "no default count" and a count of 0 look the same to callers.
		/// </summary>
		private int? _nullableIntDefaultTargetDestinationCount;
		public int DefaultTargetDestinationCount
		{
			get
			{
                return _nullableIntDefaultTargetDestinationCount.GetValueOrDefault();
			}
			set
			{
                // The int still goes through ConvertToInt and ConvertToNullable with 0 as the
                // sentinel argument, in the same way DefaultCutoff handles its object value.
                _nullableIntDefaultTargetDestinationCount = ConvertToNullable(ConvertToInt(value, SentinelIntegerValueForNull), SentinelIntegerValueForNull);
                RaisePropertyChanged(XmlElementNameDefaultTargetDestinationCount);
			}
		}

		private esriNAOutputLineType _outputLinesEnumValue;
		public esriNAOutputLineType OutputLines
		{
			get
			{
				return _outputLinesEnumValue;
			}
			set
			{
				_outputLinesEnumValue = value;
				RaisePropertyChanged(XmlElementNameOutputLines);
			}
		}

		private esriNAODCostMatrixType _matrixResultTypeEnumValue;
		public esriNAODCostMatrixType MatrixResultType
		{
			get
			{
				return _matrixResultTypeEnumValue;
			}
			set
			{
				_matrixResultTypeEnumValue = value;
				RaisePropertyChanged(XmlElementNameMatrixResultType);
			}
		}

		private bool _isPopulateODLinesMode;
		public bool PopulateODLines
		{
			get
			{
				return _isPopulateODLinesMode;
			}
			set
			{
				_isPopulateODLinesMode = value;
				RaisePropertyChanged(XmlElementNamePopulateODLines);
			}
		}

		/// <summary>
		/// The setter and both the XML and JSON read paths strip the kind to Unspecified; UTC-ness
		/// is recorded only in TimeOfDayIsUTC.
		/// </summary>
		private DateTime _dateTime = DefaultDateTime;
		public DateTime TimeOfDay
		{
			get
			{
				return _dateTime;
			}
			set
			{
				_dateTime = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
				RaisePropertyChanged(XmlElementNameTimeOfDay);
			}
		}

		private esriNATimeOfDayUsage _timeOfDayUsageEnumValue;
		public esriNATimeOfDayUsage TimeOfDayUsage
		{
			get
			{
				return _timeOfDayUsageEnumValue;
			}
			set
			{
				_timeOfDayUsageEnumValue = value;
				RaisePropertyChanged(XmlElementNameTimeOfDayUsage);
			}
		}

		private bool _isDateTimeUTC;
		public bool TimeOfDayIsUTC
		{
			get
			{
				return _isDateTimeUTC;
			}
			set
			{
				_isDateTimeUTC = value;
				RaisePropertyChanged(XmlElementNameTimeOfDayIsUTC);
			}
		}

		private esriNADateTimeSynchronizeUsage _synchronizationTypeOfDateTimeEnumValue;
		public esriNADateTimeSynchronizeUsage DateTimeSynchronizeUsage
		{
			get
			{
				return _synchronizationTypeOfDateTimeEnumValue;
			}
			set
			{
				_synchronizationTypeOfDateTimeEnumValue = value;
				RaisePropertyChanged(XmlElementNameDateTimeSynchronizeUsage);
			}
		}

		/// <summary>
		/// Tries the base first, then compares the element name with each member; a match reads the
		/// value into its field and returns true, and no match returns false. Element order in the
		/// XML is not significant.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == XmlElementNameDefaultCutoff)
			{
				_nullableDoubleDefaultCutoff = reader.ReadBasicElement<double>();
                return true;
			}

			if (reader.Name == XmlElementNameDefaultTargetDestinationCount)
			{
				// Stored as read, including zero or negative numbers, which WriteXmlElements will
				// then leave out.
				_nullableIntDefaultTargetDestinationCount = reader.ReadBasicElement<int>();
                return true;
			}

			if (reader.Name == XmlElementNameOutputLines)
			{
				_outputLinesEnumValue = reader.ReadBasicElement<esriNAOutputLineType>();
				return true;
			}

			if (reader.Name == XmlElementNameMatrixResultType)
			{
				_matrixResultTypeEnumValue = reader.ReadBasicElement<esriNAODCostMatrixType>();
				return true;
			}

			if (reader.Name == XmlElementNamePopulateODLines)
			{
				_isPopulateODLinesMode = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == XmlElementNameTimeOfDay)
			{
				var value = reader.ReadBasicElement<DateTime>();
				// Kind is reset as in the setter, so a time read from XML never keeps a Utc or
				// Local kind.
				_dateTime = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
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
			return false;
		}

		/// <summary>
		/// Base elements come first, then the two optional elements, then the rest in a fixed
		/// order.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

            if (_nullableDoubleDefaultCutoff.HasValue && _nullableDoubleDefaultCutoff.Value > SentinelDoubleValueForNull)
            {
                writer.WriteElement(XmlElementNameDefaultCutoff, _nullableDoubleDefaultCutoff.Value);
            }

            // Written only for a positive count: with 10 the element appears, while 0, a negative
            // number or null leaves it out.
            if (_nullableIntDefaultTargetDestinationCount.HasValue && _nullableIntDefaultTargetDestinationCount.Value > SentinelIntegerValueForNull)
            {
                writer.WriteElement<double>(XmlElementNameDefaultTargetDestinationCount, _nullableIntDefaultTargetDestinationCount.Value);
            }

            writer.WriteElement(XmlElementNameOutputLines, _outputLinesEnumValue);
			writer.WriteElement(XmlElementNameMatrixResultType, _matrixResultTypeEnumValue);
			writer.WriteElement(XmlElementNamePopulateODLines, _isPopulateODLinesMode);
			writer.WriteElement(XmlElementNameTimeOfDay, _dateTime);
			writer.WriteElement(XmlElementNameTimeOfDayUsage, _timeOfDayUsageEnumValue);
			writer.WriteElement(XmlElementNameTimeOfDayIsUTC, _isDateTimeUTC);
			writer.WriteElement(XmlElementNameDateTimeSynchronizeUsage, _synchronizationTypeOfDateTimeEnumValue);
		}

        /// <summary>
        /// Mirrors WriteXmlElements: the optional members are written only when positive, and enums
        /// are written as their ToString names.
        /// </summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            if (_nullableDoubleDefaultCutoff.HasValue && _nullableDoubleDefaultCutoff.Value > SentinelDoubleValueForNull)
            {
                jObject.AddValueProperty(JsonElementNameDefaultCutoff, _nullableDoubleDefaultCutoff.Value, settings: settings);
            }

            if (_nullableIntDefaultTargetDestinationCount.HasValue && _nullableIntDefaultTargetDestinationCount.Value > SentinelIntegerValueForNull)
            {
                jObject.AddValueProperty(JsonElementNameDefaultTargetDestinationCount, _nullableIntDefaultTargetDestinationCount.Value, settings: settings);
            }

            jObject[JsonElementNameOutputLines] = _outputLinesEnumValue.ToString();
            jObject[JsonElementNameMatrixResultType] = _matrixResultTypeEnumValue.ToString();
            jObject.AddValueProperty(JsonElementNamePopulateODLines, _isPopulateODLinesMode, settings: settings);
            jObject.AddValueProperty(JsonElementNameTimeOfDay, _dateTime);
            jObject[JsonElementNameTimeOfDayUsage] = _timeOfDayUsageEnumValue.ToString();
            jObject.AddValueProperty(JsonElementNameTimeOfDayIsUTC, _isDateTimeUTC, settings: settings);
            jObject[JsonElementNameDateTimeSynchronizeUsage] = _synchronizationTypeOfDateTimeEnumValue.ToString();
        }

        /// <summary>
        /// Both nullable settings are cleared to null before their keys are looked up and are
        /// assigned only when the key is found. A JSON text without a key therefore yields an unset
        /// value rather than one left over from before.
        /// </summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            _nullableDoubleDefaultCutoff = null;
            double cutoffDefaultValue = SentinelDoubleValueForNull;
            if (jObject.TrySetSimpleMember(JsonElementNameDefaultCutoff, ref cutoffDefaultValue))
            {
                _nullableDoubleDefaultCutoff = cutoffDefaultValue;
            }

            _nullableIntDefaultTargetDestinationCount = null;
            int targetDestinationCountDefaultValue = SentinelIntegerValueForNull;
            if (jObject.TrySetSimpleMember(JsonElementNameDefaultTargetDestinationCount, ref targetDestinationCountDefaultValue))
            {
                _nullableIntDefaultTargetDestinationCount = targetDestinationCountDefaultValue;
            }

            jObject.TrySetEnumMember(JsonElementNameOutputLines, ref _outputLinesEnumValue);
            jObject.TrySetEnumMember(JsonElementNameMatrixResultType, ref _matrixResultTypeEnumValue);
            jObject.TrySetSimpleMember(JsonElementNamePopulateODLines, ref _isPopulateODLinesMode);
            jObject.TrySetSimpleMember(JsonElementNameTimeOfDayIsUTC, ref _isDateTimeUTC);

            // The kind is forced to Unspecified as in the setter; without the key, _dateTime is
            // not changed here.
            DateTime dateTime = default(DateTime);
            if (jObject.TrySetDateMember(JsonElementNameTimeOfDay, ref dateTime))
            {
                _dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
            }
            jObject.TrySetEnumMember(JsonElementNameTimeOfDayUsage, ref _timeOfDayUsageEnumValue);
            jObject.TrySetEnumMember(JsonElementNameDateTimeSynchronizeUsage, ref _synchronizationTypeOfDateTimeEnumValue);
        }

        /// <summary>
        /// Builds an instance from JSON text; settings is optional and passed unchanged to
        /// JsonUtils.
        /// </summary>
        public static NAODCostMatrixSolver FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<NAODCostMatrixSolver>(json, settings);
        }

        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Binary reading and writing are both delegated to BinaryUtil, and the writer passes this
        /// class's CLSID.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            BinaryUtil.DeserializeExternalCIMObjectImpl(this, reader);
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            BinaryUtil.SerializeExternalCIMObjectImpl(this, writer, CLSID);
        }
    }
}
