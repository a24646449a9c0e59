/*
 * Holds the two flags of an angle number format and carries them through XML, JSON and a binary
 * stream, on top of the inherited numeric-format fields. Every XML, JSON and binary override calls
 * the base class first and then handles AngleInDegrees followed by DisplayDegrees, so base data
 * comes before these flags. Both flags start true, and a new instance keeps those values until a
 * setter or one of the readers changes them.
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
  /// <summary> Represents an angle number format.</summary>
  public partial class CIMAngleFormat : CIMNumericFormatBase
  {
    #region Member variables
    /// <summary>
    /// Each XML element name is also the name passed to RaisePropertyChanged and equals its
    /// property name, so renaming a constant changes both the XML tag and the change-notification
    /// name.
    /// </summary>
    private const string _xml_element_AngleInDegrees = "AngleInDegrees";
    private const string _xml_element_DisplayDegrees = "DisplayDegrees";

    private const string _json_property_angleInDegrees = "angleInDegrees";
    private const string _json_property_displayDegrees = "displayDegrees";

    private bool _angleInDegrees = true;
    private bool _displayDegrees = true;
    #endregion

    #region Member properties
    /// <summary>Flag if true then the angle is in degrees otherwise the angle angle is in gradian (i.e. 1 gradian = 0.9 degrees). The default is true (ie in degrees).</summary>        
    public bool AngleInDegrees
    {
      get { return _angleInDegrees; }
      set
      {
        _angleInDegrees = value;
        // Raised after the field is stored, so handlers that read AngleInDegrees see the new
        // value; the event fires even when the value did not change.
        RaisePropertyChanged(_xml_element_AngleInDegrees);
      }
    }

    /// <summary>Flag if true then display as degrees otherwise as a bearing. The default True.</summary>
    public bool DisplayDegrees
    {
      get { return _displayDegrees; }
      set
      {
        _displayDegrees = value;
        RaisePropertyChanged(_xml_element_DisplayDegrees);
      }
    }
    #endregion

    #region XML
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element, and only names it leaves unclaimed
      // are matched here; false tells the caller that neither flag matched.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_AngleInDegrees)
      {
        _angleInDegrees = (bool)reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_DisplayDegrees)
      {
        _displayDegrees = (bool)reader.ReadBasicElement<bool>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_AngleInDegrees, _angleInDegrees);
      writer.WriteElement(_xml_element_DisplayDegrees, _displayDegrees);
    }

    #endregion

    #region JSON        

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);        
      jObject.AddValueProperty(_json_property_angleInDegrees, _angleInDegrees, true, settings);
      jObject.AddValueProperty(_json_property_displayDegrees, _displayDegrees, true, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each flag is passed by ref so the helper can assign the field in place.
      jObject.TrySetSimpleMember(_json_property_angleInDegrees, ref _angleInDegrees);
      jObject.TrySetSimpleMember(_json_property_displayDegrees, ref _displayDegrees);
    }

    /// <summary>
    /// Convert from JSON string
    /// </summary>
    /// <param name="settings">Optional</param>
    /// <param name="json"> the JSON string <see cref="ToJson(JsonSerializationSettings)"/>
    /// <returns></returns>
    public static CIMAngleFormat FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMAngleFormat>(json, settings);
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
    /// Declared with new, so it hides the inherited Clone: through a CIMAngleFormat reference this
    /// runs and returns a typed copy made by ProJsonUtils, while through a base-class reference the
    /// base Clone runs.
    /// </summary>
    public new CIMAngleFormat Clone()
    {
      return ProJsonUtils.Clone<CIMAngleFormat>(this);
    }

    #endregion

    #region binary
    #region CYA-GEN

    internal static System.Guid CLSID { get; } = new System.Guid(2604350116, 23750, 16536, 130, 199, 175, 203, 112, 238, 221, 3);

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // Reads must follow the write order in Serialize exactly: base fields, then AngleInDegrees,
      // then DisplayDegrees; because both are booleans, swapping the two lines would exchange the
      // flags without any error.
      _angleInDegrees = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
      _displayDegrees =  ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the GUID, and the base is called with false, so one GUID
      // heads the record; Deserialize starts after it, so the stream's reader has to consume that
      // GUID first.
      if (writeCLSID)
      {
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_angleInDegrees, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_displayDegrees, writer);
    }

    #endregion CYA-GEN
    #endregion
  }
}
