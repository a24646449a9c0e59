using System;
using System.Xml;
using From=ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

using ArcGIS.Shared.Internal.CIM;

using System.IO;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a tiled service layer.
  /// </summary>
  public partial class CIMTiledServiceLayer : CIMServiceLayer
  {
    #region Public Properties

    /// <summary>
    /// URI of the feature layer associated with the tiled service.
    /// </summary>
    public string AssociatedFeatureLayerURI 
    {
      get
      {
        return _associatedFeatureLayerURI;
      }
      set
      {
        _associatedFeatureLayerURI = value;
        // The notification uses the XML element name rather than the property name.
        RaisePropertyChanged(_xml_element_AssociatedFeatureLayerURI);
      }
    }

    #endregion

    #region Private Variables
    private const string _xml_element_AssociatedFeatureLayerURI = "AssociatedFeatureLayerURI";
    private const string _json_property_associatedFeatureLayerURI = "associatedFeatureLayerURI";
    private string _associatedFeatureLayerURI;
    #endregion

    #region IXmlSerializable interface
    /// <summary>
    /// Overrideable function for partially handling XML serailization.
    /// Handling code is auto-generated.
    /// </summary>
    /// <param name="reader">XmlReader.</param>
    /// <returns>returns true if XML was successfully handled</returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // call base (if appropriate) and return if handled
      if (base.ReadXmlElement(reader))
        return true;

      // test the current element name 
      // and read appropriately
      if(reader.Name == _xml_element_AssociatedFeatureLayerURI) 
      {
          // Loading from XML sets the field without raising a change notification.
          _associatedFeatureLayerURI = reader.ReadBasicElement<string>();
          return true;
      }

      return false;
    }

    /// <summary>
    /// Overrideable function for partially handling XML serailization.
    /// Handling code is auto-generated.
    /// </summary>
    /// <param name="writer">XmlWriter.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // call base
      base.WriteXmlElements(writer);

      // write all the members
	    writer.WriteElement(_xml_element_AssociatedFeatureLayerURI, _associatedFeatureLayerURI);
    }
    #endregion

    #region IJSONSerializable
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Written after the base members, so the base data comes first.
      jObject.AddValueProperty(_json_property_associatedFeatureLayerURI, _associatedFeatureLayerURI);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // If the JSON has no such property, the current value stays unchanged.
      jObject.TrySetSimpleMember(_json_property_associatedFeatureLayerURI, ref _associatedFeatureLayerURI);
    }

    /// <summary>
    /// Serializes a JSON string into a new CIMTiledServiceLayer structure.
    /// </summary>
    /// <param name="json">The JSON string containing data to fill the new CIMTiledServiceLayer.</param>
    /// <param name="settings">Optional deserialization settings.</param>
    /// <returns>The new CIMTiledServiceLayer, or null if the JSON string does not contain valid CIM
    /// data.</returns>
    public static CIMTiledServiceLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMTiledServiceLayer>(json, settings);
    }

    /// <summary>
    /// Serializes the current object to a JSON string using the specified settings.
    /// </summary>
    /// <param name="settings">Optional serialization settings.</param>
    /// <returns>A JSON string containing the serialized object data.</returns>

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Clone
    /// <summary>
    /// Creates a deep copy of an object.
    /// </summary>
    /// 
    /// <returns> 
    /// A copy of the current object with all the same properties as original instance.
    /// </returns>
    public CIMTiledServiceLayer Clone()
    {
        // The copy is made by a JSON round trip and holds only what Serialize writes.
        return ProJsonUtils.Clone<CIMTiledServiceLayer>(this);
    }    
    #endregion

    #region BinaryDeserialization
    /// <summary>
    /// Overrideable function for partially handling binary deserialization.
    /// Handling code is auto-generated.
    /// </summary>
    /// <param name="reader">BinaryReader.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);


      // This must be read after the base data, in the same position where Serialize writes it.
      _associatedFeatureLayerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion

    #region BinarySerialization
    /// <summary>
    /// Overrideable function for partially handling binary serialization.
    /// Handling code is auto-generated.
    /// </summary>
    /// <param name="writer">BinaryWriter.</param>
    /// <param name="writeCLSID">If true writes the CIMObject CLSID into the stream. Defaults to true.</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost object writes its class id; the base is called with false.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      // The string is stored with a character count, and ReadString reads it with the same size
      // type.
      BinaryUtil.WriteString(_associatedFeatureLayerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Creates a new CIMTiledServiceLayer object with default values.
    /// </summary>
    public CIMTiledServiceLayer() {}

    #endregion
    internal new static Guid CLSID { get; } = new Guid(0xF0DB51A1, 0x8F30, 0x4E4B, 0x81, 0x58, 0xCE, 0x1B, 0x22, 0x6C, 0x68, 0xC8);
  }
}
