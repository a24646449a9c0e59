/*
 * Holds the settings of a flood simulation map layer and moves them in and out of three formats:
 * XML, JSON and a binary stream. Each setting is a private field behind a property whose setter
 * stores the value and then raises a change notice named by the matching XML element constant. For
 * every format, the read and write methods first hand off to the CIMSimulationLayer base and then
 * deal with this class's eighteen fields. The load paths assign the fields directly, so loading
 * raises no change notices. The binary reader must consume fields in exactly the order the binary
 * writer emits them, while the XML reader matches elements by name.
 */
using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{ 
  ///<summary>Flood hazard simulation Map layer.</summary>
  public class CIMFloodSimulationLayer : CIMSimulationLayer
  {
    #region Constructor
    /// <summary>Initializes a new instance of <seealso cref="CIMFloodSimulationLayer"/> class.</summary>
    public CIMFloodSimulationLayer() 
      : base()
    {
    }
    #endregion

    #region Private Consts
    // xml element and json property prefixes
    private const string _xml_element_RainfallRate = "RainfallRate";
    /// <summary>
    /// XML element names. Each one equals its property's name and is also the name passed to
    /// RaisePropertyChanged, so renaming a constant changes both the element written to XML and the
    /// property name that listeners receive.
    /// </summary>
    private const string _xml_element_RainfallTransitionTime = "RainfallTransitionTime";
    private const string _xml_element_RainfallDisplayUnits = "RainfallDisplayUnits";
    private const string _xml_element_EvaporationRate = "EvaporationRate";
    private const string _xml_element_DEMSourceLayers = "DEMSourceLayers";
    private const string _xml_element_ColorRamp = "ColorRamp";
    private const string _xml_element_ValueRangeType = "ValueRangeType";
    private const string _xml_element_DisplayValueRange = "DisplayValueRange";
    private const string _xml_element_InitialWaterDepthRaster = "InitialWaterDepthRaster";
    private const string _xml_element_InfiltrationMaxRaster = "InfiltrationMaxRaster";
    private const string _xml_element_InfiltrationRateRaster = "InfiltrationRateRaster";
    private const string _xml_element_SurfaceRoughnessValueRaster = "SurfaceRoughnessValueRaster";
    private const string _xml_element_FloodSimulationStorageURI = "FloodSimulationStorageURI";
    private const string _xml_element_WaterColorizer = "WaterColorizer";
    private const string _xml_element_WaterDisplayType = "WaterDisplayType";
    private const string _xml_element_ContainWaterInAOI = "ContainWaterInAOI";
    private const string _xml_element_OverrideWeatherEffects = "OverrideWeatherEffects";
    private const string _xml_element_CalibrationMode = "CalibrationMode";
    /// <summary>
    /// JSON property names: the XML names with a lower-case first letter, used as they stand.
    /// Serialize writes these keys and Deserialize looks them up, so changing one here stops JSON
    /// written under the old key from filling that field.
    /// </summary>
    private const string _json_property_rainfallRate = "rainfallRate";
    private const string _json_property_rainfallTransitionTime = "rainfallTransitionTime";
    private const string _json_property_rainfallDisplayUnits = "rainfallDisplayUnits";
    private const string _json_property_evaporationRate = "evaporationRate";
    private const string _json_property_dEMSourceLayers = "dEMSourceLayers";
    private const string _json_property_colorRamp = "colorRamp";
    private const string _json_property_valueRangeType = "valueRangeType";
    private const string _json_property_displayValueRange = "displayValueRange";
    private const string _json_property_initialWaterDepthRaster = "initialWaterDepthRaster";
    private const string _json_property_infiltrationMaxRaster = "infiltrationMaxRaster";
    private const string _json_property_infiltrationRateRaster = "infiltrationRateRaster";
    private const string _json_property_surfaceRoughnessValueRaster = "surfaceRoughnessValueRaster";
    private const string _json_property_floodSimulationStorageURI = "floodSimulationStorageURI";
    private const string _json_property_waterColorizer = "waterColorizer";
    private const string _json_property_waterDisplayType = "waterDisplayType";
    private const string _json_property_containWaterInAOI = "containWaterInAOI";
    private const string _json_property_overrideWeatherEffects = "overrideWeatherEffects";
    private const string _json_property_calibrationMode = "calibrationMode";
    #endregion

    #region Public Members
    /// <summary>
    /// The array reference is stored as given and is not copied. Assigning a new array raises a
    /// change notice, but changing an element inside the stored array does not.
    /// </summary>
    private CIMRateDuration[] _rainfallRate;
    /// <summary>projected rain water depth vs time.</summary>
    public CIMRateDuration[] RainfallRate 
    { 
      get { return _rainfallRate; }
      set { _rainfallRate = value; RaisePropertyChanged(_xml_element_RainfallRate);}
    }
    
    /// <summary>
    /// A plain double that stays 0 until it is set. The binary writer always emits its eight bytes,
    /// whatever its value.
    /// </summary>
    private double _rainfallTransitionTime;
    /// <summary>Transition time for projected rain water depth change</summary>
    public double RainfallTransitionTime 
    { 
      get { return _rainfallTransitionTime; }
      set { _rainfallTransitionTime = value; RaisePropertyChanged(_xml_element_RainfallTransitionTime);}
    }
    
    /// <summary>
    /// This type is the Geometry LinearUnit, chosen by the alias among the usings. Each format
    /// handles it with a unit or geometry helper (ReadGeometryElement, AddExternalObjectProperty,
    /// ReadUnit) rather than with the CIM object helpers used for the CIM-typed fields.
    /// </summary>
    private LinearUnit _rainfallDisplayUnits;
    /// <summary>rainfall display unit. Source from CIMLinearUnit official units</summary>
    public LinearUnit RainfallDisplayUnits 
    { 
      get { return _rainfallDisplayUnits; }
      set { _rainfallDisplayUnits = value; RaisePropertyChanged(_xml_element_RainfallDisplayUnits);}
    }
    
    private double _evaporationRate;
    /// <summary>projected evaporation rate</summary>
    public double EvaporationRate 
    { 
      get { return _evaporationRate; }
      set { _evaporationRate = value; RaisePropertyChanged(_xml_element_EvaporationRate);}
    }
    
    /// <summary>
    /// A string array stored by reference. XML, JSON and binary each handle it with their
    /// simple-array helpers rather than the CIM object-array helpers used for RainfallRate.
    /// </summary>
    private string[] _dEMSourceLayers;
    /// <summary>DEM source layers url collection.</summary>
    public string[] DEMSourceLayers 
    { 
      get { return _dEMSourceLayers; }
      set { _dEMSourceLayers = value; RaisePropertyChanged(_xml_element_DEMSourceLayers);}
    }
    
    private CIMColorRamp _colorRamp;
    /// <summary>color ramp used to display flood simulation result</summary>
    public CIMColorRamp ColorRamp 
    { 
      get { return _colorRamp; }
      set { _colorRamp = value; RaisePropertyChanged(_xml_element_ColorRamp);}
    }
    
    /// <summary>
    /// An enum field. JSON stores the member's name as text, while the binary stream stores its
    /// number as a 32-bit integer. Renaming a member therefore affects JSON data, and renumbering
    /// it affects binary data.
    /// </summary>
    private FloodSimulationValueRangeType _valueRangeType;
    /// <summary>visualization value range type.</summary>
    public FloodSimulationValueRangeType ValueRangeType 
    { 
      get { return _valueRangeType; }
      set { _valueRangeType = value; RaisePropertyChanged(_xml_element_ValueRangeType);}
    }
    
    private CIMRange _displayValueRange;
    /// <summary>visualization value range on top of color map.</summary>
    public CIMRange DisplayValueRange 
    { 
      get { return _displayValueRange; }
      set { _displayValueRange = value; RaisePropertyChanged(_xml_element_DisplayValueRange);}
    }
    
    /// <summary>
    /// The four raster fields from here on hold CIM objects. In every format they go through the
    /// generic CIM element and object helpers, as ColorRamp and DisplayValueRange do.
    /// </summary>
    private CIMFloodSimulationDepthRaster _initialWaterDepthRaster;
    public CIMFloodSimulationDepthRaster InitialWaterDepthRaster 
    { 
      get { return _initialWaterDepthRaster; }
      set { _initialWaterDepthRaster = value; RaisePropertyChanged(_xml_element_InitialWaterDepthRaster);}
    }
    
    private CIMFloodSimulationDepthRaster _infiltrationMaxRaster;
    public CIMFloodSimulationDepthRaster InfiltrationMaxRaster 
    { 
      get { return _infiltrationMaxRaster; }
      set { _infiltrationMaxRaster = value; RaisePropertyChanged(_xml_element_InfiltrationMaxRaster);}
    }
    
    private CIMFloodSimulationRateRaster _infiltrationRateRaster;
    public CIMFloodSimulationRateRaster InfiltrationRateRaster 
    { 
      get { return _infiltrationRateRaster; }
      set { _infiltrationRateRaster = value; RaisePropertyChanged(_xml_element_InfiltrationRateRaster);}
    }
    
    private CIMFloodSimulationRateRaster _surfaceRoughnessValueRaster;
    public CIMFloodSimulationRateRaster SurfaceRoughnessValueRaster 
    { 
      get { return _surfaceRoughnessValueRaster; }
      set { _surfaceRoughnessValueRaster = value; RaisePropertyChanged(_xml_element_SurfaceRoughnessValueRaster);}
    }
    
    /// <summary>
    /// A plain string with no check on its form. In binary it is written with a character-count
    /// size type, and Deserialize must read it back with that same size type.
    /// </summary>
    private string _floodSimulationStorageURI;
    /// <summary>Storage URI for @PUBLIC@^Hydro_Services</summary>
    public string FloodSimulationStorageURI 
    { 
      get { return _floodSimulationStorageURI; }
      set { _floodSimulationStorageURI = value; RaisePropertyChanged(_xml_element_FloodSimulationStorageURI);}
    }
    
    private CIMRasterClassifyColorizer _waterColorizer;
    /// <summary>The one and only colorizer used to colorize water bodies in flood related layers.</summary>
    public CIMRasterClassifyColorizer WaterColorizer 
    { 
      get { return _waterColorizer; }
      set { _waterColorizer = value; RaisePropertyChanged(_xml_element_WaterColorizer);}
    }
    
    /// <summary>
    /// Like ValueRangeType, this enum is written to JSON by name and to binary as an Int32.
    /// </summary>
    private FloodSimulationWaterDisplayType _waterDisplayType;
    /// <summary>FloodSimulationWaterDisplayType</summary>
    public FloodSimulationWaterDisplayType WaterDisplayType 
    { 
      get { return _waterDisplayType; }
      set { _waterDisplayType = value; RaisePropertyChanged(_xml_element_WaterDisplayType);}
    }
    
    /// <summary>
    /// Both flags start as false. In binary they are written and read as variant booleans rather
    /// than with BinaryWriter.Write(bool).
    /// </summary>
    private bool _containWaterInAOI;
    /// <summary>True if the simulation contains prior water inside study area.</summary>
    public bool ContainWaterInAOI 
    { 
      get { return _containWaterInAOI; }
      set { _containWaterInAOI = value; RaisePropertyChanged(_xml_element_ContainWaterInAOI);}
    }
    
    private bool _overrideWeatherEffects;
    /// <summary>True if the simulation overrides weather effects.</summary>
    public bool OverrideWeatherEffects 
    { 
      get { return _overrideWeatherEffects; }
      set { _overrideWeatherEffects = value; RaisePropertyChanged(_xml_element_OverrideWeatherEffects);}
    }
    
    /// <summary>
    /// The last field in every format's write order, so in the binary stream it is the final four
    /// bytes of this class's data.
    /// </summary>
    private FloodSimulationCalibrationMode _calibrationMode;
    /// <summary>FloodSimulationCalibrationMode</summary>
    public FloodSimulationCalibrationMode CalibrationMode 
    { 
      get { return _calibrationMode; }
      set { _calibrationMode = value; RaisePropertyChanged(_xml_element_CalibrationMode);}
    }
    #endregion

    #region Internal Properties
    /// <summary>
    /// A fixed class identifier. Serialize writes it ahead of this object's binary data when
    /// writeCLSID is true, so changing it means data written earlier no longer carries the current
    /// value.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("CC725693-64AF-4859-8166-FC3B556F4E67");
    #endregion

    #region Protected Methods
    /// <summary>
    /// Read an XML element
    /// </summary>
    /// <param name="reader">An XMLReader positioned at the start of an element block</param>
    /// <returns>True if the element was read, false if the element was not being read</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first chance. An element name that the base recognizes is always
      // taken there and never reaches the checks below.
      if (base.ReadXmlElement(reader))
        return true;
      // Each match reads the whole element and stores it straight into the field, bypassing the
      // setter, so no change notice fires while loading.
      if (reader.Name == _xml_element_RainfallRate)
      { _rainfallRate = reader.ReadCIMArrayElement<CIMRateDuration>(); return true; }
      if (reader.Name == _xml_element_RainfallTransitionTime)
      { _rainfallTransitionTime = reader.ReadBasicElement<double>(); return true; }
      if (reader.Name == _xml_element_RainfallDisplayUnits)
      { _rainfallDisplayUnits = reader.ReadGeometryElement<ArcGIS.Core.Geometry.LinearUnit>(); return true; }
      if (reader.Name == _xml_element_EvaporationRate)
      { _evaporationRate = reader.ReadBasicElement<double>(); return true; }
      if (reader.Name == _xml_element_DEMSourceLayers)
      { _dEMSourceLayers = reader.ReadCIMSimpleArrayElement<string>(); return true; }
      if (reader.Name == _xml_element_ColorRamp)
      { _colorRamp = reader.ReadCIMElement<CIMColorRamp>(); return true; }
      if (reader.Name == _xml_element_ValueRangeType)
      { _valueRangeType = reader.ReadBasicElement<FloodSimulationValueRangeType>(); return true; }
      if (reader.Name == _xml_element_DisplayValueRange)
      { _displayValueRange = reader.ReadCIMElement<CIMRange>(); return true; }
      if (reader.Name == _xml_element_InitialWaterDepthRaster)
      { _initialWaterDepthRaster = reader.ReadCIMElement<CIMFloodSimulationDepthRaster>(); return true; }
      if (reader.Name == _xml_element_InfiltrationMaxRaster)
      { _infiltrationMaxRaster = reader.ReadCIMElement<CIMFloodSimulationDepthRaster>(); return true; }
      if (reader.Name == _xml_element_InfiltrationRateRaster)
      { _infiltrationRateRaster = reader.ReadCIMElement<CIMFloodSimulationRateRaster>(); return true; }
      if (reader.Name == _xml_element_SurfaceRoughnessValueRaster)
      { _surfaceRoughnessValueRaster = reader.ReadCIMElement<CIMFloodSimulationRateRaster>(); return true; }
      if (reader.Name == _xml_element_FloodSimulationStorageURI)
      { _floodSimulationStorageURI = reader.ReadBasicElement<string>(); return true; }
      if (reader.Name == _xml_element_WaterColorizer)
      { _waterColorizer = reader.ReadCIMElement<CIMRasterClassifyColorizer>(); return true; }
      if (reader.Name == _xml_element_WaterDisplayType)
      { _waterDisplayType = reader.ReadBasicElement<FloodSimulationWaterDisplayType>(); return true; }
      if (reader.Name == _xml_element_ContainWaterInAOI)
      { _containWaterInAOI = reader.ReadBasicElement<bool>(); return true; }
      if (reader.Name == _xml_element_OverrideWeatherEffects)
      { _overrideWeatherEffects = reader.ReadBasicElement<bool>(); return true; }
      if (reader.Name == _xml_element_CalibrationMode)
      { _calibrationMode = reader.ReadBasicElement<FloodSimulationCalibrationMode>(); return true; }
      // Returning false reports that the element belongs neither to the base nor to this class,
      // leaving the caller to decide what to do with it.
      return false;
    }

    /// <summary>
    /// Writes the base's elements first, then this class's fields in declaration order. The order
    /// here does not need to match ReadXmlElement, which matches by name.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteArrayElement<CIMRateDuration>(_xml_element_RainfallRate, _rainfallRate, false);
      writer.WriteElement<double>(_xml_element_RainfallTransitionTime, _rainfallTransitionTime, false);
      writer.WriteGeometryElement<ArcGIS.Core.Geometry.LinearUnit>(_xml_element_RainfallDisplayUnits, _rainfallDisplayUnits, false);
      writer.WriteElement<double>(_xml_element_EvaporationRate, _evaporationRate, false);
      writer.WriteArrayElement<string>(_xml_element_DEMSourceLayers, _dEMSourceLayers, false);
      writer.WriteElement<CIMColorRamp>(_xml_element_ColorRamp, _colorRamp, false);
      writer.WriteElement<FloodSimulationValueRangeType>(_xml_element_ValueRangeType, _valueRangeType, false);
      writer.WriteElement<CIMRange>(_xml_element_DisplayValueRange, _displayValueRange, false);
      writer.WriteElement<CIMFloodSimulationDepthRaster>(_xml_element_InitialWaterDepthRaster, _initialWaterDepthRaster, false);
      writer.WriteElement<CIMFloodSimulationDepthRaster>(_xml_element_InfiltrationMaxRaster, _infiltrationMaxRaster, false);
      writer.WriteElement<CIMFloodSimulationRateRaster>(_xml_element_InfiltrationRateRaster, _infiltrationRateRaster, false);
      writer.WriteElement<CIMFloodSimulationRateRaster>(_xml_element_SurfaceRoughnessValueRaster, _surfaceRoughnessValueRaster, false);
      writer.WriteElement<string>(_xml_element_FloodSimulationStorageURI, _floodSimulationStorageURI, false);
      writer.WriteElement<CIMRasterClassifyColorizer>(_xml_element_WaterColorizer, _waterColorizer, false);
      writer.WriteElement<FloodSimulationWaterDisplayType>(_xml_element_WaterDisplayType, _waterDisplayType, false);
      writer.WriteElement<bool>(_xml_element_ContainWaterInAOI, _containWaterInAOI, false);
      writer.WriteElement<bool>(_xml_element_OverrideWeatherEffects, _overrideWeatherEffects, false);
      writer.WriteElement<FloodSimulationCalibrationMode>(_xml_element_CalibrationMode, _calibrationMode, false);
    }
    #endregion
    
    #region Internal methods
    /// <summary>
    /// Internal method to serialize this object to JSON
    /// </summary>
    /// <param name="jObject">The <see cref="JObject"> that will receive this object's properties</param>
    /// <param name="settings">Optional <see cref="JsonSerializationSettings">settings that control the process</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      // The base's properties go into the same JObject first, and this class's keys are then added
      // alongside them.
      base.Serialize(jObject, settings);
      
      jObject.AddCIMObjectArrayProperty(_json_property_rainfallRate, _rainfallRate, settings);
      jObject.AddValueProperty(_json_property_rainfallTransitionTime, _rainfallTransitionTime, 0, settings);
      jObject.AddExternalObjectProperty(_json_property_rainfallDisplayUnits, _rainfallDisplayUnits, settings);
      jObject.AddValueProperty(_json_property_evaporationRate, _evaporationRate, 0, settings);
      jObject.AddSimpleArrayProperty(_json_property_dEMSourceLayers, _dEMSourceLayers);
      jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
      // The enum is written by assigning ToString() directly, which gives the member name. A value
      // with no defined member comes out as its digits instead, so a cast integer of, say, 99 is
      // stored as the text "99".
      jObject[_json_property_valueRangeType] = _valueRangeType.ToString();
      jObject.AddCIMObjectProperty(_json_property_displayValueRange, _displayValueRange, settings);
      jObject.AddCIMObjectProperty(_json_property_initialWaterDepthRaster, _initialWaterDepthRaster, settings);
      jObject.AddCIMObjectProperty(_json_property_infiltrationMaxRaster, _infiltrationMaxRaster, settings);
      jObject.AddCIMObjectProperty(_json_property_infiltrationRateRaster, _infiltrationRateRaster, settings);
      jObject.AddCIMObjectProperty(_json_property_surfaceRoughnessValueRaster, _surfaceRoughnessValueRaster, settings);
      // Unlike the numeric and boolean value properties, this string goes through an
      // AddValueProperty overload that takes true and no settings.
      jObject.AddValueProperty(_json_property_floodSimulationStorageURI, _floodSimulationStorageURI, true);
      jObject.AddCIMObjectProperty(_json_property_waterColorizer, _waterColorizer, settings);
      jObject[_json_property_waterDisplayType] = _waterDisplayType.ToString();
      // The booleans pass false as the extra argument, where the doubles above pass 0.
      jObject.AddValueProperty(_json_property_containWaterInAOI, _containWaterInAOI, false, settings);
      jObject.AddValueProperty(_json_property_overrideWeatherEffects, _overrideWeatherEffects, false, settings);
      jObject[_json_property_calibrationMode] = _calibrationMode.ToString();
    }
    /// <summary>
    /// Internal method to deserialize the supplied <see cref="JObject"/> and set this object's properties.
    /// </summary>
    /// <param name="jObject">The <see cref="JObject"/> that will provide property values</param>
    /// <param name="settings">Optional <see cref="JsonDeserializationSettings">settings that control the process</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      // The base reads its keys first. Each TrySet call then fills its field by ref, so values
      // land directly in the fields without change notices.
      base.Deserialize(jObject, settings);
      
      jObject.TrySetCIMObjectArrayMember(_json_property_rainfallRate, ref _rainfallRate, settings);
      jObject.TrySetSimpleMember(_json_property_rainfallTransitionTime, ref _rainfallTransitionTime);
      jObject.TrySetExternalObjectMember(_json_property_rainfallDisplayUnits, ref _rainfallDisplayUnits);
      jObject.TrySetSimpleMember(_json_property_evaporationRate, ref _evaporationRate);
      jObject.TrySetSimpleArrayMember(_json_property_dEMSourceLayers, ref _dEMSourceLayers);
      jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
      // Enum members are read back with TrySetEnumMember, which pairs with the ToString names that
      // Serialize writes.
      jObject.TrySetEnumMember<FloodSimulationValueRangeType>(_json_property_valueRangeType, ref _valueRangeType);
      jObject.TrySetCIMObjectMember(_json_property_displayValueRange, ref _displayValueRange, settings);
      jObject.TrySetCIMObjectMember(_json_property_initialWaterDepthRaster, ref _initialWaterDepthRaster, settings);
      jObject.TrySetCIMObjectMember(_json_property_infiltrationMaxRaster, ref _infiltrationMaxRaster, settings);
      jObject.TrySetCIMObjectMember(_json_property_infiltrationRateRaster, ref _infiltrationRateRaster, settings);
      jObject.TrySetCIMObjectMember(_json_property_surfaceRoughnessValueRaster, ref _surfaceRoughnessValueRaster, settings);
      jObject.TrySetSimpleMember(_json_property_floodSimulationStorageURI, ref _floodSimulationStorageURI);
      jObject.TrySetCIMObjectMember(_json_property_waterColorizer, ref _waterColorizer, settings);
      jObject.TrySetEnumMember<FloodSimulationWaterDisplayType>(_json_property_waterDisplayType, ref _waterDisplayType);
      jObject.TrySetSimpleMember(_json_property_containWaterInAOI, ref _containWaterInAOI);
      jObject.TrySetSimpleMember(_json_property_overrideWeatherEffects, ref _overrideWeatherEffects);
      jObject.TrySetEnumMember<FloodSimulationCalibrationMode>(_json_property_calibrationMode, ref _calibrationMode);
    }
    #endregion

    #region Overrides
    /// <summary>Initializes a <see cref="CIMFloodSimulationLayer"/> by parsing a JSON string.</summary>
    /// <param name="json">JSON string representation of the object to initialize with</param>
    /// <param name="settings">Optional <see cref="JsonDeserializationSettings"/> that control deserialization behavior.</param>
    /// <remarks>The string argument must be valid JSON containing properties with types and values that agree with this class.</remarks>
    /// <returns>The CIM object of the specified type.</returns>
    public static CIMFloodSimulationLayer FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // A static entry point that builds a new layer from JSON text through the shared JsonUtils
      // helper, with optional settings.
      return JsonUtils.FromJson<CIMFloodSimulationLayer>(json, settings);
    }
    /// <summary>Converts this <see cref="CIMFloodSimulationLayer"/> to a JSON string.</summary>
    /// <param name="settings">Optional JSON serialization settings that control serialization behavior.</param>
    /// <returns>A JSON string representation of this object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Delegates to JsonUtils, which produces the text through this object's Serialize override.
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>Makes a deep copy of this CIM object.</summary>
    /// <returns>A copy of this CIM object.</returns>
    public new CIMFloodSimulationLayer Clone()
    {
      // Declared with new, so it hides the base Clone rather than overriding it. A call through a
      // base-typed reference runs the base version and is typed as the base.
      return ProJsonUtils.Clone<CIMFloodSimulationLayer>(this);
    }
        #endregion

        #region Binary Serialization
        /// <summary>
        /// Reads no CLSID itself, so the stream must already be positioned at the base's data.
        /// Every read below must follow exactly the order used in Serialize, because the stream
        /// holds no field names.
        /// </summary>
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            // The base consumes its own fields first, matching the base.Serialize call in the
            // writer.
            base.Deserialize(reader);

            BinaryUtil.ReadCIMObjectArray(ref _rainfallRate, reader);
            _rainfallTransitionTime = reader.ReadDouble();
            BinaryUtil.ReadUnit(ref _rainfallDisplayUnits, reader);
            _evaporationRate = reader.ReadDouble();
            _dEMSourceLayers = BinaryUtil.ReadStringArray(reader);
            // Each nested object is read generically and narrowed with as, so an object of another
            // type yields null rather than an exception.
            _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
            // The Int32 is cast to the enum without a range check. A number with no defined member
            // loads as it is and stays stored under that number.
            _valueRangeType = (FloodSimulationValueRangeType)reader.ReadInt32();
            _displayValueRange = BinaryUtil.ReadCIMObject(reader) as CIMRange;
            _initialWaterDepthRaster = BinaryUtil.ReadCIMObject(reader) as CIMFloodSimulationDepthRaster;
            _infiltrationMaxRaster = BinaryUtil.ReadCIMObject(reader) as CIMFloodSimulationDepthRaster;
            _infiltrationRateRaster = BinaryUtil.ReadCIMObject(reader) as CIMFloodSimulationRateRaster;
            _surfaceRoughnessValueRaster = BinaryUtil.ReadCIMObject(reader) as CIMFloodSimulationRateRaster;
            // The string is read with the character-count size type, matching WriteString in
            // Serialize. A mismatch would misread this string and every field after it.
            _floodSimulationStorageURI = BinaryUtil.ReadString(reader,BinaryUtil.StringSizeType.CharacterCount);
            _waterColorizer = BinaryUtil.ReadCIMObject(reader) as CIMRasterClassifyColorizer;
            _waterDisplayType = (FloodSimulationWaterDisplayType)reader.ReadInt32();
            // Both flags are read as variant booleans with true passed as the extra argument,
            // mirroring WriteVariantBool in the writer.
            _containWaterInAOI = BinaryUtil.ReadVariantBool(reader, true);
            _overrideWeatherEffects = BinaryUtil.ReadVariantBool(reader, true);
            // The final read. After it, the stream should sit just past this object's data for
            // whatever reads next.
            _calibrationMode = (FloodSimulationCalibrationMode)reader.ReadInt32();
        }

        /// <summary>
        /// When writeCLSID is true, the GUID is written first. The base is then called with false,
        /// so only this class's identifier goes ahead of the data.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);

            // From here on, the order must mirror Deserialize field for field. Adding a field to
            // one method and not the other shifts every later read.
            BinaryUtil.WriteCIMObjectArray(_rainfallRate, writer);
            writer.Write(_rainfallTransitionTime);
            BinaryUtil.WriteUnit(_rainfallDisplayUnits, writer);
            writer.Write(_evaporationRate);
            BinaryUtil.WriteSimpleArray(_dEMSourceLayers, writer);
            BinaryUtil.WriteCIMObject(_colorRamp, writer);
            // Convert.ToInt32 gives the enum's underlying number. A member with value 1 is written
            // by BinaryWriter as the little-endian bytes 01 00 00 00.
            writer.Write(Convert.ToInt32(_valueRangeType));
            BinaryUtil.WriteCIMObject(_displayValueRange, writer);
            BinaryUtil.WriteCIMObject(_initialWaterDepthRaster, writer);
            BinaryUtil.WriteCIMObject(_infiltrationMaxRaster, writer);
            BinaryUtil.WriteCIMObject(_infiltrationRateRaster, writer);
            BinaryUtil.WriteCIMObject(_surfaceRoughnessValueRaster, writer);
            // The character-count size type must match the one passed to ReadString in
            // Deserialize.
            BinaryUtil.WriteString(_floodSimulationStorageURI, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObject(_waterColorizer, writer);
            writer.Write(Convert.ToInt32(_waterDisplayType));
            // The flags go out as variant booleans, the form ReadVariantBool expects on the way
            // back in.
            BinaryUtil.WriteVariantBool((bool)_containWaterInAOI, writer);
            BinaryUtil.WriteVariantBool((bool)_overrideWeatherEffects, writer);
            // The last value written. Deserialize reads it back as an Int32 cast to
            // FloodSimulationCalibrationMode.
            writer.Write(Convert.ToInt32(_calibrationMode));
        }
        #endregion
    }
}
