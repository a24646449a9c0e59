#nullable disable
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization.Json;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
/// <summary>
/// Defines information needed to create a DateTimeOffset from a field value in a multidimensional feature layer.
/// </summary>
  public class CIMTimeDimensionDefinition : CIMObject
  {
    #region Constants
    /// <summary>
    /// Element names double as the property names passed to RaisePropertyChanged, so renaming one
    /// changes both the XML form and the change notifications.
    /// </summary>
    private const string _xml_element_TimeDimensionName = "TimeDimensionName";
    private const string _xml_element_TimeDimensionFormat = "TimeDimensionFormat";
    private const string _json_property_timeDimensionName = "timeDimensionName";
    private const string _json_property_timeDimensionFormat = "timeDimensionFormat";
    #endregion

    #region Backing Fields
    /// <summary>
    /// Both strings may be null; nothing here checks them, and each serializer passes them through
    /// as they are.
    /// </summary>
    private string _timeDimensionName;
    private string _timeDimensionFormat;
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the time dimension name.
    /// </summary>
    public string TimeDimensionName
    {
      get { return _timeDimensionName; }
      set
      {
        _timeDimensionName = value;
        // The notification carries the XML element name, which matches the property name here.
        RaisePropertyChanged(_xml_element_TimeDimensionName);
      }
    }

    /// <summary>
    /// Gets or sets the time dimension format.
    /// </summary>
    public string TimeDimensionFormat
    {
      get { return _timeDimensionFormat; }
      set
      {
        _timeDimensionFormat = value;
        RaisePropertyChanged(_xml_element_TimeDimensionFormat);
      }
    }
    #endregion

    #region Element Read/Write
    /// <summary>
    /// Reads the 'current' XML element. Returns true if the element was read, false otherwise.
    /// </summary>
    /// <param name="reader">The XmlReader to read the element from</param>
    /// <returns>True if the element was read</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are tried first, so a derived element can never shadow one the base class
      // already handles.
      if (base.ReadXmlElement(reader)) return true;
      if (reader.Name == _xml_element_TimeDimensionName)
      {
        _timeDimensionName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_TimeDimensionFormat)
      {
        _timeDimensionFormat = reader.ReadBasicElement<string>();
        return true;
      }
      // Returning false leaves an unrecognised element for the caller to handle.
      return false;
    }

    /// <summary>
    /// Called to write all XML elements to this XML writer
    /// </summary>
    /// <param name="writer">The XmlWriter to write the elements to</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Elements are written in the same order as the binary fields below, name before format.
      writer.WriteElement<string>(_xml_element_TimeDimensionName, _timeDimensionName, false);
      writer.WriteElement<string>(_xml_element_TimeDimensionFormat, _timeDimensionFormat, false);
    }
    #endregion

    #region Serialize
    /// <summary>
    /// Serializes this object to the specified JSON object.
    /// </summary>
    /// <param name="jObject"></param>
    /// <param name="settings"></param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The format key is added after the name, so serialized JSON lists them in that order.
      jObject.AddValueProperty(_json_property_timeDimensionName, _timeDimensionName, true);
      jObject.AddValueProperty(_json_property_timeDimensionFormat, _timeDimensionFormat, true);

    }
    #endregion

    #region Deserialize
    /// <summary>
    /// Deserializes this object from the specified JSON object.
    /// </summary>
    /// <param name="jObject"></param>
    /// <param name="settings"></param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Missing keys go through the TrySet helpers, so an absent name or format arrives through
      // the same path as a present one.
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_timeDimensionName, ref _timeDimensionName);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_timeDimensionFormat, ref _timeDimensionFormat);
    }
    #endregion

    #region From Json
    /// <summary>
    /// Deserializes an instance of CIMTimeDimensionDefinition from a string as json.
    /// </summary>
    /// <param name="json">String containing JSON to be deserialized, from which a new instance of CIMTimeDimensionDefinition will be created.</param>
    /// <param name="settings">is an optional parameter that expects a JsonDeserializationSettings object. If no argument is passed, the function will internally use JsonDeserializationSettings.GetDefault().</param>
    public static CIMTimeDimensionDefinition FromJson(string json, JsonDeserializationSettings settings = default)
    {
      return JsonUtils.FromJson<CIMTimeDimensionDefinition>(json, settings);
    }
    #endregion

    #region Clone
    /// <summary>
    /// Serializes the current instance of the CIMTimeDimensionDefinition object to json.
    /// </summary>
    /// <param name="settings">is an optional parameter that expects a JsonSerializationSettings object. If no argument is passed, the function will internally use JsonSerializationSettings.GetDefault().</param>
    /// <returns></returns>
    public override string ToJson(JsonSerializationSettings settings = default)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Produce a deep clone of this CIMTimeDimensionDefinition.
    /// </summary>
    /// <returns>New clone of this CIMTimeDimensionDefinition.</returns>
    public CIMTimeDimensionDefinition Clone()
    {
      return ProJsonUtils.Clone<CIMTimeDimensionDefinition>(this);
    }
    #endregion
    #region Binary Serialization
    /// <summary>
    /// Binary deserialization.
    /// </summary>
    /// <param name="reader"></param>
    /// <remarks>for binary serialization</remarks>
    internal override void Deserialize(BinaryReader reader)
    {
      // The GUID is not read here; the stream is positioned at the base class data on entry. Field
      // order must match Serialize exactly, because the binary form has no names to align on.
      base.Deserialize(reader);
      _timeDimensionName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _timeDimensionFormat = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);

    }
    #endregion

    #region Binary Serialization
    /// <summary>
    /// Binary serialization.
    /// </summary>
    /// <param name="writer"></param>
    /// <remarks>for binary serialization</remarks>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the type GUID; base is passed false so a single GUID
      // precedes the whole object.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      // Each string carries a character-count length prefix, and ReadString must use the same size
      // type to stay in step.
      BinaryUtil.WriteString(_timeDimensionName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_timeDimensionFormat, writer, BinaryUtil.StringSizeType.CharacterCount);

    }
    #endregion
    /// <summary>
    /// This GUID tags the type in the binary stream ahead of its fields; changing it changes the
    /// binary form of every saved instance.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("64671313-21c3-46c0-bd15-604f36e596c0");

  }
}
