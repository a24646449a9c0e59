/*
 * Holds the settings of a calendar heat chart series: time units for its columns and rows, how
 * nulls are handled and colored, a classification of values into breaks with their colors and a
 * color ramp, and leap-day and aggregated-view flags. Setters store the value and raise a change
 * notification named after the XML element. The fields round-trip through XML by element name,
 * JSON by camel-case name and a binary stream in a fixed order, and each path handles the base
 * CIMChartSeries fields first. Enums are written to JSON as their names and to the binary stream
 * as 32-bit integers.
 */
using System;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>Calendar heat series.</summary>
	public class CIMChartCalendarHeatSeries : CIMChartSeries
	{
		#region Fields

		/// <summary>
		/// XML element names; setters pass these to RaisePropertyChanged, and each one matches its
		/// public property name.
		/// </summary>
		private const string _xml_element_ColumnTimeUnits = "ColumnTimeUnits";
		private const string _xml_element_RowTimeUnits = "RowTimeUnits";
		private const string _xml_element_NullPolicy = "NullPolicy";
		private const string _xml_element_NoDataColor = "NoDataColor";
		private const string _xml_element_ClassificationMethod = "ClassificationMethod";
		private const string _xml_element_BreaksCount = "BreaksCount";
		private const string _xml_element_MinimumBreak = "MinimumBreak";
		private const string _xml_element_Breaks = "Breaks";
		private const string _xml_element_BreakColors = "BreakColors";
		private const string _xml_element_ColorRamp = "ColorRamp";
		private const string _xml_element_IncludeLeapDay = "IncludeLeapDay";
		private const string _xml_element_AggregateCalendarView = "AggregateCalendarView";

		/// <summary>
		/// JSON property names, the camel-case forms of the XML names.
		/// </summary>
		private const string _json_property_columnTimeUnits = "columnTimeUnits";
		private const string _json_property_rowTimeUnits = "rowTimeUnits";
		private const string _json_property_nullPolicy = "nullPolicy";
		private const string _json_property_noDataColor = "noDataColor";
		private const string _json_property_classificationMethod = "classificationMethod";
		private const string _json_property_breaksCount = "breaksCount";
		private const string _json_property_minimumBreak = "minimumBreak";
		private const string _json_property_breaks = "breaks";
		private const string _json_property_breakColors = "breakColors";
		private const string _json_property_colorRamp = "colorRamp";
		private const string _json_property_includeLeapDay = "includeLeapDay";
		private const string _json_property_aggregateCalendarView = "aggregateCalendarView";

		private esriTimeUnits _columnTimeUnits = default(esriTimeUnits);
		private esriTimeUnits _rowTimeUnits = default(esriTimeUnits);
		private ChartNullPolicy _nullPolicy = default(ChartNullPolicy);
		private CIMColor _noDataColor = default(CIMColor);
		/// <summary>
		/// Explicitly set to GeometricalInterval, while the other enum fields start at their type
		/// default.
		/// </summary>
		private ClassificationMethod _classificationMethod = ClassificationMethod.GeometricalInterval;
		/// <summary>
		/// The breaks, their count, the minimum and the break colors are separate fields, and this
		/// class stores each one as given without relating it to the others.
		/// </summary>
		private int _breaksCount = default(int);
		private double _minimumBreak = default(double);
		private double[] _breaks = default(double[]);
		private CIMColor[] _breakColors = default(CIMColor[]);
		private CIMColorRamp _colorRamp = default(CIMColorRamp);
		private bool _includeLeapDay = default(bool);
		/// <summary>
		/// Starts true, and the JSON writer passes true as this member's default value to match.
		/// </summary>
		private bool _aggregateCalendarView = true;

		#endregion

		#region Constructors

        /// <summary>Initializes a new instance of the <see cref="CIMChartCalendarHeatSeries"/> class. </summary>
        public CIMChartCalendarHeatSeries() : base()
		{
		}

		#endregion

		#region Properties

        /// <summary>The calendar column time unit. </summary>
		public esriTimeUnits ColumnTimeUnits
		{
			get => _columnTimeUnits;
			set
			{
				_columnTimeUnits = value;
				RaisePropertyChanged(_xml_element_ColumnTimeUnits);
			}
		}

        /// <summary>The calendar row time unit. </summary>
		public esriTimeUnits RowTimeUnits
		{
			get => _rowTimeUnits;
			set
			{
				_rowTimeUnits = value;
				RaisePropertyChanged(_xml_element_RowTimeUnits);
			}
		}

        /// <summary>The handling of NULL values in the series. </summary>
		public ChartNullPolicy NullPolicy
		{
			get => _nullPolicy;
			set
			{
				_nullPolicy = value;
				RaisePropertyChanged(_xml_element_NullPolicy);
			}
		}

        /// <summary>The fill used for a no data row, column, or cell. </summary>
		public CIMColor NoDataColor
		{
			get => _noDataColor;
			set
			{
				_noDataColor = value;
				RaisePropertyChanged(_xml_element_NoDataColor);
			}
		}

        /// <summary>The classification method that determines how the data was broken down. </summary>
		public ClassificationMethod ClassificationMethod
		{
			get => _classificationMethod;
			set
			{
				_classificationMethod = value;
				RaisePropertyChanged(_xml_element_ClassificationMethod);
			}
		}

        /// <summary>The number of classification breaks. </summary>
		public int BreaksCount
		{
			get => _breaksCount;
			set
			{
				_breaksCount = value;
				RaisePropertyChanged(_xml_element_BreaksCount);
			}
		}

        /// <summary>The minimum value of the classification range. This is the minimum data value. </summary>
		public double MinimumBreak
		{
			get => _minimumBreak;
			set
			{
				_minimumBreak = value;
				RaisePropertyChanged(_xml_element_MinimumBreak);
			}
		}

        /// <summary>The classification break values. </summary>
		public double[] Breaks
		{
			get => _breaks;
			set
			{
				// Keeps the caller's array reference, so editing its elements later raises no
				// notification; only assigning a new array does.
				_breaks = value;
				RaisePropertyChanged(_xml_element_Breaks);
			}
		}

        /// <summary>An array of color breaks. </summary>
		public CIMColor[] BreakColors
		{
			get => _breakColors;
			set
			{
				_breakColors = value;
				RaisePropertyChanged(_xml_element_BreakColors);
			}
		}

        /// <summary>The color ramp used to generate the colors. </summary>
		public CIMColorRamp ColorRamp
		{
			get => _colorRamp;
			set
			{
				_colorRamp = value;
				RaisePropertyChanged(_xml_element_ColorRamp);
			}
		}

        /// <summary>When true, the Leap Day date property is charted. </summary>
		public bool IncludeLeapDay
		{
			get => _includeLeapDay;
			set
			{
				_includeLeapDay = value;
				RaisePropertyChanged(_xml_element_IncludeLeapDay);
			}
		}

		/// <summary>
		/// Starts true and, like the other flags, is read and written by the XML, JSON and binary
		/// serializers.
		/// </summary>
		public bool AggregateCalendarView
		{
			get => _aggregateCalendarView;
			set
			{
				_aggregateCalendarView = value;
				RaisePropertyChanged(_xml_element_AggregateCalendarView);
			}
		}

		#endregion

		#region Private XML Serialization Methods

		/// <exclude />
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class sees each element first, and only names it does not consume reach the
			// checks below.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_ColumnTimeUnits)
			{
				_columnTimeUnits = reader.ReadBasicElement<esriTimeUnits>();

				return true;
			}
			if (reader.Name == _xml_element_RowTimeUnits)
			{
				_rowTimeUnits = reader.ReadBasicElement<esriTimeUnits>();

				return true;
			}
			if (reader.Name == _xml_element_NullPolicy)
			{
				_nullPolicy = reader.ReadBasicElement<ChartNullPolicy>();

				return true;
			}
			if (reader.Name == _xml_element_NoDataColor)
			{
				// Read as a nested CIM object; the breaks below are read as a plain double array,
				// and the break colors as an array of CIM objects.
				_noDataColor = reader.ReadCIMElement<CIMColor>();

				return true;
			}
			if (reader.Name == _xml_element_ClassificationMethod)
			{
				_classificationMethod = reader.ReadBasicElement<ClassificationMethod>();

				return true;
			}
			if (reader.Name == _xml_element_BreaksCount)
			{
				_breaksCount = reader.ReadBasicElement<int>();

				return true;
			}
			if (reader.Name == _xml_element_MinimumBreak)
			{
				_minimumBreak = reader.ReadBasicElement<double>();

				return true;
			}
			if (reader.Name == _xml_element_Breaks)
			{
				_breaks = reader.ReadCIMSimpleArrayElement<double>();

				return true;
			}
			if (reader.Name == _xml_element_BreakColors)
			{
				_breakColors = reader.ReadCIMArrayElement<CIMColor>();

				return true;
			}
			if (reader.Name == _xml_element_ColorRamp)
			{
				_colorRamp = reader.ReadCIMElement<CIMColorRamp>();

				return true;
			}
			if (reader.Name == _xml_element_IncludeLeapDay)
			{
				_includeLeapDay = reader.ReadBasicElement<bool>();

				return true;
			}
			if (reader.Name == _xml_element_AggregateCalendarView)
			{
				_aggregateCalendarView = reader.ReadBasicElement<bool>();

				return true;
			}
			// No match here or in the base, so false reports the element as not consumed.
			return false;
		}

		/// <exclude />
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Base elements come first, then these in the order listed; the XML reader matches by
			// name, so reading does not rely on this order.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_ColumnTimeUnits, _columnTimeUnits);
			writer.WriteElement(_xml_element_RowTimeUnits, _rowTimeUnits);
			writer.WriteElement(_xml_element_NullPolicy, _nullPolicy);
			writer.WriteElement(_xml_element_NoDataColor, _noDataColor);
			writer.WriteElement(_xml_element_ClassificationMethod, _classificationMethod);
			writer.WriteElement(_xml_element_BreaksCount, _breaksCount);
			writer.WriteElement(_xml_element_MinimumBreak, _minimumBreak);
			writer.WriteArrayElement(_xml_element_Breaks, _breaks);
			writer.WriteArrayElement(_xml_element_BreakColors, _breakColors);
			writer.WriteElement(_xml_element_ColorRamp, _colorRamp);
			writer.WriteElement(_xml_element_IncludeLeapDay, _includeLeapDay);
			writer.WriteElement(_xml_element_AggregateCalendarView, _aggregateCalendarView);
		}

		#endregion

		#region Private JSON Serialization Methods

		/// <exclude />
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Enum members are always written as their ToString names, whereas the numeric and
			// flag members below go through AddValueProperty with a default value: 0, 0d, false,
			// and true for aggregateCalendarView.
			jObject[_json_property_columnTimeUnits] = _columnTimeUnits.ToString();
			jObject[_json_property_rowTimeUnits] = _rowTimeUnits.ToString();
			jObject[_json_property_nullPolicy] = _nullPolicy.ToString();
			jObject.AddCIMObjectProperty(_json_property_noDataColor, _noDataColor, settings);
			jObject[_json_property_classificationMethod] = _classificationMethod.ToString();
			jObject.AddValueProperty(_json_property_breaksCount, _breaksCount, 0, settings);
			jObject.AddValueProperty(_json_property_minimumBreak, _minimumBreak, 0d, settings);
			jObject.AddSimpleArrayProperty(_json_property_breaks, _breaks);
			jObject.AddCIMObjectArrayProperty(_json_property_breakColors, _breakColors, settings);
			jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
			jObject.AddValueProperty(_json_property_includeLeapDay, _includeLeapDay, false, settings);
			jObject.AddValueProperty(_json_property_aggregateCalendarView, _aggregateCalendarView, true, settings);
		}

		/// <exclude />
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Enum members are parsed back from their names by TrySetEnumMember, the counterpart
			// of the ToString writes in Serialize.
			jObject.TrySetEnumMember(_json_property_columnTimeUnits, ref _columnTimeUnits);
			jObject.TrySetEnumMember(_json_property_rowTimeUnits, ref _rowTimeUnits);
			jObject.TrySetEnumMember(_json_property_nullPolicy, ref _nullPolicy);
			// Unlike the other members, this color is assigned from the helper's return value
			// instead of being passed by ref, so the field always takes whatever that call
			// returns.
			_noDataColor = jObject.TryGetCIMColorMember(_json_property_noDataColor, settings);
			jObject.TrySetEnumMember(_json_property_classificationMethod, ref _classificationMethod);
			jObject.TrySetSimpleMember(_json_property_breaksCount, ref _breaksCount);
			jObject.TrySetSimpleMember(_json_property_minimumBreak, ref _minimumBreak);
			jObject.TrySetSimpleArrayMember(_json_property_breaks, ref _breaks);
			jObject.TrySetCIMObjectArrayMember(_json_property_breakColors, ref _breakColors, settings);
			jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
			jObject.TrySetSimpleMember(_json_property_includeLeapDay, ref _includeLeapDay);
			jObject.TrySetSimpleMember(_json_property_aggregateCalendarView, ref _aggregateCalendarView);
		}

		#endregion

		#region Methods

        /// <summary>Creates a new instance of a <see cref="CIMChartCalendarHeatSeries"/> from a JSON string. </summary>
        /// <param name="json">The JSON string to convert.</param>
        /// <param name="settings">Control how the JSON is deserialized.</param>
        public static CIMChartCalendarHeatSeries FromJson(string json, JsonDeserializationSettings settings = default)
		{
			// The generic helper is typed to this class, so the result needs no cast.
			return JsonUtils.FromJson<CIMChartCalendarHeatSeries>(json, settings);
		}

        /// <summary>Converts to JSON.</summary>
        /// <param name="settings">Control how the JSON is serialized.</param>
        /// <returns>The JSON.</returns>
        public override string ToJson(JsonSerializationSettings settings = default)
		{
			return JsonUtils.ToJson(this, settings);
		}

        /// <summary>Creates a copy of the <see cref="CIMChartCalendarHeatSeries"/>.</summary>
        /// <returns>A copy of the <see cref="CIMChartCalendarHeatSeries"/></returns>
        public CIMChartCalendarHeatSeries Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion

        #region Binary Serialization Methods

        /// <summary>
        /// Identifier written ahead of the payload when Serialize is asked to include it.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("F33204D4-E9FD-4FC5-A6A2-EABA59A22E76");

        /// <exclude />
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            base.Deserialize(reader);

            // Enums come back as Int32 and are cast directly; such a cast accepts any integer,
            // including one that matches no named member.
            _columnTimeUnits = (esriTimeUnits)reader.ReadInt32();
            _rowTimeUnits = (esriTimeUnits)reader.ReadInt32();
            _nullPolicy = (ChartNullPolicy)reader.ReadInt32();
            _noDataColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
            _classificationMethod = (ClassificationMethod)reader.ReadInt32();
            _breaksCount = reader.ReadInt32();
            _minimumBreak = reader.ReadDouble();
            // The order here must mirror Serialize exactly; the stream holds no names, so any
            // change on one side shifts every value that follows.
            _breaks = BinaryUtil.ReadDoubleArray(reader);
            // Break colors are filled through a ref parameter, while the other objects are read
            // and then narrowed with 'as', which gives null for an object of another type.
            BinaryUtil.ReadCIMObjectArray(ref _breakColors, reader);
            _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
            _includeLeapDay = BinaryUtil.ReadVariantBool(reader, true);
            _aggregateCalendarView = BinaryUtil.ReadVariantBool(reader, true);
        }

        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the outermost call writes the identifier; the base call below passes false, so
            // the stream carries just one.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);

            // Convert.ToInt32 turns each enum into its underlying integer, the form Deserialize
            // reads back with ReadInt32; for example, an enum whose value is 3 is written as the
            // four bytes of the Int32 3.
            writer.Write(Convert.ToInt32(_columnTimeUnits));
            writer.Write(Convert.ToInt32(_rowTimeUnits));
            writer.Write(Convert.ToInt32(_nullPolicy));
            BinaryUtil.WriteCIMObject(_noDataColor, writer);
            writer.Write(Convert.ToInt32(_classificationMethod));
            // The count and the minimum are written raw, as a 4-byte int and an 8-byte double with
            // no marker, so Deserialize finds them by position alone.
            writer.Write(_breaksCount);
            writer.Write(_minimumBreak);
            // The break array, the break colors, the ramp and then the two flags follow, matching
            // the read order in Deserialize.
            BinaryUtil.WriteSimpleArray(_breaks, writer);
            BinaryUtil.WriteCIMObjectArray(_breakColors, writer);
            BinaryUtil.WriteCIMObject(_colorRamp, writer);
            BinaryUtil.WriteVariantBool(_includeLeapDay, writer);
            BinaryUtil.WriteVariantBool(_aggregateCalendarView, writer);
        }

        #endregion
    }
}
