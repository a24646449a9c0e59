using ArcGIS.Core.Geometry;
using System.IO;
using System.Xml;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.CIM;
using System;
using System.Resources;
using ArcGIS.Core;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>A collection of entity and/or relationship filters used during knowledge graph
	/// disambiguation
	///
	/// Serializable CIM Type Name: CIMKnowledgeGraphSubGraph
	///</summary>
	public class CIMKnowledgeGraphSubGraph : CIMObject
	{
		/// <summary>
		/// Identifies this type in the binary form, written only when this object is the outermost
		/// one being serialized.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(3596074281u, 23646, 17207, 135, 112, 78, 135, 163, 53, 195, 216);

		private const string _xml_element_EntityFilters = "EntityFilters";
		private const string _xml_element_RelationshipFilters = "RelationshipFilters";

		private const string _json_property_entityFilters = "entityFilters";
		private const string _json_property_relationshipFilters = "relationshipFilters";

		/// <summary>
		/// Both arrays start null; nothing here turns null into an empty array, so callers must
		/// allow for either.
		/// </summary>
		private CIMKnowledgeGraphNamedTypeFilter[] _entityFilters;
		private CIMKnowledgeGraphNamedTypeFilter[] _relationshipFilters;

		#region Properties
		///<summary>An array of named type filters for entities.</summary>
		public CIMKnowledgeGraphNamedTypeFilter[] EntityFilters
		{
			get => _entityFilters;
			set
			{
				_entityFilters = value;
				RaisePropertyChanged(_xml_element_EntityFilters);
			}
		}

		///<summary>An array of named type filters for relationships.</summary>
		public CIMKnowledgeGraphNamedTypeFilter[] RelationshipFilters
		{
			get => _relationshipFilters;
			set
			{
				_relationshipFilters = value;
				RaisePropertyChanged(_xml_element_RelationshipFilters);
			}
		}
		#endregion

		#region XML Serialization

		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element, so inherited fields keep their
			// names and a same-named element here would never be reached.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_EntityFilters)
			{
				_entityFilters = reader.ReadCIMArrayElement<CIMKnowledgeGraphNamedTypeFilter>();
				return true;
			}

			if (reader.Name == _xml_element_RelationshipFilters)
			{
				_relationshipFilters = reader.ReadCIMArrayElement<CIMKnowledgeGraphNamedTypeFilter>();
				return true;
			}

			// Returning false leaves an unrecognised element to the caller rather than treating it
			// as an error.
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteArrayElement(_xml_element_EntityFilters, _entityFilters);
			writer.WriteArrayElement(_xml_element_RelationshipFilters, _relationshipFilters);
		}

		#endregion

		#region JSON Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectArrayProperty(_json_property_entityFilters, _entityFilters, settings);

			jObject.AddCIMObjectArrayProperty(_json_property_relationshipFilters, _relationshipFilters, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Absent JSON members leave the current arrays unchanged, including a null one.
			jObject.TrySetCIMObjectArrayMember(_json_property_entityFilters, ref _entityFilters, settings);

			jObject.TrySetCIMObjectArrayMember(_json_property_relationshipFilters, ref _relationshipFilters, settings);
		}

		/// <summary>Creates a new instance of the class from its JSON representation.</summary>
		/// <param name="json">A JSON string corresponding to a CIMKnowledgeGraphSubGraph.</param>
		/// <param name="settings">Settings for configuring the deserialization process.</param>
		/// <returns>A new instance of the CIMKnowledgeGraphSubGraph class.</returns>
		public static CIMKnowledgeGraphSubGraph FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKnowledgeGraphSubGraph>(json, settings);
		}

		/// <summary>Creates a JSON representation of this class instance.</summary>
		/// <param name="settings">Settings for configuring the serialization process.</param>
		/// <returns>A JSON string representation of the specified object.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion JSON Serialization


		#region Cloning

		/// <summary>Creates a copy of this instance.</summary>
		public CIMKnowledgeGraphSubGraph Clone()
		{
			return this.Clone<CIMKnowledgeGraphSubGraph>();
		}

		#endregion


		#region Binary Serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// Entity filters are read before relationship filters, matching the write order;
			// swapping either side would put the two lists in each other's place.
			BinaryUtil.ReadCIMObjectArray(ref _entityFilters, reader);
			BinaryUtil.ReadCIMObjectArray(ref _relationshipFilters, reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CIMKnowledgeGraphSubGraph.CLSID, writer);

			// Nested writes pass false so only the outermost type's identifier goes into the
			// stream.
			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObjectArray(_entityFilters, writer);
			BinaryUtil.WriteCIMObjectArray(_relationshipFilters, writer);
		}
		#endregion
	}
}
