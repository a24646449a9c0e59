/*
 * Pairs a name with a code held in two fields, one double and one string, and carries all three
 * through XML, JSON and a binary stream after the CIMObject base portion. Each format keeps the
 * order CodeAsDouble, CodeAsString, Name. Every reader assigns the backing fields without raising
 * change notifications.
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
	public class CIMFormCodedValue : CIMObject {

		private const string _xml_element_CodeAsDouble = "CodeAsDouble";
		private const string _xml_element_CodeAsString = "CodeAsString";
		private const string _xml_element_Name = "Name";


		private const string _json_property_codeAsDouble = "codeAsDouble";
		private const string _json_property_codeAsString = "codeAsString";
		private const string _json_property_name = "name";
		/// <summary>
		/// Starts as double.NaN, so a new instance holds NaN here. NaN never equals itself, so
		/// testing for it with == always gives false; double.IsNaN is the way to detect it.
		/// </summary>
		private double _codeAsDouble = double.NaN;

		public double CodeAsDouble {
			get { return _codeAsDouble; }
			set {
				_codeAsDouble = value;
				RaisePropertyChanged(_xml_element_CodeAsDouble);
			}
		}

		private string _codeAsString;

		public string CodeAsString {
			get { return _codeAsString; }
			set {
				_codeAsString = value;
				RaisePropertyChanged(_xml_element_CodeAsString);
			}
		}

		private string _name;

		public string Name {
			get { return _name; }
			set {
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}



		/// <summary>
		/// Matches elements by name after the base has had its turn, and returning false leaves the
		/// element for the caller. A new instance read from a document with only CodeAsString keeps
		/// CodeAsDouble at NaN.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader) {
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_CodeAsDouble) {
				_codeAsDouble = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_CodeAsString) {
				_codeAsString = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Name) {
				_name = reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_CodeAsDouble, _codeAsDouble, false);
			writer.WriteElement(_xml_element_CodeAsString, _codeAsString, false);
			writer.WriteElement(_xml_element_Name, _name, false);

		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings) {
			base.Serialize(jObject, settings);

			// NaN is passed with codeAsDouble, matching the field's initial value. Both strings
			// pass true, as the string fields do in the other classes here.
			jObject.AddValueProperty(_json_property_codeAsDouble, _codeAsDouble, double.NaN, settings);
			jObject.AddValueProperty(_json_property_codeAsString, _codeAsString, true);
			jObject.AddValueProperty(_json_property_name, _name, true);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) {
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_codeAsDouble, ref _codeAsDouble);
			jObject.TrySetSimpleMember(_json_property_codeAsString, ref _codeAsString);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);

		}

		public static CIMFormCodedValue FromJson(string json, JsonDeserializationSettings settings = null) {
			return JsonUtils.FromJson<CIMFormCodedValue>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null) {
			return JsonUtils.ToJson(this, settings);
		}

		public CIMFormCodedValue Clone() {
			return ProJsonUtils.Clone<CIMFormCodedValue>(this);
		}

		internal static Guid CLSID { get; } = new Guid((uint)795356927, (ushort)57085, (ushort)16473, (byte)190, (byte)214, (byte)86, (byte)193, (byte)2, (byte)16, (byte)197, (byte)47);

		internal override void Deserialize(BinaryReader reader) {
			base.Deserialize(reader);

			// The double is read as 8 raw bytes, so a NaN written by Serialize comes back as NaN.
			// The two strings follow with character-count sizes, CodeAsString before Name.
			_codeAsDouble = reader.ReadDouble();
			_codeAsString = BU.ReadString(reader, BU.StringSizeType.CharacterCount);
			_name = BU.ReadString(reader, BU.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// Writes the CLSID only when writeCLSID is true, then the base with false, then the three
		/// fields in the order Deserialize reads them.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true) {
			if (writeCLSID)
				BU.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			writer.Write(_codeAsDouble);
			BU.WriteString(_codeAsString, writer, BU.StringSizeType.CharacterCount);
			BU.WriteString(_name, writer, BU.StringSizeType.CharacterCount);

		}
	}
}
