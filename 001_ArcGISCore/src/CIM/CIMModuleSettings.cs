/*
 * Carries a module name together with a settings string and moves the pair through XML, JSON and
 * binary, always after the base class's data. Setters store the value and raise a notification
 * named after the matching XML element, while the loaders assign fields directly and raise none.
 * Binary reading and writing are positional, so the name comes before the settings string on both
 * sides.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.CIM
{
	///<summary>Represents a serialized CIMModuleSettings.</summary>
	public class CIMModuleSettings : CIMObject
	{
		/// <summary>
		/// Identifier written ahead of the binary data when writeCLSID is true; it must stay fixed
		/// for stored data to be matched to this type.
		/// </summary>
		internal static readonly Guid CLSID = new Guid((uint)824416866, (ushort)64630, (ushort)18076, (byte)132, (byte)159, (byte)65, (byte)239, (byte)221, (byte)176, (byte)52, (byte)37);
		private const string _xml_element_ModuleName = "ModuleName";
		private const string _xml_element_SettingsXML = "SettingsXML";
		private const string _json_property_moduleName = "moduleName";
		private const string _json_property_settingsXML = "settingsXML";
		private string _moduleName;
		private string _settingsXML;
		/// <summary>
		/// Null is accepted, with no validation; each assignment raises a notification even when
		/// the value is unchanged.
		/// </summary>
		public string ModuleName
		{
			get
			{
				return _moduleName;
			}
			set
			{
				_moduleName = value;
				RaisePropertyChanged(_xml_element_ModuleName);
			}
		}

		/// <summary>
		/// Kept as a plain string; nothing here parses or checks it as XML, so malformed content is
		/// stored and written unchanged.
		/// </summary>
		public string SettingsXML
		{
			get
			{
				return _settingsXML;
			}
			set
			{
				_settingsXML = value;
				RaisePropertyChanged(_xml_element_SettingsXML);
			}
		}

		/// <summary>
		/// Base names are checked first; returns false for any other element so the caller can
		/// handle it.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_ModuleName)
			{
				_moduleName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_SettingsXML)
			{
				_settingsXML = reader.ReadBasicElement<string>();
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_ModuleName, _moduleName, false);
			writer.WriteElement(_xml_element_SettingsXML, _settingsXML, false);
		}
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Both strings are added with the same third argument, so the two keys are treated
			// alike.
			jObject.AddValueProperty(_json_property_moduleName, _moduleName, true);
			jObject.AddValueProperty(_json_property_settingsXML, _settingsXML, true);
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Keys are looked up by name, so their order in the JSON does not matter.
			jObject.TrySetSimpleMember(_json_property_moduleName, ref _moduleName);
			jObject.TrySetSimpleMember(_json_property_settingsXML, ref _settingsXML);
		}
		///<summary>Create a CIMModuleSettings from a JSON string.</summary>
		///<param name="json">The JSON string.</param>
		///<param name="settings">Deserialization settings. If no settings are provided, CIMObjects will use the DataVersion of the root object.</param>
		public static CIMModuleSettings FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMModuleSettings>(json, settings);
		}

		///<summary>Serialize this CIMModuleSettings to a JSON string.</summary>
		///<param name="settings">Serialization settings - used to control what knownTypes are included and what the DataVersion should be.</param>
		///<returns>The JSON representation of this CIMModuleSettings.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		///<summary>Clone this CIMModuleSettings.</summary>
		public CIMModuleSettings Clone()
		{
			return ProJsonUtils.Clone<CIMModuleSettings>(this);
		}
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Both strings are read with the character-count size type, which must match the type
			// used in Serialize, or the length prefix is misread and the rest of the stream
			// shifts.
			_moduleName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_settingsXML = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}
		/// <summary>
		/// Identifier first when requested, then base data, then the module name before the
		/// settings string, the same order Deserialize reads.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_moduleName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_settingsXML, writer, BinaryUtil.StringSizeType.CharacterCount);
		}
	}
}
