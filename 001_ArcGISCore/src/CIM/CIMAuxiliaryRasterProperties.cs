/*
 * Holds a raster's band indexes, an envelope extent and integer height and width, and moves them
 * through three persisted forms: XML, JSON and a binary stream. Each form has a read and write
 * pair that hands off to the base class first and then handles these four fields, so base data
 * always comes before them. Property setters store the value and raise a change notification named
 * by the matching XML element constant. The readers assign the fields directly and raise no
 * notification.
 */
using ArcGIS.Shared.Internal.CIM;
using System.Xml;

using ArcGIS.Core.Geometry;

using Newtonsoft.Json.Linq;

#nullable disable warnings

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents the subset of individual rendered bands of a raster layer, with the exception of single band rasters.
  /// </summary>
  public class CIMAuxiliaryRasterProperties : CIMObject
  {
    #region Private Constants
    /// <summary>
    /// The XML element names double as the property names passed to RaisePropertyChanged, so
    /// renaming one changes both the XML tag and the notified property name.
    /// </summary>
    private const string _xml_element_BandIndexes = "BandIndexes";
    private const string _xml_element_Extent = "Extent";
    private const string _xml_element_Height = "Height";
    private const string _xml_element_Width = "Width";
    /// <summary>
    /// Serialize and Deserialize look up these same keys, so each key must stay identical on both
    /// sides for a field to round-trip through JSON.
    /// </summary>
    private const string _json_property_bandIndexes = "bandIndexes";
    private const string _json_property_extent = "extent";
    private const string _json_property_height = "height";
    private const string _json_property_width = "width";
    #endregion

    #region Private Fields
    /// <summary>
    /// Stays null until it is set or read; height and width start at 0.
    /// </summary>
    private int[] _bandIndexes;
    private Envelope _extent;
    private int _height;
    private int _width;
    #endregion

    #region Public Properties
    /// <summary>
    /// The band indexes.
    /// </summary>
    public int[] BandIndexes
    {
      get { return _bandIndexes; }
      set
      {
        _bandIndexes = value;
        RaisePropertyChanged(_xml_element_BandIndexes);
      }
    }

    /// <summary>
    /// The extent.
    /// </summary>
    public Envelope Extent
    {
      get { return _extent; }
      set
      {
        _extent = value;
        RaisePropertyChanged(_xml_element_Extent);
      }
    }

    /// <summary>
    /// The height.
    /// </summary>
    public int Height
    {
      get { return _height; }
      set
      {
        _height = value;
        RaisePropertyChanged(_xml_element_Height);
      }
    }

    /// <summary>
    /// The width.
    /// </summary>
    public int Width
    {
      get { return _width; }
      set
      {
        _width = value;
        RaisePropertyChanged(_xml_element_Width);
      }
    }
    #endregion

    #region CIMObject Overrides
    /// <exclude />
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets first claim on each element, and a true result there ends the method
      // before these names are checked.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_BandIndexes)
      {
        // Band indexes are read as a plain int array rather than as an array of CIM objects.
        _bandIndexes = reader.ReadCIMSimpleArrayElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_Extent)
      {
        _extent = reader.ReadGeometryElement<Envelope>();
        return true;
      }

      if (reader.Name == _xml_element_Height)
      {
        _height = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_Width)
      {
        _width = reader.ReadBasicElement<int>();
        return true;
      }

      // Returning false tells the caller that no class in this chain recognised the element.
      return false;
    }

    /// <exclude />
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first, then the four fields of this class.
      base.WriteXmlElements(writer);
      writer.WriteArrayElement<int>(_xml_element_BandIndexes, _bandIndexes, false);
      writer.WriteGeometryElement<Envelope>(_xml_element_Extent, _extent, false);
      writer.WriteElement<int>(_xml_element_Height, _height, false);
      writer.WriteElement<int>(_xml_element_Width, _width, false);
    }

    /// <exclude />
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddSimpleArrayProperty<int>(_json_property_bandIndexes, _bandIndexes);
      jObject.AddExternalObjectProperty(_json_property_extent, _extent, settings);
      // Height and width pass a nullable 0 as the default-value argument, which matches the
      // fields' starting value when nothing has been set or read.
      jObject.AddValueProperty(_json_property_height, _height, new System.Nullable<System.Int32>(0), settings);
      jObject.AddValueProperty(_json_property_width, _width, new System.Nullable<System.Int32>(0), settings);
    }

    /// <exclude />
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // The helpers write through ref into the fields rather than through the properties, so
      // deserializing raises no change notifications.
      jObject.TrySetSimpleArrayMember(_json_property_bandIndexes, ref _bandIndexes);
      jObject.TrySetExternalObjectMember(_json_property_extent, ref _extent);
      jObject.TrySetSimpleMember(_json_property_height, ref _height);
      jObject.TrySetSimpleMember(_json_property_width, ref _width);
    }
    #endregion

    #region JSON (DE)SERIALIZATION
    /// <summary>
    /// Deserializes a JSON string into an instance of the class.
    /// </summary>
    /// <param name="json">A JSON string representing an instance of the class.</param>
    /// <param name="settings">Optional settings that affect path handling.</param>
    /// <returns>The instance of the class represented by the JSON string.</returns>
    public new static CIMAuxiliaryRasterProperties FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMAuxiliaryRasterProperties>(json, settings);
    }

    /// <summary>
    /// Serializes the instance of the class into a JSON string.
    /// </summary>
    /// <param name="settings">Optional settings that affect path handling.</param>
    /// <returns>A JSON string representing the instance of the class.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    #endregion

    #region Clone

    /// <summary>
    /// Returns a copy of itself.
    /// </summary>
    public new CIMAuxiliaryRasterProperties Clone()
    {
      return ProJsonUtils.Clone<CIMAuxiliaryRasterProperties>(this);
    }

    #endregion

    #region Implement IPersistableInternal

    /// <summary>
    /// The 'new' modifier hides the base CLSID, so this class carries its own identifier, which the
    /// binary Serialize writes first.
    /// </summary>
    internal static new readonly System.Guid CLSID = new System.Guid("73D1AF94-CFAF-4922-A71C-ABE159A455BA");

    /// <summary>
    /// Reads back in exactly the order Serialize writes: base data, band index array, extent
    /// geometry, then height and width as 32-bit ints. Any change in the order shifts every later
    /// field.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      _bandIndexes = Internal.CIM.BinaryUtil.ReadIntArray(reader);
      Internal.CIM.BinaryUtil.ReadGeometry(ref _extent, reader);
      _height = reader.ReadInt32();
      _width = reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the call that asks for it writes the class id. The base is always called with false,
      // so one object yields at most one id at its head.
      if (writeCLSID)
      {
        Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      }
      base.Serialize(writer, false);
      Internal.CIM.BinaryUtil.WriteSimpleArray(_bandIndexes, writer);
      Internal.CIM.BinaryUtil.WriteGeometry(_extent, writer);
      // BinaryWriter.Write(int) emits four bytes, which ReadInt32 consumes in the same position on
      // reading.
      writer.Write(_height);
      writer.Write(_width);
    }
    #endregion Implement IPersistableInternal

  }
}
