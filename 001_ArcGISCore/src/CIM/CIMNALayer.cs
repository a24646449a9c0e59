/*
 * Holds the settings of one layer type: two string arrays, a symbol layer drawing setting, two
 * data connections, a solver, a locator and two object arrays. It carries these to and from XML,
 * JSON and a binary stream. Each format first hands the inherited members to the base class and
 * then processes the nine members in a fixed order. That order is the same for XML and JSON, but
 * the binary form moves the standalone tables from first to last. A maintainer changing any member
 * must therefore update the three writers and the three readers together.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
 public class CIMNALayer : CIMBaseLayer
 {
  #region Constructor  
  #endregion Constructor

  #region Private Constants
  private const string _xml_element_StandaloneTables = "StandaloneTables";
  private const string _xml_element_Layers = "Layers";
  private const string _xml_element_SymbolLayerDrawing = "SymbolLayerDrawing";
  private const string _xml_element_NAWorkspace = "NAWorkspace";
  private const string _xml_element_NetworkDataset = "NetworkDataset";
  private const string _xml_element_Solver = "Solver";
  private const string _xml_element_Locator = "Locator";
  private const string _xml_element_LocatorOverrides = "LocatorOverrides";
  private const string _xml_element_Agents = "Agents";
  private const string _json_property_standaloneTables = "standaloneTables";
  private const string _json_property_layers = "layers";
  private const string _json_property_symbolLayerDrawing = "symbolLayerDrawing";
  private const string _json_property_nAWorkspace = "nAWorkspace";
  private const string _json_property_networkDataset = "networkDataset";
  private const string _json_property_solver = "solver";
  private const string _json_property_locator = "locator";
  private const string _json_property_locatorOverrides = "locatorOverrides";
  private const string _json_property_agents = "agents";
  #endregion Private Constants

  #region Fields
  /// <summary>
  /// Both string arrays start as null; whether an empty array and null come out the same after a
  /// round trip depends on the array helpers.
  /// </summary>
  private string[] _standaloneTables = null;
  private string[] _layers = null;
  private CIMSymbolLayerDrawing _symbolLayerDrawing = null;
  /// <summary>
  /// The workspace and the network dataset are typed as the general CIMDataConnection, so any
  /// subclass, such as the in-memory connections, can be stored here.
  /// </summary>
  private CIMDataConnection _nAWorkspace = null;
  private CIMDataConnection _networkDataset = null;
  /// <summary>
  /// The solver and locator types are read from XML as external elements rather than CIM elements,
  /// yet JSON handles them through the CIM object helpers.
  /// </summary>
  private NASolverDefinition _solver = null;
  private NALocatorDefinition _locator = null;
  /// <summary>
  /// Each object array is serialized element by element with its own type, which the array helpers
  /// handle.
  /// </summary>
  private CIMNALocatorOverrideClass[] _locatorOverrides = null;
  private NAAgent[] _agents = null;
  #endregion Fields

  #region Public Properties

        internal new static Guid CLSID { get; } = new Guid(397296055, 41677, 20211, 181, 121, 151, 51, 215, 30, 6, 49);

        public string[] StandaloneTables
  {
   get
   {
    return this._standaloneTables;
   }

   set
   {
    this._standaloneTables = value;
    // Each setter only stores the reference; the array is not copied, so later edits to the
    // caller's array show up in the layer without raising a change notice.
    RaisePropertyChanged(_xml_element_StandaloneTables);
   }
  }
  public string[] Layers
  {
   get
   {
    return this._layers;
   }

   set
   {
    this._layers = value;
    RaisePropertyChanged(_xml_element_Layers);
   }
  }
  public CIMSymbolLayerDrawing SymbolLayerDrawing
  {
   get
   {
    return this._symbolLayerDrawing;
   }

   set
   {
    this._symbolLayerDrawing = value;
    RaisePropertyChanged(_xml_element_SymbolLayerDrawing);
   }
  }
  public CIMDataConnection NAWorkspace
  {
   get
   {
    return this._nAWorkspace;
   }

   set
   {
    this._nAWorkspace = value;
    RaisePropertyChanged(_xml_element_NAWorkspace);
   }
  }
  public CIMDataConnection NetworkDataset
  {
   get
   {
    return this._networkDataset;
   }

   set
   {
    this._networkDataset = value;
    RaisePropertyChanged(_xml_element_NetworkDataset);
   }
  }
  public NASolverDefinition Solver
  {
   get
   {
    return this._solver;
   }

   set
   {
    this._solver = value;
    RaisePropertyChanged(_xml_element_Solver);
   }
  }
  public NALocatorDefinition Locator
  {
   get
   {
    return this._locator;
   }

   set
   {
    this._locator = value;
    RaisePropertyChanged(_xml_element_Locator);
   }
  }
  public CIMNALocatorOverrideClass[] LocatorOverrides
  {
   get
   {
    return this._locatorOverrides;
   }

   set
   {
    this._locatorOverrides = value;
    RaisePropertyChanged(_xml_element_LocatorOverrides);
   }
  }
  public NAAgent[] Agents
  {
   get
   {
    return this._agents;
   }

   set
   {
    this._agents = value;
    RaisePropertyChanged(_xml_element_Agents);
   }
  }
  #endregion Public Properties

  #region Public Methods

  protected override bool ReadXmlElement(System.Xml.XmlReader reader)
  {
   // Inherited elements are claimed by the base first, which keeps this chain from matching a base
   // element of the same name.
   if (base.ReadXmlElement(reader))
    return true;

   // The name checks are independent, so the order of elements in the XML input does not matter
   // here, unlike the binary form.
   if (reader.Name == _xml_element_StandaloneTables)
   {
    this._standaloneTables = reader.ReadCIMSimpleArrayElement<string>();
    return true;
   }
   if (reader.Name == _xml_element_Layers)
   {
    this._layers = reader.ReadCIMSimpleArrayElement<string>();
    return true;
   }
   if (reader.Name == _xml_element_SymbolLayerDrawing)
   {
    this._symbolLayerDrawing = reader.ReadCIMElement<CIMSymbolLayerDrawing>();
    return true;
   }
   if (reader.Name == _xml_element_NAWorkspace)
   {
    // Read as the general connection type, so the reader must produce whatever concrete subclass
    // the element describes.
    this._nAWorkspace = reader.ReadCIMElement<CIMDataConnection>();
    return true;
   }
   if (reader.Name == _xml_element_NetworkDataset)
   {
    this._networkDataset = reader.ReadCIMElement<CIMDataConnection>();
    return true;
   }
   if (reader.Name == _xml_element_Solver)
   {
    // Solver and locator use the external element reader, while the other object members use the
    // CIM element reader.
    this._solver = reader.ReadExternalElement<NASolverDefinition>();
    return true;
   }
   if (reader.Name == _xml_element_Locator)
   {
    this._locator = reader.ReadExternalElement<NALocatorDefinition>();
    return true;
   }
   if (reader.Name == _xml_element_LocatorOverrides)
   {
    this._locatorOverrides = reader.ReadCIMArrayElement<CIMNALocatorOverrideClass>();
    return true;
   }
   if (reader.Name == _xml_element_Agents)
   {
    this._agents = reader.ReadCIMArrayElement<NAAgent>();
    return true;
   }
   // Returning false reports an element that neither this class nor the base handles.
   return false;
  }

  protected override void WriteXmlElements(System.Xml.XmlWriter writer)
  {
   base.WriteXmlElements(writer);
   // The XML writer emits the members in declaration order, beginning with the standalone tables.
   writer.WriteArrayElement(_xml_element_StandaloneTables, this._standaloneTables);
   writer.WriteArrayElement(_xml_element_Layers, this._layers);
   writer.WriteElement(_xml_element_SymbolLayerDrawing, this._symbolLayerDrawing);
   writer.WriteElement(_xml_element_NAWorkspace, this._nAWorkspace);
   writer.WriteElement(_xml_element_NetworkDataset, this._networkDataset);
   writer.WriteElement(_xml_element_Solver, this._solver);
   writer.WriteElement(_xml_element_Locator, this._locator);
   writer.WriteArrayElement(_xml_element_LocatorOverrides, this._locatorOverrides);
   writer.WriteArrayElement(_xml_element_Agents, this._agents);
  }
  #endregion Public Methods

  #region Constructors
  #endregion Constructors

  #region Internal members

  /// <summary>
  /// default constructor
  /// </summary>
  public CIMNALayer() : base()
  {
  }

  //Serialize
  internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
  {
   base.Serialize(jObject, settings);

   // The JSON property order matches the XML writer, with simple arrays first, then single objects
   // and then object arrays.
   jObject.AddSimpleArrayProperty(_json_property_standaloneTables, _standaloneTables);
   jObject.AddSimpleArrayProperty(_json_property_layers, _layers);
   jObject.AddCIMObjectProperty(_json_property_symbolLayerDrawing, _symbolLayerDrawing, settings);
   jObject.AddCIMObjectProperty(_json_property_nAWorkspace, _nAWorkspace, settings);
   jObject.AddCIMObjectProperty(_json_property_networkDataset, _networkDataset, settings);
   jObject.AddCIMObjectProperty(_json_property_solver, _solver, settings);
   jObject.AddCIMObjectProperty(_json_property_locator, _locator, settings);
   jObject.AddCIMObjectArrayProperty(_json_property_locatorOverrides, _locatorOverrides, settings);
   jObject.AddCIMObjectArrayProperty(_json_property_agents, _agents, settings);

  }

  //Deserialize
  internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
  {
   base.Deserialize(jObject, settings);

   // Each member is passed by reference, so the helper writes the parsed value straight into the
   // field.
   jObject.TrySetSimpleArrayMember(_json_property_standaloneTables, ref _standaloneTables);
   jObject.TrySetSimpleArrayMember(_json_property_layers, ref _layers);
   jObject.TrySetCIMObjectMember(_json_property_symbolLayerDrawing, ref _symbolLayerDrawing, settings);
   jObject.TrySetCIMObjectMember(_json_property_nAWorkspace, ref _nAWorkspace, settings);
   jObject.TrySetCIMObjectMember(_json_property_networkDataset, ref _networkDataset, settings);
   jObject.TrySetCIMObjectMember(_json_property_solver, ref _solver, settings);
   jObject.TrySetCIMObjectMember(_json_property_locator, ref _locator, settings);
   jObject.TrySetCIMObjectArrayMember(_json_property_locatorOverrides, ref _locatorOverrides, settings);
   jObject.TrySetCIMObjectArrayMember(_json_property_agents, ref _agents, settings);

  }

  public static CIMNALayer FromJson(string json, JsonDeserializationSettings settings = null)
  {
   return JsonUtils.FromJson<CIMNALayer>(json, settings);
  }

  public override string ToJson(JsonSerializationSettings settings = null)
  {
   return JsonUtils.ToJson(this, settings);
  }

  public CIMNALayer Clone()
  {
   // The clone goes through JSON, so only members that the JSON methods cover are carried over.
   return ProJsonUtils.Clone<CIMNALayer>(this);
  }

  #region de/serialization
  internal override void Deserialize(BinaryReader reader)
  {
   base.Deserialize(reader);

   // The binary order differs from XML and JSON: layers come first here, and standalone tables are
   // read last to match the writer.
   this._layers = BinaryUtil.ReadStringArray(reader);
   // The as cast gives null when the stored object is of another type, so a mismatch leaves the
   // field null instead of throwing.
   this._symbolLayerDrawing = BinaryUtil.ReadCIMObject(reader) as CIMSymbolLayerDrawing;
   this._nAWorkspace = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
   this._networkDataset = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
   this._solver = BinaryUtil.ReadCIMObject(reader) as NASolverDefinition;
   this._locator = BinaryUtil.ReadCIMObject(reader) as NALocatorDefinition;
   // The object arrays are filled through ref parameters rather than returned values.
   BinaryUtil.ReadCIMObjectArray(ref this._locatorOverrides, reader);
   BinaryUtil.ReadCIMObjectArray(ref this._agents, reader);
   // Standalone tables are read last; moving this line without moving the matching write would
   // shift every later read in the stream.
   this._standaloneTables = BinaryUtil.ReadStringArray(reader);
  }

  internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
  {
   // The CLSID goes in front only at the outermost call, so a reader can identify the layer type
   // before the members.
   if (writeCLSID)
   {
    BinaryUtil.WriteGuid(CLSID, writer);
   }

   // False keeps the base from adding its own GUID, so one type marker precedes the whole object.
   base.Serialize(writer, false);

   // This sequence is the exact order the binary reader expects, with layers first and standalone
   // tables last.
   BinaryUtil.WriteSimpleArray(this._layers, writer);
   BinaryUtil.WriteCIMObject(this._symbolLayerDrawing, writer);
   BinaryUtil.WriteCIMObject(this._nAWorkspace, writer);
   BinaryUtil.WriteCIMObject(this._networkDataset, writer);
   BinaryUtil.WriteCIMObject(this._solver, writer);
   BinaryUtil.WriteCIMObject(this._locator, writer);
   BinaryUtil.WriteCIMObjectArray(this._locatorOverrides, writer);
   BinaryUtil.WriteCIMObjectArray(this._agents, writer);
   BinaryUtil.WriteSimpleArray(this._standaloneTables, writer);
  }
  #endregion de/serialization

  #endregion Internal members
 }
}
