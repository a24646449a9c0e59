using System;
using System.Linq;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.Runtime.InteropServices;
using System.IO;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A chart marker drawn as stacked bars. Every field appears in XML, JSON and binary form, so a
  /// new field needs matching code in all six serialization methods.
  /// </summary>
  public class CIMStackedBarChartMarker : CIMChartMarker
  {
    #region Private members

    private const string _xml_element_FixedLength = @"FixedLength";
    private const string _xml_element_ShowOutline = @"ShowOutline";
    private const string _xml_element_OutlineSymbol = @"OutlineSymbol";
    private const string _xml_element_VerticalBar = @"VerticalBar";
    private const string _xml_element_Width = @"Width";

    private const string _json_property_fixedLength = "fixedLength";
    private const string _json_property_showOutline = "showOutline";
    private const string _json_property_outlineSymbol = "outlineSymbol";
    private const string _json_property_verticalBar = "verticalBar";
    private const string _json_property_width = "width";

    /// <summary>
    /// Defaults are vertical bars, width 8, no fixed length and no outline. The JSON writer passes
    /// the same true and 8d next to these fields, so change both together.
    /// </summary>
    private bool _verticalBar = true;

    private double _width = 8d;

    private bool _fixedLength;

    private bool _showOutline;

    private CIMLineSymbol _outlineSymbol;

    #endregion

    #region Public properties

    /// <summary>
    /// Flag indicating whether a fixed length should be used when scaling marker sizes
    ///</summary>
    public bool FixedLength
    {
      get
      {
        return _fixedLength;
      }
      set
      {
        _fixedLength = value;
        // The notification name is the XML element constant, which equals the property name.
        // Renaming the constant changes both the XML tag and the notified name.
        RaisePropertyChanged(_xml_element_FixedLength);
      }
    }

    /// <summary>
    /// Flag to show the outline of the bar
    ///</summary>
    public bool ShowOutline
    {
      get
      {
        return _showOutline;
      }
      set
      {
        _showOutline = value;
        RaisePropertyChanged(_xml_element_ShowOutline);
      }
    }

    /// <summary>
    /// Symbol to use for the bar outline if ShowOutline is True
    ///</summary>
    public CIMLineSymbol OutlineSymbol
    {
      get
      {
        return _outlineSymbol;
      }
      set
      {
        _outlineSymbol = value;
        RaisePropertyChanged(_xml_element_OutlineSymbol);
      }
    }

    /// <summary>
    /// Flag indicating if the bar is rendered in a vertical or horizontal orientation
    ///</summary>
    public bool VerticalBar
    {
      get
      {
        return _verticalBar;
      }
      set
      {
        _verticalBar = value;
        RaisePropertyChanged(_xml_element_VerticalBar);
      }
    }

    /// <summary>
    /// The width of the bars in the chart
    ///</summary>
    public double Width
    {
      get
      {
        return _width;
      }
      set
      {
        _width = value;
        RaisePropertyChanged(_xml_element_Width);
      }
    }
    #endregion

    #region Xml Serialization

    /// <summary>
    /// Reads the CIMStackedBarChartMarker xml using a XMLReader.
    /// </summary>
    /// <exception cref="ArcGIS.Core.CIM.CIMException"></exception>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base gets first claim on each element. Readers assign fields directly, so loading
      // raises no property change notifications. Returning false means the element is not one of
      // this class's.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_FixedLength)
      {
        _fixedLength = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_ShowOutline)
      {
        _showOutline = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_OutlineSymbol)
      {
				_outlineSymbol = reader.ReadCIMElement<CIMLineSymbol>();
        return true;
      }

      if (reader.Name == _xml_element_VerticalBar)
      {
        _verticalBar = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Width)
      {
        _width = reader.ReadBasicElement<double>();
        return true;
      }
      return false;
    }
            
    /// <summary>
    /// Writes the contents of the CIMStackedBarChartMarker xml using an XMLWriter
    /// </summary>
    /// <exception cref="ArcGIS.Core.CIM.CIMException"></exception>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_FixedLength, _fixedLength, false);
      writer.WriteElement(_xml_element_ShowOutline, _showOutline, false);
      writer.WriteElement(_xml_element_OutlineSymbol, _outlineSymbol, false);
      writer.WriteElement(_xml_element_VerticalBar, _verticalBar, false);
      writer.WriteElement(_xml_element_Width, _width, false);
    }

    #endregion

    #region Json Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_fixedLength, _fixedLength, false, settings);
      jObject.AddValueProperty(_json_property_showOutline, _showOutline, false, settings);
      jObject.AddCIMObjectProperty(_json_property_outlineSymbol, _outlineSymbol, settings);
      // Each third argument mirrors the field's initial value: true for VerticalBar, 8 for Width,
      // and false for the two flags.
      jObject.AddValueProperty(_json_property_verticalBar, _verticalBar, true, settings);
      jObject.AddValueProperty(_json_property_width, _width, 8d, settings);
    }

    internal override void Deserialize( JObject jObject,  JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_fixedLength, ref  _fixedLength);
      jObject.TrySetSimpleMember(_json_property_showOutline, ref  _showOutline);
      jObject.TrySetCIMObjectMember(_json_property_outlineSymbol, ref  _outlineSymbol, settings);
      jObject.TrySetSimpleMember(_json_property_verticalBar, ref  _verticalBar);
      jObject.TrySetSimpleMember(_json_property_width, ref  _width);
    }

    /// <summary>
    /// Create an CIMStackedBarChartMarker instance from a Json string.
    /// </summary>
    /// <param name="json">A json string obtained by calling the ToJson() instance method on an existing instance of CIMStackedBarChartMarker.</param>
    /// <param name="settings">Optional settings used internally by CIM to resolve CIM object references. This argument should be omitted or set to null.</param>
    /// <returns>A new CIMStackedBarChartMarker instance.</returns>
    public static CIMStackedBarChartMarker FromJson(string json, JsonDeserializationSettings settings = null)
    {
        return JsonUtils.FromJson<CIMStackedBarChartMarker>(json, settings);
    }

    /// <summary>
    /// Serialize this instance to a Json string.
    /// </summary>
    /// <param name="settings">Optional serialization settings. This argument should be omitted or set to null.</param>
    /// <returns>A Json string representation of this CIMStackedBarChartMarker instance.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
        return JsonUtils.ToJson(this, settings);
    }

    #endregion

    #region Clone

    /// <summary>
    /// Creates a new instance of CIMStackedBarChartMarker that is a deep clone of an existing instance of CIMStackedBarChartMarker.
    /// </summary>
    /// <returns>A new CIMStackedBarChartMarker instance that is a copy of this instance.</returns>
    public CIMStackedBarChartMarker Clone()
    {
      // How deeply OutlineSymbol is copied is decided by ProJsonUtils.Clone, not by this class.
      return ProJsonUtils.Clone<CIMStackedBarChartMarker>(this);
    }

    #endregion

    #region Binary Serialization
    /// <summary>
    /// Identifies this type in the binary stream. Serialize writes it before the base data only
    /// when writeCLSID is true. Deserialize reads no id, so the caller must consume it first.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(260606519, 30294, 17702, 160, 235, 69, 57, 227, 70, 48, 9);

    internal override void Deserialize(BinaryReader reader)
    {
      // Fields must be read in exactly the order Serialize writes them. The stream carries no
      // names, so any reordering misreads every later value.
      base.Deserialize(reader);
      _fixedLength = BinaryUtil.ReadVariantBool(reader, true);
      _showOutline = BinaryUtil.ReadVariantBool(reader, true);
      // The as cast stores null if the object read is not a CIMLineSymbol.
      _outlineSymbol = BinaryUtil.ReadCIMObject(reader) as CIMLineSymbol;
      _verticalBar = BinaryUtil.ReadVariantBool(reader, true);
      _width = reader.ReadDouble();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // The base is told not to write a class id, so the id written above is the only one this
      // method adds.
      base.Serialize(writer, false);
      BinaryUtil.WriteVariantBool(_fixedLength, writer);
      BinaryUtil.WriteVariantBool(_showOutline, writer);
      BinaryUtil.WriteCIMObject(_outlineSymbol, writer);
      BinaryUtil.WriteVariantBool(_verticalBar, writer);
      writer.Write(_width);
    }
    #endregion
  }
}
