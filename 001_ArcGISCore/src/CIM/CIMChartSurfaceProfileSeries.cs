using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	///<summary>1D Profile Chart Series.</summary>
	///<remarks><para>
	///The CIMChartSurfaceProfileSeries type is used with the [CIMChart (PrimitiveOverrides)](CIMChartPrimitiveOverrides.html#PrimitiveOverrides) and the [CIMChart (SetProperties)](CIMChartSetProperties.html#CIMChart) to configure the chart. Note that most of the series properties only work when supported by the chart type. 
	///</para>
	///<para>
	///EXAMPLE
	///<ol>
	///<li>Get properties in JSON</li>
	///<pre>{
	/// "type" : "CIMChartSurfaceProfileSeries",
	/// "visible" : true,
	/// "displayName" : "Elevation",
	/// "showValueText" : true,
	/// "showBeyondFence" : true,
	/// "valueFormat" : "0.#",
	/// "symbol" : {
	///  "type" : "CIMSymbolReference",
	///  "symbol" : {
	///   "type" : "CIMPointSymbol",
	///   "symbolLayers" : [
	///    {
	///     "type" : "CIMVectorMarker",
	///     "enable" : true,
	///     "anchorPointUnits" : "Relative",
	///     "dominantSizeAxis3D" : "Y",
	///     "size" : 5,
	///     "billboardMode3D" : "FaceNearPlane",
	///     "markerGraphics" : [
	///      {
	///       "type" : "CIMMarkerGraphic",
	///       "geometry" : {
	///        "rings" : [
	///         [
	///          [
	///           -0.58000000000000007,
	///           0.65
	///          ],
	///          [
	///           -0.18,
	///           -0.15
	///          ],
	///          [
	///           0.57999999999999996,
	///           -0.59999999999999998
	///          ],
	///          [
	///           -0.58000000000000007,
	///           0.65
	///          ]
	///         ]
	///        ]
	///       },
	///       "symbol" : {
	///        "type" : "CIMPolygonSymbol",
	///        "symbolLayers" : [
	///         {
	///          "type" : "CIMSolidStroke",
	///          "enable" : true,
	///          "capStyle" : "Round",
	///          "joinStyle" : "Round",
	///          "lineStyle3D" : "Strip",
	///          "miterLimit" : 10,
	///          "width" : 0.8,
	///          "color" : {
	///           "type" : "CIMRGBColor",
	///           "values" : [
	///            56,
	///            168,
	///            0,
	///            255
	///           ]
	///          }
	///         }
	///        ]
	///       }
	///      }
	///     ],
	///     "scaleSymbols" : true,
	///     "respectFrame" : true
	///    }
	///   ]
	///  }
	/// },
	/// "symbolHasDrivingField" : false,
	/// "plotType" : "Nonbinary",
	/// "sampleDistance" : 31.406802658809245,
	/// "bands" : [
	///  {
	///   "type" : "CIMChartSurfaceProfileBand",
	///   "color" : {
	///    "type" : "CIMRGBColor",
	///    "values" : [
	///     110,
	///     110,
	///     110,
	///     255
	///    ]
	///   },
	///   "bandName" : "elevation"
	///  }
	/// ],
	/// "dimensionValues" : {
	///  "type" : "CIMChartSurfaceProfileDimension",
	///  "timeDimension" : {
	///   "type" : "CIMChartSurfaceProfileDimensionValue",
	///   "index" : 0,
	///   "midPoint" : "2017-11-01T00:00:00Z",
	///   "value" : {
	///    "type" : "CIMChartSurfaceProfileDimensionTimeExtent",
	///    "timeExtent" : [
	///     "2017-11-01T00:00:00Z",
	///     "2017-11-01T00:00:00Z"
	///    ]
	///   }
	///  },
	///  "elevationDimension" : {
	///   "type" : "CIMChartSurfaceProfileDimensionValue",
	///   "index" : 0,
	///   "midPoint" : 0,
	///   "value" : {
	///    "type" : "CIMChartSurfaceProfileDimensionElevationExtent",
	///    "elevationExtent" : [
	///     0,
	///     0
	///    ]
	///   }
	///  }
	/// },
	/// "layers" : [
	///  {
	///   "type" : "CIMChartSurfaceProfileLayer",
	///   "featureLayerURI" : "CIMPATH=map/FeatureLayer32.xml",
	///   "isDominant" : true
	///  }
	/// ],
	/// "horizontalUnit" : {
	///  "type" : "CIMUnitWrapper",
	///  "unit" : "&lt;Unit&gt;&lt;ID&gt;9001&lt;/ID&gt;&lt;Name&gt;meter&lt;/Name&gt;&lt;FactoryCode&gt;4326&lt;/FactoryCode&gt;&lt;/Unit&gt;"
	/// },
	/// "verticalScale" : 1,
	/// "variable" : "elevation",
	/// "dimension" : "z"
	///}</pre>
	///<li>Set properties in JSON</li>
	///<pre>{
	/// "type" : "CIMChartSurfaceProfileSeries",
	/// "displayName" : "Network1",
	/// "symbol" : {
	///  "type" : "CIMSymbolReference",
	///  "symbol" : {
	///   "type" : "CIMPointSymbol",
	///   "symbolLayers" : [
	///    {
	///     "type" : "CIMVectorMarker",
	///     "enable" : true,
	///     "anchorPointUnits" : "Relative",
	///     "dominantSizeAxis3D" : "Y",
	///     "size" : 5,
	///     "billboardMode3D" : "FaceNearPlane",
	///     "markerGraphics" : [
	///      {
	///       "type" : "CIMMarkerGraphic",
	///       "geometry" : {
	///        "rings" : [
	///         [
	///          [
	///           -0.58000000000000007,
	///           0.65
	///          ],
	///          [
	///           -0.18,
	///           -0.15
	///          ],
	///          [
	///           0.57999999999999996,
	///           -0.59999999999999998
	///          ],
	///          [
	///           -0.58000000000000007,
	///           0.65
	///          ]
	///         ]
	///        ]
	///       },
	///       "symbol" : {
	///        "type" : "CIMPolygonSymbol",
	///        "symbolLayers" : [
	///         {
	///          "type" : "CIMSolidStroke",
	///          "enable" : true,
	///          "capStyle" : "Round",
	///          "joinStyle" : "Round",
	///          "lineStyle3D" : "Strip",
	///          "miterLimit" : 10,
	///          "width" : 0.8,
	///          "color" : {
	///           "type" : "CIMRGBColor",
	///           "values" : [
	///            56,
	///            168,
	///            0,
	///            255
	///           ]
	///          }
	///         }
	///        ]
	///       }
	///      }
	///     ],
	///     "scaleSymbols" : true,
	///     "respectFrame" : true
	///    }
	///   ]
	///  }
	/// }
	///}</pre>
	///</ol>
	///</para></remarks>
	public class CIMChartSurfaceProfileSeries : CIMChartSeries
	{
		#region XML Element Name Constants

		/// <summary>
		/// Each element name doubles as the property name passed to RaisePropertyChanged, so
		/// renaming one changes both the XML tag and the change notification name.
		/// </summary>
		private const string _xml_element_PlotType = "PlotType";
		private const string _xml_element_SampleDistance = "SampleDistance";
		private const string _xml_element_Bands = "Bands";
		private const string _xml_element_DimensionValues = "DimensionValues";
		private const string _xml_element_Layers = "Layers";
		private const string _xml_element_HorizontalUnit = "HorizontalUnit";
		private const string _xml_element_VerticalScale = "VerticalScale";
		private const string _xml_element_Variable = "Variable";
		private const string _xml_element_Dimension = "Dimension";

		#endregion

		#region JSON Property Name Constants

		private const string _json_property_plotType = "plotType";
		private const string _json_property_sampleDistance = "sampleDistance";
		private const string _json_property_bands = "bands";
		private const string _json_property_dimensionValues = "dimensionValues";
		private const string _json_property_layers = "layers";
		private const string _json_property_horizontalUnit = "horizontalUnit";
		private const string _json_property_verticalScale = "verticalScale";
		private const string _json_property_variable = "variable";
		private const string _json_property_dimension = "dimension";

		#endregion

		/// <summary>
		/// Written ahead of the binary payload when writeCLSID is true; changing it breaks reading
		/// of binary data already written with this value.
		/// </summary>
		static internal System.Guid CLSID { get; } = new Guid("084076f1-2256-459f-8c6b-d028b256e3f1");


		/// <summary>Initializes a new instance of the <see cref="CIMChartSurfaceProfileSeries" /> class with default configurable properties.</summary>
		public CIMChartSurfaceProfileSeries()
		{
		}

		#region PlotType Property

		private ChartSurfaceProfilePlotType _plotType;

		/// <summary><para>Gets or sets the PlotType property.</para><para>This flag determines the method used to plot the series.</para></summary>
		/// <value></value>
		///<remarks><para>To configure this property using SetProperties, use the "plotType" JSON property. For more information about the JSON format
		///see the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).
		///</para>
		///</remarks>
		public ChartSurfaceProfilePlotType PlotType
		{
			get { return _plotType; }
			set
			{
				_plotType = value;
				RaisePropertyChanged(_xml_element_PlotType);
			}
		}

		#endregion

		#region SampleDistance Property

		/// <summary>
		/// NaN marks "no sample distance set"; JSON serialization uses NaN as the default to
		/// compare against, so the two must stay equal or the property is treated differently on
		/// output.
		/// </summary>
		private double _sampleDistance = System.Double.NaN;

		/// <summary><para>Gets or sets the SampleDistance property.</para><para>This property specifies the distance along the line between sample points used when plotting the series.</para></summary>
		/// <value></value>
		///<remarks><para>To configure this property using SetProperties, use the "sampleDistance" JSON property. For more information about the JSON format
		///see the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).
		///</para>
		///</remarks>
		public double SampleDistance
		{
			get { return _sampleDistance; }
			set
			{
				_sampleDistance = value;
				RaisePropertyChanged(_xml_element_SampleDistance);
			}
		}

		#endregion

		#region Bands Property

		private CIMChartSurfaceProfileBand[] _bands;

		/// <summary><para>Gets or sets the Bands property.</para><para>The bands (lines) that are shown around the series.</para></summary>
		/// <value></value>
		/// <remarks><para>Use the Bands property to set an area about the profile series values.
		/// For example, to plan a flight route, the covered area will have a range of values describing the flight corridor, landing, and take-off zones.
		/// When stating elevation, we can show the range of elevation values as a band about a profile line. To do so, we can set the profile bands to 
		/// describe the upper and lower altitude levels for the plan.</para>
		/// <para>The band must already exist in the series data prior to setting it on the chart series.
		/// For example, set the bands to the names of the band fields returned by the GPChartGenerator filter in the Dimensions property. </para>
		/// 
		/// <para>To configure this property using SetProperties, use the "bands" JSON property. For more information about the JSON format see 
		/// the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).</para></remarks>
		public CIMChartSurfaceProfileBand[] Bands
		{
			get { return _bands; }
			set
			{
				_bands = value;
				RaisePropertyChanged(_xml_element_Bands);
			}
		}

		#endregion

		#region DimensionValues Property

		private CIMChartSurfaceProfileDimensionValues _dimensionValues;

		/// <summary><para>Gets or sets the DimensionValues property.</para><para>The dimension values of the requested dimensions. Currently this is limited to the time and elevation dimensions.</para></summary>
		/// <value></value>
		///<remarks><para>To configure this property using SetProperties, use the "dimensionValues" JSON property. For more information about the JSON format
		///see the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).
		///</para>
		///</remarks>
		public CIMChartSurfaceProfileDimensionValues DimensionValues
		{
			get { return _dimensionValues; }
			set
			{
				_dimensionValues = value;
				RaisePropertyChanged(_xml_element_DimensionValues);
			}
		}

		#endregion

		#region Layers Property

		private CIMChartSurfaceProfileLayer[] _layers;

		/// <summary><para>Gets or sets the Layers property.</para><para>The layers from which the profile data is retrieved.</para></summary>
		/// <value></value>
		/// <remarks><para>To configure this property using SetProperties, use the "layers" JSON property. For more information about the JSON format see 
		/// the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).</para></remarks>
		public CIMChartSurfaceProfileLayer[] Layers
		{
			get { return _layers; }
			set
			{
				_layers = value;
				RaisePropertyChanged(_xml_element_Layers);
			}
		}

		#endregion

		#region HorizontalUnit Property

		private ArcGIS.Core.Geometry.Unit _horizontalUnit;

		/// <summary><para>Gets or sets the HorizontalUnit property.</para><para>The horizontal unit of measure for a profiled surface data.</para></summary>
		/// <value></value>
		/// <remarks><para>To configure this property using SetProperties, use the "horizontalUnit" JSON property. For more information about the JSON format see 
		/// the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).</para></remarks>
		public ArcGIS.Core.Geometry.Unit HorizontalUnit
		{
			get { return _horizontalUnit; }
			set
			{
				_horizontalUnit = value;
				RaisePropertyChanged(_xml_element_HorizontalUnit);
			}
		}

		#endregion

		#region VerticalScale Property

		/// <summary>
		/// The default of 1 matches the default passed to AddValueProperty for verticalScale in
		/// JSON serialization; keep them equal.
		/// </summary>
		private double _verticalScale = 1d;

		/// <summary><para>Gets or sets the VerticalScale property.</para><para>Defines a scale factor that is used to plot a series' vertical values.</para></summary>
		/// <value></value>
		///<remarks><para>To configure this property using SetProperties, use the "verticalScale" JSON property. For more information about the JSON format
		///see the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).
		///</para>
		/// <para>This property can be useful to amplify the effect of minor changes made in the data series. </para></remarks>
		public double VerticalScale
		{
			get { return _verticalScale; }
			set
			{
				_verticalScale = value;
				RaisePropertyChanged(_xml_element_VerticalScale);
			}
		}

		#endregion

		#region Variable Property

		private string _variable;

		/// <summary><para>Gets or sets the Variable property.</para><para>The measured variable to profile along the line, such as elevation, temperature, etc.</para></summary>
		/// <value></value>
		/// <remarks><para>To configure this property using SetProperties, use the "variable" JSON property. For more information about the JSON format see 
		/// the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).</para></remarks>
		public string Variable
		{
			get { return _variable; }
			set
			{
				_variable = value;
				RaisePropertyChanged(_xml_element_Variable);
			}
		}

		#endregion

		#region Dimension Property

		private string _dimension;

		/// <summary><para>Gets or sets the Dimension property.</para><para>The type of surface measurement over which to profile the variable.</para></summary>
		/// <value></value>
		///<remarks><para>To configure this property using SetProperties, use the "dimension" JSON property. For more information about the JSON format
		///see the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).
		///</para>
		///</remarks>
		public string Dimension
		{
			get { return _dimension; }
			set
			{
				_dimension = value;
				RaisePropertyChanged(_xml_element_Dimension);
			}
		}

		#endregion

		#region XML Serialization

		/// <exclude />
		///<summary>XML Deserialize</summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets first chance at each element, so an element name shared with a
			// base property is consumed there and never reaches the checks below.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_PlotType)
			{
				_plotType = XmlReaderExtensions.ReadBasicElement<ChartSurfaceProfilePlotType>(reader);
				return true;
			}
			if (reader.Name == _xml_element_SampleDistance)
			{
				_sampleDistance = XmlReaderExtensions.ReadBasicElement<double>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Bands)
			{
				// A null or empty Bands array is handled by ReadCIMArrayElement, and the array is
				// stored as returned.
				_bands = reader.ReadCIMArrayElement<CIMChartSurfaceProfileBand>(); return true;
			}
			if (reader.Name == _xml_element_DimensionValues)
			{
				_dimensionValues = reader.ReadCIMElement<CIMChartSurfaceProfileDimensionValues>();
				return true;
			}
			if (reader.Name == _xml_element_Layers)
			{
				_layers = reader.ReadCIMArrayElement<CIMChartSurfaceProfileLayer>(); return true;
			}
			if (reader.Name == _xml_element_HorizontalUnit)
			{
				// Units go through the geometry reader rather than the CIM object reader, matching
				// WriteGeometryElement on the write side.
				_horizontalUnit = XmlReaderExtensions.ReadGeometryElement<ArcGIS.Core.Geometry.Unit>(reader);
				return true;
			}
			if (reader.Name == _xml_element_VerticalScale)
			{
				_verticalScale = XmlReaderExtensions.ReadBasicElement<double>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Variable)
			{
				_variable = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Dimension)
			{
				_dimension = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}

			// Returning false tells the caller this element belongs to neither this class nor its
			// base.
			return false;
		}

		/// <exclude />
		///<summary>XML Serialize</summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first so the output mirrors the read order, where the base
			// is also tried first.
			base.WriteXmlElements(writer);
			XmlWriterExtensions.WriteElement<ChartSurfaceProfilePlotType>(writer, _xml_element_PlotType, _plotType);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_SampleDistance, _sampleDistance);
			XmlWriterExtensions.WriteArrayElement<CIMChartSurfaceProfileBand>(writer, _xml_element_Bands, _bands);
			XmlWriterExtensions.WriteElement<CIMChartSurfaceProfileDimensionValues>(writer, _xml_element_DimensionValues, _dimensionValues);
			XmlWriterExtensions.WriteArrayElement<CIMChartSurfaceProfileLayer>(writer, _xml_element_Layers, _layers);
			XmlWriterExtensions.WriteGeometryElement<ArcGIS.Core.Geometry.Unit>(writer, _xml_element_HorizontalUnit, _horizontalUnit);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_VerticalScale, _verticalScale);
			XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Variable, _variable);
			XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Dimension, _dimension);
		}

		#endregion

		#region JSON Serialization

		/// <exclude />
		///<summary>JSON serialize</summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			//PlotType
			jObject[_json_property_plotType] = _plotType.ToString();

			//SampleDistance
			jObject.AddValueProperty("sampleDistance", _sampleDistance, System.Double.NaN, settings);

			//Bands
			jObject.AddCIMObjectArrayProperty("bands", _bands, settings);

			//DimensionValues
			jObject.AddCIMObjectProperty("dimensionValues", _dimensionValues, settings);

			//Layers
			jObject.AddCIMObjectArrayProperty("layers", _layers, settings);

			//HorizontalUnit
			jObject.AddExternalObjectProperty("horizontalUnit", _horizontalUnit, settings);

			//VerticalScale
			jObject.AddValueProperty("verticalScale", _verticalScale, 1d, settings);

			//Variable
			jObject.AddValueProperty("variable", _variable, true);

			//Dimension
			jObject.AddValueProperty("dimension", _dimension, true);
		}

		/// <exclude />
		///<summary>JSON deserialize</summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Each TrySet call changes its field only when the property is present, so a missing
			// property keeps the field initializer value, for example NaN for sampleDistance and 1
			// for verticalScale.
			base.Deserialize(jObject, settings);

			//PlotType
			jObject.TrySetEnumMember<ChartSurfaceProfilePlotType>(_json_property_plotType, ref _plotType);

			//SampleDistance
			jObject.TrySetSimpleMember(_json_property_sampleDistance, ref _sampleDistance);

			//Bands
			jObject.TrySetCIMObjectArrayMember(_json_property_bands, ref _bands, settings);

			//DimensionValues
			jObject.TrySetCIMObjectMember(_json_property_dimensionValues, ref _dimensionValues, settings);

			//Layers
			jObject.TrySetCIMObjectArrayMember(_json_property_layers, ref _layers, settings);

			//HorizontalUnit
			jObject.TrySetExternalObjectMember<ArcGIS.Core.Geometry.Unit>(_json_property_horizontalUnit, ref _horizontalUnit);

			//VerticalScale
			jObject.TrySetSimpleMember(_json_property_verticalScale, ref _verticalScale);

			//Variable
			jObject.TrySetSimpleMember(_json_property_variable, ref _variable);

			//Dimension
			jObject.TrySetSimpleMember(_json_property_dimension, ref _dimension);
		}

		///<summary>Parses the JSON into a <see cref="CIMChartSurfaceProfileSeries" /> instance.</summary>
		/// <param name="json">The JSON string to parse.</param>
		/// <param name="settings">The settings to use during deserialization.</param>
		/// <returns>A new instance of a <see cref="CIMChartSurfaceProfileSeries" /> class.</returns>
		public static CIMChartSurfaceProfileSeries FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartSurfaceProfileSeries>(json, settings);
		}

		/// <summary>Converts this instance to a <see cref="string" /> in JSON format.</summary>
		/// <param name="settings">The settings to use during serialization.</param>
		/// <returns>A <see cref="string" /> containing the JSON representation of this object instance.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>Clone this instance.</summary>
		public new CIMChartSurfaceProfileSeries Clone()
		{
			// Copies by way of a JSON round trip, so any field that JSON serialization leaves out
			// will not be carried into the clone.
			return ProJsonUtils.Clone<CIMChartSurfaceProfileSeries>(this);
		}

		#endregion

		#region Binary Serialization

		/// <exclude />
		///<summary>Binary Deserialize</summary>
		internal override void Deserialize(BinaryReader reader)
		{
			// Fields must be read in exactly the order Serialize writes them, because the binary
			// stream has no field names; adding or reordering a field breaks existing data.
			base.Deserialize(reader);
			_plotType = (ChartSurfaceProfilePlotType)reader.ReadInt32();
			_sampleDistance = reader.ReadDouble();
			BinaryUtil.ReadCIMObjectArray<CIMChartSurfaceProfileBand>(ref _bands, reader);
			// A stored object of another CIM type becomes null through the as cast instead of
			// throwing.
			_dimensionValues = BinaryUtil.ReadCIMObject(reader) as CIMChartSurfaceProfileDimensionValues;
			BinaryUtil.ReadCIMObjectArray<CIMChartSurfaceProfileLayer>(ref _layers, reader);
			ArcGIS.Core.Internal.CIM.BinaryUtil.ReadUnit<ArcGIS.Core.Geometry.Unit>(ref _horizontalUnit, reader);
			_verticalScale = reader.ReadDouble();
			// Strings are length-prefixed by character count, and the write side must use the same
			// StringSizeType.
			_variable = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_dimension = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <exclude />
		///<summary>Binary Serialize</summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the CLSID; the base call passes false so the GUID
			// appears once, ahead of all fields.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// The enum is stored as its Int32 value, so renumbering ChartSurfaceProfilePlotType
			// members changes the meaning of saved data.
			writer.Write(System.Convert.ToInt32(_plotType));
			writer.Write(_sampleDistance);
			BinaryUtil.WriteCIMObjectArray<CIMChartSurfaceProfileBand>(_bands, writer);
			BinaryUtil.WriteCIMObject(_dimensionValues, writer);
			BinaryUtil.WriteCIMObjectArray<CIMChartSurfaceProfileLayer>(_layers, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteUnit(_horizontalUnit, writer);
			writer.Write(_verticalScale);
			BinaryUtil.WriteString(_variable, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_dimension, writer, BinaryUtil.StringSizeType.CharacterCount);

		}

		#endregion
	}
}
