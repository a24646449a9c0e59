/*
 * Adds one string setting, AggregationLayerURI, to the state inherited from
 * CIMGeoFeatureLayerBase, and carries it through XML, JSON and binary forms. Each reader and
 * writer handles the base class's data first and this field after it, so the field always comes
 * after inherited content. The binary form relies on reads and writes keeping the same order.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public  class CIMLinkChartFeatureLayer : CIMGeoFeatureLayerBase
	{
		private string _aggregationLayerURI;
		public string AggregationLayerURI
		{
			get
			{
				return _aggregationLayerURI;
			}
			set
			{
				_aggregationLayerURI = value;
				// The XML element name doubles as the property name in the change notification.
				RaisePropertyChanged(_xml_element_AggregationLayerURI);
			}
		}
		#region JSON Helpers
		private const string _xml_element_AggregationLayerURI = "AggregationLayerURI";
		#endregion JSON Helpers
		#region XML
		/// <summary>
		/// The base class gets the first chance at each element. False is returned for any other
		/// name, so the caller can deal with elements this class does not know.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_AggregationLayerURI)
			{
				_aggregationLayerURI = reader.ReadBasicElement<string>();
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(global::System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_AggregationLayerURI, _aggregationLayerURI);
		}
		#endregion
		#region JSON  Generated Code
		#region Constants
		private const string _json_property_aggregationLayerURI = "aggregationLayerURI";
		#endregion Constants

		#region Serialize/Deserialize
		internal override void Serialize(global::Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_aggregationLayerURI, _aggregationLayerURI, true);
		}
		internal override void Deserialize(global::Newtonsoft.Json.Linq.JObject jObject, ArcGIS.Core.CIM.JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_aggregationLayerURI, ref _aggregationLayerURI);
		}
		#endregion Serialize/Deserialize

		#region FromJson/ToJson
		public static CIMLinkChartFeatureLayer FromJson(string json, ArcGIS.Core.CIM.JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMLinkChartFeatureLayer>(settings);
		}
		public override string ToJson(ArcGIS.Core.CIM.JsonSerializationSettings settings = null)
		{
			return global::ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}
		#endregion FromJson/ToJson

		#region Clone
		public CIMLinkChartFeatureLayer Clone()
		{
			return ProJsonUtils.Clone<CIMLinkChartFeatureLayer>(this);
		}
		#endregion Clone
		#endregion JSON Generated Code


		#region Binary
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// Must mirror the writer below: base fields first, then the string with a
			// character-count length prefix. Changing either side alone misaligns every later
			// read.
			_aggregationLayerURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
		}
		internal override void Serialize(global::System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the GUID. The base is called with false so the stream
			// holds one identifier, the one for this derived type.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			_aggregationLayerURI.WriteString(writer, BinaryUtil.StringSizeType.CharacterCount);
		}
		#endregion

		public CIMLinkChartFeatureLayer()
		{
		}

		#region CLSID
		/// <summary>
		/// This is the GUID written ahead of the binary data for this type.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(0x4024C73C, 0x71B7, 0x4501, 0x8C, 0x7B, 0xE0, 0xB4, 0xB1, 0x10, 0xB8, 0xE9);
		#endregion
	}
}
