using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  ///Class for CIMChartTemporalProfileLandTrendRArguments</summary>
  public class CIMChartTemporalProfileLandTrendRArguments : CIMObject
  {
    const string _xml_element_Band = @"Band";
    const string _xml_element_SnappingDate = @"SnappingDate";
    const string _xml_element_MaximumSegments = @"MaximumSegments";
    const string _xml_element_VertexCountOvershoot = @"VertexCountOvershoot";
    const string _xml_element_SpikeThreshold = @"SpikeThreshold";
    const string _xml_element_RecoveryThreshold = @"RecoveryThreshold";
    const string _xml_element_PreventOneYearRecovery = @"PreventOneYearRecovery";
    const string _xml_element_RecoveryIncreasingTrend = @"RecoveryIncreasingTrend";
    const string _xml_element_OutputOtherBands = @"OutputOtherBands";
    const string _xml_element_MinimumObservations = @"MinimumObservations";
    const string _xml_element_BestModelProportion = @"BestModelProportion";
    const string _xml_element_PValueThreshold = @"PValueThreshold";

    const string _json_property_band = @"band";
    const string _json_property_snappingDate = @"snappingDate";
    const string _json_property_maximumSegments = @"maximumSegments";
    const string _json_property_vertexCountOvershoot = @"vertexCountOvershoot";
    const string _json_property_spikeThreshold = @"spikeThreshold";
    const string _json_property_recoveryThreshold = @"recoveryThreshold";
    const string _json_property_preventOneYearRecovery = @"preventOneYearRecovery";
    const string _json_property_recoveryIncreasingTrend = @"recoveryIncreasingTrend";
    const string _json_property_outputOtherBands = @"outputOtherBands";
    const string _json_property_minimumObservations = @"minimumObservations";
    const string _json_property_bestModelProportion = @"bestModelProportion";
    const string _json_property_pValueThreshold = @"pValueThreshold";

    #region Member Variables
    private CIMChartTemporalProfileBand _band;
    private string _snappingDate;
    private int _maximumSegments;
    private int _vertexCountOvershoot;
    /// <summary>
    /// NaN marks a double as unset; the JSON writer passes NaN as the default for these fields, so
    /// an unset threshold never appears in the output, and a reader that finds the property missing
    /// leaves NaN in place.
    /// </summary>
    private double _spikeThreshold = double.NaN;
    private double _recoveryThreshold = double.NaN;
    private bool _preventOneYearRecovery;
    private bool _recoveryIncreasingTrend;
    private bool _outputOtherBands;
    private int _minimumObservations;
    private double _bestModelProportion = double.NaN;
    private double _pValueThreshold = double.NaN;
    #endregion

    /// <summary>
    /// The band to use. CIMChartTemporalProfileBand type, which defines the attributes and indices the band uses to create the timeslice.
    /// </summary>
    public CIMChartTemporalProfileBand Band
    {
      get { return _band; }
      set
      {
        _band = value;
        // The notification name is the XML element name, not the property name. The two strings
        // are the same here, so listeners see "Band". Keep each constant equal to its property
        // name, or listeners that match on property names will stop receiving changes.
        RaisePropertyChanged(_xml_element_Band);
      }
    }
    /// <summary>
    /// The date to which dates in the time series should be snapped to. This is needed to ensure a common date within the seasonality for the time series. Format: &quot;month-day&quot;
    /// </summary>
    public string SnappingDate
    {
      get { return _snappingDate; }
      set
      {
        _snappingDate = value;
        RaisePropertyChanged(_xml_element_SnappingDate);
      }
    }
    /// <summary>
    /// The maximum number of LT-GEE LandTrendR temporal segments. For face tests, this value will equal N = PT - 3, where PT is the number of vertices (default 6); therefore, the value should be left at zero (0) to indicate this prior to passing to the function. However, if a specific value is required, this value can by N = 1,2,3,.
    /// </summary>
    public int MaximumSegments
    {
      get { return _maximumSegments; }
      set
      {
        _maximumSegments = value;
        RaisePropertyChanged(_xml_element_MaximumSegments);
      }
    }
    /// <summary>
    /// The number of additional vertices to pick loosely based on the approach used by Kennedy et al 2010. This value must be greater than or equal to zero. A value of 0 indicates that the LT-GEE LandTrendR vertex detection algorithm will not allow overshoot vertices to be selected.
    /// </summary>
    public int VertexCountOvershoot
    {
      get { return _vertexCountOvershoot; }
      set
      {
        _vertexCountOvershoot = value;
        RaisePropertyChanged(_xml_element_VertexCountOvershoot);
      }
    }
    /// <summary>
    /// The threshold for acceptable spikes. This value can be between zero and one (0,1), where a value of one (1) indicates that all spike will be fit perfectly (thereby capturing steep losses and gains in annual synthetic values which might result from noise effects, or an ephemeral or staggered disturbance event). This is only relevant if the segment fit type is variogram. This property is required for variogram segmenting; it is optional for aniso.
    /// </summary>
    public double SpikeThreshold
    {
      get { return _spikeThreshold; }
      set
      {
        _spikeThreshold = value;
        RaisePropertyChanged(_xml_element_SpikeThreshold);
      }
    }
    /// <summary>
    /// The threshold defining the threshold for spectral recovery, values larger than 1.0 (default) denote faster recovery, and values smaller than 1.0 denote slower recovery than original segment fit. This is only relevant if the segment fit type is variogram.
    /// </summary>
    public double RecoveryThreshold
    {
      get { return _recoveryThreshold; }
      set
      {
        _recoveryThreshold = value;
        RaisePropertyChanged(_xml_element_RecoveryThreshold);
      }
    }
    /// <summary>
    /// Don?t allow segment recovery in a single year. This is only relevant if the segment fit type is variogram.
    /// </summary>
    public bool PreventOneYearRecovery
    {
      get { return _preventOneYearRecovery; }
      set
      {
        _preventOneYearRecovery = value;
        RaisePropertyChanged(_xml_element_PreventOneYearRecovery);
      }
    }
    /// <summary>
    /// Only allow recovery against increasing trend in the LT-GEE LandTrendR ordination space. This should be set to False when treating the LT-GEE LandTrendR ordination space in a polarity agnostic way, in which case recovery (increasing or decreasing) is assessed solely by its slope angle. This is only relevant if the segment fit type is variogram and will be effectively ignored by the code if the LandTrendR ordination space is being treated in a polarity agnostic way.
    /// </summary>
    public bool RecoveryIncreasingTrend
    {
      get { return _recoveryIncreasingTrend; }
      set
      {
        _recoveryIncreasingTrend = value;
        RaisePropertyChanged(_xml_element_RecoveryIncreasingTrend);
      }
    }
    /// <summary>
    /// Indicates whether the non-index bands should be output or not.
    /// </summary>
    public bool OutputOtherBands
    {
      get { return _outputOtherBands; }
      set
      {
        _outputOtherBands = value;
        RaisePropertyChanged(_xml_element_OutputOtherBands);
      }
    }
    /// <summary>
    /// The minimum number of annual observations required for the LT-GEE LandTrendR trajectory to be fitted. This value must be greater than or equal to 1. The missing rate of data should be considered when setting this value so we have enough data to build the annual trajectory. When set to 0 (auto) the minimum.observations value will be set to half of the total number of observations that fall within the user?s study period.
    /// </summary>
    public int MinimumObservations
    {
      get { return _minimumObservations; }
      set
      {
        _minimumObservations = value;
        RaisePropertyChanged(_xml_element_MinimumObservations);
      }
    }
    /// <summary>
    /// The p-value proportion to assess if segmentation is justified. This value should be between 0 and 1 (default 0.75, where lower values indicate that simpler models should be favoured). This property is required for variogram segmenting; it is optional for aniso.
    /// </summary>
    public double BestModelProportion
    {
      get { return _bestModelProportion; }
      set
      {
        _bestModelProportion = value;
        RaisePropertyChanged(_xml_element_BestModelProportion);
      }
    }
    /// <summary>
    /// The p-value threshold for acceptable segments. This value should be between 0 and 1 (default 0.05). This property is required for variogram segmenting; it is optional for aniso.
    /// </summary>
    public double PValueThreshold
    {
      get { return _pValueThreshold; }
      set
      {
        _pValueThreshold = value;
        RaisePropertyChanged(_xml_element_PValueThreshold);
      }
    }

    #region Serialization

    #region XML
    /// <summary>
    ///Reads a XML stream.
    /// </summary>
    /// <param name="reader">The XML reader.</param>
    /// <returns>True if the element was read.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the element first, so it handles any inherited element names before
      // the local ones are checked.
      if (base.ReadXmlElement(reader))
        return true;

      // Each match consumes the element through the reader helper and returns true. Returning
      // false tells the caller this element belongs to no known member.
      if (reader.Name == _xml_element_Band)
      {
        // Assigning to the fields rather than the properties means reading XML raises no change
        // notifications.
        _band = reader.ReadCIMElement<CIMChartTemporalProfileBand>();
        return true;
      }		
      if (reader.Name == _xml_element_SnappingDate)
      {
        _snappingDate = reader.ReadBasicElement<string>();
        return true;
      }		
      if (reader.Name == _xml_element_MaximumSegments)
      {
        _maximumSegments = reader.ReadBasicElement<int>();
        return true;
      }		
      if (reader.Name == _xml_element_VertexCountOvershoot)
      {
        _vertexCountOvershoot = reader.ReadBasicElement<int>();
        return true;
      }		
      if (reader.Name == _xml_element_SpikeThreshold)
      {
        _spikeThreshold = reader.ReadBasicElement<double>();
        return true;
      }		
      if (reader.Name == _xml_element_RecoveryThreshold)
      {
        _recoveryThreshold = reader.ReadBasicElement<double>();
        return true;
      }		
      if (reader.Name == _xml_element_PreventOneYearRecovery)
      {
        _preventOneYearRecovery = reader.ReadBasicElement<bool>();
        return true;
      }		
      if (reader.Name == _xml_element_RecoveryIncreasingTrend)
      {
        _recoveryIncreasingTrend = reader.ReadBasicElement<bool>();
        return true;
      }		
      if (reader.Name == _xml_element_OutputOtherBands)
      {
        _outputOtherBands = reader.ReadBasicElement<bool>();
        return true;
      }		
      if (reader.Name == _xml_element_MinimumObservations)
      {
        _minimumObservations = reader.ReadBasicElement<int>();
        return true;
      }		
      if (reader.Name == _xml_element_BestModelProportion)
      {
        _bestModelProportion = reader.ReadBasicElement<double>();
        return true;
      }		
      if (reader.Name == _xml_element_PValueThreshold)
      {
        _pValueThreshold = reader.ReadBasicElement<double>();
        return true;
      }		
      // An element name that matches nothing is reported as not read and leaves every field
      // unchanged.
      return false;
    }
    
    /// <summary>
    /// Writes to a XML stream.
    /// </summary>
    /// <param name="writer">The XML writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first so the output starts with inherited content. The local
      // elements then follow in a fixed order, which this class's reader does not depend on
      // because it matches by name.
      base.WriteXmlElements(writer);

      // The last argument is false for every element. The same flag is used for the reference,
      // string, integer, double and boolean members alike.
      writer.WriteElement(_xml_element_Band,	_band, false);
      writer.WriteElement(_xml_element_SnappingDate, _snappingDate, false);
      writer.WriteElement(_xml_element_MaximumSegments, _maximumSegments, false);
      writer.WriteElement(_xml_element_VertexCountOvershoot, _vertexCountOvershoot, false);
      // NaN thresholds are passed straight to the writer, so how an unset double shows up in XML
      // depends on the helper and not on this class.
      writer.WriteElement(_xml_element_SpikeThreshold, _spikeThreshold, false);
      writer.WriteElement(_xml_element_RecoveryThreshold, _recoveryThreshold, false);
      writer.WriteElement(_xml_element_PreventOneYearRecovery, _preventOneYearRecovery, false);
      writer.WriteElement(_xml_element_RecoveryIncreasingTrend, _recoveryIncreasingTrend, false);
      writer.WriteElement(_xml_element_OutputOtherBands, _outputOtherBands, false);
      writer.WriteElement(_xml_element_MinimumObservations, _minimumObservations, false);
      writer.WriteElement(_xml_element_BestModelProportion, _bestModelProportion, false);
      writer.WriteElement(_xml_element_PValueThreshold, _pValueThreshold, false);
    }

    /// <summary>
    ///Gets the CIMChartTemporalProfileLandTrendRArguments from a supplied xml string.
    /// </summary>
    /// <param name="xml">The XML representing the CIMChartTemporalProfileLandTrendRArguments.</param>
    /// <returns>CIMChartTemporalProfileLandTrendRArguments object.</returns>
    public static CIMChartTemporalProfileLandTrendRArguments FromXml(string xml)
    {
      // The generic helper creates the instance and sends each child element through
      // ReadXmlElement. Settings not present in the XML keep their field initializers.
      return XmlReaderExtensions.FromXml<CIMChartTemporalProfileLandTrendRArguments>(xml);
    }

    /// <summary>
    /// Serializes the CIMChartTemporalProfileLandTrendRArguments object to xml string.
    /// </summary>
    /// <returns>XML string representing the CIMChartTemporalProfileLandTrendRArguments object.</returns>
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml<CIMChartTemporalProfileLandTrendRArguments>(this);
    }
    #endregion

    #region JSON
    /// <summary>
    ///See CIMObject.Serialize.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // base type (explicit, even though technically unnecessary)
      base.Serialize(jObject, settings);

      // properties
      jObject.AddCIMObjectProperty(_json_property_band, _band, settings);
      // For the string, the third argument is a flag rather than a default value, unlike the other
      // calls that pass a typed default.
      jObject.AddValueProperty(_json_property_snappingDate, _snappingDate, true);
      // Zero is the default for the integer settings. An explicit MaximumSegments,
      // VertexCountOvershoot or MinimumObservations of 0 is therefore left out of the JSON, and
      // after a round trip it cannot be told apart from one that was never set.
      jObject.AddValueProperty(_json_property_maximumSegments, _maximumSegments, 0);
      jObject.AddValueProperty(_json_property_vertexCountOvershoot, _vertexCountOvershoot, 0);
      // The third argument is the value treated as the default. Passing NaN here means a threshold
      // that was never assigned is left out, and Deserialize keeps the NaN field initializer when
      // the property is missing. Changing the initializer without changing this argument would
      // make unset values start appearing in the JSON.
      jObject.AddValueProperty(_json_property_spikeThreshold, _spikeThreshold, double.NaN);
      jObject.AddValueProperty(_json_property_recoveryThreshold, _recoveryThreshold, double.NaN);
      // False is the default for the flags, so only true values are written. A reader that finds
      // no property keeps the false field value.
      jObject.AddValueProperty(_json_property_preventOneYearRecovery, _preventOneYearRecovery, false);
      jObject.AddValueProperty(_json_property_recoveryIncreasingTrend, _recoveryIncreasingTrend, false);
      jObject.AddValueProperty(_json_property_outputOtherBands, _outputOtherBands, false);
      jObject.AddValueProperty(_json_property_minimumObservations, _minimumObservations, 0);
      jObject.AddValueProperty(_json_property_bestModelProportion, _bestModelProportion, double.NaN);
      jObject.AddValueProperty(_json_property_pValueThreshold, _pValueThreshold, double.NaN);
    }

    /// <summary>
    ///See CIMObject.Deserialize.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // base type (explicit, even though technically unnecessary)
      base.Deserialize(jObject, settings);

      // properties
      jObject.TrySetCIMObjectMember(_json_property_band, ref _band, settings);
      // Each TrySet call only assigns when the property can be read. A missing property leaves the
      // current field value as it is, which is the initializer after construction.
      jObject.TrySetSimpleMember(_json_property_snappingDate, ref _snappingDate);
      jObject.TrySetSimpleMember(_json_property_maximumSegments, ref _maximumSegments);
      jObject.TrySetSimpleMember(_json_property_vertexCountOvershoot, ref _vertexCountOvershoot);
      jObject.TrySetSimpleMember(_json_property_spikeThreshold, ref _spikeThreshold);
      jObject.TrySetSimpleMember(_json_property_recoveryThreshold, ref _recoveryThreshold);
      jObject.TrySetSimpleMember(_json_property_preventOneYearRecovery, ref _preventOneYearRecovery);
      jObject.TrySetSimpleMember(_json_property_recoveryIncreasingTrend, ref _recoveryIncreasingTrend);
      jObject.TrySetSimpleMember(_json_property_outputOtherBands, ref _outputOtherBands);
      jObject.TrySetSimpleMember(_json_property_minimumObservations, ref _minimumObservations);
      jObject.TrySetSimpleMember(_json_property_bestModelProportion, ref _bestModelProportion);
      jObject.TrySetSimpleMember(_json_property_pValueThreshold, ref _pValueThreshold);
    }

    /// <summary>
    /// Deserializes the CIMChartTemporalProfileLandTrendRArguments from a supplied JSON string.
    /// </summary>
    /// <param name="json">The JSON representing the CIMChartTemporalProfileLandTrendRArguments.</param>
    /// <param name="settings">The settings to control JSON deserialization.</param>
    /// <returns>CIMChartTemporalProfileLandTrendRArguments object.</returns>
    public static CIMChartTemporalProfileLandTrendRArguments FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // When settings is null, it is passed through to the helper unchanged.
      return JsonUtils.FromJson<CIMChartTemporalProfileLandTrendRArguments>(json, settings);
    }

    /// <summary>
    /// Serializes the CIMChartTemporalProfileLandTrendRArguments object to JSON string.
    /// </summary>
    /// <param name="settings">The settings to control JSON serialization.</param>
    /// <returns>JSON string representing the CIMChartTemporalProfileLandTrendRArguments object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #endregion Serialization
  }
}
