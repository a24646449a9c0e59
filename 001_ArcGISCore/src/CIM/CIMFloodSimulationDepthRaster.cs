/*
 * Holds a flood-simulation depth raster: a data connection, a linear unit and an integer raster
 * index. It converts these values to and from XML, JSON and a binary stream. Every reader and
 * writer calls the base class before handling this class's three values. Each setter stores its
 * value and raises a change notice named after the property. The binary reader takes the values in
 * the same order the binary writer puts them: connection, unit, index.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Text.Json.Serialization;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
  [CLSID("BC0A0EFA-0DCE-418D-9AD0-5612C479B0AA")]
  public class CIMFloodSimulationDepthRaster : CIMFloodSimulationObject
  {
    #region Constructor
    public CIMFloodSimulationDepthRaster()
    {
    }
    #endregion Constructor

    #region Private fields
    /// <summary>
    /// These XML element names are also the names passed to RaisePropertyChanged, so renaming a
    /// constant changes both the XML tag and the change notice.
    /// </summary>
    private const string _xml_element_RasterDataConnection = "RasterDataConnection";
    private const string _xml_element_LinearUnit = "LinearUnit";
    private const string _xml_element_RasterIndex = "RasterIndex";
    private CIMDataConnection _rasterDataConnection;
    private LinearUnit _linearUnit;
    /// <summary>
    /// Starts at 0 as an int field, which is also the default value the JSON writer is given for
    /// the index.
    /// </summary>
    private int _rasterIndex;

    #endregion Private fields

    #region Public properties
    public CIMDataConnection RasterDataConnection
    {
      get { return _rasterDataConnection; }
      set
      {
        _rasterDataConnection = value;
        RaisePropertyChanged(_xml_element_RasterDataConnection);
      }
    }
    public LinearUnit LinearUnit
    {
      get { return _linearUnit; }
      set
      {
        _linearUnit = value;
        RaisePropertyChanged(_xml_element_LinearUnit);
      }
    }
    public int RasterIndex
    {
      get { return _rasterIndex; }
      set
      {
        _rasterIndex = value;
        RaisePropertyChanged(_xml_element_RasterIndex);
      }
    }
    #endregion Public properties

    #region CIMXmlDeserializable
    /// <summary>
    /// Parses specific XML element
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class handles its elements first; false tells the caller the element belongs to
      // neither class. An element missing from the input leaves its field unchanged.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_RasterDataConnection)
      {
        // The connection is read as a nested CIM element, while the unit goes through the geometry
        // reader.
        _rasterDataConnection = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      if (reader.Name == _xml_element_LinearUnit)
      {
        _linearUnit = reader.ReadGeometryElement<LinearUnit>();
        return true;
      }
      if (reader.Name == _xml_element_RasterIndex)
      {
        _rasterIndex = reader.ReadBasicElement<int>();
        return true;
      }

      return false;
    }
    #endregion CIMXmlDeserializable

    #region CIMXmlSerializable

    /// <summary>
    /// Write CIM element(s) to XML.
    /// This method invokes the base class to write any properties implemented by base classes
    /// </summary>
    /// <param name="writer"></param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Base elements come first, then connection, unit and index in a fixed order.
      writer.WriteElement(_xml_element_RasterDataConnection, _rasterDataConnection, false);
      writer.WriteGeometryElement(_xml_element_LinearUnit, _linearUnit, false);
      writer.WriteElement(_xml_element_RasterIndex, _rasterIndex, false);
    }
    #endregion CIMXmlSerializable

    #region JSON support

    // JSON uses camelCase naming (production names) and omits default values.

    private const string _json_property_rasterDataConnection = "rasterDataConnection";
    private const string _json_property_linearUnit = "linearUnit";
    private const string _json_property_rasterIndex = "rasterIndex";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The connection is written as a nested CIM object and the unit as an external object,
      // matching the two TrySet calls in Deserialize.
      jObject.AddCIMObjectProperty(_json_property_rasterDataConnection, _rasterDataConnection, settings);
      jObject.AddExternalObjectProperty(_json_property_linearUnit, _linearUnit, settings);
      // The default 0 given here equals the field's initial value.
      jObject.AddValueProperty(_json_property_rasterIndex, _rasterIndex, 0, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetCIMObjectMember(_json_property_rasterDataConnection, ref _rasterDataConnection, settings);
      jObject.TrySetExternalObjectMember(_json_property_linearUnit, ref _linearUnit);
      jObject.TrySetSimpleMember(_json_property_rasterIndex, ref _rasterIndex);
    }

    public static CIMFloodSimulationDepthRaster FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMFloodSimulationDepthRaster>(json, settings);

    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

    public CIMFloodSimulationDepthRaster Clone() => this.Clone<CIMFloodSimulationDepthRaster>();
    #endregion JSON support

    #region Binary support

    /// <summary>
    /// The values are read in the order Serialize writes them, so the two methods must change
    /// together. Nothing here reads the GUID that Serialize may write.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // The as cast yields null rather than throwing when the stored object is not a
      // CIMDataConnection.
      _rasterDataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      BinaryUtil.ReadUnit(ref _linearUnit, reader);
      _rasterIndex = reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID goes out only at the outermost level, and base.Serialize receives false so the
      // base class adds no GUID of its own.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObject(_rasterDataConnection, writer);
      BinaryUtil.WriteUnit(_linearUnit, writer);
      // The index is written as four bytes, pairing with ReadInt32 in Deserialize.
      writer.Write(_rasterIndex);
    }
    #endregion Binary support

    #region Runtime types only
    /// <summary>
    /// Holds the same GUID as the CLSID attribute on the class; this is the value Serialize writes
    /// ahead of the fields.
    /// </summary>
    internal static System.Guid CLSID { get; } = new Guid("BC0A0EFA-0DCE-418D-9AD0-5612C479B0AA");
    #endregion Runtime types only
  }
}
