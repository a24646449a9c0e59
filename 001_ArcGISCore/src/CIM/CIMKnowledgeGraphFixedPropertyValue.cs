using System;
using System.Xml;

using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
	public class CIMKnowledgeGraphFixedPropertyValue : CIMKnowledgeGraphPropertyValue
	{
		#region Constants

		const string _xml_element_FixedValue = "FixedValue";
		const string _json_property_fixedValue = "fixedValue";

		#endregion

		#region Fields
		/// <summary>
		/// Type marker placed ahead of the binary data; Deserialize reads no GUID, so a caller must
		/// consume it before making the call.
		/// </summary>
		internal static readonly Guid CLSID = new("34E6AB68-86A3-4B0A-9647-61C2B367635B");

		string _fixedValue;

		#endregion

		#region Properties
		public string FixedValue
		{
			get { return _fixedValue; }
			// The XML element name doubles as the property name in the change notification.
			set { _fixedValue = value; RaisePropertyChanged(_xml_element_FixedValue); }
		}

		#endregion
		#region Xml serialization

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_FixedValue)
			{
				_fixedValue = reader.ReadBasicElement<string>();
				return true;
			}
			// False signals that neither this class nor its base recognized the element.
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_FixedValue, _fixedValue, false);
		}

		#endregion
		#region Json serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_fixedValue, _fixedValue, true);
		}

		#endregion
		#region Json deserialization

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_fixedValue, ref _fixedValue);
		}

		public static CIMKnowledgeGraphFixedPropertyValue FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKnowledgeGraphFixedPropertyValue>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMKnowledgeGraphFixedPropertyValue Clone()
		{
			return ProJsonUtils.Clone<CIMKnowledgeGraphFixedPropertyValue>(this);
		}

		#endregion
		#region Binary serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// This read must mirror the write below: the same position after the base data and the
			// same character count length prefix, or the fields that follow are misread.
			_fixedValue = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_fixedValue, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		#endregion
	}
}
