using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Xml = System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Video data connection
  /// </summary>
  /// <remarks><para>When dealing with CIM objects as a collection the developer should use type (e.g. CIMLayerDocument). The class hierarchy should be used when developing a function that can deal with multiple types of objects (e.g. CIMLayer among others).</para>&#xA;</remarks>
  public class CIMVideoDataConnection : CIMDataConnection
  {
    #region XML Element Strings
    private const string _xml_element_URI = "URI";
    private const string _xml_element_Anonymous = "Anonymous";
    #endregion

    #region JSON Strings
    private const string _json_property_uRI = "uRI";
    private const string _json_property_anonymous = "anonymous";
    #endregion

    #region Introduced constructors
    /// <summary>
    /// Initialize an instance of a <c cref="CIMVideoDataConnection">CIMVideoDataConnection</c> class
    /// </summary>
    public CIMVideoDataConnection() { }
    #endregion

    #region Public Properties
    private string _uRI;
    /// <summary>
    /// Connection URI
    /// </summary>
    /// <remarks><para>When dealing with CIM objects as a collection the developer should use type (e.g. CIMLayerDocument). The class hierarchy should be used when developing a function that can deal with multiple types of objects (e.g. CIMLayer among others).</para>&#xA;</remarks>
    public string URI
    {
      get { return _uRI; }
      set
      {
        _uRI = value;
        // The notification carries the XML element name, which here matches the property name.
        RaisePropertyChanged(_xml_element_URI);
      }
    }

    /// <summary>
    /// Defaults to true, so a connection counts as anonymous unless a source sets Anonymous to
    /// false.
    /// </summary>
    private bool _anonymous = true;
    /// <summary>
    /// Anonymous
    /// </summary>
    /// <remarks><para>When dealing with CIM objects as a collection the developer should use type (e.g. CIMLayerDocument). The class hierarchy should be used when developing a function that can deal with multiple types of objects (e.g. CIMLayer among others).</para>&#xA;</remarks>
    public bool Anonymous
    {
      get { return _anonymous; }
      set
      {
        _anonymous = value;
        RaisePropertyChanged(_xml_element_Anonymous);
      }
    }
    #endregion

    #region ReadXmlElement
    /// <summary>
    /// Reads the XML element which gets serialized by WriteXmlElements
    /// </summary>
    /// <param name="reader">XML reader to read the elements</param>
    /// <returns><c>true</c> if the property read the element; <c>false</c> otherwise</returns>
    protected override bool ReadXmlElement(Xml.XmlReader reader)
    {
      // The base class gets the first chance at each element, so an element name it handles is
      // never read as one of these properties.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }
      else if (reader.Name == _xml_element_URI)
      {
        // Assigning the field directly skips RaisePropertyChanged, so loading from XML raises no
        // change notifications.
        _uRI = reader.ReadBasicElement<string>();
        return true;
      }
      else if (reader.Name == _xml_element_Anonymous)
      {
        _anonymous = reader.ReadBasicElement<bool>();
        return true;
      }
      else
      {
        // Returning false tells the caller this element belongs to none of the known properties.
        return false;
      }
    }
    #endregion

    #region WriteXmlElements
    /// <summary>
    /// Writes all the XML elements with simple values
    /// </summary>
    /// <param name="writer">XML writer</param>
    protected override void WriteXmlElements(Xml.XmlWriter writer)
    {
      // The order of the XML elements follows the order of the calls here: base elements first,
      // then URI, then Anonymous.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_URI, _uRI);
      writer.WriteElement(_xml_element_Anonymous, _anonymous);
    }
    #endregion

    #region Serialize To JSON Methods

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_uRI, _uRI, true);
      jObject.AddValueProperty(_json_property_anonymous, _anonymous, true, settings);
    }

    #endregion

    #region Deserialize From JSON Methods
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // A missing property leaves the field as it was, so an absent "anonymous" keeps the default
      // of true rather than becoming false.
      JsonUtils.TrySetSimpleMember(jObject, _json_property_uRI, ref _uRI);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_anonymous, ref _anonymous);
    }
    #endregion

    #region Public Static De/Serialization Methods
    /// <summary>
    /// Deserializes a JSON value to a CIM object
    /// </summary>
    /// <param name="json">JSON value</param>
    /// <param name="settings">Deserialization settings</param>
    /// <returns>CIM object deserialized from JSON value</returns>
    public static new CIMVideoDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMVideoDataConnection>(json, settings);
    }

    /// <summary>
    /// Serializes this CIM object to a JSON value
    /// </summary>
    /// <param name="settings">Serialization settings</param>
    /// <returns>JSON value serialized from this CIM object</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Returns a deep copy of this <c cref="CIMVideoDataConnection">CIMVideoDataConnection</c> class
    /// </summary>
    public new CIMVideoDataConnection Clone() => ProJsonUtils.Clone(this);
    #endregion

    #region De/Serialize Binary Methods
    /// <summary>
    /// Fields are read in the same order Serialize writes them, base first, then URI, then
    /// Anonymous; changing the order on one side only misaligns every later field.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _uRI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _anonymous = reader.ReadVariantBool(true);
    }

    /// <summary>
    /// The CLSID is written only at the outermost level, so base.Serialize gets false and the type
    /// tag appears once, ahead of all fields.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        writer.WriteGuid(CLSID);
      base.Serialize(writer, false);
      writer.WriteString(_uRI, BinaryUtil.StringSizeType.CharacterCount);
      writer.WriteVariantBool(_anonymous);
    }
    #endregion

    /// <summary>
    /// This identifies the type in the binary form; changing it makes existing binary data map to a
    /// different type or none.
    /// </summary>
    internal new static Guid CLSID { get; } =  new Guid(0x1FB25519, 0x0F12, 0x4077, 0xB6, 0xA1, 0x61, 0xC0, 0xC3, 0x2D, 0x66, 0x86);
  }
}
