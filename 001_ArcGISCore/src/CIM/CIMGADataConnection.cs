/*
 * Describes a data connection that bundles further data connections with a spatial reference and a
 * metadata string, and moves them through XML, JSON and a binary stream. DataConnections is an
 * array of the base CIMDataConnection type, so it can hold connections of any derived type,
 * including other instances of this class. Each serialization path handles the base data first,
 * then DataConnections, SpatialReference and MetaData in that order. The binary pair depends on
 * this order, while XML reading matches by element name.
 */
namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a data connection to geostatistical analyst.
  /// </summary>
  public class CIMGADataConnection : CIMDataConnection
  {
    /// <summary>
    /// Type identifier that precedes the binary payload only when Serialize is called with
    /// writeCLSID true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(0x5dafe965, 0x7830, 0x40eb, 0x93, 0x42, 0x8e, 0x50, 0x47, 0x4e, 0x57, 0x69);

    private const string _xml_element_DataConnections = "DataConnections";
    private const string _xml_element_SpatialReference = "SpatialReference";
    private const string _xml_element_MetaData = "MetaData";
    /// <summary>
    /// The array is held by reference; changing one of its elements in place raises no change
    /// notification, only replacing the whole array through the setter does.
    /// </summary>
    private CIMDataConnection[] _dataConnections;
    /// <summary>
    /// SpatialReference is a geometry-library type rather than a CIM object. Each format therefore
    /// uses a geometry or external-object helper for it instead of the CIM helpers used for the
    /// array.
    /// </summary>
    private ArcGIS.Core.Geometry.SpatialReference _spatialReference;
    /// <summary>
    /// MetaData is kept as one opaque string, and nothing in this class parses its contents.
    /// </summary>
    private string _metaData;

    /// <summary>
    /// Array of data connections.
    /// </summary>
    public CIMDataConnection[] DataConnections
    {
      get
      {
        return _dataConnections;
      }
      set
      {
        _dataConnections = value;
        RaisePropertyChanged(_xml_element_DataConnections);
      }
    }

    /// <summary>
    /// Spatial reference of the data source.
    /// </summary>
    public ArcGIS.Core.Geometry.SpatialReference SpatialReference
    {
      get
      {
        return _spatialReference;
      }
      set
      {
        _spatialReference = value;
        RaisePropertyChanged(_xml_element_SpatialReference);
      }
    }

    /// <summary>
    /// XML backup data to restore geostatistical analyst format.
    /// </summary>
    public string MetaData
    {
      get
      {
        return _metaData;
      }
      set
      {
        _metaData = value;
        RaisePropertyChanged(_xml_element_MetaData);
      }
    }

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // Base elements are tried first. Any name that matches none of the three below returns
      // false.
      if (base.ReadXmlElement(reader)) { return true; }

      if (reader.Name == _xml_element_DataConnections)
      {
        _dataConnections = XmlReaderExtensions.ReadCIMArrayElement<CIMDataConnection>(reader);
        return true;
      }
      if (reader.Name == _xml_element_SpatialReference)
      {
        // Read through ReadGeometryElement, mirroring WriteGeometryElement in WriteXmlElements.
        _spatialReference = XmlReaderExtensions.ReadGeometryElement<ArcGIS.Core.Geometry.SpatialReference>(reader);
        return true;
      }
      if (reader.Name == _xml_element_MetaData)
      {
        _metaData = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      XmlWriterExtensions.WriteArrayElement<CIMDataConnection>(writer, _xml_element_DataConnections, _dataConnections, false);
      XmlWriterExtensions.WriteGeometryElement<ArcGIS.Core.Geometry.SpatialReference>(writer, _xml_element_SpatialReference, _spatialReference, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_MetaData, _metaData, false);
    }

    #region Json

    private const string _json_property_dataConnections = "dataConnections";
    private const string _json_property_spatialReference = "spatialReference";
    private const string _json_property_metaData = "metaData";

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_dataConnections, _dataConnections, settings);
      // Written with AddExternalObjectProperty and read back through
      // ProJsonUtils.TrySetExternalObjectMember. Unlike the other readers in Deserialize, that
      // reader receives no deserialization settings.
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddExternalObjectProperty(jObject, _json_property_spatialReference, _spatialReference, settings);
      ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddValueProperty(jObject, _json_property_metaData, _metaData, true);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMDataConnection>(jObject, _json_property_dataConnections, ref _dataConnections, settings);
      ProJsonUtils.TrySetExternalObjectMember<ArcGIS.Core.Geometry.SpatialReference>(jObject, _json_property_spatialReference, ref _spatialReference);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_metaData, ref _metaData);
    }

    /// <summary>
    /// Create a CIMGADataConnection from a json string.
    /// </summary>
    /// <param name="json">A json string.</param>
    /// <param name="settings">(optional) The CIM deserialization settings. If the settings parameter is not specified, the released version defaults will be used.</param>
    /// <returns>A CIMGADataConnection object.</returns>
    public static CIMGADataConnection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMGADataConnection>(json, settings);
    }

    /// <summary>
    /// Returns a json string containing the CIMGADataConnection object.
    /// </summary>
    /// <param name="settings">(optional) The CIM serialization settings. If the settings parameter is not specified, the released version defaults will be used.</param>
    /// <returns>A json string containing the CIMGADataConnection object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone this CIMGADataConnection.
    /// </summary>
    /// <returns>A clone of this CIMGADataConnection</returns>
    public CIMGADataConnection Clone()
    {
      return ProJsonUtils.Clone<CIMGADataConnection>(this);
    }

    #endregion

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);

      // The whole nested array, however many connections it holds, is read before the spatial
      // reference. Its bytes therefore sit between the base data and the spatial reference in the
      // stream.
      ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMDataConnection>(ref _dataConnections, reader);
      // ReadSpatialReference pairs with WriteSpatialReference in Serialize. The spatial reference
      // sits between the array and the metadata string.
      _spatialReference = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadSpatialReference(reader);
      _metaData = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the top-level call writes the GUID; the base call passes false so the inherited part
      // adds none.
      if (writeCLSID) { ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer); }

      base.Serialize(writer, false);

      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMDataConnection>(_dataConnections, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSpatialReference(_spatialReference, writer);
      // MetaData is written last with CharacterCount, the same size type Deserialize reads it
      // with.
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_metaData, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }
  }
}
