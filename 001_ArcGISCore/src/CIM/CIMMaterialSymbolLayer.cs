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
  /// CIM symbol layer that can be used to define the appearance of basic symbols
  /// </summary>
  /// <seealso cref="CIMSymbolLayer"/>
  ///
  /// This object can be constructed and passed as an argument to methods expecting it. i.e. new CIMMaterialSymbolLayer() { ...}.
  /// 
  public class CIMMaterialSymbolLayer : CIMSymbolLayer
  {
    #region Public Properties

    private const string _xml_element_Color = "Color";
    private const string _xml_element_MaterialMode = "MaterialMode";

      /// <summary>
    /// Gets or sets the color of the layer. The color should be defined in the layer's color space, see <see cref="CIMSymbolLayer.ColorLayerColorSpace"/>, no conversion will be done.
    /// </summary>
    public CIMColor Color
    {
      get { return _color; }
      set
      {
        _color = value;
        RaisePropertyChanged(_xml_element_Color);
      }
    }

    /// <summary>
    /// Gets or sets the MaterialMode
    /// </summary>
    public MaterialMode MaterialMode
    {
      get { return _materialMode; }
      set
      {
        _materialMode = value;
        RaisePropertyChanged(_xml_element_MaterialMode);
      }
    }
    #endregion

    #region Xml Read/Write
    /// <summary>Reads CIM members for objects inheriting from CIMMaterialSymbolLayer.</summary>
    /// <param name="reader">See <see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlreader"/></param>
    /// <returns>True if the element was read, otherwise false if we don't recognize the xml element.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_Color)
      {
        _color = XmlReaderExtensions.ReadCIMElement<ArcGIS.Core.CIM.CIMColor>(reader);
        return true;
      }
      if (reader.Name == _xml_element_MaterialMode)
      {
        _materialMode = XmlReaderExtensions.ReadBasicElement<ArcGIS.Core.CIM.MaterialMode>(reader);
        return true;
      }
      return false;
    }

    /// <summary>Write all the CIM members defined in CIMMaterialSymbolLayer to the XmlWriter.</summary>
    /// <param name="writer">
    /// See <see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlwriter"/>"/>
    /// </param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.CIMColor>(writer, _xml_element_Color, _color);
      XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.MaterialMode>(writer, _xml_element_MaterialMode, _materialMode);
    }
    #endregion

    #region Json Read/Write
    private const string _json_property_color = "color";
    private const string _json_property_materialMode = "materialMode";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_color, _color, settings);
      // The mode is stored by member name and is written even at its default. Renaming a
      // MaterialMode member therefore changes the JSON.
      jObject[_json_property_materialMode] = _materialMode.ToString();
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // The field is assigned outright rather than through a ref, so the returned value replaces
      // whatever color was set before.
      _color = ProJsonUtils.TryGetCIMColorMember(jObject, _json_property_color, settings);
      jObject.TrySetEnumMember(_json_property_materialMode, ref _materialMode);
    }

    /// <summary>
    /// Create an instance of CIMMaterialSymbolLayer from JSON
    /// </summary>
    /// <param name="json">JSON of a CIMMaterialSymbolLayer</param>
    /// <param name="settings">Settings that control deserialization</param>
    /// <returns>Instance of CIMMaterialSymbolLayer or null</returns>
    public static CIMMaterialSymbolLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMMaterialSymbolLayer>(json, settings);
    }

    /// <summary>
    /// Create a JSON representation of CIMMaterialSymbolLayer
    /// </summary>
    /// <param name="settings">Settings that control serialization</param>
    /// <returns>JSON string</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this instance of CIMMaterialSymbolLayer to do Json round tripping.
    /// This is slow. 
    /// We know this.
    /// If you need this to perform - hand code it.
    /// Otherwise live with it.
    /// </summary>
    public CIMMaterialSymbolLayer Clone()
    {
      // The clone copies only what the JSON Serialize and Deserialize pair carries. A new member
      // left out of them is lost in the clone.
      return ProJsonUtils.Clone<CIMMaterialSymbolLayer>(this);
    }
    #endregion

    #region Binary Read/Write

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The 'as' cast turns a stored object of another type into null instead of throwing.
      _color = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      // The mode is read as a raw Int32 and cast without a range check. The numeric values of the
      // MaterialMode members are therefore part of the binary format.
      _materialMode = (MaterialMode)reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID goes out once, at the front, and base levels are called with false so they add
      // none. Deserialize does not read it back, so the reader must already be past it when
      // Deserialize runs.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObject(_color, writer);
      writer.Write(Convert.ToInt32(_materialMode));
    }
    #endregion

  #region Fields
    CIMColor _color;
    /// <summary>
    /// Multiply applies to new objects and to XML input that has no MaterialMode element, because
    /// fields change only when their element is found.
    /// </summary>
    private MaterialMode _materialMode = MaterialMode.Multiply;
    /// <summary>
    /// This is the type tag written ahead of the binary fields. It must stay fixed for stored data
    /// to match this class.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0x480D2FE5u, (ushort)0xEF15, (ushort)0x497F, 0x8C, 0x0B, 0x66, 0xCD, 0xE7, 0x54, 6, 9);
    #endregion

  }
}
