/*
 * A probability plot chart series: it holds the plot type, a data transformation type with its
 * numeric parameters, a flag for the reference line, and the marker and reference line symbols.
 * Each setter stores the value and raises a change notification. The same fields move through
 * three formats: XML, one element per field; JSON, one property per field; and a binary stream
 * that begins with a class id. In every format the base series fields go first, then these fields,
 * and the binary reader must consume them in the exact order the writer emits them.
 */
using ArcGIS.Shared.Internal.CIM;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Parameters for probability plot series.
  /// </summary>
  public class CIMChartProbabilityPlotSeries : CIMChartSeries
  {
    #region Fields
    /// <summary>
    /// ReadXmlElement and WriteXmlElements both use these element names, so renaming one changes
    /// the XML format in both directions.
    /// </summary>
    private const string _xml_element_ProbabilityPlotType = "ProbabilityPlotType";
    private const string _xml_element_DataTransformationType = "DataTransformationType";
    private const string _xml_element_DataTransformationParameters = "DataTransformationParameters";
    private const string _xml_element_ShowReferenceLine = "ShowReferenceLine";
    private const string _xml_element_MarkerSymbolProperties = "MarkerSymbolProperties";
    private const string _xml_element_ReferenceLineSymbolProperties = "ReferenceLineSymbolProperties";

    /// <summary>
    /// Serialize and Deserialize share these JSON property names, so a rename breaks reading of
    /// JSON written before it.
    /// </summary>
    private const string _json_property_probabilityPlotType = "probabilityPlotType";
    private const string _json_property_dataTransformationType = "dataTransformationType";
    private const string _json_property_dataTransformationParameters = "dataTransformationParameters";
    private const string _json_property_showReferenceLine = "showReferenceLine";
    private const string _json_property_markerSymbolProperties = "markerSymbolProperties";
    private const string _json_property_referenceLineSymbolProperties = "referenceLineSymbolProperties";

    private ChartProbabilityPlotType _probabilityPlotType;
    private ChartDataTransformationType _dataTransformationType;
    /// <summary>
    /// May be null, for example when nothing was read. The setter stores the caller's array
    /// reference, so editing its elements afterwards changes this series without raising a change
    /// notification.
    /// </summary>
    private double[] _dataTransformationParameters;
    /// <summary>
    /// Starts as true, and ReadXmlElement assigns it only when its element is present, so XML
    /// without a ShowReferenceLine element leaves the reference line shown.
    /// </summary>
    private bool _showReferenceLine = true;
    private CIMChartMarkerSymbolProperties _markerSymbolProperties;
    private CIMChartLineSymbolProperties _referenceLineSymbolProperties;
    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the probability plot type of the probability plot series.
    /// </summary>
    public ChartProbabilityPlotType ProbabilityPlotType 
    {
      get { return _probabilityPlotType; }
      // Like every setter in this class, it raises the notification on each assignment, even when
      // the new value equals the old one.
      set
      {
        _probabilityPlotType = value;
        RaisePropertyChanged("ProbabilityPlotType");
      }
    }

    /// <summary>
    /// Gets or sets the data transformation type of the probability plot series.
    /// </summary>
    public ChartDataTransformationType DataTransformationType 
    {
      get { return _dataTransformationType; }
      set
      {
        _dataTransformationType = value;
        RaisePropertyChanged("DataTransformationType");
      }
    }

    /// <summary>
    /// Gets or sets an array of parameters for the selected transformation type.
    /// </summary>
    public double[] DataTransformationParameters 
    {
      get { return _dataTransformationParameters; }
      set
      {
        _dataTransformationParameters = value;
        RaisePropertyChanged("DataTransformationParameters");
      }
    }

    /// <summary>
    /// Gets or sets the boolean that indicates if the reference line has turned on/off at the series level.
    /// </summary>
    public bool ShowReferenceLine 
    {
      get { return _showReferenceLine; }
      set
      {
        _showReferenceLine = value;
        RaisePropertyChanged("ShowReferenceLine");
      }
    }

    /// <summary>
    /// Gets or sets the symbol this series uses to draw its markers.
    /// </summary>
    public CIMChartMarkerSymbolProperties MarkerSymbolProperties 
    {
      get { return _markerSymbolProperties; }
      set
      {
        _markerSymbolProperties = value;
        RaisePropertyChanged("MarkerSymbolProperties");
      }
    }

    /// <summary>
    /// Gets or sets the symbol this series uses to draw its reference line.
    /// </summary>
    public CIMChartLineSymbolProperties ReferenceLineSymbolProperties 
    {
      get { return _referenceLineSymbolProperties; }
      set
      {
        _referenceLineSymbolProperties = value;
        RaisePropertyChanged("ReferenceLineSymbolProperties");
      }
    }
    #endregion

    #region XML Serialization

    /// <summary>
    /// Handles one child element per call. The base class gets the first chance, so a name it
    /// accepts never reaches the checks below. A return of false marks the element as not handled
    /// here.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
			if (base.ReadXmlElement(reader))
				return true;

			if(reader.Name == _xml_element_ProbabilityPlotType) 
			{
				// ReadBasicElement is given the enum type, so the element text is read back as a
				// ChartProbabilityPlotType value.
				_probabilityPlotType = reader.ReadBasicElement<ChartProbabilityPlotType>();
				return true;
			}

			if(reader.Name == _xml_element_DataTransformationType) 
			{
				_dataTransformationType = reader.ReadBasicElement<ChartDataTransformationType>();
				return true;
			}

			if(reader.Name == _xml_element_DataTransformationParameters) 
			{
				// Read as a simple array of doubles, the counterpart of WriteArrayElement in
				// WriteXmlElements.
				_dataTransformationParameters = reader.ReadCIMSimpleArrayElement<double>();
				return true;
			}

			if(reader.Name == _xml_element_ShowReferenceLine) 
			{
				// This assignment replaces the default of true only when the element is actually
				// present.
				_showReferenceLine = reader.ReadBasicElement<bool>();
				return true;
			}

			if(reader.Name == _xml_element_MarkerSymbolProperties) 
			{
				// The as cast yields null rather than throwing if the element holds some other CIM
				// type.
				_markerSymbolProperties = reader.ReadCIMElement<CIMChartMarkerSymbolProperties>() as CIMChartMarkerSymbolProperties;
				return true;
			}

			if(reader.Name == _xml_element_ReferenceLineSymbolProperties) 
			{
				_referenceLineSymbolProperties = reader.ReadCIMElement<CIMChartLineSymbolProperties>() as CIMChartLineSymbolProperties;
				return true;
			}

      return false;
    }

	/// <summary>
	/// Writes the base series elements first, then this class's elements in declaration order.
	/// </summary>
	protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ProbabilityPlotType, _probabilityPlotType);
      writer.WriteElement(_xml_element_DataTransformationType, _dataTransformationType);
      writer.WriteArrayElement(_xml_element_DataTransformationParameters, _dataTransformationParameters);
      writer.WriteElement(_xml_element_ShowReferenceLine, _showReferenceLine);
      writer.WriteElement(_xml_element_MarkerSymbolProperties, _markerSymbolProperties);
      writer.WriteElement(_xml_element_ReferenceLineSymbolProperties, _referenceLineSymbolProperties);
    }
    #endregion

    #region JSON Serialization

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Enums are stored as their member names via ToString, not as numbers. Renaming an enum
      // member therefore changes the JSON, and TrySetEnumMember must parse that name back.
      jObject[_json_property_probabilityPlotType] = _probabilityPlotType.ToString();
      jObject[_json_property_dataTransformationType] = _dataTransformationType.ToString();
      jObject.AddSimpleArrayProperty(_json_property_dataTransformationParameters, _dataTransformationParameters);
      jObject.AddValueProperty(_json_property_showReferenceLine, _showReferenceLine, true, settings);
      jObject.AddCIMObjectProperty(_json_property_markerSymbolProperties, _markerSymbolProperties, settings);
      jObject.AddCIMObjectProperty(_json_property_referenceLineSymbolProperties, _referenceLineSymbolProperties, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      // Base fields are restored first, then each member below is filled from its property name.
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetEnumMember(jObject, _json_property_probabilityPlotType, ref _probabilityPlotType);
      JsonUtils.TrySetEnumMember(jObject, _json_property_dataTransformationType, ref _dataTransformationType);
      JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_dataTransformationParameters, ref _dataTransformationParameters);
      // Reads the flag back into the same field that defaults to true.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showReferenceLine, ref _showReferenceLine);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_markerSymbolProperties, ref _markerSymbolProperties, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_referenceLineSymbolProperties, ref _referenceLineSymbolProperties, settings);
    }

    /// <summary>
    /// Create an instance of CIMChartProbabilityPlotSeries from a json string.
    /// </summary>
    /// <param name="json">The json string.</param>
    /// <param name="settings">(optional) Allows for user-defined handling of null or unrecognized properties.</param>
    /// <returns>A fully formed CIMChartProbabilityPlotSeries.</returns>
    public static CIMChartProbabilityPlotSeries FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMChartProbabilityPlotSeries>(json, settings);

    /// <summary>
    /// JSON string representation of this instance of CIMChartProbabilityPlotSeries. 
    /// </summary>
    /// <param name="settings">(optional) Allows for user-defined handling of null or empty settings.</param>
    /// <returns>JSON string representation of this instance of CIMChartProbabilityPlotSeries.</returns>
    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

    #endregion

    /// <summary>
    /// Clones an instance of a CIMChartProbabilityPlotSeries.
    /// </summary>
    /// <returns>A cloned CIMChartProbabilityPlotSeries.</returns>
    public CIMChartProbabilityPlotSeries Clone()
    {
        return ProJsonUtils.Clone<CIMChartProbabilityPlotSeries>(this);
    }

    #region Proxy Serialization
    /// <summary>
    /// Fixed class id that Serialize writes ahead of the fields when writeCLSID is true; it tags
    /// binary data as this type.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("45b36f2d-6b04-4e7b-9a57-d6d0471d7144");

    /// <summary>
    /// Must mirror Serialize field for field. A reorder on one side only shifts every later read
    /// onto the wrong bytes.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // Each enum is read as a 32-bit integer. The cast accepts numbers with no named member and
      // does not throw.
      _probabilityPlotType = (ChartProbabilityPlotType)reader.ReadInt32();
      _dataTransformationType = (ChartDataTransformationType)reader.ReadInt32();
      _dataTransformationParameters = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadDoubleArray(reader);
      // The true passed here is the same default the field starts with.
      _showReferenceLine = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      // A stored object of another CIM type becomes null through the as cast.
      _markerSymbolProperties = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMChartMarkerSymbolProperties;
      _referenceLineSymbolProperties = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMChartLineSymbolProperties;
    }
    /// <summary>
    /// Writes the class id only when asked, then the base fields, then this class's fields in a
    /// fixed order.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if(writeCLSID) ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      // Passes false so the base part does not add its own class id; only one id, this class's,
      // precedes the data.
      base.Serialize(writer, false);
      // Convert.ToInt32 writes the enum's underlying number, matching the ReadInt32 calls in
      // Deserialize.
      writer.Write(System.Convert.ToInt32(_probabilityPlotType));
      writer.Write(System.Convert.ToInt32(_dataTransformationType));
      // The double array is written through WriteSimpleArray and read back by ReadDoubleArray.
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSimpleArray(_dataTransformationParameters, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_showReferenceLine, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_markerSymbolProperties, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_referenceLineSymbolProperties, writer);
    }
    #endregion
    
  }
}
