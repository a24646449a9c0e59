/*
 * Defines the stroke settings shared by line symbol layers: cap and join style, miter limit,
 * width, and the 3D strip style, end caps, height and anchor. Each setting sits in a private field
 * with a default set at declaration and is exposed through a property that raises a change notice.
 * The same settings travel in three parallel formats: XML elements, JSON properties and a binary
 * stream. Every serializer lets the base class handle its part first and then handles this class's
 * fields, so the symbol layer's data always comes before the stroke's. Because the class is
 * abstract, it writes no binary class id of its own.
 */
using System;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.IO;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.CIM
{
  public abstract class CIMStroke : CIMSymbolLayer
  {
    #region Private members

    /// <summary>
    /// These XML element names also serve as the changed-property names in the setters, which works
    /// because each name equals its property's name.
    /// </summary>
    private const string _xml_element_CapStyle = @"CapStyle";
    private const string _xml_element_JoinStyle = @"JoinStyle";
    private const string _xml_element_LineStyle3D = @"LineStyle3D";
    private const string _xml_element_MiterLimit = @"MiterLimit";
    private const string _xml_element_Width = @"Width";
    private const string _xml_element_CloseCaps3D = @"CloseCaps3D";
    private const string _xml_element_Height3D = @"Height3D";
    private const string _xml_element_Anchor3D = @"Anchor3D";

    /// <summary>
    /// JSON names are the camel-case forms of the XML names. Both sets are part of the stored
    /// format, so renaming one stops existing data from being read.
    /// </summary>
    private const string _json_property_capStyle = "capStyle";
    private const string _json_property_joinStyle = "joinStyle";
    private const string _json_property_lineStyle3D = "lineStyle3D";
    private const string _json_property_miterLimit = "miterLimit";
    private const string _json_property_width = "width";
    private const string _json_property_closeCaps3D = "closeCaps3D";
    private const string _json_property_height3D = "height3D";
    private const string _json_property_anchor3D = "anchor3D";

    /// <summary>
    /// The initializers set a new stroke's starting values. The JSON writer passes the same numbers
    /// (4 for miter limit, 4 for width, 1 for height) as defaults, so change the two places
    /// together.
    /// </summary>
    private LineCapStyle _capStyle = LineCapStyle.Round;

    private LineJoinStyle _joinStyle = LineJoinStyle.Round;

    private Simple3DLineStyle _lineStyle3D = Simple3DLineStyle.Strip;

    private double _miterLimit = 4d;

    private double _width = 4d;

    private bool _closeCaps3D;

    private double _height3D = 1d;

    /// <summary>
    /// There is no initializer, so a new stroke starts at the enum's zero value.
    /// </summary>
    private Simple3DLineAnchor _anchor3D;

    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CIMStroke"/> class.
    /// </summary>
    protected CIMStroke()
    {
    }
    #endregion

    #region Public properties

    /// <summary>
    /// Style of the line end caps
    ///</summary>
    public LineCapStyle CapStyle
    {
      get
      {
        return _capStyle;
      }
      set
      {
        _capStyle = value;
        // The element name "CapStyle" is sent as the property name, and because it matches the
        // property, listeners see the real property name.
        RaisePropertyChanged(_xml_element_CapStyle);
      }
    }

    /// <summary>
    /// Style of line joins
    ///</summary>
    public LineJoinStyle JoinStyle
    {
      get
      {
        return _joinStyle;
      }
      set
      {
        _joinStyle = value;
        RaisePropertyChanged(_xml_element_JoinStyle);
      }
    }

    /// <summary>
    /// Style of layer for 3D simple lines
    ///</summary>
    public Simple3DLineStyle LineStyle3D
    {
      get
      {
        return _lineStyle3D;
      }
      set
      {
        _lineStyle3D = value;
        RaisePropertyChanged(_xml_element_LineStyle3D);
      }
    }

    /// <summary>
    /// Length of sharp joins in units of line width
    ///</summary>
    public double MiterLimit
    {
      get
      {
        return _miterLimit;
      }
      set
      {
        _miterLimit = value;
        RaisePropertyChanged(_xml_element_MiterLimit);
      }
    }

    /// <summary>
    /// The width of the line.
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

    /// <summary>
    /// For 3D lines, determines whether to draw end caps.
    ///</summary>
    public bool CloseCaps3D
    {
      get
      {
        return _closeCaps3D;
      }
      set
      {
        _closeCaps3D = value;
        RaisePropertyChanged(_xml_element_CloseCaps3D);
      }
    }

    /// <summary>
    /// For 3D lines, the height above the surface of the start/end point of the line.
    ///</summary>
    public double Height3D
    {
      get
      {
        return _height3D;
      }
      set
      {
        _height3D = value;
        RaisePropertyChanged(_xml_element_Height3D);
      }
    }

    /// <summary>
    /// For 3D lines, the vertical anchor point of the cylinder.
    ///</summary>
    public Simple3DLineAnchor Anchor3D
    {
      get
      {
        return _anchor3D;
      }
      set
      {
        _anchor3D = value;
        RaisePropertyChanged(_xml_element_Anchor3D);
      }
    }
    #endregion

    #region Xml Serialization

    /// <summary>
    /// Reads the CIMStroke xml using a XMLReader.
    /// </summary>
    /// <exception cref="ArcGIS.Core.CIM.CIMException"></exception>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the element first, and true means it consumed it. The names below are
      // all distinct, so the order of the checks does not matter.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_CapStyle)
      {
        _capStyle = reader.ReadBasicElement<LineCapStyle>();
        return true;
      }

      if (reader.Name == _xml_element_JoinStyle)
      {
        _joinStyle = reader.ReadBasicElement<LineJoinStyle>();
        return true;
      }

      if (reader.Name == _xml_element_LineStyle3D)
      {
        _lineStyle3D = reader.ReadBasicElement<Simple3DLineStyle>();
        return true;
      }

      if (reader.Name == _xml_element_MiterLimit)
      {
        _miterLimit = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_Width)
      {
        _width = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_CloseCaps3D)
      {
        _closeCaps3D = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == _xml_element_Height3D)
      {
        _height3D = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_Anchor3D)
      {
        _anchor3D = reader.ReadBasicElement<Simple3DLineAnchor>();
        return true;
      }

      // False tells the caller that neither this class nor its bases recognised the element.
      return false;
    }
            
    /// <summary>
    /// Writes the contents of the CIMStroke xml using an XMLWriter
    /// </summary>
    /// <exception cref="ArcGIS.Core.CIM.CIMException"></exception>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first, so the element order runs from the root class down to
      // this one, matching how ReadXmlElement defers to the base.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_CapStyle, _capStyle, false);
      writer.WriteElement(_xml_element_JoinStyle, _joinStyle, false);
      writer.WriteElement(_xml_element_LineStyle3D, _lineStyle3D, false);
      writer.WriteElement(_xml_element_MiterLimit, _miterLimit, false);
      writer.WriteElement(_xml_element_Width, _width, false);
      writer.WriteElement(_xml_element_CloseCaps3D, _closeCaps3D, false);
      writer.WriteElement(_xml_element_Height3D, _height3D, false);
      writer.WriteElement(_xml_element_Anchor3D, _anchor3D, false);
    }

    #endregion

    #region Json Serialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Enums go to JSON as their member names, so renaming an enum member changes the stored text
      // while renumbering does not. The enums are written whatever their value, whereas the
      // doubles and the bool go through AddValueProperty with their declared defaults.
      jObject[_json_property_capStyle] = _capStyle.ToString();
      jObject[_json_property_joinStyle] = _joinStyle.ToString();
      jObject[_json_property_lineStyle3D] = _lineStyle3D.ToString();
      jObject.AddValueProperty(_json_property_miterLimit, _miterLimit, (System.Double)4, settings);
      jObject.AddValueProperty(_json_property_width, _width, (System.Double)4, settings);
      jObject.AddValueProperty(_json_property_closeCaps3D, _closeCaps3D, false, settings);
      jObject.AddValueProperty(_json_property_height3D, _height3D, (System.Double)1, settings);
      jObject[_json_property_anchor3D] = _anchor3D.ToString();
    }

    internal override void Deserialize( JObject jObject,  JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each field is passed by ref so the helper writes the parsed value straight into it. The
      // enum helper is used for the enum fields because they were stored as names.
      jObject.TrySetEnumMember(_json_property_capStyle, ref  _capStyle);
      jObject.TrySetEnumMember(_json_property_joinStyle, ref  _joinStyle);
      jObject.TrySetEnumMember(_json_property_lineStyle3D, ref  _lineStyle3D);
      jObject.TrySetSimpleMember(_json_property_miterLimit, ref  _miterLimit);
      jObject.TrySetSimpleMember(_json_property_width, ref  _width);
      jObject.TrySetSimpleMember(_json_property_closeCaps3D, ref  _closeCaps3D);
      jObject.TrySetSimpleMember(_json_property_height3D, ref  _height3D);
      jObject.TrySetEnumMember(_json_property_anchor3D, ref  _anchor3D);
    }

    #endregion

    #region Binary Serialization

    internal override void Deserialize(BinaryReader reader)
    {
      // Reads must mirror Serialize field for field: three Int32 enums, two doubles, a variant
      // bool, a double, then an Int32 enum. Moving or adding a field on one side only shifts every
      // later value and misreads the stream.
      base.Deserialize(reader);
      // The cast does not check the integer, so a value outside the enum's defined members is kept
      // as it is.
      _capStyle = (LineCapStyle)reader.ReadInt32();
      _joinStyle = (LineJoinStyle)reader.ReadInt32();
      _lineStyle3D = (Simple3DLineStyle)reader.ReadInt32();
      _miterLimit = reader.ReadDouble();
      _width = reader.ReadDouble();
      _closeCaps3D = BinaryUtil.ReadVariantBool(reader, true);
      _height3D = reader.ReadDouble();
      _anchor3D = (Simple3DLineAnchor)reader.ReadInt32();
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // False stops the base from writing a class id, which keeps the stream to one id, written by
      // the concrete class before its base data.
      base.Serialize(writer, false);
      // Binary stores enums as integers, unlike JSON, so here renumbering an enum member changes
      // the stored data while renaming does not.
      writer.Write(Convert.ToInt32(_capStyle));
      writer.Write(Convert.ToInt32(_joinStyle));
      writer.Write(Convert.ToInt32(_lineStyle3D));
      writer.Write(_miterLimit);
      writer.Write(_width);
      BinaryUtil.WriteVariantBool(_closeCaps3D, writer);
      writer.Write(_height3D);
      writer.Write(Convert.ToInt32(_anchor3D));
    }
    #endregion
  }
}
