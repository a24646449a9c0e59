using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public  class CIMKnowledgeLinkChartLayout : CIMObject
	{
		private KnowledgeLinkChartLayoutAlgorithm _algorithm;
		private CIMKnowledgeLinkChartOrganicLayoutSettings _organicLayoutSettings;
		private CIMKnowledgeLinkChartChronologicalLayoutSettings _chronologicalLayoutSettings;
		private bool _autoApply;
		private bool _preserveExtent;
		public KnowledgeLinkChartLayoutAlgorithm Algorithm
		{
			get
			{
				return _algorithm;
			}
			set
			{
				_algorithm = value;
				RaisePropertyChanged(_xml_element_Algorithm);
			}
		}
		public CIMKnowledgeLinkChartOrganicLayoutSettings OrganicLayoutSettings
		{
			get
			{
				return _organicLayoutSettings;
			}
			set
			{
				_organicLayoutSettings = value;
				RaisePropertyChanged(_xml_element_OrganicLayoutSettings);
			}
		}
		public CIMKnowledgeLinkChartChronologicalLayoutSettings ChronologicalLayoutSettings
		{
			get
			{
				return _chronologicalLayoutSettings;
			}
			set
			{
				_chronologicalLayoutSettings = value;
				RaisePropertyChanged(_xml_element_ChronologicalLayoutSettings);
			}
		}
		public bool AutoApply
		{
			get
			{
				return _autoApply;
			}
			set
			{
				_autoApply = value;
				RaisePropertyChanged(_xml_element_AutoApply);
			}
		}
		public bool PreserveExtent
		{
			get
			{
				return _preserveExtent;
			}
			set
			{
				_preserveExtent = value;
				RaisePropertyChanged(_xml_element_PreserveExtent);
			}
		}
		#region JSON Helpers
		private const string _xml_element_Algorithm = "Algorithm";
		private const string _xml_element_OrganicLayoutSettings = "OrganicLayoutSettings";
		private const string _xml_element_ChronologicalLayoutSettings = "ChronologicalLayoutSettings";
		private const string _xml_element_AutoApply = "AutoApply";
		private const string _xml_element_PreserveExtent = "PreserveExtent";
		#endregion JSON Helpers
		#region XML
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_Algorithm)
			{
				_algorithm = reader.ReadBasicElement<KnowledgeLinkChartLayoutAlgorithm>();
				return true;
			}
			if (reader.Name == _xml_element_OrganicLayoutSettings)
			{
				_organicLayoutSettings = reader.ReadCIMElement<CIMKnowledgeLinkChartOrganicLayoutSettings>();
				return true;
			}
			if (reader.Name == _xml_element_ChronologicalLayoutSettings)
			{
				_chronologicalLayoutSettings = reader.ReadCIMElement<CIMKnowledgeLinkChartChronologicalLayoutSettings>();
				return true;
			}
			if (reader.Name == _xml_element_AutoApply)
			{
				_autoApply = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_PreserveExtent)
			{
				_preserveExtent = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(global::System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Algorithm, _algorithm);
			writer.WriteElement(_xml_element_OrganicLayoutSettings, _organicLayoutSettings);
			writer.WriteElement(_xml_element_ChronologicalLayoutSettings, _chronologicalLayoutSettings);
			writer.WriteElement(_xml_element_AutoApply, _autoApply);
			writer.WriteElement(_xml_element_PreserveExtent, _preserveExtent);
		}
		#endregion
		#region JSON  Generated Code
		#region Constants
		private const string _json_property_algorithm = "algorithm";
		private const string _json_property_organicLayoutSettings = "organicLayoutSettings";
		private const string _json_property_chronologicalLayoutSettings = "chronologicalLayoutSettings";
		private const string _json_property_autoApply = "autoApply";
		private const string _json_property_preserveExtent = "preserveExtent";
		#endregion Constants

		#region Serialize/Deserialize
		internal override void Serialize(global::Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject[_json_property_algorithm] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(_algorithm);
			jObject.AddCIMObjectProperty(_json_property_organicLayoutSettings, _organicLayoutSettings, settings);
			jObject.AddCIMObjectProperty(_json_property_chronologicalLayoutSettings, _chronologicalLayoutSettings, settings);
			jObject.AddValueProperty(_json_property_autoApply, _autoApply, false, settings);
			jObject.AddValueProperty(_json_property_preserveExtent, _preserveExtent, false, settings);
		}
		internal override void Deserialize(global::Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetEnumMember(_json_property_algorithm, ref _algorithm);
			jObject.TrySetCIMObjectMember(_json_property_organicLayoutSettings, ref _organicLayoutSettings, settings);
			jObject.TrySetCIMObjectMember(_json_property_chronologicalLayoutSettings, ref _chronologicalLayoutSettings, settings);
			jObject.TrySetSimpleMember(_json_property_autoApply, ref _autoApply);
			jObject.TrySetSimpleMember(_json_property_preserveExtent, ref _preserveExtent);
		}
		#endregion Serialize/Deserialize

		#region FromJson/ToJson
		public static CIMKnowledgeLinkChartLayout FromJson(string json, ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMKnowledgeLinkChartLayout>(settings);
		}
		public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
		{
			return global::ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}
		#endregion FromJson/ToJson

		#region Clone
		public CIMKnowledgeLinkChartLayout Clone()
		{
			return ProJsonUtils.Clone<CIMKnowledgeLinkChartLayout>(this);
		}
		#endregion Clone
		#endregion JSON Generated Code


		#region Binary
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			_algorithm = (KnowledgeLinkChartLayoutAlgorithm) reader.ReadInt32();
			_organicLayoutSettings = reader.ReadCIMObject() as CIMKnowledgeLinkChartOrganicLayoutSettings;
			_chronologicalLayoutSettings = reader.ReadCIMObject() as CIMKnowledgeLinkChartChronologicalLayoutSettings;
			_autoApply = reader.ReadVariantBool();
			_preserveExtent = reader.ReadVariantBool();
		}
		internal override void Serialize(global::System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			writer.Write((int) _algorithm);
			BinaryUtil.WriteCIMObject(_organicLayoutSettings, writer);
			BinaryUtil.WriteCIMObject(_chronologicalLayoutSettings, writer);
			BinaryUtil.WriteVariantBool(_autoApply, writer);
			BinaryUtil.WriteVariantBool(_preserveExtent, writer);
		}
		#endregion

		public CIMKnowledgeLinkChartLayout()
		{
		}

		#region CLSID
		internal static System.Guid CLSID { get; } = new System.Guid(0xC0A5793B, 0x434D, 0x4134, 0x80, 0xD1, 0x7, 0xC8, 0x36, 0xDF, 0xDA, 0xC2);
		#endregion
	}
}
