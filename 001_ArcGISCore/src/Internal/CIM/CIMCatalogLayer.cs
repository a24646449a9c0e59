/*
 * Holds a catalog layer's footprint layer, threshold scale and maximum visible sublayer count on
 * top of the basic feature layer's state, and carries them through both XML and JSON. Each format
 * hands over to the base class first and then handles these three values. The property setters
 * raise change notifications named by the XML element constants. The XML read and JSON deserialize
 * paths assign the fields directly, so they raise none.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	public class CIMCatalogLayer : CIMBasicFeatureLayer
	{
		private string _footprintLayer;
		private double _thresholdScale;
		/// <summary>
		/// Starts at 10, the same value passed alongside this field when serializing to JSON, so a
		/// fresh instance and the JSON default agree.
		/// </summary>
		private int _maximumVisibleSublayers = 10;

		#region XML members

		private const string _xml_element_FootprintLayer = "FootprintLayer";
		private const string _xml_element_ThresholdScale = "ThresholdScale";
		private const string _xml_element_MaximumVisibleSublayers = "MaximumVisibleSublayers";

		public string FootprintLayer
		{
			get { return _footprintLayer; }
			set
			{
				_footprintLayer = value;
				RaisePropertyChanged(_xml_element_FootprintLayer);
			}
		}
		public double ThresholdScale
		{
			get { return _thresholdScale; }
			set
			{
				_thresholdScale = value;
				RaisePropertyChanged(_xml_element_ThresholdScale);
			}
		}
		public int MaximumVisibleSublayers
		{
			get { return _maximumVisibleSublayers; }
			set
			{
				_maximumVisibleSublayers = value;
				RaisePropertyChanged(_xml_element_MaximumVisibleSublayers);
			}
		}

		/// <summary>
		/// Returns true once an element is consumed. The base class gets the first chance, so an
		/// element name it claims never reaches the checks here, and a name nobody matches returns
		/// false.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_FootprintLayer)
			{
				_footprintLayer = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ThresholdScale)
			{
				_thresholdScale = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MaximumVisibleSublayers)
			{
				_maximumVisibleSublayers = reader.ReadBasicElement<int>();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Base elements are written first, then these three in a fixed order that mirrors the read
		/// checks.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement<string>(_xml_element_FootprintLayer, _footprintLayer, false);
			writer.WriteElement<double>(_xml_element_ThresholdScale, _thresholdScale, false);
			writer.WriteElement<int>(_xml_element_MaximumVisibleSublayers, _maximumVisibleSublayers, false);
		}

		#endregion XML members

		#region JSON members

		private const string _json_property_footprintLayer = "footprintLayer";
		private const string _json_property_thresholdScale = "thresholdScale";
		private const string _json_property_maximumVisibleSublayers = "maximumVisibleSublayers";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_footprintLayer, _footprintLayer, true);
			// The third argument here and below matches each field's initial value: 0 for the
			// threshold scale and 10 for the sublayer count.
			jObject.AddValueProperty(_json_property_thresholdScale, _thresholdScale, 0d);
			jObject.AddValueProperty( _json_property_maximumVisibleSublayers, _maximumVisibleSublayers, 10);

		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_footprintLayer, ref _footprintLayer);
			jObject.TrySetSimpleMember(_json_property_thresholdScale, ref _thresholdScale);
			jObject.TrySetSimpleMember(_json_property_maximumVisibleSublayers, ref _maximumVisibleSublayers);

		}

		/// <summary>
		/// Parsing goes through the shared JSON helper, typed to this class, and the settings may
		/// be left null.
		/// </summary>
		public static CIMCatalogLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMCatalogLayer>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Copying is handed to the shared JSON helper, and the result is typed as this class.
		/// </summary>
		public CIMCatalogLayer Clone()
		{
			return JsonUtils.Clone(this);
		}

		#endregion JSON members

	}
}
