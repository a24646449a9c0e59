/*
 * A concrete point-cloud renderer that holds a Classes array of CIMColorUniqueValue entries, each
 * with a value, label, description and colour. The array is written after the shared renderer
 * elements and read back with the CIM array reader.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMPointCloudUniqueValueRenderer : CIMPointCloudRenderer
  {
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Classes)
      {
        _classes = reader.ReadCIMArrayElement<CIMColorUniqueValue>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteArrayElement(_xml_element_Classes, _classes);
    }

    #region Private

    private const string _xml_element_Classes = "Classes";

    private CIMColorUniqueValue[] _classes;

    #endregion

    #region CIMPointCloudUniqueValueRenderer
    /// <summary>
    /// The array is stored by reference, not copied, so changing an entry in place raises no
    /// notification; only assigning an array through the setter does.
    /// </summary>
    public CIMColorUniqueValue[] Classes
    {
      get { return _classes; }
      set
      {
        _classes = value;
        RaisePropertyChanged(_xml_element_Classes);
      }
    }

    #endregion

    #region Static Methods

    public static CIMPointCloudUniqueValueRenderer FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMPointCloudUniqueValueRenderer>(xml);
    }

	  public override string ToXml()
	  {
		  return XmlWriterExtensions.ToXml(this);
	  }


	  #endregion
  }
}
