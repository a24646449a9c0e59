/*
 * Holds the settings of a location-allocation network analysis solver and moves them between three
 * forms: XML through ReadXmlElement and WriteXmlElements, JSON through Serialize and Deserialize
 * (reached from ToJson and FromJson by way of JsonUtils), and a binary form handed to BinaryUtil.
 * Every property setter stores into a private field and then raises a property-changed
 * notification keyed by the matching XML element name, while the read paths assign the fields
 * directly and raise no notification. Each serialization override calls the base class first, so
 * the shared solver settings are handled before the ones declared here. The default cutoff is kept
 * as a nullable double so that an unset or non-positive value can be left out of the output.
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
	public sealed class NALocationAllocationSolver : NASolverDefinition
	{
		/// <summary>
		/// Fixed class identifier handed to BinaryUtil when this object is written in binary form.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0x659CC65B, 0xD656, 0x4F32, 0x87, 0xF2, 0xFD, 0x0D, 0x30, 0x58, 0xDD, 0xF9);
		/// <summary>
		/// Element names that ReadXmlElement matches incoming elements against and WriteXmlElements
		/// writes under; changing one means XML written with the old name is no longer recognised.
		/// </summary>
		private const string XmlElementNameProblemType = "ProblemType";
		private const string XmlElementNameImpedanceTransformation = "ImpedanceTransformation";
		private const string XmlElementNameNumberFacilitiesToLocate = "NumberFacilitiesToLocate";
		private const string XmlElementNameTargetMarketSharePercentage = "TargetMarketSharePercentage";
		private const string XmlElementNameTransformationParameter = "TransformationParameter";
		private const string XmlElementNameDefaultCapacity = "DefaultCapacity";
		/// <summary>
		/// Keys used by the JSON Serialize and Deserialize overrides; the key a value is written
		/// under is also the one Deserialize looks for, so a change here affects both directions.
		/// </summary>
		private const string JsonElementNameProblemType = "problemType";
		private const string JsonElementNameImpedanceTransformation = "impedanceTransformation";
		private const string JsonElementNameNumberFacilitiesToLocate = "numberFacilitiesToLocate";
		private const string JsonElementNameTargetMarketSharePercentage = "targetMarketSharePercentage";
		private const string JsonElementNameTransformationParameter = "transformationParameter";
		private const string JsonElementNameDefaultCapacity = "defaultCapacity";
        /// <summary>
        /// Zero plays three roles for the cutoff: the conversion fallback in the setter, the
        /// starting value of the local in JSON reading, and the output threshold, since a cutoff is
        /// written only when strictly greater than this.
        /// </summary>
        private const double SentinelDoubleValueForNull = 0d;

        /// <summary>
        /// Null on a new instance and after a JSON read that lacks the cutoff key; the writers emit
        /// it only when it has a value above zero.
        /// </summary>
        private double? _nullableDoubleDefaultCutoff;
		/// <summary>
		/// Typed as object so callers can pass any value the conversion helper accepts; the getter
		/// turns null into 0.0, so an unset cutoff and a zero cutoff look the same to callers.
		/// </summary>
		public object DefaultCutoff
		{
            get
            {
                return _nullableDoubleDefaultCutoff.GetValueOrDefault();
            }
            set
			{
                // The incoming object is first turned into a double with 0 as the fallback, and
                // that result is passed with the same 0 to ConvertToNullable before being stored.
                _nullableDoubleDefaultCutoff = ConvertToNullable(ConvertToDouble(value, SentinelDoubleValueForNull), SentinelDoubleValueForNull);
                RaisePropertyChanged(XmlElementNameDefaultCutoff);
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

		private esriNATravelDirection _travelDirectionEnumValue;
		public esriNATravelDirection TravelDirection
		{
			get
			{
				return _travelDirectionEnumValue;
			}
			set
			{
				_travelDirectionEnumValue = value;
				RaisePropertyChanged(XmlElementNameTravelDirection);
			}
		}

		private esriNAImpedanceTransformationType _impedanceTransformationTypeEnumValue;
		public esriNAImpedanceTransformationType ImpedanceTransformation
		{
			get
			{
				return _impedanceTransformationTypeEnumValue;
			}
			set
			{
				_impedanceTransformationTypeEnumValue = value;
				RaisePropertyChanged(XmlElementNameImpedanceTransformation);
			}
		}

		private int _numberFacilitiesToLocate;
		public int NumberFacilitiesToLocate
		{
			get
			{
				return _numberFacilitiesToLocate;
			}
			set
			{
				_numberFacilitiesToLocate = value;
				RaisePropertyChanged(XmlElementNameNumberFacilitiesToLocate);
			}
		}

		private esriNALocationAllocationProblemType _problemTypeEnumValue;
		public esriNALocationAllocationProblemType ProblemType
		{
			get
			{
				return _problemTypeEnumValue;
			}
			set
			{
				_problemTypeEnumValue = value;
				RaisePropertyChanged(XmlElementNameProblemType);
			}
		}

		private double _targetMarketSharePercentage;
		public double TargetMarketSharePercentage
		{
			get
			{
				return _targetMarketSharePercentage;
			}
			set
			{
				_targetMarketSharePercentage = value;
				RaisePropertyChanged(XmlElementNameTargetMarketSharePercentage);
			}
		}

		/// <summary>
		/// Starts at 1 rather than 0, so an instance that never receives this member still writes
		/// 1.
		/// </summary>
		private double _transformationParameter = 1;
		public double TransformationParameter
		{
			get
			{
				return _transformationParameter;
			}
			set
			{
				_transformationParameter = value;
				RaisePropertyChanged(XmlElementNameTransformationParameter);
			}
		}

		/// <summary>
		/// The setter and both the XML and JSON read paths force DateTimeKind.Unspecified on the
		/// stored time; whether the time is UTC is carried separately by TimeOfDayIsUTC.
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

		private double _defaultCapacity;
		public double DefaultCapacity
		{
			get
			{
				return _defaultCapacity;
			}
			set
			{
				_defaultCapacity = value;
				RaisePropertyChanged(XmlElementNameDefaultCapacity);
			}
		}

		/// <summary>
		/// The base gets the first try at the current element; after that the element name is
		/// compared with each member in turn, and the first match reads the element into its field
		/// and returns true. Returns false when no name matches. Because dispatch is by name, the
		/// order of elements in the XML does not matter here.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == XmlElementNameDefaultCutoff)
			{
				// The value is stored even when it is zero or negative; it stays in memory, but
				// WriteXmlElements will skip it.
				_nullableDoubleDefaultCutoff = reader.ReadBasicElement<double>();
                return true;
			}

			if (reader.Name == XmlElementNameOutputLines)
			{
				_outputLinesEnumValue = reader.ReadBasicElement<esriNAOutputLineType>();
				return true;
			}

			if (reader.Name == XmlElementNameTravelDirection)
			{
				_travelDirectionEnumValue = reader.ReadBasicElement<esriNATravelDirection>();
				return true;
			}

			if (reader.Name == XmlElementNameImpedanceTransformation)
			{
				_impedanceTransformationTypeEnumValue = reader.ReadBasicElement<esriNAImpedanceTransformationType>();
				return true;
			}

			if (reader.Name == XmlElementNameNumberFacilitiesToLocate)
			{
				_numberFacilitiesToLocate = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == XmlElementNameProblemType)
			{
				_problemTypeEnumValue = reader.ReadBasicElement<esriNALocationAllocationProblemType>();
				return true;
			}

			if (reader.Name == XmlElementNameTargetMarketSharePercentage)
			{
				_targetMarketSharePercentage = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == XmlElementNameTransformationParameter)
			{
				_transformationParameter = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == XmlElementNameTimeOfDay)
			{
				// Kind is reset as in the setter, so a time read from XML never keeps a Utc or
				// Local kind.
				var value = reader.ReadBasicElement<DateTime>();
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

			if (reader.Name == XmlElementNameDefaultCapacity)
			{
				_defaultCapacity = reader.ReadBasicElement<double>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the base elements first and then this class's members in a fixed order;
		/// ReadXmlElement accepts them in any order.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

            // The cutoff element is omitted when the field is null, zero or negative: -5 and 0
            // produce no element, while 30 writes one.
            if (_nullableDoubleDefaultCutoff.HasValue && _nullableDoubleDefaultCutoff.Value > SentinelDoubleValueForNull)
            {
                writer.WriteElement(XmlElementNameDefaultCutoff, _nullableDoubleDefaultCutoff.Value);
            }

            writer.WriteElement(XmlElementNameOutputLines, _outputLinesEnumValue);
			writer.WriteElement(XmlElementNameTravelDirection, _travelDirectionEnumValue);
			writer.WriteElement(XmlElementNameImpedanceTransformation, _impedanceTransformationTypeEnumValue);
			writer.WriteElement(XmlElementNameNumberFacilitiesToLocate, _numberFacilitiesToLocate);
			writer.WriteElement(XmlElementNameProblemType, _problemTypeEnumValue);
			writer.WriteElement(XmlElementNameTargetMarketSharePercentage, _targetMarketSharePercentage);
			writer.WriteElement(XmlElementNameTransformationParameter, _transformationParameter);
			writer.WriteElement(XmlElementNameTimeOfDay, _dateTime);
			writer.WriteElement(XmlElementNameTimeOfDayUsage, _timeOfDayUsageEnumValue);
			writer.WriteElement(XmlElementNameTimeOfDayIsUTC, _isDateTimeUTC);
			writer.WriteElement(XmlElementNameDateTimeSynchronizeUsage, _synchronizationTypeOfDateTimeEnumValue);
			writer.WriteElement(XmlElementNameDefaultCapacity, _defaultCapacity);
		}

        /// <summary>
        /// Enumerations are written as their names through ToString, so renaming an enum member
        /// changes the JSON text.
        /// </summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // Same rule as the XML writer: only a cutoff above zero gets a key.
            if (_nullableDoubleDefaultCutoff.HasValue && _nullableDoubleDefaultCutoff.Value > SentinelDoubleValueForNull)
            {
                jObject.AddValueProperty(JsonElementNameDefaultCutoff, _nullableDoubleDefaultCutoff.Value, settings: settings);
            }

            jObject[JsonElementNameOutputLines] = _outputLinesEnumValue.ToString();
            jObject[JsonElementNameTravelDirection] = _travelDirectionEnumValue.ToString();
            jObject[JsonElementNameImpedanceTransformation] = _impedanceTransformationTypeEnumValue.ToString();
            jObject.AddValueProperty(JsonElementNameNumberFacilitiesToLocate, _numberFacilitiesToLocate, settings: settings);
            jObject[JsonElementNameProblemType] = _problemTypeEnumValue.ToString();
            jObject.AddValueProperty(JsonElementNameTargetMarketSharePercentage, _targetMarketSharePercentage, settings: settings);
            jObject.AddValueProperty(JsonElementNameTransformationParameter, _transformationParameter, settings: settings);
            jObject.AddValueProperty(JsonElementNameTimeOfDay, _dateTime);
            jObject[JsonElementNameTimeOfDayUsage] = _timeOfDayUsageEnumValue.ToString();
            jObject.AddValueProperty(JsonElementNameTimeOfDayIsUTC, _isDateTimeUTC, settings: settings);
            jObject[JsonElementNameDateTimeSynchronizeUsage] = _synchronizationTypeOfDateTimeEnumValue.ToString();
            jObject.AddValueProperty(JsonElementNameDefaultCapacity, _defaultCapacity, settings: settings);
        }

        /// <summary>
        /// The cutoff is read through a local. The field is cleared to null first and set only when
        /// TrySetSimpleMember reports success, so JSON without the key leaves the cutoff unset
        /// instead of keeping an earlier value.
        /// </summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            _nullableDoubleDefaultCutoff = null;
            double cutOffDefaultValue = SentinelDoubleValueForNull;
            if (jObject.TrySetSimpleMember(JsonElementNameDefaultCutoff, ref cutOffDefaultValue))
            {
                _nullableDoubleDefaultCutoff = cutOffDefaultValue;
            }

            jObject.TrySetEnumMember(JsonElementNameOutputLines, ref _outputLinesEnumValue);
            jObject.TrySetEnumMember(JsonElementNameTravelDirection, ref _travelDirectionEnumValue);
            jObject.TrySetEnumMember(JsonElementNameImpedanceTransformation, ref _impedanceTransformationTypeEnumValue);
            jObject.TrySetSimpleMember(JsonElementNameNumberFacilitiesToLocate, ref _numberFacilitiesToLocate);
            jObject.TrySetEnumMember(JsonElementNameProblemType, ref _problemTypeEnumValue);
            jObject.TrySetSimpleMember(JsonElementNameTargetMarketSharePercentage, ref _targetMarketSharePercentage);
            jObject.TrySetSimpleMember(JsonElementNameTransformationParameter, ref _transformationParameter);
            jObject.TrySetSimpleMember(JsonElementNameTimeOfDayIsUTC, ref _isDateTimeUTC);

            // The time is read into a local so its kind can be forced to Unspecified before it is
            // stored; when the helper does not report success, _dateTime is left as it was.
            DateTime dateTime = default(DateTime);
            if (jObject.TrySetDateMember(JsonElementNameTimeOfDay, ref dateTime))
            {
                _dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
            }
            jObject.TrySetEnumMember(JsonElementNameTimeOfDayUsage, ref _timeOfDayUsageEnumValue);
            jObject.TrySetEnumMember(JsonElementNameDateTimeSynchronizeUsage, ref _synchronizationTypeOfDateTimeEnumValue);
            jObject.TrySetSimpleMember(JsonElementNameDefaultCapacity, ref _defaultCapacity);
        }

        /// <summary>
        /// Builds an instance from JSON text; settings is optional and passed unchanged to
        /// JsonUtils.
        /// </summary>
        public static NALocationAllocationSolver FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<NALocationAllocationSolver>(json, settings);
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
