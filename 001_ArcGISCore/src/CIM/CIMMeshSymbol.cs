using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Shared.Internal.CIM;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM Symbol for drawing MultiPatches (3D Meshes).
  /// </summary>
  /// <seealso cref="CIMMultiLayerSymbol"/>
  ///
  /// This object can be constructed and passed as an argument to methods expecting it. i.e. new CIMMeshSymbol() { ...}.
  /// 
  public class CIMMeshSymbol : CIMMultiLayerSymbol
  {
    #region Public Properties

    private const string _xml_element_AnimatedSymbolProperties = "AnimatedSymbolProperties";

    private CIMAnimatedSymbolProperties _animatedSymbolProperties;

    /// <summary>
    /// Animated symbol properties.
    /// </summary>
    public CIMAnimatedSymbolProperties AnimatedSymbolProperties
    {
      get { return _animatedSymbolProperties; }
      set
      {
        _animatedSymbolProperties = value;
        // Only replacing the whole object raises a notice. Changes made inside the current
        // CIMAnimatedSymbolProperties do not pass through this setter.
        RaisePropertyChanged(_xml_element_AnimatedSymbolProperties);
      }
    }
    #endregion

    #region Xml Read/Write
    /// <summary>Reads CIM members for objects inheriting from CIMMeshSymbol.</summary>
    /// <param name="reader">See <see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlreader"/></param>
    /// <returns>True if the element was read, otherwise false if we don't recognize the xml element.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The multi-layer base gets the first chance at each element. False reports an element
      // nobody recognises.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_AnimatedSymbolProperties)
      {
        _animatedSymbolProperties = XmlReaderExtensions.ReadCIMElement<ArcGIS.Core.CIM.CIMAnimatedSymbolProperties>(reader);
        return true;
      }
      return false;
    }

    /// <summary>Write all the CIM members defined in CIMMeshSymbol to the XmlWriter.</summary>
    /// <param name="writer">
    /// See <see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlwriter"/>"/>
    /// </param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.CIMAnimatedSymbolProperties>(writer, _xml_element_AnimatedSymbolProperties, _animatedSymbolProperties);
    }
    #endregion

    #region Json Read/Write
    private const string _json_property_animatedSymbolProperties = "animatedSymbolProperties";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_animatedSymbolProperties, _animatedSymbolProperties, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectMember(_json_property_animatedSymbolProperties, ref _animatedSymbolProperties, settings);
    }

    /// <summary>
    /// Create an instance of CIMMeshSymbol from JSON
    /// </summary>
    /// <param name="json">JSON of a CIMMeshSymbol</param>
    /// <param name="settings">Settings that control deserialization</param>
    /// <returns>Instance of CIMMeshSymbol or null</returns>
    public static CIMMeshSymbol FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMMeshSymbol>(json, settings);
    }

    /// <summary>
    /// Create a JSON representation of CIMMeshSymbol
    /// </summary>
    /// <param name="settings">Settings that control serialization</param>
    /// <returns>JSON string</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this instance of CIMMeshSymbol to do Json round tripping.
    /// This is slow. 
    /// We know this.
    /// If you need this to perform - hand code it.
    /// Otherwise live with it.
    /// </summary>
    public CIMMeshSymbol Clone()
    {
      // The clone carries only members handled by the JSON Serialize and Deserialize pair. A
      // member added without JSON support is dropped.
      return ProJsonUtils.Clone<CIMMeshSymbol>(this);
    }
    #endregion

    #region Binary Read/Write

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // These properties are read after all base multi-layer data, matching the write order in
      // Serialize. The 'as' cast yields null for any other stored type.
      _animatedSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMAnimatedSymbolProperties;
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID is written once, ahead of everything, and base levels are told not to add theirs.
      // Deserialize does not read it, so the caller must have consumed it.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObject(_animatedSymbolProperties, writer);
    }
    #endregion

    /// <summary>
    /// This type tag precedes the binary fields and must stay fixed for stored data to map to this
    /// class.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0x983E2852u, (ushort)0xF5BF, (ushort)0x4E86, 189, 37, 254, 245, 139, 34, 28, 8);
  }
}
