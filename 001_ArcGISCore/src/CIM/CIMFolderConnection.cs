using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A folder connection.
  /// </summary>  
  [CIMDefinitionCodeGen(),ClassInterface(ClassInterfaceType.None), Guid(ClassGuids.CIMFolderConnection)]
  public class CIMFolderConnection : CIMObject
  {
    #region Constructors
    /// <summary>
    /// Constructs a new instance of a <see cref="CIMFolderConnection"/> object.
    /// </summary>
    public CIMFolderConnection() { }
    #endregion
    #region Properties
    /// <summary>
    /// Gets or sets the folder connection string property.
    /// </summary>
    /// <value>
    /// The folder path as a URI.
    /// </value>
    public string FolderConnectionString
    {
      get { return _folderConnectionString; }
      set
      {
        _folderConnectionString = value;
        RaisePropertyChanged(_xml_element_FolderConnectionString);
      }
    }
    /// <summary>
    /// Holds the folder path as text; nothing in this class checks or normalises it.
    /// </summary>
    private string _folderConnectionString;

    /// <summary>
    /// Gets or sets the alias property.
    /// </summary>
    /// <value>
    /// The alias name.
    /// </value>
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

    #endregion Properties

    #region ReadXml
    private const string _xml_element_FolderConnectionString = "FolderConnectionString";
    private const string _xml_element_Alias = "Alias";

    /// <summary>
    /// Reads the xml element.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns>
    /// <c>true</c> if reader knew the element; otherwise <c>false</c>
    /// </returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Both members are plain strings; an empty element comes back from the basic string reader.
      if (reader.Name == _xml_element_FolderConnectionString)
      {
        _folderConnectionString = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Alias)
      {
        _alias = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }
    #endregion ReadXml

    #region WriteXml
    /// <summary>
    /// Writes the XML elements.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_FolderConnectionString, _folderConnectionString, false);
      writer.WriteElement(_xml_element_Alias, _alias, false);
    }
    #endregion WriteXml

    #region Json Serialization

    private const string _json_property_folderConnectionString = "folderConnectionString";
    private const string _json_property_alias = "alias";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Both strings pass true as the third argument, just as the other string properties in these
      // files do.
      jObject.AddValueProperty(_json_property_folderConnectionString, _folderConnectionString, true);
      jObject.AddValueProperty(_json_property_alias, _alias, true);
    }

    #endregion Json Serialization

    #region Json Deserialization

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Members missing from the JSON leave the current values, which are null on a new instance.
      jObject.TrySetSimpleMember<string>(_json_property_folderConnectionString, ref _folderConnectionString);
      jObject.TrySetSimpleMember<string>(_json_property_alias, ref _alias);
    }

    /// <summary>
    /// Create an object from the JSON string provided.
    /// </summary>
    /// <param name="json">The JSON string representing the object.</param>
    /// <param name="settings">(Optional) The settings.</param>
    /// <returns>An instances of the object.</returns>
    public new static CIMFolderConnection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMFolderConnection>(json, settings);
    }

    /// <summary>
    /// Serialize the element instance to JSON.
    /// </summary>
    /// <param name="settings">(Optional) The serialization settings.</param>
    /// <returns>The element instance as JSON.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }
    #endregion JSon Deserialization

    #region Duplicating
    /// <summary>
    /// Create a deep copy (clone) of this instance.
    /// </summary>
    public new CIMFolderConnection Clone()
    {
      // A JSON round trip produces the copy, so both strings come back in the form the JSON writer
      // gave them.
      return ProJsonUtils.Clone<CIMFolderConnection>(this);
    }
    #endregion

    #region Binary Deserialization

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete(ObsoleteMessages.MethodIsForInternalUseDoNotCallDirectly)]
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Both strings use a character-count length prefix; the connection string comes before the
      // alias, in the same order as Serialize.
      _folderConnectionString = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _alias = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion Binary Deserialization

    #region Persistence Type 
    static internal Guid CLSID { get; } = new Guid(2455672194, 247, 20231, 179, 165, 201, 123, 185, 43, 117, 117);
    #endregion Persistence Type
    #region Binary Serialization
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete(ObsoleteMessages.MethodIsForInternalUseDoNotCallDirectly)]
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The identifier lets a reader decide which class to build before it reads the fields that
      // follow.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // Swapping these two writes without also swapping the reads would load the alias into the
      // connection string.
      BinaryUtil.WriteString(_folderConnectionString, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_alias, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion Binary Serialization
  }
}
