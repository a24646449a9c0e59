/*
 * Holds a report together with the definitions that travel with it: one CIMReport, plus arrays of
 * binary references and of map, layer, table, layout, link chart, timeline, video and elevation
 * surface layer definitions. Each member has a public property, an XML element name, a JSON
 * property name and a fixed slot in a binary stream. Every reader and writer first hands off to
 * the CIMVersion base, so base members always come before the ones declared here. Setters raise a
 * change notification named after the member. The XML, JSON and binary readers assign fields
 * directly, so they raise none.
 */
using System;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public  class CIMReportDocument : CIMVersion  {
    
    #region Static
    /// <summary>
    /// Identifies this type in the binary stream. Serialize writes it ahead of the data only when
    /// writeCLSID is true.
    /// </summary>
    internal static readonly Guid CLSID = new Guid("e616621d-b687-47d1-b193-5328dfd34fb6");
    #endregion Static

    #region XmlElements
    /// <summary>
    /// XML element names. Each matches its public property's name, which is why the setters also
    /// use them as the change-notification name.
    /// </summary>
    private const string _xml_element_BinaryReferences = "BinaryReferences";
    private const string _xml_element_LayerDefinitions = "LayerDefinitions";
    private const string _xml_element_MapDefinitions = "MapDefinitions";
    private const string _xml_element_ReportDefinition = "ReportDefinition";
    private const string _xml_element_TableDefinitions = "TableDefinitions";
    private const string _xml_element_LayoutDefinitions = "LayoutDefinitions";
    private const string _xml_element_LinkChartDefinitions = "LinkChartDefinitions";
    private const string _xml_element_TimelineDefinitions = "TimelineDefinitions";
    private const string _xml_element_VideoDefinitions = "VideoDefinitions";
    private const string _xml_element_ElevationSurfaceLayerDefinitions = "ElevationSurfaceLayerDefinitions";
    #endregion XmlElements

    #region JsonProperties
    /// <summary>
    /// JSON property names, which are the XML names with a lower-case first letter. Renaming any of
    /// these, or the XML names, changes which existing XML or JSON can be read back.
    /// </summary>
    private const string _json_property_binaryReferences = "binaryReferences";
    private const string _json_property_layerDefinitions = "layerDefinitions";
    private const string _json_property_mapDefinitions = "mapDefinitions";
    private const string _json_property_reportDefinition = "reportDefinition";
    private const string _json_property_tableDefinitions = "tableDefinitions";
    private const string _json_property_layoutDefinitions = "layoutDefinitions";
    private const string _json_property_linkChartDefinitions = "linkChartDefinitions";
    private const string _json_property_timelineDefinitions = "timelineDefinitions";
    private const string _json_property_videoDefinitions = "videoDefinitions";
    private const string _json_property_elevationSurfaceLayerDefinitions = "elevationSurfaceLayerDefinitions";
    #endregion JsonProperties

    /// <summary>
    /// Every field starts as null and stays that way until a setter or one of the readers assigns
    /// it.
    /// </summary>
    private CIMBinaryReference[] _binaryReferences;
    private CIMDefinition[] _layerDefinitions;
    private CIMDefinition[] _mapDefinitions;
    /// <summary>
    /// This is the only single object among the members; every other member is an array. That is
    /// why each reader and writer uses its single-object helper for this field alone.
    /// </summary>
    private CIMReport _reportDefinition;
    private CIMDefinition[] _tableDefinitions;
    private CIMDefinition[] _layoutDefinitions;
    private CIMDefinition[] _linkChartDefinitions;
    private CIMDefinition[] _timelineDefinitions;
    private CIMDefinition[] _videoDefinitions;
    private CIMDefinition[] _elevationSurfaceLayerDefinitions;

    /// <summary>
    /// The setter keeps the given array reference itself. Changing items inside that array later
    /// goes through no setter and raises no notification.
    /// </summary>
    public CIMBinaryReference[] BinaryReferences
    {
      get { return _binaryReferences; }
      set
      {
        _binaryReferences = value;
        RaisePropertyChanged(_xml_element_BinaryReferences);
      }
    }

    public CIMDefinition[] LayerDefinitions
    {
      get { return _layerDefinitions; }
      set
      {
        _layerDefinitions = value;
        RaisePropertyChanged(_xml_element_LayerDefinitions);
      }
    }

    public CIMDefinition[] MapDefinitions
    {
      get { return _mapDefinitions; }
      set
      {
        _mapDefinitions = value;
        RaisePropertyChanged(_xml_element_MapDefinitions);
      }
    }

    public CIMReport ReportDefinition
    {
      get { return _reportDefinition; }
      set
      {
        _reportDefinition = value;
        RaisePropertyChanged(_xml_element_ReportDefinition);
      }
    }

    public CIMDefinition[] TableDefinitions
    {
      get { return _tableDefinitions; }
      set
      {
        _tableDefinitions = value;
        RaisePropertyChanged(_xml_element_TableDefinitions);
      }
    }

    public CIMDefinition[] LayoutDefinitions
    {
      get { return _layoutDefinitions; }
      set
      {
        _layoutDefinitions = value;
        RaisePropertyChanged(_xml_element_LayoutDefinitions);
      }
    }

    public CIMDefinition[] LinkChartDefinitions
    {
      get { return _linkChartDefinitions; }
      set
      {
        _linkChartDefinitions = value;
        RaisePropertyChanged(_xml_element_LinkChartDefinitions);
      }
    }

    public CIMDefinition[] TimelineDefinitions
    {
      get { return _timelineDefinitions; }
      set
      {
        _timelineDefinitions = value;
        RaisePropertyChanged(_xml_element_TimelineDefinitions);
      }
    }

    public CIMDefinition[] VideoDefinitions
    {
      get { return _videoDefinitions; }
      set
      {
        _videoDefinitions = value;
        RaisePropertyChanged(_xml_element_VideoDefinitions);
      }
    }

    public CIMDefinition[] ElevationSurfaceLayerDefinitions
    {
      get { return _elevationSurfaceLayerDefinitions; }
      set
      {
        _elevationSurfaceLayerDefinitions = value;
        RaisePropertyChanged(_xml_element_ElevationSurfaceLayerDefinitions);
      }
    }

    /// <summary>
    /// Called once per child element. Base members are tried first, then this class's names. True
    /// means the element was consumed; false passes it back as unknown. Fields are set directly, so
    /// reading raises no change notifications, and a repeated element overwrites the earlier value.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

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
      if (reader.Name == _xml_element_ReportDefinition)
      {
        // Read as a single CIM element, unlike the array reads around it.
        _reportDefinition = reader.ReadCIMElement<CIMReport>();
        return true;
      }
      if (reader.Name == _xml_element_TableDefinitions)
      {
        _tableDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
        return true;
      }
      if (reader.Name == _xml_element_LayoutDefinitions)
      {
        _layoutDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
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

      return false;
    }

    /// <summary>
    /// Writes base elements first, then this class's elements in the same order as the properties
    /// above. The read side matches these elements by name rather than by position.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteArrayElement(_xml_element_BinaryReferences, _binaryReferences, false);
      writer.WriteArrayElement(_xml_element_LayerDefinitions, _layerDefinitions, false);
      writer.WriteArrayElement(_xml_element_MapDefinitions, _mapDefinitions, false);
      writer.WriteElement(_xml_element_ReportDefinition, _reportDefinition, false);
      writer.WriteArrayElement(_xml_element_TableDefinitions, _tableDefinitions, false);
      writer.WriteArrayElement(_xml_element_LayoutDefinitions, _layoutDefinitions, false);
      writer.WriteArrayElement(_xml_element_LinkChartDefinitions, _linkChartDefinitions, false);
      writer.WriteArrayElement(_xml_element_TimelineDefinitions, _timelineDefinitions, false);
      writer.WriteArrayElement(_xml_element_VideoDefinitions, _videoDefinitions, false);
      writer.WriteArrayElement(_xml_element_ElevationSurfaceLayerDefinitions, _elevationSurfaceLayerDefinitions, false);
    }

    /// <summary>
    /// Adds the base properties to the same JObject first, then one property per member. The report
    /// uses the object helper; all the other members use the array helper.
    /// </summary>
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectArrayProperty(_json_property_binaryReferences, _binaryReferences, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_layerDefinitions, _layerDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_mapDefinitions, _mapDefinitions, settings);
      jObject.AddCIMObjectProperty(_json_property_reportDefinition, _reportDefinition, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_tableDefinitions, _tableDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_layoutDefinitions, _layoutDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_linkChartDefinitions, _linkChartDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_timelineDefinitions, _timelineDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_videoDefinitions, _videoDefinitions, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_elevationSurfaceLayerDefinitions, _elevationSurfaceLayerDefinitions, settings);
    }

    /// <summary>
    /// Fills the fields after the base has taken its part. Each member is looked up by its JSON
    /// name and assigned through ref, bypassing the setters.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMBinaryReference>(jObject, _json_property_binaryReferences, ref _binaryReferences, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMDefinition>(jObject, _json_property_layerDefinitions, ref _layerDefinitions, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMDefinition>(jObject, _json_property_mapDefinitions, ref _mapDefinitions, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectMember<CIMReport>(jObject, _json_property_reportDefinition, ref _reportDefinition, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMDefinition>(jObject, _json_property_tableDefinitions, ref _tableDefinitions, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMDefinition>(jObject, _json_property_layoutDefinitions, ref _layoutDefinitions, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMDefinition>(jObject, _json_property_linkChartDefinitions, ref _linkChartDefinitions, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMDefinition>(jObject, _json_property_timelineDefinitions, ref _timelineDefinitions, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMDefinition>(jObject, _json_property_videoDefinitions, ref _videoDefinitions, settings);
      ArcGIS.Shared.Internal.CIM.JsonUtils.TrySetCIMObjectArrayMember<CIMDefinition>(jObject, _json_property_elevationSurfaceLayerDefinitions, ref _elevationSurfaceLayerDefinitions, settings);
    }

    #region ReportDocument From/To JSON

    /// <summary>
    /// Parses a whole report document from a JSON string. The settings argument may be left null
    /// and is handed to the helper unchanged.
    /// </summary>
    public static CIMReportDocument FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMReportDocument>(json, settings);
    }

    /// <summary>
    /// Counterpart of FromJson. The settings argument is passed through unchanged, null included.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Returns the copy already typed as CIMReportDocument, so callers need no cast.
    /// </summary>
    public CIMReportDocument Clone()
    {
      return ProJsonUtils.Clone<CIMReportDocument>(this);
    }
    #endregion ReportDocument From/To JSON

        #region Binary Serialization Support
        /// <summary>
        /// Reads the fields in exactly the order Serialize writes them, after the base part. The
        /// stream carries no names, so changing the order on one side only misreads every later
        /// field. The CLSID written ahead of the data is not read here.
        /// </summary>
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            base.Deserialize(reader);

            ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMBinaryReference>(ref _binaryReferences, reader);
            ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMDefinition>(ref _layerDefinitions, reader);
            ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMDefinition>(ref _mapDefinitions, reader);
            // The report is read as a generic CIM object and cast with as. Anything that is not a
            // CIMReport, including null, leaves the field null instead of throwing.
            _reportDefinition = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as ArcGIS.Core.CIM.CIMReport;
            ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMDefinition>(ref _tableDefinitions, reader);
            ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMDefinition>(ref _layoutDefinitions, reader);
            ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMDefinition>(ref _linkChartDefinitions, reader);
            ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMDefinition>(ref _timelineDefinitions, reader);
            ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMDefinition>(ref _videoDefinitions, reader);
            ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray<CIMDefinition>(ref _elevationSurfaceLayerDefinitions, reader);
        }

        /// <summary>
        /// Writes this type's CLSID only when asked, then calls the base with false so the base
        /// writes no id of its own. The stream thus starts with at most one id, that of the most
        /// derived type. The field order below must match Deserialize.
        /// </summary>
        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(ArcGIS.Core.CIM.CIMReportDocument.CLSID, writer);
            
            base.Serialize(writer, false);

            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMBinaryReference>(_binaryReferences, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMDefinition>(_layerDefinitions, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMDefinition>(_mapDefinitions, writer);
            // Written with the single-object helper to pair with the ReadCIMObject call in
            // Deserialize.
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_reportDefinition, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMDefinition>(_tableDefinitions, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMDefinition>(_layoutDefinitions, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMDefinition>(_linkChartDefinitions, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMDefinition>(_timelineDefinitions, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMDefinition>(_videoDefinitions, writer);
            ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray<CIMDefinition>(_elevationSurfaceLayerDefinitions, writer);
        }
        #endregion
    }
}
