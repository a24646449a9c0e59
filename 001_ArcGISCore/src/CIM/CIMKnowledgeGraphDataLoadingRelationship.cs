/*
 * Holds one named relationship record for data loading: source and target entity names, a
 * relationship type given directly or by expression, a property array and a merge flag. It
 * converts that record to and from XML, JSON and a binary stream. Source and target are plain
 * strings, so nothing here checks that they name an existing object. Each setter stores its field
 * and raises a notification named by the XML element, while the readers assign fields directly.
 * Every format handles the base first and then the eight fields in one fixed order, which the
 * binary reader must follow exactly.
 */
using System;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#nullable disable

namespace ArcGIS.Core.CIM
{
	public  class CIMKnowledgeGraphDataLoadingRelationship : CIMObject 
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CIMKnowledgeGraphDataLoadingRelationship"/> class.
		/// </summary>
		public CIMKnowledgeGraphDataLoadingRelationship() {}


		#region Persistence 

		/// <summary>
		/// Class id written ahead of the binary payload when Serialize is asked to. Changing it
		/// means old streams carry an id this class no longer writes.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0x0F525DC3u, 0xD393, 0x48F4, 0x93, 0x58, 0x2D, 0xAE, 0xA1, 0xD2, 0x2F, 0x9D);
		#endregion Persistence

		#endregion Constructors

		#region Fields
		/// <summary>
		/// XML element names; they double as the notification names in the setters, so renaming one
		/// affects both.
		/// </summary>
		private const string _xml_element_Name = @"Name";
		private const string _xml_element_SourceEntityName = @"SourceEntityName";
		private const string _xml_element_RelationshipType = @"RelationshipType";
		private const string _xml_element_TypeIsFieldName = @"TypeIsFieldName";
		private const string _xml_element_RelationshipTypeExpression = @"RelationshipTypeExpression";
		private const string _xml_element_TargetEntityName = @"TargetEntityName";
		private const string _xml_element_Properties = @"Properties";
		private const string _xml_element_Merge = @"Merge";

		/// <summary>
		/// JSON keys, the camelCase counterparts of the XML names.
		/// </summary>
		private const string _json_property_name = @"name";
		private const string _json_property_sourceEntityName = @"sourceEntityName";
		private const string _json_property_relationshipType = @"relationshipType";
		private const string _json_property_typeIsFieldName = @"typeIsFieldName";
		private const string _json_property_relationshipTypeExpression = @"relationshipTypeExpression";
		private const string _json_property_targetEntityName = @"targetEntityName";
		private const string _json_property_properties = @"properties";
		private const string _json_property_merge = @"merge";
		/// <summary>
		/// Backing fields; the strings and references start null and the bools start false.
		/// </summary>
		private string _name;
		private string _sourceEntityName;
		private string _relationshipType;
		private bool _typeIsFieldName;
		private CIMExpressionInfo _relationshipTypeExpression;
		/// <summary>
		/// Stored after the type expression in every format, not beside SourceEntityName; the
		/// binary reader depends on that position.
		/// </summary>
		private string _targetEntityName;
		private CIMKnowledgeGraphProperty[] _properties;
		private bool _merge;
		#endregion Fields

		#region Properties
		public string Name
		{
			get { return _name; }
			// Notifies on every assignment without comparing with the old value. The other setters
			// behave the same way.
			set 
			{ 
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}
		public string SourceEntityName
		{
			get { return _sourceEntityName; }
			set 
			{ 
				_sourceEntityName = value;
				RaisePropertyChanged(_xml_element_SourceEntityName);
			}
		}
		public string RelationshipType
		{
			get { return _relationshipType; }
			set 
			{ 
				_relationshipType = value;
				RaisePropertyChanged(_xml_element_RelationshipType);
			}
		}
		/// <summary>
		/// Nothing here links TypeIsFieldName, RelationshipType and RelationshipTypeExpression;
		/// setting one neither clears nor checks the others.
		/// </summary>
		public bool TypeIsFieldName
		{
			get { return _typeIsFieldName; }
			set 
			{ 
				_typeIsFieldName = value;
				RaisePropertyChanged(_xml_element_TypeIsFieldName);
			}
		}
		public CIMExpressionInfo RelationshipTypeExpression
		{
			get { return _relationshipTypeExpression; }
			set 
			{ 
				_relationshipTypeExpression = value;
				RaisePropertyChanged(_xml_element_RelationshipTypeExpression);
			}
		}
		public string TargetEntityName
		{
			get { return _targetEntityName; }
			set 
			{ 
				_targetEntityName = value;
				RaisePropertyChanged(_xml_element_TargetEntityName);
			}
		}
		public CIMKnowledgeGraphProperty[] Properties
		{
			get { return _properties; }
			// The array is kept by reference, so changing its elements raises no notification;
			// only assigning a new array does.
			set 
			{ 
				_properties = value;
				RaisePropertyChanged(_xml_element_Properties);
			}
		}
		public bool Merge
		{
			get { return _merge; }
			set 
			{ 
				_merge = value;
				RaisePropertyChanged(_xml_element_Merge);
			}
		}
		#endregion Properties

		#region Formatters

		#region XML

		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// Base elements get the first chance. False means the element matched none of these
			// names and is left for the caller.
			if (base.ReadXmlElement(reader))
				return true;

			// Matching is by element name, so element order in the XML does not matter on read.
			if (reader.Name == _xml_element_Name) { _name = reader.ReadBasicElement<string>(); return true; }
			if (reader.Name == _xml_element_SourceEntityName) { _sourceEntityName = reader.ReadBasicElement<string>(); return true; }
			if (reader.Name == _xml_element_RelationshipType) { _relationshipType = reader.ReadBasicElement<string>(); return true; }
			if (reader.Name == _xml_element_TypeIsFieldName) { _typeIsFieldName = reader.ReadBasicElement<bool>(); return true; }
			if (reader.Name == _xml_element_RelationshipTypeExpression) { _relationshipTypeExpression = reader.ReadCIMElement<CIMExpressionInfo>(); return true; }
			if (reader.Name == _xml_element_TargetEntityName) { _targetEntityName = reader.ReadBasicElement<string>(); return true; }
			if (reader.Name == _xml_element_Properties) { _properties = reader.ReadCIMArrayElement<CIMKnowledgeGraphProperty>(); return true; }
			if (reader.Name == _xml_element_Merge) { _merge = reader.ReadBasicElement<bool>(); return true; }

			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// N.B. Call the base to ensure any inherited stuff is written out..
			base.WriteXmlElements(writer);

			// Written in a fixed order after the base elements. Nested objects and the array use
			// their own writer helpers.
			writer.WriteElement<string>(_xml_element_Name, _name, false);
			writer.WriteElement<string>(_xml_element_SourceEntityName, _sourceEntityName, false);
			writer.WriteElement<string>(_xml_element_RelationshipType, _relationshipType, false);
			writer.WriteElement<bool>(_xml_element_TypeIsFieldName, _typeIsFieldName, false);
			writer.WriteElement<CIMExpressionInfo>(_xml_element_RelationshipTypeExpression, _relationshipTypeExpression, false);
			writer.WriteElement<string>(_xml_element_TargetEntityName, _targetEntityName, false);
			writer.WriteArrayElement<CIMKnowledgeGraphProperty>(_xml_element_Properties, _properties, false);
			writer.WriteElement<bool>(_xml_element_Merge, _merge, false);
		}

		#endregion XML

		#region JSON

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// String members pass true as the third argument, while bools pass false plus the
			// settings. New members should follow the pattern for their kind.
			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddValueProperty(_json_property_sourceEntityName, _sourceEntityName, true);
			jObject.AddValueProperty(_json_property_relationshipType, _relationshipType, true);
			jObject.AddValueProperty(_json_property_typeIsFieldName, _typeIsFieldName, false, settings);
			// The expression and the property array go through the CIM object helpers with the
			// settings, unlike the plain strings.
			jObject.AddCIMObjectProperty(_json_property_relationshipTypeExpression, _relationshipTypeExpression, settings);
			jObject.AddValueProperty(_json_property_targetEntityName, _targetEntityName, true);
			jObject.AddCIMObjectArrayProperty(_json_property_properties, _properties, settings);
			jObject.AddValueProperty(_json_property_merge, _merge, false, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Each key is looked up individually, so key order in the JSON text is irrelevant.
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_sourceEntityName, ref _sourceEntityName);
			jObject.TrySetSimpleMember(_json_property_relationshipType, ref _relationshipType);
			jObject.TrySetSimpleMember(_json_property_typeIsFieldName, ref _typeIsFieldName);
			jObject.TrySetCIMObjectMember<CIMExpressionInfo>(_json_property_relationshipTypeExpression, ref _relationshipTypeExpression, settings);
			jObject.TrySetSimpleMember(_json_property_targetEntityName, ref _targetEntityName);
			jObject.TrySetCIMObjectArrayMember<CIMKnowledgeGraphProperty>(_json_property_properties, ref _properties, settings);
			jObject.TrySetSimpleMember(_json_property_merge, ref _merge);
		}
		#endregion JSON

		/// <summary>
		/// Deserializes a JSON object from a value.
		/// </summary>
		public static CIMKnowledgeGraphDataLoadingRelationship FromJson(string json, JsonDeserializationSettings settings = null) 
  		{
  			// Typed to this class, so callers get the concrete type back without casting.
  			return JsonUtils.FromJson<CIMKnowledgeGraphDataLoadingRelationship>(json, settings);
  		}
  
  		/// <summary>
  		/// Serializes a JSON object to string value.
  		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null) 
  		{
  			return JsonUtils.ToJson(this, settings);
  		}
  
		/// <summary>
		/// Performs a deep copy of the object.
		/// </summary>
		/// <remarks>Object cannot be null. 'this' object is used to denote starting point of graph walk.</remarks>
		public CIMKnowledgeGraphDataLoadingRelationship Clone()
		{
			// The generic argument fixes the clone's type to this class.
			return ProJsonUtils.Clone<CIMKnowledgeGraphDataLoadingRelationship>(this);
		}

		#region Persistence
		internal override void Deserialize(BinaryReader reader)
		{
			// No class id is read here. Serialize writes it before the base data, so the caller
			// must already be past it.
			base.Deserialize(reader);

			// Reads must mirror Serialize field by field, with the same string size mode; any
			// mismatch shifts every later value.
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_sourceEntityName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_relationshipType = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_typeIsFieldName = BinaryUtil.ReadVariantBool(reader, true);
			// The as-cast yields null rather than throwing when the stored object is of another
			// type.
			_relationshipTypeExpression = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
			// Read after the expression, mirroring Serialize. Moving it next to SourceEntityName
			// in only one of the two methods would misread every field that follows.
			_targetEntityName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// Filled through the ref parameter rather than returned.
			BinaryUtil.ReadCIMObjectArray(ref _properties, reader);
			_merge = BinaryUtil.ReadVariantBool(reader, true);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the class id. The base gets false, so the id appears
			// once, ahead of the base data.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			// The write order here is the binary format. It must stay identical to the read order
			// in Deserialize above.
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_sourceEntityName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_relationshipType, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_typeIsFieldName, writer);
			BinaryUtil.WriteCIMObject(_relationshipTypeExpression, writer);
			BinaryUtil.WriteString(_targetEntityName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObjectArray(_properties, writer);
			BinaryUtil.WriteVariantBool(_merge, writer);
		}
		#endregion Persistence

		#endregion Formatters
	}
}
