using System;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using System.Collections.Concurrent;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Runtime.CompilerServices;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Serialization class for CIMTraceNetworkLayer.
  /// </summary>
  public class CIMTraceNetworkLayer : CIMBaseLayer
  {
    #region Fields
    /// <summary>
    /// The XML element names double as the property names passed to RaisePropertyChanged, so
    /// renaming one changes both the XML element name and the change notification name.
    /// </summary>
    private const string _xml_element_DataConnection = "DataConnection";
    private const string _xml_element_PointErrorLayer = "PointErrorLayer";
    private const string _xml_element_LineErrorLayer = "LineErrorLayer";
    private const string _xml_element_SystemJunctionsLayer = "SystemJunctionsLayer";
    private const string _xml_element_DirtyAreaLayer = "DirtyAreaLayer";
    private const string _xml_element_ConnectivityAssociationSymbol = "ConnectivityAssociationSymbol";
    private const string _xml_element_ActiveTraceConfigurations = "ActiveTraceConfigurations";

    /// <summary>
    /// The JSON property names are camel-cased copies of the XML names; changing one breaks reading
    /// of JSON written earlier.
    /// </summary>
    private const string _json_property_dataConnection = "dataConnection";
    private const string _json_property_pointErrorLayer = "pointErrorLayer";
    private const string _json_property_lineErrorLayer = "lineErrorLayer";
    private const string _json_property_systemJunctionsLayer = "systemJunctionsLayer";
    private const string _json_property_dirtyAreaLayer = "dirtyAreaLayer";
    private const string _json_property_connectivityAssociationSymbol = "connectivityAssociationSymbol";
    private const string _json_property_activeTraceConfigurations = "activeTraceConfigurations";

    private CIMDataConnection _dataConnection = default;
    private string _pointErrorLayer = default;
    private string _lineErrorLayer = default;
    private string _systemJunctionsLayer = default;
    private string _dirtyAreaLayer = default;
    private CIMSymbolReference _connectivityAssociationSymbol = default;
    private CIMNetworkTraceConfiguration[] _activeTraceConfigurations = default;
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the Data Connection.
    /// </summary>
    /// <value>The Data Connection.</value>
    public CIMDataConnection DataConnection
    {
      get => _dataConnection;
      set
      {
        _dataConnection = value;
        RaisePropertyChanged(_xml_element_DataConnection);
      }
    }

    /// <summary>
    /// Gets or sets the Point Error Layer.
    /// </summary>
    /// <value>The Point Error Layer.</value>
    public string PointErrorLayer
    {
      get => _pointErrorLayer;
      set
      {
        _pointErrorLayer = value;
        RaisePropertyChanged(_xml_element_PointErrorLayer);
      }
    }

    /// <summary>
    /// Gets or sets the Line Error Layer.
    /// </summary>
    /// <value>The Line Error Layer.</value>
    public string LineErrorLayer
    {
      get => _lineErrorLayer;
      set
      {
        _lineErrorLayer = value;
        RaisePropertyChanged(_xml_element_LineErrorLayer);
      }
    }

    /// <summary>
    /// Gets or sets the SystemJunctions Layer.
    /// </summary>
    /// <value>The SystemJunctions Layer.</value>
    public string SystemJunctionsLayer
    {
      get => _systemJunctionsLayer;
      set
      {
        _systemJunctionsLayer = value;
        RaisePropertyChanged(_xml_element_SystemJunctionsLayer);
      }
    }

    /// <summary>
    /// Gets or sets the Dirty Area Layer.
    /// </summary>
    /// <value>The Dirty Area Layer.</value>
    public string DirtyAreaLayer
    {
      get => _dirtyAreaLayer;
      set
      {
        _dirtyAreaLayer = value;
        RaisePropertyChanged(_xml_element_DirtyAreaLayer);
      }
    }

    /// <summary>
    /// Gets or sets the Connectivity Association Symbol.
    /// </summary>
    /// <value>The Connectivity Association Symbol.</value>
    public CIMSymbolReference ConnectivityAssociationSymbol
    {
      get => _connectivityAssociationSymbol;
      set
      {
        _connectivityAssociationSymbol = value;
        RaisePropertyChanged(_xml_element_ConnectivityAssociationSymbol);
      }
    }

    /// <summary>
    /// Gets or sets the Active Trace Configurations.
    /// </summary>
    /// <value>The Active Trace Configurations.</value>
    public CIMNetworkTraceConfiguration[] ActiveTraceConfigurations
    {
      get => _activeTraceConfigurations;
      set
      {
        _activeTraceConfigurations = value;
        RaisePropertyChanged(_xml_element_ActiveTraceConfigurations);
      }
    }

    /// <summary>
    /// Written ahead of the fields when a caller asks for the class id, so the reader can tell
    /// which CIM type follows; it must stay fixed for saved binary data to load.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(776837386, 21616, 19598, 179, 141, 229, 57, 124, 137, 9, 225);

    #endregion
    #region Methods

    /// <summary>
    /// Reads XML element.
    /// </summary>
    /// <param name="reader">A <see cref="System.Xml.XmlReader"/> pointing to the XML element to be read.</param>
    /// <returns><c>true</c> if the XML element is successfully read; otherwise, <c>false</c>.</returns>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance at each element, so a field named here that matches a
      // base element would never be reached.
      if (base.ReadXmlElement(reader))
        return true;
      // Elements can arrive in any order; one not named here returns false and is left to the
      // caller.
      if (reader.Name == _xml_element_DataConnection)
      {
        _dataConnection = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      if (reader.Name == _xml_element_PointErrorLayer)
      {
        _pointErrorLayer = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_LineErrorLayer)
      {
        _lineErrorLayer = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_SystemJunctionsLayer)
      {
        _systemJunctionsLayer = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_DirtyAreaLayer)
      {
        _dirtyAreaLayer = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ConnectivityAssociationSymbol)
      {
        _connectivityAssociationSymbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
      }
      if (reader.Name == _xml_element_ActiveTraceConfigurations)
      {
        _activeTraceConfigurations = reader.ReadCIMArrayElement<CIMNetworkTraceConfiguration>();
        return true;
      }
      return false;
    }
    /// <summary>
    /// Writes XML elements.
    /// </summary>
    /// <param name="writer">A <see cref="System.Xml.XmlWriter"/> to be used to serialize the object.</param>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      // Base elements are written first, then this class's elements in a fixed order matching the
      // reader's names.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_DataConnection, _dataConnection, false);
      writer.WriteElement(_xml_element_PointErrorLayer, _pointErrorLayer, false);
      writer.WriteElement(_xml_element_LineErrorLayer, _lineErrorLayer, false);
      writer.WriteElement(_xml_element_SystemJunctionsLayer, _systemJunctionsLayer, false);
      writer.WriteElement(_xml_element_DirtyAreaLayer, _dirtyAreaLayer, false);
      writer.WriteElement(_xml_element_ConnectivityAssociationSymbol, _connectivityAssociationSymbol, false);
      writer.WriteArrayElement(_xml_element_ActiveTraceConfigurations, _activeTraceConfigurations, false);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
      // The four layer names are plain strings, written through AddValueProperty with the same
      // flag each time, unlike the CIM object members.
      jObject.AddValueProperty(_json_property_pointErrorLayer, _pointErrorLayer, true);
      jObject.AddValueProperty(_json_property_lineErrorLayer, _lineErrorLayer, true);
      jObject.AddValueProperty(_json_property_systemJunctionsLayer, _systemJunctionsLayer, true);
      jObject.AddValueProperty(_json_property_dirtyAreaLayer, _dirtyAreaLayer, true);
      jObject.AddCIMObjectProperty(_json_property_connectivityAssociationSymbol, _connectivityAssociationSymbol, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_activeTraceConfigurations, _activeTraceConfigurations, settings);
    }

    /// <summary>
    /// Each TrySet call only assigns when the property is present, so members absent from the JSON
    /// keep their current values.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
      jObject.TrySetSimpleMember(_json_property_pointErrorLayer, ref _pointErrorLayer);
      jObject.TrySetSimpleMember(_json_property_lineErrorLayer, ref _lineErrorLayer);
      jObject.TrySetSimpleMember(_json_property_systemJunctionsLayer, ref _systemJunctionsLayer);
      jObject.TrySetSimpleMember(_json_property_dirtyAreaLayer, ref _dirtyAreaLayer);
      jObject.TrySetCIMObjectMember(_json_property_connectivityAssociationSymbol, ref _connectivityAssociationSymbol, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_activeTraceConfigurations, ref _activeTraceConfigurations, settings);
    }
		
    /// <summary>
    /// Creates an instance of <see cref="CIMTraceNetworkLayer"/> from the specified Json string.
    /// </summary>
    /// <param name="json">A string representation of JSON that conforms to the CIMTraceNetworkLayer schema.</param>
    /// <param name="settings">Use these settings to specify how to interpret the Json string.</param>
    /// <returns>An instance of type CIMTraceNetworkLayer.</returns>
    /// <exception cref="ArgumentNullException">If <paramref name="json"/> is null.</exception>
    /// <exception cref="ArgumentException">If <paramref name="json"/> cannot be converted to CIMTraceNetworkLayer.</exception>
    public static new CIMTraceNetworkLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Throws ArgumentNullException for null json and ArgumentException when the text cannot be
      // converted, as documented above.
      return JsonUtils.FromJson<CIMTraceNetworkLayer>(json, settings);
    }

    /// <summary>
    /// Converts an instance of CIMTraceNetworkLayer to its JSON string representation.
    /// </summary>
    /// <param name="settings">Use these settings to specify how the object is serialized.</param>
    /// <returns>A string representation of JSON that conforms to the CIMTraceNetworkLayer schema.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Create a deep clone of this <see cref="CIMTraceNetworkLayer"/>
    /// </summary>
    /// <returns>A deep copy clone of this instance.</returns>
    public CIMTraceNetworkLayer Clone()
    {
      // The copy is made through the JSON round trip, so only members written by Serialize and
      // read back by Deserialize are carried into the clone.
      return ProJsonUtils.Clone(this);
    }

    #endregion
	
		#region Binary Deserialization Methods
    /// <summary>
    /// Binary fields carry no names, so this order must match Serialize exactly: base, data
    /// connection, four layer names, connectivity symbol, trace configurations. Adding, removing or
    /// reordering any field shifts every later read.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // A stored object of another type comes back as null here instead of throwing, because of
      // the as cast.
      _dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      _pointErrorLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _lineErrorLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _systemJunctionsLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _dirtyAreaLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _connectivityAssociationSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
      // The array is filled through a ref argument rather than by returning a value.
      BinaryUtil.ReadCIMObjectArray(ref _activeTraceConfigurations, reader);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The class id is written only at the top level; base.Serialize gets false so no second id
      // lands between the class id and the base fields.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);
      // Strings use a character-count length prefix, matching the StringSizeType the reader
      // passes.
      BinaryUtil.WriteCIMObject(_dataConnection, writer);
      BinaryUtil.WriteString(_pointErrorLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_lineErrorLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_systemJunctionsLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_dirtyAreaLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObject(_connectivityAssociationSymbol, writer);
      BinaryUtil.WriteCIMObjectArray(_activeTraceConfigurations, writer);
    }
    #endregion
  }
}
