using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Integrate Error Layer that is compatible with geodatabase settings.
	/// </summary>
#pragma warning disable 0618
	public class CIMGeodatabaseErrorLayer : CIMBaseLayer
	{
		/// <summary>
		/// The CLSID identifies this class in the binary form and must stay fixed so stored data
		/// can still be read.
		/// </summary>
		internal static readonly global::System.Guid CLSID = new global::System.Guid(0x6cb98834u, 0x822b, 0x45ae, 0x86, 0xe0, 0x6c, 0x5c, 0x11, 0xdd, 0x2f, 0xbb);

		#region Tag Name Constants
		private const string _xml_element_StandaloneTables = "StandaloneTables";
		private const string _xml_element_PointLayer = "PointLayer";
		private const string _xml_element_LineLayer = "LineLayer";
		private const string _xml_element_PolygonLayer = "PolygonLayer";
		private const string _xml_element_ObjectTable = "ObjectTable";
		private const string _xml_element_WorkspaceConnection = "WorkspaceConnection";
		#endregion

		#region JSON Property Name Constants
		private const string _json_property_standaloneTables = "standaloneTables";
		private const string _json_property_pointLayer = "pointLayer";
		private const string _json_property_lineLayer = "lineLayer";
		private const string _json_property_polygonLayer = "polygonLayer";
		private const string _json_property_objectTable = "objectTable";
		private const string _json_property_workspaceConnection = "workspaceConnection";
		#endregion

		//Properties

		private string[] _standaloneTables = null;

		/// <summary>
		/// The names of the standalone tables that belong to this error layer.
		/// </summary>
		public string[] StandaloneTables
		{
			get { return _standaloneTables; }
			set
			{
				_standaloneTables = value;
				// Change notifications are keyed by XML element name, not by property name.
				RaisePropertyChanged(_xml_element_StandaloneTables);
			}
		}

		private string _pointLayer = null;

		/// <summary>
		/// The name of the point feature class that belongs to this error layer.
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
		/// The name of the line feature class that belongs to this error layer.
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
		/// The name of the polygon feature class that belongs to this error layer.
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

		private string _objectTable = null;

		/// <summary>
		/// The object table of this error layer.
		/// </summary>
		public string ObjectTable
		{
			get { return _objectTable; }
			set
			{
				_objectTable = value;
				RaisePropertyChanged(_xml_element_ObjectTable);
			}
		}

		private CIMWorkspaceConnection _workspaceConnection = null;

		/// <summary>
		/// The workspace connection of this error layer.
		/// </summary>
		public CIMWorkspaceConnection WorkspaceConnection
		{
			get { return _workspaceConnection; }
			set
			{
				_workspaceConnection = value;
				RaisePropertyChanged(_xml_element_WorkspaceConnection);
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
			// The base class is tried first. An unknown element returns false so the caller
			// decides how to skip it; element order in the XML does not matter for reading.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_StandaloneTables)
			{
				_standaloneTables = reader.ReadCIMSimpleArrayElement<string>();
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

			if (reader.Name == _xml_element_ObjectTable)
			{
				_objectTable = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_WorkspaceConnection)
			{
				_workspaceConnection = reader.ReadCIMElement<CIMWorkspaceConnection>();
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
			// The XML write order here is independent of the binary order below; the reader
			// matches elements by name.
			writer.WriteArrayElement<string>(_xml_element_StandaloneTables, _standaloneTables, false);
			writer.WriteElement<string>(_xml_element_PointLayer, _pointLayer, false);
			writer.WriteElement<string>(_xml_element_LineLayer, _lineLayer, false);
			writer.WriteElement<string>(_xml_element_PolygonLayer, _polygonLayer, false);
			writer.WriteElement<string>(_xml_element_ObjectTable, _objectTable, false);
			writer.WriteElement<CIMWorkspaceConnection>(_xml_element_WorkspaceConnection, _workspaceConnection, false);
		}
		/// <summary>
		/// Serializes to JSON.
		/// </summary>
		/// <param name="jObject">The JSON object to write to.</param>
		/// <param name="settings">The  <see cref="JsonSerializationSettings"/>.</param>
		internal override void Serialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// JSON names are the camel-case forms of the XML element names and must stay stable
			// for saved documents.
			jObject.AddSimpleArrayProperty<string>(_json_property_standaloneTables, _standaloneTables);
			jObject.AddValueProperty(_json_property_pointLayer, _pointLayer, true);
			jObject.AddValueProperty(_json_property_lineLayer, _lineLayer, true);
			jObject.AddValueProperty(_json_property_polygonLayer, _polygonLayer, true);
			jObject.AddValueProperty(_json_property_objectTable, _objectTable, true);
			jObject.AddCIMObjectProperty(_json_property_workspaceConnection, _workspaceConnection, settings);
		}

		/// <summary>
		/// Deserializes from JSON.
		/// </summary>
		/// <param name="jObject">The JSON object to read from.</param>
		/// <param name="settings">The  <see cref="JsonDeserializationSettings"/>.</param>
		internal override void Deserialize(global::Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Missing JSON members keep their null initializers, so a partial document yields a
			// partly null layer instead of an error.
			jObject.TrySetSimpleArrayMember(_json_property_standaloneTables, ref _standaloneTables);
			jObject.TrySetSimpleMember(_json_property_pointLayer, ref _pointLayer);
			jObject.TrySetSimpleMember(_json_property_lineLayer, ref _lineLayer);
			jObject.TrySetSimpleMember(_json_property_polygonLayer, ref _polygonLayer);
			jObject.TrySetSimpleMember(_json_property_objectTable, ref _objectTable);
			jObject.TrySetCIMObjectMember(_json_property_workspaceConnection, ref _workspaceConnection, settings);
		}

		/// <summary>
		/// De-serializes from a JSON string.
		/// <para>Note: This method is ideal for testing serialization use cases. Other (performance sensitive) use cases should use CIMObjectFactory.BuildCIMObject");
		/// </para>
		/// </summary>
		/// <param name="json">The JSON.</param>
		/// <param name="settings">The optional <see cref="JsonDeserializationSettings"/>.</param>
		/// <returns> A <see cref="CIMGeodatabaseErrorLayer"/> object, or NULL if there has been an exception.</returns>
		public static CIMGeodatabaseErrorLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMGeodatabaseErrorLayer>(json, settings);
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
		/// <returns>A <see cref="CIMGeodatabaseErrorLayer"/> object clone</returns>
		public CIMGeodatabaseErrorLayer Clone()
		{
			// The copy goes through JSON, so only fields written by the JSON serializer are
			// carried into the clone.
			return ProJsonUtils.Clone<CIMGeodatabaseErrorLayer>(this);
		}
		/// <summary>
		/// Serializes from a binary reader. For internal use only.
		/// </summary>
		/// <param name="reader">The <see cref="System.IO.BinaryReader"/>.</param>
		internal override void Deserialize(global::System.IO.BinaryReader reader)
		{
			// The binary layout orders fields differently from XML and JSON: point, line, polygon,
			// object table, connection, and standalone tables last. Deserialize and Serialize must
			// keep this same order, or every later field is misread.
			base.Deserialize(reader);
			_pointLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_lineLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_polygonLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_objectTable = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The connection is cast with "as", so an object of another CIM type becomes null
			// instead of raising an error.
			_workspaceConnection = (BinaryUtil.ReadCIMObject(reader)) as CIMWorkspaceConnection;
			// Standalone tables come last in the binary form, although they come first in XML and
			// JSON.
			_standaloneTables = BinaryUtil.ReadStringArray(reader);
		}

		/// <summary>
		/// The CLSID is written only when this class is the outermost writer; the base call passes
		/// false so a single identifier precedes the fields.
		/// </summary>
		internal override void Serialize(global::System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CIMGeodatabaseErrorLayer.CLSID, writer);
			}
			base.Serialize(writer, false);
			// Strings use a character-count length prefix. It must match the StringSizeType used
			// in Deserialize.
			BinaryUtil.WriteString(_pointLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_lineLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_polygonLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_objectTable, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_workspaceConnection, writer);
			BinaryUtil.WriteSimpleArray(_standaloneTables, writer);
		}
	}

#pragma warning restore 0618
}
