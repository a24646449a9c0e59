/*
 * Defines a CIM object that holds a reference to a binary resource as three members: a URI string,
 * a Data string and a nested CIMObject. Each member can be written and read as XML, JSON and
 * binary. In every format the base class members are handled first and the three members follow in
 * the same order: URI, Data, Object. The setters raise a change notice, but the XML, JSON and
 * binary readers assign the fields directly, so loading an instance raises none.
 */
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// a reference to a binary resource
  /// </summary>
  public class CIMBinaryReference : CIMObject
  {
    /// <summary>
    /// Backing fields for URI, Data and Object. All three read paths write to these fields directly
    /// and skip the property setters.
    /// </summary>
    private string _uRI;
    private string _data;
    private CIMObject _object;

    public CIMBinaryReference()
    {
    }

    internal static Guid CLSID { get; } = new Guid("11a79423-7552-44cf-bcf7-40d4e4413283");

    public string URI
    {
      get { return _uRI; }
      // The setter stores the value and then raises a change notice named after the XML element,
      // which is spelled the same as the property. It does not compare against the old value, so
      // assigning the same value again still raises the notice.
      set
      {
        _uRI = value;
        RaisePropertyChanged(_xml_element_URI);
      }
    }

    public string Data
    {
      get { return _data; }
      set
      {
        _data = value;
        RaisePropertyChanged(_xml_element_Data);
      }
    }

    /// <summary>
    /// The nested object may be any CIMObject subtype, so each format goes through the CIM-object
    /// helpers rather than the helpers used for simple values.
    /// </summary>
    public CIMObject Object
    {
      get { return _object; }
      set
      {
        _object = value;
        RaisePropertyChanged(_xml_element_Object);
      }
    }

    #region Xml Support

    #region Member Names

    private const string _xml_element_URI = @"URI";
    private const string _xml_element_Data = @"Data";
    private const string _xml_element_Object = @"Object";

    #endregion

    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at each element. A true result means the element was
      // consumed here or further up; false tells the caller that the element is not one of this
      // class's members.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_URI)
      {
        this._uRI = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Data)
      {
        this._data = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Object)
      {
        this._object = reader.ReadCIMElement<CIMObject>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// The base elements are written first and then URI, Data and Object. Reading matches elements
    /// by name, so it does not depend on this order.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement<string>(_xml_element_URI, this._uRI, false);
      writer.WriteElement<string>(_xml_element_Data, this._data, false);
      writer.WriteElement<CIMObject>(_xml_element_Object, this._object, false);
    }

    #endregion

    #region Json Support

    #region Member Names

    private const string _json_property_uRI = @"uRI";
    private const string _json_property_data = @"data";
    private const string _json_property_object = @"object";

    #endregion

    internal override void Serialize(JObject jsonObject, JsonSerializationSettings settings)
    {
      base.Serialize(jsonObject, settings);

      // The JSON names are the lower-camel forms "uRI", "data" and "object", which differ from the
      // XML element names. Renaming one of these constants changes the format and breaks existing
      // documents.
      jsonObject.AddValueProperty(_json_property_uRI, _uRI, true);
      jsonObject.AddValueProperty(_json_property_data, _data, true);
      jsonObject.AddCIMObjectProperty(_json_property_object, _object, settings);
    }

    internal override void Deserialize(JObject jsonObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jsonObject, settings);

      jsonObject.TrySetSimpleMember<string>(_json_property_uRI, ref _uRI);
      jsonObject.TrySetSimpleMember<string>(_json_property_data, ref _data);
      jsonObject.TrySetCIMObjectMember<CIMObject>(_json_property_object, ref _object, settings);
    }

    /// <summary>
    /// Deserialize a JSON string into a new instance of CIMBinaryReference
    /// </summary>
    /// <param name="json">JSON string representation of the target object</param>
    /// <param name="settings">Optional <see cref="JsonDeserializationSettings"/> to control deserialization</param>
    public static new CIMBinaryReference FromJson([NotNull] string json, [AllowNull] JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMBinaryReference>(json, settings);
    }

    /// <summary>
    /// Serialize a CIMBinaryReference to a JSON representation
    /// </summary>
    /// <param name="settings">Optional <see cref="JsonSerializationSettings"/> to control serialization</param>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create a copy of this CIMBinaryReference
    /// </summary>
    public new CIMBinaryReference Clone()
    {
      // Declared with new, so this hides the base Clone instead of overriding it. A call made
      // through a CIMObject reference reaches the base version.
      return ProJsonUtils.Clone<CIMBinaryReference>(this);
    }
    #endregion

    #region Povider Support



    internal override void Deserialize(BinaryReader reader)
    {
      // The binary layout is positional and must match Serialize exactly: base data, URI, Data,
      // then the nested object. The CLSID is not read here, so the caller must already have
      // consumed it.
      base.Deserialize(reader);
      _uRI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _data = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _object = reader.ReadCIMObject();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)//CIMBinaryReference
    {
      // Only the outermost call writes its CLSID. The base is called with false, so a stream holds
      // one GUID followed by the base data and this class's fields.
      if (writeCLSID)
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_uRI, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_data, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_object, writer);
    }

    #endregion

  }
}
