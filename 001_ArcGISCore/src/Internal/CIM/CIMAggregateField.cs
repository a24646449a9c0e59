/*
 * Adds two settings to a field description, the name of the field being aggregated and a statistic
 * type, and maps them to and from XML elements of the same names. Reading and writing both call
 * the base class first, so inherited elements are written before these two and get first claim on
 * each element name when reading.
 */
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMAggregateField : CIMFieldDescription
  {
    /// <summary>
    /// Returns true once an element is consumed; a name that neither the base nor these two
    /// branches match yields false. Fields are assigned directly here, so no change notification is
    /// raised while loading.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_AggregatedFieldName)
      {
        _aggregatedFieldName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_StatisticType)
      {
        _statisticType = reader.ReadBasicElement<esriDataStatType>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_AggregatedFieldName, _aggregatedFieldName);
      writer.WriteElement(_xml_element_StatisticType, _statisticType);
    }

    #region Private

    private const string _xml_element_AggregatedFieldName = "AggregatedFieldName";
    private const string _xml_element_StatisticType = "StatisticType";

    private string _aggregatedFieldName;
    private esriDataStatType _statisticType;

    #endregion

    #region CIMAggregateField
    public string AggregatedFieldName
    {
      get { return _aggregatedFieldName; }
      set
      {
        _aggregatedFieldName = value;
        RaisePropertyChanged(_xml_element_AggregatedFieldName);
      }
    }
    public esriDataStatType StatisticType
    {
      get { return _statisticType; }
      set
      {
        _statisticType = value;
        RaisePropertyChanged(_xml_element_StatisticType);
      }
    }
    #endregion

    #region Static Methods

    public static CIMAggregateField FromXml(string xml)
    {
      return XmlReaderExtensions.FromXml<CIMAggregateField>(xml);
    }

	  public override string ToXml()
	  {
		  return XmlWriterExtensions.ToXml(this);
	  }


	  #endregion
  }
}
