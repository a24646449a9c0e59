using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Specifies a graphic frame that may be a callout or contain a shadow and/or a border.
  /// </summary>
  public class CIMGraphicFrame : CIMObject
  {
    /// <summary>
    /// XML element names double as the property names passed to RaisePropertyChanged, so renaming
    /// one changes both the stored element and the change notification.
    /// </summary>
    private const string _xml_element_BackgroundSymbol = "BackgroundSymbol";
    private const string _xml_element_BorderSymbol = "BorderSymbol";
    private const string _xml_element_ShadowSymbol = "ShadowSymbol";
    private const string _xml_element_BackgroundGapX = "BackgroundGapX";
    private const string _xml_element_BackgroundGapY = "BackgroundGapY";
    private const string _xml_element_BackgroundCornerRounding = "BackgroundCornerRounding";
    private const string _xml_element_BorderGapX = "BorderGapX";
    private const string _xml_element_BorderGapY = "BorderGapY";
    private const string _xml_element_BorderCornerRounding = "BorderCornerRounding";
    private const string _xml_element_ShadowOffsetX = "ShadowOffsetX";
    private const string _xml_element_ShadowOffsetY = "ShadowOffsetY";
    private const string _xml_element_ShadowCornerRounding = "ShadowCornerRounding";

    /// <summary>
    /// JSON property names are camelCase and separate from the XML names; changing one breaks
    /// reading of JSON already saved under the old name.
    /// </summary>
    private const string _json_property_backgroundSymbol = "backgroundSymbol";
    private const string _json_property_borderSymbol = "borderSymbol";
    private const string _json_property_shadowSymbol = "shadowSymbol";
    private const string _json_property_backgroundGapX = "backgroundGapX";
    private const string _json_property_backgroundGapY = "backgroundGapY";
    private const string _json_property_backgroundCornerRounding = "backgroundCornerRounding";
    private const string _json_property_borderGapX = "borderGapX";
    private const string _json_property_borderGapY = "borderGapY";
    private const string _json_property_borderCornerRounding = "borderCornerRounding";
    private const string _json_property_shadowOffsetX = "shadowOffsetX";
    private const string _json_property_shadowOffsetY = "shadowOffsetY";
    private const string _json_property_shadowCornerRounding = "shadowCornerRounding";

    #region Members

    #region Symbol Properties
    /// <summary>
    /// Depending on the value of Type, this symbol is drawn behind either the text or callout.
    /// </summary>
    public CIMSymbolReference BackgroundSymbol
    {
      get { return _backgroundSymbol; }
      set
      {
         // Setters store the value as given, with no validation or range check, then raise the
         // change notification; null symbols are accepted.
         _backgroundSymbol = value;
          RaisePropertyChanged(_xml_element_BackgroundSymbol);
      }
    }

    /// <summary>
    /// Depending on the value of Type, this symbol is drawn either around the text or callout. It is
    /// drawn after the BackgroundSymbol but before the ShadowSymbol so it appears between those two elements
    /// when drawn.
    /// </summary>
    public CIMSymbolReference BorderSymbol
    {
      get { return _borderSymbol; }
      set
      {
         _borderSymbol = value;
          RaisePropertyChanged(_xml_element_BorderSymbol);
      }
    }

    /// <summary>
    /// Depending on the value of Type, this symbol is drawn below either the text or callout.
    /// </summary>
    public CIMSymbolReference ShadowSymbol
    {
      get { return _shadowSymbol; }
      set
      {
         _shadowSymbol = value;
          RaisePropertyChanged(_xml_element_ShadowSymbol);
      }
    }
    #endregion

    #region Double Properties
    /// <summary>
    /// Horizontal gap between the background symbol and the outside edge of the text or callout.
    /// The units are the same as the map.
    /// </summary>
    public double BackgroundGapX
    {
      get { return _backgroundGapX; }
      set
      {
         _backgroundGapX = value;
          RaisePropertyChanged(_xml_element_BackgroundGapX);
      }
    }

    /// <summary>
    /// Vertical gap between the background symbol and the outside edge of the text or callout.
    /// </summary>
    public double BackgroundGapY
    {
      get { return _backgroundGapY; }
      set
      {
         _backgroundGapY = value;
          RaisePropertyChanged(_xml_element_BackgroundGapY);
      }
    }

    /// <summary>
    /// The amount of rounding applied to corners of the background symbol. Uses the
    /// same units as the map.
    /// </summary>
    public double BackgroundCornerRounding
    {
      get { return _backgroundCornerRounding; }
      set
      {
         _backgroundCornerRounding = value;
          RaisePropertyChanged(_xml_element_BackgroundCornerRounding);
      }
    }

    /// <summary>
    /// Horizontal gap between the border symbol and the outside edge of the text or callout.
    /// The units are the same as the map.
    /// </summary>
    public double BorderGapX
    {
      get { return _borderGapX; }
      set
      {
         _borderGapX = value;
          RaisePropertyChanged(_xml_element_BorderGapX);
      }
    }

    /// <summary>
    /// Vertical gap between the border symbol and the outside edge of the text or callout.
    /// </summary>
    public double BorderGapY
    {
      get { return _borderGapY; }
      set
      {
         _borderGapY = value;
          RaisePropertyChanged(_xml_element_BorderGapY);
      }
    }

    /// <summary>
    /// The amount of rounding applied to corners of the border symbol. Uses the
    /// same units as the map.
    /// </summary>
    public double BorderCornerRounding
    {
      get { return _borderCornerRounding; }
      set
      {
         _borderCornerRounding = value;
          RaisePropertyChanged(_xml_element_BorderCornerRounding);
      }
    }

    /// <summary>
    /// The horizontal offset proportion of the shadow. This is a multiple of what is defined
    /// in the text or callout style. For example if ShadowStyle specifies a 1 point offset, and this
    /// property is set to a value of 1.5, then the final shadow effect will be 1.5 points.
    /// </summary>
    public double ShadowOffsetX
    {
      get { return _shadowOffsetX; }
      set
      {
         _shadowOffsetX = value;
          RaisePropertyChanged(_xml_element_ShadowOffsetX);
      }
    }

    /// <summary>
    /// The vertical offset proportion of the shadow. This is a multiple of what is defined
    /// in the text or callout style. For example if ShadowStyle specifies a 1 point offset, and this
    /// property is set to a value of 1.5, then the final shadow effect will be 1.5 points.
    /// </summary>
    public double ShadowOffsetY
    {
      get { return _shadowOffsetY; }
      set
      {
         _shadowOffsetY = value;
          RaisePropertyChanged(_xml_element_ShadowOffsetY);
      }
    }

    /// <summary>
    /// The amount of rounding applied to corners of the shadow symbol. Uses the
    /// same units as the map.
    /// </summary>
    public double ShadowCornerRounding
    {
      get { return _shadowCornerRounding; }
      set
      {
         _shadowCornerRounding = value;
          RaisePropertyChanged(_xml_element_ShadowCornerRounding);
      }
    }
    #endregion
    #endregion

    #region XML serialization
    /// <summary>
    /// Returns true when this class or a base class consumed the element; false lets the caller
    /// handle an unknown element. Base elements are tried first, so a base element with the same
    /// name would shadow one declared here.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
       if (base.ReadXmlElement(reader))
         return true;

       if (reader.Name == _xml_element_BackgroundSymbol)
      {
        // An element that is absent from the XML leaves its field at its current value, which is
        // null or zero for a new object.
        _backgroundSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

       if (reader.Name == _xml_element_BorderSymbol)
      {
        _borderSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }

       if (reader.Name == _xml_element_ShadowSymbol)
      {
        _shadowSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
       if (reader.Name == _xml_element_BackgroundGapX)
      {
        _backgroundGapX = reader.ReadBasicElement<double>();
        return true;
      }

       if (reader.Name == _xml_element_BackgroundGapY)
      {
        _backgroundGapY = reader.ReadBasicElement<double>();
        return true;
      }

       if (reader.Name == _xml_element_BackgroundCornerRounding)
      {
        _backgroundCornerRounding = reader.ReadBasicElement<double>();
        return true;
      }

       if (reader.Name == _xml_element_BorderGapX)
      {
        _borderGapX = reader.ReadBasicElement<double>();
        return true;
      }

       if (reader.Name == _xml_element_BorderGapY)
      {
        _borderGapY = reader.ReadBasicElement<double>();
        return true;
      }

       if (reader.Name == _xml_element_BorderCornerRounding)
      {
        _borderCornerRounding = reader.ReadBasicElement<double>();
        return true;
      }

       if (reader.Name == _xml_element_ShadowOffsetX)
      {
        _shadowOffsetX = reader.ReadBasicElement<double>();
        return true;
      }

       if (reader.Name == _xml_element_ShadowOffsetY)
      {
        _shadowOffsetY = reader.ReadBasicElement<double>();
        return true;
      }

       if (reader.Name == _xml_element_ShadowCornerRounding)
      {
        _shadowCornerRounding = reader.ReadBasicElement<double>();
        return true;
      }

       return false;
       }

    /// <summary>
    /// Base elements are written before this class's elements; reading is matched by name, so this
    /// order matters only for readers that expect it.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
       base.WriteXmlElements(writer);

       // All three symbols and all nine doubles are always written, including null symbols and
       // zero values.
       writer.WriteElement<CIMSymbolReference>(_xml_element_BackgroundSymbol, _backgroundSymbol);

       writer.WriteElement<CIMSymbolReference>(_xml_element_BorderSymbol, _borderSymbol);

       writer.WriteElement<CIMSymbolReference>(_xml_element_ShadowSymbol, _shadowSymbol);
      writer.WriteElement<double>(_xml_element_BackgroundGapX, _backgroundGapX);
       writer.WriteElement<double>(_xml_element_BackgroundGapY, _backgroundGapY);
       writer.WriteElement<double>(_xml_element_BackgroundCornerRounding, _backgroundCornerRounding);
       writer.WriteElement<double>(_xml_element_BorderGapX, _borderGapX);
       writer.WriteElement<double>(_xml_element_BorderGapY, _borderGapY);
       writer.WriteElement<double>(_xml_element_BorderCornerRounding, _borderCornerRounding);
       writer.WriteElement<double>(_xml_element_ShadowOffsetX, _shadowOffsetX);
       writer.WriteElement<double>(_xml_element_ShadowOffsetY, _shadowOffsetY);
       writer.WriteElement<double>(_xml_element_ShadowCornerRounding, _shadowCornerRounding);
       }
    #endregion

    #region JSON Serialization
    private CIMSymbolReference _backgroundSymbol;
    private CIMSymbolReference _borderSymbol;
    private CIMSymbolReference _shadowSymbol;
    private double _backgroundGapX;
    private double _backgroundGapY;
    private double _backgroundCornerRounding;
    private double _borderGapX;
    private double _borderGapY;
    private double _borderCornerRounding;
    private double _shadowOffsetX;
    private double _shadowOffsetY;
    private double _shadowCornerRounding;

    /// <summary>
    /// Each double passes 0 as its default, so a zero value may be left out of the JSON;
    /// Deserialize then keeps the field's current value, which is 0 on a new object, so a zero
    /// still round-trips.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_backgroundSymbol, _backgroundSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_borderSymbol, _borderSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_shadowSymbol, _shadowSymbol, settings);
      jObject.AddValueProperty(_json_property_backgroundGapX, _backgroundGapX, (double?)(default(double)), settings);
      jObject.AddValueProperty(_json_property_backgroundGapY, _backgroundGapY, (double?)(default(double)), settings);
      jObject.AddValueProperty(_json_property_backgroundCornerRounding, _backgroundCornerRounding, (double?)(default(double)), settings);
      jObject.AddValueProperty(_json_property_borderGapX, _borderGapX, (double?)(default(double)), settings);
      jObject.AddValueProperty(_json_property_borderGapY, _borderGapY, (double?)(default(double)), settings);
      jObject.AddValueProperty(_json_property_borderCornerRounding, _borderCornerRounding, (double?)(default(double)), settings);
      jObject.AddValueProperty(_json_property_shadowOffsetX, _shadowOffsetX, (double?)(default(double)), settings);
      jObject.AddValueProperty(_json_property_shadowOffsetY, _shadowOffsetY, (double?)(default(double)), settings);
      jObject.AddValueProperty(_json_property_shadowCornerRounding, _shadowCornerRounding, (double?)(default(double)), settings);
    }

    /// <summary>
    /// Missing JSON properties leave fields unchanged instead of resetting them.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_backgroundSymbol, ref _backgroundSymbol, settings);
      jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_borderSymbol, ref _borderSymbol, settings);
      jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_shadowSymbol, ref _shadowSymbol, settings);
      jObject.TrySetSimpleMember<double>(_json_property_backgroundGapX, ref _backgroundGapX);
      jObject.TrySetSimpleMember<double>(_json_property_backgroundGapY, ref _backgroundGapY);
      jObject.TrySetSimpleMember<double>(_json_property_backgroundCornerRounding, ref _backgroundCornerRounding);
      jObject.TrySetSimpleMember<double>(_json_property_borderGapX, ref _borderGapX);
      jObject.TrySetSimpleMember<double>(_json_property_borderGapY, ref _borderGapY);
      jObject.TrySetSimpleMember<double>(_json_property_borderCornerRounding, ref _borderCornerRounding);
      jObject.TrySetSimpleMember<double>(_json_property_shadowOffsetX, ref _shadowOffsetX);
      jObject.TrySetSimpleMember<double>(_json_property_shadowOffsetY, ref _shadowOffsetY);
      jObject.TrySetSimpleMember<double>(_json_property_shadowCornerRounding, ref _shadowCornerRounding);
    }

    ///<summary>Converts JSON string to a CIMGraphicFrame object</summary>
    public static new CIMGraphicFrame FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMGraphicFrame>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone goes through a JSON round trip, so it copies only what Serialize writes.
    /// </summary>
    public new CIMGraphicFrame Clone() => ProJsonUtils.Clone<CIMGraphicFrame>(this);
     
    #endregion

    #region BinarySerialization
    /// <summary>
    /// Identifies this type in the binary format. Changing it makes stored binary data unreadable
    /// as this type.
    /// </summary>
    internal static Guid CLSID { get; } =
      new Guid(((uint) 4120282914), (ushort) 12203, (ushort) 17755, (byte) 169, (byte) 237, (byte) 242, (byte) 201, (byte) 144, (byte) 74, (byte) 131, (byte) 89);

    /// <summary>
    /// Fields are read in exactly the order Serialize writes them: three symbols, then nine
    /// doubles. Adding, removing or reordering a field on only one side misaligns every later read.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
       // A stored object of another type becomes null here because of the "as" cast, and no error
       // is raised.
       _backgroundSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
           _borderSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
           _shadowSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
           _backgroundGapX = reader.ReadDouble();
           _backgroundGapY = reader.ReadDouble();
           _backgroundCornerRounding = reader.ReadDouble();
           _borderGapX = reader.ReadDouble();
           _borderGapY = reader.ReadDouble();
           _borderCornerRounding = reader.ReadDouble();
           _shadowOffsetX = reader.ReadDouble();
           _shadowOffsetY = reader.ReadDouble();
           _shadowCornerRounding = reader.ReadDouble();
    }

    /// <summary>
    /// The CLSID is written only at the top level. The base call passes false, so the stream
    /// carries one identifier for the concrete type and none for its bases.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_backgroundSymbol, writer);
      BinaryUtil.WriteCIMObject(_borderSymbol, writer);
      BinaryUtil.WriteCIMObject(_shadowSymbol, writer);
      writer.Write(_backgroundGapX);
      writer.Write(_backgroundGapY);
      writer.Write(_backgroundCornerRounding);
      writer.Write(_borderGapX);
      writer.Write(_borderGapY);
      writer.Write(_borderCornerRounding);
      writer.Write(_shadowOffsetX);
      writer.Write(_shadowOffsetY);
      writer.Write(_shadowCornerRounding);
    }
    #endregion

   }
}
