/*
 * Holds a named, dated list of predefined variables along with its author, tags, data source and a
 * base64 thumbnail, and carries that list through three persisted forms: XML, JSON and a binary
 * stream. Every property setter stores the value and then raises a change notification keyed by
 * the XML element constant, which is spelled the same as the property name. The reading paths
 * assign the backing fields directly, so loading from XML, JSON or binary raises no notifications.
 * Each form hands off to the base class first and then handles this class's own members. The
 * nested variable entries are left to CIMBAVariableListVariable for their own serialization.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Variable name list that can be used to store predefined variables for building scenarios
  /// </summary>
  public class CIMBAVariableList
     : CIMVersion
  {
    #region XML Element and Json Property Names

    /// <summary>
    /// These names label the XML elements and are also the keys passed to RaisePropertyChanged,
    /// where each matches its property's name. Renaming one changes both the XML format and the
    /// notification key.
    /// </summary>
    internal const string _xml_element_Name = "Name";
    internal const string _xml_element_IconData = "IconData";
    internal const string _xml_element_Author = "Author";
    internal const string _xml_element_Tags = "Tags";
    internal const string _xml_element_DataSource = "DataSource";
    internal const string _xml_element_CreationDate = "CreationDate";
    internal const string _xml_element_LastRevisionDate = "LastRevisionDate";
    internal const string _xml_element_Variables = "Variables";

    /// <summary>
    /// The JSON names are the camel-cased forms of the XML names but are separate constants, so
    /// changing one alters only the JSON format.
    /// </summary>
    internal const string _json_property_name = "name";
    internal const string _json_property_iconData = "iconData";
    internal const string _json_property_author = "author";
    internal const string _json_property_tags = "tags";
    internal const string _json_property_dataSource = "dataSource";
    internal const string _json_property_creationDate = "creationDate";
    internal const string _json_property_lastRevisionDate = "lastRevisionDate";
    internal const string _json_property_variables = "variables";

    #endregion

    #region Private Members

    private string _name;
    private string _iconData;
    private string _author;
    private string _tags;
    private string _dataSource;
    /// <summary>
    /// Both dates are TimeInstant CIM objects rather than strings, so every form writes them as
    /// nested objects instead of plain values.
    /// </summary>
    private TimeInstant _creationDate;
    private TimeInstant _lastRevisionDate;
    /// <summary>
    /// The constructor initializes nothing, so this field and every other member here stays null
    /// until it is set or loaded.
    /// </summary>
    private CIMBAVariableListVariable[] _variables;

    #endregion

    #region Properties

    /// <summary>
    /// Name of the variable list
    /// </summary>
    public string Name
    {
      get { return _name; }
      set { _name = value; RaisePropertyChanged(_xml_element_Name); }
    }

    /// <summary>
    /// Base64 binary string of 48x48 PNG thumbnail.
    /// </summary>
    public string IconData
    {
      get { return _iconData; }
      set { _iconData = value; RaisePropertyChanged(_xml_element_IconData); }
    }

    /// <summary>
    /// Author of the variable list
    /// </summary>
    public string Author
    {
      get { return _author; }
      set { _author = value; RaisePropertyChanged(_xml_element_Author); }
    }

    /// <summary>
    /// Tags for provided by the author to identify and search for this list
    /// </summary>
    public string Tags
    {
      get { return _tags; }
      set { _tags = value; RaisePropertyChanged(_xml_element_Tags); }
    }

    /// <summary>
    /// Data source where the variable list contents were derived from
    /// </summary>
    public string DataSource
    {
      get { return _dataSource; }
      set { _dataSource = value; RaisePropertyChanged(_xml_element_DataSource); }
    }

    /// <summary>
    /// The date the variable list was created
    /// </summary>
    public TimeInstant CreationDate
    {
      get { return _creationDate; }
      set { _creationDate = value; RaisePropertyChanged(_xml_element_CreationDate); }
    }

    /// <summary>
    /// The date the variable list was last revised
    /// </summary>
    public TimeInstant LastRevisionDate
    {
      get { return _lastRevisionDate; }
      set { _lastRevisionDate = value; RaisePropertyChanged(_xml_element_LastRevisionDate); }
    }

    /// <summary>
    /// The array of list variables
    /// </summary>
    public CIMBAVariableListVariable[] Variables
    {
      get { return _variables; }
      // Only the array reference is stored. Replacing an element inside the array bypasses this
      // setter and raises no notification.
      set { _variables = value; RaisePropertyChanged(_xml_element_Variables); }
    }
    #endregion

    #region Deserialization

    /// <summary>
    /// This runs once per child element and returns true when the element at the reader was
    /// consumed. It returns false for an element that neither the base nor this class recognizes.
    /// The base is asked first, so if it also handled one of these element names, the base would
    /// take it.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Matching is by element name alone, so the child elements may appear in any order.
      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_IconData)
      {
        _iconData = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Author)
      {
        _author = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_Tags)
      {
        _tags = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_DataSource)
      {
        _dataSource = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_CreationDate)
      {
        // The dates are read as nested TimeInstant elements, unlike the plain string members
        // above.
        _creationDate = reader.ReadExternalElement<ArcGIS.Core.CIM.TimeInstant>();
        return true;
      }

      if (reader.Name == _xml_element_LastRevisionDate)
      {
        _lastRevisionDate = reader.ReadExternalElement<ArcGIS.Core.CIM.TimeInstant>();
        return true;
      }

      if (reader.Name == _xml_element_Variables)
      {
        // Each array item is read as a CIMBAVariableListVariable, which parses its own Names and
        // ValueTypes.
        _variables = reader.ReadCIMArrayElement<ArcGIS.Core.CIM.CIMBAVariableListVariable>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// This writes the base members first and then this class's elements in a fixed order.
    /// ReadXmlElement matches by name, so reading back does not depend on this order.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteElement(_xml_element_IconData, _iconData);
      writer.WriteElement(_xml_element_Author, _author);
      writer.WriteElement(_xml_element_Tags, _tags);
      writer.WriteElement(_xml_element_DataSource, _dataSource);
      writer.WriteElement(_xml_element_CreationDate, _creationDate);
      writer.WriteElement(_xml_element_LastRevisionDate, _lastRevisionDate);
      writer.WriteArrayElement(_xml_element_Variables, _variables);
    }

    /// <summary>
    /// This adds this class's properties after the base class's. The five strings go in as plain
    /// values, while the dates and the variables array go through the CIM object helpers using the
    /// same settings.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddValueProperty(_json_property_iconData, _iconData, true);
      jObject.AddValueProperty(_json_property_author, _author, true);
      jObject.AddValueProperty(_json_property_tags, _tags, true);
      jObject.AddValueProperty(_json_property_dataSource, _dataSource, true);
      jObject.AddCIMObjectProperty(_json_property_creationDate, _creationDate, settings);
      jObject.AddCIMObjectProperty(_json_property_lastRevisionDate, _lastRevisionDate, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_variables, _variables, settings);
    }

    /// <summary>
    /// This mirrors Serialize with the same property names, assigning through ref straight into the
    /// fields, so no change notifications fire.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetSimpleMember(_json_property_iconData, ref _iconData);
      jObject.TrySetSimpleMember(_json_property_author, ref _author);
      jObject.TrySetSimpleMember(_json_property_tags, ref _tags);
      jObject.TrySetSimpleMember(_json_property_dataSource, ref _dataSource);
      jObject.TrySetCIMObjectMember(_json_property_creationDate, ref _creationDate, settings);
      jObject.TrySetCIMObjectMember(_json_property_lastRevisionDate, ref _lastRevisionDate, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_variables, ref _variables, settings);
    }

    #endregion

    #region JSON Serialization Utilities

    /// <summary>
    /// This parses a JSON string into a new list, and settings may be left null.
    /// </summary>
    public static ArcGIS.Core.CIM.CIMBAVariableList FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<ArcGIS.Core.CIM.CIMBAVariableList>(settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public ArcGIS.Core.CIM.CIMBAVariableList Clone()
    {
      return ProJsonUtils.Clone<ArcGIS.Core.CIM.CIMBAVariableList>(this);
    }
    #endregion

    #region Public Constructors

    public CIMBAVariableList()
    {
    }
    #endregion

    #region Deserialization, Serialization

    internal static Guid CLSID { get; } = new Guid(0x6A369417, 0x7AF8, 0x40DC, 0x83, 0xE6, 0x02, 0x27, 0x77, 0x82, 0x40, 0x35);

    /// <summary>
    /// Fields are read in exactly the order Serialize writes them: base, the five strings, the two
    /// dates, then the variables array. Reordering either method alone misaligns every later field.
    /// This method never reads the CLSID, so the stream must already be positioned past it.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _iconData = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _author = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _tags = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _dataSource = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The as cast gives null instead of throwing when the stored object is not a TimeInstant.
      _creationDate = BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.TimeInstant;
      _lastRevisionDate = BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.TimeInstant;
      // Unlike the members above, the variables array is filled through ref rather than returned.
      BinaryUtil.ReadCIMObjectArray(ref _variables, reader);
    }

    /// <summary>
    /// writeCLSID lets an outer caller suppress the GUID, and the base is always called with false.
    /// A top-level write therefore emits this class's GUID once, then the base fields, then this
    /// class's fields.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      // Each string uses the same CharacterCount size type as its counterpart in Deserialize, and
      // the two must agree for the string to read back intact.
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_iconData, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_author, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_tags, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_dataSource, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_creationDate, writer);
      BinaryUtil.WriteCIMObject(_lastRevisionDate, writer);
      BinaryUtil.WriteCIMObjectArray(_variables, writer);
    }
    #endregion
  }
}
