using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// <para>Represents a nested declaration of CIMIPSLocatingConfiguration that defines smoothing configuration, used when publishing the workspace.</para>
	/// </summary>
	public class CIMIPSSmoothingConfiguration : CIMObject
	{
		private const string _xml_element_Enabled = "Enabled";
		private const string _json_property_enabled = "enabled";
		private bool _enabled;

		#region Properties

		/// <summary>
		/// True if smoothing is enabled, false otherwise.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
				// The change notification uses the XML element name.
				RaisePropertyChanged(_xml_element_Enabled);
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

			if (reader.Name == _xml_element_Enabled)
			{
				// Assigned without raising a property-changed event.
				_enabled = reader.ReadBasicElement<bool>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes child elements to XML content.
		/// </summary>
		/// <param name="writer">The XML writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Enabled, _enabled);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// False is passed as the default, matching the field's initial value; the two must
			// stay in step.
			jObject.AddValueProperty(_json_property_enabled, _enabled, false, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// If "enabled" is absent the field keeps its current value, false on a fresh instance.
			jObject.TrySetSimpleMember(_json_property_enabled, ref _enabled);
		}
		#endregion // Overrides

		#region Json deserialization

		/// <summary>
		/// Create an instance of CIMIPSSmoothingConfiguration by reading a JSON string.
		/// 
		/// Newtonsoft.Json is used to read and deserialize the JSON text.
		/// </summary>
		/// <param name="json">The JSON text to read from.</param>
		/// <param name="settings">The settings that control how deserialization works.</param>
		public static CIMIPSSmoothingConfiguration FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMIPSSmoothingConfiguration>(json, settings);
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
		public new CIMIPSSmoothingConfiguration Clone()
		{
			return ProJsonUtils.Clone<CIMIPSSmoothingConfiguration>(this);
		}
		#endregion // Misc CIMObject
		#region Binary serialization

		/// <summary>
		/// Identifies this type in the binary stream and must not change.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(3638592484U, 19415, 18988, 140, 43, 35, 126, 166, 204, 112, 49);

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

			// Read as a variant bool, so it has to mirror WriteVariantBool in Serialize.
			_enabled = BinaryUtil.ReadVariantBool(reader);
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
			// Only the outermost call writes the CLSID; nested base calls pass false.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);

			BinaryUtil.WriteVariantBool(_enabled, writer);
		}
		#endregion // Binary serialization

	}
}
