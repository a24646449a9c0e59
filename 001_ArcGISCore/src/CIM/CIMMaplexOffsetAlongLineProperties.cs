using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Settings for offsetting a label along a line. The XML, JSON and binary paths must all list
	/// the fields in the same order and with the same defaults.
	/// </summary>
	public class CIMMaplexOffsetAlongLineProperties : CIMObject
	{
		/// <summary>
		/// Identifies this type in the binary stream; it is written only when writeCLSID is true.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(3851878062,(ushort)63151,(ushort)17981,(byte)186,(byte)111,(byte)233,(byte)241,(byte)254,(byte)126,(byte)220,(byte)69);

		#region Constructor
		public CIMMaplexOffsetAlongLineProperties()
			: base()
		{
		}
		#endregion

		#region Public Properties
		private const string _xml_element_PlacementMethod = "PlacementMethod";
		private const string _xml_element_LabelAnchorPoint = "LabelAnchorPoint";
		private const string _xml_element_Distance = "Distance";
		private const string _xml_element_Tolerance = "Tolerance";
		private const string _xml_element_DistanceUnit = "DistanceUnit";
		private const string _xml_element_UseLineDirection = "UseLineDirection";

		/// <summary>
		/// The offset along a line method.
		/// </summary>
		public MaplexOffsetAlongLineMethod PlacementMethod
		{
			get => _placementMethod;
			set
			{
				_placementMethod = value;
				RaisePropertyChanged(_xml_element_PlacementMethod);
			}
		}
		private MaplexOffsetAlongLineMethod _placementMethod;

		/// <summary>
		/// How to compute a surrogate for an actual line label anchor point.
		/// </summary>
		public MaplexLabelAnchorPoint LabelAnchorPoint
		{
			get => _labelAnchorPoint;
			set
			{
				_labelAnchorPoint = value;
				RaisePropertyChanged(_xml_element_LabelAnchorPoint);
			}
		}
		private MaplexLabelAnchorPoint _labelAnchorPoint;

		/// <summary> 
		/// The offset distance along the line.
		/// </summary>
		public double Distance
		{
			get => _distance;
			set
			{
				_distance = value;
				RaisePropertyChanged(_xml_element_Distance);
			}
		}
		/// <summary>
		/// Distance and tolerance default to 0, which is also the default the JSON writer uses, so
		/// zeros may be left out of JSON and read back as 0.
		/// </summary>
		private double _distance;

		/// <summary> 
		/// Tolerance for Distance properties. 
		/// </summary> 
		public double Tolerance
		{
			get => _tolerance;
			set
			{
				_tolerance = value;
				RaisePropertyChanged(_xml_element_Tolerance);
			}
		}
		private double _tolerance;

		/// <summary> 
		/// Unit measure for the offset distance. 
		/// </summary>
		public MaplexUnit DistanceUnit
		{
			get => _distanceUnit;
			set
			{
				_distanceUnit = value;
				RaisePropertyChanged(_xml_element_DistanceUnit);
			}
		}
		/// <summary>
		/// Defaults to Percentage rather than the first enum value; since the JSON writer always
		/// writes its name, this default matters only when the property is absent.
		/// </summary>
		private MaplexUnit _distanceUnit = MaplexUnit.Percentage;

		/// <summary> 
		/// True if line direction is used for prioritization, false if not.
		/// </summary> 
		public bool UseLineDirection
		{
			get => _useLineDirection;
			set
			{
				_useLineDirection = value;
				RaisePropertyChanged(_xml_element_UseLineDirection);
			}
		}
		/// <summary>
		/// The true default is repeated in the JSON writer and the binary reader.
		/// </summary>
		private bool _useLineDirection = true;
		#endregion Public Properties

		#region Internal XML Methods
		/// <summary>
		/// Read xml element from CIM xml
		/// </summary>
		/// <param name="reader">xml reader</param>
		/// <returns>true if the element has been read from the xml</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are matched first; field assignment bypasses the change notices.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_PlacementMethod)
			{
				this._placementMethod = reader.ReadBasicElement<MaplexOffsetAlongLineMethod>();
				return true;
			}

			if (reader.Name == _xml_element_LabelAnchorPoint)
			{
				this._labelAnchorPoint = reader.ReadBasicElement<MaplexLabelAnchorPoint>();
				return true;
			}

			if (reader.Name == _xml_element_Distance)
			{
				this._distance = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_Tolerance)
			{
				this._tolerance = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_DistanceUnit)
			{
				this._distanceUnit = reader.ReadBasicElement<MaplexUnit>();
				return true;
			}

			if (reader.Name == _xml_element_UseLineDirection)
			{
				this._useLineDirection = reader.ReadBasicElement<bool>();
				return true;
			}

			// Unrecognized elements are left to the caller and change no field.
			return false;
		}

		/// <summary>
		/// Write CIM xml elements to XML
		/// </summary>
		/// <param name="writer">xml writer</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<MaplexOffsetAlongLineMethod>(_xml_element_PlacementMethod, _placementMethod, false);
			writer.WriteElement<MaplexLabelAnchorPoint>(_xml_element_LabelAnchorPoint, _labelAnchorPoint, false);
			writer.WriteElement<double>(_xml_element_Distance, _distance, false);
			writer.WriteElement<double>(_xml_element_Tolerance, _tolerance, false);
			writer.WriteElement<MaplexUnit>(_xml_element_DistanceUnit, _distanceUnit, false);
			writer.WriteElement<bool>(_xml_element_UseLineDirection, _useLineDirection, false);
		}
		#endregion Internal XML Methods

		#region Internal JSON Methods
		private const string _json_property_placementMethod = "placementMethod";
		private const string _json_property_labelAnchorPoint = "labelAnchorPoint";
		private const string _json_property_distance = "distance";
		private const string _json_property_tolerance = "tolerance";
		private const string _json_property_distanceUnit = "distanceUnit";
		private const string _json_property_useLineDirection = "useLineDirection";

		/// <summary>
		/// Serialize this object to json
		/// </summary>
		/// <param name="jObject">Json object to serialize to.</param>
		/// <param name="settings">The json serialization settings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The enums are always written by name, so renaming an enum member breaks reading of
			// existing JSON.
			jObject[_json_property_placementMethod] = _placementMethod.ToString();
			jObject[_json_property_labelAnchorPoint] = _labelAnchorPoint.ToString();
			// 0d is the default to compare against; it must stay equal to the field initializer so
			// that an omitted value reads back the same.
			jObject.AddValueProperty(_json_property_distance, _distance, 0d, settings);
			jObject.AddValueProperty(_json_property_tolerance, _tolerance, 0d, settings);
			jObject[_json_property_distanceUnit] = _distanceUnit.ToString();
			jObject.AddValueProperty(_json_property_useLineDirection, _useLineDirection, true, settings);
		}

		/// <summary>
		/// Deserialize this object from json
		/// </summary>
		/// <param name="jObject">Dictionary of json properies.</param>
		/// <param name="settings">The json deserialization settings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Missing or unmatched keys keep the current field values.
			jObject.TrySetEnumMember<MaplexOffsetAlongLineMethod>(_json_property_placementMethod, ref _placementMethod);
			jObject.TrySetEnumMember<MaplexLabelAnchorPoint>(_json_property_labelAnchorPoint, ref _labelAnchorPoint);
			jObject.TrySetSimpleMember<double>(_json_property_distance, ref _distance);
			jObject.TrySetSimpleMember<double>(_json_property_tolerance, ref _tolerance);
			jObject.TrySetEnumMember<MaplexUnit>(_json_property_distanceUnit, ref _distanceUnit);
			jObject.TrySetSimpleMember<bool>(_json_property_useLineDirection, ref _useLineDirection);
		}

		/// <summary>
		/// Parse an instance of a CIMMaplexOffsetAlongLineProperties from json.
		/// </summary>
		/// <param name="json">A json string expected to contain properties of the CIMMaplexOffsetAlongLineProperties to parse.</param>
		/// <param name="settings">(optional) Settings to help with deserializing json content.</param>
		/// <returns>The deserialized object, or null in case of failure.</returns>
		public static CIMMaplexOffsetAlongLineProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMaplexOffsetAlongLineProperties>(json, settings);
		}

		/// <summary>
		/// Serialize this object to json.
		/// </summary>
		/// <param name="settings">(optional) Settings to help with serializing this object.</param>
		/// <returns>A json string containing properties of this object.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Create a copy of this instance.
		/// </summary>
		/// <returns>A copy of this object implemented with a deep copy.</returns>
		public CIMMaplexOffsetAlongLineProperties Clone()
		{
			// A deep copy made through JSON, so it holds only what the JSON methods carry.
			return ProJsonUtils.Clone(this);
		}
		#endregion Internal JSON Methods

		#region Internal Binary Methods
		/// <summary> 
		/// Deserialize CIM primitives from a binary stream
		/// </summary>
		/// <param name="reader">The BinaryReader to read from</param> 
		internal override void Deserialize(BinaryReader reader)
		{
			// CLSID for this type is implied and assumed to have already been read.
			base.Deserialize(reader);
			// The order and sizes must mirror Serialize: three ints and two doubles, then one int
			// and a variant bool.
			this._placementMethod = (MaplexOffsetAlongLineMethod)reader.ReadInt32();
			this._labelAnchorPoint = (MaplexLabelAnchorPoint)reader.ReadInt32();
			this._distance = reader.ReadDouble();
			this._tolerance = reader.ReadDouble();
			this._distanceUnit = (MaplexUnit)reader.ReadInt32();
			// The fallback of true matches the field default.
			this._useLineDirection = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary> 
		/// Serialize CIM primitives to a binary stream
		/// </summary>
		/// <param name="writer">The BinaryWriter to write to</param> 
		/// <param name="writeCLSID">if set to <c>true</c> write the CLSID to the stream.</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			// The base fields go before this type's fields, matching base.Deserialize being called
			// first when reading.
			base.Serialize(writer, false);
			// Convert.ToInt32 stores each enum as 4 bytes to match the ReadInt32 casts.
			writer.Write(System.Convert.ToInt32(this._placementMethod));
			writer.Write(System.Convert.ToInt32(this._labelAnchorPoint));
			writer.Write(this._distance);
			writer.Write(this._tolerance);
			writer.Write(System.Convert.ToInt32(this._distanceUnit));
			this._useLineDirection.WriteVariantBool(writer);
		}
		#endregion Internal Binary Methods
	}
}
