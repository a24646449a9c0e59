/*
 * Abstract base for visual variables that carry an array of levels. It adds only the Levels
 * element to the XML read and write chain and leaves FromXml and ToXml to concrete subclasses.
 */
namespace ArcGIS.Core.Internal.CIM
{
  public abstract class CIMMultilevelVisualVariable : ArcGIS.Core.CIM.CIMVisualVariable
  {
    #region Protected Members

    const string  _xml_element_Levels = "Levels";

    /// <summary>
    /// The getter returns this same array, so changing its items in place raises no notification.
    /// Only assigning a new array through the setter does.
    /// </summary>
    private ArcGIS.Core.CIM.CIMVisualVariableLevel[]  _levels;

    #endregion

    #region Public Properties
    public ArcGIS.Core.CIM.CIMVisualVariableLevel[] Levels
    {
      get
      {
        return _levels;
      }
      set
      {
        _levels = value;
        RaisePropertyChanged(_xml_element_Levels);
      }
    }
    #endregion

    protected override bool ReadXmlElement(
        System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) {
        return true;
      }

      if (reader.Name == _xml_element_Levels) {
        _levels = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMArrayElement<ArcGIS.Core.CIM.CIMVisualVariableLevel>(reader);
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(
        System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<ArcGIS.Core.CIM.CIMVisualVariableLevel>(writer, _xml_element_Levels, _levels, false);
    }


  }
}
