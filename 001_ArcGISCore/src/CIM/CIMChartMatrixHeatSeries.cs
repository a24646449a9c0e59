/*
 * Holds the settings of a matrix heat chart series (null policy, no-data color, classification
 * method, break count, minimum break, break values and colors, a color ramp, sorted row and column
 * category values, and time binning for rows and columns) and stores them in XML, JSON and a
 * binary stream on top of CIMChartSeries. Each format method lets the base class handle its part
 * first and then handles the twelve fields of this class. XML reading matches elements by name, so
 * their order in the input is free. XML writing, JSON writing and the binary pair follow one fixed
 * field sequence. The binary Serialize and Deserialize must keep the same order and value types,
 * since the stream carries no names.
 */
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMChartMatrixHeatSeries : CIMChartSeries
	{
		/// <summary>
		/// XML element names. The setters also pass these to RaisePropertyChanged, so each
		/// notification carries the same text as the matching property name.
		/// </summary>
		private const string _xml_element_NullPolicy = "NullPolicy";
		private const string _xml_element_NoDataColor = "NoDataColor";
		private const string _xml_element_ClassificationMethod = "ClassificationMethod";
		private const string _xml_element_BreaksCount = "BreaksCount";
		private const string _xml_element_MinimumBreak = "MinimumBreak";
		private const string _xml_element_Breaks = "Breaks";
		private const string _xml_element_BreakColors = "BreakColors";
		private const string _xml_element_ColorRamp = "ColorRamp";
		private const string _xml_element_ColumnSortedCategoryValues = "ColumnSortedCategoryValues";
		private const string _xml_element_RowSortedCategoryValues = "RowSortedCategoryValues";
		private const string _xml_element_RowsTimeBinningProperties = "RowsTimeBinningProperties";
		private const string _xml_element_ColumnsTimeBinningProperties = "ColumnsTimeBinningProperties";

		/// <summary>
		/// JSON keys are the camel-case forms of the XML names. Renaming one changes the stored
		/// format, and JSON written under the old key is no longer matched.
		/// </summary>
		private const string _json_property_nullPolicy = "nullPolicy";
		private const string _json_property_noDataColor = "noDataColor";
		private const string _json_property_classificationMethod = "classificationMethod";
		private const string _json_property_breaksCount = "breaksCount";
		private const string _json_property_minimumBreak = "minimumBreak";
		private const string _json_property_breaks = "breaks";
		private const string _json_property_breakColors = "breakColors";
		private const string _json_property_colorRamp = "colorRamp";
		private const string _json_property_columnSortedCategoryValues = "columnSortedCategoryValues";
		private const string _json_property_rowSortedCategoryValues = "rowSortedCategoryValues";
		private const string _json_property_rowsTimeBinningProperties = "rowsTimeBinningProperties";
		private const string _json_property_columnsTimeBinningProperties = "columnsTimeBinningProperties";

		private ChartNullPolicy _nullPolicy;
		private CIMColor _noDataColor;
		/// <summary>
		/// Starts as GeometricalInterval instead of the enum's zero value. A new series, or one
		/// read from XML that lacks the ClassificationMethod element, therefore keeps
		/// GeometricalInterval.
		/// </summary>
		private ClassificationMethod _classificationMethod = ClassificationMethod.GeometricalInterval;
		/// <summary>
		/// Both _breaksCount and _minimumBreak start at zero, and Serialize passes 0 as their JSON
		/// default to match.
		/// </summary>
		private int _breaksCount;
		private double _minimumBreak;
		/// <summary>
		/// Break values and break colors are kept as independent arrays. Nothing in this class
		/// keeps their lengths equal to each other or to _breaksCount.
		/// </summary>
		private double[] _breaks;
		private CIMColor[] _breakColors;
		private CIMColorRamp _colorRamp;
		private string[] _columnSortedCategoryValues;
		private string[] _rowSortedCategoryValues;
		private CIMChartTimeBinningProperties _rowsTimeBinningProperties;
		private CIMChartTimeBinningProperties _columnsTimeBinningProperties;

		/// <summary>
		/// Each setter stores the value and raises a change notification every time, even when the
		/// new value equals the old one. Every property in this class follows the same pattern.
		/// </summary>
		public ChartNullPolicy NullPolicy
		{
			get => _nullPolicy;
			set
			{
				_nullPolicy = value;
				RaisePropertyChanged(_xml_element_NullPolicy);
			}
		}

		public CIMColor NoDataColor
		{
			get => _noDataColor;
			set
			{
				_noDataColor = value;
				RaisePropertyChanged(_xml_element_NoDataColor);
			}
		}

		public ClassificationMethod ClassificationMethod
		{
			get => _classificationMethod;
			set
			{
				_classificationMethod = value;
				RaisePropertyChanged(_xml_element_ClassificationMethod);
			}
		}

		public int BreaksCount
		{
			get => _breaksCount;
			set
			{
				_breaksCount = value;
				RaisePropertyChanged(_xml_element_BreaksCount);
			}
		}

		public double MinimumBreak
		{
			get => _minimumBreak;
			set
			{
				_minimumBreak = value;
				RaisePropertyChanged(_xml_element_MinimumBreak);
			}
		}

		/// <summary>
		/// The array is stored by reference, so changing its elements afterwards alters this series
		/// without raising a notification.
		/// </summary>
		public double[] Breaks
		{
			get => _breaks;
			set
			{
				_breaks = value;
				RaisePropertyChanged(_xml_element_Breaks);
			}
		}

		public CIMColor[] BreakColors
		{
			get => _breakColors;
			set
			{
				_breakColors = value;
				RaisePropertyChanged(_xml_element_BreakColors);
			}
		}

		public CIMColorRamp ColorRamp
		{
			get => _colorRamp;
			set
			{
				_colorRamp = value;
				RaisePropertyChanged(_xml_element_ColorRamp);
			}
		}

		public string[] ColumnSortedCategoryValues
		{
			get => _columnSortedCategoryValues;
			set
			{
				_columnSortedCategoryValues = value;
				RaisePropertyChanged(_xml_element_ColumnSortedCategoryValues);
			}
		}

		public string[] RowSortedCategoryValues
		{
			get => _rowSortedCategoryValues;
			set
			{
				_rowSortedCategoryValues = value;
				RaisePropertyChanged(_xml_element_RowSortedCategoryValues);
			}
		}

		public CIMChartTimeBinningProperties RowsTimeBinningProperties
		{
			get => _rowsTimeBinningProperties;
			set
			{
				_rowsTimeBinningProperties = value;
				RaisePropertyChanged(_xml_element_RowsTimeBinningProperties);
			}
		}

		public CIMChartTimeBinningProperties ColumnsTimeBinningProperties
		{
			get => _columnsTimeBinningProperties;
			set
			{
				_columnsTimeBinningProperties = value;
				RaisePropertyChanged(_xml_element_ColumnsTimeBinningProperties);
			}
		}

		/// <summary>
		/// Returns true when the current element belongs to the base class or to one of this
		/// class's fields, and false otherwise so the caller can deal with the unknown element. The
		/// base gets the first chance, so a name the base also accepts never reaches the checks
		/// below.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_NullPolicy)
			{
				this._nullPolicy = XmlReaderExtensions.ReadBasicElement<ChartNullPolicy>(reader);
				return true;
			}
			if (reader.Name == _xml_element_NoDataColor)
			{
				this._noDataColor = XmlReaderExtensions.ReadCIMElement<CIMColor>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ClassificationMethod)
			{
				this._classificationMethod = XmlReaderExtensions.ReadBasicElement<ClassificationMethod>(reader);
				return true;
			}
			if (reader.Name == _xml_element_BreaksCount)
			{
				this._breaksCount = XmlReaderExtensions.ReadBasicElement<int>(reader);
				return true;
			}
			if (reader.Name == _xml_element_MinimumBreak)
			{
				this._minimumBreak = XmlReaderExtensions.ReadBasicElement<double>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Breaks)
			{
				// Breaks and the two category arrays use the simple-array reader for primitive
				// items, whereas BreakColors below uses the CIM-array reader for object items.
				this._breaks = XmlReaderExtensions.ReadCIMSimpleArrayElement<double>(reader);
				return true;
			}
			if (reader.Name == _xml_element_BreakColors)
			{
				this._breakColors = XmlReaderExtensions.ReadCIMArrayElement<CIMColor>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ColorRamp)
			{
				this._colorRamp = XmlReaderExtensions.ReadCIMElement<CIMColorRamp>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ColumnSortedCategoryValues)
			{
				this._columnSortedCategoryValues = XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader);
				return true;
			}
			if (reader.Name == _xml_element_RowSortedCategoryValues)
			{
				this._rowSortedCategoryValues = XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader);
				return true;
			}
			if (reader.Name == _xml_element_RowsTimeBinningProperties)
			{
				this._rowsTimeBinningProperties = XmlReaderExtensions.ReadCIMElement<CIMChartTimeBinningProperties>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ColumnsTimeBinningProperties)
			{
				this._columnsTimeBinningProperties = XmlReaderExtensions.ReadCIMElement<CIMChartTimeBinningProperties>(reader);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the base elements first, then this class's elements in declaration order, passing
		/// false as the last argument of every call.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			XmlWriterExtensions.WriteElement<ChartNullPolicy>(writer, _xml_element_NullPolicy, this._nullPolicy, false);
			XmlWriterExtensions.WriteElement<CIMColor>(writer, _xml_element_NoDataColor, this._noDataColor, false);
			XmlWriterExtensions.WriteElement<ClassificationMethod>(writer, _xml_element_ClassificationMethod, this._classificationMethod, false);
			XmlWriterExtensions.WriteElement<int>(writer, _xml_element_BreaksCount, this._breaksCount, false);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_MinimumBreak, this._minimumBreak, false);
			XmlWriterExtensions.WriteArrayElement<double>(writer, _xml_element_Breaks, this._breaks, false);
			XmlWriterExtensions.WriteArrayElement<CIMColor>(writer, _xml_element_BreakColors, this._breakColors, false);
			XmlWriterExtensions.WriteElement<CIMColorRamp>(writer, _xml_element_ColorRamp, this._colorRamp, false);
			XmlWriterExtensions.WriteArrayElement<string>(writer, _xml_element_ColumnSortedCategoryValues, this._columnSortedCategoryValues, false);
			XmlWriterExtensions.WriteArrayElement<string>(writer, _xml_element_RowSortedCategoryValues, this._rowSortedCategoryValues, false);
			XmlWriterExtensions.WriteElement<CIMChartTimeBinningProperties>(writer, _xml_element_RowsTimeBinningProperties, this._rowsTimeBinningProperties, false);
			XmlWriterExtensions.WriteElement<CIMChartTimeBinningProperties>(writer, _xml_element_ColumnsTimeBinningProperties, this._columnsTimeBinningProperties, false);
		}

		/// <summary>
		/// The two enum members are assigned through the indexer as their ToString names on every
		/// call, so they appear even at their initial values. The numeric members instead pass
		/// their initial value 0 as the default argument of AddValueProperty.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject[_json_property_nullPolicy] = _nullPolicy.ToString();
			jObject.AddCIMObjectProperty(_json_property_noDataColor, this._noDataColor, settings);
			jObject[_json_property_classificationMethod] = _classificationMethod.ToString();
			jObject.AddValueProperty(_json_property_breaksCount, this._breaksCount, 0, settings);
			jObject.AddValueProperty(_json_property_minimumBreak, this._minimumBreak, 0d, settings);
			jObject.AddSimpleArrayProperty(_json_property_breaks, this._breaks);
			jObject.AddCIMObjectArrayProperty(_json_property_breakColors, this._breakColors, settings);
			jObject.AddCIMObjectProperty(_json_property_colorRamp, this._colorRamp, settings);
			jObject.AddSimpleArrayProperty(_json_property_columnSortedCategoryValues, this._columnSortedCategoryValues);
			jObject.AddSimpleArrayProperty(_json_property_rowSortedCategoryValues, this._rowSortedCategoryValues);
			jObject.AddCIMObjectProperty(_json_property_rowsTimeBinningProperties, this._rowsTimeBinningProperties, settings);
			jObject.AddCIMObjectProperty(_json_property_columnsTimeBinningProperties, this._columnsTimeBinningProperties, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetEnumMember<ChartNullPolicy>(_json_property_nullPolicy, ref _nullPolicy);
			// Unlike the other members, _noDataColor is assigned from the return value instead of
			// through a ref parameter, so whatever TryGetCIMColorMember returns replaces the
			// current color.
			_noDataColor = jObject.TryGetCIMColorMember(_json_property_noDataColor, settings);
			jObject.TrySetEnumMember<ClassificationMethod>(_json_property_classificationMethod, ref _classificationMethod);
			jObject.TrySetSimpleMember<int>(_json_property_breaksCount, ref _breaksCount);
			jObject.TrySetSimpleMember<double>(_json_property_minimumBreak, ref _minimumBreak);
			jObject.TrySetSimpleArrayMember(_json_property_breaks, ref _breaks);
			jObject.TrySetCIMObjectArrayMember(_json_property_breakColors, ref _breakColors, settings);
			jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
			jObject.TrySetSimpleArrayMember(_json_property_columnSortedCategoryValues, ref _columnSortedCategoryValues);
			jObject.TrySetSimpleArrayMember(_json_property_rowSortedCategoryValues, ref _rowSortedCategoryValues);
			jObject.TrySetCIMObjectMember(_json_property_rowsTimeBinningProperties, ref _rowsTimeBinningProperties, settings);
			jObject.TrySetCIMObjectMember(_json_property_columnsTimeBinningProperties, ref _columnsTimeBinningProperties, settings);
		}

		/// <summary>
		/// settings may be left null, and it is handed to JsonUtils unchanged.
		/// </summary>
		public static CIMChartMatrixHeatSeries FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartMatrixHeatSeries>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Returns a new instance built by ProJsonUtils.Clone, typed as this class so callers need
		/// no cast.
		/// </summary>
		public CIMChartMatrixHeatSeries Clone()
		{
			return ProJsonUtils.Clone<CIMChartMatrixHeatSeries>(this);
		}

		/// <summary>
		/// Reads fields in exactly the order Serialize writes them, starting after the base class's
		/// fields. It reads no CLSID, so the GUID the outermost Serialize writes must already be
		/// consumed. Enums arrive as raw Int32 values and are cast without a range check, so an
		/// unknown number becomes an undefined enum value.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			this._nullPolicy = (ChartNullPolicy)reader.ReadInt32();
			// The as cast yields null when the stored object is not a CIMColor, instead of
			// throwing. The same applies to the ramp and time-binning reads below.
			this._noDataColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			this._classificationMethod = (ClassificationMethod)reader.ReadInt32();
			this._breaksCount = reader.ReadInt32();
			this._minimumBreak = reader.ReadDouble();
			this._breaks = BinaryUtil.ReadDoubleArray(reader);
			// BreakColors is filled through a ref parameter instead of by assignment, unlike the
			// other arrays.
			BinaryUtil.ReadCIMObjectArray<CIMColor>(ref this._breakColors, reader);
			this._colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
			this._columnSortedCategoryValues = BinaryUtil.ReadStringArray(reader);
			this._rowSortedCategoryValues = BinaryUtil.ReadStringArray(reader);
			this._rowsTimeBinningProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartTimeBinningProperties;
			this._columnsTimeBinningProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartTimeBinningProperties;
		}

		/// <summary>
		/// The GUID is written only when writeCLSID is true. Passing false to the base keeps the
		/// base class from adding a GUID of its own, so one record starts with at most one
		/// identifier.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// Enums are boxed and converted to a 4-byte Int32, which matches the ReadInt32 calls
			// in Deserialize.
			writer.Write(System.Convert.ToInt32((object)this._nullPolicy));
			BinaryUtil.WriteCIMObject(this._noDataColor, writer);
			writer.Write(System.Convert.ToInt32((object)this._classificationMethod));
			writer.Write(this._breaksCount);
			writer.Write(this._minimumBreak);
			BinaryUtil.WriteSimpleArray(this._breaks, writer);
			BinaryUtil.WriteCIMObjectArray<CIMColor>(this._breakColors, writer);
			BinaryUtil.WriteCIMObject(this._colorRamp, writer);
			BinaryUtil.WriteSimpleArray(this._columnSortedCategoryValues, writer);
			BinaryUtil.WriteSimpleArray(this._rowSortedCategoryValues, writer);
			BinaryUtil.WriteCIMObject(this._rowsTimeBinningProperties, writer);
			BinaryUtil.WriteCIMObject(this._columnsTimeBinningProperties, writer);
		}

		/// <summary>
		/// Type identifier written at the head of a binary record when writeCLSID is true.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(1354624092U, (ushort)34880, (ushort)17318, (byte)180, (byte)1, (byte)65, (byte)80, (byte)121, (byte)233, (byte)58, (byte)97);
	}
}
