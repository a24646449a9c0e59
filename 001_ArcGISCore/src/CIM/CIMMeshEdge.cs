using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Shared.Internal.CIM;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Base CIM symbol layer used by MultipatchEdgeSymbols. It is responsible for the definition of the width and color of the edge.
  /// </summary>
  ///
  ///This is an abstract class - do not construct. Derived classes can be constructed.
  public abstract class CIMMeshEdge : CIMSymbolLayer
  {
    #region Public Properties

    private const string _xml_element_Width = "Width";
    private const string _xml_element_Color = "Color";
    private const string _xml_element_ThresholdAngle = "ThresholdAngle";
    private const string _xml_element_ApplyThresholdAngleToBothSidesOfFaces = "ApplyThresholdAngleToBothSidesOfFaces";

    /// <summary>
    /// JSON Serialize repeats 0.75 and 35 as its defaults. Change them there together with these
    /// initializers.
    /// </summary>
    private double _width = 0.75;
    private CIMColor _color;
    private double _thresholdAngle = 35;
    private bool _applyThresholdAngleToBothSidesOfFaces;

      /// <summary>
    /// Gets or sets the width of the edge. Defaults to 0.75.
    /// </summary>
    public double Width
    {
      get { return _width; }
      set
      {
        // There is no range check here or in ThresholdAngle. Zero, negative or NaN values are
        // stored and serialized unchanged.
        _width = value;
        RaisePropertyChanged(_xml_element_Width);
      }
    }

    /// <summary>
    /// Gets or sets the color of the edge. The color should be defined in the layer's color space, see <see cref="CIMSymbolLayer.ColorLayerColorSpace"/>, no conversion will be done.
    /// </summary>
    public CIMColor Color
    {
      get { return _color; }
      set
      {
        _color = value;
        RaisePropertyChanged(_xml_element_Color);
      }
    }

    /// <summary>
    /// Threshold angle used for calculating automatic edges. Angle in degrees. Defaults to 35.
    /// </summary>
    public double ThresholdAngle
    {
      get { return _thresholdAngle; }
      set
      {
        _thresholdAngle = value;
        RaisePropertyChanged(_xml_element_ThresholdAngle);
      }
    }

      /// <summary>
    /// Apply threshold angle to automatic edges on either face of the mesh. Defaults to false.
    /// </summary>
    public bool ApplyThresholdAngleToBothSidesOfFaces
    {
      get { return _applyThresholdAngleToBothSidesOfFaces; }
      set
      {
        _applyThresholdAngleToBothSidesOfFaces = value;
        RaisePropertyChanged(_xml_element_ApplyThresholdAngleToBothSidesOfFaces);
      }
    }
    #endregion

    #region Xml Read/Write
    /// <summary>Reads CIM members for objects inheriting from CIMMeshEdge.</summary>
    /// <param name="reader">See <see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlreader"/></param>
    /// <returns>True if the element was read, otherwise false if we don't recognize the xml element.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base members are claimed first. False reports an element unknown to every level.
      if (base.ReadXmlElement(reader)) return true;

      if (reader.Name == _xml_element_Width)
      {
        _width = XmlReaderExtensions.ReadBasicElement<System.Double>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Color)
      {
        // Color is a nested CIM object, so it is read as a whole element rather than as a basic
        // value.
        _color = XmlReaderExtensions.ReadCIMElement<ArcGIS.Core.CIM.CIMColor>(reader);
        return true;
      }
      if (reader.Name == _xml_element_ThresholdAngle)
      {
        _thresholdAngle = XmlReaderExtensions.ReadBasicElement<System.Double>(reader);
        return true;
      }
      if (reader.Name == _xml_element_ApplyThresholdAngleToBothSidesOfFaces)
      {
        _applyThresholdAngleToBothSidesOfFaces = XmlReaderExtensions.ReadBasicElement<System.Boolean>(reader);
        return true;
      }
      return false;
    }

    /// <summary>Write all the CIM members defined in CIMMeshEdge to the XmlWriter.</summary>
    /// <param name="writer">
    /// See <see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmlwriter"/>"/>
    /// </param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      XmlWriterExtensions.WriteElement<System.Double>(writer, _xml_element_Width, _width);
      XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.CIMColor>(writer, _xml_element_Color, _color);
      XmlWriterExtensions.WriteElement<System.Double>(writer, _xml_element_ThresholdAngle, _thresholdAngle);
      XmlWriterExtensions.WriteElement<System.Boolean>(writer, _xml_element_ApplyThresholdAngleToBothSidesOfFaces, _applyThresholdAngleToBothSidesOfFaces);
    }
    #endregion

    #region Json Read/Write
    private const string _json_property_width = "width";
    private const string _json_property_color = "color";
    private const string _json_property_thresholdAngle = "thresholdAngle";
    private const string _json_property_applyThresholdAngleToBothSidesOfFaces = "applyThresholdAngleToBothSidesOfFaces";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_width, _width, 0.75, settings);
      jObject.AddCIMObjectProperty(_json_property_color, _color, settings);
      jObject.AddValueProperty(_json_property_thresholdAngle, _thresholdAngle, 35d, settings);
      jObject.AddValueProperty(_json_property_applyThresholdAngleToBothSidesOfFaces, _applyThresholdAngleToBothSidesOfFaces, false, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_width, ref _width);
      // The field is assigned outright, so the returned value replaces any color present before
      // Deserialize ran.
      _color = ProJsonUtils.TryGetCIMColorMember(jObject, _json_property_color, settings);
      jObject.TrySetSimpleMember(_json_property_thresholdAngle, ref _thresholdAngle);
      jObject.TrySetSimpleMember(_json_property_applyThresholdAngleToBothSidesOfFaces, ref _applyThresholdAngleToBothSidesOfFaces);
    }
    #endregion

    #region Binary Read/Write

    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The order must match Serialize: width, color object, threshold angle, then the flag. A
      // mismatch shifts every field that follows.
      _width = reader.ReadDouble();
      // The 'as' cast yields null if the stored object is not a CIMColor.
      _color = BinaryUtil.ReadCIMObject(reader) as CIMColor;
      _thresholdAngle = reader.ReadDouble();
      _applyThresholdAngleToBothSidesOfFaces = BinaryUtil.ReadVariantBool(reader, true);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Passing false means this abstract level writes no type GUID. The concrete derived class
      // writes its own before calling down.
      base.Serialize(writer, false);

      writer.Write(_width);
      BinaryUtil.WriteCIMObject(_color, writer);
      writer.Write(_thresholdAngle);
      BinaryUtil.WriteVariantBool(_applyThresholdAngleToBothSidesOfFaces, writer);
    }
    #endregion

  }
}
