/*
 * Describes one field in a statistical data collection. It holds a name and alias, a category, an
 * apportionment method, a summary type, a weight field name, a precision, a field format and a
 * vintage. Properties store into private fields and raise a change notification named after the
 * element. The XML overrides fill and write the nine fields after CIMObject's own elements.
 * Instances are held in the Fields array of CIMStatisticalDataCollectionFeatureLayerCalculator.
 */
namespace ArcGIS.Core.Internal.CIM
{
  public class CIMStatisticalDataCollectionField : ArcGIS.Core.CIM.CIMObject
  {
    #region Protected Members

    const string  _xml_element_Name = "Name";
    const string  _xml_element_Alias = "Alias";
    const string  _xml_element_Category = "Category";
    const string  _xml_element_ApportionmentMethod = "ApportionmentMethod";
    const string  _xml_element_SummaryType = "SummaryType";
    const string  _xml_element_WeightFieldName = "WeightFieldName";
    const string  _xml_element_Precision = "Precision";
    const string  _xml_element_FieldFormat = "FieldFormat";
    const string  _xml_element_Vintage = "Vintage";

    private string  _name;
    private string  _alias;
    private string  _category;
    /// <summary>
    /// Stored as free text rather than an enum, so any string read from XML is kept unchanged.
    /// </summary>
    private string  _apportionmentMethod;
    /// <summary>
    /// Starts as Avg. A field created in code, or read from XML with no SummaryType element,
    /// reports Avg until set.
    /// </summary>
    private StatisticalDataCollectionSummaryType  _summaryType = StatisticalDataCollectionSummaryType.Avg;
    private string  _weightFieldName;
    /// <summary>
    /// Starts at 0 and is written even if never set, so an unset precision round-trips as 0.
    /// </summary>
    private int  _precision;
    /// <summary>
    /// Has no initializer, so it holds the enum's zero value until it is set or read.
    /// </summary>
    private StatisticalReportFieldFormat  _fieldFormat;
    private string  _vintage;

    #endregion

    #region Public Properties
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }
    public string Alias
    {
      get
      {
        return _alias;
      }
      set
      {
        _alias = value;
        RaisePropertyChanged(_xml_element_Alias);
      }
    }
    public string Category
    {
      get
      {
        return _category;
      }
      set
      {
        _category = value;
        RaisePropertyChanged(_xml_element_Category);
      }
    }
    public string ApportionmentMethod
    {
      get
      {
        return _apportionmentMethod;
      }
      set
      {
        _apportionmentMethod = value;
        RaisePropertyChanged(_xml_element_ApportionmentMethod);
      }
    }
    public StatisticalDataCollectionSummaryType SummaryType
    {
      get
      {
        return _summaryType;
      }
      set
      {
        _summaryType = value;
        RaisePropertyChanged(_xml_element_SummaryType);
      }
    }
    public string WeightFieldName
    {
      get
      {
        return _weightFieldName;
      }
      set
      {
        _weightFieldName = value;
        RaisePropertyChanged(_xml_element_WeightFieldName);
      }
    }
    public int Precision
    {
      get
      {
        return _precision;
      }
      set
      {
        _precision = value;
        RaisePropertyChanged(_xml_element_Precision);
      }
    }
    public StatisticalReportFieldFormat FieldFormat
    {
      get
      {
        return _fieldFormat;
      }
      set
      {
        _fieldFormat = value;
        RaisePropertyChanged(_xml_element_FieldFormat);
      }
    }
    public string Vintage
    {
      get
      {
        return _vintage;
      }
      set
      {
        _vintage = value;
        RaisePropertyChanged(_xml_element_Vintage);
      }
    }
    #endregion

    /// <summary>
    /// Tests each of the nine names after the base override, and the first match reads the element
    /// and returns true. Six values are read as strings, Precision as an int, and SummaryType and
    /// FieldFormat through ReadBasicElement typed to their enum. Fields are assigned directly, so
    /// loading raises no notifications. A repeated element overwrites the earlier value.
    /// </summary>
    protected override bool ReadXmlElement(
        System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) {
        return true;
      }

      if (reader.Name == _xml_element_Name) {
        _name = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Alias) {
        _alias = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Category) {
        _category = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_ApportionmentMethod) {
        _apportionmentMethod = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_SummaryType) {
        _summaryType = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<StatisticalDataCollectionSummaryType>(reader);
        return true;
      }

      if (reader.Name == _xml_element_WeightFieldName) {
        _weightFieldName = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Precision) {
        _precision = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<int>(reader);
        return true;
      }

      if (reader.Name == _xml_element_FieldFormat) {
        _fieldFormat = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<StatisticalReportFieldFormat>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Vintage) {
        _vintage = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      // false marks an element that neither this class nor its bases know.
      return false;
    }

    protected override void WriteXmlElements(
        System.Xml.XmlWriter writer)
    {
      // Base elements are written first, then the nine fields in declaration order. Value-type
      // fields such as Precision, SummaryType and FieldFormat are always passed to the writer,
      // even at their defaults.
      base.WriteXmlElements(writer);
      
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Alias, _alias, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Category, _category, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_ApportionmentMethod, _apportionmentMethod, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<StatisticalDataCollectionSummaryType>(writer, _xml_element_SummaryType, _summaryType, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_WeightFieldName, _weightFieldName, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<int>(writer, _xml_element_Precision, _precision, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<StatisticalReportFieldFormat>(writer, _xml_element_FieldFormat, _fieldFormat, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Vintage, _vintage, false);
    }

    /// <summary>
    /// Passes the work to the generic helper typed to this class, so the result needs no cast.
    /// </summary>
    public static CIMStatisticalDataCollectionField FromXml(
        string xml)
    {
      return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMStatisticalDataCollectionField>(xml);
    }

    public override string ToXml()
    {
      return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml<CIMStatisticalDataCollectionField>(this);
    }
  }
}
