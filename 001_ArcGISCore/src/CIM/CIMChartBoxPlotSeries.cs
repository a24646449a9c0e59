/*
 * Holds the settings of a chart series drawn as a box plot, on top of the fields inherited from
 * CIMChartSeries: a fill symbol, an orientation, flags for outliers, inner points, the mean and
 * value standardization, and a manual category order. Each setter stores its value and raises a
 * change notification named after its XML element. The fields round-trip through three formats:
 * XML by element name, JSON by camel-case property name, and a binary stream in a fixed order.
 * Every serializer calls the base class first, so base fields always come before these ones.
 */
using System;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>Spec for generating a box plot diagram based on the FRED style of drawing quartiles.</summary>
	public class CIMChartBoxPlotSeries : CIMChartSeries
	{
		#region Fields

		/// <summary>
		/// XML element names; the setters also pass these to RaisePropertyChanged, and each one
		/// equals its public property name.
		/// </summary>
		private const string _xml_element_FillSymbolProperties = "FillSymbolProperties";
		private const string _xml_element_VerticalOrientation = "VerticalOrientation";
		private const string _xml_element_ShowOutliers = "ShowOutliers";
		private const string _xml_element_ShowInnerPoints = "ShowInnerPoints";
		private const string _xml_element_ShowMean = "ShowMean";
		private const string _xml_element_StandardizeValues = "StandardizeValues";
		private const string _xml_element_SortedCategoryValues = "SortedCategoryValues";

		/// <summary>
		/// JSON property names, the camel-case forms of the XML names.
		/// </summary>
		private const string _json_property_fillSymbolProperties = "fillSymbolProperties";
		private const string _json_property_verticalOrientation = "verticalOrientation";
		private const string _json_property_showOutliers = "showOutliers";
		private const string _json_property_showInnerPoints = "showInnerPoints";
		private const string _json_property_showMean = "showMean";
		private const string _json_property_standardizeValues = "standardizeValues";
		private const string _json_property_sortedCategoryValues = "sortedCategoryValues";

		private CIMChartFillSymbolProperties _fillSymbolProperties = default(CIMChartFillSymbolProperties);
		/// <summary>
		/// The only field here not left at its type default, so boxes start vertical; the JSON
		/// writer also passes true as this member's default value.
		/// </summary>
		private bool _verticalOrientation = true;
		private bool _showOutliers = default(bool);
		private bool _showInnerPoints = default(bool);
		private bool _showMean = default(bool);
		private bool _standardizeValues = default(bool);
		/// <summary>
		/// Null until assigned or read from a stored form; each writer receives it exactly as it
		/// is, with no null check in this class.
		/// </summary>
		private string[] _sortedCategoryValues = default(string[]);

		#endregion

		#region Constructors

        /// <summary>Initializes a new instance of the <see cref="CIMChartBoxPlotSeries"/> class. </summary>
        public CIMChartBoxPlotSeries() : base()
		{
		}

		#endregion

		#region Properties

        /// <summary>Properties of the symbol used for the box. </summary>
		public CIMChartFillSymbolProperties FillSymbolProperties
		{
			get => _fillSymbolProperties;
			set
			{
				_fillSymbolProperties = value;
				RaisePropertyChanged(_xml_element_FillSymbolProperties);
			}
		}

        /// <summary>Whether the boxes are vertical. </summary>
		public bool VerticalOrientation
		{
			get => _verticalOrientation;
			set
			{
				_verticalOrientation = value;
				RaisePropertyChanged(_xml_element_VerticalOrientation);
			}
		}

        /// <summary>Show outliers. </summary>
		public bool ShowOutliers
		{
			get => _showOutliers;
			set
			{
				_showOutliers = value;
				RaisePropertyChanged(_xml_element_ShowOutliers);
			}
		}

        /// <summary>Show inner points outside lower and upper whiskers. </summary>
		public bool ShowInnerPoints
		{
			get => _showInnerPoints;
			set
			{
				_showInnerPoints = value;
				RaisePropertyChanged(_xml_element_ShowInnerPoints);
			}
		}

        /// <summary>Add a marker showing the mean of the data. </summary>
		public bool ShowMean
		{
			get => _showMean;
			set
			{
				_showMean = value;
				RaisePropertyChanged(_xml_element_ShowMean);
			}
		}

        /// <summary>Standardize the values. </summary>
		public bool StandardizeValues
		{
			get => _standardizeValues;
			set
			{
				_standardizeValues = value;
				RaisePropertyChanged(_xml_element_StandardizeValues);
			}
		}

        /// <summary>The values for the x-axis field when the categorical field order is Manual.Only applies to a box plot. </summary>
		public string[] SortedCategoryValues
		{
			get => _sortedCategoryValues;
			set
			{
				_sortedCategoryValues = value;
				// The setter keeps the caller's array reference, and the getter returns that same
				// reference, so editing its elements later raises no notification; only assigning
				// a new array does.
				RaisePropertyChanged(_xml_element_SortedCategoryValues);
			}
		}

		#endregion

		#region Private XML Serialization Methods

		/// <exclude />
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class gets the first chance at each element, and only names it does not
			// consume are matched against this class's elements.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_FillSymbolProperties)
			{
				_fillSymbolProperties = reader.ReadCIMElement<CIMChartFillSymbolProperties>();

				return true;
			}
			if (reader.Name == _xml_element_VerticalOrientation)
			{
				_verticalOrientation = reader.ReadBasicElement<bool>();

				return true;
			}
			if (reader.Name == _xml_element_ShowOutliers)
			{
				_showOutliers = reader.ReadBasicElement<bool>();

				return true;
			}
			if (reader.Name == _xml_element_ShowInnerPoints)
			{
				_showInnerPoints = reader.ReadBasicElement<bool>();

				return true;
			}
			if (reader.Name == _xml_element_ShowMean)
			{
				_showMean = reader.ReadBasicElement<bool>();

				return true;
			}
			if (reader.Name == _xml_element_StandardizeValues)
			{
				_standardizeValues = reader.ReadBasicElement<bool>();

				return true;
			}
			if (reader.Name == _xml_element_SortedCategoryValues)
			{
				// Read as an array of plain strings, unlike the fill symbol above, which is read
				// as a nested CIM object.
				_sortedCategoryValues = reader.ReadCIMSimpleArrayElement<string>();

				return true;
			}
			// No name matched here or in the base, so false reports that the element was not
			// consumed.
			return false;
		}

		/// <exclude />
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Base elements are written first, then these in the order listed; the reader matches
			// elements by name, so reading does not depend on this order.
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_FillSymbolProperties, _fillSymbolProperties);
			writer.WriteElement(_xml_element_VerticalOrientation, _verticalOrientation);
			writer.WriteElement(_xml_element_ShowOutliers, _showOutliers);
			writer.WriteElement(_xml_element_ShowInnerPoints, _showInnerPoints);
			writer.WriteElement(_xml_element_ShowMean, _showMean);
			writer.WriteElement(_xml_element_StandardizeValues, _standardizeValues);
			writer.WriteArrayElement(_xml_element_SortedCategoryValues, _sortedCategoryValues);
		}

		#endregion

		#region Private JSON Serialization Methods

		/// <exclude />
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Each flag is passed with a default value: true for verticalOrientation, matching its
			// field initializer, and false for the other four.
			jObject.AddCIMObjectProperty(_json_property_fillSymbolProperties, _fillSymbolProperties, settings);
			jObject.AddValueProperty(_json_property_verticalOrientation, _verticalOrientation, true, settings);
			jObject.AddValueProperty(_json_property_showOutliers, _showOutliers, false, settings);
			jObject.AddValueProperty(_json_property_showInnerPoints, _showInnerPoints, false, settings);
			jObject.AddValueProperty(_json_property_showMean, _showMean, false, settings);
			jObject.AddValueProperty(_json_property_standardizeValues, _standardizeValues, false, settings);
			jObject.AddSimpleArrayProperty(_json_property_sortedCategoryValues, _sortedCategoryValues);
		}

		/// <exclude />
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Members are read by camel-case name after the base fields, and each helper receives
			// the field by ref so it can write the value straight into this instance.
			jObject.TrySetCIMObjectMember(_json_property_fillSymbolProperties, ref _fillSymbolProperties, settings);
			jObject.TrySetSimpleMember(_json_property_verticalOrientation, ref _verticalOrientation);
			jObject.TrySetSimpleMember(_json_property_showOutliers, ref _showOutliers);
			jObject.TrySetSimpleMember(_json_property_showInnerPoints, ref _showInnerPoints);
			jObject.TrySetSimpleMember(_json_property_showMean, ref _showMean);
			jObject.TrySetSimpleMember(_json_property_standardizeValues, ref _standardizeValues);
			jObject.TrySetSimpleArrayMember(_json_property_sortedCategoryValues, ref _sortedCategoryValues);
		}

		#endregion

		#region Methods

        /// <summary>Creates a new instance of a <see cref="CIMChartBoxPlotSeries"/> from a JSON string. </summary>
        /// <param name="json">The JSON string to convert.</param>
        /// <param name="settings">Control how the JSON is deserialized.</param>
        public static CIMChartBoxPlotSeries FromJson(string json, JsonDeserializationSettings settings = default)
		{
			// The generic helper is typed to this class, so the result needs no cast.
			return JsonUtils.FromJson<CIMChartBoxPlotSeries>(json, settings);
		}

        /// <summary>Converts to JSON.</summary>
        /// <param name="settings">Control how the JSON is serialized.</param>
        /// <returns>The JSON.</returns>
        public override string ToJson(JsonSerializationSettings settings = default)
		{
			return JsonUtils.ToJson(this, settings);
		}

        /// <summary>Creates a copy of the <see cref="CIMChartBoxPlotSeries"/>.</summary>
        /// <returns>A copy of the <see cref="CIMChartBoxPlotSeries"/></returns>
        public CIMChartBoxPlotSeries Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion

        #region Binary Serialization Methods

        /// <summary>
        /// Identifier written ahead of the payload when a caller asks Serialize to include it.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("2F92E2AE-332D-4BCC-8EA1-E00F51333BC5");

        /// <exclude />
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            base.Deserialize(reader);

            // The 'as' cast gives null, rather than throwing, when the stored object is of another
            // CIM type.
            _fillSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartFillSymbolProperties;
            // These reads must stay in exactly the order Serialize writes the fields; the stream
            // carries no names, so any mismatch shifts every later value.
            _verticalOrientation = BinaryUtil.ReadVariantBool(reader, true);
            _showOutliers = BinaryUtil.ReadVariantBool(reader, true);
            _showInnerPoints = BinaryUtil.ReadVariantBool(reader, true);
            _showMean = BinaryUtil.ReadVariantBool(reader, true);
            _standardizeValues = BinaryUtil.ReadVariantBool(reader, true);
            _sortedCategoryValues = BinaryUtil.ReadStringArray(reader);
        }

        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the outermost call writes the identifier; the base call below passes false, so
            // the base class does not write a second one into the middle of the stream.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);

            // The field order here defines the binary layout: the fill symbol, then five flags,
            // then the category array, matching Deserialize.
            BinaryUtil.WriteCIMObject(_fillSymbolProperties, writer);
            BinaryUtil.WriteVariantBool(_verticalOrientation, writer);
            BinaryUtil.WriteVariantBool(_showOutliers, writer);
            BinaryUtil.WriteVariantBool(_showInnerPoints, writer);
            BinaryUtil.WriteVariantBool(_showMean, writer);
            BinaryUtil.WriteVariantBool(_standardizeValues, writer);
            BinaryUtil.WriteSimpleArray(_sortedCategoryValues, writer);
        }

        #endregion
    }
}
