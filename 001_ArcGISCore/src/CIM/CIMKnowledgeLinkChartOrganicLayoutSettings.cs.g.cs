using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public  class CIMKnowledgeLinkChartOrganicLayoutSettings : CIMObject
	{
		private double _computationTimeBudget = 2D;
		private double _absoluteIdealEdgeLength = 1D;
		private double _multiplicativeIdealEdgeLength = 1D;
		private LinkChartLayoutIdealEdgeLengthType _idealEdgeLengthType = LinkChartLayoutIdealEdgeLengthType.Multiplier;
		private bool _autoComputeRepulsionRadius = true;
		private double _repulsionRadiusMultiplier = 1D;
		public double ComputationTimeBudget
		{
			get
			{
				return _computationTimeBudget;
			}
			set
			{
				_computationTimeBudget = value;
				RaisePropertyChanged(_xml_element_ComputationTimeBudget);
			}
		}
		public double AbsoluteIdealEdgeLength
		{
			get
			{
				return _absoluteIdealEdgeLength;
			}
			set
			{
				_absoluteIdealEdgeLength = value;
				RaisePropertyChanged(_xml_element_AbsoluteIdealEdgeLength);
			}
		}
		public double MultiplicativeIdealEdgeLength
		{
			get
			{
				return _multiplicativeIdealEdgeLength;
			}
			set
			{
				_multiplicativeIdealEdgeLength = value;
				RaisePropertyChanged(_xml_element_MultiplicativeIdealEdgeLength);
			}
		}
		public LinkChartLayoutIdealEdgeLengthType IdealEdgeLengthType
		{
			get
			{
				return _idealEdgeLengthType;
			}
			set
			{
				_idealEdgeLengthType = value;
				RaisePropertyChanged(_xml_element_IdealEdgeLengthType);
			}
		}
		public bool AutoComputeRepulsionRadius
		{
			get
			{
				return _autoComputeRepulsionRadius;
			}
			set
			{
				_autoComputeRepulsionRadius = value;
				RaisePropertyChanged(_xml_element_AutoComputeRepulsionRadius);
			}
		}
		public double RepulsionRadiusMultiplier
		{
			get
			{
				return _repulsionRadiusMultiplier;
			}
			set
			{
				_repulsionRadiusMultiplier = value;
				RaisePropertyChanged(_xml_element_RepulsionRadiusMultiplier);
			}
		}
		#region JSON Helpers
		private const string _xml_element_ComputationTimeBudget = "ComputationTimeBudget";
		private const string _xml_element_AbsoluteIdealEdgeLength = "AbsoluteIdealEdgeLength";
		private const string _xml_element_MultiplicativeIdealEdgeLength = "MultiplicativeIdealEdgeLength";
		private const string _xml_element_IdealEdgeLengthType = "IdealEdgeLengthType";
		private const string _xml_element_AutoComputeRepulsionRadius = "AutoComputeRepulsionRadius";
		private const string _xml_element_RepulsionRadiusMultiplier = "RepulsionRadiusMultiplier";
		#endregion JSON Helpers
		#region XML
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_ComputationTimeBudget)
			{
				_computationTimeBudget = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_AbsoluteIdealEdgeLength)
			{
				_absoluteIdealEdgeLength = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MultiplicativeIdealEdgeLength)
			{
				_multiplicativeIdealEdgeLength = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_IdealEdgeLengthType)
			{
				_idealEdgeLengthType = reader.ReadBasicElement<LinkChartLayoutIdealEdgeLengthType>();
				return true;
			}
			if (reader.Name == _xml_element_AutoComputeRepulsionRadius)
			{
				_autoComputeRepulsionRadius = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_RepulsionRadiusMultiplier)
			{
				_repulsionRadiusMultiplier = reader.ReadBasicElement<double>();
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(global::System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_ComputationTimeBudget, _computationTimeBudget);
			writer.WriteElement(_xml_element_AbsoluteIdealEdgeLength, _absoluteIdealEdgeLength);
			writer.WriteElement(_xml_element_MultiplicativeIdealEdgeLength, _multiplicativeIdealEdgeLength);
			writer.WriteElement(_xml_element_IdealEdgeLengthType, _idealEdgeLengthType);
			writer.WriteElement(_xml_element_AutoComputeRepulsionRadius, _autoComputeRepulsionRadius);
			writer.WriteElement(_xml_element_RepulsionRadiusMultiplier, _repulsionRadiusMultiplier);
		}
		#endregion
		#region JSON  Generated Code
		#region Constants
		private const string _json_property_computationTimeBudget = "computationTimeBudget";
		private const string _json_property_absoluteIdealEdgeLength = "absoluteIdealEdgeLength";
		private const string _json_property_multiplicativeIdealEdgeLength = "multiplicativeIdealEdgeLength";
		private const string _json_property_idealEdgeLengthType = "idealEdgeLengthType";
		private const string _json_property_autoComputeRepulsionRadius = "autoComputeRepulsionRadius";
		private const string _json_property_repulsionRadiusMultiplier = "repulsionRadiusMultiplier";
		#endregion Constants

		#region Serialize/Deserialize
		internal override void Serialize(global::Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_computationTimeBudget, _computationTimeBudget, 2D, settings);
			jObject.AddValueProperty(_json_property_absoluteIdealEdgeLength, _absoluteIdealEdgeLength, 1D, settings);
			jObject.AddValueProperty(_json_property_multiplicativeIdealEdgeLength, _multiplicativeIdealEdgeLength, 1D, settings);
			jObject[_json_property_idealEdgeLengthType] = _idealEdgeLengthType.ToString();
			jObject.AddValueProperty(_json_property_autoComputeRepulsionRadius, _autoComputeRepulsionRadius, true, settings);
			jObject.AddValueProperty(_json_property_repulsionRadiusMultiplier, _repulsionRadiusMultiplier, 1D, settings);
		}
		internal override void Deserialize(global::Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_computationTimeBudget, ref _computationTimeBudget);
			jObject.TrySetSimpleMember(_json_property_absoluteIdealEdgeLength, ref _absoluteIdealEdgeLength);
			jObject.TrySetSimpleMember(_json_property_multiplicativeIdealEdgeLength, ref _multiplicativeIdealEdgeLength);
			jObject.TrySetEnumMember(_json_property_idealEdgeLengthType, ref _idealEdgeLengthType);
			jObject.TrySetSimpleMember(_json_property_autoComputeRepulsionRadius, ref _autoComputeRepulsionRadius);
			jObject.TrySetSimpleMember(_json_property_repulsionRadiusMultiplier, ref _repulsionRadiusMultiplier);
		}
		#endregion Serialize/Deserialize

		#region FromJson/ToJson
		public static CIMKnowledgeLinkChartOrganicLayoutSettings FromJson(string json, ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMKnowledgeLinkChartOrganicLayoutSettings>(settings);
		}
		public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
		{
			return global::ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}
		#endregion FromJson/ToJson

		#region Clone
		public CIMKnowledgeLinkChartOrganicLayoutSettings Clone()
		{
			return ProJsonUtils.Clone<CIMKnowledgeLinkChartOrganicLayoutSettings>(this);
		}
		#endregion Clone
		#endregion JSON Generated Code


		#region Binary
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			_computationTimeBudget = reader.ReadDouble();
			_absoluteIdealEdgeLength = reader.ReadDouble();
			_multiplicativeIdealEdgeLength = reader.ReadDouble();
			_idealEdgeLengthType = (LinkChartLayoutIdealEdgeLengthType) reader.ReadInt32();
			_autoComputeRepulsionRadius = reader.ReadVariantBool();
			_repulsionRadiusMultiplier = reader.ReadDouble();
		}
		internal override void Serialize(global::System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			writer.Write(_computationTimeBudget);
			writer.Write(_absoluteIdealEdgeLength);
			writer.Write(_multiplicativeIdealEdgeLength);
			writer.Write((int) _idealEdgeLengthType);
			BinaryUtil.WriteVariantBool(_autoComputeRepulsionRadius, writer);
			writer.Write(_repulsionRadiusMultiplier);
		}
		#endregion

		public CIMKnowledgeLinkChartOrganicLayoutSettings()
		{
		}

		#region CLSID
		internal static System.Guid CLSID { get; } = new System.Guid(0x24B1B276, 0x1DE3, 0x4CF6, 0x9B, 0x22, 0xC, 0x45, 0x12, 0xE5, 0xF8, 0x2D);
		#endregion
	}
}
