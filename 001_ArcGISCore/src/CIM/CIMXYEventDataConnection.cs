using System;
using System.Linq;
using System.IO;
using ArcGIS.Core.Geometry;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using ArcGIS.Core.Internal.CIM;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Deprecated in ArcGIS Pro 3.7. Please use CIMTableDataConnection or CIMFeatureDataConnection instead.
  /// </summary>
  public class CIMXYEventDataConnection : CIMDataConnection
  {
    /// <summary>
    /// Written ahead of the fields when the caller asks for it; stored data depends on this value.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("E336F481-8E43-4CE2-B697-F6524603656B");

    private string _xFieldName;
    private string _yFieldName;
    private string _zFieldName;
    private SpatialReference _spatialReference;
    private CIMDataConnection _xYEventTableDataConnection;

    #region Xml

    private const string _xml_element_XFieldName = "XFieldName";
    private const string _xml_element_YFieldName = "YFieldName";
    private const string _xml_element_ZFieldName = "ZFieldName";
    private const string _xml_element_SpatialReference = "SpatialReference";
    private const string _xml_element_XYEventTableDataConnection = "XYEventTableDataConnection";

    /// <summary>
    /// Base elements are tried first; returns false for names this class does not own.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_XFieldName)
      {
        _xFieldName = reader.ReadBasicElement<string>( );
        return true;
      }
      if (reader.Name == _xml_element_YFieldName)
      {
        _yFieldName = reader.ReadBasicElement<string>( );
        return true;
      }
      if (reader.Name == _xml_element_ZFieldName)
      {
        _zFieldName = reader.ReadBasicElement<string>( );
        return true;
      }
      if (reader.Name == _xml_element_SpatialReference)
      {
        // The spatial reference is a geometry-library object, so it uses the geometry element
        // reader, not the CIM reader.
        _spatialReference = reader.ReadGeometryElement<SpatialReference>( );
        return true;
      }
      if (reader.Name == _xml_element_XYEventTableDataConnection)
      {
        // The nested connection is read as the base connection type, so any kind of connection can
        // be stored here.
        _xYEventTableDataConnection = reader.ReadCIMElement<CIMDataConnection>( );
        return true;
      }
      return false;
    }

    /// <summary>
    /// Written after the base elements and in field order; the Z field is written like X and Y.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_XFieldName, _xFieldName, false);
      writer.WriteElement(_xml_element_YFieldName, _yFieldName, false);
      writer.WriteElement(_xml_element_ZFieldName, _zFieldName, false);
      writer.WriteGeometryElement(_xml_element_SpatialReference, _spatialReference, false);
      writer.WriteElement(_xml_element_XYEventTableDataConnection, _xYEventTableDataConnection, false);
    }

    #endregion

    #region Json
    
    private const string _json_property_xFieldName = "xFieldName";
    private const string _json_property_yFieldName = "yFieldName";
    private const string _json_property_zFieldName = "zFieldName";
    private const string _json_property_spatialReference = "spatialReference";
    private const string _json_property_xYEventTableDataConnection = "xYEventTableDataConnection";

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(_json_property_xFieldName, _xFieldName);
      jObject.AddValueProperty(_json_property_yFieldName, _yFieldName);
      jObject.AddValueProperty(_json_property_zFieldName, _zFieldName);
      // The spatial reference goes through the external-object path because it is not a CIM type;
      // the nested connection is a CIM object.
      jObject.AddExternalObjectProperty(_json_property_spatialReference, _spatialReference, settings);
      jObject.AddCIMObjectProperty(_json_property_xYEventTableDataConnection, _xYEventTableDataConnection, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_xFieldName, ref _xFieldName);
      jObject.TrySetSimpleMember(_json_property_yFieldName, ref _yFieldName);
      jObject.TrySetSimpleMember(_json_property_zFieldName, ref _zFieldName);
      // This call is a static helper taking the JObject rather than an extension call.
      ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_spatialReference, ref _spatialReference);
      jObject.TrySetCIMObjectMember(_json_property_xYEventTableDataConnection, ref _xYEventTableDataConnection, settings);
    }

    /// <summary>
    /// Deserialize this instance of <see cref="CIMXYEventDataConnection" /> from a JSON string.
    /// </summary>
    /// <param name="json">JSON string.</param>
    /// <param name="settings">The JSON deserialization settings.</param>
    /// <returns>The <see cref="CIMXYEventDataConnection" /> deserialized from the JSON string.</returns>
    /// <exception cref="System.ArgumentNullException"><paramref name="json" /> is <c>null</c> (Nothing in Visual Basic).</exception>
    public static CIMXYEventDataConnection FromJson(string json, JsonDeserializationSettings settings = null) => json.FromJson<CIMXYEventDataConnection>(settings);

    /// <summary>
    /// Serialize this instance of <see cref="CIMXYEventDataConnection" /> to a JSON string.
    /// </summary>
    /// <param name="settings">Optional JSON serialization settings.</param>
    /// <returns>JSON string.</returns>
    /// <exception cref="System.ArgumentNullException"><paramref name="settings" /> is <c>null</c> (Nothing in Visual Basic).</exception>
    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

    /// <summary>
    /// Create a deep clone of this instance of <see cref="CIMXYEventDataConnection" />.
    /// </summary>
    public CIMXYEventDataConnection Clone() => ProJsonUtils.Clone<CIMXYEventDataConnection>(this);

    #endregion

    #region Binary
    
    /// <summary>
    /// Field order must mirror Serialize: X, Y, Z names, spatial reference, then the table
    /// connection.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      _xFieldName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _yFieldName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _zFieldName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _spatialReference = reader.ReadSpatialReference( );
      // A stored object that is not a data connection reads back as null.
      _xYEventTableDataConnection = reader.ReadCIMObject( ) as CIMDataConnection;
    }

    /// <summary>
    /// Subclasses pass false so only the outermost identifier reaches the stream.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      BinaryUtil.WriteString(_xFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_yFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_zFieldName, writer, BinaryUtil.StringSizeType.CharacterCount);
      // The spatial reference has its own writer and reader pair; both sides must change together.
      BinaryUtil.WriteSpatialReference(_spatialReference, writer);
      BinaryUtil.WriteCIMObject(_xYEventTableDataConnection, writer);
    }
    #endregion
    
    #region Properties

    /// <summary>Gets/sets the field from the features in the table that contains the X values of the data.</summary>
    public string XFieldName
    {
      get
      {
        return _xFieldName;
      }
      set
      {
        _xFieldName = value;
        RaisePropertyChanged(_xml_element_XFieldName);
      }
    }

    /// <summary>Gets/sets the field from the features in the table that contains the Y values of the data.</summary>
    public string YFieldName
    {
      get
      {
        return _yFieldName;
      }
      set
      {
        _yFieldName = value;
        RaisePropertyChanged(_xml_element_YFieldName);
      }
    }

    /// <summary>Gets/sets the field from the features in the table that contains the Z values of the data.</summary>
    public string ZFieldName
    {
      get
      {
        return _zFieldName;
      }
      set
      {
        _zFieldName = value;
        RaisePropertyChanged(_xml_element_ZFieldName);
      }
    }

    /// <summary>Gets/sets the spatial reference used for the X and Y fields.</summary>
    public SpatialReference SpatialReference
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

    /// <summary>Gets/sets the data source the features are stored in and the query definition.</summary>
    public CIMDataConnection XYEventTableDataConnection
    {
      get
      {
        return _xYEventTableDataConnection;
      }
      set
      {
        _xYEventTableDataConnection = value;
        // Notices use the XML element name, which equals the property name.
        RaisePropertyChanged(_xml_element_XYEventTableDataConnection);
      }
    }
    #endregion


  }
}
