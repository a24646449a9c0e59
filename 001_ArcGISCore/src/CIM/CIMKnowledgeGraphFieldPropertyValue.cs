using System;
using System.Xml;

using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
	public class CIMKnowledgeGraphFieldPropertyValue : CIMKnowledgeGraphPropertyValue
	{
		#region Constants

		const string _xml_element_FieldName = "FieldName";
		const string _json_property_fieldName = "fieldName";

		#endregion

		#region Fields
		/// <summary>
		/// Written before the payload by Serialize when writeCLSID is true; the binary Deserialize
		/// expects it to be consumed already.
		/// </summary>
		internal static readonly Guid CLSID = new("898099F8-B998-4D6B-B387-C1412A568A0C");

		string _fieldName;

		#endregion

		#region Properties
		public string FieldName
		{
			get { return _fieldName; }
			set { _fieldName = value; RaisePropertyChanged(_xml_element_FieldName); }
		}

		#endregion
		#region Xml serialization

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_FieldName)
			{
				// The base class sees each element first; this branch runs only for a FieldName
				// element that the base did not claim.
				_fieldName = reader.ReadBasicElement<string>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_FieldName, _fieldName, false);
		}

		#endregion
		#region Json serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_fieldName, _fieldName, true);
		}

		#endregion
		#region Json deserialization

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_fieldName, ref _fieldName);
		}

		public static CIMKnowledgeGraphFieldPropertyValue FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKnowledgeGraphFieldPropertyValue>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMKnowledgeGraphFieldPropertyValue Clone()
		{
			return ProJsonUtils.Clone<CIMKnowledgeGraphFieldPropertyValue>(this);
		}

		#endregion
		#region Binary serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The length prefix is read as a character count, so it must match the size type used
			// in Serialize below, or this string and every later value are misread.
			_fieldName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_fieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		#endregion
	}
}
