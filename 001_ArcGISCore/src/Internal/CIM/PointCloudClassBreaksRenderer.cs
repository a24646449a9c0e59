/*
 * A concrete point-cloud renderer whose only addition is a Breaks array of CIMColorClassBreak
 * entries. The array is written after the shared renderer elements and read back with the CIM
 * array reader.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMPointCloudClassBreaksRenderer : CIMPointCloudRenderer
  {
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Breaks)
      {
        _breaks = reader.ReadCIMArrayElement<CIMColorClassBreak>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteArrayElement(_xml_element_Breaks, _breaks);
    }

    #region Private

    private const string _xml_element_Breaks = "Breaks";

    private CIMColorClassBreak[] _breaks;

    #endregion

    #region CIMPointCloudClassBreaksRenderer
    /// <summary>
    /// The array is held by reference, so editing an entry in place raises no notification, while
    /// assigning through the setter always does, even if the same array is assigned again.
    /// </summary>
    public CIMColorClassBreak[] Breaks
    {
      get { return _breaks; }
      set
      {
        _breaks = value;
        RaisePropertyChanged(_xml_element_Breaks);
      }
    }

    #endregion

    #region Static Methods

    public static CIMPointCloudClassBreaksRenderer FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMPointCloudClassBreaksRenderer>(xml);
    }

	  public override string ToXml()
	  {
		  return XmlWriterExtensions.ToXml(this);
	  }


	  #endregion
  }
}
