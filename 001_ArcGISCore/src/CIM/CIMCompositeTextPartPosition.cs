using System;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIM composite text part position
  /// </summary>
  public class CIMCompositeTextPartPosition : CIMObject
  {
    /// <summary>
    /// Horizontal alignment of the part.
    /// </summary>
    public HorizontalAlignment HorizontalAlignment
    {
      get { return _horizontalAlignment; }
      set
      {
        _horizontalAlignment = value;
        RaisePropertyChanged(_xml_element_HorizontalAlignment);
      }
    }

    /// <summary>
    /// Vertical alignment of the part.
    /// </summary>
    public VerticalAlignment VerticalAlignment
    {
      get { return _verticalAlignment; }
      set
      {
        _verticalAlignment = value;
        RaisePropertyChanged(_xml_element_VerticalAlignment);
      }
    }

    /// <summary>
    /// Horizontal offset from the anchor point. 
    /// </summary>
    public double XOffset
    {
      get { return _xOffset; }
      set
      {
        _xOffset = value;
        RaisePropertyChanged(_xml_element_XOffset);
      }
    }

    /// <summary>
    /// Vertical offset from the anchor point.
    /// </summary>
    public double YOffset
    {
      get { return _yOffset; }
      set
      {
        _yOffset = value;
        RaisePropertyChanged(_xml_element_YOffset);
      }
    }

    /// <summary>
    /// Split offset used when text is split.
    /// </summary>
    public double SplitOffset
    {
      get { return _splitOffset; }
      set
      {
        _splitOffset = value;
        RaisePropertyChanged(_xml_element_SplitOffset);
      }
    }

    /// <summary>
    /// True to allow this part to extend the callout box for text that gets drawn outside the boundary of the callout box.
    /// </summary>
    public bool IsPartWithinCalloutBox
    {
      get { return _isPartWithinCalloutBox; }
      set
      {
        _isPartWithinCalloutBox = value;
        RaisePropertyChanged(_xml_element_IsPartWithinCalloutBox);
      }
    }

    #region Xml Serialization constants

    private const string _xml_element_HorizontalAlignment = "HorizontalAlignment";  // CIMHorizontalAlignment
    private const string _xml_element_VerticalAlignment = "VerticalAlignment";  // CIMVerticalAlignment
    private const string _xml_element_XOffset = "XOffset";  // double
    private const string _xml_element_YOffset = "YOffset";  // double
    private const string _xml_element_SplitOffset = "SplitOffset";  // double
    private const string _xml_element_IsPartWithinCalloutBox = "IsPartWithinCalloutBox";  // bool
    #endregion

    #region JSON Serialization properties

    private const string _json_property_horizontalAlignment = "horizontalAlignment";  // CIMHorizontalAlignment
    private const string _json_property_verticalAlignment = "verticalAlignment";  // CIMVerticalAlignment
    private const string _json_property_xOffset = "xOffset";  // double
    private const string _json_property_yOffset = "yOffset";  // double
    private const string _json_property_splitOffset = "splitOffset";  // double
    private const string _json_property_isPartWithinCalloutBox = "isPartWithinCalloutBox";  // bool
    #endregion

    private HorizontalAlignment _horizontalAlignment = HorizontalAlignment.Center;
    private VerticalAlignment _verticalAlignment = VerticalAlignment.Bottom;
    private double _xOffset = default(double);
    private double _yOffset = default(double);
    private double _splitOffset = default(double);
    private bool _isPartWithinCalloutBox = default(bool);

    #region Xml Serialization

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_HorizontalAlignment) { _horizontalAlignment = reader.ReadBasicElement<HorizontalAlignment>(); return true; }
      if (reader.Name == _xml_element_VerticalAlignment) { _verticalAlignment = reader.ReadBasicElement<VerticalAlignment>(); return true; }
      if (reader.Name == _xml_element_XOffset) { _xOffset = reader.ReadBasicElement<double>(); return true; }
      if (reader.Name == _xml_element_YOffset) { _yOffset = reader.ReadBasicElement<double>(); return true; }
      if (reader.Name == _xml_element_SplitOffset) { _splitOffset = reader.ReadBasicElement<double>(); return true; }
      if (reader.Name == _xml_element_IsPartWithinCalloutBox) { _isPartWithinCalloutBox = reader.ReadBasicElement<bool>(); return true; }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_HorizontalAlignment, _horizontalAlignment, false);
      writer.WriteElement(_xml_element_VerticalAlignment, _verticalAlignment, false);
      writer.WriteElement(_xml_element_XOffset, _xOffset, false);
      writer.WriteElement(_xml_element_YOffset, _yOffset, false);
      writer.WriteElement(_xml_element_SplitOffset, _splitOffset, false);
      writer.WriteElement(_xml_element_IsPartWithinCalloutBox, _isPartWithinCalloutBox, false);
    }
    #endregion

#region JSON Serialization
#if NUJSON || NEWTONSOFTJSON 
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject[_json_property_horizontalAlignment] = _horizontalAlignment.ToString();
      jObject[_json_property_verticalAlignment] = _verticalAlignment.ToString();
      jObject.AddValueProperty(_json_property_xOffset, _xOffset, 0d, settings);
      jObject.AddValueProperty(_json_property_yOffset, _yOffset, 0d, settings);
      jObject.AddValueProperty(_json_property_splitOffset, _splitOffset, 0d, settings);
      jObject.AddValueProperty(_json_property_isPartWithinCalloutBox, _isPartWithinCalloutBox, false, settings);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetEnumMember<HorizontalAlignment>(_json_property_horizontalAlignment, ref _horizontalAlignment);
      jObject.TrySetEnumMember<VerticalAlignment>(_json_property_verticalAlignment, ref _verticalAlignment);
      jObject.TrySetSimpleMember<double>(_json_property_xOffset, ref _xOffset);
      jObject.TrySetSimpleMember<double>(_json_property_yOffset, ref _yOffset);
      jObject.TrySetSimpleMember<double>(_json_property_splitOffset, ref _splitOffset);
      jObject.TrySetSimpleMember<bool>(_json_property_isPartWithinCalloutBox, ref _isPartWithinCalloutBox);
    }

    /// <summary>
    /// Deserialize the JSON into a <see cref="CIMCompositeTextPartPosition"/>.
    /// </summary> 
    /// <param name="json">JSON string representation of a CIM object.</param>
    /// <param name="settings"><see cref="JsonDeserializationSettings"/> that specify optional deserialization settings.</param> 
    /// <returns>The deserialized <see cref="CIMCompositeTextPartPosition"/> object.</returns>
    public static CIMCompositeTextPartPosition FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMCompositeTextPartPosition>(settings);
    }

    /// <summary>
    /// Serialize this <see cref="CIMCompositeTextPartPosition"/> into JSON.
    /// </summary>
    /// <param name="settings"><see cref="JsonSerializationSettings"/> that specify optional serialization settings.</param> 
    /// <returns>The JSON representation of this CIM object.</returns> 
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this object.
    /// </summary>
    /// <returns>The cloned <see cref="CIMCompositeTextPartPosition"/>.</returns>
    public CIMCompositeTextPartPosition Clone()
    {
      return ProJsonUtils.Clone(this);
    }

#endif
    #endregion

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      _horizontalAlignment = (HorizontalAlignment)reader.ReadInt32();
      _verticalAlignment = (VerticalAlignment)reader.ReadInt32();
      _xOffset = reader.ReadDouble();
      _yOffset = reader.ReadDouble();
      _splitOffset = reader.ReadDouble();
      _isPartWithinCalloutBox = Core.Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
    }

    internal static Guid CLSID { get; } = new Guid(0x67befc44, 0x55c2, 0x4dd6, 0x99, 0x2, 0xa5, 0x27, 0x36, 0x89, 0x5f, 0xa6); // {67BEFC44-55C2-4DD6-9902-A52736895FA6}

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      writer.Write(Convert.ToInt32(_horizontalAlignment));
      writer.Write(Convert.ToInt32(_verticalAlignment));
      writer.Write(_xOffset);
      writer.Write(_yOffset);
      writer.Write(_splitOffset);
      Core.Internal.CIM.BinaryUtil.WriteVariantBool(_isPartWithinCalloutBox, writer);
    }
    #endregion

  }
}
