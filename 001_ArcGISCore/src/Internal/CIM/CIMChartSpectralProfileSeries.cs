/*
 * Holds the display mode and the outlier and standardization switches of a spectral profile
 * series, on top of the shared series fields, and round-trips them through CIM XML. Setters store
 * the value and raise a notification named by the element constant, while ReadXmlElement sets the
 * fields without notifying. Reading tries the base elements first; writing emits them first and
 * then these three.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMChartSpectralProfileSeries : CIMChartSeries
  {
    private const string _xml_element_DisplayMode = "DisplayMode";
    private const string _xml_element_ShowOutliers = "ShowOutliers";
    private const string _xml_element_StandardizeValues = "StandardizeValues";

    #region Private Members
    
    /// <summary>
    /// With no initializer, the mode starts at the enum's zero value and both flags start false.
    /// </summary>
    private SpectralProfileDisplayMode _displayMode;
    private bool _showOutliers;
    private bool _standardizeValues;

    #endregion
    #region Public Properties

    public SpectralProfileDisplayMode DisplayMode
    {
      get => _displayMode;
      set
      {
        _displayMode = value;
        RaisePropertyChanged(_xml_element_DisplayMode);
      }
    }
    public bool ShowOutliers
    {
      get => _showOutliers;
      set
      {
        _showOutliers = value;
        RaisePropertyChanged(_xml_element_ShowOutliers);
      }
    }
    public bool StandardizeValues
    {
      get => _standardizeValues;
      set
      {
        _standardizeValues = value;
        RaisePropertyChanged(_xml_element_StandardizeValues);
      }
    }

    #endregion

    #region XML Serialization / Deserialization
    /// <summary>
    /// Base elements are tested first; then one of three names is matched and read, returning true,
    /// or the method returns false and leaves the element for the caller.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      if (reader.Name == _xml_element_DisplayMode)
      {
        _displayMode = reader.ReadBasicElement<SpectralProfileDisplayMode>();
        return true;
      }
      else if (reader.Name == _xml_element_ShowOutliers)
      {
        _showOutliers = reader.ReadBasicElement<bool>();
        return true;
      }
      else if (reader.Name == _xml_element_StandardizeValues)
      {
        _standardizeValues = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base fields are written before DisplayMode, ShowOutliers and StandardizeValues, in that
      // order.
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_DisplayMode, _displayMode, false);
      writer.WriteElement(_xml_element_ShowOutliers, _showOutliers, false);
      writer.WriteElement(_xml_element_StandardizeValues, _standardizeValues, false);
    }
    /// <summary>
    /// Declared new so the parse returns a CIMChartSpectralProfileSeries rather than the base type.
    /// </summary>
    public static new CIMChartSpectralProfileSeries FromXml(string xml)
    {
      return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMChartSpectralProfileSeries>(xml);
    }
    /// <summary>
    /// Serializes this instance through the shared writer extension.
    /// </summary>
    public override string ToXml()
    {
      return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml(this);
    }

    #endregion
  }
}
