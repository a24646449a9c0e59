/*
 * Holds the settings of a color-coded layer as plain fields and moves them between the object and
 * three external forms: XML elements, JSON properties on a JObject, and a binary stream. Each
 * reader and writer first defers to the base class and then handles this class's ten members in
 * one fixed order. The binary pair depends on that order matching exactly. Public setters store
 * the field and raise a property-changed notification, while every reading path assigns the fields
 * directly, so loading raises no notifications.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Of the ten members, five are strings, three are single CIM objects, one is an array of
  /// level-of-detail objects and one is an enum; every reference-typed member starts as null.
  /// </summary>
  public class CIMBAColorCodedLayerParameters : CIMObject
  {
    /// <summary>
    /// XML element names; the setters also pass these same names to RaisePropertyChanged, so
    /// renaming one changes both the XML format and the property name carried by the notification.
    /// </summary>
    private const string _xml_element_DataSource = @"DataSource";
    private const string _xml_element_RendererProperties = @"RendererProperties";
    private const string _xml_element_Variable = @"Variable";
    private const string _xml_element_SecondaryVariable = @"SecondaryVariable";
    private const string _xml_element_AreaOfInterest = @"AreaOfInterest";
    private const string _xml_element_ActiveLevelOfDetail = @"ActiveLevelOfDetail";
    private const string _xml_element_LevelsOfDetail = @"LevelsOfDetail";
    private const string _xml_element_BoundaryMode = @"BoundaryMode";
    private const string _xml_element_ResultsPaneSettings = @"ResultsPaneSettings";
    private const string _xml_element_ActiveLevelsGroup = @"ActiveLevelsGroup";

    /// <summary>
    /// JSON keys in camel case, used only by the JObject Serialize and Deserialize overrides;
    /// changing one changes both the key written and the key looked up when reading.
    /// </summary>
    private const string _json_property_dataSource = @"dataSource";
    private const string _json_property_rendererProperties = @"rendererProperties";
    private const string _json_property_variable = @"variable";
    private const string _json_property_secondaryVariable = @"secondaryVariable";
    private const string _json_property_areaOfInterest = @"areaOfInterest";
    private const string _json_property_activeLevelOfDetail = @"activeLevelOfDetail";
    private const string _json_property_levelsOfDetail = @"levelsOfDetail";
    private const string _json_property_boundaryMode = @"boundaryMode";
    private const string _json_property_resultsPaneSettings = @"resultsPaneSettings";
    private const string _json_property_activeLevelsGroup = @"activeLevelsGroup";

    #region Internal

    /// <summary>
    /// Type identifier written ahead of the binary payload when Serialize is called with writeCLSID
    /// true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(2268113160U, 10755, 18213, (byte)167, (byte)187, (byte)237, (byte)226, (byte)99, (byte)209, (byte)52, (byte)48);

    #region Fields
    private string _dataSource = null;
    private CIMBARendererProperties _rendererProperties = null;
    private string _variable = null;
    private string _secondaryVariable = null;
    private CIMBAAreaOfInterest _areaOfInterest = null;
    private string _activeLevelOfDetail = null;
    private CIMBALevelOfDetail[] _levelsOfDetail = null;
    /// <summary>
    /// The only member with a non-null default: a new instance starts at Geographies, and the XML
    /// reader leaves it unchanged when no BoundaryMode element appears.
    /// </summary>
    private BABoundaryMode _boundaryMode = BABoundaryMode.Geographies;
    private CIMBAResultsPaneSettings _resultsPaneSettings = null;
    private string _activeLevelsGroup = null;
    #endregion

    #region Properties

    #region DataSource
    public string DataSource 
    {
      get
      {
        return _dataSource;
      }
      set
      {
        _dataSource = value;
        // The notification fires on every assignment, including one that stores the same value,
        // and carries the XML element name "DataSource"; the other setters follow the same pattern
        // with their own names.
        RaisePropertyChanged(_xml_element_DataSource);
      }
    }
    #endregion
    #region RendererProperties
    public CIMBARendererProperties RendererProperties 
    {
      get
      {
        return _rendererProperties;
      }
      set
      {
        _rendererProperties = value;
        RaisePropertyChanged(_xml_element_RendererProperties);
      }
    }
    #endregion
    #region Variable
    public string Variable 
    {
      get
      {
        return _variable;
      }
      set
      {
        _variable = value;
        RaisePropertyChanged(_xml_element_Variable);
      }
    }
    #endregion
    #region SecondaryVariable
    public string SecondaryVariable 
    {
      get
      {
        return _secondaryVariable;
      }
      set
      {
        _secondaryVariable = value;
        RaisePropertyChanged(_xml_element_SecondaryVariable);
      }
    }
    #endregion
    #region AreaOfInterest
    public CIMBAAreaOfInterest AreaOfInterest 
    {
      get
      {
        return _areaOfInterest;
      }
      set
      {
        _areaOfInterest = value;
        RaisePropertyChanged(_xml_element_AreaOfInterest);
      }
    }
    #endregion
    #region ActiveLevelOfDetail
    public string ActiveLevelOfDetail 
    {
      get
      {
        return _activeLevelOfDetail;
      }
      set
      {
        _activeLevelOfDetail = value;
        RaisePropertyChanged(_xml_element_ActiveLevelOfDetail);
      }
    }
    #endregion
    #region LevelsOfDetail
    /// <summary>
    /// The getter hands out the stored array itself and the setter keeps the caller's array, so
    /// changing its elements in place raises no property-changed notification.
    /// </summary>
    public CIMBALevelOfDetail[] LevelsOfDetail 
    {
      get
      {
        return _levelsOfDetail;
      }
      set
      {
        _levelsOfDetail = value;
        RaisePropertyChanged(_xml_element_LevelsOfDetail);
      }
    }
    #endregion
    #region BoundaryMode
    public BABoundaryMode BoundaryMode 
    {
      get
      {
        return _boundaryMode;
      }
      set
      {
        _boundaryMode = value;
        RaisePropertyChanged(_xml_element_BoundaryMode);
      }
    }
    #endregion
    #region ResultsPaneSettings
    public CIMBAResultsPaneSettings ResultsPaneSettings 
    {
      get
      {
        return _resultsPaneSettings;
      }
      set
      {
        _resultsPaneSettings = value;
        RaisePropertyChanged(_xml_element_ResultsPaneSettings);
      }
    }
    #endregion
    #region ActiveLevelsGroup
    public string ActiveLevelsGroup 
    {
      get
      {
        return _activeLevelsGroup;
      }
      set
      {
        _activeLevelsGroup = value;
        RaisePropertyChanged(_xml_element_ActiveLevelsGroup);
      }
    }
    #endregion
    #endregion  // Properties

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="ArcGIS.Core.CIM.CIMBAColorCodedLayerParameters"/> class.
    /// </summary>
    public CIMBAColorCodedLayerParameters ()
    {
    }
    #endregion

    #region Protected methods
    /// <summary>
    /// Called for each XML element with the reader on that element; returns true once the base
    /// class or this class consumed it, and false when neither knows the name, in which case no
    /// field is changed.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance, so an element name it claims is never seen by the
      // checks below.
      if (base.ReadXmlElement(reader))
        return true;
      // Names are compared with ordinal string equality, so an element spelled with different
      // letter case falls through and is not read.
      if (reader.Name == _xml_element_DataSource)
      {
        _dataSource = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_RendererProperties)
      {
        _rendererProperties = XmlReaderExtensions.ReadCIMElement<CIMBARendererProperties>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Variable)
      {
        _variable = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_SecondaryVariable)
      {
        _secondaryVariable = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_AreaOfInterest)
      {
        _areaOfInterest = XmlReaderExtensions.ReadCIMElement<CIMBAAreaOfInterest>(reader);
        return true;
      }
      if (reader.Name == _xml_element_ActiveLevelOfDetail)
      {
        _activeLevelOfDetail = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_LevelsOfDetail)
      {
        // The whole LevelsOfDetail element is read as one array that replaces any previous array
        // rather than adding to it.
        _levelsOfDetail = XmlReaderExtensions.ReadCIMArrayElement<CIMBALevelOfDetail>(reader);
        return true;
      }
      if (reader.Name == _xml_element_BoundaryMode)
      {
        _boundaryMode = XmlReaderExtensions.ReadBasicElement<BABoundaryMode>(reader);
        return true;
      }
      if (reader.Name == _xml_element_ResultsPaneSettings)
      {
        _resultsPaneSettings = XmlReaderExtensions.ReadCIMElement<CIMBAResultsPaneSettings>(reader);
        return true;
      }
      if (reader.Name == _xml_element_ActiveLevelsGroup)
      {
        _activeLevelsGroup = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements come first, then this class's elements in declaration order, the same order
      // ReadXmlElement tests; the reader matches by name, so reading does not depend on that
      // order.
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_DataSource, _dataSource, false); 
      XmlWriterExtensions.WriteElement<CIMBARendererProperties>(writer, _xml_element_RendererProperties, _rendererProperties, false); 
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Variable, _variable, false); 
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_SecondaryVariable, _secondaryVariable, false); 
      XmlWriterExtensions.WriteElement<CIMBAAreaOfInterest>(writer, _xml_element_AreaOfInterest, _areaOfInterest, false); 
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_ActiveLevelOfDetail, _activeLevelOfDetail, false); 
      // LevelsOfDetail goes through the array writer, the only member here not written as a single
      // element.
      XmlWriterExtensions.WriteArrayElement<CIMBALevelOfDetail>(writer, _xml_element_LevelsOfDetail, _levelsOfDetail, false); 
      XmlWriterExtensions.WriteElement<BABoundaryMode>(writer, _xml_element_BoundaryMode, _boundaryMode, false); 
      XmlWriterExtensions.WriteElement<CIMBAResultsPaneSettings>(writer, _xml_element_ResultsPaneSettings, _resultsPaneSettings, false); 
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_ActiveLevelsGroup, _activeLevelsGroup, false); 
    }
    #endregion

    #region JSON support

    /// <summary>
    /// Adds this class's keys to a JObject the base class has already filled: strings go through
    /// AddValueProperty, and CIM objects go through AddCIMObjectProperty with the same settings
    /// passed on to the nested objects.
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_dataSource, _dataSource);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_rendererProperties, _rendererProperties, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_variable, _variable);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_secondaryVariable, _secondaryVariable);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_areaOfInterest, _areaOfInterest, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_activeLevelOfDetail, _activeLevelOfDetail);
      SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_levelsOfDetail, _levelsOfDetail, settings);
      // Unlike the other members, the enum is assigned directly and by name, so the JSON holds for
      // example "Geographies" rather than a number, and the key is written even at its default
      // value.
      jObject[_json_property_boundaryMode] = _boundaryMode.ToString();
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_resultsPaneSettings, _resultsPaneSettings, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_activeLevelsGroup, _activeLevelsGroup);
    }

    /// <summary>
    /// Mirrors the JSON Serialize: after the base class reads its keys, the same ten keys are read
    /// in the same order, each through a helper suited to the member's kind.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember(jObject, _json_property_dataSource, ref _dataSource);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_rendererProperties, ref _rendererProperties, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_variable, ref _variable);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_secondaryVariable, ref _secondaryVariable);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_areaOfInterest, ref _areaOfInterest, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_activeLevelOfDetail, ref _activeLevelOfDetail);
      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_levelsOfDetail, ref _levelsOfDetail, settings);
      // The enum helper reads back the member name that Serialize stored with ToString.
      JsonUtils.TrySetEnumMember(jObject, _json_property_boundaryMode, ref _boundaryMode);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_resultsPaneSettings, ref _resultsPaneSettings, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_activeLevelsGroup, ref _activeLevelsGroup);
    }
    /// <summary>
    /// Creates a new instance of the <see cref="ArcGIS.Core.CIM.CIMBAColorCodedLayerParameters"/> class and populates the public properties
    /// based on the JSON document provided.
    /// </summary>
    /// <param name="json">The JSON document to parse.</param>
    /// <param name="settings">Settings that control JSON serialization. <seealso cref="ArcGIS.Core.CIM.JsonDeserializationSettings"/>.</param>
    /// <exception cref="System.ArgumentException">If the JSON representation is malformed, or if the expected type information cannot be found in the JSON document.</exception>
    /// <returns>A new instance of CIMBAColorCodedLayerParameters.</returns>
    public static CIMBAColorCodedLayerParameters FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMBAColorCodedLayerParameters>(json, settings);
    }
    /// <summary>
    /// Serializes the CIMBAColorCodedLayerParameters object to JSON format.
    /// </summary>
    /// <param name="settings">Settings that control JSON serialization. <seealso cref="ArcGIS.Core.CIM.JsonSerializationSettings"/>.</param>
    /// <returns>JSON string.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Performs a deep copy of the CIMBAColorCodedLayerParameters object including all of its memberwise contents.
    /// </summary>
    /// <returns>CIMBAColorCodedLayerParameters.</returns>
    public CIMBAColorCodedLayerParameters Clone()
    {
      return ProJsonUtils.Clone<CIMBAColorCodedLayerParameters>(this);
    }
    #endregion

    #region Binary support

    /// <summary>
    /// Reads the members by position with no names or tags, so this sequence must match Serialize
    /// field for field; a member added, dropped or moved in only one of the two methods shifts
    /// every later read. No CLSID is read here; reading begins with the base class data.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // Strings use the CharacterCount size type on both the read and write side; the two must
      // stay the same.
      _dataSource = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The as cast yields null instead of throwing when the object read is of some other type.
      _rendererProperties = BinaryUtil.ReadCIMObject(reader) as CIMBARendererProperties;
      _variable = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _secondaryVariable = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _areaOfInterest = BinaryUtil.ReadCIMObject(reader) as CIMBAAreaOfInterest;
      _activeLevelOfDetail = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.ReadCIMObjectArray(ref _levelsOfDetail, reader);
      // The cast accepts any Int32, so a number that matches no BABoundaryMode member is stored as
      // it is.
      _boundaryMode = (BABoundaryMode)reader.ReadInt32();
      _resultsPaneSettings = BinaryUtil.ReadCIMObject(reader) as CIMBAResultsPaneSettings;
      _activeLevelsGroup = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// Writes an optional CLSID, then the base class data, then this class's members in the order
    /// Deserialize reads them.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // Passing false asks the base class to skip its own identifier, so the one written above, if
      // any, names this concrete type.
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_dataSource, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_rendererProperties, writer);
      BinaryUtil.WriteString(_variable, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_secondaryVariable, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_areaOfInterest, writer);
      BinaryUtil.WriteString(_activeLevelOfDetail, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObjectArray(_levelsOfDetail, writer);
      // The enum is stored as its Int32 value, which Deserialize reads back with ReadInt32.
      writer.Write(Convert.ToInt32(_boundaryMode));
      BinaryUtil.WriteCIMObject(_resultsPaneSettings, writer);
      BinaryUtil.WriteString(_activeLevelsGroup, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion
    #endregion  // Internal
  }
}
