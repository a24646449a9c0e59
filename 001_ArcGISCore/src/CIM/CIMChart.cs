/*
 * Holds one chart definition and converts it between memory and three forms: XML, JSON and a
 * binary stream. Public setters store a value and then raise a change notice named by the matching
 * XML element constant. Every reader writes the backing fields directly, so loading a chart raises
 * no change notices. Each form has a writer and a reader that must agree on the members, and for
 * binary they must also agree on the exact order. In every direction the base class is handled
 * first, and this class's members come after it.
 */
using System;
using System.Linq;

using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM {
	public class CIMChart : CIMObject {
		#region Constructor
		/// <summary>
		/// Initializes a new instance of <see cref="CIMChart"/>.
		/// </summary>
		public CIMChart() { }
		#endregion

		#region Properties
		/// <summary>
		/// Each of these constants has two jobs: it is the XML element name, and it is the name
		/// passed to RaisePropertyChanged. Because each value equals its property name, listeners
		/// receive the property name, such as "Name".
		/// </summary>
		private const string _xml_element_Name = "Name";
		private string _name;
		public string Name {
			get { return _name; }
			set {
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}
		/// <summary>The chart of the older form that this definition holds (the profile graph's scatter chart).</summary>
		public CIMChart Chart { get; set; }
		private const string _xml_element_Series = "Series";
		private CIMChartSeries[] _series;
		public CIMChartSeries[] Series {
			get { return _series; }
			set {
				_series = value;
				RaisePropertyChanged(_xml_element_Series);
			}
		}
		private const string _xml_element_GeneralProperties = "GeneralProperties";
		private CIMChartGeneralProperties _generalProperties;
		public CIMChartGeneralProperties GeneralProperties {
			get { return _generalProperties; }
			set {
				_generalProperties = value;
				RaisePropertyChanged(_xml_element_GeneralProperties);
			}
		}
		private const string _xml_element_Legend = "Legend";
		private CIMChartLegend _legend;
		public CIMChartLegend Legend {
			get { return _legend; }
			set {
				_legend = value;
				RaisePropertyChanged(_xml_element_Legend);
			}
		}
		private const string _xml_element_Axes = "Axes";
		private CIMChartAxis[] _axes;
		public CIMChartAxis[] Axes {
			get { return _axes; }
			set {
				_axes = value;
				RaisePropertyChanged(_xml_element_Axes);
			}
		}
		private const string _xml_element_MapSelectionHandling = "MapSelectionHandling";
		/// <summary>
		/// Starts as Highlight, so an XML input with no MapSelectionHandling element leaves the
		/// chart at Highlight rather than the enum's zero value.
		/// </summary>
		private ChartMapSelectionHandling _mapSelectionHandling = ChartMapSelectionHandling.Highlight;
		public ChartMapSelectionHandling MapSelectionHandling {
			get { return _mapSelectionHandling; }
			set {
				_mapSelectionHandling = value;
				RaisePropertyChanged(_xml_element_MapSelectionHandling);
			}
		}
		private const string _xml_element_MetaData = "MetaData";
		private string _metaData;
		public string MetaData {
			get { return _metaData; }
			set {
				_metaData = value;
				RaisePropertyChanged(_xml_element_MetaData);
			}
		}
		private const string _xml_element_MultiSeriesChartProperties = "MultiSeriesChartProperties";
		private CIMMultiSeriesChartProperties _multiSeriesChartProperties;
		public CIMMultiSeriesChartProperties MultiSeriesChartProperties {
			get { return _multiSeriesChartProperties; }
			set {
				_multiSeriesChartProperties = value;
				RaisePropertyChanged(_xml_element_MultiSeriesChartProperties);
			}
		}
		private const string _xml_element_EnableServerSideProcessing = "EnableServerSideProcessing";
		private bool _enableServerSideProcessing;
		public bool EnableServerSideProcessing {
			get { return _enableServerSideProcessing; }
			set {
				_enableServerSideProcessing = value;
				RaisePropertyChanged(_xml_element_EnableServerSideProcessing);
			}
		}
		private const string _xml_element_ChartType = "ChartType";
		private ChartType _chartType;
		public ChartType ChartType {
			get { return _chartType; }
			set {
				_chartType = value;
				RaisePropertyChanged(_xml_element_ChartType);
			}
		}
		#endregion

		#region Xml de-serialization
		/// <summary>
		/// XML Serialization: Reads an XML element
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader) {
			// The base class gets the first chance at each element. If it takes the element, the
			// element is already consumed and this method must not read it again.
			if (base.ReadXmlElement(reader)) {
				return true;
			}

			// Each branch matches one element by name, so the order of elements in the input does
			// not matter here. Each branch assigns the field rather than the property, so reading
			// raises no change notices.
			if (reader.Name == _xml_element_Name) {
				_name = XmlReaderExtensions.ReadBasicElement<string>(reader); return true;
			}
			if (reader.Name == _xml_element_Series) {
				_series = XmlReaderExtensions.ReadCIMArrayElement<CIMChartSeries>(reader); return true;
			}
			if (reader.Name == _xml_element_GeneralProperties) {
				_generalProperties = XmlReaderExtensions.ReadCIMElement<CIMChartGeneralProperties>(reader); return true;
			}
			if (reader.Name == _xml_element_Legend) {
				_legend = XmlReaderExtensions.ReadCIMElement<CIMChartLegend>(reader); return true;
			}
			if (reader.Name == _xml_element_Axes) {
				_axes = XmlReaderExtensions.ReadCIMArrayElement<CIMChartAxis>(reader); return true;
			}
			if (reader.Name == _xml_element_MapSelectionHandling) {
				_mapSelectionHandling = XmlReaderExtensions.ReadBasicElement<ChartMapSelectionHandling>(reader); return true;
			}
			if (reader.Name == _xml_element_MetaData) {
				_metaData = XmlReaderExtensions.ReadBasicElement<string>(reader); return true;
			}
			if (reader.Name == _xml_element_MultiSeriesChartProperties) {
				_multiSeriesChartProperties = XmlReaderExtensions.ReadCIMElement<CIMMultiSeriesChartProperties>(reader); return true;
			}
			if (reader.Name == _xml_element_EnableServerSideProcessing) {
				_enableServerSideProcessing = XmlReaderExtensions.ReadBasicElement<bool>(reader); return true;
			}
			if (reader.Name == _xml_element_ChartType) {
				_chartType = XmlReaderExtensions.ReadBasicElement<ChartType>(reader); return true;
			}
			// Returning false tells the caller that this element belongs neither to the base nor
			// to the chart.
			return false;
		}
		#endregion

		#region Xml Serialization
		/// <summary>
		/// XML Serialization: Writes an XML element
		/// </summary>
		/// <remarks>
		/// For correct xml serialization, the order of the serilaization must be in the order of the properties (i.e. not alphabetical).
		/// </remarks>
		protected override void WriteXmlElements(XmlWriter writer) {
			// Base elements are written before the chart's own elements, in the same base-first
			// order the reader uses.
			base.WriteXmlElements(writer);
			XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name, false);
			XmlWriterExtensions.WriteArrayElement<CIMChartSeries>(writer, _xml_element_Series, _series, false);
			XmlWriterExtensions.WriteElement<CIMChartGeneralProperties>(writer, _xml_element_GeneralProperties, _generalProperties, false);
			XmlWriterExtensions.WriteElement<CIMChartLegend>(writer, _xml_element_Legend, _legend, false);
			XmlWriterExtensions.WriteArrayElement<CIMChartAxis>(writer, _xml_element_Axes, _axes, false);
			XmlWriterExtensions.WriteElement<ChartMapSelectionHandling>(writer, _xml_element_MapSelectionHandling, _mapSelectionHandling, false);
			XmlWriterExtensions.WriteElement<string>(writer, _xml_element_MetaData, _metaData, false);
			XmlWriterExtensions.WriteElement<CIMMultiSeriesChartProperties>(writer, _xml_element_MultiSeriesChartProperties, _multiSeriesChartProperties, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_EnableServerSideProcessing, _enableServerSideProcessing, false);
			XmlWriterExtensions.WriteElement<ChartType>(writer, _xml_element_ChartType, _chartType, false);
		}
		#endregion

		#region Serialization/De-Serialization
		/// <summary>
		/// Custom Serialization
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings) {
			base.Serialize(jObject, settings);
			// JSON keys are camelCase strings declared locally and kept apart from the XML
			// constants. A renamed key must change here and in Deserialize together.
			const string _json_property_name = "name";
			jObject.AddValueProperty(_json_property_name, _name);

			const string _json_property_series = "series";
			jObject.AddCIMObjectArrayProperty(_json_property_series, _series, settings);

			const string _json_property_generalProperties = "generalProperties";
			jObject.AddCIMObjectProperty(_json_property_generalProperties, _generalProperties, settings);

			const string _json_property_legend = "legend";
			jObject.AddCIMObjectProperty(_json_property_legend, _legend, settings);

			const string _json_property_axes = "axes";
			jObject.AddCIMObjectArrayProperty(_json_property_axes, _axes, settings);

			const string _json_property_mapSelectionHandling = "mapSelectionHandling";
			// The enum is written as its name rather than its number, so Highlight becomes the
			// string "Highlight". TrySetEnumMember in Deserialize reads that name back.
			jObject[_json_property_mapSelectionHandling] = _mapSelectionHandling.ToString();

			const string _json_property_metaData = "metaData";
			jObject.AddValueProperty(_json_property_metaData, _metaData);

			const string _json_property_multiSeriesChartProperties = "multiSeriesChartProperties";
			jObject.AddCIMObjectProperty(_json_property_multiSeriesChartProperties, _multiSeriesChartProperties, settings);

			const string _json_property_enableServerSideProcessing = "enableServerSideProcessing";
			jObject.AddValueProperty(_json_property_enableServerSideProcessing, _enableServerSideProcessing, false, settings);

			const string _json_property_chartType = "chartType";
			// Written as a name string like mapSelectionHandling, and paired with TrySetEnumMember
			// for chartType in Deserialize.
			jObject[_json_property_chartType] = _chartType.ToString();
		}

		/// <summary>
		/// Custom Deserialization
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) {
			// The base members are restored first, matching the order Serialize uses.
			base.Deserialize(jObject, settings);
			const string _json_property_name = "name";
			// Each helper receives the field by ref, so it can assign the backing field directly
			// without going through the setter.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);

			const string _json_property_series = "series";
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_series, ref _series, settings);

			const string _json_property_generalProperties = "generalProperties";
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_generalProperties, ref _generalProperties, settings);

			const string _json_property_legend = "legend";
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_legend, ref _legend, settings);

			const string _json_property_axes = "axes";
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_axes, ref _axes, settings);

			const string _json_property_mapSelectionHandling = "mapSelectionHandling";
			JsonUtils.TrySetEnumMember(jObject, _json_property_mapSelectionHandling, ref _mapSelectionHandling);

			const string _json_property_metaData = "metaData";
			JsonUtils.TrySetSimpleMember(jObject, _json_property_metaData, ref _metaData);

			const string _json_property_multiSeriesChartProperties = "multiSeriesChartProperties";
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_multiSeriesChartProperties, ref _multiSeriesChartProperties, settings);

			const string _json_property_enableServerSideProcessing = "enableServerSideProcessing";
			JsonUtils.TrySetSimpleMember(jObject, _json_property_enableServerSideProcessing, ref _enableServerSideProcessing);

			const string _json_property_chartType = "chartType";
			JsonUtils.TrySetEnumMember(jObject, _json_property_chartType, ref _chartType);
		}

		/// <summary>
		/// Creates a <see cref="CIMChart"/> class from the given json string.
		/// </summary>
		/// <param name="json">The json string.</param>
		/// <param name="settings">Json deserialization settings.</param>
		/// <returns>An instance of <see cref="CIMChart"/>.</returns>
		public static CIMChart FromJson(string json, JsonDeserializationSettings settings = null) {
			// Returns a new instance built from the string. Settings defaults to null and is
			// passed through to JsonUtils unchanged.
			return JsonUtils.FromJson<CIMChart>(json, settings);
		}

		/// <summary>
		/// Serializes the instance of this object to json with the given serialization settings.
		/// </summary>
		/// <param name="settings">Json serialization settings.</param>
		/// <returns>A json string instance of this object.</returns>
		public override string ToJson(JsonSerializationSettings settings = null) {
			// Overrides the base JSON writer, and passes this instance and the settings to
			// JsonUtils.
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Create a copy of this JSON object
		/// </summary>
		public CIMChart Clone() {
			// Builds the copy through ProJsonUtils.Clone typed to CIMChart, rather than by copying
			// the fields in this class.
			return ProJsonUtils.Clone<CIMChart>(this);
		}
		#endregion

		#region Binary De-serialization
		internal override void Deserialize(BinaryReader reader) {
			
			// The read order below must mirror the write order in Serialize field for field. A
			// missing, extra or swapped read shifts every later value in the stream.
			base.Deserialize(reader);

			// Strings use the CharacterCount size mode on both sides. Reading with a different
			// mode than the writer used would misplace the rest of the stream.
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// Arrays are filled through a ref to the field, in the same way that
			// WriteCIMObjectArray emits them at the matching point in Serialize.
			BinaryUtil.ReadCIMObjectArray<CIMChartSeries>(ref _series, reader);

			// The as cast gives null when the object read is not a CIMChartGeneralProperties, so
			// the field may be null after reading.
			_generalProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartGeneralProperties;

			_legend = BinaryUtil.ReadCIMObject(reader) as CIMChartLegend;

			BinaryUtil.ReadCIMObjectArray<CIMChartAxis>(ref _axes, reader);

			// A cast from Int32 to an enum does not check that the value is defined. Any stored
			// integer becomes a ChartMapSelectionHandling value as it stands.
			_mapSelectionHandling = (ChartMapSelectionHandling)reader.ReadInt32();

			_metaData = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);

			_multiSeriesChartProperties = BinaryUtil.ReadCIMObject(reader) as CIMMultiSeriesChartProperties;

			// Reads the value that WriteVariantBool writes at the same point in Serialize.
			_enableServerSideProcessing = BinaryUtil.ReadVariantBool(reader, true);

			// Last field in the stream, matching the final write in Serialize. Like
			// MapSelectionHandling, the integer is cast without range checking.
			_chartType = (ChartType)reader.ReadInt32();
		}
		#endregion

		#region Binary Serialization
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true) {
			// The class id is written only when the caller asks for it. It always comes before any
			// base or chart fields.
			if (writeCLSID) {
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			// Passing false makes the base skip its own class id, so the stream carries only the
			// CLSID of this class ahead of the base fields.
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObjectArray(_series, writer);
			BinaryUtil.WriteCIMObject(_generalProperties, writer);
			BinaryUtil.WriteCIMObject(_legend, writer);
			BinaryUtil.WriteCIMObjectArray(_axes, writer);
			// Convert.ToInt32 gives the enum's underlying number, which is the Int32 that
			// Deserialize casts back at the same position.
			writer.Write(Convert.ToInt32(_mapSelectionHandling));
			BinaryUtil.WriteString(_metaData, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_multiSeriesChartProperties, writer);
			BinaryUtil.WriteVariantBool(_enableServerSideProcessing, writer);
			writer.Write(Convert.ToInt32(_chartType));
		}

		/// <summary>
		/// Identifies this class in binary streams and is written ahead of the fields when
		/// writeCLSID is true. It must stay fixed for data that is already stored to keep loading
		/// as a chart.
		/// </summary>
		static internal Guid CLSID { get; } = new Guid(3603228917, 25194, 16833, 152, 187, 98, 103, 242, 143, 125, 95);
		#endregion
	}
}
