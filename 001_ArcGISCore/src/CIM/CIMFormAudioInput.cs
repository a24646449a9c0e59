/*
 * Describes an audio attachment input with two settings, an input method and a maximum duration,
 * and carries them through XML, JSON and a binary stream after the CIMFormAttachmentInput base
 * portion. Each reader assigns the backing fields directly. Each writer emits both fields in the
 * same order, InputMethod then MaxDuration.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Shared.Internal.CIM;
using SJOE = ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions;
using BU = ArcGIS.Core.Internal.CIM.BinaryUtil;
namespace ArcGIS.Core.CIM {
	public class CIMFormAudioInput : CIMFormAttachmentInput {

		private const string _xml_element_InputMethod = "InputMethod";
		private const string _xml_element_MaxDuration = "MaxDuration";


		private const string _json_property_inputMethod = "inputMethod";
		private const string _json_property_maxDuration = "maxDuration";
		private FormElementInputMethod _inputMethod;

		public FormElementInputMethod InputMethod {
			get { return _inputMethod; }
			set {
				_inputMethod = value;
				RaisePropertyChanged(_xml_element_InputMethod);
			}
		}

		/// <summary>
		/// Starts at -1, and the JSON writer passes -1 with it. A new instance read from XML
		/// without a MaxDuration element keeps -1.
		/// </summary>
		private long _maxDuration = -1;

		public long MaxDuration {
			get { return _maxDuration; }
			set {
				_maxDuration = value;
				RaisePropertyChanged(_xml_element_MaxDuration);
			}
		}


		protected override bool ReadXmlElement(XmlReader reader) {
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_InputMethod) {
				_inputMethod = reader.ReadBasicElement<FormElementInputMethod>();
				return true;
			}

			if (reader.Name == _xml_element_MaxDuration) {
				_maxDuration = reader.ReadBasicElement<long>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_InputMethod, _inputMethod, false);
			writer.WriteElement(_xml_element_MaxDuration, _maxDuration, false);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings) {
			base.Serialize(jObject, settings);

			// InputMethod is stored in JSON as its ToString text, which is the member name for a
			// defined value. It is written on every call with no default value, unlike
			// maxDuration, and TrySetEnumMember reads the text back.
			jObject[_json_property_inputMethod] = _inputMethod.ToString();
			jObject.AddValueProperty(_json_property_maxDuration, _maxDuration, -1, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) {
			base.Deserialize(jObject, settings);

			jObject.TrySetEnumMember(_json_property_inputMethod, ref _inputMethod);
			jObject.TrySetSimpleMember(_json_property_maxDuration, ref _maxDuration);
		}

		public static CIMFormAudioInput FromJson(string json, JsonDeserializationSettings settings = null) {
			return JsonUtils.FromJson<CIMFormAudioInput>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null) {
			return JsonUtils.ToJson(this, settings);
		}

		public CIMFormAudioInput Clone() {
			return ProJsonUtils.Clone<CIMFormAudioInput>(this);
		}

		internal static Guid CLSID { get; } = new Guid((uint)1090685327, (ushort)3320, (ushort)18441, (byte)144, (byte)207, (byte)134, (byte)25, (byte)77, (byte)79, (byte)251, (byte)122);

		/// <summary>
		/// Reads the base data, then a 4-byte integer cast to FormElementInputMethod, then an
		/// 8-byte MaxDuration, in the order Serialize writes them. The cast performs no range
		/// check, so any Int32 in the stream becomes an enum value.
		/// </summary>
		internal override void Deserialize(BinaryReader reader) {
			base.Deserialize(reader);

			_inputMethod = (FormElementInputMethod)reader.ReadInt32();
			_maxDuration = reader.ReadInt64();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true) {
			if (writeCLSID)
				BU.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			// Convert.ToInt32 writes the enum as a 4-byte integer, the same width Deserialize
			// reads back with ReadInt32.
			writer.Write(Convert.ToInt32(_inputMethod));
			writer.Write(_maxDuration);
		}
	}
}
