/*
 * Holds the look of one chart line (visibility, width, dash style and color) and converts it to
 * and from XML, JSON and a binary stream, each time handing off to CIMObject first. Setters store
 * the value and raise a change notification keyed by the XML element name, while the readers
 * assign fields directly. The binary reader must consume visible, width, style and color in the
 * same order the writer emits them. CIMChartLineSeries uses this type for both its main line and
 * its moving-average line.
 */
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  public class CIMChartLineSymbolProperties : CIMObject
  {
    #region private constants

    private const string _xml_element_Visible = "Visible";
    private const string _xml_element_Width = "Width";
    private const string _xml_element_Style = "Style";
    private const string _xml_element_Color = "Color";

    private const string _json_property_visible = "visible";
    private const string _json_property_width = "width";
    private const string _json_property_style = "style";
    private const string _json_property_color = "color";

    #endregion private constants


    #region private members

    /// <summary>
    /// A line starts visible with width 2. JSON Serialize passes the same true and 2 as defaults.
    /// Style has no initializer, so it starts at the enum's zero value, and color starts null.
    /// </summary>
    private bool _visible = true;
    private double _width = 2;
    private ChartLineDashStyle _style;
    private CIMColor _color = null;
    #endregion private members

    #region public properties

    public bool Visible
    {
      get { return _visible; }
      set
      {
        _visible = value;
        RaisePropertyChanged(_xml_element_Visible);
      }
    }

    public double Width
    {
      get { return _width; }
      set
      {
        _width = value;
        RaisePropertyChanged(_xml_element_Width);
      }
    }

    public ChartLineDashStyle Style
    {
      get { return _style; }
      set
      {
        _style = value;
        RaisePropertyChanged(_xml_element_Style);
      }
    }

    public CIMColor Color
    {
      get { return _color; }
      set
      {
        _color = value;
        RaisePropertyChanged(_xml_element_Color);
      }
    }

    #endregion public properties

    /// <summary>
    /// The base class is tried first. The method returns false for a name that neither class knows.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      if (reader.Name == _xml_element_Visible)
      {
        _visible = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Width)
      {
        _width = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_Style)
      {
        _style = reader.ReadBasicElement<ChartLineDashStyle>();
        return true;
      }

      if (reader.Name == _xml_element_Color)
      {
        _color = reader.ReadCIMElement<CIMColor>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Writes elements in the same order ReadXmlElement checks them, though the reader matches by
      // name.
      writer.WriteElement(_xml_element_Visible, _visible, false);
      writer.WriteElement(_xml_element_Width, _width, false);
      writer.WriteElement(_xml_element_Style, _style, false);
      writer.WriteElement(_xml_element_Color, _color, false);
    }

    #region JSON

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_visible, _visible, true, settings);
      // The default is the integer literal 2, compared against the double _width.
      jObject.AddValueProperty(_json_property_width, _width, 2, settings);
      // Style is always written, by name, with no default.
      jObject[_json_property_style] = _style.ToString();
      jObject.AddCIMObjectProperty(_json_property_color, _color, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
      jObject.TrySetSimpleMember(_json_property_width, ref _width);
      jObject.TrySetEnumMember(_json_property_style, ref _style);
      // Color is assigned from TryGetCIMColorMember's return value rather than through a ref
      // TrySet call like the other members, so whatever it returns, including null, replaces
      // _color.
      _color = jObject.TryGetCIMColorMember(_json_property_color, settings);
    }

    public new static CIMChartLineSymbolProperties FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMChartLineSymbolProperties>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion JSON

    #region Clone

    public new CIMChartLineSymbolProperties Clone()
    {
      return ProJsonUtils.Clone<CIMChartLineSymbolProperties>(this);
    }

    #endregion Clone

    #region Binary

    /// <summary>
    /// The order must match Serialize: visible, width, style, then color.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _visible = BinaryUtil.ReadVariantBool(reader, true);
      _width = reader.ReadDouble();
      _style = (ChartLineDashStyle)reader.ReadInt32();
      _color = BinaryUtil.ReadCIMObject(reader) as CIMColor;
    }

    /// <summary>
    /// A fixed identifier tagging this class's data in binary streams.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("B35C50BA-37EA-441C-9139-D36CA4856130");

    /// <summary>
    /// The CLSID is written only when requested. The base receives false, so it is not asked to
    /// write its own identifier.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      base.Serialize(writer, false);


      BinaryUtil.WriteVariantBool(_visible, writer);
      writer.Write(_width);
      writer.Write(System.Convert.ToInt32(_style));
      // The color goes last, and a non-CIMColor object read back becomes null through the as cast
      // in Deserialize.
      BinaryUtil.WriteCIMObject(_color, writer);

    }

    #endregion Binary

  }
}
