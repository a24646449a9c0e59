using System;
using System.Linq;
using System.IO;
using ArcGIS.Core.Geometry;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using ArcGIS.Core.Internal.CIM;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Class representing a single Vector Tile layer.
  /// </summary>
  /// <remarks>
  /// You must reference ArcGIS.Desktop.Mapping in order to load Vector Tile layers.
  /// </remarks>
  public class CIMVectorTileLayer : CIMBaseLayer
  {
    /// <summary>
    /// Written before the base fields in the binary stream when the caller asks for it, so a reader
    /// can pick the concrete type; changing it breaks reading of stored layers.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("7ED25E43-29B4-4BD9-8E3A-B6FB2E97622B");

    private CIMVectorTileDataConnection _dataConnection;
    private string _currentStyle;
    private string _associatedFeatureLayerURI;

    #region Xml

    private const string _xml_element_DataConnection = "DataConnection";
    private const string _xml_element_CurrentStyle = "CurrentStyle";
    private const string _xml_element_AssociatedFeatureLayerURI = "AssociatedFeatureLayerURI";

    /// <summary>
    /// Base elements are tried first; returns false for an unknown element name so the caller can
    /// handle or skip it.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_DataConnection)
      {
        // Any data connection read here must be of the vector tile kind; the element is read as
        // that type.
        _dataConnection = reader.ReadCIMElement<CIMVectorTileDataConnection>( );
        return true;
      }
      if (reader.Name == _xml_element_CurrentStyle)
      {
        _currentStyle = reader.ReadBasicElement<string>( );
        return true;
      }
      if (reader.Name == _xml_element_AssociatedFeatureLayerURI)
      {
        _associatedFeatureLayerURI = reader.ReadBasicElement<string>( );
        return true;
      }
      return false;
    }

    /// <summary>
    /// Element order follows the base class and then the field order below; readers match by name,
    /// so order affects only the written output.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      // The final false is passed to every element written here.
      writer.WriteElement(_xml_element_DataConnection, _dataConnection, false);
      writer.WriteElement(_xml_element_CurrentStyle, _currentStyle, false);
      writer.WriteElement(_xml_element_AssociatedFeatureLayerURI, _associatedFeatureLayerURI, false);
    }

    #endregion

    #region Json
    
    private const string _json_property_dataConnection = "dataConnection";
    private const string _json_property_currentStyle = "currentStyle";
    private const string _json_property_associatedFeatureLayerURI = "associatedFeatureLayerURI";
    
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The data connection is written as a nested CIM object; the two strings are plain values.
      jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
      jObject.AddValueProperty(_json_property_currentStyle, _currentStyle);
      jObject.AddValueProperty(_json_property_associatedFeatureLayerURI, _associatedFeatureLayerURI);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Members absent from the JSON leave the current field value in place rather than clearing
      // it.
      jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
      jObject.TrySetSimpleMember(_json_property_currentStyle, ref _currentStyle);
      jObject.TrySetSimpleMember(_json_property_associatedFeatureLayerURI, ref _associatedFeatureLayerURI);
    }

    /// <summary>
    /// Deserialize this instance of <see cref="CIMVectorTileLayer" /> from a JSON string.
    /// </summary>
    /// <param name="json">JSON string.</param>
    /// <param name="settings">The JSON deserialization settings.</param>
    /// <returns>The <see cref="CIMVectorTileLayer" /> deserialized from the JSON string.</returns>
    /// <exception cref="System.ArgumentNullException"><paramref name="json" /> is <c>null</c> (Nothing in Visual Basic).</exception>
    public static CIMVectorTileLayer FromJson(string json, JsonDeserializationSettings settings = null) => json.FromJson<CIMVectorTileLayer>(settings);

    /// <summary>
    /// Serialize this instance of <see cref="CIMVectorTileLayer" /> to a JSON string.
    /// </summary>
    /// <param name="settings">Optional JSON serialization settings.</param>
    /// <returns>JSON string.</returns>
    /// <exception cref="System.ArgumentNullException"><paramref name="settings" /> is <c>null</c> (Nothing in Visual Basic).</exception>
    public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

    /// <summary>
    /// Create a deep clone of this instance of <see cref="CIMVectorTileLayer" />.
    /// </summary>
    public CIMVectorTileLayer Clone() => ProJsonUtils.Clone<CIMVectorTileLayer>(this);

    #endregion

    #region Binary
    
    /// <summary>
    /// Field order must mirror Serialize exactly, since the binary format has no names: data
    /// connection, style, then URI.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // A stored object of any other type reads back as null rather than throwing.
      _dataConnection = reader.ReadCIMObject( ) as CIMVectorTileDataConnection;
      // Strings are length-prefixed by character count; the writer must use the same size type.
      _currentStyle = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
      _associatedFeatureLayerURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// Subclasses call this with writeCLSID false so only the outermost type's identifier reaches
    /// the stream.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      // The base never writes its own identifier, so one object carries exactly one identifier.
      base.Serialize(writer, false);

      BinaryUtil.WriteCIMObject(_dataConnection, writer);
      BinaryUtil.WriteString(_currentStyle, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_associatedFeatureLayerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion

    #region Properties

    /// <summary>Gets or sets the data connection associated with this vector tile layer.</summary>
    public CIMVectorTileDataConnection DataConnection
    {
      get
      {
        return _dataConnection;
      }
      set
      {
        _dataConnection = value;
        // The change notice uses the XML element name, which matches the property name.
        RaisePropertyChanged(_xml_element_DataConnection);
      }
    }

    /// <summary>Gets or sets the current style for the vector tile layer.</summary>
    public string CurrentStyle
    {
      get
      {
        return _currentStyle;
      }
      set
      {
        _currentStyle = value;
        RaisePropertyChanged(_xml_element_CurrentStyle);
      }
    }

    /// <summary>Gets/sets the associated feature layer URI.</summary>
    public string AssociatedFeatureLayerURI
    {
      get
      {
        return _associatedFeatureLayerURI;
      }
      set
      {
        _associatedFeatureLayerURI = value;
        RaisePropertyChanged(_xml_element_AssociatedFeatureLayerURI);
      }
    }
    #endregion
  }
}
