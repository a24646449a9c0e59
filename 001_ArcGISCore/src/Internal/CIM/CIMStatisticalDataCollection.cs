/*
 * Models a statistical data collection. It holds descriptive text (name, short and long
 * descriptions, author, data vintage and its description), string lists of keywords, countries and
 * categories, creation and revision times, and an array of calculators. Each property setter
 * stores the value and raises a change notification keyed by the matching XML element name.
 * ReadXmlElement fills the twelve fields from child elements after CIMObject has checked first.
 * WriteXmlElements writes them in a fixed order after the base elements.
 * CIMStatisticalDataCollectionDocument reads an instance of this class as a nested CIM element.
 */
namespace ArcGIS.Core.Internal.CIM
{
  public class CIMStatisticalDataCollection : ArcGIS.Core.CIM.CIMObject
  {
    #region Protected Members

    /// <summary>
    /// Each constant is both a tag name and the property name passed to RaisePropertyChanged, and
    /// each equals its property name, so a rename must keep the two in step.
    /// </summary>
    const string  _xml_element_Name = "Name";
    const string  _xml_element_ShortDescription = "ShortDescription";
    const string  _xml_element_LongDescription = "LongDescription";
    const string  _xml_element_Keywords = "Keywords";
    const string  _xml_element_Countries = "Countries";
    const string  _xml_element_Categories = "Categories";
    const string  _xml_element_Author = "Author";
    const string  _xml_element_CreationDate = "CreationDate";
    const string  _xml_element_LastRevisionDate = "LastRevisionDate";
    const string  _xml_element_Calculators = "Calculators";
    const string  _xml_element_DataVintage = "DataVintage";
    const string  _xml_element_DataVintageDescription = "DataVintageDescription";

    private string  _name;
    private string  _shortDescription;
    private string  _longDescription;
    /// <summary>
    /// Keywords, countries and categories are plain string arrays that stay null until set or read.
    /// </summary>
    private string[]  _keywords;
    private string[]  _countries;
    private string[]  _categories;
    private string  _author;
    /// <summary>
    /// The creation and revision times are TimeInstant values. They are read with
    /// ReadExternalElement rather than as basic or CIM elements, but written with the ordinary
    /// WriteElement.
    /// </summary>
    private ArcGIS.Core.CIM.TimeInstant  _creationDate;
    private ArcGIS.Core.CIM.TimeInstant  _lastRevisionDate;
    /// <summary>
    /// The array is typed to the abstract calculator class, so each entry must be an instance of a
    /// concrete subclass such as CIMStatisticalDataCollectionFeatureLayerCalculator.
    /// </summary>
    private CIMStatisticalDataCollectionCalculator[]  _calculators;
    private string  _dataVintage;
    private string  _dataVintageDescription;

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
    public string ShortDescription
    {
      get
      {
        return _shortDescription;
      }
      set
      {
        _shortDescription = value;
        RaisePropertyChanged(_xml_element_ShortDescription);
      }
    }
    public string LongDescription
    {
      get
      {
        return _longDescription;
      }
      set
      {
        _longDescription = value;
        RaisePropertyChanged(_xml_element_LongDescription);
      }
    }
    /// <summary>
    /// Returns the stored array itself, so editing its items raises no notification and only
    /// replacing the array does. Countries, Categories and Calculators behave the same way.
    /// </summary>
    public string[] Keywords
    {
      get
      {
        return _keywords;
      }
      set
      {
        _keywords = value;
        RaisePropertyChanged(_xml_element_Keywords);
      }
    }
    public string[] Countries
    {
      get
      {
        return _countries;
      }
      set
      {
        _countries = value;
        RaisePropertyChanged(_xml_element_Countries);
      }
    }
    public string[] Categories
    {
      get
      {
        return _categories;
      }
      set
      {
        _categories = value;
        RaisePropertyChanged(_xml_element_Categories);
      }
    }
    public string Author
    {
      get
      {
        return _author;
      }
      set
      {
        _author = value;
        RaisePropertyChanged(_xml_element_Author);
      }
    }
    public ArcGIS.Core.CIM.TimeInstant CreationDate
    {
      get
      {
        return _creationDate;
      }
      set
      {
        _creationDate = value;
        RaisePropertyChanged(_xml_element_CreationDate);
      }
    }
    public ArcGIS.Core.CIM.TimeInstant LastRevisionDate
    {
      get
      {
        return _lastRevisionDate;
      }
      set
      {
        _lastRevisionDate = value;
        RaisePropertyChanged(_xml_element_LastRevisionDate);
      }
    }
    public CIMStatisticalDataCollectionCalculator[] Calculators
    {
      get
      {
        return _calculators;
      }
      set
      {
        _calculators = value;
        RaisePropertyChanged(_xml_element_Calculators);
      }
    }
    public string DataVintage
    {
      get
      {
        return _dataVintage;
      }
      set
      {
        _dataVintage = value;
        RaisePropertyChanged(_xml_element_DataVintage);
      }
    }
    public string DataVintageDescription
    {
      get
      {
        return _dataVintageDescription;
      }
      set
      {
        _dataVintageDescription = value;
        RaisePropertyChanged(_xml_element_DataVintageDescription);
      }
    }
    #endregion

    /// <summary>
    /// Tests this class's twelve names in turn after the base override. Each match reads the
    /// element into its field and returns true. The assignments skip the setters, so loading XML
    /// raises no notifications. The string lists use ReadCIMSimpleArrayElement, while the
    /// calculator array uses ReadCIMArrayElement, the same helper used for the other CIM object
    /// arrays in these files.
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

      if (reader.Name == _xml_element_ShortDescription) {
        _shortDescription = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_LongDescription) {
        _longDescription = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      // The whole array is replaced in one read, so a later Keywords element overwrites the
      // earlier one rather than adding to it. Countries and Categories work the same way.
      if (reader.Name == _xml_element_Keywords) {
        _keywords = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Countries) {
        _countries = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Categories) {
        _categories = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Author) {
        _author = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_CreationDate) {
        // Both time elements go through the same external-element reader and are stored
        // separately, so one can be present without the other.
        _creationDate = ArcGIS.Core.CIM.XmlReaderExtensions.ReadExternalElement<ArcGIS.Core.CIM.TimeInstant>(reader);
        return true;
      }

      if (reader.Name == _xml_element_LastRevisionDate) {
        _lastRevisionDate = ArcGIS.Core.CIM.XmlReaderExtensions.ReadExternalElement<ArcGIS.Core.CIM.TimeInstant>(reader);
        return true;
      }

      if (reader.Name == _xml_element_Calculators) {
        // Each calculator entry is read as a CIM object, so its own ReadXmlElement chain handles
        // Name and any subclass elements.
        _calculators = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMArrayElement<CIMStatisticalDataCollectionCalculator>(reader);
        return true;
      }

      if (reader.Name == _xml_element_DataVintage) {
        _dataVintage = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      if (reader.Name == _xml_element_DataVintageDescription) {
        _dataVintageDescription = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      // false marks an element unknown to this class and its bases.
      return false;
    }

    protected override void WriteXmlElements(
        System.Xml.XmlWriter writer)
    {
      // Base elements are written first. The twelve fields then follow in declaration order: the
      // string lists and the calculator array through WriteArrayElement, everything else through
      // WriteElement.
      base.WriteXmlElements(writer);
      
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_ShortDescription, _shortDescription, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_LongDescription, _longDescription, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<string>(writer, _xml_element_Keywords, _keywords, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<string>(writer, _xml_element_Countries, _countries, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<string>(writer, _xml_element_Categories, _categories, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Author, _author, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.TimeInstant>(writer, _xml_element_CreationDate, _creationDate, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.TimeInstant>(writer, _xml_element_LastRevisionDate, _lastRevisionDate, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<CIMStatisticalDataCollectionCalculator>(writer, _xml_element_Calculators, _calculators, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_DataVintage, _dataVintage, false);
      ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_DataVintageDescription, _dataVintageDescription, false);
    }

    /// <summary>
    /// Passes the work to the generic helper typed to this class, so the result needs no cast.
    /// </summary>
    public static CIMStatisticalDataCollection FromXml(
        string xml)
    {
      return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMStatisticalDataCollection>(xml);
    }

    public override string ToXml()
    {
      return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml<CIMStatisticalDataCollection>(this);
    }
  }
}
