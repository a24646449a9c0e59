/*
 * Holds a minimum and maximum length for a barcode scanner input and carries them through XML,
 * JSON and a binary stream after the CIMFormInput base portion. All three formats use the order
 * MaxLength then MinLength. In the binary stream that order is the only thing that tells the two
 * 8-byte values apart.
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
	public class CIMFormBarcodeScannerInput : CIMFormInput {

		private const string _xml_element_MaxLength = "MaxLength";
		private const string _xml_element_MinLength = "MinLength";


		private const string _json_property_maxLength = "maxLength";
		private const string _json_property_minLength = "minLength";
		/// <summary>
		/// MaxLength starts at -1 and MinLength at 0, and the JSON writer passes these same values
		/// with each field. For example, a new instance reports MaxLength -1 and MinLength 0 until
		/// either is set.
		/// </summary>
		private long _maxLength = -1;

		public long MaxLength {
			get { return _maxLength; }
			set {
				_maxLength = value;
				RaisePropertyChanged(_xml_element_MaxLength);
			}
		}
		private long _minLength;

		public long MinLength {
			get { return _minLength; }
			set {
				_minLength = value;
				RaisePropertyChanged(_xml_element_MinLength);
			}
		}



		/// <summary>
		/// Returns true when the base or one of the two name checks consumed the current element,
		/// and false otherwise. An element that is not present leaves its field unchanged.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader) {
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_MaxLength) {
				_maxLength = reader.ReadBasicElement<long>();
				return true;
			}

			if (reader.Name == _xml_element_MinLength) {
				_minLength = reader.ReadBasicElement<long>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_MaxLength, _maxLength, false);
			writer.WriteElement(_xml_element_MinLength, _minLength, false);

		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings) {
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_maxLength, _maxLength, -1, settings);
			jObject.AddValueProperty(_json_property_minLength, _minLength, (long)0, settings);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) {
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_maxLength, ref _maxLength);
			jObject.TrySetSimpleMember(_json_property_minLength, ref _minLength);

		}

		public static CIMFormBarcodeScannerInput FromJson(string json, JsonDeserializationSettings settings = null) {
			return JsonUtils.FromJson<CIMFormBarcodeScannerInput>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null) {
			return JsonUtils.ToJson(this, settings);
		}

		public CIMFormBarcodeScannerInput Clone() {
			return ProJsonUtils.Clone<CIMFormBarcodeScannerInput>(this);
		}

		internal static Guid CLSID { get; } = new Guid((uint)3583404957, (ushort)11777, (ushort)16711, (byte)148, (byte)239, (byte)160, (byte)153, (byte)193, (byte)52, (byte)237, (byte)86);

		/// <summary>
		/// Reads two raw 8-byte integers after the base data, MaxLength first. The stream must
		/// already be past the CLSID, because this method does not read it.
		/// </summary>
		internal override void Deserialize(BinaryReader reader) {
			base.Deserialize(reader);

			_maxLength = reader.ReadInt64();
			_minLength = reader.ReadInt64();
		}

		/// <summary>
		/// Writes the CLSID only when asked, then the base with false, then the two lengths in the
		/// order Deserialize reads them.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true) {
			if (writeCLSID)
				BU.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			writer.Write(_maxLength);
			writer.Write(_minLength);

		}
	}
}
