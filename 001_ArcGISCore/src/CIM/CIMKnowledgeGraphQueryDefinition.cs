using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary> The definition of an OpenCypher statement used for querying the Knowledge Graph.</summary>
	public class CIMKnowledgeGraphQueryDefinition : CIMObject
	{
		#region Member Variables
		private const string _xml_element_Name = "Name";
		private const string _xml_element_OpenCypherQuery = "OpenCypherQuery";
		private const string _xml_element_ProvenanceBehavior = "ProvenanceBehavior";
		private const string _xml_element_BindParameters = "BindParameters";


		private const string _json_property_name = "name";
		private const string _json_property_openCypherQuery = "openCypherQuery";
		private const string _json_property_provenanceBehavior = "provenanceBehavior";
		private const string _json_property_bindParameters = "bindParameters";
		private string _name;
		private string _openCypherQuery;
		private ProvenanceBehavior _provenanceBehavior;
		private CIMDiscreteVariable[] _bindParameters;
		#endregion

		#region Public Properties
		/// <summary> The name of the query. </summary>
		public string Name
		{
			get => _name;
			set { _name = value; RaisePropertyChanged(_xml_element_Name); }
		}
		/// <summary>The OpenCypher statement which is executed when performing queries against the knowledge graph. </summary>
		public string OpenCypherQuery
		{
			get => _openCypherQuery;
			set { _openCypherQuery = value; RaisePropertyChanged(_xml_element_OpenCypherQuery); }
		}
		/// <summary>Specifies how provenance information is used when performing queries against the knowledge graph.</summary>
		public ProvenanceBehavior ProvenanceBehavior
		{
			get => _provenanceBehavior;
			set { _provenanceBehavior = value; RaisePropertyChanged(_xml_element_ProvenanceBehavior); }
		}
		/// <summary>The collection of parameter values for any parameters specified in the Cypher query.
		/// Parameters names are not included in this collection and may not have case sensitive matches. They will only be able to
		/// accept int, long, double, bool or String values, but no native lists, objects, etc to avoid forcing implementations to support that type of portability or reusuability. </summary>
		public CIMDiscreteVariable[] BindParameters
		{
			get => _bindParameters;
			// Assigning a new array raises the change notification. Changing elements of the
			// returned array in place does not, because the setter keeps the reference it was
			// given rather than a copy.
			set { _bindParameters = value; RaisePropertyChanged(_xml_element_BindParameters); }
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Elements are matched by name, so XML order does not matter on read. Returning false
		/// leaves an unknown element to the caller.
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

			if (reader.Name == _xml_element_OpenCypherQuery)
			{
				_openCypherQuery = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_ProvenanceBehavior)
			{
				_provenanceBehavior = reader.ReadBasicElement<ProvenanceBehavior>();
				return true;
			}

			if (reader.Name == _xml_element_BindParameters)
			{
				// The whole array is read from one element, replacing any earlier value rather
				// than appending to it.
				_bindParameters = reader.ReadCIMArrayElement<CIMDiscreteVariable>();
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(_xml_element_Name, _name);
			writer.WriteElement<string>(_xml_element_OpenCypherQuery, _openCypherQuery);
			writer.WriteElement<ProvenanceBehavior>(_xml_element_ProvenanceBehavior, _provenanceBehavior);
			writer.WriteArrayElement<CIMDiscreteVariable>(_xml_element_BindParameters, _bindParameters);
		}
		#endregion Protected Methods

		#region Internal Methods
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddValueProperty(_json_property_openCypherQuery, _openCypherQuery, true);
			// JSON carries the provenance behavior by name, while the binary form below stores its
			// number. The two formats stay stable under different kinds of enum change.
			jObject[_json_property_provenanceBehavior] = _provenanceBehavior.ToString();
			jObject.AddCIMObjectArrayProperty(_json_property_bindParameters, _bindParameters, settings);
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_openCypherQuery, ref _openCypherQuery);
			jObject.TrySetEnumMember(_json_property_provenanceBehavior, ref _provenanceBehavior);
			jObject.TrySetCIMObjectArrayMember(_json_property_bindParameters, ref _bindParameters, settings);
		}
		#endregion Internal Methods

		#region Public JSON Methods
		/// <summary> Creates a new <see cref="CIMKnowledgeGraphQueryDefinition"/> object from a JSON string. </summary>
		/// <param name="json">The JSON string.</param>
		/// <param name="settings"> Optional deserialization settings.</param>
		public static CIMKnowledgeGraphQueryDefinition FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMKnowledgeGraphQueryDefinition>(json, settings);
		/// <summary>The object as a JSON string</summary>
		/// <param name="settings">Optional serialization settings.</param>
		public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
		/// <summary>Creates a deep copy of this object.</summary>
		public CIMKnowledgeGraphQueryDefinition Clone() => ProJsonUtils.Clone<CIMKnowledgeGraphQueryDefinition>(this);
		#endregion Public JSON Methods

		#region Internal Serialize/Deserialize
		/// <summary>Deserializes the object given the Specified binary content.</summary>
		///<remarks>Do not call this member directly. It is intended to be called by the Deserialize factory method.</remarks>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Read order must match Serialize exactly: name, query text, provenance behavior, then
			// bind parameters. Reordering either method alone shifts every later field.
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_openCypherQuery = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// A plain cast performs no range check, so a number with no matching member is kept as
			// it is.
			_provenanceBehavior = (ProvenanceBehavior)reader.ReadInt32();
			BinaryUtil.ReadCIMObjectArray(ref _bindParameters, reader);
		}
		/// <summary>
		/// Serializes the object to compact binary form.
		/// </summary>
		///<remarks>Do not call this method directly. It is intended to be called by the Serialize factory method.</remarks>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only this concrete type writes its GUID, ahead of everything else. The base gets
			// false so no second tag is written.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_openCypherQuery, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(System.Convert.ToInt32(_provenanceBehavior));
			BinaryUtil.WriteCIMObjectArray(_bindParameters, writer);
		}
		#endregion

        /// <summary> Constructor. </summary>
		public CIMKnowledgeGraphQueryDefinition() { }

		#region Protected

		/// <summary>
		/// Type tag for this class in compact binary form. Deserialize reads no GUID, so the stream
		/// is already positioned after it.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(490266242, 29256, 20344, 164, 148, 25, 183, 162, 137, 5, 183);

		#endregion		
	}
}
