/*
 * Holds an ink overlay graphic as three values on top of what CIMGraphic already stores: an
 * envelope bound, a string of ink data and a rough-sketch polyline. These values move through XML
 * elements, JSON properties and a binary stream. Each format's reader and writer first delegates
 * to the base class, then handles the three fields in the order bounds, ink data, rough sketch.
 * Property setters write the backing field and raise a change notification named after the XML
 * element, while the XML, JSON and binary readers assign the fields directly and so raise no
 * notification here.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Specifies the graphic for an ink overlay.
  /// </summary>
  public class CIMInkGraphic : CIMGraphic
  {
    /// <summary>
    /// XML element names, also passed to RaisePropertyChanged, so renaming one changes both the
    /// serialized element and the notification name.
    /// </summary>
    private const string _xml_element_Bounds = "Bounds";
    private const string _xml_element_InkData = "InkData";
    private const string _xml_element_RoughSketch = "RoughSketch";

    /// <summary>
    /// JSON property names are camel case and differ from the XML element names above, so each
    /// format must use its own set.
    /// </summary>
    private const string _json_property_bounds = "bounds";
    private const string _json_property_inkData = "inkData";
    private const string _json_property_roughSketch = "roughSketch";

    #region Members

    /// <summary>
    /// In Desktop this defines the ink's spatial extent.
    /// </summary>
    public ArcGIS.Core.Geometry.Envelope Bounds
    {
      get { return _bounds; }
      set
      {
         _bounds = value;
          RaisePropertyChanged(_xml_element_Bounds);
      }
    }

    /// <summary>
    /// Serialized string containing the point data of the ink. In Pro this encapsulates
    /// the bounds and rough sketch as well.
    /// </summary>
    public string InkData
    {
      get { return _inkData; }
      set
      {
         _inkData = value;
          RaisePropertyChanged(_xml_element_InkData);
      }
    }

    /// <summary>
    /// In Desktop this defines a polyline that roughly forms the ink's shape. It is
    /// deprecated in Pro, but still returned for backwards compatibility.
    /// </summary>
    public ArcGIS.Core.Geometry.Polyline RoughSketch
    {
      get { return _roughSketch; }
      set
      {
         _roughSketch = value;
          RaisePropertyChanged(_xml_element_RoughSketch);
      }
    }
    #endregion

    #region XML serialization
    /// <summary>
    /// Called once per child element: the base class gets the first chance, then the name is
    /// matched against this class's three elements; returning false leaves an unrecognized element
    /// to the caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
       if (base.ReadXmlElement(reader))
         return true;

       if (reader.Name == _xml_element_Bounds)
      {
        _bounds = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Envelope>();
        return true;
      }
       if (reader.Name == _xml_element_InkData)
      {
        _inkData = reader.ReadBasicElement<string>();
        return true;
      }

       if (reader.Name == _xml_element_RoughSketch)
      {
        _roughSketch = reader.ReadGeometryElement<ArcGIS.Core.Geometry.Polyline>();
        return true;
      }

       return false;
       }

    protected override void WriteXmlElements(XmlWriter writer)
    {
       base.WriteXmlElements(writer);
      writer.WriteGeometryElement<ArcGIS.Core.Geometry.Envelope>(_xml_element_Bounds, _bounds);
       writer.WriteElement<string>(_xml_element_InkData, _inkData);
       writer.WriteGeometryElement<ArcGIS.Core.Geometry.Polyline>(_xml_element_RoughSketch, _roughSketch);
       }
    #endregion

    #region JSON Serialization
    /// <summary>
    /// Backing fields, also reached by ref from the JSON and binary readers, which assign them
    /// without raising property change.
    /// </summary>
    private ArcGIS.Core.Geometry.Envelope _bounds;
    private string _inkData;
    private ArcGIS.Core.Geometry.Polyline _roughSketch;

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddExternalObjectProperty(_json_property_bounds, _bounds, settings);
      jObject.AddValueProperty(_json_property_inkData, _inkData, true);
      jObject.AddExternalObjectProperty(_json_property_roughSketch, _roughSketch, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      ProJsonUtils.TrySetExternalObjectMember<ArcGIS.Core.Geometry.Envelope>(jObject, _json_property_bounds, ref _bounds);
      jObject.TrySetSimpleMember<string>(_json_property_inkData, ref _inkData);
      ProJsonUtils.TrySetExternalObjectMember<ArcGIS.Core.Geometry.Polyline>(jObject, _json_property_roughSketch, ref _roughSketch);
    }

    ///<summary>Converts JSON string to a CIMInkGraphic object</summary>
    public static new CIMInkGraphic FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMInkGraphic>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// The new modifier hides the base Clone, so callers get a CIMInkGraphic back without a cast.
    /// </summary>
    public new CIMInkGraphic Clone() => ProJsonUtils.Clone<CIMInkGraphic>(this);
     
    #endregion

    #region BinarySerialization
    /// <summary>
    /// Type identifier written ahead of the binary data when writeCLSID is true.
    /// </summary>
    internal static Guid CLSID { get; } =
      new Guid(((uint) 1055499860), (ushort) 31100, (ushort) 17399, (byte) 159, (byte) 147, (byte) 41, (byte) 185, (byte) 198, (byte) 174, (byte) 162, (byte) 58);

    /// <summary>
    /// Must read in exactly the order Serialize writes: base data, bounds, ink data as a
    /// character-counted string, then rough sketch. The stream carries no field names, so
    /// reordering one method without the other misreads every later value.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      BinaryUtil.ReadGeometry<ArcGIS.Core.Geometry.Envelope>(ref _bounds, reader);
       _inkData = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.ReadGeometry<ArcGIS.Core.Geometry.Polyline>(ref _roughSketch, reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes this CLSID; base.Serialize receives false so the base class
      // adds no identifier before its own fields.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteGeometry<ArcGIS.Core.Geometry.Envelope>(_bounds, writer);
      BinaryUtil.WriteString(_inkData, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteGeometry<ArcGIS.Core.Geometry.Polyline>(_roughSketch, writer);
    }
    #endregion

   }
}
