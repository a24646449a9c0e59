using System;
using System.IO;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// This color space contains an ICC (International Color Consortium) profile URL which is a pointer to a *.icc file (for example, sRGB2.icc, eciRGB_v2.icc, etc).  The contents of the ICC file are used to convert from the document color space to a monitor profile.  If you use a custom profile, ensure it is correct and saved in the same place as other color profiles so that it can be correctly recognized (ex. C:\Windows\System32\spool\drivers\color).
	/// </summary>
	public class CIMICCColorSpace : CIMColorSpace
	{
		#region Properties

		/// <summary>
		/// Both the XML element name and the change notification name.
		/// </summary>
		private const string _xml_element_URL = "URL";
		/// <summary>
		/// Gets or sets the URL.
		/// </summary>
		/// <value>The URL.</value>
		public string URL
		{
			get { return _uRL; }
			set { _uRL = value; RaisePropertyChanged(_xml_element_URL); }
		}

		#endregion

		#region XML

		/// <summary>
		/// Read the object's contents
		/// </summary>
		/// <returns>true if the CIM element contents or child contents were successfully read.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class reads its elements first; URL is checked only afterwards.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_URL)
			{
			    _uRL = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}


			return false;
		}

		/// <summary>
		/// Writes the object's contents.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

		    ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_URL, _uRL, false);
		}

		#endregion

		#region JSON

		private const string _json_property_url = "url";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The URL string is passed to the value helper with a true flag, the same call used
			// for other plain strings in these classes.
			jObject.AddValueProperty(_json_property_url, _uRL, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Set by reference, so an existing URL is kept when the member cannot be set.
			jObject.TrySetSimpleMember<string>(_json_property_url, ref _uRL);
		}

		public static CIMICCColorSpace FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMICCColorSpace>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Copies through JSON, so the clone holds exactly what the JSON form carries.
		/// </summary>
		public CIMICCColorSpace Clone() => ProJsonUtils.Clone(this);

		#endregion

		#region Binary
		/// <summary>
		/// Type marker for the binary format; it must stay the same for saved data to load.
		/// </summary>
		internal static Guid CLSID { get; } = Guid.Parse("{61581CEC-FCC6-40AA-B7EF-5F04B66DA498}");
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The string is read using a character-count length, the same kind the writer uses.
			this._uRL = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Base data follows the id and comes before the URL, matching the read order.
			base.Serialize(writer, false);
			BinaryUtil.WriteString(this._uRL, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		#endregion

		#region Members

		private string _uRL;
		#endregion
	}
}
