/*
 * Adds a single date format string to the number format and moves it through XML, JSON and a
 * binary stream behind the inherited fields. The string is kept as given, with no parsing or
 * validation, and stays null until it is set or read. Each path calls the base class first and
 * handles Format last, and the binary reader depends on that exact order.
 */
using System;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  public partial class CIMDateFormat : CIMNumberFormat
  {
    #region Member variables
    private const string _xml_element_Format = "Format";

    private const string _json_property_format = "format";

    private string _format = null;
    #endregion

    #region Member properties
    public string Format
    {
      get { return _format; }
      set
      {
        _format = value;
        // The notification name is the XML element name, which matches the property name Format,
        // so listeners receive Format as the changed property.
        RaisePropertyChanged(_xml_element_Format);
      }
    }
    #endregion

    #region XML
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      // Matching is by element name, so this method does not itself depend on where Format appears
      // among the base elements.
      if (reader.Name == _xml_element_Format)
      {
        _format = (string)reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Format, _format);
    }

    #endregion

    #region JSON        

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);        
      jObject.AddValueProperty(_json_property_format, _format, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_format, ref _format);
    }

    /// <summary>
    /// Convert from JSON string
    /// </summary>
    /// <param name="settings">Optional</param>
    /// <param name="json"> the JSON string <see cref="ToJson(JsonSerializationSettings)"/>
    /// <returns></returns>
    public static CIMDateFormat FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMDateFormat>(json, settings);
    }

    /// <summary>
    /// Convert to a JSON string
    /// </summary>
    /// <param name="settings">Optional</param>
    /// <returns></returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Hides the inherited Clone: through a CIMDateFormat reference it yields a typed copy made by
    /// ProJsonUtils, and through a base reference the base Clone runs.
    /// </summary>
    public new CIMDateFormat Clone()
    {
      return ProJsonUtils.Clone<CIMDateFormat>(this);
    }

    #endregion

    #region binary
    #region CYA-GEN

    internal static System.Guid CLSID { get; } = new System.Guid(297588824, 31568, 20204, 163, 193, 167, 87, 161, 98, 118, 247);

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // Format is the last field of the record and is read with the same CharacterCount rule
      // Serialize writes with, so any change to one method has to be made in the other.
      _format = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost Serialize writes the GUID; passing false to the base keeps the record
      // to one GUID ahead of all the fields.
      if (writeCLSID)
      {
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_format, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion CYA-GEN
    #endregion
  }
}
