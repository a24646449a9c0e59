using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;


namespace ArcGIS.Core.CIM
{
  /// <summary>
/// Configuration class for standard geo area of interest types (ZipCode, County, State, etc.).
/// </summary>
/// <seealso cref="CIMBAAreaOfInterestItem" />
  public class CIMBAStdGeoAreaOfInterestItem : CIMBAAreaOfInterestItem
  {

    /// <summary>
    /// Identifies this type in the binary stream; it must stay fixed for data that is already
    /// saved.
    /// </summary>
    internal static new Guid CLSID { get; } = new Guid(0xFCA83A77, 0x4AE5, 0x4083, 0xB0, 0x45, 0x61, 0x29, 0xDC, 0xCB, 0xA4, 0x4F);

    #region Constructors
    /// <summary>
    /// Creates a new instance of <see cref="CIMBAStdGeoAreaOfInterestItem"/>
    /// </summary>
    public CIMBAStdGeoAreaOfInterestItem() {}
    #endregion

    #region XML Properties and Element Names
    /// <summary>
    /// These names also serve as the property-changed names.
    /// </summary>
    private const string _xml_element_LevelID = "LevelID";
    private const string _xml_element_GeographyID = "GeographyID";

    /// <summary>
    /// The level and the geography id are kept as plain strings; nothing here checks that they go
    /// together.
    /// </summary>
    private string _levelID;
    /// <summary>
    /// Geographic level
    /// </summary>
    public string LevelID
    {
      get
      {
        return _levelID;
      }
      set
      {
        _levelID = value;
        RaisePropertyChanged(_xml_element_LevelID);
      }
    }

    private string _geographyID;
    /// <summary>
    /// Geographic identifier (SF3 ID of area in case of custom area)
    /// </summary>
    public string GeographyID
    {
      get
      {
        return _geographyID;
      }
      set
      {
        _geographyID = value;
        RaisePropertyChanged(_xml_element_GeographyID);
      }
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Reads the XML element.
    /// </summary>
    /// <param name="reader">The XML reader.</param>
    /// <returns>
    ///   <c>true</c> if the current node was handled successfully; otherwise <c>false</c>.
    /// </returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base area-of-interest elements are tried first; only names the base does not handle reach
      // this class.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      else if (reader.Name == _xml_element_LevelID)
      {
        _levelID = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_GeographyID)
      {
        _geographyID = reader.ReadBasicElement<string>();
        return true;
      }
      // Elements not handled here are left for the caller.
      return false;
    }

    /// <summary>
    /// Writes the XML elements.
    /// </summary>
    /// <param name="writer">The XML writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_LevelID, _levelID, false);
      writer.WriteElement(_xml_element_GeographyID, _geographyID, false);
    }
    #endregion

    #region JSON Properties and Element Names
    private const string _json_property_levelID = "levelID";
    private const string _json_property_geographyID = "geographyID";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Both ids are written through the same AddValueProperty overload, including when they are
      // null.
      jObject.AddValueProperty(_json_property_levelID, _levelID, true);
      jObject.AddValueProperty(_json_property_geographyID, _geographyID, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // If a key is absent the field keeps its current value, which for a new instance is null.
      jObject.TrySetSimpleMember(_json_property_levelID, ref _levelID);
      jObject.TrySetSimpleMember(_json_property_geographyID, ref _geographyID);
    }
    #endregion

    #region JSON Methods
    /// <summary>
    /// Deserializes a <see cref="CIMBAStdGeoAreaOfInterestItem" /> instance from a JSON string.
    /// </summary>
    /// <param name="json">The JSON string.</param>
    /// <param name="settings">Deserialization settings. See <see cref="JsonDeserializationSettings" /> for more details.</param>
    /// <returns><see cref="CIMBAStdGeoAreaOfInterestItem" /> instance.</returns>
    public static CIMBAStdGeoAreaOfInterestItem FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMBAStdGeoAreaOfInterestItem>(json, settings);
    }

    /// <summary>
    /// Serializes this instance of a <see cref="CIMBAStdGeoAreaOfInterestItem" /> to a JSON string.
    /// </summary>
    /// <param name="settings">Serialization settings. See <see cref="JsonSerializationSettings" /> for more details.</param>
    /// <returns>JSON string.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Create a deep copy of this instance of CIMBAStdGeoAreaOfInterestItem
    /// </summary>
    /// <returns>A deep copy of this CIMBAStdGeoAreaOfInterestItem instance.</returns>
    public CIMBAStdGeoAreaOfInterestItem Clone()
    {
      // Copied by a serialization round trip, so the copy holds only what serialization carries.
      return ProJsonUtils.Clone<CIMBAStdGeoAreaOfInterestItem>(this);
    }
    #endregion

    #region Protected Methods
    #endregion

    #region Private Methods
    #endregion

#region "Binary Reader/Writer"

    /// <summary>
    /// The base fields come first, then the level and then the geography, the same order Serialize
    /// writes them.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _levelID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _geographyID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// The base is always called with false so that only this class's id, if any, goes into the
    /// stream.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CIMBAStdGeoAreaOfInterestItem.CLSID, writer);

      base.Serialize(writer, false);
      // Strings are stored with a character count; the reader has to use the same size type.
      BinaryUtil.WriteString(_levelID, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_geographyID, writer, BinaryUtil.StringSizeType.CharacterCount);
    }

#endregion

  }
}
