/*
 * Defines a flood simulation layer and an abstract base for flood simulation objects, each able to
 * save and load its state as XML elements, JSON properties and a binary stream. Every property
 * setter stores the value and then raises a property-changed notification named after the XML
 * element constant. Each read or write method first calls the base class, so inherited state is
 * handled before this class's own fields, and then handles the fields in a fixed order. The binary
 * reader and writer carry no field names, so both must walk the fields in exactly the same order
 * and with the same encodings.
 */
using System;
using System.Net.Mail;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Extends CIMSimulationLayer with rainfall and evaporation settings, DEM source layer names,
	/// display colouring, four input rasters, a storage URI, a display type and three mode
	/// settings. All eighteen fields follow one pattern: an XML name, a JSON name, a backing field,
	/// a notifying property, and one line in each of the six read and write methods.
	/// </summary>
	public class CIMFloodSimulationLayer : CIMSimulationLayer
	{
		/// <summary>
		/// These XML element names also serve as the property-changed names raised by the setters,
		/// so renaming one changes both the XML format and the notification that listeners see.
		/// </summary>
		private const string _xml_element_RainfallRate =  "RainfallRate";
		private const string _xml_element_RainfallTransitionTime =  "RainfallTransitionTime";
		private const string _xml_element_RainfallDisplayUnits =  "RainfallDisplayUnits";
		private const string _xml_element_EvaporationRate =  "EvaporationRate";
		private const string _xml_element_DEMSourceLayers =  "DEMSourceLayers";
		private const string _xml_element_ColorRamp =  "ColorRamp";
		private const string _xml_element_ValueRangeType =  "ValueRangeType";
		private const string _xml_element_DisplayValueRange =  "DisplayValueRange";
		private const string _xml_element_InitialWaterDepthRaster =  "InitialWaterDepthRaster";
		private const string _xml_element_InfiltrationMaxRaster =  "InfiltrationMaxRaster";
		private const string _xml_element_InfiltrationRateRaster =  "InfiltrationRateRaster";
		private const string _xml_element_SurfaceRoughnessValueRaster =  "SurfaceRoughnessValueRaster";
		private const string _xml_element_FloodSimulationStorageURI =  "FloodSimulationStorageURI";
		private const string _xml_element_WaterColorizer =  "WaterColorizer";
		private const string _xml_element_WaterDisplayType =  "WaterDisplayType";
		private const string _xml_element_ContainWaterInAOI =  "ContainWaterInAOI";
		private const string _xml_element_OverrideWeatherEffects =  "OverrideWeatherEffects";
		private const string _xml_element_CalibrationMode =  "CalibrationMode";

		/// <summary>
		/// JSON property names are lower camel case; the DEM entry is spelled with a lower-case
		/// first letter only, so JSON input must use "dEMSourceLayers" exactly for that member to
		/// be read.
		/// </summary>
		private const string _json_property_rainfallRate =  "rainfallRate";
		private const string _json_property_rainfallTransitionTime =  "rainfallTransitionTime";
		private const string _json_property_rainfallDisplayUnits =  "rainfallDisplayUnits";
		private const string _json_property_evaporationRate =  "evaporationRate";
		private const string _json_property_dEMSourceLayers =  "dEMSourceLayers";
		private const string _json_property_colorRamp =  "colorRamp";
		private const string _json_property_valueRangeType =  "valueRangeType";
		private const string _json_property_displayValueRange =  "displayValueRange";
		private const string _json_property_initialWaterDepthRaster =  "initialWaterDepthRaster";
		private const string _json_property_infiltrationMaxRaster =  "infiltrationMaxRaster";
		private const string _json_property_infiltrationRateRaster =  "infiltrationRateRaster";
		private const string _json_property_surfaceRoughnessValueRaster =  "surfaceRoughnessValueRaster";
		private const string _json_property_floodSimulationStorageURI =  "floodSimulationStorageURI";
		private const string _json_property_waterColorizer =  "waterColorizer";
		private const string _json_property_waterDisplayType =  "waterDisplayType";
		private const string _json_property_containWaterInAOI =  "containWaterInAOI";
		private const string _json_property_overrideWeatherEffects =  "overrideWeatherEffects";
		private const string _json_property_calibrationMode =  "calibrationMode";

		/// <summary>
		/// None of these fields has an initializer, so a new layer starts with null arrays and
		/// objects, zero doubles, false flags and each enum at its zero value. The JSON serializer
		/// passes 0 and false as the default values for the doubles and flags, which matches these
		/// starting values.
		/// </summary>
		private CIMRateDuration[] _rainfallRate;
		private double _rainfallTransitionTime;
		private LinearUnit _rainfallDisplayUnits;
		private double _evaporationRate;
		private string[] _dEMSourceLayers;
		private CIMColorRamp _colorRamp;
		private FloodSimulationValueRangeType _valueRangeType;
		private CIMRange _displayValueRange;
		private CIMFloodSimulationDepthRaster _initialWaterDepthRaster;
		private CIMFloodSimulationDepthRaster _infiltrationMaxRaster;
		private CIMFloodSimulationRateRaster _infiltrationRateRaster;
		private CIMFloodSimulationRateRaster _surfaceRoughnessValueRaster;
		private string _floodSimulationStorageURI;
		private CIMRasterClassifyColorizer _waterColorizer;
		private FloodSimulationWaterDisplayType _waterDisplayType;
		private bool _containWaterInAOI;
		private bool _overrideWeatherEffects;
		private FloodSimulationCalibrationMode _calibrationMode;

		/// <summary>
		/// The getter returns the stored array itself, so changing its elements in place neither
		/// raises a notification nor goes through the setter; only assigning a new array does.
		/// </summary>
		public CIMRateDuration[] RainfallRate
		{
		  get
		  {
			return _rainfallRate;
		  }
		  set
		  {
			_rainfallRate = value;
			// Raised after the field is assigned, so a listener that reads the property back sees
			// the new value.
			RaisePropertyChanged(_xml_element_RainfallRate);
		  }
		}
		public double RainfallTransitionTime
		{
		  get
		  {
			return _rainfallTransitionTime;
		  }
		  set
		  {
			_rainfallTransitionTime = value;
			RaisePropertyChanged(_xml_element_RainfallTransitionTime);
		  }
		}
		public LinearUnit RainfallDisplayUnits
		{
		  get
		  {
			return _rainfallDisplayUnits;
		  }
		  set
		  {
			_rainfallDisplayUnits = value;
			RaisePropertyChanged(_xml_element_RainfallDisplayUnits);
		  }
		}
		public double EvaporationRate
		{
		  get
		  {
			return _evaporationRate;
		  }
		  set
		  {
			_evaporationRate = value;
			RaisePropertyChanged(_xml_element_EvaporationRate);
		  }
		}
		/// <summary>
		/// Like RainfallRate, the returned string array is the stored instance, and editing its
		/// entries raises no property-changed notification.
		/// </summary>
		public string[] DEMSourceLayers
		{
		  get
		  {
			return _dEMSourceLayers;
		  }
		  set
		  {
			_dEMSourceLayers = value;
			RaisePropertyChanged(_xml_element_DEMSourceLayers);
		  }
		}
		public CIMColorRamp ColorRamp
		{
		  get
		  {
			return _colorRamp;
		  }
		  set
		  {
			_colorRamp = value;
			RaisePropertyChanged(_xml_element_ColorRamp);
		  }
		}
		public FloodSimulationValueRangeType ValueRangeType
		{
		  get
		  {
			return _valueRangeType;
		  }
		  set
		  {
			_valueRangeType = value;
			RaisePropertyChanged(_xml_element_ValueRangeType);
		  }
		}
		public CIMRange DisplayValueRange
		{
		  get
		  {
			return _displayValueRange;
		  }
		  set
		  {
			_displayValueRange = value;
			RaisePropertyChanged(_xml_element_DisplayValueRange);
		  }
		}
		public CIMFloodSimulationDepthRaster InitialWaterDepthRaster
		{
		  get
		  {
			return _initialWaterDepthRaster;
		  }
		  set
		  {
			_initialWaterDepthRaster = value;
			RaisePropertyChanged(_xml_element_InitialWaterDepthRaster);
		  }
		}
		public CIMFloodSimulationDepthRaster InfiltrationMaxRaster
		{
		  get
		  {
			return _infiltrationMaxRaster;
		  }
		  set
		  {
			_infiltrationMaxRaster = value;
			RaisePropertyChanged(_xml_element_InfiltrationMaxRaster);
		  }
		}
		public CIMFloodSimulationRateRaster InfiltrationRateRaster
		{
		  get
		  {
			return _infiltrationRateRaster;
		  }
		  set
		  {
			_infiltrationRateRaster = value;
			RaisePropertyChanged(_xml_element_InfiltrationRateRaster);
		  }
		}
		public CIMFloodSimulationRateRaster SurfaceRoughnessValueRaster
		{
		  get
		  {
			return _surfaceRoughnessValueRaster;
		  }
		  set
		  {
			_surfaceRoughnessValueRaster = value;
			RaisePropertyChanged(_xml_element_SurfaceRoughnessValueRaster);
		  }
		}
		public string FloodSimulationStorageURI
		{
		  get
		  {
			return _floodSimulationStorageURI;
		  }
		  set
		  {
			_floodSimulationStorageURI = value;
			RaisePropertyChanged(_xml_element_FloodSimulationStorageURI);
		  }
		}
		public CIMRasterClassifyColorizer WaterColorizer
		{
		  get
		  {
			return _waterColorizer;
		  }
		  set
		  {
			_waterColorizer = value;
			RaisePropertyChanged(_xml_element_WaterColorizer);
		  }
		}
		public FloodSimulationWaterDisplayType WaterDisplayType
		{
		  get
		  {
			return _waterDisplayType;
		  }
		  set
		  {
			_waterDisplayType = value;
			RaisePropertyChanged(_xml_element_WaterDisplayType);
		  }
		}
		public bool ContainWaterInAOI
		{
		  get
		  {
			return _containWaterInAOI;
		  }
		  set
		  {
			_containWaterInAOI = value;
			RaisePropertyChanged(_xml_element_ContainWaterInAOI);
		  }
		}
		public bool OverrideWeatherEffects
		{
		  get
		  {
			return _overrideWeatherEffects;
		  }
		  set
		  {
			_overrideWeatherEffects = value;
			RaisePropertyChanged(_xml_element_OverrideWeatherEffects);
		  }
		}
		public FloodSimulationCalibrationMode CalibrationMode
		{
		  get
		  {
			return _calibrationMode;
		  }
		  set
		  {
			_calibrationMode = value;
			RaisePropertyChanged(_xml_element_CalibrationMode);
		  }
		}
		/// <summary>
		/// Handles one XML element per call and returns true only when it consumed that element, so
		/// a subclass can call this first and fall through to its own names on false. Fields are
		/// assigned directly rather than through the properties, so loading raises no
		/// property-changed notifications. The base gets first chance at each name, so a name it
		/// already handles would never reach these checks.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			  return true;
			if (reader.Name == _xml_element_RainfallRate)
			{
			  // An array of CIM objects, read element by element, unlike DEMSourceLayers, which
			  // goes through the simple-array reader because it holds plain strings.
			  _rainfallRate = reader.ReadCIMArrayElement<CIMRateDuration>();
			  return true;
			}
			if (reader.Name == _xml_element_RainfallTransitionTime)
			{
			  _rainfallTransitionTime = reader.ReadBasicElement<double>();
			  return true;
			}
			if (reader.Name == _xml_element_RainfallDisplayUnits)
			{
			  // The unit is read with the geometry reader rather than the CIM object reader,
			  // matching WriteGeometryElement in WriteXmlElements.
			  _rainfallDisplayUnits = reader.ReadGeometryElement<LinearUnit>();
			  return true;
			}
			if (reader.Name == _xml_element_EvaporationRate)
			{
			  _evaporationRate = reader.ReadBasicElement<double>();
			  return true;
			}
			if (reader.Name == _xml_element_DEMSourceLayers)
			{
			  _dEMSourceLayers = reader.ReadCIMSimpleArrayElement<string>();
			  return true;
			}
			if (reader.Name == _xml_element_ColorRamp)
			{
			  _colorRamp = reader.ReadCIMElement<CIMColorRamp>();
			  return true;
			}
			if (reader.Name == _xml_element_ValueRangeType)
			{
			  _valueRangeType = reader.ReadBasicElement<FloodSimulationValueRangeType>();
			  return true;
			}
			if (reader.Name == _xml_element_DisplayValueRange)
			{
			  _displayValueRange = reader.ReadCIMElement<CIMRange>();
			  return true;
			}
			if (reader.Name == _xml_element_InitialWaterDepthRaster)
			{
			  _initialWaterDepthRaster = reader.ReadCIMElement<CIMFloodSimulationDepthRaster>();
			  return true;
			}
			if (reader.Name == _xml_element_InfiltrationMaxRaster)
			{
			  _infiltrationMaxRaster = reader.ReadCIMElement<CIMFloodSimulationDepthRaster>();
			  return true;
			}
			if (reader.Name == _xml_element_InfiltrationRateRaster)
			{
			  _infiltrationRateRaster = reader.ReadCIMElement<CIMFloodSimulationRateRaster>();
			  return true;
			}
			if (reader.Name == _xml_element_SurfaceRoughnessValueRaster)
			{
			  _surfaceRoughnessValueRaster = reader.ReadCIMElement<CIMFloodSimulationRateRaster>();
			  return true;
			}
			if (reader.Name == _xml_element_FloodSimulationStorageURI)
			{
			  _floodSimulationStorageURI = reader.ReadBasicElement<string>();
			  return true;
			}
			if (reader.Name == _xml_element_WaterColorizer)
			{
			  _waterColorizer = reader.ReadCIMElement<CIMRasterClassifyColorizer>();
			  return true;
			}
			if (reader.Name == _xml_element_WaterDisplayType)
			{
			  _waterDisplayType = reader.ReadBasicElement<FloodSimulationWaterDisplayType>();
			  return true;
			}
			if (reader.Name == _xml_element_ContainWaterInAOI)
			{
			  _containWaterInAOI = reader.ReadBasicElement<bool>();
			  return true;
			}
			if (reader.Name == _xml_element_OverrideWeatherEffects)
			{
			  _overrideWeatherEffects = reader.ReadBasicElement<bool>();
			  return true;
			}
			if (reader.Name == _xml_element_CalibrationMode)
			{
			  _calibrationMode = reader.ReadBasicElement<FloodSimulationCalibrationMode>();
			  return true;
			}
			// An element this class does not recognise is left for the caller to handle or skip.
			return false;
		}

		/// <summary>
		/// Writes the base elements first, then this class's eighteen elements in declaration
		/// order, each with the same helper family that ReadXmlElement uses to read it back.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			  writer.WriteArrayElement(_xml_element_RainfallRate, _rainfallRate, false);
			writer.WriteElement(_xml_element_RainfallTransitionTime, _rainfallTransitionTime, false);
			  writer.WriteGeometryElement(_xml_element_RainfallDisplayUnits, _rainfallDisplayUnits, false);
			writer.WriteElement(_xml_element_EvaporationRate, _evaporationRate, false);
			  writer.WriteArrayElement(_xml_element_DEMSourceLayers, _dEMSourceLayers, false);
			  writer.WriteElement(_xml_element_ColorRamp, _colorRamp, false);
			writer.WriteElement(_xml_element_ValueRangeType, _valueRangeType, false);
			  writer.WriteElement(_xml_element_DisplayValueRange, _displayValueRange, false);
			  writer.WriteElement(_xml_element_InitialWaterDepthRaster, _initialWaterDepthRaster, false);
			  writer.WriteElement(_xml_element_InfiltrationMaxRaster, _infiltrationMaxRaster, false);
			  writer.WriteElement(_xml_element_InfiltrationRateRaster, _infiltrationRateRaster, false);
			  writer.WriteElement(_xml_element_SurfaceRoughnessValueRaster, _surfaceRoughnessValueRaster, false);
			writer.WriteElement(_xml_element_FloodSimulationStorageURI, _floodSimulationStorageURI, false);
			  writer.WriteElement(_xml_element_WaterColorizer, _waterColorizer, false);
			writer.WriteElement(_xml_element_WaterDisplayType, _waterDisplayType, false);
			writer.WriteElement(_xml_element_ContainWaterInAOI, _containWaterInAOI, false);
			writer.WriteElement(_xml_element_OverrideWeatherEffects, _overrideWeatherEffects, false);
			writer.WriteElement(_xml_element_CalibrationMode, _calibrationMode, false);
		}
		/// <summary>
		/// Adds the base properties first, then one JSON property per field. Object and array
		/// members go through CIM helpers that take the settings, while the doubles and flags are
		/// passed with their default values of 0 and false.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_rainfallRate, _rainfallRate, settings);
			jObject.AddValueProperty(_json_property_rainfallTransitionTime, _rainfallTransitionTime, new double?(0d), settings);
			jObject.AddExternalObjectProperty(_json_property_rainfallDisplayUnits, _rainfallDisplayUnits, settings);
			jObject.AddValueProperty(_json_property_evaporationRate, _evaporationRate, new double?(0d), settings);
			  jObject.AddSimpleArrayProperty(_json_property_dEMSourceLayers, _dEMSourceLayers);
			jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
			// The enum is written as its member name rather than a number, and Deserialize reads
			// it back with TrySetEnumMember. A value that is not a defined member turns into its
			// number as text through ToString.
			jObject[_json_property_valueRangeType] = (_valueRangeType).ToString();
			jObject.AddCIMObjectProperty(_json_property_displayValueRange, _displayValueRange, settings);
			jObject.AddCIMObjectProperty(_json_property_initialWaterDepthRaster, _initialWaterDepthRaster, settings);
			jObject.AddCIMObjectProperty(_json_property_infiltrationMaxRaster, _infiltrationMaxRaster, settings);
			jObject.AddCIMObjectProperty(_json_property_infiltrationRateRaster, _infiltrationRateRaster, settings);
			jObject.AddCIMObjectProperty(_json_property_surfaceRoughnessValueRaster, _surfaceRoughnessValueRaster, settings);
			// The storage URI is written with the string form of AddValueProperty, which takes a
			// flag instead of a default value and settings, the same call the base class uses for
			// Name.
			jObject.AddValueProperty(_json_property_floodSimulationStorageURI, _floodSimulationStorageURI, true);
			jObject.AddCIMObjectProperty(_json_property_waterColorizer, _waterColorizer, settings);
			jObject[_json_property_waterDisplayType] = (_waterDisplayType).ToString();
			jObject.AddValueProperty(_json_property_containWaterInAOI, _containWaterInAOI, new bool?(false), settings);
			jObject.AddValueProperty(_json_property_overrideWeatherEffects, _overrideWeatherEffects, new bool?(false), settings);
			jObject[_json_property_calibrationMode] = (_calibrationMode).ToString();
		}

		/// <summary>
		/// Passes each backing field by ref, so the helpers assign the fields directly and no
		/// setter runs and no property-changed notification is raised while loading. Base members
		/// are read first, mirroring Serialize.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_rainfallRate, ref _rainfallRate, settings);
			jObject.TrySetSimpleMember(_json_property_rainfallTransitionTime, ref _rainfallTransitionTime);
			jObject.TrySetExternalObjectMember(_json_property_rainfallDisplayUnits, ref _rainfallDisplayUnits);
			jObject.TrySetSimpleMember(_json_property_evaporationRate, ref _evaporationRate);
			jObject.TrySetSimpleArrayMember(_json_property_dEMSourceLayers, ref _dEMSourceLayers);
			jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
			// Enums are read back from the member-name strings that Serialize writes, through the
			// enum helper rather than TrySetSimpleMember.
			jObject.TrySetEnumMember(_json_property_valueRangeType, ref _valueRangeType);
			jObject.TrySetCIMObjectMember(_json_property_displayValueRange, ref _displayValueRange, settings);
			jObject.TrySetCIMObjectMember(_json_property_initialWaterDepthRaster, ref _initialWaterDepthRaster, settings);
			jObject.TrySetCIMObjectMember(_json_property_infiltrationMaxRaster, ref _infiltrationMaxRaster, settings);
			jObject.TrySetCIMObjectMember(_json_property_infiltrationRateRaster, ref _infiltrationRateRaster, settings);
			jObject.TrySetCIMObjectMember(_json_property_surfaceRoughnessValueRaster, ref _surfaceRoughnessValueRaster, settings);
			jObject.TrySetSimpleMember(_json_property_floodSimulationStorageURI, ref _floodSimulationStorageURI);
			jObject.TrySetCIMObjectMember(_json_property_waterColorizer, ref _waterColorizer, settings);
			jObject.TrySetEnumMember(_json_property_waterDisplayType, ref _waterDisplayType);
			jObject.TrySetSimpleMember(_json_property_containWaterInAOI, ref _containWaterInAOI);
			jObject.TrySetSimpleMember(_json_property_overrideWeatherEffects, ref _overrideWeatherEffects);
			jObject.TrySetEnumMember(_json_property_calibrationMode, ref _calibrationMode);
		}

		/// <summary>
		/// Parses a JSON string into a new layer through the shared JsonUtils entry point; the
		/// settings may be left null.
		/// </summary>
		public static CIMFloodSimulationLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMFloodSimulationLayer>(json, settings);
		}

		/// <summary>
		/// Overrides the base JSON output so the object is serialized as its runtime type through
		/// JsonUtils.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			 return JsonUtils.ToJson(this, settings);
		}

	  /// <summary>
	  /// Returns a copy made by ProJsonUtils.Clone, typed as this layer class.
	  /// </summary>
	  public CIMFloodSimulationLayer Clone()
	  {
		 return ProJsonUtils.Clone(this);
	  }

		/// <summary>
		/// Reads the fields back in the exact order Serialize writes them, after the base data. It
		/// reads no CLSID, so the stream must already be past the GUID that Serialize writes in
		/// front of the base data; inserting, removing or reordering a line here without the same
		/// change in Serialize would misread every later field.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			  BinaryUtil.ReadCIMObjectArray(ref _rainfallRate, reader);
			_rainfallTransitionTime = reader.ReadDouble();
			  BinaryUtil.ReadUnit(ref _rainfallDisplayUnits, reader);
			_evaporationRate = reader.ReadDouble();
			  _dEMSourceLayers = BinaryUtil.ReadStringArray(reader);
			  // The "as" cast gives null instead of throwing when the object read is not a
			  // CIMColorRamp, and the same holds for each ReadCIMObject line below.
			  _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
			// The 32-bit integer is cast to the enum without any check that it is a defined
			// member; Serialize writes it with Convert.ToInt32.
			_valueRangeType = (FloodSimulationValueRangeType)reader.ReadInt32();
			  _displayValueRange = BinaryUtil.ReadCIMObject(reader) as CIMRange;
			  _initialWaterDepthRaster = BinaryUtil.ReadCIMObject(reader) as CIMFloodSimulationDepthRaster;
			  _infiltrationMaxRaster = BinaryUtil.ReadCIMObject(reader) as CIMFloodSimulationDepthRaster;
			  _infiltrationRateRaster = BinaryUtil.ReadCIMObject(reader) as CIMFloodSimulationRateRaster;
			  _surfaceRoughnessValueRaster = BinaryUtil.ReadCIMObject(reader) as CIMFloodSimulationRateRaster;
			  // Strings carry a character-count length prefix, matching the CharacterCount mode
			  // used by WriteString in Serialize.
			  _floodSimulationStorageURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			  _waterColorizer = BinaryUtil.ReadCIMObject(reader) as CIMRasterClassifyColorizer;
			_waterDisplayType = (FloodSimulationWaterDisplayType)reader.ReadInt32();
			  // Read with the variant-bool helper to match WriteVariantBool in Serialize, not with
			  // BinaryReader.ReadBoolean.
			  _containWaterInAOI = BinaryUtil.ReadVariantBool(reader, true);
			  _overrideWeatherEffects = BinaryUtil.ReadVariantBool(reader, true);
			_calibrationMode = (FloodSimulationCalibrationMode)reader.ReadInt32();
		}
		/// <summary>
		/// Fixed class identifier written ahead of a layer's binary data when writeCLSID is true,
		/// which lets a reader of the stream tell which class the data belongs to.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid((uint)0xcc725693, (ushort)0x64af, (ushort)0x4859, (byte)0x81, (byte)0x66, (byte)0xfc, (byte)0x3b, (byte)0x55, (byte)0x6f, (byte)0x4e, (byte)0x67);

		/// <summary>
		/// With writeCLSID true, the stream holds this class's GUID, then the base data, then this
		/// class's fields. Passing false to the base keeps the base class from writing a GUID of
		/// its own, so only the concrete class's GUID comes before the data.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			  BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			  BinaryUtil.WriteCIMObjectArray(_rainfallRate, writer);
			writer.Write(_rainfallTransitionTime);
			  BinaryUtil.WriteUnit(_rainfallDisplayUnits, writer);
			writer.Write(_evaporationRate);
			  BinaryUtil.WriteSimpleArray(_dEMSourceLayers, writer);
			  BinaryUtil.WriteCIMObject(_colorRamp, writer); 
			// Convert.ToInt32 writes the enum's numeric value as a 32-bit integer, which
			// Deserialize reads with ReadInt32 and casts back.
			writer.Write(Convert.ToInt32(_valueRangeType));
			  BinaryUtil.WriteCIMObject(_displayValueRange, writer); 
			  BinaryUtil.WriteCIMObject(_initialWaterDepthRaster, writer); 
			  BinaryUtil.WriteCIMObject(_infiltrationMaxRaster, writer); 
			  BinaryUtil.WriteCIMObject(_infiltrationRateRaster, writer); 
			  BinaryUtil.WriteCIMObject(_surfaceRoughnessValueRaster, writer); 
			  BinaryUtil.WriteString(_floodSimulationStorageURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			  BinaryUtil.WriteCIMObject(_waterColorizer, writer); 
			writer.Write(Convert.ToInt32(_waterDisplayType));
			  BinaryUtil.WriteVariantBool(_containWaterInAOI, writer);
			  BinaryUtil.WriteVariantBool(_overrideWeatherEffects, writer);
			writer.Write(Convert.ToInt32(_calibrationMode));
		}
	}
	/// <summary>
	/// Abstract base adding a name and a visibility flag, with the same XML, JSON and binary
	/// pattern as the layer class. Its binary methods add their fields right after the CIMObject
	/// data.
	/// </summary>
	public abstract class CIMFloodSimulationObject : CIMObject
	{
		private const string _xml_element_Name =  "Name";
		private const string _xml_element_Visible =  "Visible";

		private const string _json_property_name =  "name";
		private const string _json_property_visible =  "visible";

		private string _name;
		/// <summary>
		/// Starts as true, unlike the layer's flags, which start as false; the JSON serializer
		/// passes true as the default value to match.
		/// </summary>
		private bool _visible = true;

		public string Name
		{
		  get
		  {
			return _name;
		  }
		  set
		  {
			_name = value;
			RaisePropertyChanged(_xml_element_Name);
		  }
		}
		public bool Visible
		{
		  get
		  {
			return _visible;
		  }
		  set
		  {
			_visible = value;
			RaisePropertyChanged(_xml_element_Visible);
		  }
		}
		/// <summary>
		/// Same chaining rule as the layer: returns true only for an element it consumed, after
		/// giving the base class first chance.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			  return true;
			if (reader.Name == _xml_element_Name)
			{
			  _name = reader.ReadBasicElement<string>();
			  return true;
			}
			if (reader.Name == _xml_element_Visible)
			{
			  _visible = reader.ReadBasicElement<bool>();
			  return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the base elements, then Name and Visible, the same pair that ReadXmlElement
		/// handles.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Name, _name, false);
			writer.WriteElement(_xml_element_Visible, _visible, false);
		}
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_name, _name, true);
			// The default of true matches the field initializer for Visible.
			jObject.AddValueProperty(_json_property_visible, _visible, new bool?(true), settings);
		}

		/// <summary>
		/// Fields are passed by ref, so loading sets them without running the setters or raising
		/// notifications.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
		}

		/// <summary>
		/// Reads the name as a character-counted string, then the flag as a variant bool, the same
		/// order and encodings the binary Serialize below uses.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			  _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			  _visible = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary>
		/// The writeCLSID argument has no effect here: this abstract class has no CLSID and always
		/// calls the base with false, so no GUID is written at this level.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			base.Serialize(writer, false);
			  BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			  BinaryUtil.WriteVariantBool(_visible, writer);
		}
	}
}
