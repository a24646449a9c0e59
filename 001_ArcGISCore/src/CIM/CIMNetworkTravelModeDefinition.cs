/*
 * Describes a network travel mode: its name, type and description; the attribute names used for
 * impedance, time, distance and restrictions; per-attribute parameter values; hierarchy and U-turn
 * settings; and an output geometry precision given as a flag, a value and a linear unit. The
 * object moves through XML, JSON and a binary stream, and each writer handles the base CIMObject
 * data first and then the thirteen members in one fixed order. Nested parameter values are
 * CIMObjects handled by the CIM array helpers, while the precision unit is a geometry LinearUnit
 * handled by geometry and unit helpers. Setters raise change notifications named after the XML
 * elements, while all deserialization paths assign fields directly and raise none.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMNetworkTravelModeDefinition : CIMObject
	{
		/// <summary>
		/// Each name serves both as the XML tag and as the property name passed to
		/// RaisePropertyChanged by the matching setter.
		/// </summary>
		private const string _xml_element_Name = @"Name";
		private const string _xml_element_ModeType = @"ModeType";
		private const string _xml_element_Description = @"Description";
		private const string _xml_element_ImpedanceAttributeName = @"ImpedanceAttributeName";
		private const string _xml_element_TimeAttributeName = @"TimeAttributeName";
		private const string _xml_element_DistanceAttributeName = @"DistanceAttributeName";
		private const string _xml_element_RestrictionAttributeNames = @"RestrictionAttributeNames";
		private const string _xml_element_AttributeParameterValues = @"AttributeParameterValues";
		private const string _xml_element_UseHierarchy = @"UseHierarchy";
		private const string _xml_element_UTurnAtJunctionsPolicy = @"UTurnAtJunctionsPolicy";
		private const string _xml_element_UseOutputGeometryPrecision = @"UseOutputGeometryPrecision";
		private const string _xml_element_OutputGeometryPrecisionValue = @"OutputGeometryPrecisionValue";
		private const string _xml_element_OutputGeometryPrecisionUnits = @"OutputGeometryPrecisionUnits";

		private string _name;
		public string Name
		{
			get { return _name; }
			set
			{
				this._name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}

		private string _modeType;
		public string ModeType
		{
			get { return _modeType; }
			set
			{
				this._modeType = value;
				RaisePropertyChanged(_xml_element_ModeType);
			}
		}

		private string _description;
		public string Description
		{
			get { return _description; }
			set
			{
				this._description = value;
				RaisePropertyChanged(_xml_element_Description);
			}
		}

		private string _impedanceAttributeName;
		public string ImpedanceAttributeName
		{
			get { return _impedanceAttributeName; }
			set
			{
				this._impedanceAttributeName = value;
				RaisePropertyChanged(_xml_element_ImpedanceAttributeName);
			}
		}

		private string _timeAttributeName;
		public string TimeAttributeName
		{
			get { return _timeAttributeName; }
			set
			{
				this._timeAttributeName = value;
				RaisePropertyChanged(_xml_element_TimeAttributeName);
			}
		}

		private string _distanceAttributeName;
		public string DistanceAttributeName
		{
			get { return _distanceAttributeName; }
			set
			{
				this._distanceAttributeName = value;
				RaisePropertyChanged(_xml_element_DistanceAttributeName);
			}
		}

		/// <summary>
		/// The array reference is stored and returned as is; writing into its elements raises no
		/// change notification, because only the setter calls RaisePropertyChanged.
		/// </summary>
		private string[] _restrictionAttributeNames;
		public string[] RestrictionAttributeNames
		{
			get { return _restrictionAttributeNames; }
			set
			{
				this._restrictionAttributeNames = value;
				RaisePropertyChanged(_xml_element_RestrictionAttributeNames);
			}
		}

		/// <summary>
		/// These elements are themselves CIMObjects, so every format serializes them through the
		/// CIM object array helpers rather than the simple-value ones used for
		/// RestrictionAttributeNames.
		/// </summary>
		private CIMNetworkAttributeParameterDefinitionValue[] _attributeParameterValues;
		public CIMNetworkAttributeParameterDefinitionValue[] AttributeParameterValues
		{
			get { return _attributeParameterValues; }
			set
			{
				this._attributeParameterValues = value;
				RaisePropertyChanged(_xml_element_AttributeParameterValues);
			}
		}

		private bool _useHierarchy;
		public bool UseHierarchy
		{
			get { return _useHierarchy; }
			set
			{
				this._useHierarchy = value;
				RaisePropertyChanged(_xml_element_UseHierarchy);
			}
		}

		/// <summary>
		/// JSON stores this enum as its member name, and the binary stream stores it as its Int32
		/// value, so renaming members affects JSON and renumbering them affects binary data.
		/// </summary>
		private esriNetworkForwardStarBacktrack _uTurnAtJunctionsPolicy;
		public esriNetworkForwardStarBacktrack UTurnAtJunctionsPolicy
		{
			get { return _uTurnAtJunctionsPolicy; }
			set
			{
				this._uTurnAtJunctionsPolicy = value;
				RaisePropertyChanged(_xml_element_UTurnAtJunctionsPolicy);
			}
		}

		private bool _useOutputGeometryPrecision;
		public bool UseOutputGeometryPrecision
		{
			get { return _useOutputGeometryPrecision; }
			set
			{
				this._useOutputGeometryPrecision = value;
				RaisePropertyChanged(_xml_element_UseOutputGeometryPrecision);
			}
		}

		/// <summary>
		/// Stored independently of UseOutputGeometryPrecision and the unit; nothing here checks the
		/// three against each other, and each is written as is.
		/// </summary>
		private double _outputGeometryPrecisionValue;
		public double OutputGeometryPrecisionValue
		{
			get { return _outputGeometryPrecisionValue; }
			set
			{
				this._outputGeometryPrecisionValue = value;
				RaisePropertyChanged(_xml_element_OutputGeometryPrecisionValue);
			}
		}

		/// <summary>
		/// A geometry unit rather than a CIMObject, so XML, JSON and binary each use a unit- or
		/// geometry-specific helper for it.
		/// </summary>
		private LinearUnit _outputGeometryPrecisionUnits;
		public LinearUnit OutputGeometryPrecisionUnits
		{
			get { return _outputGeometryPrecisionUnits; }
			set
			{
				this._outputGeometryPrecisionUnits = value;
				RaisePropertyChanged(_xml_element_OutputGeometryPrecisionUnits);
			}
		}

		#region XmlIO
		/// <summary>
		/// Dispatches on the element name, so the order of elements in the XML does not matter; the
		/// base class gets the first chance, and an unmatched name returns false.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ModeType)
			{
				_modeType = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Description)
			{
				_description = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ImpedanceAttributeName)
			{
				_impedanceAttributeName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_TimeAttributeName)
			{
				_timeAttributeName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_DistanceAttributeName)
			{
				_distanceAttributeName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_RestrictionAttributeNames)
			{
				// Plain strings go through the simple array reader, while the parameter values
				// below use ReadCIMArrayElement, which builds
				// CIMNetworkAttributeParameterDefinitionValue instances.
				_restrictionAttributeNames = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_AttributeParameterValues)
			{
				_attributeParameterValues = reader.ReadCIMArrayElement<CIMNetworkAttributeParameterDefinitionValue>();
				return true;
			}
			if (reader.Name == _xml_element_UseHierarchy)
			{
				_useHierarchy = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_UTurnAtJunctionsPolicy)
			{
				// The enum is read through the same basic-element helper as strings and bools,
				// with the enum type as its type argument.
				_uTurnAtJunctionsPolicy = reader.ReadBasicElement<esriNetworkForwardStarBacktrack>();
				return true;
			}
			if (reader.Name == _xml_element_UseOutputGeometryPrecision)
			{
				_useOutputGeometryPrecision = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_OutputGeometryPrecisionValue)
			{
				_outputGeometryPrecisionValue = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_OutputGeometryPrecisionUnits)
			{
				// The unit needs the geometry reader, pairing with WriteGeometryElement in
				// WriteXmlElements.
				_outputGeometryPrecisionUnits = reader.ReadGeometryElement<LinearUnit>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Emits elements in declaration order after the base elements; ReadXmlElement matches by
		/// name, so this order only sets the document layout.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Name, _name, false);
			writer.WriteElement(_xml_element_ModeType, _modeType, false);
			writer.WriteElement(_xml_element_Description, _description, false);
			writer.WriteElement(_xml_element_ImpedanceAttributeName, _impedanceAttributeName, false);
			writer.WriteElement(_xml_element_TimeAttributeName, _timeAttributeName, false);
			writer.WriteElement(_xml_element_DistanceAttributeName, _distanceAttributeName, false);
			writer.WriteArrayElement(_xml_element_RestrictionAttributeNames, _restrictionAttributeNames, false);
			writer.WriteArrayElement(_xml_element_AttributeParameterValues, _attributeParameterValues, false);
			writer.WriteElement(_xml_element_UseHierarchy, _useHierarchy, false);
			writer.WriteElement(_xml_element_UTurnAtJunctionsPolicy, _uTurnAtJunctionsPolicy, false);
			writer.WriteElement(_xml_element_UseOutputGeometryPrecision, _useOutputGeometryPrecision, false);
			writer.WriteElement(_xml_element_OutputGeometryPrecisionValue, _outputGeometryPrecisionValue, false);
			writer.WriteGeometryElement(_xml_element_OutputGeometryPrecisionUnits, _outputGeometryPrecisionUnits, false);
		}
		#endregion

		#region JSON IO

		private const string _json_property_name = @"name";
		private const string _json_property_modeType = @"modeType";
		private const string _json_property_description = @"description";
		private const string _json_property_impedanceAttributeName = @"impedanceAttributeName";
		private const string _json_property_timeAttributeName = @"timeAttributeName";
		private const string _json_property_distanceAttributeName = @"distanceAttributeName";
		private const string _json_property_restrictionAttributeNames = @"restrictionAttributeNames";
		private const string _json_property_attributeParameterValues = @"attributeParameterValues";
		private const string _json_property_useHierarchy = @"useHierarchy";
		private const string _json_property_uTurnAtJunctionsPolicy = @"uTurnAtJunctionsPolicy";
		private const string _json_property_useOutputGeometryPrecision = @"useOutputGeometryPrecision";
		private const string _json_property_outputGeometryPrecisionValue = @"outputGeometryPrecisionValue";
		private const string _json_property_outputGeometryPrecisionUnits = @"outputGeometryPrecisionUnits";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddValueProperty(_json_property_modeType, _modeType, true);
			jObject.AddValueProperty(_json_property_description, _description, true);
			jObject.AddValueProperty(_json_property_impedanceAttributeName, _impedanceAttributeName, true);
			jObject.AddValueProperty(_json_property_timeAttributeName, _timeAttributeName, true);
			jObject.AddValueProperty(_json_property_distanceAttributeName, _distanceAttributeName, true);
			// The string array and the object array use different helpers, matching
			// TrySetSimpleArrayMember and TrySetCIMObjectArrayMember in Deserialize.
			jObject.AddSimpleArrayProperty(_json_property_restrictionAttributeNames, _restrictionAttributeNames);
			jObject.AddCIMObjectArrayProperty(_json_property_attributeParameterValues, _attributeParameterValues, settings);
			jObject.AddValueProperty(_json_property_useHierarchy, _useHierarchy, false, settings);
			// Set through the indexer rather than AddValueProperty, so the key is always present
			// and holds the enum's ToString text; an Int32 with no named member would appear as
			// its digits, for example "7". Deserialize reads it back with TrySetEnumMember.
			jObject[_json_property_uTurnAtJunctionsPolicy] = _uTurnAtJunctionsPolicy.ToString();
			jObject.AddValueProperty(_json_property_useOutputGeometryPrecision, _useOutputGeometryPrecision, false, settings);
			jObject.AddValueProperty(_json_property_outputGeometryPrecisionValue, _outputGeometryPrecisionValue, 0.0, settings);
			// The LinearUnit is written as an external object, and Deserialize reads it back
			// through ProJsonUtils.TrySetExternalObjectMember.
			jObject.AddExternalObjectProperty(_json_property_outputGeometryPrecisionUnits, _outputGeometryPrecisionUnits, settings);
		}

		/// <summary>
		/// Looks up each member by the same camelCase constant that Serialize writes.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_modeType, ref _modeType);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_description, ref _description);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_impedanceAttributeName, ref _impedanceAttributeName);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_timeAttributeName, ref _timeAttributeName);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_distanceAttributeName, ref _distanceAttributeName);
			JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_restrictionAttributeNames, ref _restrictionAttributeNames);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_attributeParameterValues, ref _attributeParameterValues, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_useHierarchy, ref _useHierarchy);
			JsonUtils.TrySetEnumMember(jObject, _json_property_uTurnAtJunctionsPolicy, ref _uTurnAtJunctionsPolicy);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_useOutputGeometryPrecision, ref _useOutputGeometryPrecision);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_outputGeometryPrecisionValue, ref _outputGeometryPrecisionValue);
			ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_outputGeometryPrecisionUnits, ref _outputGeometryPrecisionUnits);
		}

		public static new CIMNetworkTravelModeDefinition FromJson(string json, JsonDeserializationSettings settings = null) { return JsonUtils.FromJson<CIMNetworkTravelModeDefinition>(json, settings); }

		public override string ToJson(JsonSerializationSettings settings = null) { return JsonUtils.ToJson(this, settings); }
		public new CIMNetworkTravelModeDefinition Clone() { return ProJsonUtils.Clone(this); }
		#endregion

		#region Binary IO
		/// <summary>
		/// The stream has no field names, so the reads must follow Serialize exactly. After the six
		/// length-prefixed strings come the string array, the parameter array, a variant bool, a
		/// 4-byte Int32 policy, another variant bool, an 8-byte double and the unit. Inserting or
		/// dropping a read anywhere shifts every later field. No CLSID is read, so any GUID must be
		/// consumed before this call.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);

			this._name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._modeType = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._impedanceAttributeName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._timeAttributeName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._distanceAttributeName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._restrictionAttributeNames = BinaryUtil.ReadStringArray(reader);
			// The array and, below, the unit are filled through ref parameters instead of a return
			// value.
			BinaryUtil.ReadCIMObjectArray(ref _attributeParameterValues, reader);
			this._useHierarchy = BinaryUtil.ReadVariantBool(reader, true);
			// The cast accepts any Int32, including values with no named member.
			this._uTurnAtJunctionsPolicy = (esriNetworkForwardStarBacktrack)reader.ReadInt32();
			this._useOutputGeometryPrecision = BinaryUtil.ReadVariantBool(reader, true);
			// BinaryReader.ReadDouble consumes 8 bytes, pairing with writer.Write(double) in
			// Serialize.
			this._outputGeometryPrecisionValue = reader.ReadDouble();
			BinaryUtil.ReadUnit(ref _outputGeometryPrecisionUnits, reader);
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The GUID is written once at the front; the base call passes false so it is not
			// repeated.
			if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_modeType, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_impedanceAttributeName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_timeAttributeName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_distanceAttributeName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteSimpleArray(_restrictionAttributeNames, writer);
			BinaryUtil.WriteCIMObjectArray(_attributeParameterValues, writer);
			BinaryUtil.WriteVariantBool(_useHierarchy, writer);
			// Convert.ToInt32 turns the enum into the 4-byte integer that Deserialize reads with
			// ReadInt32 and casts back.
			writer.Write(Convert.ToInt32(_uTurnAtJunctionsPolicy));
			BinaryUtil.WriteVariantBool(_useOutputGeometryPrecision, writer);
			writer.Write(_outputGeometryPrecisionValue);
			BinaryUtil.WriteUnit(_outputGeometryPrecisionUnits, writer);
		}

		/// <summary>
		/// Marks this type in the binary stream when Serialize is called with writeCLSID true.
		/// </summary>
		internal static new Guid CLSID { get; } = new Guid(3452044353U, 41225, 17534, 178, 43, 187, 207, 135, 50, 41, 18);
		#endregion
	}
}
