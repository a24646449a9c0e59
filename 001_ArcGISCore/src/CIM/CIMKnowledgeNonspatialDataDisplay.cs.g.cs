namespace ArcGIS.Core.CIM
{
	public  class CIMKnowledgeNonspatialDataDisplay : CIMObject
	{
		private KnowledgeNonspatialDataDisplayMode _mode;
		public KnowledgeNonspatialDataDisplayMode Mode
		{
			get
			{
				return _mode;
			}
			set
			{
				_mode = value;
				RaisePropertyChanged(_xml_element_Mode);
			}
		}
		#region JSON Helpers
		private const string _xml_element_Mode = "Mode";
		#endregion JSON Helpers
		#region XML
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_Mode)
			{
				_mode = reader.ReadBasicElement<KnowledgeNonspatialDataDisplayMode>();
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(global::System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Mode, _mode);
		}
		#endregion
		#region JSON  Generated Code
		#region Constants
		private const string _json_property_mode = "mode";
		#endregion Constants

		#region Serialize/Deserialize
		internal override void Serialize(global::Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject[_json_property_mode] = _mode.ToString();
		}
		internal override void Deserialize(global::Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetEnumMember(_json_property_mode, ref _mode);
		}
		#endregion Serialize/Deserialize

		#region FromJson/ToJson
		public static CIMKnowledgeNonspatialDataDisplay FromJson(string json, ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMKnowledgeNonspatialDataDisplay>(settings);
		}
		public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
		{
			return global::ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}
		#endregion FromJson/ToJson

		#region Clone
		public CIMKnowledgeNonspatialDataDisplay Clone()
		{
			return ProJsonUtils.Clone<CIMKnowledgeNonspatialDataDisplay>(this);
		}
		#endregion Clone
		#endregion JSON Generated Code


		#region Binary
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			_mode = (KnowledgeNonspatialDataDisplayMode) reader.ReadInt32();
		}
		internal override void Serialize(global::System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			writer.Write((int) _mode);
		}
		#endregion

		public CIMKnowledgeNonspatialDataDisplay()
		{
		}

		#region CLSID
		internal static System.Guid CLSID { get; } = new System.Guid(0x9B61E331, 0xACDA, 0x4377, 0xA3, 0x1D, 0x30, 0x60, 0x8F, 0x12, 0xDB, 0x38);
		#endregion
	}
}
