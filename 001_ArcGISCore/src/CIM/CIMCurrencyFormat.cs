/*
 * Adds no fields to its number-format base; the XML and JSON overrides only call the base, and the
 * binary Serialize adds nothing but this type's GUID ahead of the base fields. A currency format
 * therefore carries exactly the inherited data, and only its type sets it apart, both in the
 * binary stream and in the typed results of FromJson and Clone.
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
  /// <summary> Represents a currency format.</summary>
    public partial class CIMCurrencyFormat : CIMNumberFormat
  {
    #region Member variables

    #endregion

    #region Member properties
    #endregion

    #region XML
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Returns the base result as is, because no currency-specific element names exist to match.
      if (base.ReadXmlElement(reader))
        return true;
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
    }

    #endregion

    #region JSON        

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);        
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
    }

    /// <summary>
    /// Convert from JSON string
    /// </summary>
    /// <param name="settings">Optional</param>
    /// <param name="json"> the JSON string <see cref="ToJson(JsonSerializationSettings)"/>
    /// <returns></returns>
    public static CIMCurrencyFormat FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMCurrencyFormat>(json, settings);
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
    /// This hides the inherited Clone: the static type of the reference picks which Clone runs, and
    /// this one returns a copy typed as CIMCurrencyFormat.
    /// </summary>
    public Core.CIM.CIMCurrencyFormat Clone()
    {
      return ProJsonUtils.Clone<Core.CIM.CIMCurrencyFormat>(this);
    }

    #endregion

    #region binary
    #region CYA-GEN

    /// <summary>
    /// This GUID is the only data the binary form adds; Serialize writes it and then calls the base
    /// with false, so the base does not add a second GUID.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(3180683164, 47533, 16537, 153, 81, 25, 196, 37, 135, 83, 33);

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
    }

    #endregion CYA-GEN
    #endregion
  }
}
