/*
 * Holds the settings of a voxel layer on top of CIMBaseLayer and moves them through three formats:
 * XML, JSON and a binary stream. Each public property wraps one private field and raises a change
 * notification when set, while the readers assign the fields directly. Every format method calls
 * its base counterpart first, so the inherited layer data is handled before the voxel fields. Each
 * format reads and writes the same twenty fields. The binary reader and writer depend on exactly
 * matching order and encoding, because nothing in that stream names a field.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  // CIM voxel layer
  ///</summary>
  public class CIMVoxelLayer : CIMBaseLayer
  {
    #region Private members

    /// <summary>
    /// Backing fields for the public properties. The XML, JSON and binary readers write these
    /// directly, so loading a layer bypasses the setters and this class raises no
    /// RaisePropertyChanged during a load.
    /// </summary>
    private CIMDataConnection _dataConnection;
    private CIMVoxelLighting _lighting;
    private Boolean _isosurfaceContainerExpanded;
    /// <summary>
    /// The Expanded flags start false, while the Visible flags and _snappable start true and
    /// _alignment starts at Center. An XML document that omits one of these elements leaves a newly
    /// built layer at this initial value, because ReadXmlElement only assigns fields whose element
    /// it meets.
    /// </summary>
    private Boolean _isosurfaceContainerVisible = true;
    private VoxelLayerOptimization _optimization;
    private Boolean _sectionContainerExpanded;
    private Boolean _sectionContainerVisible = true;
    private String _selectedVariable;
    private Boolean _sliceContainerExpanded;
    private Boolean _sliceContainerVisible = true;
    private Boolean _snappable = true;
    private CIMVoxelStaticSection[] _staticSections;
    private Boolean _staticSectionContainerExpanded;
    private Boolean _staticSectionContainerVisible = true;
    private Boolean _surfaceContainerExpanded;
    private VoxelVisualization _visualization;
    private VoxelAlignment _alignment = VoxelAlignment.Center;
    private CIMVoxelVolume[] _volumes;
    private CIMTimeDataDefinition _timeDefinition;
    private CIMTimeDisplayDefinition _timeDisplayDefinition;

    #endregion

    /// <summary>
    /// Type identifier that the binary Serialize writes ahead of the fields when writeCLSID is
    /// true. JsonIgnore keeps it out of JSON output.
    /// </summary>
    [JsonIgnore]
    internal static Guid CLSID { get; } = new Guid("9A1A905E-217B-48FB-B027-D0A8D0686B69");

    // xml constants    
    private const string _xml_element_DataConnection = "DataConnection";
    /// <summary>
    /// These XML element names also serve as the property names passed to RaisePropertyChanged.
    /// Renaming one changes both the stored XML tag and the name that listeners receive.
    /// </summary>
    private const string _xml_element_Lighting = "Lighting";
    private const string _xml_element_IsosurfaceContainerExpanded = "IsosurfaceContainerExpanded";
    private const string _xml_element_IsosurfaceContainerVisible = "IsosurfaceContainerVisible";
    private const string _xml_element_Optimization = "Optimization";
    private const string _xml_element_SectionContainerExpanded = "SectionContainerExpanded";
    private const string _xml_element_SectionContainerVisible = "SectionContainerVisible";
    private const string _xml_element_SelectedVariable = "SelectedVariable";
    private const string _xml_element_SliceContainerExpanded = "SliceContainerExpanded";
    private const string _xml_element_SliceContainerVisible = "SliceContainerVisible";
    private const string _xml_element_Snappable = "Snappable";
    private const string _xml_element_StaticSections = "StaticSections";
    private const string _xml_element_StaticSectionContainerExpanded = "StaticSectionContainerExpanded";
    private const string _xml_element_StaticSectionContainerVisible = "StaticSectionContainerVisible";
    private const string _xml_element_SurfaceContainerExpanded = "SurfaceContainerExpanded";
    private const string _xml_element_Visualization = "Visualization";
    private const string _xml_element_Alignment = "Alignment";
    private const string _xml_element_Volumes = "Volumes";
    private const string _xml_element_TimeDefinition = "TimeDefinition";
    private const string _xml_element_TimeDisplayDefinition = "TimeDisplayDefinition";

    // json constants
    private const string _json_property_dataConnection = "dataConnection";
    /// <summary>
    /// The JSON names are the camel-case forms of the XML names but are kept as a separate set.
    /// Changing one alters only the JSON form, and JSON that still uses the old name would no
    /// longer match in Deserialize.
    /// </summary>
    private const string _json_property_lighting = "lighting";
    private const string _json_property_isosurfaceContainerExpanded = "isosurfaceContainerExpanded";
    private const string _json_property_isosurfaceContainerVisible = "isosurfaceContainerVisible";
    private const string _json_property_optimization = "optimization";
    private const string _json_property_sectionContainerExpanded = "sectionContainerExpanded";
    private const string _json_property_sectionContainerVisible = "sectionContainerVisible";
    private const string _json_property_selectedVariable = "selectedVariable";
    private const string _json_property_sliceContainerExpanded = "sliceContainerExpanded";
    private const string _json_property_sliceContainerVisible = "sliceContainerVisible";
    private const string _json_property_snappable = "snappable";
    private const string _json_property_staticSections = "staticSections";
    private const string _json_property_staticSectionContainerExpanded = "staticSectionContainerExpanded";
    private const string _json_property_staticSectionContainerVisible = "staticSectionContainerVisible";
    private const string _json_property_surfaceContainerExpanded = "surfaceContainerExpanded";
    private const string _json_property_visualization = "visualization";
    private const string _json_property_alignment = "alignment";
    private const string _json_property_volumes = "volumes";
    private const string _json_property_timeDefinition = "timeDefinition";
    private const string _json_property_timeDisplayDefinition = "timeDisplayDefinition";

    ///<summary>
    ///
    ///Provides access to Data Connection
    ///</summary>
    public CIMDataConnection DataConnection
    {
      get { return _dataConnection; }
      set
      {
          // The setter stores the value with no equality check, so assigning the value already
          // held still raises a change notification. Every setter below follows the same pattern.
          _dataConnection = value;
          RaisePropertyChanged(_xml_element_DataConnection);
      }
    }

    ///<summary>
    ///
    ///Provides access to Lighting
    ///</summary>
    public CIMVoxelLighting Lighting
    {
      get { return _lighting; }
      set
      {
          _lighting = value;
          RaisePropertyChanged(_xml_element_Lighting);
      }
    }

    ///<summary>
    ///
    ///Provides access to IsosurfaceContainerExpanded
    ///</summary>
    public Boolean IsosurfaceContainerExpanded
    {
      get { return _isosurfaceContainerExpanded; }
      set
      {
          _isosurfaceContainerExpanded = value;
          RaisePropertyChanged(_xml_element_IsosurfaceContainerExpanded);
      }
    }

    ///<summary>
    ///
    ///Provides access to IsosurfaceContainerVisible
    ///</summary>
    public Boolean IsosurfaceContainerVisible
    {
      get { return _isosurfaceContainerVisible; }
      set
      {
          _isosurfaceContainerVisible = value;
          RaisePropertyChanged(_xml_element_IsosurfaceContainerVisible);
      }
    }

    ///<summary>
    ///
    ///Provides access to Optimization
    ///</summary>
    public VoxelLayerOptimization Optimization
    {
      get { return _optimization; }
      set
      {
          _optimization = value;
          RaisePropertyChanged(_xml_element_Optimization);
      }
    }

    ///<summary>
    ///
    ///Provides access to SectionContainerExpanded
    ///</summary>
    public Boolean SectionContainerExpanded
    {
      get { return _sectionContainerExpanded; }
      set
      {
          _sectionContainerExpanded = value;
          RaisePropertyChanged(_xml_element_SectionContainerExpanded);
      }
    }

    ///<summary>
    ///
    ///Provides access to SectionContainerVisible
    ///</summary>
    public Boolean SectionContainerVisible
    {
      get { return _sectionContainerVisible; }
      set
      {
          _sectionContainerVisible = value;
          RaisePropertyChanged(_xml_element_SectionContainerVisible);
      }
    }

    ///<summary>
    ///
    ///Provides access to SelectedVariable
    ///</summary>
    public String SelectedVariable
    {
      get { return _selectedVariable; }
      set
      {
          _selectedVariable = value;
          RaisePropertyChanged(_xml_element_SelectedVariable);
      }
    }

    ///<summary>
    ///
    ///Provides access to SliceContainerExpanded
    ///</summary>
    public Boolean SliceContainerExpanded
    {
      get { return _sliceContainerExpanded; }
      set
      {
          _sliceContainerExpanded = value;
          RaisePropertyChanged(_xml_element_SliceContainerExpanded);
      }
    }

    ///<summary>
    ///
    ///Provides access to SliceContainerVisible
    ///</summary>
    public Boolean SliceContainerVisible
    {
      get { return _sliceContainerVisible; }
      set
      {
          _sliceContainerVisible = value;
          RaisePropertyChanged(_xml_element_SliceContainerVisible);
      }
    }

    ///<summary>
    ///
    ///Provides access to Snappable
    ///</summary>
    public Boolean Snappable
    {
      get { return _snappable; }
      set
      {
          _snappable = value;
          RaisePropertyChanged(_xml_element_Snappable);
      }
    }

    ///<summary>
    ///
    ///Provides access to StaticSections
    ///</summary>
    public CIMVoxelStaticSection[] StaticSections
    {
      get { return _staticSections; }
      set
      {
          // The array reference is stored as given, not copied. Later edits to its elements change
          // the layer without any notification; only assigning a new array raises one.
          _staticSections = value;
          RaisePropertyChanged(_xml_element_StaticSections);
      }
    }

    ///<summary>
    ///
    ///Provides access to StaticSectionContainerExpanded
    ///</summary>
    public Boolean StaticSectionContainerExpanded
    {
      get { return _staticSectionContainerExpanded; }
      set
      {
          _staticSectionContainerExpanded = value;
          RaisePropertyChanged(_xml_element_StaticSectionContainerExpanded);
      }
    }

    ///<summary>
    ///
    ///Provides access to StaticSectionContainerVisible
    ///</summary>
    public Boolean StaticSectionContainerVisible
    {
      get { return _staticSectionContainerVisible; }
      set
      {
          _staticSectionContainerVisible = value;
          RaisePropertyChanged(_xml_element_StaticSectionContainerVisible);
      }
    }

    ///<summary>
    ///
    ///Provides access to SurfaceContainerExpanded
    ///</summary>
    public Boolean SurfaceContainerExpanded
    {
      get { return _surfaceContainerExpanded; }
      set
      {
          _surfaceContainerExpanded = value;
          RaisePropertyChanged(_xml_element_SurfaceContainerExpanded);
      }
    }

    ///<summary>
    ///
    ///Provides access to Visualization
    ///</summary>
    public VoxelVisualization Visualization
    {
      get { return _visualization; }
      set
      {
          _visualization = value;
          RaisePropertyChanged(_xml_element_Visualization);
      }
    }

    ///<summary>
    ///
    ///Provides access to Alignment
    ///</summary>
    public VoxelAlignment Alignment
    {
      get { return _alignment; }
      set
      {
          _alignment = value;
          RaisePropertyChanged(_xml_element_Alignment);
      }
    }

    ///<summary>
    ///
    ///Provides access to Volumes
    ///</summary>
    public CIMVoxelVolume[] Volumes
    {
      get { return _volumes; }
      set
      {
          // As with StaticSections, the volumes array is held by reference, so replacing the whole
          // array is the only change that notifies.
          _volumes = value;
          RaisePropertyChanged(_xml_element_Volumes);
      }
    }

    ///<summary>
    ///
    ///Provides access to TimeDefinition
    ///</summary>
    public CIMTimeDataDefinition TimeDefinition
    {
      get { return _timeDefinition; }
      set
      {
          _timeDefinition = value;
          RaisePropertyChanged(_xml_element_TimeDefinition);
      }
    }

    ///<summary>
    ///
    ///Provides access to TimeDisplayDefinition
    ///</summary>
    public CIMTimeDisplayDefinition TimeDisplayDefinition
    {
      get { return _timeDisplayDefinition; }
      set
      {
          _timeDisplayDefinition = value;
          RaisePropertyChanged(_xml_element_TimeDisplayDefinition);
      }
    }

    /// <summary>
    /// Called for each element the reader meets. It returns true when the element belongs to this
    /// class or a base class and has been read, and false when no name matches, leaving the element
    /// to the caller.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first look. If a base element ever shares a name with one below,
      // the base reads it and this class never sees it.
      if (base.ReadXmlElement(reader))
        return true;

      // Names are compared exactly and case-sensitively with ==. Each element is matched on its
      // own name, so the order of elements in the document does not matter here. Nested CIM
      // objects go through ReadCIMElement, scalars and enums through ReadBasicElement, and arrays
      // through ReadCIMArrayElement.
      if (reader.Name == _xml_element_DataConnection)
      {
        _dataConnection = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      if (reader.Name == _xml_element_Lighting)
      {
        _lighting = reader.ReadCIMElement<CIMVoxelLighting>();
        return true;
      }
      if (reader.Name == _xml_element_IsosurfaceContainerExpanded)
      {
        // ReadBasicElement is typed to the field, so the element text is converted to Boolean,
        // String or the enum type inside that call.
        _isosurfaceContainerExpanded = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_IsosurfaceContainerVisible)
      {
        _isosurfaceContainerVisible = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_Optimization)
      {
        _optimization = reader.ReadBasicElement<VoxelLayerOptimization>();
        return true;
      }
      if (reader.Name == _xml_element_SectionContainerExpanded)
      {
        _sectionContainerExpanded = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_SectionContainerVisible)
      {
        _sectionContainerVisible = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_SelectedVariable)
      {
        _selectedVariable = reader.ReadBasicElement<String>();
        return true;
      }
      if (reader.Name == _xml_element_SliceContainerExpanded)
      {
        _sliceContainerExpanded = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_SliceContainerVisible)
      {
        _sliceContainerVisible = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_Snappable)
      {
        _snappable = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_StaticSections)
      {
        // The whole field is replaced by the newly read array; nothing is appended to an array
        // already held.
        _staticSections = reader.ReadCIMArrayElement<CIMVoxelStaticSection>();
        return true;
      }
      if (reader.Name == _xml_element_StaticSectionContainerExpanded)
      {
        _staticSectionContainerExpanded = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_StaticSectionContainerVisible)
      {
        _staticSectionContainerVisible = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_SurfaceContainerExpanded)
      {
        _surfaceContainerExpanded = reader.ReadBasicElement<Boolean>();
        return true;
      }
      if (reader.Name == _xml_element_Visualization)
      {
        _visualization = reader.ReadBasicElement<VoxelVisualization>();
        return true;
      }
      if (reader.Name == _xml_element_Alignment)
      {
        _alignment = reader.ReadBasicElement<VoxelAlignment>();
        return true;
      }
      if (reader.Name == _xml_element_Volumes)
      {
        _volumes = reader.ReadCIMArrayElement<CIMVoxelVolume>();
        return true;
      }
      if (reader.Name == _xml_element_TimeDefinition)
      {
        _timeDefinition = reader.ReadCIMElement<CIMTimeDataDefinition>();
        return true;
      }
      if (reader.Name == _xml_element_TimeDisplayDefinition)
      {
        _timeDisplayDefinition = reader.ReadCIMElement<CIMTimeDisplayDefinition>();
        return true;
      }

      // Neither a base element nor a voxel element matched this name.
      return false;
    }

    /// <summary>
    /// Writes the base elements first, then this class's elements in a fixed order that follows the
    /// field declarations. ReadXmlElement matches by name, so reading back through it does not
    /// depend on this order.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
        // Call base
        base.WriteXmlElements(writer);

        writer.WriteElement(_xml_element_DataConnection, _dataConnection);
        writer.WriteElement(_xml_element_Lighting, _lighting);
        writer.WriteElement(_xml_element_IsosurfaceContainerExpanded, _isosurfaceContainerExpanded);
        writer.WriteElement(_xml_element_IsosurfaceContainerVisible, _isosurfaceContainerVisible);
        writer.WriteElement(_xml_element_Optimization, _optimization);
        writer.WriteElement(_xml_element_SectionContainerExpanded, _sectionContainerExpanded);
        writer.WriteElement(_xml_element_SectionContainerVisible, _sectionContainerVisible);
        writer.WriteElement(_xml_element_SelectedVariable, _selectedVariable);
        writer.WriteElement(_xml_element_SliceContainerExpanded, _sliceContainerExpanded);
        writer.WriteElement(_xml_element_SliceContainerVisible, _sliceContainerVisible);
        writer.WriteElement(_xml_element_Snappable, _snappable);
        // Arrays use WriteArrayElement, which pairs with ReadCIMArrayElement on the read side;
        // both StaticSections and Volumes go this way.
        writer.WriteArrayElement(_xml_element_StaticSections, _staticSections);
        writer.WriteElement(_xml_element_StaticSectionContainerExpanded, _staticSectionContainerExpanded);
        writer.WriteElement(_xml_element_StaticSectionContainerVisible, _staticSectionContainerVisible);
        writer.WriteElement(_xml_element_SurfaceContainerExpanded, _surfaceContainerExpanded);
        writer.WriteElement(_xml_element_Visualization, _visualization);
        writer.WriteElement(_xml_element_Alignment, _alignment);
        writer.WriteArrayElement(_xml_element_Volumes, _volumes);
        writer.WriteElement(_xml_element_TimeDefinition, _timeDefinition);
        writer.WriteElement(_xml_element_TimeDisplayDefinition, _timeDisplayDefinition);
    }

    /// <summary>
    /// Adds the base properties to jObject, then one property per field. Nested objects and arrays
    /// go through AddCIMObjectProperty and AddCIMObjectArrayProperty, and booleans and the string
    /// go through AddValueProperty. Each boolean call passes the same value as its field's
    /// initializer: false for the Expanded flags, true for the Visible flags and snappable.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
      jObject.AddCIMObjectProperty(_json_property_lighting, _lighting, settings);
      jObject.AddValueProperty(_json_property_isosurfaceContainerExpanded, _isosurfaceContainerExpanded, false, settings);
      jObject.AddValueProperty(_json_property_isosurfaceContainerVisible, _isosurfaceContainerVisible, true, settings);
      // Enums are assigned directly as their names, without a helper, so the key is present
      // whatever the value. For example, VoxelAlignment.Center becomes the string "Center", which
      // Deserialize reads back with TrySetEnumMember.
      jObject[_json_property_optimization] = _optimization.ToString();
      jObject.AddValueProperty(_json_property_sectionContainerExpanded, _sectionContainerExpanded, false, settings);
      jObject.AddValueProperty(_json_property_sectionContainerVisible, _sectionContainerVisible, true, settings);
      jObject.AddValueProperty(_json_property_selectedVariable, _selectedVariable, true);
      jObject.AddValueProperty(_json_property_sliceContainerExpanded, _sliceContainerExpanded, false, settings);
      jObject.AddValueProperty(_json_property_sliceContainerVisible, _sliceContainerVisible, true, settings);
      jObject.AddValueProperty(_json_property_snappable, _snappable, true, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_staticSections, _staticSections, settings);
      jObject.AddValueProperty(_json_property_staticSectionContainerExpanded, _staticSectionContainerExpanded, false, settings);
      jObject.AddValueProperty(_json_property_staticSectionContainerVisible, _staticSectionContainerVisible, true, settings);
      jObject.AddValueProperty(_json_property_surfaceContainerExpanded, _surfaceContainerExpanded, false, settings);
      jObject[_json_property_visualization] = _visualization.ToString();
      jObject[_json_property_alignment] = _alignment.ToString();
      jObject.AddCIMObjectArrayProperty(_json_property_volumes, _volumes, settings);
      jObject.AddCIMObjectProperty(_json_property_timeDefinition, _timeDefinition, settings);
      jObject.AddCIMObjectProperty(_json_property_timeDisplayDefinition, _timeDisplayDefinition, settings);
    }

    /// <summary>
    /// Mirrors the JSON Serialize: base first, then each field through a TrySet helper keyed on the
    /// same property names. The helpers take the fields by ref, so they write into this object's
    /// state directly, without the setters.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_dataConnection, ref _dataConnection, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_lighting, ref _lighting, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_isosurfaceContainerExpanded, ref _isosurfaceContainerExpanded);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_isosurfaceContainerVisible, ref _isosurfaceContainerVisible);
      // Enum members use TrySetEnumMember, the counterpart of the ToString names that Serialize
      // writes for optimization, visualization and alignment.
      JsonUtils.TrySetEnumMember(jObject, _json_property_optimization, ref _optimization);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_sectionContainerExpanded, ref _sectionContainerExpanded);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_sectionContainerVisible, ref _sectionContainerVisible);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_selectedVariable, ref _selectedVariable);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_sliceContainerExpanded, ref _sliceContainerExpanded);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_sliceContainerVisible, ref _sliceContainerVisible);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_snappable, ref _snappable);
      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_staticSections, ref _staticSections, settings);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_staticSectionContainerExpanded, ref _staticSectionContainerExpanded);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_staticSectionContainerVisible, ref _staticSectionContainerVisible);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_surfaceContainerExpanded, ref _surfaceContainerExpanded);
      JsonUtils.TrySetEnumMember(jObject, _json_property_visualization, ref _visualization);
      JsonUtils.TrySetEnumMember(jObject, _json_property_alignment, ref _alignment);
      JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_volumes, ref _volumes, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_timeDefinition, ref _timeDefinition, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_timeDisplayDefinition, ref _timeDisplayDefinition, settings);

    }

    ///<summary>
    ///Deserialize from Json.
    /// </summary>
    /// <remarks>Extends the base type deserialize to read type properties.
    /// It is recommended to use <see cref="CIMObject.FromJson(string)"/> to deserialize a Json CIM object.
    /// </remarks>
    public new static CIMVoxelLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
        // Declared new static, this hides the base FromJson and returns the result already typed
        // as CIMVoxelLayer.
        return JsonUtils.FromJson<CIMVoxelLayer>(json, settings);
    }

    ///<summary>
    ///Serialize a CIMVoxelLayer to Json.
    /// </summary>
    ///<remarks>Extends the base type serialize to write type properties.</remarks>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Declared override, so a call through a base-typed reference also reaches this version.
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a clone of the current CIM object.
    /// </summary>
    public new CIMVoxelLayer Clone()
    {
      // Because Clone is declared new rather than override, a call through a CIMBaseLayer
      // reference runs the base Clone, not this one. Only calls on a CIMVoxelLayer-typed reference
      // get this typed result.
      return ProJsonUtils.Clone(this);
    }

    /// <summary>
    /// Reads the fields in exactly the order Serialize(BinaryWriter) writes them, after
    /// base.Deserialize has read the inherited fields. The stream carries no field names, so a
    /// change in order or encoding on one side must be matched on the other, or every later field
    /// is misread.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      // The nested object is cast with as, so an object of another type yields null instead of
      // throwing.
      _dataConnection = BinaryUtil.ReadCIMObject(reader) as CIMDataConnection;
      _lighting = BinaryUtil.ReadCIMObject(reader) as CIMVoxelLighting;
      _isosurfaceContainerExpanded = BinaryUtil.ReadVariantBool(reader, true);
      _isosurfaceContainerVisible = BinaryUtil.ReadVariantBool(reader, true);
      // Enums travel as raw Int32 values and are cast straight back to the enum type. The numeric
      // values of the VoxelLayerOptimization, VoxelVisualization and VoxelAlignment members are
      // therefore part of the stored format.
      _optimization = (VoxelLayerOptimization)reader.ReadInt32();
      _sectionContainerExpanded = BinaryUtil.ReadVariantBool(reader, true);
      _sectionContainerVisible = BinaryUtil.ReadVariantBool(reader, true);
      // Uses the CharacterCount size type, the same one the writer passes. With a different size
      // type the length would be read differently, shifting every read after it.
      _selectedVariable = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _sliceContainerExpanded = BinaryUtil.ReadVariantBool(reader, true);
      _sliceContainerVisible = BinaryUtil.ReadVariantBool(reader, true);
      _snappable = BinaryUtil.ReadVariantBool(reader, true);
      // The array is filled through a ref to the field, matching the WriteCIMObjectArray call at
      // the same position in the writer.
      BinaryUtil.ReadCIMObjectArray(ref _staticSections, reader);
      _staticSectionContainerExpanded = BinaryUtil.ReadVariantBool(reader, true);
      _staticSectionContainerVisible = BinaryUtil.ReadVariantBool(reader, true);
      _surfaceContainerExpanded = BinaryUtil.ReadVariantBool(reader, true);
      _visualization = (VoxelVisualization)reader.ReadInt32();
      _alignment = (VoxelAlignment)reader.ReadInt32();
      BinaryUtil.ReadCIMObjectArray(ref _volumes, reader);
      _timeDefinition = BinaryUtil.ReadCIMObject(reader) as CIMTimeDataDefinition;
      // This is the last field read, and Serialize writes _timeDisplayDefinition last as well.
      // After this call the reader sits just past this layer's data.
      _timeDisplayDefinition = BinaryUtil.ReadCIMObject(reader) as CIMTimeDisplayDefinition;

    }
    /// <summary>
    /// Writes the CLSID only when writeCLSID is true, then calls the base with false. The stream
    /// therefore holds a single GUID, for the outermost type, followed by the base fields and then
    /// the voxel fields. Deserialize does not read a GUID, so any GUID written here has to be
    /// consumed before that call.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID=true)
    {
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_dataConnection, writer);
      BinaryUtil.WriteCIMObject(_lighting, writer);
      BinaryUtil.WriteVariantBool(_isosurfaceContainerExpanded, writer);
      BinaryUtil.WriteVariantBool(_isosurfaceContainerVisible, writer);
      // Convert.ToInt32 turns the enum into its underlying integer. Deserialize reads it back with
      // reader.ReadInt32 at the same position in the sequence.
      writer.Write(Convert.ToInt32(_optimization));
      BinaryUtil.WriteVariantBool(_sectionContainerExpanded, writer);
      BinaryUtil.WriteVariantBool(_sectionContainerVisible, writer);
      // The string is written with the CharacterCount size type, so the reader must pass the same
      // type to get the same length back.
      BinaryUtil.WriteString(_selectedVariable, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteVariantBool(_sliceContainerExpanded, writer);
      BinaryUtil.WriteVariantBool(_sliceContainerVisible, writer);
      BinaryUtil.WriteVariantBool(_snappable, writer);
      BinaryUtil.WriteCIMObjectArray(_staticSections, writer);
      BinaryUtil.WriteVariantBool(_staticSectionContainerExpanded, writer);
      BinaryUtil.WriteVariantBool(_staticSectionContainerVisible, writer);
      BinaryUtil.WriteVariantBool(_surfaceContainerExpanded, writer);
      writer.Write(Convert.ToInt32(_visualization));
      writer.Write(Convert.ToInt32(_alignment));
      BinaryUtil.WriteCIMObjectArray(_volumes, writer);
      BinaryUtil.WriteCIMObject(_timeDefinition, writer);
      // This is the final write. Any field appended after it needs a matching read after the last
      // line of Deserialize(BinaryReader).
      BinaryUtil.WriteCIMObject(_timeDisplayDefinition, writer);

    }
  }
}
