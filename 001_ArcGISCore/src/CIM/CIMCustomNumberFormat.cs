/*
 * Extends the number format with one free-form format string and carries it through XML, JSON and
 * a binary stream after the inherited fields. The string is stored as given, with no parsing or
 * checks, and starts as null. Every path handles the base class first and this string last, and
 * the binary read depends on that exact order.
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
  public partial class CIMCustomNumberFormat : CIMNumberFormat
  {
    #region Member variables
    private const string _xml_element_FormatString = "FormatString";

    private const string _json_property_formatString = "formatString";

    private string _formatString = null;
    #endregion

    #region Member properties
    public string FormatString
    {
      get { return _formatString; }
      set
      {
        _formatString = value;
        // Fires on every assignment, including null or a value equal to the current one, under the
        // name FormatString, which is both the XML element name and the property name.
        RaisePropertyChanged(_xml_element_FormatString);
      }
    }
    #endregion

    #region XML
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_FormatString)
      {
        _formatString = (string)reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_FormatString, _formatString);
    }

    #endregion

    #region JSON        

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);        
      jObject.AddValueProperty(_json_property_formatString, _formatString, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Passed by ref so the helper can assign the string field directly.
      jObject.TrySetSimpleMember(_json_property_formatString, ref _formatString);
    }

    /// <summary>
    /// Convert from JSON string
    /// </summary>
    /// <param name="settings">Optional</param>
    /// <param name="json"> the JSON string <see cref="ToJson(JsonSerializationSettings)"/>
    /// <returns></returns>
    public static CIMCustomNumberFormat FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMCustomNumberFormat>(json, settings);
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
    /// Hides the inherited Clone, so a CIMCustomNumberFormat reference gets a copy of this type
    /// from ProJsonUtils, while a base-class reference still runs the base Clone.
    /// </summary>
    public new CIMCustomNumberFormat Clone()
    {
      return ProJsonUtils.Clone<CIMCustomNumberFormat>(this);
    }

    #endregion

    #region binary
    #region CYA-GEN

    internal static System.Guid CLSID { get; } = new System.Guid(2462832845, 52944, 16462, 167, 139, 196, 117, 106, 32, 130, 142);

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // Read with the same CharacterCount size rule that Serialize writes with; if the two rules
      // differed, the string and anything after it would be read from the wrong bytes.
      _formatString = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID is written only when this object begins the record; the base fields follow
      // without a GUID of their own, and the string comes last.
      if (writeCLSID)
      {
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_formatString, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion CYA-GEN
    #endregion
  }
}
