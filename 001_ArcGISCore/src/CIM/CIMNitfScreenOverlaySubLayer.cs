using System;
using System.Linq;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Core.CIM
{
  ///<summary>Component of a Map layer used to represent a NITF (National Imagery Transmission Format) screen overlay.</summary>
  [CIMClassAttribute(Version = 1)]
  public class CIMNitfScreenOverlaySubLayer : CIMNitfImageSubLayer
  {
    #region XML Element Names

    /// <summary>
    /// These names are also the change-notification property names, so renaming one affects XML
    /// files and listeners alike.
    /// </summary>
    private const string _xml_element_Top = "Top";
    private const string _xml_element_Left = "Left";
    private const string _xml_element_Width = "Width";
    private const string _xml_element_Height = "Height";

    #endregion XML Element Names

    #region JSON Property Names

    private const string _json_property_top = "top";
    private const string _json_property_left = "left";
    private const string _json_property_width = "width";
    private const string _json_property_height = "height";

    #endregion JSON Property Names

    #region Private Fields

    /// <summary>
    /// All four values default to 0 when absent from every input. Nothing here checks that they are
    /// finite, non-negative or in pixel range.
    /// </summary>
    private double _top;
    private double _left;
    private double _width;
    private double _height;

    #endregion Private Fields

    #region Public Properties

    /// <summary>Top location in screen pixels from the top of the map display.  Only valid of the type attribute is Screen.</summary>
    public double Top
    {
      get { return _top; }
      set 
      { 
        _top = value;
        RaisePropertyChanged(_xml_element_Top);
      }
    }

    /// <summary>Left location in screen pixels from the left of the map display.  Only valid of the type attribute is Screen.</summary>
    public double Left
    {
      get { return _left; }
      set 
      { 
        _left = value;
        RaisePropertyChanged(_xml_element_Left);
      }
    }

    /// <summary>Width in screen pixels of the displayed screen overlay. Only valid of the type attribute is Screen.</summary>
    public double Width
    {
      get { return _width; }
      set 
      { 
        _width = value;
        RaisePropertyChanged(_xml_element_Width);
      }
    }

    /// <summary>Height in screen pixels of the displayed screen overlay.  Only valid of the type attribute is Screen.</summary>
    public double Height
    {
      get { return _height; }
      set 
      { 
        _height = value;
        RaisePropertyChanged(_xml_element_Height);
      }
    }

    #endregion Public Properties

    #region XML Routines
    /// <summary>
    /// Reads CIM object properties from the xml reader.
    /// </summary>
    /// <param name="reader">The XmlReader used to read the xml data.</param>
    /// <returns>True if the element is correctly read. Otherwise returns false.</returns>
    /// <exception cref="XmlException">The xml reader must already be positioned on the correct element.</exception>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base image sublayer elements are tried first; only names the base rejects fall through to
      // the overlay geometry below.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Top)
      {
        _top = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Left)
      {
        _left = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Width)
      {
        _width = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_Height)
      {
        _height = reader.ReadBasicElement<double>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Writes CIMObject Elements
    /// </summary>
    /// <param name="writer">The XmlWriter.</param>
    /// <exception cref="XmlException">The xml reader must already be positioned on the correct element.</exception>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // Each value is written even when it is 0, so a round trip keeps an explicit zero size or
      // offset.
      writer.WriteElement(_xml_element_Top, _top, false);
      writer.WriteElement(_xml_element_Left, _left, false);
      writer.WriteElement(_xml_element_Width, _width, false);
      writer.WriteElement(_xml_element_Height, _height, false);
    }
    #endregion XML Routines

    #region JSON Routines

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // properties
      jObject.AddValueProperty(_json_property_top, _top, 0, settings);
      jObject.AddValueProperty(_json_property_left, _left, 0, settings);
      jObject.AddValueProperty(_json_property_width, _width, 0, settings);
      jObject.AddValueProperty(_json_property_height, _height, 0, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // properties
      jObject.TrySetSimpleMember(_json_property_top, ref _top);
      // A member missing from the JSON leaves that field unchanged. A deserialized object
      // therefore keeps any values set before the call.
      jObject.TrySetSimpleMember(_json_property_left, ref _left);
      jObject.TrySetSimpleMember(_json_property_width, ref _width);
      jObject.TrySetSimpleMember(_json_property_height, ref _height);
    }

    /// <summary>
    /// Creates an instance of a <see cref="CIMNitfScreenOverlaySubLayer"/> class from the specified JSON string.
    /// </summary>
    /// <param name="json">The JSON string representing the <see cref="CIMNitfScreenOverlaySubLayer"/> object.</param>
    /// <param name="settings">The <see cref="JsonDeserializationSettings"/> used for special deserialization operations.</param>
    /// <returns>Returns an instance of the object on success. Otherwise returns null.</returns>
    /// <exception cref="JsonSerializationException">There are issues with deserializing the JSON.</exception>
    public static CIMNitfScreenOverlaySubLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMNitfScreenOverlaySubLayer>(settings);
    }

    /// <summary>
    /// Serializes an instance of the <see cref="CIMNitfScreenOverlaySubLayer"/> class to a JSON string.
    /// </summary>
    /// <param name="settings">The <see cref="JsonSerializationSettings"/> used for special serialization operations.</param>
    /// <returns>Returns a JSON string representing the current instance of the object.</returns>
    /// <exception cref="JsonSerializationException">There are issues with serializing the object.</exception>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a deep copy of the current instance of the <see cref="CIMNitfScreenOverlaySubLayer"/> class.
    /// </summary>
    /// <returns>Returns a deep copy of the current instance of the object.</returns>
    /// <remarks>A deep copy is a copy of the values and any referenced values.</remarks>
    /// <exception cref="JsonSerializationException">There are issues with serializing or deserializing the object.</exception>
    public CIMNitfScreenOverlaySubLayer Clone()
    {
      return ProJsonUtils.Clone<CIMNitfScreenOverlaySubLayer>(this);
    }
    #endregion JSON Routines

    #region Binary Routines
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
			// The doubles follow the base data in a fixed order: top, left, width, height.
			// Serialize writes the same order, and both methods must change together.
			_top = reader.ReadDouble();
			_left = reader.ReadDouble();
			_width = reader.ReadDouble();
			_height = reader.ReadDouble();
    }
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The id is written only by the outermost call; the base receives false so it does not write
      // a second id inside this object.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
			// Each double takes 8 bytes, so this type adds 32 bytes after the base data, e.g. base
			// length + 32.
			writer.Write(_top);
			writer.Write(_left);
			writer.Write(_width);
			writer.Write(_height);
    }
    #endregion Binary Routines

    #region Identification

    /// <summary>
    /// This class id tags the binary stream for this type and must stay stable for existing data to
    /// load.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("d08ecbea-d171-470c-9cf1-83fc6973f070");

    #endregion Identification

  }
}
