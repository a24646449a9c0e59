/*
 * Holds the settings of a pie chart series (slice aggregation threshold, hole percentage, whether
 * labels show the value and the percentage, percentage decimal places, and per-slice entries) and
 * stores them in XML, JSON and a binary stream on top of CIMChartSeries. Each format method lets
 * the base class handle its part first and then handles this class's six fields. The field initial
 * values match the defaults given to AddValueProperty during JSON writing. The binary reader must
 * consume fields in the same order and widths the writer produces.
 */
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMChartPieSeries : CIMChartSeries
	{
		private const string _xml_element_SliceAggregationThreshold = "SliceAggregationThreshold";
		private const string _xml_element_HolePercentage = "HolePercentage";
		private const string _xml_element_ShowLabelValue = "ShowLabelValue";
		private const string _xml_element_ShowLabelPercentage = "ShowLabelPercentage";
		private const string _xml_element_PercentageDecimalPlaces = "PercentageDecimalPlaces";
		private const string _xml_element_Slices = "Slices";

		private const string _json_property_sliceAggregationThreshold = "sliceAggregationThreshold";
		private const string _json_property_holePercentage = "holePercentage";
		private const string _json_property_showLabelValue = "showLabelValue";
		private const string _json_property_showLabelPercentage = "showLabelPercentage";
		private const string _json_property_percentageDecimalPlaces = "percentageDecimalPlaces";
		private const string _json_property_slices = "slices";

		/// <summary>
		/// The initial values 5, true and 1 are repeated as the JSON defaults in Serialize, so
		/// changing one here without the other makes the two disagree.
		/// </summary>
		private double _sliceAggregationThreshold = 5d;
		private double _holePercentage;
		private bool _showLabelValue = true;
		private bool _showLabelPercentage;
		private int _percentageDecimalPlaces = 1;
		/// <summary>
		/// Stored by reference, so editing slices inside the array raises no notification on this
		/// series.
		/// </summary>
		private CIMChartPieSlice[] _slices;

		/// <summary>
		/// Each setter stores the value and raises a notification every time, even when the value
		/// is unchanged, and all six properties follow this pattern.
		/// </summary>
		public double SliceAggregationThreshold
		{
			get => _sliceAggregationThreshold;
			set
			{
				_sliceAggregationThreshold = value;
				RaisePropertyChanged(_xml_element_SliceAggregationThreshold);
			}
		}

		public double HolePercentage
		{
			get => _holePercentage;
			set
			{
				_holePercentage = value;
				RaisePropertyChanged(_xml_element_HolePercentage);
			}
		}

		public bool ShowLabelValue
		{
			get => _showLabelValue;
			set
			{
				_showLabelValue = value;
				RaisePropertyChanged(_xml_element_ShowLabelValue);
			}
		}

		public bool ShowLabelPercentage
		{
			get => _showLabelPercentage;
			set
			{
				_showLabelPercentage = value;
				RaisePropertyChanged(_xml_element_ShowLabelPercentage);
			}
		}

		public int PercentageDecimalPlaces
		{
			get => _percentageDecimalPlaces;
			set
			{
				_percentageDecimalPlaces = value;
				RaisePropertyChanged(_xml_element_PercentageDecimalPlaces);
			}
		}

		public CIMChartPieSlice[] Slices
		{
			get => _slices;
			set
			{
				_slices = value;
				RaisePropertyChanged(_xml_element_Slices);
			}
		}

		/// <summary>
		/// The base class gets the first chance at each element. Names handled by neither return
		/// false so the caller can deal with them, and element order in the input does not matter.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_SliceAggregationThreshold)
			{
				this._sliceAggregationThreshold = XmlReaderExtensions.ReadBasicElement<double>(reader);
				return true;
			}
			if (reader.Name == _xml_element_HolePercentage)
			{
				this._holePercentage = XmlReaderExtensions.ReadBasicElement<double>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowLabelValue)
			{
				this._showLabelValue = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowLabelPercentage)
			{
				this._showLabelPercentage = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_PercentageDecimalPlaces)
			{
				this._percentageDecimalPlaces = XmlReaderExtensions.ReadBasicElement<int>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Slices)
			{
				this._slices = XmlReaderExtensions.ReadCIMArrayElement<CIMChartPieSlice>(reader);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Base elements are written first, then this class's six fields in declaration order.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_SliceAggregationThreshold, this._sliceAggregationThreshold, false);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_HolePercentage, this._holePercentage, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowLabelValue, this._showLabelValue, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowLabelPercentage, this._showLabelPercentage, false);
			XmlWriterExtensions.WriteElement<int>(writer, _xml_element_PercentageDecimalPlaces, this._percentageDecimalPlaces, false);
			XmlWriterExtensions.WriteArrayElement<CIMChartPieSlice>(writer, _xml_element_Slices, this._slices, false);
		}

		/// <summary>
		/// Each scalar passes its field's initial value as the default: threshold 5, hole
		/// percentage 0, showLabelValue true, showLabelPercentage false and decimal places 1.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_sliceAggregationThreshold, this._sliceAggregationThreshold, 5d, settings);
			jObject.AddValueProperty(_json_property_holePercentage, this._holePercentage, 0d, settings);
			jObject.AddValueProperty(_json_property_showLabelValue, this._showLabelValue, true, settings);
			jObject.AddValueProperty(_json_property_showLabelPercentage, this._showLabelPercentage, false, settings);
			jObject.AddValueProperty(_json_property_percentageDecimalPlaces, this._percentageDecimalPlaces, 1, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_slices, this._slices, settings);
		}

		/// <summary>
		/// Every member is read through a ref parameter, so each TrySet call receives the field's
		/// current value, which for a new instance is its initial value.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember<double>(_json_property_sliceAggregationThreshold, ref _sliceAggregationThreshold);
			jObject.TrySetSimpleMember<double>(_json_property_holePercentage, ref _holePercentage);
			jObject.TrySetSimpleMember<bool>(_json_property_showLabelValue, ref _showLabelValue);
			jObject.TrySetSimpleMember<bool>(_json_property_showLabelPercentage, ref _showLabelPercentage);
			jObject.TrySetSimpleMember<int>(_json_property_percentageDecimalPlaces, ref _percentageDecimalPlaces);
			jObject.TrySetCIMObjectArrayMember(_json_property_slices, ref _slices, settings);
		}

		public static CIMChartPieSeries FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartPieSeries>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMChartPieSeries Clone()
		{
			return ProJsonUtils.Clone<CIMChartPieSeries>(this);
		}

		/// <summary>
		/// Reads, after the base fields, two 8-byte doubles, two variant bools, one Int32 and then
		/// the slice array, mirroring Serialize. No CLSID is read here.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			this._sliceAggregationThreshold = reader.ReadDouble();
			this._holePercentage = reader.ReadDouble();
			this._showLabelValue = BinaryUtil.ReadVariantBool(reader, true);
			this._showLabelPercentage = BinaryUtil.ReadVariantBool(reader, true);
			this._percentageDecimalPlaces = reader.ReadInt32();
			BinaryUtil.ReadCIMObjectArray<CIMChartPieSlice>(ref this._slices, reader);
		}

		/// <summary>
		/// Writes the CLSID only when asked, and calls the base with false so the base adds no
		/// second GUID. The order below must stay in step with Deserialize.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			writer.Write(this._sliceAggregationThreshold);
			writer.Write(this._holePercentage);
			BinaryUtil.WriteVariantBool(this._showLabelValue, writer);
			BinaryUtil.WriteVariantBool(this._showLabelPercentage, writer);
			writer.Write(this._percentageDecimalPlaces);
			BinaryUtil.WriteCIMObjectArray<CIMChartPieSlice>(this._slices, writer);
		}

		/// <summary>
		/// Type identifier written at the head of a binary record when writeCLSID is true.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(3918104799U, (ushort)52898, (ushort)16522, (byte)159, (byte)120, (byte)241, (byte)145, (byte)155, (byte)193, (byte)162, (byte)232);
	}
}
