using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Structure determining if an override set should be used. If value is false, then the override set should not be used. Used to enable/disable override sets during rendering.
  /// </summary>
#if NONAMESPACECOLLISION
  [InternalName("LayerOverrideSet")]
#endif
  public class CIMLayerOverrideSet : CIMObject
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CIMLayerOverrideSet"/> class.
    /// </summary>
    public CIMLayerOverrideSet() { }
    internal static System.Guid CLSID { get; } = new System.Guid("BCBC761C-25F6-4F29-95BC-BF6EFD631DCF");    private const string _xml_element_LayerURI = "LayerURI";
    private const string _xml_element_Value = "Value";

    private const string _json_property_layerURI = "layerURI";
    private const string _json_property_value = "value";

#region Access to property variables
    private string _layerURI;
    /// <summary>
    /// A string uniquely identifying the data object this application of the CIMLayerOverrideSet is targeted at. An empty string indicates it applies to the parent CIMLayer.
    /// </summary>
    public string LayerURI
    {
      get { return _layerURI; }
      set
      {
        _layerURI = value;
        RaisePropertyChanged(_xml_element_LayerURI);
      }
    }
    private bool _value = true;
    /// <summary>
    /// A value determining if this override set should be used. If value is false, then the override set should not be used. An entry of true or none indicates the set should be used.
    /// </summary>
    public bool Value
    {
      get { return _value; }
      set
      {
        _value = value;
        RaisePropertyChanged(_xml_element_Value);
      }
    }
#endregion

#region XML Reading & Writing
    // =====================================================================================

    /// <summary>
    /// Reads the XML element.
    /// </summary>
    /// <param name="reader">XmlReader</param>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      else if (reader.Name == _xml_element_LayerURI)
      {
        _layerURI = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_Value)
      {
        _value = reader.ReadBasicElement<bool>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Writes the XML elements.
    /// </summary>
    /// <param name="writer">XmlWriter</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_LayerURI, _layerURI);
      writer.WriteElement(_xml_element_Value, _value);
    }
    #endregion

#region JSON Serialization
    // =====================================================================================

    /// <summary>
    /// Serializes the specified .NET CIM object into a JSON instance.
    /// </summary>
    /// <param name="jObject">Newtonsoft.Json.Linq.JObject</param>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_layerURI, _layerURI);
      jObject.AddValueProperty(_json_property_value, _value, true, settings);
    }

    /// <summary>
    /// Deserializes the specified JSON instance into a .NET CIM object.
    /// </summary>
    /// <param name="jObject">Newtonsoft.Json.Linq.JObject</param>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_layerURI, ref _layerURI);
      jObject.TrySetSimpleMember(_json_property_value, ref _value);
    }

    /// <summary>
    /// Deserializes a JSON string into a .NET CIM object.
    /// </summary>
    /// <param name="json">A JSON representation of a CIM object.</param>
    /// <param name="settings">An optional JsonDeserializationSettings object.</param>
    /// <returns>The CIMObject.</returns>
    /// <exception cref="System.ArgumentException">If the JSON does not represent a CIM object of this type.</exception>
    /// <exception cref="System.ArgumentNullException">If the JSON string is null.</exception>
    /// <exception cref="Newtonsoft.Json.JsonSerializationException">If the JSON string is malformed.</exception>
    /// <exception cref="ArcGIS.Core.CoreException">Object is not compatible with the current SDK version (core libs)</exception>
    /// <remarks>
    /// <para>This method assumes that the specified string has the expected CIM JSON structure
    /// {<br />
    /// +    "type": "CIMLayerOverrideSet", ...<br />
    /// +}</para>
    /// </remarks>
    public static CIMLayerOverrideSet FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMLayerOverrideSet>(json, settings);
    }

    /// <summary>
    /// Serializes the CIM object into a JSON string.
    /// </summary>
    /// <param name="settings">An optional JsonSerializationSettings object.</param>
    /// <returns>A JSON string that represents a JSON instance of the CIM object.</returns>
    /// <exception cref="Newtonsoft.Json.JsonSerializationException">If the JSON string is malformed.</exception>
    /// <exception cref="ArcGIS.Core.CoreException">Object is not compatible with the current SDK version (core libs)</exception>
    /// <remarks>This method serializes the CIM object with the CIM type of this CIM class.</remarks>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clones a CIM object.
    /// </summary>
    /// <returns>Clone of the CIM object.</returns>
    public CIMLayerOverrideSet Clone()
    {
      return (CIMLayerOverrideSet)ProJsonUtils.Clone(this);
    }

    #endregion

#region Binary
    // =====================================================================================

    /// <summary>
    /// Deserializes the specified binary reader into a .NET CIM object.
    /// </summary>
    /// <param name="reader">Binary reader.</param>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _layerURI = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _value = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader);
    }

    /// <summary>
    /// Serializes the specified .NET CIM object into a binary writer.
    /// </summary>
    /// <param name="writer">BinaryWriter</param>
    /// <param name="writeCLSID">If true writes the CLSID into the writer; if false does not.</param>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_layerURI, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteVariantBool(_value, writer);
    }
    #endregion
  }
}
