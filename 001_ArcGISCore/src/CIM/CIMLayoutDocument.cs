/*
 * Holds a layout definition together with the binary references and the arrays of layer, map,
 * table, link chart, timeline, video and elevation surface definitions that travel with it, and
 * converts all nine members to and from XML, JSON and a binary stream. Each setter stores its
 * value and then raises a property-changed notification named by the matching XML element
 * constant, while every read path assigns the backing fields directly. Each serialization override
 * passes the reader, writer or JObject to the base class first, then handles this class's members
 * in one fixed order, which the binary reader and writer must keep identical. JSON text conversion
 * and cloning are delegated to shared utility classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using ArcGIS.Core.Internal.CIM;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// ArcGIS.Core.CIM.CIMLayoutDocument
  /// </summary>
  public class CIMLayoutDocument : CIMVersion
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CIMLayoutDocument"/> class.
    /// </summary>
    public CIMLayoutDocument()
    {
    }
    #endregion Constructors

    #region Internal Members
    #region Xml/Serialization Members
    /// <summary>
    /// These element names are matched by ReadXmlElement and written by WriteXmlElements, and the
    /// same constants are passed to RaisePropertyChanged, so renaming one changes both the XML
    /// format and the notification name.
    /// </summary>
    private const string _xml_element_BinaryReferences = "BinaryReferences";
    private const string _xml_element_LayerDefinitions = "LayerDefinitions";
    private const string _xml_element_MapDefinitions = "MapDefinitions";
    private const string _xml_element_TableDefinitions = "TableDefinitions";
    private const string _xml_element_LayoutDefinition = "LayoutDefinition";
    private const string _xml_element_LinkChartDefinitions = "LinkChartDefinitions";
    private const string _xml_element_TimelineDefinitions = "TimelineDefinitions";
    private const string _xml_element_VideoDefinitions = "VideoDefinitions";
    private const string _xml_element_ElevationSurfaceLayerDefinitions = "ElevationSurfaceLayerDefinitions";
    #endregion Xml/Serialization Members

    #region Backing Members
    /// <summary>
    /// Backing fields stay unassigned until a setter or one of the read paths sets them, and only
    /// the setters raise change notifications.
    /// </summary>
    private CIMBinaryReference[] _binaryReferences;
    private CIMDefinition[] _layerDefinitions;
    private CIMDefinition[] _mapDefinitions;
    private CIMDefinition[] _tableDefinitions;
    /// <summary>
    /// The only member held as a single object rather than an array, so every format uses the
    /// single-object helpers for it.
    /// </summary>
    private CIMLayout _layoutDefinition;
    private CIMDefinition[] _linkChartDefinitions;
    private CIMDefinition[] _timelineDefinitions;
    private CIMDefinition[] _videoDefinitions;
    private CIMDefinition[] _elevationSurfaceLayerDefinitions;
    #endregion Backing Members
    #endregion Internal Members

    #region Properties
    /// <summary>
    /// List of image references
    /// </summary>
    /// <value>
    /// The binary references.
    /// </value>
    public CIMBinaryReference[] BinaryReferences
    {
      // Returns the stored array itself, so changing its elements in place bypasses the setter and
      // raises no notification; assigning a new array is what raises one.
      get 
      { 
        return _binaryReferences;
      }
      set
      {
        _binaryReferences = value; 
        // The notification name comes from the XML constant, whose value "BinaryReferences" equals
        // the property name here; each of the other setters follows the same pattern.
        RaisePropertyChanged(_xml_element_BinaryReferences);
      }
    }

    /// <summary>
    /// Array of document definitions instance.
    /// </summary>
    /// <value>
    /// An array of CIM Layer definitions.
    /// </value>
    [JsonConverter(typeof(CIMDefinitionConverter))]
    public CIMDefinition[] LayerDefinitions
    {
      get 
      { 
        return _layerDefinitions;
      }
      set
      {
        _layerDefinitions = value; 
        RaisePropertyChanged(_xml_element_LayerDefinitions);
      }
    }

    /// <summary>
    /// Array of document definition instance.
    /// </summary>
    /// <value>
    /// The map definitions.
    /// </value>
    [JsonConverter(typeof(CIMDefinitionConverter))]
    public CIMDefinition[] MapDefinitions
    {
      get 
      { 
        return _mapDefinitions;
      }
      set
      {
        _mapDefinitions = value; 
        RaisePropertyChanged(_xml_element_MapDefinitions);
      }
    }

    /// <summary>
    /// Array of document definitions instance.
    /// </summary>
    /// <value>
    /// The table definitions.
    /// </value>
    [JsonConverter(typeof(CIMDefinitionConverter))]
    public CIMDefinition[] TableDefinitions
    {
      get 
      { 
        return _tableDefinitions;
      }
      set
      {
        _tableDefinitions = value; 
        RaisePropertyChanged(_xml_element_TableDefinitions);
      }
    }

    /// <summary>
    /// CIM definition of the layout
    /// </summary>
    /// <value>
    /// The layout definition.
    /// </value>
    [JsonConverter(typeof(CIMObjectConverter))]
    public CIMLayout LayoutDefinition
    {
      // Returns the stored CIMLayout, so edits made through that object raise no notification from
      // this class.
      get 
      { 
        return _layoutDefinition;
      }
      set
      {
        _layoutDefinition = value; 
        RaisePropertyChanged(_xml_element_LayoutDefinition);
      }
    }

    /// <summary>
    /// Array of document definitions instance.
    /// </summary>
    /// <value>
    /// The link chart definitions.
    /// </value>
    [JsonConverter(typeof(CIMDefinitionConverter))]
    public CIMDefinition[] LinkChartDefinitions
    {
      get 
      { 
        return _linkChartDefinitions;
      }
      set
      {
        _linkChartDefinitions = value; 
        RaisePropertyChanged(_xml_element_LinkChartDefinitions);
      }
    }

    /// <summary>
    /// Array of timeline definitions. 
    /// </summary>
    /// <value>
    /// The timeline definitions.
    /// </value>
    [JsonConverter(typeof(CIMDefinitionConverter))]
    public CIMDefinition[] TimelineDefinitions
    {
      get 
      { 
        return _timelineDefinitions;
      }
      set
      {
        _timelineDefinitions = value; 
        RaisePropertyChanged(_xml_element_TimelineDefinitions);
      }
    }

    /// <summary>
    /// Array of video definitions.
    /// </summary>
    /// <value>
    /// The video definitions.
    /// </value>
    [JsonConverter(typeof(CIMDefinitionConverter))]
    public CIMDefinition[] VideoDefinitions
    {
      get 
      { 
        return _videoDefinitions;
      }
      set
      {
        _videoDefinitions = value; 
        RaisePropertyChanged(_xml_element_VideoDefinitions);
      }
    }
    
    /// <summary>
    /// Array of elevation surface layer definitions.
    /// </summary>
    /// <value>
    /// An array of elevation surface layer definitions.
    /// </value>
    [JsonConverter(typeof(CIMDefinitionConverter))]
    public CIMDefinition[] ElevationSurfaceLayerDefinitions
    {
      get 
      { 
        return _elevationSurfaceLayerDefinitions;
      }
      set
      {
        _elevationSurfaceLayerDefinitions = value; 
        RaisePropertyChanged(_xml_element_ElevationSurfaceLayerDefinitions);
      }
    }

    #endregion Properties

    #region Xml/Serialization Overrides
    /// <summary>
    /// Override this method to read current element as a object in derived class
    /// </summary>
    /// <param name="reader">XmlReader instance</param>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first look at each element; if it consumes the element, this
      // override returns true without checking its own names.
      if (base.ReadXmlElement(reader))
      {
        return true;
      }

      // Names are compared with plain string equality against reader.Name, so a differently cased
      // or prefixed name does not match and falls through to the false return.
      if (reader.Name == _xml_element_BinaryReferences)
      {
        // Reads straight into the field and skips the setter, so loading from XML raises no
        // property-changed notifications.
        _binaryReferences = reader.ReadCIMArrayElement<CIMBinaryReference>();
        return true;
      }

      if (reader.Name == _xml_element_LayerDefinitions)
      {
        _layerDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
        return true;
      }

      if (reader.Name == _xml_element_MapDefinitions)
      {
        _mapDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
        return true;
      }

      if (reader.Name == _xml_element_TableDefinitions)
      {
        _tableDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
        return true;
      }

      if (reader.Name == _xml_element_LayoutDefinition)
      {
        // Read with the single-element helper as a CIMLayout, unlike the array members around it.
        _layoutDefinition = reader.ReadCIMElement<CIMLayout>();
        return true;
      }

      if (reader.Name == _xml_element_LinkChartDefinitions)
      {
        _linkChartDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
        return true;
      }

      if (reader.Name == _xml_element_TimelineDefinitions)
      {
        _timelineDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
        return true;
      }

      if (reader.Name == _xml_element_VideoDefinitions)
      {
        _videoDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
        return true;
      }

      if (reader.Name == _xml_element_ElevationSurfaceLayerDefinitions)
      {
        _elevationSurfaceLayerDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
        return true;
      }

      // False tells the caller that neither the base nor this class recognised the element,
      // leaving it to the caller to handle.
      return false;
    }

    /// <summary>
    /// Override this method to write current instance's properties
    /// </summary>
    /// <param name="writer">XmlWriter instance</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base elements are written first, then these nine in a fixed order; ReadXmlElement itself
      // matches each element by name, not by position.
      base.WriteXmlElements(writer);

      writer.WriteArrayElement(_xml_element_BinaryReferences, _binaryReferences);
      writer.WriteArrayElement(_xml_element_LayerDefinitions, _layerDefinitions);
      writer.WriteArrayElement(_xml_element_MapDefinitions, _mapDefinitions);
      writer.WriteArrayElement(_xml_element_TableDefinitions, _tableDefinitions);
      // WriteElement rather than WriteArrayElement, because the layout is a single object.
      writer.WriteElement(_xml_element_LayoutDefinition, _layoutDefinition);
      writer.WriteArrayElement(_xml_element_LinkChartDefinitions, _linkChartDefinitions);
      writer.WriteArrayElement(_xml_element_TimelineDefinitions, _timelineDefinitions);
      writer.WriteArrayElement(_xml_element_VideoDefinitions, _videoDefinitions);
      writer.WriteArrayElement(_xml_element_ElevationSurfaceLayerDefinitions, _elevationSurfaceLayerDefinitions);
    }
    #endregion Xml/Serialization Overrides

    #region Json Serialization Overrides
    /// <summary>
    /// Override this method to convert current instance to json string
    /// </summary>
    /// <param name="jObject">JObject instance</param>
    /// <param name="settings">CIM json serialization settings</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // Base properties go into the same JObject before this class's properties are added.
      base.Serialize(jObject, settings);

      // The JSON names are camelCase local constants kept apart from the PascalCase XML constants,
      // so renaming one format leaves the other unchanged; the same list is repeated in
      // Deserialize and both copies must stay in step.
      const string _json_property_binaryReferences = "binaryReferences";
      const string _json_property_layerDefinitions = "layerDefinitions";
      const string _json_property_mapDefinitions = "mapDefinitions";
      const string _json_property_tableDefinitions = "tableDefinitions";
      const string _json_property_layoutDefinition = "layoutDefinition";
      const string _json_property_linkChartDefinitions = "linkChartDefinitions";
      const string _json_property_timelineDefinitions = "timelineDefinitions";
      const string _json_property_videoDefinitions = "videoDefinitions";
      const string _json_property_elevationSurfaceLayerDefinitions = "elevationSurfaceLayerDefinitions";

      jObject.AddCIMObjectArrayProperty(_json_property_binaryReferences, _binaryReferences, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_layerDefinitions, _layerDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_mapDefinitions, _mapDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_tableDefinitions, _tableDefinitions, settings);
      // The layout uses the single-object helper, while every other member goes through
      // AddCIMObjectArrayProperty.
      jObject.AddCIMObjectProperty(_json_property_layoutDefinition, _layoutDefinition, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_linkChartDefinitions, _linkChartDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_timelineDefinitions, _timelineDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_videoDefinitions, _videoDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_elevationSurfaceLayerDefinitions, _elevationSurfaceLayerDefinitions, settings);
    }

    /// <summary>
    /// Override this method to convert json string to current instance
    /// </summary>
    /// <param name="jObject">JObject instance</param>
    /// <param name="settings">CIM json deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // Base members are restored from the JObject before this class's members.
      base.Deserialize(jObject, settings);

      const string _json_property_binaryReferences = "binaryReferences";
      const string _json_property_layerDefinitions = "layerDefinitions";
      const string _json_property_mapDefinitions = "mapDefinitions";
      const string _json_property_tableDefinitions = "tableDefinitions";
      const string _json_property_layoutDefinition = "layoutDefinition";
      const string _json_property_linkChartDefinitions = "linkChartDefinitions";
      const string _json_property_timelineDefinitions = "timelineDefinitions";
      const string _json_property_videoDefinitions = "videoDefinitions";
      const string _json_property_elevationSurfaceLayerDefinitions = "elevationSurfaceLayerDefinitions";

      // Each field is passed by ref so the helper assigns it directly, again bypassing the setters
      // and their notifications.
      jObject.TrySetCIMObjectArrayMember(_json_property_binaryReferences, ref _binaryReferences, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_layerDefinitions, ref _layerDefinitions, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_mapDefinitions, ref _mapDefinitions, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_tableDefinitions, ref _tableDefinitions, settings);
      // The layout is restored with the single-object helper into a CIMLayout field rather than an
      // array.
      jObject.TrySetCIMObjectMember(_json_property_layoutDefinition, ref _layoutDefinition, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_linkChartDefinitions, ref _linkChartDefinitions, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_timelineDefinitions, ref _timelineDefinitions, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_videoDefinitions, ref _videoDefinitions, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_elevationSurfaceLayerDefinitions, ref _elevationSurfaceLayerDefinitions, settings);
    }
    #endregion Json Serialization Overrides

    #region Public Methods

    /// <summary>
    /// Method to create an instance of CIMLayoutDocument from JSON string
    /// </summary>
    /// <param name="json">JSON string</param>
    /// <param name="settings">CIM json deserialization settings</param>
    /// <returns>An instance of CIM class object</returns>
    public static CIMLayoutDocument FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Parsing is delegated to JsonUtils.FromJson; settings may be left at its null default.
      return JsonUtils.FromJson<CIMLayoutDocument>(json, settings);
    }

    /// <summary>
    /// Override this method to convert current instance to json string
    /// </summary>
    /// <param name="settings">CIM json serialization settings</param>
    /// <returns>JSON string</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Passes this instance and the optional settings to JsonUtils.ToJson and returns the text it
      // produces.
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Method to clone a new CIMLayoutDocument instance based on current instance
    /// </summary>
    /// <returns>A new instance of CIMLayoutDocument</returns>
    public CIMLayoutDocument Clone()
    {
      // Returns what ProJsonUtils.Clone produces for this instance, typed as CIMLayoutDocument.
      return ProJsonUtils.Clone<CIMLayoutDocument>(this);
    }
    #endregion Public Methods

    #region Binary Serialization

    /// <summary>
    /// Fixed identifier for this class in the binary format, written ahead of the fields by
    /// Serialize when writeCLSID is true; since it is written into the stream, its value must not
    /// change.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(2216350529,
                ((ushort)(30741)),
                ((ushort)(19343)),
                ((byte)(147)),
                ((byte)(33)),
                ((byte)(134)),
                ((byte)(110)),
                ((byte)(210)),
                ((byte)(162)),
                ((byte)(124)),
                ((byte)(150)));

    /// <summary>
    /// Deserializes CIM object from BinaryReader instance.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      // Base fields are read first, mirroring Serialize, which writes the base fields before this
      // class's members.
      base.Deserialize(reader);
      // These reads are positional and follow the sequence Serialize writes, so reordering either
      // method without the other would load one member's data into another.
      BinaryUtil.ReadCIMObjectArray(ref _binaryReferences, reader);
      BinaryUtil.ReadCIMObjectArray(ref _layerDefinitions, reader);
      BinaryUtil.ReadCIMObjectArray(ref _mapDefinitions, reader);
      BinaryUtil.ReadCIMObjectArray(ref _tableDefinitions, reader);
      // The object read is cast with as, so anything that is not a CIMLayout leaves the field null
      // instead of throwing.
      _layoutDefinition = BinaryUtil.ReadCIMObject(reader) as CIMLayout;
      BinaryUtil.ReadCIMObjectArray(ref _linkChartDefinitions, reader);
      BinaryUtil.ReadCIMObjectArray(ref _timelineDefinitions, reader);
      BinaryUtil.ReadCIMObjectArray(ref _videoDefinitions, reader);
      BinaryUtil.ReadCIMObjectArray(ref _elevationSurfaceLayerDefinitions, reader);
    }

    /// <summary>
    /// Serializes CIM object to BinaryWriter instance.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // The caller chooses whether the class identifier is written; when it is, it comes before
      // the base fields.
      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }

      // The base is asked not to write a class identifier, and its fields come before this class's
      // nine members.
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObjectArray(_binaryReferences, writer);
      BinaryUtil.WriteCIMObjectArray(_layerDefinitions, writer);
      BinaryUtil.WriteCIMObjectArray(_mapDefinitions, writer);
      BinaryUtil.WriteCIMObjectArray(_tableDefinitions, writer);
      // The layout goes through WriteCIMObject, which matches the ReadCIMObject call at the same
      // position in Deserialize.
      BinaryUtil.WriteCIMObject(_layoutDefinition, writer);
      BinaryUtil.WriteCIMObjectArray(_linkChartDefinitions, writer);
      BinaryUtil.WriteCIMObjectArray(_timelineDefinitions, writer);
      BinaryUtil.WriteCIMObjectArray(_videoDefinitions, writer);
      BinaryUtil.WriteCIMObjectArray(_elevationSurfaceLayerDefinitions, writer);
    }
    #endregion Binary Serialization
  }
}
