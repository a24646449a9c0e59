using System;
using System.Xml;

using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json.Linq;

using ArcGIS.Shared;
using ArcGIS.Shared.Internal.CIM;

using System.IO;
using System.Linq.Expressions;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;



namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// CIM Chart Dimensional Profile Band implementation 
	/// </summary>
	public partial class CIMChartDimensionalProfileBand : CIMObject
	{
		#region Constants

		private const string _xml_element_BandID = "BandID";
		private const string _xml_element_Symbol = "Symbol";
		private const string _xml_element_Label = "Label";
		private const string _xml_element_LocationID = "LocationID";
		private const string _xml_element_Dimension = "Dimension";
		private const string _xml_element_DimensionValues = "DimensionValues";
		private const string _xml_element_DimensionValuesSymbols = "DimensionValuesSymbols";
		private const string _xml_element_DimensionValuesLabels = "DimensionValuesLabels";

		private const string _json_property_bandID = "bandID";
		private const string _json_property_symbol = "symbol";
		private const string _json_property_label = "label";
		private const string _json_property_locationID = "locationID";
		private const string _json_property_dimension = "dimension";
		private const string _json_property_dimensionValues = "dimensionValues";
		private const string _json_property_dimensionValuesSymbols = "dimensionValuesSymbols";
		private const string _json_property_dimensionValuesLabels = "dimensionValuesLabels";

		#endregion

		#region Fields

		/// <summary>
		/// BandID and LocationID start at -1. The JSON writer uses -1 as the default for both, so a
		/// band that was never assigned an ID round-trips to the same value.
		/// </summary>
		private int _bandID = -1;
		private CIMSymbolReference _symbol;
		private string _label;
		private int _locationID = -1;
		private string _dimension;
		private double[] _dimensionValues;
		private CIMSymbolReference[] _dimensionValuesSymbols;
		private string[] _dimensionValuesLabels;

		#endregion

		#region Properties

		/// <summary>
		/// The numeric ID for this profile band.
		/// </summary>
		public int BandID
		{
			get { return _bandID; }
			set
			{
				_bandID = value;
				RaisePropertyChanged(_xml_element_BandID);
			}
		}

		/// <summary>
		/// The default symbol for this profile band.
		/// </summary>
		public CIMSymbolReference Symbol
		{
			get { return _symbol; }
			set
			{
				_symbol = value;
				RaisePropertyChanged(_xml_element_Symbol);
			}
		}

		/// <summary>
		/// The human-readable label for the default symbol for this profile band. This will display in the legend.
		/// </summary>
		public string Label
		{
			get { return _label; }
			set
			{
				_label = value;
				RaisePropertyChanged(_xml_element_Label);
			}
		}

		/// <summary>
		/// The numeric ID for the surface location used for this profile band.
		/// </summary>
		public int LocationID
		{
			get { return _locationID; }
			set
			{
				_locationID = value;
				RaisePropertyChanged(_xml_element_LocationID);
			}
		}

		/// <summary>
		/// The dimension used for the band.
		/// </summary>
		public string Dimension
		{
			get { return _dimension; }
			set
			{
				_dimension = value;
				RaisePropertyChanged(_xml_element_Dimension);
			}
		}

		/// <summary>
		/// The values for the band.  Must be in the same order as the seriesValues list. The DimensionValues list can be empty when the band is variable, in which case the DimensionValue and DimensionValueLabels will be ignored.
		/// </summary>
		public double[] DimensionValues
		{
			get { return _dimensionValues; }
			set
			{
				_dimensionValues = value;
				RaisePropertyChanged(_xml_element_DimensionValues);
			}
		}

		/// <summary>
		/// A list of symbols corresponding to the values. For each symbol values in the DimensionValues list, there should be a symbol in the list with the same index. The DimensionValuesSymbols list can be empty when the band is variable, in which case the DimensionValues and DimensionValueLabels will be ignored.
		/// </summary>
		public CIMSymbolReference[] DimensionValuesSymbols
		{
			get { return _dimensionValuesSymbols; }
			set
			{
				_dimensionValuesSymbols = value;
				RaisePropertyChanged(_xml_element_DimensionValuesSymbols);
			}
		}

		/// <summary>
		/// A list of custom labels corresponding to the values.
		/// </summary>
		public string[] DimensionValuesLabels
		{
			get { return _dimensionValuesLabels; }
			set
			{
				_dimensionValuesLabels = value;
				RaisePropertyChanged(_xml_element_DimensionValuesLabels);
			}
		}

		#endregion

		#region De/Serialization

		/// <inheritdoc/>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			// Matching is by exact element name; the base class is tried first and claims any name
			// it knows.
			switch (reader.Name)
			{
				case _xml_element_BandID:
					_bandID = reader.ReadBasicElement<int>();
					break;
				case _xml_element_Symbol:
					_symbol = reader.ReadCIMElement<CIMSymbolReference>();
					break;
				case _xml_element_Label:
					_label = reader.ReadBasicElement<string>();
					break;
				case _xml_element_LocationID:
					_locationID = reader.ReadBasicElement<int>();
					break;
				case _xml_element_Dimension:
					_dimension = reader.ReadBasicElement<string>();
					break;
				case _xml_element_DimensionValues:
					_dimensionValues = reader.ReadCIMSimpleArrayElement<double>();
					break;
				case _xml_element_DimensionValuesSymbols:
					_dimensionValuesSymbols = reader.ReadCIMArrayElement<CIMSymbolReference>();
					break;
				case _xml_element_DimensionValuesLabels:
					_dimensionValuesLabels = reader.ReadCIMSimpleArrayElement<string>();
					break;
				default:
					return false;
			}

			return true;
		}

		/// <inheritdoc/>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// The element order here is this class's write order. The XML reader matches each
			// element by name, so XML does not depend on this order, while the binary format does.
			writer.WriteElement(_xml_element_BandID, _bandID);
			writer.WriteElement(_xml_element_Symbol, _symbol);
			writer.WriteElement(_xml_element_Label, _label);
			writer.WriteElement(_xml_element_LocationID, _locationID);
			writer.WriteElement(_xml_element_Dimension, _dimension);
			writer.WriteArrayElement(_xml_element_DimensionValues, _dimensionValues);
			writer.WriteArrayElement(_xml_element_DimensionValuesSymbols, _dimensionValuesSymbols);
			writer.WriteArrayElement(_xml_element_DimensionValuesLabels, _dimensionValuesLabels);

		}

		/// <inheritdoc/>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_bandID, _bandID, -1, settings);
			jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
			// Label and Dimension use the string overload, which is passed true instead of a
			// default value and settings.
			jObject.AddValueProperty(_json_property_label, _label, true);
			jObject.AddValueProperty(_json_property_locationID, _locationID, -1, settings);
			jObject.AddValueProperty(_json_property_dimension, _dimension, true);
			jObject.AddSimpleArrayProperty(_json_property_dimensionValues, _dimensionValues);
			jObject.AddCIMObjectArrayProperty(_json_property_dimensionValuesSymbols, _dimensionValuesSymbols, settings);
			jObject.AddSimpleArrayProperty(_json_property_dimensionValuesLabels, _dimensionValuesLabels);
		}

		/// <inheritdoc/>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// A JSON property that is absent leaves the field unchanged. BandID and LocationID
			// then stay at -1.
			jObject.TrySetSimpleMember(_json_property_bandID, ref _bandID);
			jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
			jObject.TrySetSimpleMember(_json_property_label, ref _label);
			jObject.TrySetSimpleMember(_json_property_locationID, ref _locationID);
			jObject.TrySetSimpleMember(_json_property_dimension, ref _dimension);
			// The three dimension-value arrays are read on their own, with nothing checking that
			// their lengths agree. Their pairing by index is a rule that callers must keep.
			jObject.TrySetSimpleArrayMember(_json_property_dimensionValues, ref _dimensionValues);
			jObject.TrySetCIMObjectArrayMember(_json_property_dimensionValuesSymbols, ref _dimensionValuesSymbols, settings);
			jObject.TrySetSimpleArrayMember(_json_property_dimensionValuesLabels, ref _dimensionValuesLabels);
		}

		/// <summary>
		/// Converts the specified JSON to a <see cref="CIMChartDimensionalProfileBand"/> instance.
		/// </summary>
		/// <param name="json">The JSON.</param>
		/// <param name="settings">The json deserialization settings.</param>
		public static CIMChartDimensionalProfileBand FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartDimensionalProfileBand>(json, settings);
		}

		/// <summary>
		/// Converts this <see cref="CIMChartDimensionalProfileBand"/> instance to an equivalent JSON string.
		/// </summary>
		/// <param name="settings">The json serialization settings.</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a deep clone of this instance.
		/// </summary>
		public new CIMChartDimensionalProfileBand Clone()
		{
			return this.Clone<CIMChartDimensionalProfileBand>();
		}

		#endregion

		#region CLSID

		/// <summary>
		/// This GUID identifies the type in binary data and must stay stable for stored data to
		/// remain readable.
		/// </summary>
		internal static readonly Guid CLSID = new Guid(0xCC3DE733, 0x9E5F, 0x45C0, 0x80, 0x7F, 0xBF, 0x01, 0x65, 0x19, 0x08, 0xE9);

		#endregion

		#region Binary De/Serialization

		/// <summary>
		/// The read order must match Serialize exactly. Strings here are length-prefixed by
		/// character count, and the writer must use that same prefix type.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_bandID = reader.ReadInt32();
			// If the stored object is not a CIMSymbolReference, the cast yields null.
			this._symbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_locationID = reader.ReadInt32();
			_dimension = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_dimensionValues = BinaryUtil.ReadDoubleArray(reader);
			BinaryUtil.ReadCIMObjectArray(ref _dimensionValuesSymbols, reader);
			_dimensionValuesLabels = BinaryUtil.ReadStringArray(reader);
		}

		/// <summary>
		/// The CLSID is written only for the outermost type, and the base is always written without
		/// its own.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			writer.Write(_bandID);
			BinaryUtil.WriteCIMObject(_symbol, writer);
			BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(_locationID);
			BinaryUtil.WriteString(_dimension, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteSimpleArray(_dimensionValues, writer);
			BinaryUtil.WriteCIMObjectArray(_dimensionValuesSymbols, writer);
			// The labels are written with WriteSimpleArray but read back with ReadStringArray; the
			// two calls must stay paired for this field.
			BinaryUtil.WriteSimpleArray(_dimensionValuesLabels, writer);
		}
		#endregion

	}
}
