/*
 * Abstract base for point-cloud filters that contributes one string element, Field, shared by
 * every concrete filter shown here; subclasses read and write their own elements after it.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// There is no FromXml here because the class is abstract, so loading always goes through a
  /// concrete subclass.
  /// </summary>
  public abstract class CIMPointCloudFilter : CIMObject
  {
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Field)
      {
        _field = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Field, _field);
    }

    #region Private

    private const string _xml_element_Field = "Field";

    private string _field;

    #endregion

    #region CIMPointCloudFilter
    public string Field
    {
      get { return _field; }
      set
      {
        _field = value;
        RaisePropertyChanged(_xml_element_Field);
      }
    }

    #endregion
  }
}
