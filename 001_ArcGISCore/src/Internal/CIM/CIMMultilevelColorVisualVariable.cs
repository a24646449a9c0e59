/*
 * Describes a multilevel visual variable that takes color from data. It holds a color ramp, a
 * normalization field and method, a value expression, and a polygon symbol color target. It
 * extends CIMMultilevelVisualVariable, so the base overrides read and write Levels, and whatever
 * CIMVisualVariable defines, before the five elements here. Property setters store the value and
 * raise a notification named after the XML element, while the XML overrides assign fields
 * directly. FromXml and ToXml supply the concrete entry points that the abstract base does not
 * have.
 */
namespace ArcGIS.Core.Internal.CIM
{
  public class CIMMultilevelColorVisualVariable : CIMMultilevelVisualVariable
  {
    #region Protected Members

    const string  _xml_element_ColorRamp = "ColorRamp";
    const string  _xml_element_NormalizationField = "NormalizationField";
    const string  _xml_element_NormalizationType = "NormalizationType";
    const string  _xml_element_ValueExpressionInfo = "ValueExpressionInfo";
    const string  _xml_element_PolygonSymbolColorTarget = "PolygonSymbolColorTarget";

    private ArcGIS.Core.CIM.CIMColorRamp  _colorRamp;
    private string  _normalizationField;
    /// <summary>
    /// Defaults to DataNormalizationMethod.Nothing. An instance created in code, or read from XML
    /// with no NormalizationType element, reports Nothing.
    /// </summary>
    private ArcGIS.Core.CIM.DataNormalizationMethod  _normalizationType = ArcGIS.Core.CIM.DataNormalizationMethod.Nothing;
    private ArcGIS.Core.CIM.CIMExpressionInfo  _valueExpressionInfo;
    /// <summary>
    /// Has no initializer, so it holds the enum's zero value until it is set or read.
    /// </summary>
    private ArcGIS.Core.CIM.PolygonSymbolColorTarget  _polygonSymbolColorTarget;

    #endregion

    #region Public Properties
    public ArcGIS.Core.CIM.CIMColorRamp ColorRamp
    {
      get
      {
        return _colorRamp;
      }
      set
      {
        _colorRamp = value;
        RaisePropertyChanged(_xml_element_ColorRamp);
      }
    }
    public string NormalizationField
    {
      get
      {
        return _normalizationField;
      }
      set
      {
        _normalizationField = value;
        RaisePropertyChanged(_xml_element_NormalizationField);
      }
    }
    public ArcGIS.Core.CIM.DataNormalizationMethod NormalizationType
    {
      get
      {
        return _normalizationType;
      }
      set
      {
        _normalizationType = value;
        RaisePropertyChanged(_xml_element_NormalizationType);
      }
    }
    public ArcGIS.Core.CIM.CIMExpressionInfo ValueExpressionInfo
    {
      get
      {
        return _valueExpressionInfo;
      }
      set
      {
        _valueExpressionInfo = value;
        RaisePropertyChanged(_xml_element_ValueExpressionInfo);
      }
    }
    public ArcGIS.Core.CIM.PolygonSymbolColorTarget PolygonSymbolColorTarget
    {
      get
      {
        return _polygonSymbolColorTarget;
      }
      set
      {
        _polygonSymbolColorTarget = value;
        RaisePropertyChanged(_xml_element_PolygonSymbolColorTarget);
      }
    }
    #endregion

    /// <summary>
    /// Goes through the base overrides first: CIMMultilevelVisualVariable handles Levels and in
    /// turn defers to its own base. Only when no base consumed the element are the five names below
    /// tested. The first match reads the element, stores it and returns true. ColorRamp and
    /// ValueExpressionInfo are read as nested CIM elements. The other three are read as basic
    /// values, and the two enums are parsed by ReadBasicElement typed to their enum.
    /// </summary>
    protected override bool ReadXmlElement(
        System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) {
        return true;
      }

      if (reader.Name == _xml_element_ColorRamp) {
        _colorRamp = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<ArcGIS.Core.CIM.CIMColorRamp>(reader);
        return true;
      }

      if (reader.Name == _xml_element_NormalizationField) {
        _normalizationField = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_NormalizationType) {
        _normalizationType = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<ArcGIS.Core.CIM.DataNormalizationMethod>(reader);
        return true;
      }

      if (reader.Name == _xml_element_ValueExpressionInfo) {
        _valueExpressionInfo = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<ArcGIS.Core.CIM.CIMExpressionInfo>(reader);
        return true;
      }

      if (reader.Name == _xml_element_PolygonSymbolColorTarget) {
        _polygonSymbolColorTarget = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<ArcGIS.Core.CIM.PolygonSymbolColorTarget>(reader);
        return true;
      }

      // The element belongs neither to this class nor to any base.
      return false;
    }

    protected override void WriteXmlElements(
        System.Xml.XmlWriter writer)
    {
      // Base elements, including Levels, are written first. The five elements of this class follow
      // in declaration order, and each field is passed to the writer every time.
      base.WriteXmlElements(writer);
      
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.CIMColorRamp>(writer, _xml_element_ColorRamp, _colorRamp, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_NormalizationField, _normalizationField, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.DataNormalizationMethod>(writer, _xml_element_NormalizationType, _normalizationType, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.CIMExpressionInfo>(writer, _xml_element_ValueExpressionInfo, _valueExpressionInfo, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.PolygonSymbolColorTarget>(writer, _xml_element_PolygonSymbolColorTarget, _polygonSymbolColorTarget, false);
    }

    /// <summary>
    /// Passes the work to the generic XmlReaderExtensions.FromXml, typed to this class, so the
    /// result needs no cast.
    /// </summary>
    public static CIMMultilevelColorVisualVariable FromXml(
        string xml)
    {
      return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMMultilevelColorVisualVariable>(xml);
    }

    public override string ToXml()
    {
      return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml<CIMMultilevelColorVisualVariable>(this);
    }
  }
}
