using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A table view tied to a map, identified by the map's URI string.
	/// </summary>
	public class CIMMapTableView : CIMTableView
	{
		#region Private Members

		/// <summary>
		/// Used both as the XML element name and as the property name passed to
		/// RaisePropertyChanged.
		/// </summary>
		private const string _xml_element_MapURI = "MapURI";

		private const string _json_property_mapURI = "mapURI";

		private string _mapURI;

		#endregion Private Members

		#region Properties

		/// <summary>
		/// Gets or sets the URI of the map.
		/// </summary>
		public string MapURI
		{
			get { return _mapURI; }
			set
			{
				_mapURI = value;
				RaisePropertyChanged(_xml_element_MapURI);
			}
		}

		#endregion

		#region Methods

		#region Xml Serialization

		/// <summary>
		/// Reads the Cim Xml Element.
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			// Matched by name, so order within the XML does not matter; other names return false
			// to the caller.
			if (reader.Name == _xml_element_MapURI)
			{
				_mapURI = reader.ReadBasicElement<string>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the Cim Xml Elements.
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_MapURI, _mapURI, false);
		}

		#endregion

		#region Json Serialization

		/// <summary>
		/// Serializes the object members to JSON
		/// </summary>
		/// <param name="jObject">The JSON object representing this object</param>
		/// <param name="settings">The JSON serialization settings</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The third argument is passed as true, which differs from the false passed to the XML
			// writer for the same value.
			jObject.AddValueProperty(_json_property_mapURI, _mapURI, true);
		}

		/// <summary>
		/// Deserializes JSON to ths object member
		/// </summary>
		/// <param name="jObject">The JSON object representing this object</param>
		/// <param name="settings">The JSON deserialization settings</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Leaves _mapURI as it was when the key is absent.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_mapURI, ref _mapURI);
		}

		/// <summary>
		/// Returns a <see cref="CIMMapTableView"/> from JSON.
		/// </summary>
		/// <param name="json">The JSON string used to create an instance of CIMMapTableView.</param>
		/// <param name="settings">JsonDeserializationSettings.</param>
		/// <returns>An instance of <see cref="CIMMapTableView"/>.</returns>
		public static CIMMapTableView FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMapTableView>(json, settings);
		}

		/// <summary>
		/// Returns this instance of <see cref="CIMMapTableView"/> serialized to JSON.
		/// </summary>
		/// <param name="settings">JsonSerializationSettings.</param>
		/// <returns>A JSON string of <see cref="CIMMapTableView"/>.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion

		#region Extended CIMObject

		/// <summary>
		/// Returns a copy of this CIMMapTableView.
		/// </summary>
		/// <returns>A copy of this CIMMapTableView.</returns>
		public CIMMapTableView Clone()
		{
			// Copies by serialization round trip, so only members handled by the serializers are
			// carried over.
			return ProJsonUtils.Clone(this);
		}

		#endregion Extended CIMObject

		/// <summary>
		/// Deserializes the object members from binary
		/// </summary>
		/// <param name="reader">The binary reader</param>
		internal override void Deserialize(BinaryReader reader)
		{
			// Base members are read first because Serialize writes them before the URI; the two
			// must stay in the same order.
			base.Deserialize(reader);
			// The length prefix type must match the one used in Serialize, or the string and
			// everything after it is misread.
			_mapURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// Serializes the object members to binary
		/// </summary>
		/// <param name="writer">The binary writer</param>
		/// <param name="writeCLSID">Optional; true to write the object CLSID</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost type writes its CLSID; the base call passes false so no second
			// GUID lands in the stream.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_mapURI, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		#endregion Methods

		#region Constructors
		public CIMMapTableView()
		{ }
		#endregion Constructors

		#region Fields

		/// <summary>
		/// Fixed type identifier in binary streams; changing it makes stored streams unreadable as
		/// this type.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("fa2c6e94-3303-4ccb-8d06-c744d527eb09");

		#endregion Fields

	}
}
