using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// <para>Defines IPSPositioningSource of type Table that is a potential source of Indoor Positioning location.</para>
	/// </summary>
	[Obsolete("CIMIPSPositioningTableProperties is deprecated at 3.3. ")]
	public class CIMIPSPositioningTableProperties : CIMObject
	{
		/// <summary>
		/// XML element names double as the names passed to RaisePropertyChanged, so renaming one
		/// changes both the stored document and the change notification.
		/// </summary>
		private const string _xml_element_TableURI = "TableURI";
		private const string _xml_element_SelectedGlobalID = "SelectedGlobalID";
		/// <summary>
		/// JSON names are camelCase and kept apart from the XML names; both must stay stable for
		/// existing documents to load.
		/// </summary>
		private const string _json_property_tableURI = "tableURI";
		private const string _json_property_selectedGlobalID = "selectedGlobalID";
		/// <summary>
		/// Both strings start as null, and no serializer here replaces null with an empty string.
		/// </summary>
		private string _tableURI;
		private string _selectedGlobalID;

		#region Properties

		/// <summary>
		/// The Table URI.
		/// Note: catalog-relative URIs for newly-created tables are preferred, e.g. lconnections/database_name.sde/table_name 
		/// while the older-format URIs containing the workspace ID are deprecated.
		/// </summary>
		public string TableURI
		{
			get
			{
				return _tableURI;
			}
			// The change notification carries the XML element name, not the JSON name.
			set
			{
				_tableURI = value;
				RaisePropertyChanged(_xml_element_TableURI);
			}
		}

		/// <summary>
		/// The GlobalID of the selected row in the table.
		/// </summary>
		public string SelectedGlobalID
		{
			get
			{
				return _selectedGlobalID;
			}
			set
			{
				_selectedGlobalID = value;
				RaisePropertyChanged(_xml_element_SelectedGlobalID);
			}
		}

		#endregion // Properties

		#region Overrides

		/// <summary>
		/// Reads a CIM element from XML. 
		///
		/// Check the private member <c>_xmlProperties</c> for handling unrecognized elements.
		/// </summary>
		/// <param name="reader">The XML reader that contains the element to read from.</param>
		/// <returns>true if the element is recognized. false to fallback to the CIMObject base class implementation.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			// Reading assigns the field directly, so loading a document raises no property-changed
			// events.
			if (reader.Name == _xml_element_TableURI)
			{
				_tableURI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_SelectedGlobalID)
			{
				_selectedGlobalID = reader.ReadBasicElement<string>();
				return true;
			}

			// An unrecognized element falls back to the base class handling.
			return false;
		}

		/// <summary>
		/// Writes child elements to XML content.
		/// </summary>
		/// <param name="writer">The XML writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_TableURI, _tableURI);
			writer.WriteElement(_xml_element_SelectedGlobalID, _selectedGlobalID);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// No default value or settings are passed here, unlike the value properties in the
			// other classes.
			jObject.AddValueProperty(_json_property_tableURI, _tableURI);
			jObject.AddValueProperty(_json_property_selectedGlobalID, _selectedGlobalID);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// A missing JSON member leaves the field as it was, which is null on a fresh instance.
			jObject.TrySetSimpleMember(_json_property_tableURI, ref _tableURI);
			jObject.TrySetSimpleMember(_json_property_selectedGlobalID, ref _selectedGlobalID);
		}
		#endregion // Overrides

		#region Json deserialization

		/// <summary>
		/// Create an instance of CIMIPSPositioningTableProperties by reading a JSON string.
		/// 
		/// Newtonsoft.Json is used to read and deserialize the JSON text.
		/// </summary>
		/// <param name="json">The JSON text to read from.</param>
		/// <param name="settings">The settings that control how deserialization works.</param>
		public static new CIMIPSPositioningTableProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMIPSPositioningTableProperties>(json, settings);
		}
		#endregion // Json deserialization
		#region Json serialization

		/// <summary>
		/// JSON text that corresponds to this object.
		/// 
		/// Newtonsoft.Json is used to serialize this object to JSON text.
		/// </summary>
		/// <param name="settings">Settings to control how serialization works.</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion // Json serialization
		#region Misc CIMObject

		/// <summary>
		/// Create a copy that uses JSON serialization.
		/// </summary>
		public new CIMIPSPositioningTableProperties Clone()
		{
			return ProJsonUtils.Clone<CIMIPSPositioningTableProperties>(this);
		}
		#endregion // Misc CIMObject
		#region Binary serialization

		/// <summary>
		/// Identifies this type in the binary stream; changing it makes previously written streams
		/// unreadable as this type.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(1857090710U, 47491, 17437, 187, 54, 173, 126, 172, 14, 59, 188);

		/// <summary>
		/// Deserializes an object from a binary stream. This method reads variants from the input stream.
		/// 
		/// CLSID does not need to be read.
		/// </summary>
		/// <param name="reader">The binary stream to be deserialized.</param>
		/// <remarks>To ensure backwards compatibility, do not change the variant types that are read.</remarks>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// Fields must be read in exactly the order Serialize writes them, after the base
			// fields.
			_tableURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_selectedGlobalID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// Serializes the object to a binary stream. This method writes variants to the output stream.
		/// </summary>
		/// <param name="writer">A binary stream into which the object is to be serialized.</param>
		/// <param name="writeCLSID">Whether to write the CLSID to the stream.</param>
		/// <remarks>If you change the variant types that are written, then you will break backwards compatibility.
		/// For example, use a Long, even if the variable is a 16-bit integer.
		/// Similarly, in VB, use Variant, even if the variable is a Long.</remarks>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID is written once, at the outermost level, which is why the base call passes
			// false.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);

			// Strings are length-prefixed by character count; the reader must use the same size
			// type.
			BinaryUtil.WriteString(_tableURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_selectedGlobalID, writer, BinaryUtil.StringSizeType.CharacterCount);
		}
		#endregion // Binary serialization

	}
}
