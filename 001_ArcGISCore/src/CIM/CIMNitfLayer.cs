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
  ///<summary>Component of a Map layer used to represent a NITF (National Imagery Transmission Format) image. The primary image will always be shown.</summary><remarks><para>NITF (National Imagery Transmission Format) is a standard for raster data. In combination with other layers and standalone tables, CIMNitfLayer represents a complete NITF file. Layers and StandaloneTables are CIM paths resolving to CIMMapLayer instances with CIMNitfMapSubLayer subLayer members.</para></remarks>
  [CIMClassAttribute(Version = 1)]
  public class CIMNitfLayer : CIMBaseLayer
  {
    #region XML Element Names

    /// <summary>
    /// The XML element names double as the property names passed to RaisePropertyChanged, so
    /// renaming one changes both the XML output and what change listeners see.
    /// </summary>
    private const string _xml_element_StandaloneTables = "StandaloneTables";
    private const string _xml_element_DataConnection = "DataConnection";
    private const string _xml_element_Layers = "Layers";
    private const string _xml_element_ExtraItems = "ExtraItems";

    #endregion XML Element Names

    #region JSON Property Names

    private const string _json_property_standaloneTables = "standaloneTables";
    private const string _json_property_dataConnection = "dataConnection";
    private const string _json_property_layers = "layers";
    private const string _json_property_extraItems = "extraItems";

    #endregion JSON Property Names

    #region Private Fields

    /// <summary>
    /// These string arrays are stored and handed out by reference, so a caller that edits an array
    /// it got or set changes this layer without raising a change notification.
    /// </summary>
    private string[] _standaloneTables;
    private CIMDataConnection _dataConnection;
    private string[] _layers;
    private string[] _extraItems;

    #endregion Private Fields

    #region Public Properties

    /// <summary>CIM paths resolving to CIMStandaloneTable instances with CIMNiftTableSubLayer subLayer members.</summary>
    public string[] StandaloneTables
    {
      get { return _standaloneTables; }
      set 
      { 
        _standaloneTables = value;
        RaisePropertyChanged(_xml_element_StandaloneTables);
      }
    }

    /// <summary>The fileUri member of the CIMDataConnection indicates the name used when accessing the NITF file. Additional members are ignored.</summary>
    public CIMDataConnection DataConnection
    {
      get { return _dataConnection; }
      set 
      { 
        _dataConnection = value;
        RaisePropertyChanged(_xml_element_DataConnection);
      }
    }

    /// <summary>CIM paths for sub layers.</summary>
    public string[] Layers
    {
      get { return _layers; }
      set 
      { 
        _layers = value;
        RaisePropertyChanged(_xml_element_Layers);
      }
    }

    /// <summary>Additional files that are part of the NITF that are not tables nor imagery.</summary>
    public string[] ExtraItems
    {
      get { return _extraItems; }
      set 
      { 
        _extraItems = value;
        RaisePropertyChanged(_xml_element_ExtraItems);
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
      // The base class gets first claim on each element, so a subclass element that shares a name
      // with a base element would never reach the checks below.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_StandaloneTables)
      {
        _standaloneTables = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_DataConnection)
      {
        _dataConnection = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      if (reader.Name == _xml_element_Layers)
      {
        _layers = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ExtraItems)
      {
        _extraItems = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      // Returning false tells the caller this element belongs to neither this class nor its bases.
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

      // The XML writer emits table paths, then the connection, then layers and extra items; the
      // binary format uses a different order, so the two must not be aligned by copying.
      writer.WriteArrayElement(_xml_element_StandaloneTables, _standaloneTables, false);
      writer.WriteElement(_xml_element_DataConnection, _dataConnection, false);
      writer.WriteArrayElement(_xml_element_Layers, _layers, false);
      writer.WriteArrayElement(_xml_element_ExtraItems, _extraItems, false);
    }
    #endregion XML Routines

    #region JSON Routines

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // properties
      jObject.AddSimpleArrayProperty(_json_property_standaloneTables, _standaloneTables);
      jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
      jObject.AddSimpleArrayProperty(_json_property_layers, _layers);
      jObject.AddSimpleArrayProperty(_json_property_extraItems, _extraItems);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // properties
      jObject.TrySetSimpleArrayMember(_json_property_standaloneTables, ref _standaloneTables);
      // Members missing from the JSON leave the current field values in place rather than clearing
      // them.
      jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
      jObject.TrySetSimpleArrayMember(_json_property_layers, ref _layers);
      jObject.TrySetSimpleArrayMember(_json_property_extraItems, ref _extraItems);
    }

    /// <summary>
    /// Creates an instance of a <see cref="CIMNitfLayer"/> class from the specified JSON string.
    /// </summary>
    /// <param name="json">The JSON string representing the <see cref="CIMNitfLayer"/> object.</param>
    /// <param name="settings">The <see cref="JsonDeserializationSettings"/> used for special deserialization operations.</param>
    /// <returns>Returns an instance of the object on success. Otherwise returns null.</returns>
    /// <exception cref="JsonSerializationException">There are issues with deserializing the JSON.</exception>
    public static CIMNitfLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMNitfLayer>(settings);
    }

    /// <summary>
    /// Serializes an instance of the <see cref="CIMNitfLayer"/> class to a JSON string.
    /// </summary>
    /// <param name="settings">The <see cref="JsonSerializationSettings"/> used for special serialization operations.</param>
    /// <returns>Returns a JSON string representing the current instance of the object.</returns>
    /// <exception cref="JsonSerializationException">There are issues with serializing the object.</exception>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a deep copy of the current instance of the <see cref="CIMNitfLayer"/> class.
    /// </summary>
    /// <returns>Returns a deep copy of the current instance of the object.</returns>
    /// <remarks>A deep copy is a copy of the values and any referenced values.</remarks>
    /// <exception cref="JsonSerializationException">There are issues with serializing or deserializing the object.</exception>
    public CIMNitfLayer Clone()
    {
      return ProJsonUtils.Clone<CIMNitfLayer>(this);
    }
    #endregion JSON Routines

    #region Binary Routines
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
			// The binary read order must match Serialize exactly: connection, layers, extra items,
			// then standalone tables. Any mismatch shifts every later field.
			_dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      _layers = BinaryUtil.ReadStringArray(reader);
      _extraItems = BinaryUtil.ReadStringArray(reader);
      _standaloneTables = BinaryUtil.ReadStringArray(reader);
    }
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the class id. The base call below passes false, so the id
      // appears once and ahead of all field data.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
			// This sequence has to stay in step with Deserialize above; adding a field means
			// appending it in the same position in both methods.
			BinaryUtil.WriteCIMObject(_dataConnection, writer);
      BinaryUtil.WriteSimpleArray(_layers, writer);
      BinaryUtil.WriteSimpleArray(_extraItems, writer);
      BinaryUtil.WriteSimpleArray(_standaloneTables, writer);
    }
    #endregion Binary Routines

    #region Identification

    /// <summary>
    /// This id is written ahead of the binary data to identify the type, so changing it breaks
    /// reading of data written earlier.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("a772a217-5b06-4384-abca-fe542f3e4c50");

    #endregion Identification

  }
}
