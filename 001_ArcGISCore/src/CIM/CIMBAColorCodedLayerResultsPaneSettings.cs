/*
 * Holds four results-pane options for a color-coded layer on top of the base results-pane
 * settings: three variable names and a flag for showing a regression line on the scatterplot. The
 * XML, JSON and binary readers and writers each run the base class first and then handle these
 * four members in a fixed order. The binary reader must consume exactly what the binary writer
 * produced. Reads assign fields directly, so only the public setters raise property-changed
 * notifications.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Extends CIMBAResultsPaneSettings, so in every format the data the base class stores is read
  /// and written before these members.
  /// </summary>
  public class CIMBAColorCodedLayerResultsPaneSettings : CIMBAResultsPaneSettings
  {
    /// <summary>
    /// These element names also serve as the property names sent with the setters' change
    /// notifications.
    /// </summary>
    private const string _xml_element_HistogramVariable = @"HistogramVariable";
    private const string _xml_element_ShowRegressionLineOnScatterplot = @"ShowRegressionLineOnScatterplot";
    private const string _xml_element_ScatterplotXAxisVariableName = @"ScatterplotXAxisVariableName";
    private const string _xml_element_ScatterplotYAxisVariableName = @"ScatterplotYAxisVariableName";

    private const string _json_property_histogramVariable = @"histogramVariable";
    private const string _json_property_showRegressionLineOnScatterplot = @"showRegressionLineOnScatterplot";
    private const string _json_property_scatterplotXAxisVariableName = @"scatterplotXAxisVariableName";
    private const string _json_property_scatterplotYAxisVariableName = @"scatterplotYAxisVariableName";

    #region Internal

    /// <summary>
    /// Type identifier written before the binary data when Serialize runs with writeCLSID true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(1252264641U, 34528, 18460, (byte)161, (byte)78, (byte)217, (byte)121, (byte)125, (byte)94, (byte)243, (byte)107);

    #region Fields
    private string _histogramVariable = null;
    /// <summary>
    /// Defaults to true, unlike the string members, which start null; the JSON writer and the
    /// binary reader below both receive this same true value as an argument.
    /// </summary>
    private bool _showRegressionLineOnScatterplot = true;
    private string _scatterplotXAxisVariableName = null;
    private string _scatterplotYAxisVariableName = null;
    #endregion

    #region Properties

    #region HistogramVariable
    public string HistogramVariable 
    {
      get
      {
        return _histogramVariable;
      }
      set
      {
        _histogramVariable = value;
        RaisePropertyChanged(_xml_element_HistogramVariable);
      }
    }
    #endregion
    #region ShowRegressionLineOnScatterplot
    public bool ShowRegressionLineOnScatterplot 
    {
      get
      {
        return _showRegressionLineOnScatterplot;
      }
      set
      {
        // Fires on every assignment, even when the flag keeps its value, with the name
        // "ShowRegressionLineOnScatterplot".
        _showRegressionLineOnScatterplot = value;
        RaisePropertyChanged(_xml_element_ShowRegressionLineOnScatterplot);
      }
    }
    #endregion
    #region ScatterplotXAxisVariableName
    public string ScatterplotXAxisVariableName 
    {
      get
      {
        return _scatterplotXAxisVariableName;
      }
      set
      {
        _scatterplotXAxisVariableName = value;
        RaisePropertyChanged(_xml_element_ScatterplotXAxisVariableName);
      }
    }
    #endregion
    #region ScatterplotYAxisVariableName
    public string ScatterplotYAxisVariableName 
    {
      get
      {
        return _scatterplotYAxisVariableName;
      }
      set
      {
        _scatterplotYAxisVariableName = value;
        RaisePropertyChanged(_xml_element_ScatterplotYAxisVariableName);
      }
    }
    #endregion
    #endregion  // Properties

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="ArcGIS.Core.CIM.CIMBAColorCodedLayerResultsPaneSettings"/> class.
    /// </summary>
    public CIMBAColorCodedLayerResultsPaneSettings ()
    {
    }
    #endregion

    #region Protected methods
    /// <summary>
    /// Returns true when the base class or one of the four name checks consumed the current
    /// element; an unknown name returns false and leaves all fields untouched.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base check runs first, so an element name the base class handles never reaches the
      // checks below.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_HistogramVariable)
      {
        _histogramVariable = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_ShowRegressionLineOnScatterplot)
      {
        // The flag is parsed as bool from the element text; when the element is absent the field
        // keeps its current value, which is true on a new instance.
        _showRegressionLineOnScatterplot = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      if (reader.Name == _xml_element_ScatterplotXAxisVariableName)
      {
        _scatterplotXAxisVariableName = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_ScatterplotYAxisVariableName)
      {
        _scatterplotYAxisVariableName = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Base elements are written first, then these four in the same order as the fields.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_HistogramVariable, _histogramVariable, false); 
      XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowRegressionLineOnScatterplot, _showRegressionLineOnScatterplot, false); 
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_ScatterplotXAxisVariableName, _scatterplotXAxisVariableName, false); 
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_ScatterplotYAxisVariableName, _scatterplotYAxisVariableName, false); 
    }
    #endregion

    #region JSON support

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_histogramVariable, _histogramVariable);
      // The flag's call also passes true, the field's initial value, together with the settings;
      // the string calls take neither.
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_showRegressionLineOnScatterplot, _showRegressionLineOnScatterplot, true, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_scatterplotXAxisVariableName, _scatterplotXAxisVariableName);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_scatterplotYAxisVariableName, _scatterplotYAxisVariableName);
    }

    /// <summary>
    /// Reads the same four keys after the base class; the flag goes through the same simple-member
    /// helper as the strings.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember(jObject, _json_property_histogramVariable, ref _histogramVariable);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showRegressionLineOnScatterplot, ref _showRegressionLineOnScatterplot);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_scatterplotXAxisVariableName, ref _scatterplotXAxisVariableName);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_scatterplotYAxisVariableName, ref _scatterplotYAxisVariableName);
    }
    /// <summary>
    /// Creates a new instance of the <see cref="ArcGIS.Core.CIM.CIMBAColorCodedLayerResultsPaneSettings"/> class and populates the public properties
    /// based on the JSON document provided.
    /// </summary>
    /// <param name="json">The JSON document to parse.</param>
    /// <param name="settings">Settings that control JSON serialization. <seealso cref="ArcGIS.Core.CIM.JsonDeserializationSettings"/>.</param>
    /// <exception cref="System.ArgumentException">If the JSON representation is malformed, or if the expected type information cannot be found in the JSON document.</exception>
    /// <returns>A new instance of CIMBAColorCodedLayerResultsPaneSettings.</returns>
    public static CIMBAColorCodedLayerResultsPaneSettings FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMBAColorCodedLayerResultsPaneSettings>(json, settings);
    }
    /// <summary>
    /// Serializes the CIMBAColorCodedLayerResultsPaneSettings object to JSON format.
    /// </summary>
    /// <param name="settings">Settings that control JSON serialization. <seealso cref="ArcGIS.Core.CIM.JsonSerializationSettings"/>.</param>
    /// <returns>JSON string.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Performs a deep copy of the CIMBAColorCodedLayerResultsPaneSettings object including all of its memberwise contents.
    /// </summary>
    /// <returns>CIMBAColorCodedLayerResultsPaneSettings.</returns>
    public CIMBAColorCodedLayerResultsPaneSettings Clone()
    {
      return ProJsonUtils.Clone<CIMBAColorCodedLayerResultsPaneSettings>(this);
    }
    #endregion

    #region Binary support

    /// <summary>
    /// Reads by position with no field names, so the order here must match Serialize exactly:
    /// histogram variable, flag, then the X and Y axis names. A change to one method without the
    /// other misaligns every later value.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _histogramVariable = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The flag uses the variant-bool reader, paired with WriteVariantBool in Serialize, rather
      // than BinaryReader.ReadBoolean; its true argument matches the field's initial value.
      _showRegressionLineOnScatterplot = BinaryUtil.ReadVariantBool(reader, true);
      _scatterplotXAxisVariableName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _scatterplotYAxisVariableName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// Writes the CLSID only when asked, then the base data and the four members in the order
    /// Deserialize expects.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // Passing false asks the base class not to write an identifier of its own, so any identifier
      // in the stream is this type's.
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_histogramVariable, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Paired with ReadVariantBool; switching either side to another bool encoding would change
      // the byte layout the reader expects.
      BinaryUtil.WriteVariantBool(_showRegressionLineOnScatterplot, writer);
      BinaryUtil.WriteString(_scatterplotXAxisVariableName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_scatterplotYAxisVariableName, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
    #endregion  // Internal
  }
}
