/*
 * Describes a utility network layer on top of the base layer: its data connection, the names of
 * related standalone tables, the error, dirty-area and dirty-object layers or tables, symbol
 * references for connectivity, structural-attachment and container associations, and the active
 * trace configurations. Each of the eleven fields has a property whose setter raises a change
 * event, and each field is carried through XML, JSON and a binary stream. All three formats write
 * the base layer first and then the fields in one fixed order; the XML and JSON readers here pick
 * fields by name, while the binary reader takes them strictly in sequence.
 */
using System;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>Represents a utility network layer in a map.</summary>
  public partial class CIMUtilityNetworkLayer : CIMBaseLayer
  {
    #region Member variables
    /// <summary>
    /// Each XML element name is also the name passed to RaisePropertyChanged and equals its
    /// property name, so renaming a constant changes both the XML tag and the notification name.
    /// </summary>
    private const string _xml_element_StandaloneTables = "StandaloneTables";
    private const string _xml_element_DataConnection = "DataConnection";
    private const string _xml_element_PointErrorLayer = "PointErrorLayer";
    private const string _xml_element_LineErrorLayer = "LineErrorLayer";
    private const string _xml_element_PolygonErrorLayer = "PolygonErrorLayer";
    private const string _xml_element_DirtyAreaLayer = "DirtyAreaLayer";
    private const string _xml_element_ConnectivityAssociationSymbol = "ConnectivityAssociationSymbol";
    private const string _xml_element_StructuralAttachmentAssociationSymbol = "StructuralAttachmentAssociationSymbol";
    private const string _xml_element_ContainerAssociationSymbol = "ContainerAssociationSymbol";
    private const string _xml_element_ActiveTraceConfigurations = "ActiveTraceConfigurations";
    private const string _xml_element_DirtyObjectsTable = "DirtyObjectsTable";

    /// <summary>
    /// These keys are used for writing and for reading JSON alike, so changing one changes both
    /// sides at once.
    /// </summary>
    private const string _json_property_standaloneTables = "standaloneTables";
    private const string _json_property_dataConnection = "dataConnection";
    private const string _json_property_pointErrorLayer = "pointErrorLayer";
    private const string _json_property_lineErrorLayer = "lineErrorLayer";
    private const string _json_property_polygonErrorLayer = "polygonErrorLayer";
    private const string _json_property_dirtyAreaLayer = "dirtyAreaLayer";
    private const string _json_property_connectivityAssociationSymbol = "connectivityAssociationSymbol";
    private const string _json_property_structuralAttachmentAssociationSymbol = "structuralAttachmentAssociationSymbol";
    private const string _json_property_containerAssociationSymbol = "containerAssociationSymbol";
    private const string _json_property_activeTraceConfigurations = "activeTraceConfigurations";
    private const string _json_property_dirtyObjectsTable = "dirtyObjectsTable";

    /// <summary>
    /// Every field starts null and nothing in this class fills it in, so each stays null until a
    /// setter or one of the readers assigns it.
    /// </summary>
    private string[] _standaloneTables = null;
    private CIMDataConnection _dataConnection = null;
    private string _pointErrorLayer = null;
    private string _lineErrorLayer = null;
    private string _polygonErrorLayer = null;
    private string _dirtyAreaLayer = null;
    private CIMSymbolReference _connectivityAssociationSymbol = null;
    private CIMSymbolReference _structuralAttachmentAssociationSymbol = null;
    private CIMSymbolReference _containerAssociationSymbol = null;
    private CIMNetworkTraceConfiguration[] _activeTraceConfigurations = null;
    private string _dirtyObjectsTable = null;
    #endregion

    #region Member properties
    public string[] StandaloneTables
    {
      get { return _standaloneTables; }
      set
      {
        // The setter keeps the caller's array itself, not a copy, so editing its elements
        // afterwards changes this layer without raising the change event.
        _standaloneTables = value;
        RaisePropertyChanged(_xml_element_StandaloneTables);
      }
    }

    /// <summary>
    /// CIMDataConnection is a reference type (the binary reader applies an as cast to it), so the
    /// layer shares the object it is given; changes made inside it bypass this setter and raise no
    /// event here.
    /// </summary>
    public CIMDataConnection DataConnection
    {
      get { return _dataConnection; }
      set
      {
        _dataConnection = value;
        RaisePropertyChanged(_xml_element_DataConnection);
      }
    }

    /// <summary>
    /// PointErrorLayer, LineErrorLayer, PolygonErrorLayer, DirtyAreaLayer and DirtyObjectsTable are
    /// plain strings; nothing here checks what they name.
    /// </summary>
    public string PointErrorLayer
    {
      get { return _pointErrorLayer; }
      set
      {
        _pointErrorLayer = value;
        RaisePropertyChanged(_xml_element_PointErrorLayer);
      }
    }

    public string LineErrorLayer
    {
      get { return _lineErrorLayer; }
      set
      {
        _lineErrorLayer = value;
        RaisePropertyChanged(_xml_element_LineErrorLayer);
      }
    }
    public string PolygonErrorLayer
    {
      get { return _polygonErrorLayer; }
      set
      {
        _polygonErrorLayer = value;
        RaisePropertyChanged(_xml_element_PolygonErrorLayer);
      }
    }

    public string DirtyAreaLayer
    {
      get { return _dirtyAreaLayer; }
      set
      {
        _dirtyAreaLayer = value;
        RaisePropertyChanged(_xml_element_DirtyAreaLayer);
      }
    }

    /// <summary>
    /// The three association symbols are independent CIMSymbolReference values; each may be null,
    /// and each is serialized as a nested CIM object.
    /// </summary>
    public CIMSymbolReference ConnectivityAssociationSymbol
    {
      get { return _connectivityAssociationSymbol; }
      set
      {
        _connectivityAssociationSymbol = value;
        RaisePropertyChanged(_xml_element_ConnectivityAssociationSymbol);
      }
    }
    public CIMSymbolReference StructuralAttachmentAssociationSymbol
    {
      get { return _structuralAttachmentAssociationSymbol; }
      set
      {
        _structuralAttachmentAssociationSymbol = value;
        RaisePropertyChanged(_xml_element_StructuralAttachmentAssociationSymbol);
      }
    }
    public CIMSymbolReference ContainerAssociationSymbol
    {
      get { return _containerAssociationSymbol; }
      set
      {
        _containerAssociationSymbol = value;
        RaisePropertyChanged(_xml_element_ContainerAssociationSymbol);
      }
    }

    /// <summary>
    /// Each element is a nested CIM object, read and written along with the array by the array
    /// helpers in every format.
    /// </summary>
    public CIMNetworkTraceConfiguration[] ActiveTraceConfigurations
    {
      get { return _activeTraceConfigurations; }
      set
      {
        _activeTraceConfigurations = value;
        RaisePropertyChanged(_xml_element_ActiveTraceConfigurations);
      }
    }
    public string DirtyObjectsTable
    {
      get { return _dirtyObjectsTable; }
      set
      {
        _dirtyObjectsTable = value;
        RaisePropertyChanged(_xml_element_DirtyObjectsTable);
      }
    }

    #endregion

    #region XML
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base layer gets the first chance at each element, and only names it leaves unclaimed
      // reach the checks below; false means none of the eleven names matched.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_StandaloneTables)
      {
        // Read as an array of simple values, unlike ActiveTraceConfigurations, whose elements are
        // full CIM objects read with ReadCIMArrayElement.
        _standaloneTables = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_DataConnection)
      {
        _dataConnection = (CIMDataConnection)reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      if (reader.Name == _xml_element_PointErrorLayer)
      {
        _pointErrorLayer = (string)reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_LineErrorLayer)
      {
        _lineErrorLayer = (string)reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_PolygonErrorLayer)
      {
        _polygonErrorLayer = (string)reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_DirtyAreaLayer)
      {
        _dirtyAreaLayer = (string)reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ConnectivityAssociationSymbol)
      {
        _connectivityAssociationSymbol = (CIMSymbolReference)reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_StructuralAttachmentAssociationSymbol)
      {
        _structuralAttachmentAssociationSymbol = (CIMSymbolReference)reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_ContainerAssociationSymbol)
      {
        _containerAssociationSymbol = (CIMSymbolReference)reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_ActiveTraceConfigurations)
      {
        _activeTraceConfigurations = reader.ReadCIMArrayElement<CIMNetworkTraceConfiguration>();
        return true;
      }
      if (reader.Name == _xml_element_DirtyObjectsTable)
      {
        _dirtyObjectsTable = (string)reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written first, then the eleven fields in declaration order;
      // ReadXmlElement matches by name, so it does not itself rely on this order.
      base.WriteXmlElements(writer);
      writer.WriteArrayElement(_xml_element_StandaloneTables, _standaloneTables);
      writer.WriteElement(_xml_element_DataConnection, _dataConnection);
      writer.WriteElement(_xml_element_PointErrorLayer, _pointErrorLayer);
      writer.WriteElement(_xml_element_LineErrorLayer, _lineErrorLayer);
      writer.WriteElement(_xml_element_PolygonErrorLayer, _polygonErrorLayer);
      writer.WriteElement(_xml_element_DirtyAreaLayer, _dirtyAreaLayer);
      writer.WriteElement(_xml_element_ConnectivityAssociationSymbol, _connectivityAssociationSymbol);
      writer.WriteElement(_xml_element_StructuralAttachmentAssociationSymbol, _structuralAttachmentAssociationSymbol);
      writer.WriteElement(_xml_element_ContainerAssociationSymbol, _containerAssociationSymbol);
      writer.WriteArrayElement(_xml_element_ActiveTraceConfigurations, _activeTraceConfigurations);
      writer.WriteElement(_xml_element_DirtyObjectsTable, _dirtyObjectsTable);
    }

    #endregion

    #region JSON        

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);        
      jObject.AddSimpleArrayProperty(_json_property_standaloneTables, _standaloneTables);
      // Nested CIM objects and arrays receive the settings object and can pass it on to their own
      // members; the plain strings and the string array are added without it.
      jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
      jObject.AddValueProperty(_json_property_pointErrorLayer, _pointErrorLayer, true);
      jObject.AddValueProperty(_json_property_lineErrorLayer, _lineErrorLayer, true);
      jObject.AddValueProperty(_json_property_polygonErrorLayer, _polygonErrorLayer, true);
      jObject.AddValueProperty(_json_property_dirtyAreaLayer, _dirtyAreaLayer, true);
      jObject.AddCIMObjectProperty(_json_property_connectivityAssociationSymbol, _connectivityAssociationSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_structuralAttachmentAssociationSymbol, _structuralAttachmentAssociationSymbol, settings);
      jObject.AddCIMObjectProperty(_json_property_containerAssociationSymbol, _containerAssociationSymbol, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_activeTraceConfigurations, _activeTraceConfigurations, settings);
      jObject.AddValueProperty(_json_property_dirtyObjectsTable, _dirtyObjectsTable, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each field is passed by ref so the matching helper can assign it directly; strings, the
      // string array, nested objects and the object array each use the Try helper for their kind,
      // and the nested ones also get the settings.
      jObject.TrySetSimpleArrayMember<string>(_json_property_standaloneTables, ref _standaloneTables);
      jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
      jObject.TrySetSimpleMember(_json_property_pointErrorLayer, ref _pointErrorLayer);
      jObject.TrySetSimpleMember(_json_property_lineErrorLayer, ref _lineErrorLayer);
      jObject.TrySetSimpleMember(_json_property_polygonErrorLayer, ref _polygonErrorLayer);
      jObject.TrySetSimpleMember(_json_property_dirtyAreaLayer, ref _dirtyAreaLayer);
      jObject.TrySetCIMObjectMember(_json_property_connectivityAssociationSymbol, ref _connectivityAssociationSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_structuralAttachmentAssociationSymbol, ref _structuralAttachmentAssociationSymbol, settings);
      jObject.TrySetCIMObjectMember(_json_property_containerAssociationSymbol, ref _containerAssociationSymbol, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_activeTraceConfigurations, ref _activeTraceConfigurations, settings);
      jObject.TrySetSimpleMember(_json_property_dirtyObjectsTable, ref _dirtyObjectsTable);
    }

    /// <summary>
    /// Convert from JSON string
    /// </summary>
    /// <param name="settings">Optional</param>
    /// <param name="json"> the JSON string <see cref="ToJson(JsonSerializationSettings)"/>
    /// <returns></returns>
    public static CIMUtilityNetworkLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMUtilityNetworkLayer>(json, settings);
    }

    /// <summary>
    /// Convert to a JSON string
    /// </summary>
    /// <param name="settings">Optional</param>
    /// <returns></returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Hides the inherited Clone, so a CIMUtilityNetworkLayer reference gets a copy of this type
    /// built by ProJsonUtils, while a base-class reference runs the base Clone.
    /// </summary>
    public new CIMUtilityNetworkLayer Clone()
    {
      return ProJsonUtils.Clone<CIMUtilityNetworkLayer>(this);
    }

    #endregion

    #region binary
    #region CYA-GEN

    /// <summary>
    /// Written at the head of the record when Serialize is called with writeCLSID true; Deserialize
    /// does not read it, so the stream's reader has to consume it before handing the reader over.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(79561956, 48827, 16515, 165, 120, 216, 95, 65, 241, 51, 41);

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // Reads must mirror Serialize field for field: base layer, string array, data connection,
      // four strings, three symbols, the trace configuration array, then the last string; any
      // change to the order in one method has to be made in the other.
      base.Deserialize(reader);
      _standaloneTables = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadStringArray(reader);
      // The as cast gives null instead of throwing when the object read is not a
      // CIMDataConnection, so a wrong type shows up as a missing connection.
      _dataConnection = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      _pointErrorLayer = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _lineErrorLayer = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _polygonErrorLayer = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _dirtyAreaLayer = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _connectivityAssociationSymbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _structuralAttachmentAssociationSymbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      _containerAssociationSymbol = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      // ReadCIMObjectArray takes the field by ref and assigns the array itself, so this line needs
      // no cast like the single-object reads above.
      ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _activeTraceConfigurations, reader);
      _dirtyObjectsTable = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
      {
        ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
      }
      // The base is told not to write its own GUID, so the record carries a single GUID, this
      // type's, ahead of the base fields.
      base.Serialize(writer, false);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteSimpleArray(_standaloneTables, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_dataConnection, writer);
      // Every string here is written with CharacterCount, the same size rule Deserialize reads it
      // with, so both sides agree on where each string ends.
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_pointErrorLayer, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_lineErrorLayer, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_polygonErrorLayer, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_dirtyAreaLayer, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_connectivityAssociationSymbol, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_structuralAttachmentAssociationSymbol, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_containerAssociationSymbol, writer);
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(_activeTraceConfigurations, writer);
      // The dirty objects table is the last item in the record, after the trace configurations,
      // matching the final read in Deserialize.
      ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_dirtyObjectsTable, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion CYA-GEN
    #endregion
  }
}
