using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Error layer that is compatible with GAIT settings.
	/// </summary>
#pragma warning disable 0618
	public class CIMGAITErrorLayer : CIMBaseLayer
	{
		/// <summary>
		/// The CLSID is written at the head of the binary form so a reader can pick this class
		/// before reading fields. The value must not change, or stored binary documents no longer
		/// map to this class.
		/// </summary>
		internal static readonly global::System.Guid CLSID = new global::System.Guid(0x5fd1a546u, 0xd6b7, 0x4335, 0xa2, 0xf1, 0x02, 0xed, 0xd9, 0x0b, 0xd4, 0x92);

		#region Tag Name Constants
		private const string _xml_element_ErrorWorkspaceConnection = "ErrorWorkspaceConnection";
		private const string _xml_element_SourceLayers = "SourceLayers";
		private const string _xml_element_PointLayer = "PointLayer";
		private const string _xml_element_LineLayer = "LineLayer";
		private const string _xml_element_PolygonLayer = "PolygonLayer";
		#endregion

		#region JSON Property Name Constants
		private const string _json_property_errorWorkspaceConnection = "errorWorkspaceConnection";
		private const string _json_property_sourceLayers = "sourceLayers";
		private const string _json_property_pointLayer = "pointLayer";
		private const string _json_property_lineLayer = "lineLayer";
		private const string _json_property_polygonLayer = "polygonLayer";
		#endregion

		//Properties

		private CIMWorkspaceConnection _errorWorkspaceConnection = null;

		/// <summary>
		/// The connection of the error workspace.
		/// </summary>
		public CIMWorkspaceConnection ErrorWorkspaceConnection
		{
			get { return _errorWorkspaceConnection; }
			set
			{
				// Change notifications use the XML element name as the property key.
				_errorWorkspaceConnection = value;
				RaisePropertyChanged(_xml_element_ErrorWorkspaceConnection);
			}
		}

		private string[] _sourceLayers = null;

		/// <summary>
		/// The layer dataset names that make up the source layers that were used in the integration process.
		/// </summary>
		public string[] SourceLayers
		{
			get { return _sourceLayers; }
			set
			{
				_sourceLayers = value;
				RaisePropertyChanged(_xml_element_SourceLayers);
			}
		}

		private string _pointLayer = null;

		/// <summary>
		/// The name of the point layer.
		/// </summary>
		public string PointLayer
		{
			get { return _pointLayer; }
			set
			{
				_pointLayer = value;
				RaisePropertyChanged(_xml_element_PointLayer);
			}
		}

		private string _lineLayer = null;

		/// <summary>
		/// The name of the line layer.
		/// </summary>
		public string LineLayer
		{
			get { return _lineLayer; }
			set
			{
				_lineLayer = value;
				RaisePropertyChanged(_xml_element_LineLayer);
			}
		}

		private string _polygonLayer = null;

		/// <summary>
		/// The name of the polygon layer.
		/// </summary>
		public string PolygonLayer
		{
			get { return _polygonLayer; }
			set
			{
				_polygonLayer = value;
				RaisePropertyChanged(_xml_element_PolygonLayer);
			}
		}

		#region Serialization/Deserialization

		/// <summary>
		/// Deserializes from Xml element.
		/// <para>Should only be used by infrastructure.</para>
		/// </summary>
		/// <param name="reader">The <see cref="System.Xml.XmlReader"/>.</param>
		/// <returns></returns>
		protected override bool ReadXmlElement(global::System.Xml.XmlReader reader)
		{
			// The base class gets the first chance at each element. An element name that neither
			// this class nor the base knows returns false so the caller can handle or skip it.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_ErrorWorkspaceConnection)
			{
				_errorWorkspaceConnection = reader.ReadCIMElement<CIMWorkspaceConnection>();
				return true;
			}

			if (reader.Name == _xml_element_SourceLayers)
			{
				_sourceLayers = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_PointLayer)
			{
				_pointLayer = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_LineLayer)
			{
				_lineLayer = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_PolygonLayer)
			{
				_polygonLayer = reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Serializes to Xml elements
		/// </summary>
		/// <param name="writer">The <see cref="System.Xml.XmlWriter"/>.</param>
		protected override void WriteXmlElements(global::System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// Null fields are passed straight to the writer; how a null connection, array or name
			// appears in XML is left to these helpers.
			writer.WriteElement<CIMWorkspaceConnection>(_xml_element_ErrorWorkspaceConnection, _errorWorkspaceConnection, false);
			writer.WriteArrayElement<string>(_xml_element_SourceLayers, _sourceLayers, false);
			writer.WriteElement<string>(_xml_element_PointLayer, _pointLayer, false);
			writer.WriteElement<string>(_xml_element_LineLayer, _lineLayer, false);
			writer.WriteElement<string>(_xml_element_PolygonLayer, _polygonLayer, false);
		}
		/// <summary>
		/// Serializes to JSON.
		/// </summary>
		/// <param name="jObject">The JSON object to write to.</param>
		/// <param name="settings">The  <see cref="JsonSerializationSettings"/>.</param>
		internal override void Serialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// JSON property names are the camel-case forms of the XML element names. Renaming
			// either breaks reading of documents already saved.
			jObject.AddCIMObjectProperty(_json_property_errorWorkspaceConnection, _errorWorkspaceConnection, settings);
			jObject.AddSimpleArrayProperty<string>(_json_property_sourceLayers, _sourceLayers);
			// The third argument is the default-or-skip value passed to the helper; the same
			// pattern writes all three layer names.
			jObject.AddValueProperty(_json_property_pointLayer, _pointLayer, true);
			jObject.AddValueProperty(_json_property_lineLayer, _lineLayer, true);
			jObject.AddValueProperty(_json_property_polygonLayer, _polygonLayer, true);
		}

		/// <summary>
		/// Deserializes from JSON.
		/// </summary>
		/// <param name="jObject">The JSON object to read from.</param>
		/// <param name="settings">The  <see cref="JsonDeserializationSettings"/>.</param>
		internal override void Deserialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Members missing from the JSON leave the field at its initializer value, which is
			// null for every field in this class.
			jObject.TrySetCIMObjectMember(_json_property_errorWorkspaceConnection, ref _errorWorkspaceConnection, settings);
			jObject.TrySetSimpleArrayMember(_json_property_sourceLayers, ref _sourceLayers);
			jObject.TrySetSimpleMember(_json_property_pointLayer, ref _pointLayer);
			jObject.TrySetSimpleMember(_json_property_lineLayer, ref _lineLayer);
			jObject.TrySetSimpleMember(_json_property_polygonLayer, ref _polygonLayer);
		}

		/// <summary>
		/// De-serializes from a JSON string.
		/// <para>Note: This method is ideal for testing serialization use cases. Other (performance sensitive) use cases should use CIMObjectFactory.BuildCIMObject");
		/// </para>
		/// </summary>
		/// <param name="json">The JSON.</param>
		/// <param name="settings">The optional <see cref="JsonDeserializationSettings"/>.</param>
		/// <returns> A <see cref="CIMGAITErrorLayer"/> object, or NULL if there has been an exception.</returns>
		public static CIMGAITErrorLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMGAITErrorLayer>(json, settings);
		}

		/// <summary>
		/// Serializes this object to JSON.
		/// </summary>
		/// <param name="settings">The optional <see cref="JsonSerializationSettings"/>.</param>
		/// <returns>A JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion Serialization/Deserialization

		/// <summary>
		/// Creates a deep copy of this object.
		/// </summary>
		/// <returns>A <see cref="CIMGAITErrorLayer"/> object clone</returns>
		public CIMGAITErrorLayer Clone()
		{
			// The copy is made by a JSON round trip, so only state written by Serialize and read
			// back by Deserialize survives the copy.
			return ProJsonUtils.Clone<CIMGAITErrorLayer>(this);
		}
		/// <summary>
		/// Serializes from a binary reader. For internal use only.
		/// </summary>
		/// <param name="reader">The <see cref="System.IO.BinaryReader"/>.</param>
		internal override void Deserialize(global::System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// The binary read order must match Serialize exactly: connection, source layers, then
			// point, line and polygon names. The connection is read as a generic CIM object and
			// cast with "as", so an object of another type gives null instead of throwing.
			_errorWorkspaceConnection = (BinaryUtil.ReadCIMObject(reader)) as CIMWorkspaceConnection;
			// Source layers are read as a string array, matching the WriteSimpleArray call in
			// Serialize.
			_sourceLayers = BinaryUtil.ReadStringArray(reader);
			// Each layer name is stored with a character-count length prefix. Reader and writer
			// must use the same StringSizeType or the later fields shift.
			_pointLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_lineLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_polygonLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// Only the most derived class writes its CLSID; the base is called with false so the
		/// stream holds one identifier. The fields that follow must be written in the same order
		/// that Deserialize reads them.
		/// </summary>
		internal override void Serialize(global::System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CIMGAITErrorLayer.CLSID, writer);
			}
			// The base fields come before this class's fields, which matches base.Deserialize
			// running first on read.
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObject(_errorWorkspaceConnection, writer);
			BinaryUtil.WriteSimpleArray(_sourceLayers, writer);
			BinaryUtil.WriteString(_pointLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_lineLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_polygonLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
		}
	}

#pragma warning restore 0618
}
