/*
 * Holds one named record for knowledge graph data loading: an entity type given directly or by
 * expression, a multiple-type lookup, a property array and a merge flag. It converts that record
 * to and from XML, JSON and a binary stream. Each public property wraps a private field and raises
 * a change notification named after the XML element. Every format handles the base class first and
 * then the seven fields in one fixed order, and the binary reader must consume them in exactly the
 * order the writer emits them. The readers assign fields directly, so loading raises no change
 * notifications.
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
	public  class CIMKnowledgeGraphDataLoadingEntity : CIMObject 
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CIMKnowledgeGraphDataLoadingEntity"/> class.
		/// </summary>
		public CIMKnowledgeGraphDataLoadingEntity() {}


		#region Persistence 

		/// <summary>
		/// Class id that Serialize writes ahead of the binary payload when asked to; it marks this
		/// concrete type in the stream. Changing it means streams written with the old value carry
		/// an id this class no longer writes.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0xAA4F71C2u, 0xFC0B, 0x4040, 0x81, 0xF3, 0x4A, 0x70, 0xEB, 0xA0, 0x26, 0x48);
		#endregion Persistence

		#endregion Constructors

		#region Fields
		/// <summary>
		/// XML element names; they double as the property names passed to RaisePropertyChanged, so
		/// renaming one changes both the XML format and the notification name.
		/// </summary>
		private const string _xml_element_Name = @"Name";
		private const string _xml_element_EntityType = @"EntityType";
		private const string _xml_element_TypeIsFieldName = @"TypeIsFieldName";
		private const string _xml_element_EntityTypeExpression = @"EntityTypeExpression";
		private const string _xml_element_MultipleTypeLookup = @"MultipleTypeLookup";
		private const string _xml_element_Properties = @"Properties";
		private const string _xml_element_Merge = @"Merge";

		/// <summary>
		/// JSON keys, the camelCase counterparts of the XML names, used only by the JSON Serialize
		/// and Deserialize below.
		/// </summary>
		private const string _json_property_name = @"name";
		private const string _json_property_entityType = @"entityType";
		private const string _json_property_typeIsFieldName = @"typeIsFieldName";
		private const string _json_property_entityTypeExpression = @"entityTypeExpression";
		private const string _json_property_multipleTypeLookup = @"multipleTypeLookup";
		private const string _json_property_properties = @"properties";
		private const string _json_property_merge = @"merge";
		/// <summary>
		/// Backing fields; the references start null and the bools start false until a setter or a
		/// reader assigns them.
		/// </summary>
		private string _name;
		private string _entityType;
		private bool _typeIsFieldName;
		private CIMExpressionInfo _entityTypeExpression;
		private CIMKnowledgeGraphMultipleTypeLookup _multipleTypeLookup;
		private CIMKnowledgeGraphProperty[] _properties;
		private bool _merge;
		#endregion Fields

		#region Properties
		public string Name
		{
			get { return _name; }
			// The setter notifies on every assignment, even when the new value equals the old one,
			// because it makes no comparison.
			set 
			{ 
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}
		public string EntityType
		{
			get { return _entityType; }
			set 
			{ 
				_entityType = value;
				RaisePropertyChanged(_xml_element_EntityType);
			}
		}
		public bool TypeIsFieldName
		{
			get { return _typeIsFieldName; }
			set 
			{ 
				_typeIsFieldName = value;
				RaisePropertyChanged(_xml_element_TypeIsFieldName);
			}
		}
		/// <summary>
		/// Nothing in this class links EntityType, TypeIsFieldName and EntityTypeExpression; each
		/// is stored and serialized on its own, so setting one neither clears nor checks the
		/// others.
		/// </summary>
		public CIMExpressionInfo EntityTypeExpression
		{
			get { return _entityTypeExpression; }
			set 
			{ 
				_entityTypeExpression = value;
				RaisePropertyChanged(_xml_element_EntityTypeExpression);
			}
		}
		public CIMKnowledgeGraphMultipleTypeLookup MultipleTypeLookup
		{
			get { return _multipleTypeLookup; }
			set 
			{ 
				_multipleTypeLookup = value;
				RaisePropertyChanged(_xml_element_MultipleTypeLookup);
			}
		}
		public CIMKnowledgeGraphProperty[] Properties
		{
			get { return _properties; }
			// The array is kept by reference, so changing its elements later raises no
			// notification; only assigning a new array does.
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
			// Base elements get the first chance. A true result means the current element was
			// consumed, and false means the name matched none of these and is left for the caller.
			if (base.ReadXmlElement(reader))
				return true;

			// Matching is by element name, so the order of elements in the XML text does not
			// matter on read.
			if (reader.Name == _xml_element_Name) { _name = reader.ReadBasicElement<string>(); return true; }
			if (reader.Name == _xml_element_EntityType) { _entityType = reader.ReadBasicElement<string>(); return true; }
			if (reader.Name == _xml_element_TypeIsFieldName) { _typeIsFieldName = reader.ReadBasicElement<bool>(); return true; }
			if (reader.Name == _xml_element_EntityTypeExpression) { _entityTypeExpression = reader.ReadCIMElement<CIMExpressionInfo>(); return true; }
			if (reader.Name == _xml_element_MultipleTypeLookup) { _multipleTypeLookup = reader.ReadCIMElement<CIMKnowledgeGraphMultipleTypeLookup>(); return true; }
			if (reader.Name == _xml_element_Properties) { _properties = reader.ReadCIMArrayElement<CIMKnowledgeGraphProperty>(); return true; }
			if (reader.Name == _xml_element_Merge) { _merge = reader.ReadBasicElement<bool>(); return true; }

			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// N.B. Call the base to ensure any inherited stuff is written out..
			base.WriteXmlElements(writer);

			// Fields are written in a fixed order after the base elements. Nested objects and the
			// array go through their own writer helpers.
			writer.WriteElement<string>(_xml_element_Name, _name, false);
			writer.WriteElement<string>(_xml_element_EntityType, _entityType, false);
			writer.WriteElement<bool>(_xml_element_TypeIsFieldName, _typeIsFieldName, false);
			writer.WriteElement<CIMExpressionInfo>(_xml_element_EntityTypeExpression, _entityTypeExpression, false);
			writer.WriteElement<CIMKnowledgeGraphMultipleTypeLookup>(_xml_element_MultipleTypeLookup, _multipleTypeLookup, false);
			writer.WriteArrayElement<CIMKnowledgeGraphProperty>(_xml_element_Properties, _properties, false);
			writer.WriteElement<bool>(_xml_element_Merge, _merge, false);
		}

		#endregion XML

		#region JSON

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// String members pass true as the third argument, and bools pass false plus the
			// settings; a new member of either kind should follow the same pattern.
			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddValueProperty(_json_property_entityType, _entityType, true);
			jObject.AddValueProperty(_json_property_typeIsFieldName, _typeIsFieldName, false, settings);
			// Nested objects and the property array are handed to the CIM object helpers together
			// with the settings, unlike the plain strings.
			jObject.AddCIMObjectProperty(_json_property_entityTypeExpression, _entityTypeExpression, settings);
			jObject.AddCIMObjectProperty(_json_property_multipleTypeLookup, _multipleTypeLookup, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_properties, _properties, settings);
			jObject.AddValueProperty(_json_property_merge, _merge, false, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Each member is looked up by its own key, so key order in the JSON text is
			// irrelevant.
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_entityType, ref _entityType);
			jObject.TrySetSimpleMember(_json_property_typeIsFieldName, ref _typeIsFieldName);
			jObject.TrySetCIMObjectMember<CIMExpressionInfo>(_json_property_entityTypeExpression, ref _entityTypeExpression, settings);
			jObject.TrySetCIMObjectMember<CIMKnowledgeGraphMultipleTypeLookup>(_json_property_multipleTypeLookup, ref _multipleTypeLookup, settings);
			jObject.TrySetCIMObjectArrayMember<CIMKnowledgeGraphProperty>(_json_property_properties, ref _properties, settings);
			jObject.TrySetSimpleMember(_json_property_merge, ref _merge);
		}
		#endregion JSON

		/// <summary>
		/// Deserializes a JSON object from a value.
		/// </summary>
		public static CIMKnowledgeGraphDataLoadingEntity FromJson(string json, JsonDeserializationSettings settings = null) 
  		{
  			// Typed to this class, so callers get the concrete type back without casting.
  			return JsonUtils.FromJson<CIMKnowledgeGraphDataLoadingEntity>(json, settings);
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
		public CIMKnowledgeGraphDataLoadingEntity Clone()
		{
			// The generic argument fixes the clone's type to this class, so the result needs no
			// cast.
			return ProJsonUtils.Clone<CIMKnowledgeGraphDataLoadingEntity>(this);
		}

		#region Persistence
		internal override void Deserialize(BinaryReader reader)
		{
			// No class id is read here. Serialize writes it before the base data, so the caller
			// must already have consumed it before calling this method.
			base.Deserialize(reader);

			// Reads must mirror Serialize field by field, with the same string size mode; a
			// missing or reordered read shifts every later value in the stream.
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_entityType = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_typeIsFieldName = BinaryUtil.ReadVariantBool(reader, true);
			// The as-cast yields null instead of throwing if the stored object is of another type.
			_entityTypeExpression = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
			_multipleTypeLookup = BinaryUtil.ReadCIMObject(reader) as CIMKnowledgeGraphMultipleTypeLookup;
			// The array is filled through the ref parameter rather than returned.
			BinaryUtil.ReadCIMObjectArray(ref _properties, reader);
			_merge = BinaryUtil.ReadVariantBool(reader, true);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the class id. The base is always called with false,
			// so the id appears once, ahead of the base data.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_entityType, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_typeIsFieldName, writer);
			BinaryUtil.WriteCIMObject(_entityTypeExpression, writer);
			BinaryUtil.WriteCIMObject(_multipleTypeLookup, writer);
			BinaryUtil.WriteCIMObjectArray(_properties, writer);
			BinaryUtil.WriteVariantBool(_merge, writer);
		}
		#endregion Persistence

		#endregion Formatters
	}
}
