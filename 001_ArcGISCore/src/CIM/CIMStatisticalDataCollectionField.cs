using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Container class for describing a field in a Statistical Analysis - Data Collection project.
  /// </summary>
  /// <seealso cref="CIMStatisticalDataCollectionFieldCategory"/>
  public class CIMStatisticalDataCollectionField: CIMObject
  {
    #region XML Element Name
    /// <summary>
    /// These element names serve both as XML tags and as the property names passed to
    /// RaisePropertyChanged, so renaming one changes the persisted XML and the change notification
    /// together.
    /// </summary>
    private const string _xml_element_Name = "Name";
    private const string _xml_element_Alias = "Alias";
    private const string _xml_element_Category = "Category";
    private const string _xml_element_ApportionmentMethod = "ApportionmentMethod";
    private const string _xml_element_SummaryType = "SummaryType";
    private const string _xml_element_WeightFieldName = "WeightFieldName";
    private const string _xml_element_Precision = "Precision";
    private const string _xml_element_FieldFormat = "FieldFormat";
    private const string _xml_element_Vintage = "Vintage";
    private const string _xml_element_Script = "Script";
    private const string _xml_element_ScriptLanguage = "ScriptLanguage";
    private const string _xml_element_UsedFields = "UsedFields";
    private const string _xml_element_ShowInDataBrowser = "ShowInDataBrowser";
    private const string _xml_element_OutputFieldType = "OutputFieldType";
    #endregion
        
    #region JSON Property Name
    /// <summary>
    /// JSON keys are camel-case and kept apart from the XML names; renaming one breaks reading of
    /// JSON written before the change.
    /// </summary>
    private const string _json_property_name = "name";
    private const string _json_property_alias = "alias";
    private const string _json_property_category = "category";
    private const string _json_property_apportionmentMethod = "apportionmentMethod";
    private const string _json_property_summaryType = "summaryType";
    private const string _json_property_weightFieldName = "weightFieldName";
    private const string _json_property_precision = "precision";
    private const string _json_property_fieldFormat = "fieldFormat";
    private const string _json_property_vintage = "vintage";
    private const string _json_property_script = "script";
    private const string _json_property_scriptLanguage = "scriptLanguage";
    private const string _json_property_usedFields = "usedFields";
    private const string _json_property_showInDataBrowser = "showInDataBrowser";
    private const string _json_property_outputFieldType = "outputFieldType";
    #endregion

    #region Members

    /// <summary>
    /// Unique database name of the target field to be summarized.
    /// </summary>
    /// <value>The name.</value>
    public string Name
    {
      // Every setter stores the value and then raises a change notification named after the XML
      // element, and it does no validation, so null, empty or out-of-range values are accepted as
      // given.
      get { return _name; }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }
    private string _name;
    
    /// <summary>
    /// Optional alias name of the summarized target field.
    /// </summary>
    /// <value>The alias.</value>
    public string Alias
    {
      get { return _alias; }
      set
      {
        _alias = value;
        RaisePropertyChanged(_xml_element_Alias);
      }
    }
    private string _alias;
    
    /// <summary>
    /// Name of the category that this field belongs to. This name needs to match one of the category names in the Categories folder.
    /// </summary>
    /// <value>The category.</value>
    public string Category
    {
      get { return _category; }
      set
      {
        _category = value;
        RaisePropertyChanged(_xml_element_Category);
      }
    }
    private string _category;
    
    /// <summary>
    /// Name of the user defined apportionment method for this field.
    /// </summary>
    /// <value>The apportionment method.</value>
    public string ApportionmentMethod
    {
      get { return _apportionmentMethod; }
      set
      {
        _apportionmentMethod = value;
        RaisePropertyChanged(_xml_element_ApportionmentMethod);
      }
    }
    private string _apportionmentMethod;
    
    /// <summary>
    /// Enumeration representing methods by which the target field may be summarized.
    /// </summary>
    /// <value>The type of the summary.</value>
    public StatisticalDataCollectionSummaryType SummaryType
    {
      get { return _summaryType; }
      set
      {
        _summaryType = value;
        RaisePropertyChanged(_xml_element_SummaryType);
      }
    }
    /// <summary>
    /// Defaults to Avg; a JSON document without a summaryType key leaves this default in place
    /// because deserialization only assigns keys that are present.
    /// </summary>
    private StatisticalDataCollectionSummaryType _summaryType = StatisticalDataCollectionSummaryType.Avg;
    
    /// <summary>
    /// Optionally explicitly name the field to be used as a weighting field for summary statistics.
    /// </summary>
    /// <value>The name of the weight field.</value>
    public string WeightFieldName
    {
      get { return _weightFieldName; }
      set
      {
        _weightFieldName = value;
        RaisePropertyChanged(_xml_element_WeightFieldName);
      }
    }
    private string _weightFieldName;
    
    /// <summary>
    /// Optional decimal precision to use when presenting this numeric field in a user interface.
    /// </summary>
    /// <value>The precision.</value>
    public int Precision
    {
      get { return _precision; }
      set
      {
        _precision = value;
        RaisePropertyChanged(_xml_element_Precision);
      }
    }
    /// <summary>
    /// Zero is the default, and the JSON writer passes zero as the value to compare against, so a
    /// zero precision can be left out of the JSON.
    /// </summary>
    private int _precision;
    
    /// <summary>
    /// Enumeration representing the type of format that the target field should be represented as in a user interface element.
    /// </summary>
    /// <value>The format of the field.</value>
    public StatisticalReportFieldFormat FieldFormat
    {
      get { return _fieldFormat; }
      set
      {
        _fieldFormat = value;
        RaisePropertyChanged(_xml_element_FieldFormat);
      }
    }
    private StatisticalReportFieldFormat _fieldFormat;
    
    /// <summary>
    /// An optional vintage that describes why this field should be used in a report.
    /// </summary>
    /// <value>The vintage.</value>
    public string Vintage
    {
      get { return _vintage; }
      set
      {
        _vintage = value;
        RaisePropertyChanged(_xml_element_Vintage);
      }
    }
    private string _vintage;

    /// <summary>
    /// The script or expression associated with the target field.
    /// </summary>
    /// <value>The script.</value>
    public string Script
    {
      get { return _script; }
      set
      {
        _script = value;
        RaisePropertyChanged(_xml_element_Script);
      }
    }
    private string _script;
    
    /// <summary>
    /// The scripting language (Arcade or Python script) of the script or expression used to calculate this field.
    /// </summary>
    /// <value>The script language.</value>
    public LabelExpressionEngine ScriptLanguage
    {
      get { return _scriptLanguage; }
      set
      {
        _scriptLanguage = value;
        RaisePropertyChanged(_xml_element_ScriptLanguage);
      }
    }
    /// <summary>
    /// Defaults to Python, so a field read from input that carries no script language is treated as
    /// a Python expression.
    /// </summary>
    private LabelExpressionEngine _scriptLanguage = LabelExpressionEngine.Python;
        
    /// <summary>
    /// The unique database names of the fields that are referenced in the Script property.
    /// </summary>
    /// <value>The names of the used fields.</value>
    public string[] UsedFields
    {
      // The getter returns the stored array itself, so changing its elements in place alters this
      // object without raising a change notification.
      get { return _usedFields; }
      set
      {
        _usedFields = value;
        RaisePropertyChanged(_xml_element_UsedFields);
      }
    }
    private string[] _usedFields;
    
    /// <summary>
    /// Whether this field should be shown in the data browser.
    /// </summary>
    /// <value><c>true</c> if showing in the data browser, <c>false</c> if not.</value>
    public bool ShowInDataBrowser
    {
      get { return _showInDataBrowser; }
      set
      {
        _showInDataBrowser = value;
        RaisePropertyChanged(_xml_element_ShowInDataBrowser);
      }
    }
    /// <summary>
    /// Defaults to true, and the binary reader passes true as the fallback when reading this flag,
    /// so both paths agree.
    /// </summary>
    private bool _showInDataBrowser = true;
    
    /// <summary>
    /// The field type of the result when the Script expression is evaluated.
    /// </summary>
    /// <value>The type of the output field.</value>
    public esriFieldType OutputFieldType
    {
      get { return _outputFieldType; }
      set
      {
        _outputFieldType = value;
        RaisePropertyChanged(_xml_element_OutputFieldType);
      }
    }
    /// <summary>
    /// Defaults to double, matching the default property type of the input property class.
    /// </summary>
    private esriFieldType _outputFieldType = esriFieldType.esriFieldTypeDouble;

    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CIMStatisticalDataCollectionField"/> class.
    /// </summary>
    public CIMStatisticalDataCollectionField()
    {
    }

    /// <summary>
    /// Written ahead of the members in binary output so a reader can tell which concrete type to
    /// create; it must stay fixed for existing binary data to load.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("839B0B16-E692-4615-B329-D4BD542DE77E");
    #endregion

        #region ReadXML
    /// <summary>
    /// Override to read the XML content of an element
    /// </summary>
    /// <param name="reader">The <see cref="XmlReader"/> to read from</param>
    /// <returns><b>true</b> if the element was read; otherwise <b>false</b></returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element; only names it rejects are matched
      // against this class's own elements.
      if (base.ReadXmlElement(reader))
        return true;

      // Elements are matched by name, not by position, so XML elements may come in any order, and
      // an element that is absent keeps its field default.
      if (reader.Name == _xml_element_Name)
      {
        _name = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Alias)
      {
        _alias = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Category)
      {
        _category = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_ApportionmentMethod)
      {
        _apportionmentMethod = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_SummaryType)
      {
        _summaryType = XmlReaderExtensions.ReadBasicElement<StatisticalDataCollectionSummaryType>(reader);
        return true;
      }
      if (reader.Name == _xml_element_WeightFieldName)
      {
        _weightFieldName = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Precision)
      {
        _precision = XmlReaderExtensions.ReadBasicElement<int>(reader);
        return true;
      }
      if (reader.Name == _xml_element_FieldFormat)
      {
        _fieldFormat = XmlReaderExtensions.ReadBasicElement<StatisticalReportFieldFormat>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Vintage)
      {
        _vintage = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Script)
      {
        _script = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_ScriptLanguage)
      {
        _scriptLanguage = XmlReaderExtensions.ReadBasicElement<LabelExpressionEngine>(reader);
        return true;
      }
      if (reader.Name == _xml_element_UsedFields)
      {
        _usedFields = XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_ShowInDataBrowser)
      {
        _showInDataBrowser = XmlReaderExtensions.ReadBasicElement<bool>(reader);
        return true;
      }
      if (reader.Name == _xml_element_OutputFieldType)
      {
        _outputFieldType = XmlReaderExtensions.ReadBasicElement<esriFieldType>(reader);
        return true;
      }

      // Returning false tells the caller that the element belongs to none of this class's members.
      return false;
    }
        #endregion
      
    #region Write XML Elements
    /// <summary>
    /// Override to write the individual elements of the XML content
    /// </summary>
    /// <param name="writer">The <see cref="XmlWriter"/> to write to</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base members are written first, and each element is written with the same final false flag
      // used throughout.
      base.WriteXmlElements(writer);
      
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Alias, _alias, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Category, _category, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_ApportionmentMethod, _apportionmentMethod, false);
      XmlWriterExtensions.WriteElement<StatisticalDataCollectionSummaryType>(writer, _xml_element_SummaryType, _summaryType, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_WeightFieldName, _weightFieldName, false);
      XmlWriterExtensions.WriteElement<int>(writer, _xml_element_Precision, _precision, false);
      XmlWriterExtensions.WriteElement<StatisticalReportFieldFormat>(writer, _xml_element_FieldFormat, _fieldFormat, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Vintage, _vintage, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Script, _script, false);
      XmlWriterExtensions.WriteElement<LabelExpressionEngine>(writer, _xml_element_ScriptLanguage, _scriptLanguage, false);
      XmlWriterExtensions.WriteArrayElement<string>(writer, _xml_element_UsedFields, _usedFields, false);
      XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowInDataBrowser, _showInDataBrowser, false);
      XmlWriterExtensions.WriteElement<esriFieldType>(writer, _xml_element_OutputFieldType, _outputFieldType, false);
    }
    #endregion
    #region Read JSON
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_name, _name, true);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_alias, _alias, true);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_category, _category, true);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_apportionmentMethod, _apportionmentMethod, true);
      // Enums are written as their names rather than their numbers, so renaming an enum member
      // breaks reading of JSON written earlier.
      jObject[_json_property_summaryType] = _summaryType.ToString();
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_weightFieldName, _weightFieldName, true);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_precision, _precision, 0, settings);
      jObject[_json_property_fieldFormat] = _fieldFormat.ToString();
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_vintage, _vintage, true);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_script, _script, true);
      jObject[_json_property_scriptLanguage] = _scriptLanguage.ToString();
      SharedJObjectExtensions.AddSimpleArrayProperty<string>(jObject, _json_property_usedFields, _usedFields);
      // Passes true as the default for showInDataBrowser, in line with the field's initial value.
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_showInDataBrowser, _showInDataBrowser, true, settings);
      jObject[_json_property_outputFieldType] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(_outputFieldType);
    }

    /// <summary>
    /// De-serializes this CIM object from a JObject
    /// </summary>
    /// <param name="jObject">A <see href="https://www.newtonsoft.com/json/help/html/T_Newtonsoft_Json_Linq_JObject.htm">JObject</see> containing the definition of this CIM object</param>
    /// <param name="settings">(Optional) A <see cref="JsonDeserializationSettings">JsonDeserializationSettings</see> containing all the necessary information for de-serialization decisions based on version number</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // Each TrySet call assigns only when its key is present, so a partial JSON object keeps the
      // defaults for the missing members.
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_alias, ref _alias);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_category, ref _category);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_apportionmentMethod, ref _apportionmentMethod);
      JsonUtils.TrySetEnumMember(jObject, _json_property_summaryType, ref _summaryType);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_weightFieldName, ref _weightFieldName);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_precision, ref _precision);
      JsonUtils.TrySetEnumMember(jObject, _json_property_fieldFormat, ref _fieldFormat);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_vintage, ref _vintage);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_script, ref _script);
      JsonUtils.TrySetEnumMember(jObject, _json_property_scriptLanguage, ref _scriptLanguage);
      JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_usedFields, ref _usedFields);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_showInDataBrowser, ref _showInDataBrowser);
      JsonUtils.TrySetEnumMember(jObject, _json_property_outputFieldType, ref _outputFieldType);
    }
    #endregion
    #region Instance Methods
    /// <summary>
    /// De-serializes this CIM object from a JSON string
    /// </summary>
    /// <param name="json">A string representing a CIM object using JSON</param>
    /// <param name="settings">(Optional) A struct containing version number and build of the ArcGIS Pro application that produced the JSON string.</param>
    /// <returns><see cref="CIMStatisticalDataCollectionField"/></returns>
    public static CIMStatisticalDataCollectionField FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMStatisticalDataCollectionField>(json, settings);
    }

    /// <summary>
    /// Serializes this CIM object to a JSON string
    /// </summary>
    /// <param name="settings">(Optional) A struct containing information on whether to serialize null members and the ArcGIS Pro build number that intended to consume the JSON string.</param>
    /// <returns><see cref="string"/></returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Returns a deep copy of this object.
    /// </summary>
    /// <returns>An instance of <see cref="CIMStatisticalDataCollectionField"/>.</returns>
    public CIMStatisticalDataCollectionField Clone()
    {
      // The copy is made through a JSON round trip, so only members handled by Serialize and
      // Deserialize survive in the clone.
      return ProJsonUtils.Clone(this);
    }
    #endregion

    #region Read Binary
    /// <summary>
    /// This method is used internally. De-serializes a binary object from the reader.
    /// </summary>
    /// <param name="reader">The input binary stream.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The binary format has no tags, so these reads must follow exactly the order of the writes
      // in Serialize; adding, removing or reordering one member shifts every value after it.
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _alias = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _category = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _apportionmentMethod = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The enum is cast straight from an Int32 with no range check, so an unknown number is kept
      // as an undefined enum value.
      _summaryType = (StatisticalDataCollectionSummaryType)reader.ReadInt32();
      _weightFieldName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _precision = reader.ReadInt32();
      _fieldFormat = (StatisticalReportFieldFormat)reader.ReadInt32();
      _vintage = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _script = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _scriptLanguage = (LabelExpressionEngine)reader.ReadInt32();
      _usedFields = BinaryUtil.ReadStringArray(reader);
      _showInDataBrowser = BinaryUtil.ReadVariantBool(reader, true);
      _outputFieldType = (esriFieldType)reader.ReadInt32();
    }
    #endregion
    #region Write Binary
    /// <summary>
    /// Writes this CIM object to the binary stream.
    /// </summary>
    /// <param name="writer">An open binary stream.</param>
    /// <param name="writeCLSID">The CLSID of the object is written to the stream when this flag is true (default). The constructor of the concrete type writes the correct CLSID if no CLSID has been set in this object yet.</param>
    /// <remarks>This method is used internally by the SDK.</remarks>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes a CLSID; the base call is passed false so one object never
      // writes two GUIDs.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_alias, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_category, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_apportionmentMethod, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Enums are stored as their Int32 values, so renumbering an enum member changes how existing
      // binary data is read back.
      writer.Write(Convert.ToInt32(_summaryType));
      BinaryUtil.WriteString(_weightFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(_precision);
      writer.Write(Convert.ToInt32(_fieldFormat));
      BinaryUtil.WriteString(_vintage, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_script, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(Convert.ToInt32(_scriptLanguage));
      BinaryUtil.WriteSimpleArray(_usedFields, writer);
      BinaryUtil.WriteVariantBool(_showInDataBrowser, writer);
      writer.Write(Convert.ToInt32(_outputFieldType));
    }
    #endregion
  }
}
