/*
 * Holds a named knowledge graph data loading configuration made of an array of entity definitions,
 * an array of relationship definitions and one missing-data options object, and converts it
 * between the object and XML, JSON and binary. Every format path runs the base class first and
 * then handles name, entities, relationships and options in that same order. The nested items are
 * CIM objects themselves, so each array element and the options object go through the generic CIM
 * object helpers rather than being handled as plain values. Setters raise a change notification
 * named by the matching XML element.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMKnowledgeGraphDataLoadingConfiguration : CIMObject
	{ 
		#region Constants
		private const string _xml_element_Name = "Name";
		private const string _xml_element_Entities = "Entities";
		private const string _xml_element_Relationships = "Relationships";
		private const string _xml_element_MissingDataOptions = "MissingDataOptions";
		private const string _json_property_name = "name";
		private const string _json_property_entities = "entities";
		private const string _json_property_relationships = "relationships";
		private const string _json_property_missingDataOptions = "missingDataOptions";
		#endregion

		#region Members
		/// <summary>
		/// The constructor sets nothing, so the name, both arrays and the options stay null until
		/// assigned or read. No empty arrays are created here.
		/// </summary>
		private string _name;
		private CIMKnowledgeGraphDataLoadingEntity[] _entities;
		private CIMKnowledgeGraphDataLoadingRelationship[] _relationships;
		private CIMKnowledgeGraphDataLoadingMissingDataOptions _missingDataOptions;
		#endregion

		#region Properties
		public string Name
		{
			get { return _name; }
			set 
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}

		public CIMKnowledgeGraphDataLoadingEntity[] Entities
		{
			get { return _entities; }
			set 
			{
				_entities = value;
				RaisePropertyChanged(_xml_element_Entities);
			}
		}

		public CIMKnowledgeGraphDataLoadingRelationship[] Relationships
		{
			get { return _relationships; }
			set 
			{
				_relationships = value;
				RaisePropertyChanged(_xml_element_Relationships);
			}
		}

		public CIMKnowledgeGraphDataLoadingMissingDataOptions MissingDataOptions
		{
			get { return _missingDataOptions; }
			set 
			{
				_missingDataOptions = value;
				RaisePropertyChanged(_xml_element_MissingDataOptions);
			}
		}
		#endregion

		/// <summary>
		/// Returns true when the base or this class consumes the element. Entities and
		/// Relationships are read as arrays of CIM objects and MissingDataOptions as a single CIM
		/// element. Any other name returns false for the caller to handle. For example, an element
		/// named Relationships fills _relationships and returns true.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;
			
            if (reader.Name == _xml_element_Name)
            {
                // string is the property type
					_name = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_Entities)
            {
                // CIMKnowledgeGraphDataLoadingEntity[] is the property type
					_entities = reader.ReadCIMArrayElement<CIMKnowledgeGraphDataLoadingEntity>();
                return true;
            }
            if (reader.Name == _xml_element_Relationships)
            {
                // CIMKnowledgeGraphDataLoadingRelationship[] is the property type
					_relationships = reader.ReadCIMArrayElement<CIMKnowledgeGraphDataLoadingRelationship>();
                return true;
            }
            if (reader.Name == _xml_element_MissingDataOptions)
            {
                // CIMKnowledgeGraphDataLoadingMissingDataOptions is the property type
					_missingDataOptions = reader.ReadCIMElement<CIMKnowledgeGraphDataLoadingMissingDataOptions>();
                return true;
            }
            return false;
        }
		
		/// <summary>
		/// The order is base, then Name, Entities, Relationships and MissingDataOptions. This is
		/// the same order used by JSON and binary.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
        {
			base.WriteXmlElements(writer);
			
			writer.WriteElement(_xml_element_Name, _name, false);
			writer.WriteArrayElement(_xml_element_Entities, _entities, false);
			writer.WriteArrayElement(_xml_element_Relationships, _relationships, false);
			writer.WriteElement(_xml_element_MissingDataOptions, _missingDataOptions, false);
		}
	
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			
			jObject.AddValueProperty(_json_property_name, _name, true);
			// The entity and relationship arrays are added as arrays of CIM objects, and settings
			// are passed down to the nested items.
			jObject.AddCIMObjectArrayProperty(_json_property_entities, _entities, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_relationships, _relationships, settings);
			jObject.AddCIMObjectProperty(_json_property_missingDataOptions, _missingDataOptions, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			// The nested arrays and the options object take the deserialization settings, while
			// the plain name string does not.
			jObject.TrySetCIMObjectArrayMember(_json_property_entities, ref _entities, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_relationships, ref _relationships, settings);
			jObject.TrySetCIMObjectMember(_json_property_missingDataOptions, ref _missingDataOptions, settings);
		}

		public static CIMKnowledgeGraphDataLoadingConfiguration FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKnowledgeGraphDataLoadingConfiguration>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMKnowledgeGraphDataLoadingConfiguration Clone()
		{
			return this.Clone<CIMKnowledgeGraphDataLoadingConfiguration>();
		}
		#region Binary serialization
		/// <summary>
		/// Reads after the type GUID has been consumed, in the same order Serialize writes: name,
		/// entities, relationships, options.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The arrays are passed by ref, so the helper assigns the field itself instead of
			// returning a value.
			BinaryUtil.ReadCIMObjectArray(ref _entities, reader);
			BinaryUtil.ReadCIMObjectArray(ref _relationships, reader);
			// The as cast yields null instead of throwing if the stored object is not a
			// CIMKnowledgeGraphDataLoadingMissingDataOptions.
			_missingDataOptions = BinaryUtil.ReadCIMObject(reader) as CIMKnowledgeGraphDataLoadingMissingDataOptions;
			
		}

		/// <summary>
		/// Writes at most one GUID: only when writeCLSID is true, with the base told not to write
		/// its own.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObjectArray(_entities, writer);
			BinaryUtil.WriteCIMObjectArray(_relationships, writer);
			// The options are written as a whole CIM object, which ReadCIMObject reads back when
			// deserializing.
			BinaryUtil.WriteCIMObject(_missingDataOptions, writer);
			
		}

		#endregion

		public CIMKnowledgeGraphDataLoadingConfiguration()
		{
		}

		/// <summary>
		/// Identifies this type in binary data and is written before the body when writeCLSID is
		/// true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(1173422233u, 54254, 18684, 186, 212, 59, 96, 22, 22, 244, 229);
	}
}
