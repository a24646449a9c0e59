using System;
using System.Xml;

using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
	public class CIMKnowledgeGraphIDPropertyValue : CIMKnowledgeGraphPropertyValue
	{
		#region Constants

		const string _xml_element_DataLoadingItemName = "DataLoadingItemName";
		const string _json_property_dataLoadingItemName = "dataLoadingItemName";

		#endregion

		#region Fields
		/// <summary>
		/// Deserialize does not read this back, so whoever reads the stream must consume this GUID
		/// before calling it.
		/// </summary>
		internal static readonly Guid CLSID = new("11302E1B-FF6F-4CEF-A8FB-6D6F94BF3DE6");

		string _dataLoadingItemName;

		#endregion

		#region Properties
		public string DataLoadingItemName
		{
			get { return _dataLoadingItemName; }
			// The change notification uses the XML element name, which equals the property name.
			set { _dataLoadingItemName = value; RaisePropertyChanged(_xml_element_DataLoadingItemName); }
		}

		#endregion
		#region Xml serialization

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_DataLoadingItemName)
			{
				// Runs only after the base class has declined the element.
				_dataLoadingItemName = reader.ReadBasicElement<string>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_DataLoadingItemName, _dataLoadingItemName, false);
		}

		#endregion
		#region Json serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_dataLoadingItemName, _dataLoadingItemName, true);
		}

		#endregion
		#region Json deserialization

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_dataLoadingItemName, ref _dataLoadingItemName);
		}

		public static CIMKnowledgeGraphIDPropertyValue FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKnowledgeGraphIDPropertyValue>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMKnowledgeGraphIDPropertyValue Clone()
		{
			return ProJsonUtils.Clone<CIMKnowledgeGraphIDPropertyValue>(this);
		}

		#endregion
		#region Binary serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_dataLoadingItemName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// Written after all base data with a character count prefix, which matches the read in
			// Deserialize.
			BinaryUtil.WriteString(_dataLoadingItemName, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		#endregion
	}
}
