/*
 * Holds the settings of a watercolor visual effect: edge margin width, margin gradient, whether
 * margin outlines are drawn, and a background color. It moves them through three formats: XML,
 * JSON and a binary stream. Each reader and writer first hands off to the CIMVisualEffect base so
 * inherited members come first, then handles this class's four members in one fixed order. The
 * property setters and the readers share the same backing fields, but only the setters raise
 * change notifications; the readers assign the fields directly.
 */
using System;
using System.Xml;

using ArcGIS.Core.Internal.CIM;

using System.IO;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Watercolor effect
  /// </summary>
  public class CIMWatercolorEffect : CIMVisualEffect
  {
    /// <summary>
    /// Identifier written ahead of the binary data by Serialize when writeCLSID is true;
    /// Deserialize here does not read it back.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(0x3F9B7BEA, 0x5696, 0x4EA0, 0x84, 0xF3, 0x8C, 0xFF, 0x85, 0xFB, 0x72, 0x75);


    #region Xml Members

    /// <summary>
    /// These names serve both as XML tags and as the property names passed to RaisePropertyChanged,
    /// so renaming one changes the stored XML and the notification that listeners receive.
    /// </summary>
    private const string _xml_element_MarginWidth = "MarginWidth";
    private const string _xml_element_MarginGradient = "MarginGradient";
    private const string _xml_element_DrawMarginOutlines = "DrawMarginOutlines";
    private const string _xml_element_BackgroundColor = "BackgroundColor";

    /// <summary>
    /// These initial values match the defaults passed to AddValueProperty in the JSON Serialize
    /// (0.1, 0.5 and true), so keep the two in step if either changes; the background color starts
    /// null.
    /// </summary>
    private double _marginWidth = 0.1;
    private double _marginGradient = 0.5;
    private bool _drawMarginOutlines = true;
    private CIMColor _backgroundColor;

    /// <summary>
    /// Gets or sets the size of the raster edge margin as a percentage of the layer bounds.
    /// </summary>
    public double MarginWidth
    {
      get
      {
        return _marginWidth;
      }
      // There is no range check, so any double is stored, and the change is raised even when the
      // new value equals the old one.
      set
      {
        _marginWidth = value;
        RaisePropertyChanged(_xml_element_MarginWidth);
      }
    }

    /// <summary>
    /// Gets or sets the percentage of the margin containing a sharpness gradient.
    /// </summary>
    public double MarginGradient
    {
      get
      {
        return _marginGradient;
      }
      set
      {
        _marginGradient = value;
        RaisePropertyChanged(_xml_element_MarginGradient);
      }
    }

    /// <summary>
    /// Gets or sets whether to draw outlines on features in the margin.
    /// </summary>
    public bool DrawMarginOutlines
    {
      get
      {
        return _drawMarginOutlines;
      }
      set
      {
        _drawMarginOutlines = value;
        RaisePropertyChanged(_xml_element_DrawMarginOutlines);
      }
    }

    /// <summary>
    /// Gets or sets the background color.
    /// </summary>
    public CIMColor BackgroundColor
    {
      get
      {
        return _backgroundColor;
      }
      set
      {
        _backgroundColor = value;
        RaisePropertyChanged(_xml_element_BackgroundColor);
      }
    }
    
    #endregion

    #region Xml Reader

    /// <summary>
    /// Called once per XML element. Returns true when the base or one of the four name checks
    /// consumed the element, and false so the caller can deal with an element it does not
    /// recognize.
    /// </summary>
    protected override Boolean ReadXmlElement(XmlReader reader)
    {
      #region Handle Base Element

      // Base members are tried first, so a base element sharing a name with one below would be
      // taken by the base.
      if (base.ReadXmlElement(reader))
        return true;

      #endregion

      // Members of this class

      if (reader.Name == _xml_element_MarginWidth)
      {
        _marginWidth = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_MarginGradient)
      {
        _marginGradient = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_DrawMarginOutlines)
      {
        _drawMarginOutlines = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_BackgroundColor)
      {
        _backgroundColor = reader.ReadCIMElement<CIMColor>();
        return true;
      }

      return false;
    }

    #endregion

    #region Xml Writer

    /// <summary>
    /// Writes the base elements first, then these four in this order; the reader matches by element
    /// name, not by position.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      #region Handle Base Elements

      base.WriteXmlElements(writer);

      #endregion

      // Member Fields of this class

      writer.WriteElement<double>(_xml_element_MarginWidth, _marginWidth, false);
      writer.WriteElement<double>(_xml_element_MarginGradient, _marginGradient, false);
      writer.WriteElement<bool>(_xml_element_DrawMarginOutlines, _drawMarginOutlines, false);
      writer.WriteElement<CIMColor>(_xml_element_BackgroundColor, _backgroundColor, false);
    }

    #endregion

    #region Json Property Keys

    private const string _json_property_marginWidth = "marginWidth";
    private const string _json_property_marginGradient = "marginGradient";
    private const string _json_property_drawMarginOutlines = "drawMarginOutlines";
    private const string _json_property_backgroundColor = "backgroundColor";

    #endregion

    #region Json Serialization

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      #region Handle Base Json

      base.Serialize(jObject, settings);

      #endregion

      // Members of this class

      jObject.AddValueProperty(_json_property_marginWidth, _marginWidth, 0.1, settings);
      jObject.AddValueProperty(_json_property_marginGradient, _marginGradient, 0.5, settings);
      jObject.AddValueProperty(_json_property_drawMarginOutlines, _drawMarginOutlines, true, settings);
      // The background color gets no default argument and is passed as a CIM object, which may be
      // null.
      jObject.AddCIMObjectProperty(_json_property_backgroundColor, _backgroundColor, settings);
    }

    #endregion

    #region Json Deserialization

    /// <summary>
    /// The three simple fields are updated through references, while the color is assigned whatever
    /// TryGetCIMColorMember returns, so that call always replaces any color already set.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      #region Handle Base Json

      base.Deserialize(jObject, settings);

      #endregion

      // Members of this class

      jObject.TrySetSimpleMember<double>(_json_property_marginWidth, ref _marginWidth);
      jObject.TrySetSimpleMember<double>(_json_property_marginGradient, ref _marginGradient);
      jObject.TrySetSimpleMember<bool>(_json_property_drawMarginOutlines, ref _drawMarginOutlines);
      _backgroundColor = jObject.TryGetCIMColorMember(_json_property_backgroundColor, settings);
    }

    #endregion

    #region Json Static (De)Serialization Methods

    public static CIMWatercolorEffect FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMWatercolorEffect>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMWatercolorEffect Clone()
    {
      return ProJsonUtils.Clone<CIMWatercolorEffect>(this);
    }

    #endregion

    #region Binary BWS Serialization

    /// <summary>
    /// Reads must follow the exact order and sizes Serialize writes: two 8-byte doubles, the
    /// variant bool, then the color object. Reading out of order shifts every later value.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      #region Handle Base

      base.Deserialize(reader);

      #endregion

      // Members of this class

      _marginWidth = reader.ReadDouble();
      _marginGradient = reader.ReadDouble();
      _drawMarginOutlines = BinaryUtil.ReadVariantBool(reader, true);
      // The as cast yields null instead of throwing when the stored object is not a CIMColor.
      _backgroundColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
    }

    /// <summary>
    /// The identifier is written first only when requested, and the base always receives false for
    /// writeCLSID, so the members follow directly.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, Boolean writeCLSID = true)
    {
      #region Guid and Handle Base

      if (writeCLSID)
        BinaryUtil.WriteGuid(CIMWatercolorEffect.CLSID, writer);

      base.Serialize(writer, false);

      #endregion

      // Members of this class

      writer.Write(_marginWidth);
      writer.Write(_marginGradient);
      BinaryUtil.WriteVariantBool(_drawMarginOutlines, writer);
      BinaryUtil.WriteCIMObject(_backgroundColor, writer);
    }

    #endregion

  }
}
