/*
 * Holds one class break of a color classification: an upper bound, a label, a description and a
 * color. Each property setter stores its value and raises a change notification. ReadXmlElement
 * and WriteXmlElements extend the CIMObject XML handling. Each lets the base class act first and
 * then handles the four elements of this class. FromXml and ToXml pass the work to the generic XML
 * helpers.
 */
namespace ArcGIS.Core.Internal.CIM
{
  public class CIMColorClassBreak : ArcGIS.Core.CIM.CIMObject
  {
    #region Protected Members

    /// <summary>
    /// These constants are used twice: as the XML tag names and as the names passed to
    /// RaisePropertyChanged. Each one equals its property name, so renaming one changes both the
    /// XML form and the notification.
    /// </summary>
    const string  _xml_element_UpperBound = "UpperBound";
    const string  _xml_element_Label = "Label";
    const string  _xml_element_Description = "Description";
    const string  _xml_element_Color = "Color";

    /// <summary>
    /// An unset bound stays 0.0 and is still written out.
    /// </summary>
    private double  _upperBound;
    private string  _label;
    private string  _description;
    private ArcGIS.Core.CIM.CIMColor  _color;

    #endregion

    #region Public Properties
    public double UpperBound
    {
      get
      {
        return _upperBound;
      }
      set
      {
        _upperBound = value;
        RaisePropertyChanged(_xml_element_UpperBound);
      }
    }
    public string Label
    {
      get
      {
        return _label;
      }
      set
      {
        _label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }
    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        _description = value;
        RaisePropertyChanged(_xml_element_Description);
      }
    }
    public ArcGIS.Core.CIM.CIMColor Color
    {
      get
      {
        return _color;
      }
      set
      {
        _color = value;
        RaisePropertyChanged(_xml_element_Color);
      }
    }
    #endregion

    /// <summary>
    /// Returns true when the current element was consumed. The base class checks first, so a tag it
    /// knows never reaches the checks below. Fields are assigned directly instead of through the
    /// properties, so reading XML raises no notifications. A repeated element overwrites the
    /// earlier value.
    /// </summary>
    protected override bool ReadXmlElement(
        System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) {
        return true;
      }

      if (reader.Name == _xml_element_UpperBound) {
        _upperBound = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<double>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Label) {
        _label = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Description) {
        _description = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Color) {
        _color = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<ArcGIS.Core.CIM.CIMColor>(reader);
        return true;
      }

      // None of this class's names matched, so false reports the element as unhandled here.
      return false;
    }

    protected override void WriteXmlElements(
        System.Xml.XmlWriter writer)
    {
      // Base elements are written first, then this class's four elements in declaration order, the
      // same order the fields are declared.
      base.WriteXmlElements(writer);
      
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<double>(writer, _xml_element_UpperBound, _upperBound, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Label, _label, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Description, _description, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.CIMColor>(writer, _xml_element_Color, _color, false);
    }

    public static CIMColorClassBreak FromXml(
        string xml)
    {
      return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMColorClassBreak>(xml);
    }

    public override string ToXml()
    {
      return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml<CIMColorClassBreak>(this);
    }
  }
}
