using System;
using System.Xml;
using System.IO;
using ArcGIS.Core.Data;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Defines an interactive frame on a map canvas that displays charts for a map member. The frame dimensions 
  /// are set and based on an XY position on the canvas.
  /// </summary>
  public partial class CIMChartFrame : CIMMapSurround
  {
		// constants used for xml serialization
		private const string _xml_element_MapMemberURI = "MapMemberURI";
		private const string _xml_element_ChartName = "ChartName";
		private const string _xml_element_IsDynamic = "IsDynamic";
		private const string _xml_element_UseMapSeriesShape = "UseMapSeriesShape";

		// constants used for JSON serialization
		private const string _json_property_mapMemberURI = "mapMemberURI";
		private const string _json_property_chartName = "chartName";
		private const string _json_property_isDynamic = "isDynamic";
		private const string _json_property_useMapSeriesShape = "useMapSeriesShape";
		// members of the class
		private string _mapMemberURI;
		private string _chartName;
		/// <summary>
		/// IsDynamic starts as true. JSON, XML and binary readers only overwrite it when a value is
		/// present, so absent data keeps this default.
		/// </summary>
		private bool _isDynamic = true;
		private bool _useMapSeriesShape = false;

		/// <summary>
		/// The URI for the Map Member.
		/// </summary>
		public string MapMemberURI
		{
			get { return _mapMemberURI; }
			set
			{
				_mapMemberURI = value;
				RaisePropertyChanged(_xml_element_MapMemberURI);
			}
		}

		/// <summary>
		/// The name of the chart.
		/// </summary>
		public string ChartName
		{
			get { return _chartName; }
			set
			{
				_chartName = value;
				RaisePropertyChanged(_xml_element_ChartName);
			}
		}

		/// <summary>
		/// Specifies whether or not the updates in response to changes in map selection, filters, or extent.
		/// </summary>
		public bool IsDynamic
		{
			get { return _isDynamic; }
			set
			{
				_isDynamic = value;
				RaisePropertyChanged(_xml_element_IsDynamic);
			}
		}

		/// <summary>
		/// Specifies whether or not the use the map series extent and shape settings.
		/// </summary>
		public bool UseMapSeriesShape
		{
			get { return _useMapSeriesShape; }
			set
			{
				_useMapSeriesShape = value;
				RaisePropertyChanged(_xml_element_UseMapSeriesShape);
			}
		}

		/// <summary>
		/// Elements are matched by name, so their order in the XML does not matter. An unrecognised
		/// name returns false.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_MapMemberURI)
			{
				this._mapMemberURI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ChartName)
			{
				this._chartName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_IsDynamic)
			{
				this._isDynamic = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_UseMapSeriesShape)
			{
				this._useMapSeriesShape = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(_xml_element_MapMemberURI, this._mapMemberURI);
			writer.WriteElement<string>(_xml_element_ChartName, this._chartName);
			writer.WriteElement<bool>(_xml_element_IsDynamic, this._isDynamic);
			writer.WriteElement<bool>(_xml_element_UseMapSeriesShape, this._useMapSeriesShape);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_mapMemberURI, this._mapMemberURI);
			jObject.AddValueProperty(_json_property_chartName, this._chartName);
			// Passing defaultValue true together with the settings lets the helper leave the
			// property out when the value equals the default. Deserialize then relies on the field
			// initializer to restore it.
			jObject.AddValueProperty(_json_property_isDynamic, this._isDynamic, defaultValue: true, settings);
			// Here the default is false, and it has to match the initializer of
			// _useMapSeriesShape. Otherwise a value left out of the JSON would read back
			// differently.
			jObject.AddValueProperty(_json_property_useMapSeriesShape, this._useMapSeriesShape, defaultValue: false, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_mapMemberURI, ref this._mapMemberURI);
			jObject.TrySetSimpleMember(_json_property_chartName, ref this._chartName);
			jObject.TrySetSimpleMember(_json_property_isDynamic, ref this._isDynamic);
			jObject.TrySetSimpleMember(_json_property_useMapSeriesShape, ref this._useMapSeriesShape);
		}
		
		// End of Generated Code 
		/// <summary>	
		/// Creates a CIMChartFrame from a string containing JSON.
		/// </summary>
		/// <param name="json">A string containing JSON.</param>
		/// <param name="settings">The JsonDeserializationSettings to use when creating the CIMChartFrame.</param>
		/// <returns>A CIMChartFrame.</returns> 
		public static CIMChartFrame FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMChartFrame>(settings);
		}

		/// <summary>	
		/// Returns JSON for CIMChartFrame.
		/// </summary>
		/// <param name="settings">The JsonSerializationSettings to use when serializing CIMChartFrame.</param>
		/// <returns>JSON representation of CIMChartFrame</returns> 
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		/// <summary>
		/// Returns a copy of CIMChartFrame.
		/// </summary>
		/// <returns>Copy of CIMChartFrame.</returns>
		public CIMChartFrame Clone()
		{
			return this.Clone<CIMChartFrame>();
		}
 
		/// <summary>
		/// The identifier written before this class's binary fields when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("69161EF0-0437-4D30-BB26-F5A2EEC91062");

		/// <summary>
		/// The read order must match Serialize: base fields, then the two strings, then the two
		/// booleans.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			this._mapMemberURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			this._chartName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			// The argument true is passed to the variant-bool reader, and the matching
			// WriteVariantBool call is in Serialize.
			this._isDynamic = reader.ReadVariantBool(true);
			this._useMapSeriesShape = reader.ReadVariantBool(true);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Passing false keeps the base from writing a second class identifier after the one
			// written above.
			base.Serialize(writer, false);
			BinaryUtil.WriteString(this._mapMemberURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(this._chartName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(this._isDynamic, writer);
			BinaryUtil.WriteVariantBool(this._useMapSeriesShape, writer);
		}

	}
}
