/*
 * Holds the display state of a map or scene view (viewing mode, camera, time and range settings,
 * drawing pauses, effects, colour-vision mode) and moves it through three formats. XML reading
 * dispatches on element names and XML writing emits the same names. JSON uses separate camelCase
 * keys. The binary format is positional: read and write must visit the fields in the same order.
 * Each format runs the base class's part before this class's fields. Property setters store the
 * value and raise a change notification, while every loader assigns the backing fields directly,
 * so loading raises no notifications.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.CIM
{
	///<summary>Represents a serialized CIMMapView.</summary>
	public class CIMMapView : CIMView
	{
		/// <summary>
		/// Type identifier that binary Serialize writes ahead of the data when writeCLSID is true;
		/// the value is fixed and must not change, or existing binary data would no longer be
		/// matched to this type.
		/// </summary>
		internal static readonly Guid CLSID = new Guid((uint)2633977575, (ushort)60799, (ushort)19970, (byte)128, (byte)70, (byte)194, (byte)197, (byte)212, (byte)145, (byte)77, (byte)8);
		/// <summary>
		/// XML element names; each setter also passes the same string to RaisePropertyChanged, so
		/// renaming a constant changes both the XML tag and the reported property name.
		/// </summary>
		private const string _xml_element_ViewingMode = "ViewingMode";
		private const string _xml_element_Camera = "Camera";
		private const string _xml_element_VerticalExaggerationScaleFactor = "VerticalExaggerationScaleFactor";
		private const string _xml_element_TimeDisplay = "TimeDisplay";
		private const string _xml_element_LayerRanges = "LayerRanges";
		private const string _xml_element_RangeSliderSettings = "RangeSliderSettings";
		private const string _xml_element_TimeSliderSettings = "TimeSliderSettings";
		private const string _xml_element_FloorFilterSettings = "FloorFilterSettings";
		private const string _xml_element_SceneDrawingMode = "SceneDrawingMode";
		private const string _xml_element_FieldOfView = "FieldOfView";
		private const string _xml_element_PauseDrawing = "PauseDrawing";
		private const string _xml_element_PauseAnimatedSymbols = "PauseAnimatedSymbols";
		private const string _xml_element_ExploratoryAnalysis = "ExploratoryAnalysis";
		private const string _xml_element_VisualEffect = "VisualEffect";
		private const string _xml_element_CameraEffect = "CameraEffect";
		private const string _xml_element_PostprocessingEffects = "PostprocessingEffects";
		private const string _xml_element_ColorVisionDeficiencyMode = "ColorVisionDeficiencyMode";
		/// <summary>
		/// JSON keys are kept apart from the XML names; renaming one breaks reading of JSON already
		/// written under the old key, while XML is unaffected.
		/// </summary>
		private const string _json_property_viewingMode = "viewingMode";
		private const string _json_property_camera = "camera";
		private const string _json_property_verticalExaggerationScaleFactor = "verticalExaggerationScaleFactor";
		private const string _json_property_timeDisplay = "timeDisplay";
		private const string _json_property_layerRanges = "layerRanges";
		private const string _json_property_rangeSliderSettings = "rangeSliderSettings";
		private const string _json_property_timeSliderSettings = "timeSliderSettings";
		private const string _json_property_floorFilterSettings = "floorFilterSettings";
		private const string _json_property_sceneDrawingMode = "sceneDrawingMode";
		private const string _json_property_fieldOfView = "fieldOfView";
		private const string _json_property_pauseDrawing = "pauseDrawing";
		private const string _json_property_pauseAnimatedSymbols = "pauseAnimatedSymbols";
		private const string _json_property_exploratoryAnalysis = "exploratoryAnalysis";
		private const string _json_property_visualEffect = "visualEffect";
		private const string _json_property_cameraEffect = "cameraEffect";
		private const string _json_property_postprocessingEffects = "postprocessingEffects";
		private const string _json_property_colorVisionDeficiencyMode = "colorVisionDeficiencyMode";
		/// <summary>
		/// Enum fields start at the enum's zero value; binary stores them as Int32 and JSON stores
		/// them as member names.
		/// </summary>
		private MapViewingMode _viewingMode;
		private CIMViewCamera _camera;
		/// <summary>
		/// Starts at 1; JSON Serialize passes the same 1d to AddValueProperty, so the two must be
		/// changed together.
		/// </summary>
		private double _verticalExaggerationScaleFactor = 1d;
		private CIMMapTimeDisplay _timeDisplay;
		/// <summary>
		/// Array fields may be null; setters store the caller's array reference as given.
		/// </summary>
		private CIMLayerRange[] _layerRanges;
		private CIMSliderSettings _rangeSliderSettings;
		private CIMSliderSettings _timeSliderSettings;
		private CIMFloorFilterSettings _floorFilterSettings;
		private SceneDrawingMode _sceneDrawingMode;
		/// <summary>
		/// Starts at 55; the same 55d is passed to AddValueProperty in JSON Serialize, so change
		/// both together.
		/// </summary>
		private double _fieldOfView = 55d;
		private bool _pauseDrawing;
		private bool _pauseAnimatedSymbols;
		private CIMExploratoryAnalysisDefinition[] _exploratoryAnalysis;
		private CIMVisualEffect _visualEffect;
		private CIMCameraEffect _cameraEffect;
		private CIMPostprocessingEffect[] _postprocessingEffects;
		private ColorVisionDeficiencyType _colorVisionDeficiencyMode;
		/// <summary>MapViewingMode enum (2D or 3D).</summary>
		public MapViewingMode ViewingMode
		{
			get
			{
				return _viewingMode;
			}
			// No equality check: assigning the current value again still raises a notification.
			set
			{
				_viewingMode = value;
				RaisePropertyChanged(_xml_element_ViewingMode);
			}
		}

		/// <summary>The current camera.</summary>
		public CIMViewCamera Camera
		{
			get
			{
				return _camera;
			}
			// Null is accepted and stored; the camera object is kept by reference, so later edits
			// to it go through no setter here.
			set
			{
				_camera = value;
				RaisePropertyChanged(_xml_element_Camera);
			}
		}

		/// <summary>VerticalExaggerationScaleFactor.</summary>
		public double VerticalExaggerationScaleFactor
		{
			get
			{
				return _verticalExaggerationScaleFactor;
			}
			// Any double is accepted, including zero or negative values; nothing here clamps the
			// factor.
			set
			{
				_verticalExaggerationScaleFactor = value;
				RaisePropertyChanged(_xml_element_VerticalExaggerationScaleFactor);
			}
		}

		/// <summary>Represents the time used for the current time extent, including how to aggregate and cumulatively display time data.</summary>
		public CIMMapTimeDisplay TimeDisplay
		{
			get
			{
				return _timeDisplay;
			}
			set
			{
				_timeDisplay = value;
				RaisePropertyChanged(_xml_element_TimeDisplay);
			}
		}

		/// <summary>The min to max reverse range drawn for layers in the set.</summary>
		public CIMLayerRange[] LayerRanges
		{
			get
			{
				return _layerRanges;
			}
			// Replacing the array raises a notification, but changing an element of the stored
			// array does not, since that bypasses this setter.
			set
			{
				_layerRanges = value;
				RaisePropertyChanged(_xml_element_LayerRanges);
			}
		}

		/// <summary>RangeSliderSettings of map view.</summary>
		public CIMSliderSettings RangeSliderSettings
		{
			get
			{
				return _rangeSliderSettings;
			}
			set
			{
				_rangeSliderSettings = value;
				RaisePropertyChanged(_xml_element_RangeSliderSettings);
			}
		}

		/// <summary>TimeSliderSettings of map view.</summary>
		public CIMSliderSettings TimeSliderSettings
		{
			get
			{
				return _timeSliderSettings;
			}
			set
			{
				_timeSliderSettings = value;
				RaisePropertyChanged(_xml_element_TimeSliderSettings);
			}
		}

		/// <summary>FloorFilterSettings of map view.</summary>
		public CIMFloorFilterSettings FloorFilterSettings
		{
			get
			{
				return _floorFilterSettings;
			}
			set
			{
				_floorFilterSettings = value;
				RaisePropertyChanged(_xml_element_FloorFilterSettings);
			}
		}

		/// <summary>SceneDrawingMode.</summary>
		public SceneDrawingMode SceneDrawingMode
		{
			get
			{
				return _sceneDrawingMode;
			}
			set
			{
				_sceneDrawingMode = value;
				RaisePropertyChanged(_xml_element_SceneDrawingMode);
			}
		}

		/// <summary>FieldOfView.</summary>
		public double FieldOfView
		{
			get
			{
				return _fieldOfView;
			}
			// No range check; the value is stored exactly as given and written unchanged by every
			// serializer.
			set
			{
				_fieldOfView = value;
				RaisePropertyChanged(_xml_element_FieldOfView);
			}
		}

		/// <summary>PauseDrawing. Default: false.</summary>
		public bool PauseDrawing
		{
			get
			{
				return _pauseDrawing;
			}
			set
			{
				_pauseDrawing = value;
				RaisePropertyChanged(_xml_element_PauseDrawing);
			}
		}

		/// <summary>PauseAnimatedSymbols. Default: false.</summary>
		public bool PauseAnimatedSymbols
		{
			get
			{
				return _pauseAnimatedSymbols;
			}
			set
			{
				_pauseAnimatedSymbols = value;
				RaisePropertyChanged(_xml_element_PauseAnimatedSymbols);
			}
		}

		/// <summary>Holds the previously used analysis configurations, as well as the last used configuration (the last analysis, since this list is ordered by usage).</summary>
		public CIMExploratoryAnalysisDefinition[] ExploratoryAnalysis
		{
			get
			{
				return _exploratoryAnalysis;
			}
			// The stored order is the order the serializers write, so usage ordering is kept only
			// as far as callers maintain it.
			set
			{
				_exploratoryAnalysis = value;
				RaisePropertyChanged(_xml_element_ExploratoryAnalysis);
			}
		}

		/// <summary>VisualEffect.</summary>
		public CIMVisualEffect VisualEffect
		{
			get
			{
				return _visualEffect;
			}
			set
			{
				_visualEffect = value;
				RaisePropertyChanged(_xml_element_VisualEffect);
			}
		}

		/// <summary>CameraEffect.</summary>
		public CIMCameraEffect CameraEffect
		{
			get
			{
				return _cameraEffect;
			}
			set
			{
				_cameraEffect = value;
				RaisePropertyChanged(_xml_element_CameraEffect);
			}
		}

		/// <summary>An array of postprocessing effects that should be applied to the map view.</summary>
		public CIMPostprocessingEffect[] PostprocessingEffects
		{
			get
			{
				return _postprocessingEffects;
			}
			// Stored by reference like the other arrays; null and empty arrays are both accepted.
			set
			{
				_postprocessingEffects = value;
				RaisePropertyChanged(_xml_element_PostprocessingEffects);
			}
		}

		/// <summary>ColorVisionDeficiencyMode.</summary>
		public ColorVisionDeficiencyType ColorVisionDeficiencyMode
		{
			get
			{
				return _colorVisionDeficiencyMode;
			}
			set
			{
				_colorVisionDeficiencyMode = value;
				RaisePropertyChanged(_xml_element_ColorVisionDeficiencyMode);
			}
		}

		/// <summary>
		/// Called once per child element; returns true when the element was consumed and false so
		/// the caller can deal with an unknown name. Base names are tried first, so a base element
		/// with a matching name would take precedence.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			// Names are compared with ordinal, case-sensitive string equality, so "viewingmode"
			// would not match.
			if (reader.Name == _xml_element_ViewingMode)
			{
				// Fields are assigned directly rather than through the properties, so no change
				// notification fires during load.
				_viewingMode = reader.ReadBasicElement<MapViewingMode>();
				return true;
			}
			if (reader.Name == _xml_element_Camera)
			{
				_camera = reader.ReadCIMElement<CIMViewCamera>();
				return true;
			}
			if (reader.Name == _xml_element_VerticalExaggerationScaleFactor)
			{
				_verticalExaggerationScaleFactor = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_TimeDisplay)
			{
				_timeDisplay = reader.ReadCIMElement<CIMMapTimeDisplay>();
				return true;
			}
			if (reader.Name == _xml_element_LayerRanges)
			{
				// Array elements use the array reader, which pairs with WriteArrayElement in
				// WriteXmlElements.
				_layerRanges = reader.ReadCIMArrayElement<CIMLayerRange>();
				return true;
			}
			if (reader.Name == _xml_element_RangeSliderSettings)
			{
				_rangeSliderSettings = reader.ReadCIMElement<CIMSliderSettings>();
				return true;
			}
			if (reader.Name == _xml_element_TimeSliderSettings)
			{
				_timeSliderSettings = reader.ReadCIMElement<CIMSliderSettings>();
				return true;
			}
			if (reader.Name == _xml_element_FloorFilterSettings)
			{
				_floorFilterSettings = reader.ReadCIMElement<CIMFloorFilterSettings>();
				return true;
			}
			if (reader.Name == _xml_element_SceneDrawingMode)
			{
				_sceneDrawingMode = reader.ReadBasicElement<SceneDrawingMode>();
				return true;
			}
			if (reader.Name == _xml_element_FieldOfView)
			{
				_fieldOfView = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_PauseDrawing)
			{
				_pauseDrawing = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_PauseAnimatedSymbols)
			{
				_pauseAnimatedSymbols = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ExploratoryAnalysis)
			{
				_exploratoryAnalysis = reader.ReadCIMArrayElement<CIMExploratoryAnalysisDefinition>();
				return true;
			}
			if (reader.Name == _xml_element_VisualEffect)
			{
				_visualEffect = reader.ReadCIMElement<CIMVisualEffect>();
				return true;
			}
			if (reader.Name == _xml_element_CameraEffect)
			{
				_cameraEffect = reader.ReadCIMElement<CIMCameraEffect>();
				return true;
			}
			if (reader.Name == _xml_element_PostprocessingEffects)
			{
				_postprocessingEffects = reader.ReadCIMArrayElement<CIMPostprocessingEffect>();
				return true;
			}
			if (reader.Name == _xml_element_ColorVisionDeficiencyMode)
			{
				_colorVisionDeficiencyMode = reader.ReadBasicElement<ColorVisionDeficiencyType>();
				return true;
			}
			// Reached only when neither the base nor any name above matched the element.
			return false;
		}
		/// <summary>
		/// Writes base elements first, then this class's elements in a fixed order; since reading
		/// dispatches by name, reordering these lines changes only the output layout.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_ViewingMode, _viewingMode, false);
			writer.WriteElement(_xml_element_Camera, _camera, false);
			writer.WriteElement(_xml_element_VerticalExaggerationScaleFactor, _verticalExaggerationScaleFactor, false);
			writer.WriteElement(_xml_element_TimeDisplay, _timeDisplay, false);
			writer.WriteArrayElement(_xml_element_LayerRanges, _layerRanges, false);
			writer.WriteElement(_xml_element_RangeSliderSettings, _rangeSliderSettings, false);
			writer.WriteElement(_xml_element_TimeSliderSettings, _timeSliderSettings, false);
			writer.WriteElement(_xml_element_FloorFilterSettings, _floorFilterSettings, false);
			writer.WriteElement(_xml_element_SceneDrawingMode, _sceneDrawingMode, false);
			writer.WriteElement(_xml_element_FieldOfView, _fieldOfView, false);
			writer.WriteElement(_xml_element_PauseDrawing, _pauseDrawing, false);
			writer.WriteElement(_xml_element_PauseAnimatedSymbols, _pauseAnimatedSymbols, false);
			writer.WriteArrayElement(_xml_element_ExploratoryAnalysis, _exploratoryAnalysis, false);
			writer.WriteElement(_xml_element_VisualEffect, _visualEffect, false);
			writer.WriteElement(_xml_element_CameraEffect, _cameraEffect, false);
			writer.WriteArrayElement(_xml_element_PostprocessingEffects, _postprocessingEffects, false);
			writer.WriteElement(_xml_element_ColorVisionDeficiencyMode, _colorVisionDeficiencyMode, false);
		}
		/// <summary>
		/// Base properties go into the same JObject first; this class then adds its own keys.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Enums are written as member names through ToString; a value outside the defined
			// members is written as its number in text form.
			jObject[_json_property_viewingMode] = _viewingMode.ToString();
			jObject.AddCIMObjectProperty(_json_property_camera, _camera, settings);
			// Value properties pass a default that matches the field initializer, for example 1d
			// here and 55d for fieldOfView.
			jObject.AddValueProperty(_json_property_verticalExaggerationScaleFactor, _verticalExaggerationScaleFactor, 1d, settings);
			jObject.AddCIMObjectProperty(_json_property_timeDisplay, _timeDisplay, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_layerRanges, _layerRanges, settings);
			jObject.AddCIMObjectProperty(_json_property_rangeSliderSettings, _rangeSliderSettings, settings);
			jObject.AddCIMObjectProperty(_json_property_timeSliderSettings, _timeSliderSettings, settings);
			jObject.AddCIMObjectProperty(_json_property_floorFilterSettings, _floorFilterSettings, settings);
			jObject[_json_property_sceneDrawingMode] = _sceneDrawingMode.ToString();
			jObject.AddValueProperty(_json_property_fieldOfView, _fieldOfView, 55d, settings);
			// The booleans pass false as their default, which is also the C# default for an unset
			// bool.
			jObject.AddValueProperty(_json_property_pauseDrawing, _pauseDrawing, false, settings);
			jObject.AddValueProperty(_json_property_pauseAnimatedSymbols, _pauseAnimatedSymbols, false, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_exploratoryAnalysis, _exploratoryAnalysis, settings);
			jObject.AddCIMObjectProperty(_json_property_visualEffect, _visualEffect, settings);
			jObject.AddCIMObjectProperty(_json_property_cameraEffect, _cameraEffect, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_postprocessingEffects, _postprocessingEffects, settings);
			jObject[_json_property_colorVisionDeficiencyMode] = _colorVisionDeficiencyMode.ToString();
		}
		/// <summary>
		/// Reads base members first, then looks up each key of this class by name, so the order of
		/// keys in the incoming JSON does not matter.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Enum members are read by name, which pairs with the ToString write in Serialize.
			jObject.TrySetEnumMember(_json_property_viewingMode, ref _viewingMode);
			jObject.TrySetCIMObjectMember(_json_property_camera, ref _camera, settings);
			jObject.TrySetSimpleMember(_json_property_verticalExaggerationScaleFactor, ref _verticalExaggerationScaleFactor);
			jObject.TrySetCIMObjectMember(_json_property_timeDisplay, ref _timeDisplay, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_layerRanges, ref _layerRanges, settings);
			jObject.TrySetCIMObjectMember(_json_property_rangeSliderSettings, ref _rangeSliderSettings, settings);
			jObject.TrySetCIMObjectMember(_json_property_timeSliderSettings, ref _timeSliderSettings, settings);
			jObject.TrySetCIMObjectMember(_json_property_floorFilterSettings, ref _floorFilterSettings, settings);
			jObject.TrySetEnumMember(_json_property_sceneDrawingMode, ref _sceneDrawingMode);
			jObject.TrySetSimpleMember(_json_property_fieldOfView, ref _fieldOfView);
			jObject.TrySetSimpleMember(_json_property_pauseDrawing, ref _pauseDrawing);
			jObject.TrySetSimpleMember(_json_property_pauseAnimatedSymbols, ref _pauseAnimatedSymbols);
			jObject.TrySetCIMObjectArrayMember(_json_property_exploratoryAnalysis, ref _exploratoryAnalysis, settings);
			jObject.TrySetCIMObjectMember(_json_property_visualEffect, ref _visualEffect, settings);
			jObject.TrySetCIMObjectMember(_json_property_cameraEffect, ref _cameraEffect, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_postprocessingEffects, ref _postprocessingEffects, settings);
			jObject.TrySetEnumMember(_json_property_colorVisionDeficiencyMode, ref _colorVisionDeficiencyMode);
		}
		///<summary>Create a CIMMapView from a JSON string.</summary>
		///<param name="json">The JSON string.</param>
		///<param name="settings">Deserialization settings. If no settings are provided, CIMObjects will use the DataVersion of the root object.</param>
		public static CIMMapView FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Parses the string and fills a new CIMMapView through the JSON Deserialize override
			// above.
			return JsonUtils.FromJson<CIMMapView>(json, settings);
		}

		///<summary>Serialize this CIMMapView to a JSON string.</summary>
		///<param name="settings">Serialization settings - used to control what knownTypes are included and what the DataVersion should be.</param>
		///<returns>The JSON representation of this CIMMapView.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		///<summary>Clone this CIMMapView.</summary>
		public CIMMapView Clone()
		{
			// Delegates the copy to ProJsonUtils.Clone and returns the result typed as CIMMapView.
			return ProJsonUtils.Clone<CIMMapView>(this);
		}
		/// <summary>
		/// Binary data carries no names, so each value is taken from the position the write side
		/// put it in; adding a field means inserting it at the same place in both methods, or every
		/// later field is misread.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The cast from Int32 does no range check, so an unknown number becomes an undefined
			// enum value instead of failing.
			_viewingMode = (MapViewingMode)reader.ReadInt32();
			// The `as` cast leaves the field null when the object read is of a different type,
			// instead of throwing.
			_camera = BinaryUtil.ReadCIMObject(reader) as CIMViewCamera;
			_verticalExaggerationScaleFactor = reader.ReadDouble();
			_timeDisplay = BinaryUtil.ReadCIMObject(reader) as CIMMapTimeDisplay;
			// Array readers assign through ref rather than returning the array.
			BinaryUtil.ReadCIMObjectArray(ref _layerRanges, reader);
			_rangeSliderSettings = BinaryUtil.ReadCIMObject(reader) as CIMSliderSettings;
			_timeSliderSettings = BinaryUtil.ReadCIMObject(reader) as CIMSliderSettings;
			_floorFilterSettings = BinaryUtil.ReadCIMObject(reader) as CIMFloorFilterSettings;
			_sceneDrawingMode = (SceneDrawingMode)reader.ReadInt32();
			_fieldOfView = reader.ReadDouble();
			// Booleans use the variant encoding, which pairs with WriteVariantBool in Serialize.
			_pauseDrawing = BinaryUtil.ReadVariantBool(reader, true);
			_pauseAnimatedSymbols = BinaryUtil.ReadVariantBool(reader, true);
			BinaryUtil.ReadCIMObjectArray(ref _exploratoryAnalysis, reader);
			_visualEffect = BinaryUtil.ReadCIMObject(reader) as CIMVisualEffect;
			_cameraEffect = BinaryUtil.ReadCIMObject(reader) as CIMCameraEffect;
			BinaryUtil.ReadCIMObjectArray(ref _postprocessingEffects, reader);
			_colorVisionDeficiencyMode = (ColorVisionDeficiencyType)reader.ReadInt32();
		}
		/// <summary>
		/// When writeCLSID is true, the type identifier comes first. Base fields follow with
		/// writeCLSID false, then this class's fields in the order that Deserialize reads them.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			// Convert.ToInt32 writes the enum's integer value, which Deserialize reads back with
			// ReadInt32 and a cast.
			writer.Write(Convert.ToInt32(_viewingMode));
			BinaryUtil.WriteCIMObject(_camera, writer);
			// BinaryWriter writes a double as 8 raw bytes; ReadDouble in Deserialize consumes the
			// same 8.
			writer.Write(_verticalExaggerationScaleFactor);
			BinaryUtil.WriteCIMObject(_timeDisplay, writer);
			BinaryUtil.WriteCIMObjectArray(_layerRanges, writer);
			BinaryUtil.WriteCIMObject(_rangeSliderSettings, writer);
			BinaryUtil.WriteCIMObject(_timeSliderSettings, writer);
			BinaryUtil.WriteCIMObject(_floorFilterSettings, writer);
			writer.Write(Convert.ToInt32(_sceneDrawingMode));
			writer.Write(_fieldOfView);
			// Written in the variant bool encoding rather than BinaryWriter's one-byte bool,
			// matching ReadVariantBool.
			BinaryUtil.WriteVariantBool(_pauseDrawing, writer);
			BinaryUtil.WriteVariantBool(_pauseAnimatedSymbols, writer);
			BinaryUtil.WriteCIMObjectArray(_exploratoryAnalysis, writer);
			BinaryUtil.WriteCIMObject(_visualEffect, writer);
			BinaryUtil.WriteCIMObject(_cameraEffect, writer);
			BinaryUtil.WriteCIMObjectArray(_postprocessingEffects, writer);
			// Last field of the record; anything added after it must also be read last in
			// Deserialize.
			writer.Write(Convert.ToInt32(_colorVisionDeficiencyMode));
		}
	}
}
