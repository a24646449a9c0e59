/*
 * Holds one unique-value class with a string value, a label, a description and a colour, and
 * round-trips it to XML through the shared CIM reader and writer extensions. Each setter raises a
 * change notification using the XML element name constant, whose text equals the property name, so
 * renaming a constant changes both the serialized element and the notified name.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMColorUniqueValue : CIMObject
  {
    /// <summary>
    /// Tries the base class before the four local names; if the same element appears twice, the
    /// later value overwrites the earlier one.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Value)
      {
        _value = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Label)
      {
        _label = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Description)
      {
        _description = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Color)
      {
        // Color is read as a nested CIM object rather than a basic value, unlike the three string
        // members.
        _color = reader.ReadCIMElement<CIMColor>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Writes the four elements in a fixed order after the inherited ones: Value, Label,
    /// Description, Color.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Value, _value);
      writer.WriteElement(_xml_element_Label, _label);
      writer.WriteElement(_xml_element_Description, _description);
      writer.WriteElement(_xml_element_Color, _color);
    }

    #region Private

    private const string _xml_element_Value = "Value";
    private const string _xml_element_Label  = "Label";
    private const string _xml_element_Description  = "Description";
    private const string _xml_element_Color  = "Color";

    private string _value;
    private string _label;
    private string _description;
    private CIMColor _color;
    
    #endregion

    #region CIMColorUniqueValue
    public string Value
    {
      get { return _value; }
      set
      {
        _value = value;
        RaisePropertyChanged(_xml_element_Value);
      }
    }
    public string Label
    {
      get { return _label; }
      set
      {
        _label = value;
        RaisePropertyChanged(_xml_element_Label);
      }
    }
    public string Description
    {
      get { return _description; }
      set
      {
        _description = value;
        RaisePropertyChanged(_xml_element_Description);
      }
    }
    public CIMColor Color
    {
      get { return _color; }
      set
      {
        _color = value;
        RaisePropertyChanged(_xml_element_Color);
      }
    }
    #endregion

    #region Static Methods

    public static CIMColorUniqueValue FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMColorUniqueValue>(xml);
    }

	  public override string ToXml()
	  {
		  return XmlWriterExtensions.ToXml(this);
	  }


	  #endregion
  }
}
