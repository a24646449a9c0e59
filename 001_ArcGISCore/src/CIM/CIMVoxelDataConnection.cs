using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A voxel data connection
	/// </summary>
	public class CIMVoxelDataConnection : CIMDataConnection
	{
		#region object implementation
		/// <summary>
		/// CIMVoxelDataConnection Xml element for read/write;  Also for the CIM property URI.
		/// </summary>
		private const string _xml_element_URI = "URI";
		/// <summary>
		/// CIMVoxelDataConnection json property for read/write;  Also for the CIM property URI.
		/// </summary>
		private const string _json_property_uRI = "uRI";

		/// <summary>
		/// The CIMVoxelDataConnection backing field.  Also for the CIM property CIMVoxelDataConnection.URI.
		/// </summary>
		private string _uRI;

		/// <summary>
		/// Identifies this type in binary streams. It is written ahead of the fields, so streams
		/// already saved carry this exact value and it must not change.
		/// </summary>
		internal static Guid CLSID { get; } = new("DF99DD0D-3507-4AA0-B91F-DDD89D1E9058");

		/// <summary>
		/// Gets or sets the URI of the voxel data source.
		/// </summary>
		public string URI
		{
			get { return _uRI; }
			set
			{
				_uRI = value;
				// The notification uses the XML element name, which equals the property name.
				// Renaming the constant would change both the XML element and the name that
				// listeners receive.
				RaisePropertyChanged(_xml_element_URI);
			}
		}

		/// <summary>
		/// Implementation of reading Xml elements to create a CIMVoxelDataConnection instance.  This performs the
		/// reading key/value elements of the Xml stream for the properties at this level, otherwise passes the reader
		/// to the base type; for a derived type it should pass the reader to the base type if this type doesn't handle
		/// the xml element.  Checking for the xml start element is handled upstream and should not be done in this
		/// method.
		/// </summary>
		/// <param name="reader">The reader is positioned on the start of an element when entering the method.
		/// When the method completes the reader should be positioned on the end of the element just read so the reader
		/// can move to the start of the next element. If the type can handle the element it should do this by advancing
		/// the reader; otherwise it should leave reader so the the appropriate type up the inheritance chain can handle
		/// the element.</param>
		/// <returns>True if the type handles reading the element at the reader.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base type gets the first chance at every element. URI is only checked when no
			// ancestor claimed it, and returning false hands unknown elements back to the caller.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_URI)
			{
				// Assigns the field rather than the property, so loading raises no change
				// notification.
				_uRI = reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes the child Xml elements for the instance.  CIM types, which are not subclasses of CIMObject and thus
		/// don't support the ToXml method should be written as child elements - an example is Symbol.
		/// </summary>
		/// <param name="writer">The writer stream to output Xml formatted for a CIM object.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_URI, _uRI);
		}

		/// <summary>
		/// Adds CIMVoxelDataConnection specific properties to the passed JObject
		/// </summary>
		/// <remarks>
		/// It is important that the json key match the CIM property name because this name is used when deserializing
		/// the JSON
		/// </remarks>
		/// <param name="jObject">JObject to add properties to</param>
		/// <param name="settings">Contains the ArcGIS version to serialize to and a flag indicating whether to skip default values</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The JSON key is spelled uRI, unlike the XML element URI. Both spellings are part of
			// the saved formats and must stay as they are.
			jObject.AddValueProperty(_json_property_uRI, _uRI, true);
		}

		/// <summary>
		/// Sets CIMVoxelDataConnection specific properties from a JObject
		/// </summary>
		/// <param name="jObject">JObject to get properties from</param>
		/// <param name="settings">Contains the ArcGIS version that was used to serialize the JSON</param>
		/// <remarks>
		/// It is important that the json key match the CIM property name because this name is used when deserializing
		/// the JSON
		/// </remarks>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_uRI, ref _uRI);
		}

		/// <summary>
		/// Deserializes a CIMVoxelDataConnection instance from a JSON formatted string
		/// </summary>
		/// <param name="json">JSON string to deserialize creating a CIMVoxelDataConnection instance from</param>
		/// <param name="settings">Contains the ArcGIS version that was used to serialize the JSON</param>
		/// <returns>A CIMVoxelDataConnection instance deserialized from the input JSON string</returns>
		public static CIMVoxelDataConnection FromJson(string json, JsonDeserializationSettings settings = null) =>
			JsonUtils.FromJson<CIMVoxelDataConnection>(json, settings);

		/// <summary>
		/// Serializes this object to a JSON formatted string
		/// </summary>
		/// <param name="settings">A JsonSerializationSettings object that contains an ArcGIS versions and DefaultValueHandling flag indicating to skip properties whose value is the same as the CIM default value</param>
		/// <returns>A JSON formatted string representation of this object</returns>
		public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

		/// <summary>
		/// Creates a clone of this instance of a CIMVoxelDataConnection type
		/// </summary>
		/// <returns></returns>
		public new CIMVoxelDataConnection Clone() => (CIMVoxelDataConnection)ProJsonUtils.Clone(this);
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="CIMVoxelDataConnection"/> class.
		/// </summary>
		public CIMVoxelDataConnection()
		{
		}

		#region ISerializationBase implementation
		/// <summary>
		/// Implementation of deserialization of a CIMVoxelDataConnection object from a stream.
		/// </summary>
		/// <param name="reader">The reader stream from which to read.</param>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// Must read exactly what Serialize writes, in the same place: base fields first, then
			// the string, using the same CharacterCount size type as the writer.
			_uRI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// Implementation of serialization for a CIMVoxelDataConnection object to a stream.
		/// </summary>
		/// <param name="writer">The writer stream to which to write.</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the GUID. Base types are passed false so it appears
			// once, ahead of all base fields.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteString(_uRI, writer, BinaryUtil.StringSizeType.CharacterCount);
		}
		#endregion
	}
}
