using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// CIMPresentationDocument contains the CIMPresentation ToC, the CIMDefinitions of the layers/maps/tables/link charts, and any binary
  /// files associated with the presentation
  /// </summary>
  public class CIMPresentationDocument : CIMVersion
  {
    /// <summary>
    /// The XML element names double as the property-changed names raised by the setters, so
    /// renaming one also changes what change listeners receive.
    /// </summary>
    private const string _xml_element_PresentationDefinition = "PresentationDefinition";
    private const string _xml_element_BinaryReferences = "BinaryReferences";
    private const string _xml_element_LayerDefinitions = "LayerDefinitions";
    private const string _xml_element_MapDefinitions = "MapDefinitions";
    private const string _xml_element_TableDefinitions = "TableDefinitions";
    private const string _xml_element_LinkChartDefinitions = "LinkChartDefinitions";
    private const string _xml_element_TimelineDefinitions = "TimelineDefinitions";
    private const string _xml_element_VideoDefinitions = "VideoDefinitions";
    private const string _xml_element_ElevationSurfaceLayerDefinitions = "ElevationSurfaceLayerDefinitions";

    /// <summary>
    /// The JSON property names are separate from the XML names and use camel case. Both sets must
    /// stay stable for saved documents to load.
    /// </summary>
    private const string _json_property_presentationDefinition = "presentationDefinition";
    private const string _json_property_binaryReferences = "binaryReferences";
    private const string _json_property_layerDefinitions = "layerDefinitions";
    private const string _json_property_mapDefinitions = "mapDefinitions";
    private const string _json_property_tableDefinitions = "tableDefinitions";
    private const string _json_property_linkChartDefinitions = "linkChartDefinitions";
    private const string _json_property_timelineDefinitions = "timelineDefinitions";
    private const string _json_property_videoDefinitions = "videoDefinitions";
    private const string _json_property_elevationSurfaceLayerDefinitions = "elevationSurfaceLayerDefinitions";

    /// <summary>
    /// All members start out null, and null is passed through unchanged to every writer below. An
    /// absent array and an empty array are therefore distinct states, and callers must be ready for
    /// null.
    /// </summary>
    private CIMPresentation _presentationDefinition;
    private CIMBinaryReference[] _binaryReferences = null;

    private CIMDefinition[] _layerDefinitions = null;
    private CIMDefinition[] _mapDefinitions = null;
    private CIMDefinition[] _tableDefinitions = null;
    private CIMDefinition[] _linkChartDefinitions = null;
    private CIMDefinition[] _timelineDefinitions = null;
    private CIMDefinition[] _videoDefinitions = null;
    private CIMDefinition[] _elevationSurfaceLayerDefinitions = null;

    /// <summary>
    /// This identifier is written at the front of every binary stream for this type. Changing its
    /// value would make previously written streams identify as a different type.
    /// </summary>
    private static Guid s_CLSID = new Guid(0x7BD67A40, 0x679A, 0x4242, 0x90, 0x72, 0x46, 0x7A, 0x54, 0xD7, 0xB5, 0x2A);
    internal static Guid CLSID => s_CLSID;

    /// <summary>
    /// Presentation definition which specifies the table of contents for the presentation layouts, maps, tables and link charts.
    /// </summary>
    public CIMPresentation PresentationDefinition 
    { 
      // The getters return the stored instance, not a copy. Changing an array element in place
      // does not raise a property-changed notification; only assigning through the setter does.
      get
      {
        return _presentationDefinition;
      }
      set
      {
        // The change notification uses the XML element name, which here is spelled the same as the
        // property name.
        _presentationDefinition = value;
        RaisePropertyChanged(_xml_element_PresentationDefinition);
      }
    }
    public CIMBinaryReference[] BinaryReferences { 
      get
      {
        return _binaryReferences;
      }
      set
      {
        _binaryReferences = value;
        RaisePropertyChanged(_xml_element_BinaryReferences);
      }
    }
    /// <summary>
    /// Array of saved layer definitions used in this presentation.
    /// </summary>
    public CIMDefinition[] LayerDefinitions { 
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
    /// Array of saved map definitions used in this presentation.
    /// </summary>
    public CIMDefinition[] MapDefinitions { 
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
    /// Array of saved table definitions used in this presentation.
    /// </summary>
    public CIMDefinition[] TableDefinitions { 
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
    /// Array of link charts used in this presentation.
    /// </summary>
    public CIMDefinition[] LinkChartDefinitions { 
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
    /// Array of timeline definitions used in this presentation.
    /// </summary>
    public CIMDefinition[] TimelineDefinitions { 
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
    /// Array of video definitions used in this presentation. 
    /// </summary>
    public CIMDefinition[] VideoDefinitions { 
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
    /// Array of saved elevation surface layer definitions used in this presentation. 
    /// </summary>
    public CIMDefinition[] ElevationSurfaceLayerDefinitions { 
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
    /// <summary>Read an xml element from a reader</summary>
    /// <param name="reader">The xml reader containing the element</param>
    /// <remarks>
    /// This method can be called from a chained CIM object. If the element to read is already confirmed to be a known xml element, 
    /// only textual content, element content, etc. should be read from the xml read. The xml reader should not be moved to check for 
    /// other xml elements so that other chained methods can continue to check for xml elements. If the reader is moved to read for 
    /// a different xml element, the function should return false since that element is not part of the xml from this object.
    /// </remarks>
    /// <returns>Returns true if the xml element in the xml reader was read, or false if the xml element in the xml reader is unrecognized.</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance at every element, so its element names take
      // precedence over the names matched here.
      if (base.ReadXmlElement(reader))
        return true;

      // Matching is by exact, case-sensitive element name, so child elements may appear in any
      // order in the XML.
      if (reader.Name == _xml_element_PresentationDefinition)
      {
        _presentationDefinition = reader.ReadCIMElement<CIMPresentation>();
        return true;
      }

      if (reader.Name == _xml_element_BinaryReferences)
      {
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
      
      // Returning false marks the element as unknown to this class, which leaves it for other
      // chained readers to handle.
      return false;
    }

    /// <summary>Write xml elements to a writer</summary>
    /// <param name="writer">The xml writer</param>
    /// <remarks>
    /// When chaining to the base class method WriteXmlElement, this method should attempt to write the xml element to the xml writer. However, 
    /// it is possible that all writing is done in the derived class method and so writing the xml element may not be applicable. It is safe to chain
    /// the base class method WriteXmlElement without checking if the xml element has been written or not.
    /// </remarks>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // The XML writing order does not have to match ReadXmlElement, since the reader matches
      // elements by name. The binary writer is different: there the order matters.
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_PresentationDefinition, _presentationDefinition);
      // The binary attachment references are written right after the presentation definition,
      // matching the read order in ReadXmlElement's callers only by name, not by position.
      writer.WriteArrayElement(_xml_element_BinaryReferences, _binaryReferences);

      writer.WriteArrayElement(_xml_element_LayerDefinitions, _layerDefinitions);
      writer.WriteArrayElement(_xml_element_MapDefinitions, _mapDefinitions);
      writer.WriteArrayElement(_xml_element_TableDefinitions, _tableDefinitions);
      writer.WriteArrayElement(_xml_element_LinkChartDefinitions, _linkChartDefinitions);
      writer.WriteArrayElement(_xml_element_TimelineDefinitions, _timelineDefinitions);
      writer.WriteArrayElement(_xml_element_VideoDefinitions, _videoDefinitions);
      writer.WriteArrayElement(_xml_element_ElevationSurfaceLayerDefinitions, _elevationSurfaceLayerDefinitions);
    }

    /// <summary>Serializes this instance to a JSON object.</summary>
    /// <param name="jObject">The json object to serialize to.</param>
    /// <param name="settings">The optional serialization settings.</param>
    /// <remarks>
    /// When chaining to the base class Serialize method, this method should attempt to serialize all the values to the jObject. However, 
    /// it is possible that all serialization is done in the derived class method and so serializing the properties may not be applicable. It is safe to chain
    /// the base class method Serialize without checking if any of the values have been serialized or not.
    /// </remarks>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      // The base members go into the same JSON object first, so none of the JSON property names
      // here may clash with a base property name.
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_presentationDefinition, _presentationDefinition, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_binaryReferences, _binaryReferences, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_layerDefinitions, _layerDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_mapDefinitions, _mapDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_tableDefinitions, _tableDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_linkChartDefinitions, _linkChartDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_timelineDefinitions, _timelineDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_videoDefinitions, _videoDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_elevationSurfaceLayerDefinitions, _elevationSurfaceLayerDefinitions, settings);
    }

    /// <summary>Deserializes this instance from a JSON object.</summary>
    /// <param name="jObject">The json object to deserialize from.</param>
    /// <param name="settings">The optional deserialization settings.</param>
    /// <remarks>
    /// When chaining to the base class Deserialize method, this method should attempt to deserialize all the JSON values into the appropriate class properties. However, 
    /// it is possible that all deserialization is done in the derived class method and so serializing the properties may not be applicable. It is safe to chain
    /// the base class method Deserialize without checking if any of the properties have been deserialized or not.
    /// </remarks>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      // Members are looked up by name, so the order of properties in the JSON text does not
      // matter.
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectMember(_json_property_presentationDefinition, ref _presentationDefinition, settings);
      jObject.TrySetCIMObjectArrayMember<CIMBinaryReference>(_json_property_binaryReferences, ref _binaryReferences, settings);
      jObject.TrySetCIMObjectArrayMember<CIMDefinition>(_json_property_layerDefinitions, ref _layerDefinitions, settings);
      jObject.TrySetCIMObjectArrayMember<CIMDefinition>(_json_property_mapDefinitions, ref _mapDefinitions, settings);
      jObject.TrySetCIMObjectArrayMember<CIMDefinition>(_json_property_tableDefinitions, ref _tableDefinitions, settings);
      jObject.TrySetCIMObjectArrayMember<CIMDefinition>(_json_property_linkChartDefinitions, ref _linkChartDefinitions, settings); ;
      jObject.TrySetCIMObjectArrayMember<CIMDefinition>(_json_property_timelineDefinitions, ref _timelineDefinitions, settings);
      jObject.TrySetCIMObjectArrayMember<CIMDefinition>(_json_property_videoDefinitions, ref _videoDefinitions, settings);
      jObject.TrySetCIMObjectArrayMember<CIMDefinition>(_json_property_elevationSurfaceLayerDefinitions, ref _elevationSurfaceLayerDefinitions, settings);
    }

    /// <summary>Returns a new instance of a CIM object from a JSON string.</summary>
    /// <param name="json">The json string.</param>
    /// <param name="settings">The optional deserialization settings.</param>
    /// <returns></returns>
    public static CIMPresentationDocument FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // This is the typed entry point for building a document from JSON. The string is handed to
      // the shared JSON utilities with the optional settings.
      return JsonUtils.FromJson<CIMPresentationDocument>(json, settings);
    }

    /// <summary>Returns the instance as a JSON string.</summary>
    /// <param name="settings">The optional serialization settings.</param>
    /// <returns>The string in JSON format.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// This is a typed convenience wrapper, so callers do not have to name the type argument to the
    /// generic Clone.
    /// </summary>
    public CIMPresentationDocument Clone()
    {
      return this.Clone<CIMPresentationDocument>();
    }

    #region Binary deserialization and serialization support
    /// <summary>
    /// This method reads no identifier itself. Reading starts at the first base member, so the
    /// reader must already be past the identifier that Serialize wrote. The reads below mirror
    /// Serialize one for one.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The `as` cast gives null rather than throwing when the stored object is not a
      // CIMPresentation. A mismatched stream therefore shows up later as a missing presentation,
      // not as an error here.
      _presentationDefinition = BinaryUtil.ReadCIMObject(reader) as CIMPresentation;
      // Each array read here consumes exactly what the matching WriteCIMObjectArray wrote,
      // including the null or empty case, so every later read depends on this one staying in step.
      BinaryUtil.ReadCIMObjectArray(ref _binaryReferences, reader);
      BinaryUtil.ReadCIMObjectArray(ref _layerDefinitions, reader);
      BinaryUtil.ReadCIMObjectArray(ref _mapDefinitions, reader);
      BinaryUtil.ReadCIMObjectArray(ref _tableDefinitions, reader);
      BinaryUtil.ReadCIMObjectArray(ref _linkChartDefinitions, reader);
      BinaryUtil.ReadCIMObjectArray(ref _timelineDefinitions, reader);
      BinaryUtil.ReadCIMObjectArray(ref _videoDefinitions, reader);
      BinaryUtil.ReadCIMObjectArray(ref _elevationSurfaceLayerDefinitions, reader);
    }

    /// <summary>
    /// The binary form carries no member names, so the order of writes here must exactly match the
    /// order of reads in Deserialize(BinaryReader). A new member has to be appended after the last
    /// array on both sides, or streams written before the change will be read into the wrong
    /// fields.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the most derived class writes its identifier. The base call below passes false, so
      // exactly one identifier precedes the data however deep the hierarchy goes.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // The base members are written before this class's members, which is the same order
      // Deserialize(BinaryReader) reads them back.
      base.Serialize(writer, false);

      // A new saved-definition category must be added in five places to round-trip: the XML read
      // and write, the JSON read and write, and both binary methods, with the binary entry
      // appended last.
      BinaryUtil.WriteCIMObject(_presentationDefinition, writer);
      BinaryUtil.WriteCIMObjectArray(_binaryReferences, writer);

      BinaryUtil.WriteCIMObjectArray(_layerDefinitions, writer);
      BinaryUtil.WriteCIMObjectArray(_mapDefinitions, writer);
      BinaryUtil.WriteCIMObjectArray(_tableDefinitions, writer);
      BinaryUtil.WriteCIMObjectArray(_linkChartDefinitions, writer);
      BinaryUtil.WriteCIMObjectArray(_timelineDefinitions, writer);
      BinaryUtil.WriteCIMObjectArray(_videoDefinitions, writer);
      BinaryUtil.WriteCIMObjectArray(_elevationSurfaceLayerDefinitions, writer);
    }
    #endregion
  }
}
