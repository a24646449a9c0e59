using ArcGIS.Core.CIM;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Linq;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMFloodSimulationDepthRaster : CIMFloodSimulationObject
  {
    private const string _xml_element_RasterDataConnection = "RasterDataConnection";
    private const string _xml_element_LinearUnit = "LinearUnit";

    private const string _json_property_rasterDataConnection = "rasterDataConnection";
    private const string _json_property_linearUnit = "linearUnit";

    private CIMDataConnection _rasterDataConnection = null;
    public CIMDataConnection RasterDataConnection
    {
      get { return _rasterDataConnection; }
      set
      {
        _rasterDataConnection = value;
        // The notification uses the XML element name as the property name, which equals the
        // property name here.
        RaisePropertyChanged(_xml_element_RasterDataConnection);
      }
    }

    private ArcGIS.Core.Geometry.LinearUnit _linearUnit = null;
    public ArcGIS.Core.Geometry.LinearUnit LinearUnit
    {
      get { return _linearUnit; }
      set
      {
        _linearUnit = value;
        RaisePropertyChanged(_xml_element_LinearUnit);
      }
    }

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      // Element names are matched only after the base class declines, so a name the base also
      // handles never reaches these branches.
      if (reader.Name == _xml_element_RasterDataConnection)
      {
        // Reading assigns the field directly, so no property-change notification fires during
        // load.
        _rasterDataConnection = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      if (reader.Name == _xml_element_LinearUnit)
      {
        _linearUnit = reader.ReadGeometryElement<ArcGIS.Core.Geometry.LinearUnit>();
        return true;
      }
      // Returning false reports an unrecognised element to the caller.
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_RasterDataConnection, _rasterDataConnection);
      writer.WriteGeometryElement(_xml_element_LinearUnit, _linearUnit);
    }


    /// <summary>
    /// Serializes the core object model for the <see cref="CIMFloodSimulationDepthRaster"/> object.
    /// </summary>
    /// <param name="jObject"></param>
    /// <param name="settings"></param>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      // serialize base class's members first
      base.Serialize(jObject, settings);

      // object's themselves
      jObject.AddCIMObjectProperty(_json_property_rasterDataConnection, _rasterDataConnection, settings);

      // geometry instances
      jObject.AddExternalObjectProperty(_json_property_linearUnit, _linearUnit, settings);
    }

    /// <summary>
    /// Deserializes the JSON for this <see cref="CIMFloodSimulationDepthRaster"/> object.
    /// </summary>
    /// <param name="jObject" />
    /// <param name="settings" />
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      // deserialize base class's members first
      base.Deserialize(jObject, settings);

      // A missing property leaves the current value unchanged.
      jObject.TrySetCIMObjectMember(_json_property_rasterDataConnection, ref _rasterDataConnection, settings);

      jObject.TrySetExternalObjectMember(_json_property_linearUnit, ref _linearUnit);
    }

    public static new CIMFloodSimulationDepthRaster FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMFloodSimulationDepthRaster>(json, settings);

    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

    /// <summary>
    /// Cloning goes through the JSON round trip, so only members that are serialized survive in the
    /// copy.
    /// </summary>
    public new CIMFloodSimulationDepthRaster Clone() => ProJsonUtils.Clone(this);


    /// <summary>
    /// Deserializes the given <see cref="System.IO.BinaryReader"/> object into this <see cref="CIMFloodSimulationDepthRaster"/> object.
    /// </summary>
    /// <param name="reader">Binary reader to deserialize from.</param>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // deserialize base class's members first
      base.Deserialize(reader);

      // An object that reads back as something other than a CIMDataConnection becomes null here
      // rather than throwing.
      _rasterDataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      BinaryUtil.ReadUnit<ArcGIS.Core.Geometry.LinearUnit>(ref _linearUnit, reader);
    }

    /// <summary>
    /// This GUID identifies the type in binary streams, so changing it leaves previously written
    /// data unreadable as this class.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("BC0A0EFA-0DCE-418D-9AD0-5612C479B0AA");

    /// <summary>
    /// Serializes this <see cref="CIMFloodSimulationDepthRaster"/> object to the given <see cref="System.IO.BinaryWriter"/>.
    /// </summary>
    /// <param name="writer">Binary writer to serialize to.</param>
    /// <param name="writeCLSID">Whether to serialize the CLSID to the given <see cref="System.IO.BinaryWriter"/></param>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the type GUID; the base call passes false so the stream
      // holds a single identifier per object.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // serialize base class's members first
      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObject(_rasterDataConnection, writer);
      // Field order here must mirror Deserialize(BinaryReader): base members, then the data
      // connection, then the unit; reordering corrupts every later read.
      BinaryUtil.WriteUnit(_linearUnit, writer);
    }
  }
}
