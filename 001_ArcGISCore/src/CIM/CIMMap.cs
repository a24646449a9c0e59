/*
 * Holds a map definition and moves it through three formats. XML goes through ReadXmlElement and
 * WriteXmlElements, JSON through Serialize and Deserialize on a JObject, and a binary stream
 * through the BinaryReader and BinaryWriter overloads. Every public setter stores the value in its
 * backing field and then raises a change notification. The readers in all three formats assign the
 * fields directly and raise none. Each override calls the base first, so inherited data is handled
 * before this class's own. The binary pair must read fields in exactly the order they are written,
 * and the CLSID GUID is written only when the caller asks for it.
 */
using System;
using System.ComponentModel;
using System.IO;
using ArcGIS.Core.Geometry;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.CIM
{ 
	/// <summary>
	/// Every serializer override below starts by delegating to CIMDefinition. The field
	/// initializers in the binary region supply the only non-zero starting values a new instance
	/// carries: 55, true, true, -1 and -1. Every other field starts at its C# default.
	/// </summary>
	public class CIMMap : CIMDefinition
	{
		#region Private XML constants
		/// <summary>
		/// These names tag the XML child elements and are also the names passed to
		/// RaisePropertyChanged. Each one equals its property's name, so notifications carry the
		/// property name. Renaming one changes both the XML tag and the notification text.
		/// </summary>
		private const string _xml_element_DefaultCamera = "DefaultCamera";
		private const string _xml_element_Illumination = "Illumination";
		private const string _xml_element_Layers = "Layers";
		private const string _xml_element_StereoProperties = "StereoProperties";
		private const string _xml_element_DefaultViewingMode = "DefaultViewingMode";
		private const string _xml_element_MapType = "MapType";
		private const string _xml_element_RangeSliderSettings = "RangeSliderSettings";
		private const string _xml_element_TimeSliderSettings = "TimeSliderSettings";
		private const string _xml_element_AnimationViewTracks = "AnimationViewTracks";
		private const string _xml_element_AnimationActiveTrackName = "AnimationActiveTrackName";
		private const string _xml_element_Locators = "Locators";
		private const string _xml_element_MapContexts = "MapContexts";
		private const string _xml_element_StandaloneVideos = "StandaloneVideos";
		private const string _xml_element_CustomProperties = "CustomProperties";
		private const string _xml_element_LinkCharts = "LinkCharts";
		private const string _xml_element_Timelines = "Timelines";
		private const string _xml_element_KnowledgeGraphLinkChartProperties = "KnowledgeGraphLinkChartProperties";
		private const string _xml_element_GroundElevationSurfaceLayer = "GroundElevationSurfaceLayer";
		private const string _xml_element_CustomElevationSurfaceLayers = "CustomElevationSurfaceLayers";
		private const string _xml_element_DefaultVisualEffect = "DefaultVisualEffect";
		private const string _xml_element_DefaultCameraEffect = "DefaultCameraEffect";
		private const string _xml_element_DefaultPostprocessingEffects = "DefaultPostprocessingEffects";
		private const string _xml_element_DefaultColorVisionDeficiencyMode = "DefaultColorVisionDeficiencyMode";
		private const string _xml_element_WeatherEffect = "WeatherEffect";
		private const string _xml_element_StandaloneTables = "StandaloneTables";
		private const string _xml_element_ElevationSurfaces = "ElevationSurfaces";
		private const string _xml_element_BackgroundColor = "BackgroundColor";
		private const string _xml_element_Bookmarks = "Bookmarks";
		private const string _xml_element_ValidationRules = "ValidationRules";
		private const string _xml_element_ClipToFullExtent = "ClipToFullExtent";
		private const string _xml_element_Attribution = "Attribution";
		private const string _xml_element_CustomFullExtent = "CustomFullExtent";
		private const string _xml_element_DatumTransforms = "DatumTransforms";
		private const string _xml_element_DefaultExtent = "DefaultExtent";
		private const string _xml_element_DefaultFieldOfView = "DefaultFieldOfView";
		private const string _xml_element_DefaultScale = "DefaultScale";
		private const string _xml_element_DefaultGlobeTransparency = "DefaultGlobeTransparency";
		private const string _xml_element_DefaultRotation = "DefaultRotation";
		private const string _xml_element_Description = "Description";
		private const string _xml_element_GeneralPlacementProperties = "GeneralPlacementProperties";
		private const string _xml_element_SnappingProperties = "SnappingProperties";
		private const string _xml_element_SpatialReference = "SpatialReference";
		private const string _xml_element_SurfaceColor = "SurfaceColor";
		private const string _xml_element_TimeDisplay = "TimeDisplay";
		private const string _xml_element_EnableNavigationBelowGround = "EnableNavigationBelowGround";
		private const string _xml_element_ReferenceScale = "ReferenceScale";
		private const string _xml_element_EnableWraparound = "EnableWraparound";
		private const string _xml_element_IncludeMaximumInScaleRanges = "IncludeMaximumInScaleRanges";
		private const string _xml_element_ColorModel = "ColorModel";
		private const string _xml_element_Scales = "Scales";
		private const string _xml_element_SnapToScales = "SnapToScales";
		private const string _xml_element_ScaleFormat = "ScaleFormat";
		private const string _xml_element_ScaleDisplayFormat = "ScaleDisplayFormat";
		private const string _xml_element_HVDatumTransforms = "HVDatumTransforms";
		private const string _xml_element_UseServiceLayerIDs = "UseServiceLayerIDs";
		private const string _xml_element_GroundToGridCorrection = "GroundToGridCorrection";
		private const string _xml_element_ClippingMode = "ClippingMode";
		private const string _xml_element_CustomClippingShapeURI = "CustomClippingShapeURI";
		private const string _xml_element_LayersExcludedFromClipping = "LayersExcludedFromClipping";
		private const string _xml_element_SurfacesExcludedFromClipping = "SurfacesExcludedFromClipping";
		private const string _xml_element_ClippingAreaBorderSymbol = "ClippingAreaBorderSymbol";
		private const string _xml_element_NearPlaneClipDistanceMode = "NearPlaneClipDistanceMode";
		private const string _xml_element_NearPlaneClipDistance = "NearPlaneClipDistance";
		private const string _xml_element_EditingElevation = "EditingElevation";
		private const string _xml_element_EditingTemplateCollection = "EditingTemplateCollection";
		private const string _xml_element_FieldMappings = "FieldMappings";
		private const string _xml_element_RGBColorProfile = "RGBColorProfile";
		private const string _xml_element_CMYKColorProfile = "CMYKColorProfile";
		private const string _xml_element_SimulateOverprint = "SimulateOverprint";
		private const string _xml_element_FloorAwareMapProperties = "FloorAwareMapProperties";
		private const string _xml_element_IPSAwareMapProperties = "IPSAwareMapProperties";
		private const string _xml_element_AutoFillFeatureCache = "AutoFillFeatureCache";
		private const string _xml_element_GeotriggerProperties = "GeotriggerProperties";
		private const string _xml_element_UseMasking = "UseMasking";
		private const string _xml_element_LocationDisplayUnit = "LocationDisplayUnit";
		private const string _xml_element_ElevationDisplayUnit = "ElevationDisplayUnit";
    #endregion Private XML constants

		#region Private JSON constants
		/// <summary>
		/// JSON keys are the XML names with only the first character lower-cased, so
		/// "RGBColorProfile" becomes "rGBColorProfile" and "HVDatumTransforms" becomes
		/// "hVDatumTransforms". Deserialize looks up these exact strings, so JSON written under any
		/// other spelling would not be read into the field.
		/// </summary>
		private const string _json_property_defaultCamera = "defaultCamera";
    private const string _json_property_illumination = "illumination";
    private const string _json_property_layers = "layers";
    private const string _json_property_stereoProperties = "stereoProperties";
    private const string _json_property_defaultViewingMode = "defaultViewingMode";
    private const string _json_property_mapType = "mapType";
    private const string _json_property_rangeSliderSettings = "rangeSliderSettings";
    private const string _json_property_timeSliderSettings = "timeSliderSettings";
    private const string _json_property_animationViewTracks = "animationViewTracks";
    private const string _json_property_animationActiveTrackName = "animationActiveTrackName";
    private const string _json_property_locators = "locators";
    private const string _json_property_mapContexts = "mapContexts";
    private const string _json_property_standaloneVideos = "standaloneVideos";
    private const string _json_property_customProperties = "customProperties";
    private const string _json_property_linkCharts = "linkCharts";
    private const string _json_property_timelines = "timelines";
    private const string _json_property_knowledgeGraphLinkChartProperties = "knowledgeGraphLinkChartProperties";
    private const string _json_property_groundElevationSurfaceLayer = "groundElevationSurfaceLayer";
    private const string _json_property_customElevationSurfaceLayers = "customElevationSurfaceLayers";
    private const string _json_property_defaultVisualEffect = "defaultVisualEffect";
    private const string _json_property_defaultCameraEffect = "defaultCameraEffect";
    private const string _json_property_defaultPostprocessingEffects = "defaultPostprocessingEffects";
    private const string _json_property_defaultColorVisionDeficiencyMode = "defaultColorVisionDeficiencyMode";
    private const string _json_property_weatherEffect = "weatherEffect";
    private const string _json_property_standaloneTables = "standaloneTables";
    private const string _json_property_elevationSurfaces = "elevationSurfaces";
    private const string _json_property_backgroundColor = "backgroundColor";
    private const string _json_property_bookmarks = "bookmarks";
    private const string _json_property_validationRules = "validationRules";
    private const string _json_property_clipToFullExtent = "clipToFullExtent";
    private const string _json_property_attribution = "attribution";
    private const string _json_property_customFullExtent = "customFullExtent";
    private const string _json_property_datumTransforms = "datumTransforms";
    private const string _json_property_defaultExtent = "defaultExtent";
    private const string _json_property_defaultFieldOfView = "defaultFieldOfView";
    private const string _json_property_defaultScale = "defaultScale";
    private const string _json_property_defaultGlobeTransparency = "defaultGlobeTransparency";
    private const string _json_property_defaultRotation = "defaultRotation";
    private const string _json_property_description = "description";
    private const string _json_property_generalPlacementProperties = "generalPlacementProperties";
    private const string _json_property_snappingProperties = "snappingProperties";
    private const string _json_property_spatialReference = "spatialReference";
    private const string _json_property_surfaceColor = "surfaceColor";
    private const string _json_property_timeDisplay = "timeDisplay";
    private const string _json_property_enableNavigationBelowGround = "enableNavigationBelowGround";
    private const string _json_property_referenceScale = "referenceScale";
    private const string _json_property_enableWraparound = "enableWraparound";
    private const string _json_property_includeMaximumInScaleRanges = "includeMaximumInScaleRanges";
    private const string _json_property_colorModel = "colorModel";
    private const string _json_property_scales = "scales";
    private const string _json_property_snapToScales = "snapToScales";
    private const string _json_property_scaleFormat = "scaleFormat";
    private const string _json_property_scaleDisplayFormat = "scaleDisplayFormat";
    private const string _json_property_hVDatumTransforms = "hVDatumTransforms";
    private const string _json_property_useServiceLayerIDs = "useServiceLayerIDs";
    private const string _json_property_groundToGridCorrection = "groundToGridCorrection";
    private const string _json_property_clippingMode = "clippingMode";
    private const string _json_property_customClippingShapeURI = "customClippingShapeURI";
    private const string _json_property_layersExcludedFromClipping = "layersExcludedFromClipping";
    private const string _json_property_surfacesExcludedFromClipping = "surfacesExcludedFromClipping";
    private const string _json_property_clippingAreaBorderSymbol = "clippingAreaBorderSymbol";
    private const string _json_property_nearPlaneClipDistanceMode = "nearPlaneClipDistanceMode";
    private const string _json_property_nearPlaneClipDistance = "nearPlaneClipDistance";
    private const string _json_property_editingElevation = "editingElevation";
    private const string _json_property_editingTemplateCollection = "editingTemplateCollection";
    private const string _json_property_fieldMappings = "fieldMappings";
    private const string _json_property_rGBColorProfile = "rGBColorProfile";
    private const string _json_property_cMYKColorProfile = "cMYKColorProfile";
    private const string _json_property_simulateOverprint = "simulateOverprint";
    private const string _json_property_floorAwareMapProperties = "floorAwareMapProperties";
    private const string _json_property_iPSAwareMapProperties = "iPSAwareMapProperties";
    private const string _json_property_autoFillFeatureCache = "autoFillFeatureCache";
    private const string _json_property_geotriggerProperties = "geotriggerProperties";
    private const string _json_property_useMasking = "useMasking";
    private const string _json_property_locationDisplayUnit = "locationDisplayUnit";
    private const string _json_property_elevationDisplayUnit = "elevationDisplayUnit";
    #endregion Private JSON constants

		#region Private XML members
		/// <summary>
		/// These are the backing stores for the public properties. The XML, JSON and binary readers
		/// write them directly, so loading a map never passes through the setters and raises no
		/// notifications.
		/// </summary>
		private CIMViewCamera _defaultCamera;
		private CIMIlluminationProperties _illumination;
		/// <summary>
		/// String arrays such as this one are held by reference. Whatever array a setter or reader
		/// supplies is the one kept, and null stays null.
		/// </summary>
		private string[] _layers;
		private CIMMapStereoProperties _stereoProperties;
		/// <summary>
		/// Enum fields have no initializer, so a new map holds the member whose numeric value is 0
		/// until a setter or reader replaces it.
		/// </summary>
		private MapViewingMode _defaultViewingMode;
		private MapType _mapType;
		private CIMSliderSettings _rangeSliderSettings;
		private CIMSliderSettings _timeSliderSettings;
		private CIMViewTrack[] _animationViewTracks;
		private string _animationActiveTrackName;
		private CIMLocator[] _locators;
		private string[] _mapContexts;
		private string[] _standaloneVideos;
		private CIMStringMap[] _customProperties;
		private string[] _linkCharts;
		private string[] _timelines;
		private CIMKnowledgeGraphLinkChartProperties _knowledgeGraphLinkChartProperties;
		private string _groundElevationSurfaceLayer;
		private string[] _customElevationSurfaceLayers;
		private CIMVisualEffect _defaultVisualEffect;
		private CIMCameraEffect _defaultCameraEffect;
		private CIMPostprocessingEffect[] _defaultPostprocessingEffects;
		private ColorVisionDeficiencyType _defaultColorVisionDeficiencyMode;
		private CIMWeatherEffect _weatherEffect;
		private string[] _standaloneTables;
		private CIMMapElevationSurface[] _elevationSurfaces;
		private CIMColor _backgroundColor;
		private CIMBookmark[] _bookmarks;
		private CIMValidationRule[] _validationRules;
		/// <summary>
		/// This bool and the others without an initializer start false. AutoFillFeatureCache and
		/// UseMasking are initialized to true further down instead.
		/// </summary>
		private bool _clipToFullExtent;
		private string _attribution;
		/// <summary>
		/// Geometry-valued fields (this polygon, the default envelope and the spatial reference)
		/// are handled by geometry-specific helpers in every format rather than by the CIM object
		/// helpers.
		/// </summary>
		private Polygon _customFullExtent;
		private CIMDatumTransform[] _datumTransforms;
		private Envelope _defaultExtent;
		/// <summary>
		/// The scale, transparency and rotation doubles start at 0. That is also the default the
		/// JSON writer passes for them.
		/// </summary>
		private double _defaultScale;
		private double _defaultGlobeTransparency;
		private double _defaultRotation;
		private string _description;
		private CIMGeneralPlacementProperties _generalPlacementProperties;
		private CIMSnappingProperties _snappingProperties;
		private SpatialReference _spatialReference;
		private CIMColor _surfaceColor;
		private CIMMapTimeDisplay _timeDisplay;
		private bool _enableNavigationBelowGround;
		private double _referenceScale;
		private bool _enableWraparound;
		private bool _includeMaximumInScaleRanges;
		private ColorModel _colorModel;
		private CIMScale[] _scales;
		private bool _snapToScales;
		private CIMScaleFormat _scaleFormat;
		private ScaleDisplayFormat _scaleDisplayFormat;
		/// <summary>
		/// Unlike _datumTransforms, which holds CIM objects, this array holds geometry-library
		/// transformations and has its own reader and writer in each format.
		/// </summary>
		private CompositeHVDatumTransformation[] _hVDatumTransforms;
		private bool _useServiceLayerIDs;
		private CIMGroundToGridCorrection _groundToGridCorrection;
		private ClippingMode _clippingMode;
		private string _customClippingShapeURI;
		private string[] _layersExcludedFromClipping;
		private string[] _surfacesExcludedFromClipping;
		private CIMSymbolReference _clippingAreaBorderSymbol;
		private ClipDistanceMode _nearPlaneClipDistanceMode;
		private double _nearPlaneClipDistance;
		private CIMEditingElevation _editingElevation;
		private CIMEditingTemplateCollection _editingTemplateCollection;
		private CIMFieldMapping[] _fieldMappings;
		private string _rGBColorProfile;
		private string _cMYKColorProfile;
		private bool _simulateOverprint;
		private CIMFloorAwareMapProperties _floorAwareMapProperties;
		private CIMIPSAwareMapProperties _iPSAwareMapProperties;
  #endregion Private XML members

  #region Public XML properties
  /// <summary>
  /// The setter does not compare the old and new value, so assigning the same camera again still
  /// raises "DefaultCamera". Changes made later inside the stored camera object raise nothing here.
  /// </summary>
  [XmlElement(_xml_element_DefaultCamera)]
		public CIMViewCamera DefaultCamera
		{
			get { return _defaultCamera; }
			set
			{
				_defaultCamera = value;
				RaisePropertyChanged(_xml_element_DefaultCamera);
			}
		}

		/// <summary>
		/// In binary this is read through ReadCIMObject with an as-cast, so a stored object of
		/// another type arrives as null rather than throwing.
		/// </summary>
		[XmlElement(_xml_element_Illumination)]
		public CIMIlluminationProperties Illumination
		{
			get { return _illumination; }
			set
			{
				_illumination = value;
				RaisePropertyChanged(_xml_element_Illumination);
			}
		}

		/// <summary>
		/// The XmlArrayItem attribute names each item after CIMDataConnection.ElementName. The
		/// custom reader uses ReadCIMSimpleArrayElement for it, JSON writes a simple array, and
		/// binary writes a string array. Replacing the items of the held array in place raises no
		/// notification.
		/// </summary>
		[XmlArray(_xml_element_Layers)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public string[] Layers
		{
			get { return _layers; }
			set
			{
				_layers = value;
				RaisePropertyChanged(_xml_element_Layers);
			}
		}

		/// <summary>
		/// This is a nested CIM object; XML reads it with ReadCIMElement and JSON adds it with
		/// AddCIMObjectProperty, passing the serialization settings through.
		/// </summary>
		[XmlElement(_xml_element_StereoProperties)]
		public CIMMapStereoProperties StereoProperties
		{
			get { return _stereoProperties; }
			set
			{
				_stereoProperties = value;
				RaisePropertyChanged(_xml_element_StereoProperties);
			}
		}

		/// <summary>
		/// This enum appears three ways: as an XML element read by ReadBasicElement, as its
		/// ToString name in JSON, and as a 32-bit integer in binary. Renaming a member changes the
		/// JSON text, and renumbering it changes the binary data.
		/// </summary>
		[XmlElement(_xml_element_DefaultViewingMode)]
		public MapViewingMode DefaultViewingMode
		{
			get { return _defaultViewingMode; }
			set
			{
				_defaultViewingMode = value;
				RaisePropertyChanged(_xml_element_DefaultViewingMode);
			}
		}

		/// <summary>
		/// This uses the same three encodings as DefaultViewingMode. In binary it sits right after
		/// that field, and both are read back by casting ReadInt32 to the enum type.
		/// </summary>
		[XmlElement(_xml_element_MapType)]
		public MapType MapType
		{
			get { return _mapType; }
			set
			{
				_mapType = value;
				RaisePropertyChanged(_xml_element_MapType);
			}
		}

		/// <summary>
		/// This shares the CIMSliderSettings type with TimeSliderSettings. The two are told apart
		/// only by their element and key names and by their binary slots, where the range settings
		/// come first.
		/// </summary>
		[XmlElement(_xml_element_RangeSliderSettings)]
		public CIMSliderSettings RangeSliderSettings
		{
			get { return _rangeSliderSettings; }
			set
			{
				_rangeSliderSettings = value;
				RaisePropertyChanged(_xml_element_RangeSliderSettings);
			}
		}

		/// <summary>
		/// This is the second CIMSliderSettings. Swapping its binary slot with RangeSliderSettings
		/// in only one of the two binary methods would silently exchange the two settings on load.
		/// </summary>
		[XmlElement(_xml_element_TimeSliderSettings)]
		public CIMSliderSettings TimeSliderSettings
		{
			get { return _timeSliderSettings; }
			set
			{
				_timeSliderSettings = value;
				RaisePropertyChanged(_xml_element_TimeSliderSettings);
			}
		}

		/// <summary>
		/// The binary reader fills this array by passing the field by ref to ReadCIMObjectArray
		/// instead of assigning a return value. The other CIM object arrays (locators, custom
		/// properties, bookmarks and so on) are read the same way.
		/// </summary>
		[XmlArray(_xml_element_AnimationViewTracks)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public CIMViewTrack[] AnimationViewTracks
		{
			get { return _animationViewTracks; }
			set
			{
				_animationViewTracks = value;
				RaisePropertyChanged(_xml_element_AnimationViewTracks);
			}
		}

		/// <summary>
		/// In binary this string is sized with StringSizeType.CharacterCount, the same sizing every
		/// single-string field in this class uses on both the read and the write side.
		/// </summary>
		[XmlElement(_xml_element_AnimationActiveTrackName)]
		public string AnimationActiveTrackName
		{
			get { return _animationActiveTrackName; }
			set
			{
				_animationActiveTrackName = value;
				RaisePropertyChanged(_xml_element_AnimationActiveTrackName);
			}
		}

		/// <summary>
		/// This is an array of CIM objects. XML reads it with ReadCIMArrayElement, not the
		/// simple-array reader used for the string arrays.
		/// </summary>
		[XmlArray(_xml_element_Locators)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public CIMLocator[] Locators
		{
			get { return _locators; }
			set
			{
				_locators = value;
				RaisePropertyChanged(_xml_element_Locators);
			}
		}

		/// <summary>
		/// This string array goes through ReadCIMSimpleArrayElement in XML, AddSimpleArrayProperty
		/// in JSON and WriteSimpleArray/ReadStringArray in binary.
		/// </summary>
		[XmlArray(_xml_element_MapContexts)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public string[] MapContexts
		{
			get { return _mapContexts; }
			set
			{
				_mapContexts = value;
				RaisePropertyChanged(_xml_element_MapContexts);
			}
		}

		/// <summary>
		/// This is another string array handled exactly like MapContexts in all three formats.
		/// </summary>
		[XmlArray(_xml_element_StandaloneVideos)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public string[] StandaloneVideos
		{
			get { return _standaloneVideos; }
			set
			{
				_standaloneVideos = value;
				RaisePropertyChanged(_xml_element_StandaloneVideos);
			}
		}

		/// <summary>
		/// This is an array of CIMStringMap objects, so it uses the CIM object-array helpers in
		/// every format rather than the string-array ones.
		/// </summary>
		[XmlArray(_xml_element_CustomProperties)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public CIMStringMap[] CustomProperties
		{
			get { return _customProperties; }
			set
			{
				_customProperties = value;
				RaisePropertyChanged(_xml_element_CustomProperties);
			}
		}

		/// <summary>
		/// This is a string array. In binary it sits between CustomProperties and Timelines, and
		/// that order must be the same in both binary methods.
		/// </summary>
		[XmlArray(_xml_element_LinkCharts)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public string[] LinkCharts
		{
			get { return _linkCharts; }
			set
			{
				_linkCharts = value;
				RaisePropertyChanged(_xml_element_LinkCharts);
			}
		}

		/// <summary>
		/// This is a string array handled like LinkCharts; in binary it immediately follows it.
		/// </summary>
		[XmlArray(_xml_element_Timelines)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public string[] Timelines
		{
			get { return _timelines; }
			set
			{
				_timelines = value;
				RaisePropertyChanged(_xml_element_Timelines);
			}
		}

		/// <summary>
		/// This is a single nested CIM object, written in JSON with the settings passed through
		/// like the other CIM objects.
		/// </summary>
		[XmlElement(_xml_element_KnowledgeGraphLinkChartProperties)]
		public CIMKnowledgeGraphLinkChartProperties KnowledgeGraphLinkChartProperties
		{
			get { return _knowledgeGraphLinkChartProperties; }
			set
			{
				_knowledgeGraphLinkChartProperties = value;
				RaisePropertyChanged(_xml_element_KnowledgeGraphLinkChartProperties);
			}
		}

		/// <summary>
		/// This is a single string, unlike CustomElevationSurfaceLayers right after it, which is a
		/// string array. JSON writes it with AddValueProperty rather than an array helper.
		/// </summary>
		[XmlElement(_xml_element_GroundElevationSurfaceLayer)]
		public string GroundElevationSurfaceLayer
		{
			get { return _groundElevationSurfaceLayer; }
			set
			{
				_groundElevationSurfaceLayer = value;
				RaisePropertyChanged(_xml_element_GroundElevationSurfaceLayer);
			}
		}

		/// <summary>
		/// This is a string array. In binary it follows the GroundElevationSurfaceLayer string
		/// directly.
		/// </summary>
		[XmlArray(_xml_element_CustomElevationSurfaceLayers)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public string[] CustomElevationSurfaceLayers
		{
			get { return _customElevationSurfaceLayers; }
			set
			{
				_customElevationSurfaceLayers = value;
				RaisePropertyChanged(_xml_element_CustomElevationSurfaceLayers);
			}
		}

		/// <summary>
		/// A Visual Effect defines the effect to be applied to an imported 3D model.
		/// Visual Effects simulate various atmospheric conditions. For example, adding
		/// a rain particle effect to simulate a rainstorm.
		/// </summary>
		[XmlElement(_xml_element_DefaultVisualEffect)]
		public CIMVisualEffect DefaultVisualEffect
		{
			// This effect, DefaultCameraEffect and WeatherEffect are single CIM objects, while the
			// postprocessing effects form an array. In binary they are read in the order visual,
			// camera, postprocessing, then weather after the color-vision mode.
			get { return _defaultVisualEffect; }
			set
			{
				_defaultVisualEffect = value;
				RaisePropertyChanged(_xml_element_DefaultVisualEffect);
			}
		}

		/// <summary>
		/// A Camera Effect defines the effect to be applied to the camera used to view a 3D
		/// scene. These effects can be used to simulate artistic effects or to simulate
		/// things like motion or filters. For example, add a Van Gogh effect to the camera.
		/// </summary>
		[XmlElement(_xml_element_DefaultCameraEffect)]
		public CIMCameraEffect DefaultCameraEffect
		{
			// In binary this is read with an as-cast to CIMCameraEffect, so an object of any other
			// type stored in this slot comes back as null.
			get { return _defaultCameraEffect; }
			set
			{
				_defaultCameraEffect = value;
				RaisePropertyChanged(_xml_element_DefaultCameraEffect);
			}
		}

		/// <summary>
		/// A Postprocessing Effect defines the effect to be applied to the 3D rendered image.
		/// These effects can be used to simulate artistic effects. For example, making the
		/// image black and white.
		/// </summary>
		[XmlArray(_xml_element_DefaultPostprocessingEffects)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public CIMPostprocessingEffect[] DefaultPostprocessingEffects
		{
			// The binary reader fills this array by ref through ReadCIMObjectArray, and JSON
			// writes it with AddCIMObjectArrayProperty.
			get { return _defaultPostprocessingEffects; }
			set
			{
				_defaultPostprocessingEffects = value;
				RaisePropertyChanged(_xml_element_DefaultPostprocessingEffects);
			}
		}

		/// <summary>
		/// The default color vision deficiency mode of the map. Canonically this is Normal,
		/// which means there is no deficiency and normal color vision is being rendered.
		/// </summary>
		[XmlElement(_xml_element_DefaultColorVisionDeficiencyMode)]
		public ColorVisionDeficiencyType DefaultColorVisionDeficiencyMode
		{
			// The field has no initializer, so a new map holds the enum member with numeric value
			// 0. JSON always emits this key as a name string, because it is assigned directly
			// rather than through a helper.
			get { return _defaultColorVisionDeficiencyMode; }
			set
			{
				_defaultColorVisionDeficiencyMode = value;
				RaisePropertyChanged(_xml_element_DefaultColorVisionDeficiencyMode);
			}
		}

		[XmlElement(_xml_element_WeatherEffect)]
		public CIMWeatherEffect WeatherEffect
		{
			// This is a single CIM object. In binary it comes right after the color-vision mode
			// integer and before the background color.
			get { return _weatherEffect; }
			set
			{
				_weatherEffect = value;
				RaisePropertyChanged(_xml_element_WeatherEffect);
			}
		}

		/// <summary>The map's elevation surfaces, each with its base elevation sources.</summary>
		[XmlArray(_xml_element_ElevationSurfaces)]
		public CIMMapElevationSurface[] ElevationSurfaces
		{
			// In XML and JSON this sits next to StandaloneTables, but in binary both are the last
			// two fields, read after the display units. Their slots at the end must match between
			// the two binary methods.
			get { return _elevationSurfaces; }
			set
			{
				_elevationSurfaces = value;
				RaisePropertyChanged(_xml_element_ElevationSurfaces);
			}
		}

		[XmlArray(_xml_element_StandaloneTables)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public string[] StandaloneTables
		{
			// This string array is the second-to-last field in the binary stream. It is written
			// before ElevationSurfaces and read in that same order.
			get { return _standaloneTables; }
			set
			{
				_standaloneTables = value;
				RaisePropertyChanged(_xml_element_StandaloneTables);
			}
		}

		[XmlElement(_xml_element_BackgroundColor)]
		public CIMColor BackgroundColor
		{
			// JSON reads this through TryGetCIMColorMember and assigns the result, rather than
			// using a ref-based TrySet helper like most fields.
			get { return _backgroundColor; }
			set
			{
				_backgroundColor = value;
				RaisePropertyChanged(_xml_element_BackgroundColor);
			}
		}

		[XmlArray(_xml_element_Bookmarks)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public CIMBookmark[] Bookmarks
		{
			// This is an array of CIMBookmark objects, read and written with the CIM object-array
			// helpers in all formats.
			get { return _bookmarks; }
			set
			{
				_bookmarks = value;
				RaisePropertyChanged(_xml_element_Bookmarks);
			}
		}

		/// <summary>The validation rules saved with the map (the data reviewer's rules among them).</summary>
		[XmlArray(_xml_element_ValidationRules)]
		public CIMValidationRule[] ValidationRules
		{
			// This is an array of CIMValidationRule objects. In binary it immediately follows
			// Bookmarks.
			get { return _validationRules; }
			set
			{
				_validationRules = value;
				RaisePropertyChanged(_xml_element_ValidationRules);
			}
		}

		[XmlElement(_xml_element_ClipToFullExtent)]
		public bool ClipToFullExtent
		{
			// In binary, this and every other bool goes through WriteVariantBool/ReadVariantBool
			// rather than BinaryWriter.Write(bool). JSON passes false as its default argument.
			get { return _clipToFullExtent; }
			set
			{
				_clipToFullExtent = value;
				RaisePropertyChanged(_xml_element_ClipToFullExtent);
			}
		}

		[XmlElement(_xml_element_Attribution)]
		public string Attribution
		{
			// This is a plain string. JSON writes it with AddValueProperty and true as the fourth
			// argument, as with every string field here.
			get { return _attribution; }
			set
			{
				_attribution = value;
				RaisePropertyChanged(_xml_element_Attribution);
			}
		}

		[XmlElement(_xml_element_CustomFullExtent)]
		public Polygon CustomFullExtent
		{
			// This polygon uses the geometry helpers: ReadGeometryElement/WriteGeometryElement in
			// XML, AddExternalObjectProperty/TrySetExternalObjectMember in JSON, and ReadGeometry
			// by ref in binary.
			get { return _customFullExtent; }
			set
			{
				_customFullExtent = value;
				RaisePropertyChanged(_xml_element_CustomFullExtent);
			}
		}

		[XmlArray(_xml_element_DatumTransforms)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public CIMDatumTransform[] DatumTransforms
		{
			// These are CIM object transforms. The separate HVDatumTransforms property holds
			// geometry-library transformations with their own helpers.
			get { return _datumTransforms; }
			set
			{
				_datumTransforms = value;
				RaisePropertyChanged(_xml_element_DatumTransforms);
			}
		}

		[XmlElement(_xml_element_DefaultExtent)]
		public Envelope DefaultExtent
		{
			// This envelope is handled by the same geometry helpers as CustomFullExtent. In binary
			// it follows DatumTransforms.
			get { return _defaultExtent; }
			set
			{
				_defaultExtent = value;
				RaisePropertyChanged(_xml_element_DefaultExtent);
			}
		}

		[XmlElement(_xml_element_DefaultFieldOfView)]
		public double DefaultFieldOfView
		{
			// The backing field is declared in the binary region with an initializer of 55. A new
			// map reports 55 here until a setter or a reader changes it.
			get { return _defaultFieldOfView; }
			set
			{
				_defaultFieldOfView = value;
				RaisePropertyChanged(_xml_element_DefaultFieldOfView);
			}
		}

		[XmlElement(_xml_element_DefaultScale)]
		public double DefaultScale
		{
			// This is a double starting at 0. In binary it is the second of four consecutive
			// doubles after the default extent.
			get { return _defaultScale; }
			set
			{
				_defaultScale = value;
				RaisePropertyChanged(_xml_element_DefaultScale);
			}
		}

		[XmlElement(_xml_element_DefaultGlobeTransparency)]
		public double DefaultGlobeTransparency
		{
			// This is the third of the four consecutive binary doubles, with 0 as its starting
			// value and JSON default.
			get { return _defaultGlobeTransparency; }
			set
			{
				_defaultGlobeTransparency = value;
				RaisePropertyChanged(_xml_element_DefaultGlobeTransparency);
			}
		}

		[XmlElement(_xml_element_DefaultRotation)]
		public double DefaultRotation
		{
			// This is the last of the four consecutive doubles. Together they occupy 32 bytes in
			// the binary stream.
			get { return _defaultRotation; }
			set
			{
				_defaultRotation = value;
				RaisePropertyChanged(_xml_element_DefaultRotation);
			}
		}

		[XmlElement(_xml_element_Description)]
		public string Description
		{
			// This is a plain string sized with StringSizeType.CharacterCount in binary, like the
			// other strings.
			get { return _description; }
			set
			{
				_description = value;
				RaisePropertyChanged(_xml_element_Description);
			}
		}

		[XmlElement(_xml_element_GeneralPlacementProperties)]
		public CIMGeneralPlacementProperties GeneralPlacementProperties
		{
			// This is a nested CIM object read with ReadCIMElement in XML and with an as-cast
			// ReadCIMObject in binary.
			get { return _generalPlacementProperties; }
			set
			{
				_generalPlacementProperties = value;
				RaisePropertyChanged(_xml_element_GeneralPlacementProperties);
			}
		}

		[XmlElement(_xml_element_SnappingProperties)]
		public CIMSnappingProperties SnappingProperties
		{
			// This is a nested CIM object. In binary it is read right before the spatial
			// reference.
			get { return _snappingProperties; }
			set
			{
				_snappingProperties = value;
				RaisePropertyChanged(_xml_element_SnappingProperties);
			}
		}

		[XmlElement(_xml_element_SpatialReference)]
		public SpatialReference SpatialReference
		{
			// The type is the alias declared among the usings, which ties it to the geometry
			// namespace. Binary uses dedicated ReadSpatialReference/WriteSpatialReference calls
			// rather than the generic geometry helpers.
			get { return _spatialReference; }
			set
			{
				_spatialReference = value;
				RaisePropertyChanged(_xml_element_SpatialReference);
			}
		}

		[XmlElement(_xml_element_SurfaceColor)]
		public CIMColor SurfaceColor
		{
			// This has the same type as BackgroundColor, and JSON reads it the same way, by
			// assigning the result of TryGetCIMColorMember.
			get { return _surfaceColor; }
			set
			{
				_surfaceColor = value;
				RaisePropertyChanged(_xml_element_SurfaceColor);
			}
		}

		[XmlElement(_xml_element_TimeDisplay)]
		public CIMMapTimeDisplay TimeDisplay
		{
			// This is a nested CIM object. In binary it sits between SurfaceColor and
			// EnableNavigationBelowGround.
			get { return _timeDisplay; }
			set
			{
				_timeDisplay = value;
				RaisePropertyChanged(_xml_element_TimeDisplay);
			}
		}

		[XmlElement(_xml_element_EnableNavigationBelowGround)]
		public bool EnableNavigationBelowGround
		{
			// This is a bool stored as a variant bool in binary, with false as its JSON default.
			get { return _enableNavigationBelowGround; }
			set
			{
				_enableNavigationBelowGround = value;
				RaisePropertyChanged(_xml_element_EnableNavigationBelowGround);
			}
		}

		[XmlElement(_xml_element_ReferenceScale)]
		public double ReferenceScale
		{
			// This is a double starting at 0. In binary it sits between two variant bools, so the
			// reader must take exactly 8 bytes here.
			get { return _referenceScale; }
			set
			{
				_referenceScale = value;
				RaisePropertyChanged(_xml_element_ReferenceScale);
			}
		}

		[XmlElement(_xml_element_EnableWraparound)]
		public bool EnableWraparound
		{
			// This is a variant bool in binary, with false as its JSON default argument.
			get { return _enableWraparound; }
			set
			{
				_enableWraparound = value;
				RaisePropertyChanged(_xml_element_EnableWraparound);
			}
		}

		[XmlElement(_xml_element_IncludeMaximumInScaleRanges)]
		public bool IncludeMaximumInScaleRanges
		{
			// This is a variant bool in binary. It directly precedes the ColorModel integer.
			get { return _includeMaximumInScaleRanges; }
			set
			{
				_includeMaximumInScaleRanges = value;
				RaisePropertyChanged(_xml_element_IncludeMaximumInScaleRanges);
			}
		}

		[XmlElement(_xml_element_ColorModel)]
		public ColorModel ColorModel
		{
			// This enum is written as its ToString name in JSON and as a 32-bit integer in binary,
			// read back by casting ReadInt32.
			get { return _colorModel; }
			set
			{
				_colorModel = value;
				RaisePropertyChanged(_xml_element_ColorModel);
			}
		}

		[XmlArray(_xml_element_Scales)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public CIMScale[] Scales
		{
			// This is an array of CIMScale objects, filled by ref through ReadCIMObjectArray in
			// binary.
			get { return _scales; }
			set
			{
				_scales = value;
				RaisePropertyChanged(_xml_element_Scales);
			}
		}

		[XmlElement(_xml_element_SnapToScales)]
		public bool SnapToScales
		{
			// This is a bool written with false as its JSON default and as a variant bool in
			// binary.
			get { return _snapToScales; }
			set
			{
				_snapToScales = value;
				RaisePropertyChanged(_xml_element_SnapToScales);
			}
		}

		[XmlElement(_xml_element_ScaleFormat)]
		public CIMScaleFormat ScaleFormat
		{
			// ScaleFormat is a nested CIM object, while ScaleDisplayFormat below is an enum. They
			// use different helpers in every format.
			get { return _scaleFormat; }
			set
			{
				_scaleFormat = value;
				RaisePropertyChanged(_xml_element_ScaleFormat);
			}
		}

		[XmlElement(_xml_element_ScaleDisplayFormat)]
		public ScaleDisplayFormat ScaleDisplayFormat
		{
			// This enum is written as its name in JSON and as an Int32 in binary, directly before
			// the HV datum transforms.
			get { return _scaleDisplayFormat; }
			set
			{
				_scaleDisplayFormat = value;
				RaisePropertyChanged(_xml_element_ScaleDisplayFormat);
			}
		}

		[XmlArray(_xml_element_HVDatumTransforms)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public CompositeHVDatumTransformation[] HVDatumTransforms
		{
			// XML reads this with ReadGeometryArrayElement, JSON uses the external-object array
			// helpers, and binary uses WriteCompositeHVDatumTransformationArray and its matching
			// reader.
			get { return _hVDatumTransforms; }
			set
			{
				_hVDatumTransforms = value;
				RaisePropertyChanged(_xml_element_HVDatumTransforms);
			}
		}

		[XmlElement(_xml_element_UseServiceLayerIDs)]
		public bool UseServiceLayerIDs
		{
			// This is a bool written with false as its JSON default and as a variant bool in
			// binary.
			get { return _useServiceLayerIDs; }
			set
			{
				_useServiceLayerIDs = value;
				RaisePropertyChanged(_xml_element_UseServiceLayerIDs);
			}
		}

		[XmlElement(_xml_element_GroundToGridCorrection)]
		public CIMGroundToGridCorrection GroundToGridCorrection
		{
			// This is a nested CIM object, read with ReadCIMElement in XML and with an as-cast in
			// binary.
			get { return _groundToGridCorrection; }
			set
			{
				_groundToGridCorrection = value;
				RaisePropertyChanged(_xml_element_GroundToGridCorrection);
			}
		}

		[XmlElement(_xml_element_ClippingMode)]
		public ClippingMode ClippingMode
		{
			// This enum is written as its name in JSON and as an Int32 in binary. It precedes the
			// custom clipping shape string in both binary methods.
			get { return _clippingMode; }
			set
			{
				_clippingMode = value;
				RaisePropertyChanged(_xml_element_ClippingMode);
			}
		}

		[XmlElement(_xml_element_CustomClippingShapeURI)]
		public string CustomClippingShapeURI
		{
			// This is a plain string, sized with StringSizeType.CharacterCount in binary.
			get { return _customClippingShapeURI; }
			set
			{
				_customClippingShapeURI = value;
				RaisePropertyChanged(_xml_element_CustomClippingShapeURI);
			}
		}

		[XmlArray(_xml_element_LayersExcludedFromClipping)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public string[] LayersExcludedFromClipping
		{
			// This is a string array handled by the simple-array helpers. Its binary slot comes
			// right before SurfacesExcludedFromClipping.
			get { return _layersExcludedFromClipping; }
			set
			{
				_layersExcludedFromClipping = value;
				RaisePropertyChanged(_xml_element_LayersExcludedFromClipping);
			}
		}

		[XmlArray(_xml_element_SurfacesExcludedFromClipping)]
		[XmlArrayItem(CIMDataConnection.ElementName)]
		public string[] SurfacesExcludedFromClipping
		{
			// This is a string array. In binary it comes right after LayersExcludedFromClipping.
			get { return _surfacesExcludedFromClipping; }
			set
			{
				_surfacesExcludedFromClipping = value;
				RaisePropertyChanged(_xml_element_SurfacesExcludedFromClipping);
			}
		}

		[XmlElement(_xml_element_ClippingAreaBorderSymbol)]
		public CIMSymbolReference ClippingAreaBorderSymbol
		{
			// This is a CIM symbol reference object, written with the CIM object helpers and read
			// with an as-cast in binary.
			get { return _clippingAreaBorderSymbol; }
			set
			{
				_clippingAreaBorderSymbol = value;
				RaisePropertyChanged(_xml_element_ClippingAreaBorderSymbol);
			}
		}

		[XmlElement(_xml_element_NearPlaneClipDistanceMode)]
		public ClipDistanceMode NearPlaneClipDistanceMode
		{
			// This enum is written as its name in JSON and as an Int32 in binary, immediately
			// before the NearPlaneClipDistance double.
			get { return _nearPlaneClipDistanceMode; }
			set
			{
				_nearPlaneClipDistanceMode = value;
				RaisePropertyChanged(_xml_element_NearPlaneClipDistanceMode);
			}
		}

		[XmlElement(_xml_element_NearPlaneClipDistance)]
		public double NearPlaneClipDistance
		{
			// This is a double starting at 0, with 0 as its JSON default. In binary it follows the
			// mode integer, 4 bytes then 8.
			get { return _nearPlaneClipDistance; }
			set
			{
				_nearPlaneClipDistance = value;
				RaisePropertyChanged(_xml_element_NearPlaneClipDistance);
			}
		}

		[XmlElement(_xml_element_EditingElevation)]
		public CIMEditingElevation EditingElevation
		{
			// This is a nested CIM object read with an as-cast in binary, where it directly
			// precedes EditingTemplateCollection.
			get { return _editingElevation; }
			set
			{
				_editingElevation = value;
				RaisePropertyChanged(_xml_element_EditingElevation);
			}
		}

		[XmlElement(_xml_element_EditingTemplateCollection)]
		public CIMEditingTemplateCollection EditingTemplateCollection
		{
			// This is a nested CIM object. In binary it comes right before the field mappings
			// array.
			get { return _editingTemplateCollection; }
			set
			{
				_editingTemplateCollection = value;
				RaisePropertyChanged(_xml_element_EditingTemplateCollection);
			}
		}

		[XmlArray(_xml_element_FieldMappings)]
		[XmlArrayItem(CIMFieldMapping.ElementName)]
		public CIMFieldMapping[] FieldMappings
		{
			// This is the only array here whose items are named by CIMFieldMapping.ElementName
			// instead of CIMDataConnection.ElementName.
			get { return _fieldMappings; }
			set
			{
				_fieldMappings = value;
				RaisePropertyChanged(_xml_element_FieldMappings);
			}
		}

		[XmlElement(_xml_element_RGBColorProfile)]
		public string RGBColorProfile
		{
			// This is a string sized with StringSizeType.CharacterCount. In binary it is written
			// before CMYKColorProfile.
			get { return _rGBColorProfile; }
			set
			{
				_rGBColorProfile = value;
				RaisePropertyChanged(_xml_element_RGBColorProfile);
			}
		}

		[XmlElement(_xml_element_CMYKColorProfile)]
		public string CMYKColorProfile
		{
			// This is a string that follows RGBColorProfile in every format's order.
			get { return _cMYKColorProfile; }
			set
			{
				_cMYKColorProfile = value;
				RaisePropertyChanged(_xml_element_CMYKColorProfile);
			}
		}

		[XmlElement(_xml_element_SimulateOverprint)]
		public bool SimulateOverprint
		{
			// This is a bool written with false as its JSON default and as a variant bool in
			// binary.
			get { return _simulateOverprint; }
			set
			{
				_simulateOverprint = value;
				RaisePropertyChanged(_xml_element_SimulateOverprint);
			}
		}

		[XmlElement(_xml_element_FloorAwareMapProperties)]
		public CIMFloorAwareMapProperties FloorAwareMapProperties
		{
			// This is a nested CIM object. In binary it is read with an as-cast right before
			// IPSAwareMapProperties.
			get { return _floorAwareMapProperties; }
			set
			{
				_floorAwareMapProperties = value;
				RaisePropertyChanged(_xml_element_FloorAwareMapProperties);
			}
		}

		[XmlElement(_xml_element_IPSAwareMapProperties)]
		public CIMIPSAwareMapProperties IPSAwareMapProperties
		{
			// This is a nested CIM object read with an as-cast in binary.
			get { return _iPSAwareMapProperties; }
			set
			{
				_iPSAwareMapProperties = value;
				RaisePropertyChanged(_xml_element_IPSAwareMapProperties);
			}
		}
		[XmlElement(_xml_element_AutoFillFeatureCache)]
		public bool AutoFillFeatureCache
		{
			// The backing field starts true. JSON passes true as its default argument to match.
			get { return _autoFillFeatureCache; }
			set
			{
				_autoFillFeatureCache = value;
				RaisePropertyChanged(_xml_element_AutoFillFeatureCache);
			}
		}
		[XmlElement(_xml_element_GeotriggerProperties)]
		public CIMMapGeotriggerProperties GeotriggerProperties
		{
			// The backing field is declared in the binary region and has no initializer, so a new
			// map holds null here.
			get { return _geotriggerProperties; }
			set
			{
				_geotriggerProperties = value;
				RaisePropertyChanged(_xml_element_GeotriggerProperties);
			}
		}
		[XmlElement(_xml_element_UseMasking)]
		public bool UseMasking
		{
			// This starts true, like AutoFillFeatureCache, and JSON passes true as its default.
			get { return _useMasking; }
			set
			{
				_useMasking = value;
				RaisePropertyChanged(_xml_element_UseMasking);
			}
		}

		/// <summary>
		/// EditorBrowsable(Never) hides this member from editor completion lists without changing
		/// its access. The int starts at -1, and -1 is also its JSON default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlElement(_xml_element_LocationDisplayUnit)]
		public int LocationDisplayUnit
		{
			get { return _locationDisplayUnit; }
			set
			{
				_locationDisplayUnit = value;
				RaisePropertyChanged(_xml_element_LocationDisplayUnit);
			}
		}

		/// <summary>
		/// This is hidden from editor completion lists like LocationDisplayUnit. It also starts at
		/// -1 and uses -1 as its JSON default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlElement(_xml_element_ElevationDisplayUnit)]
		public int ElevationDisplayUnit
		{
			get { return _elevationDisplayUnit; }
			set
			{
				_elevationDisplayUnit = value;
				RaisePropertyChanged(_xml_element_ElevationDisplayUnit);
			}
		}
  #endregion Public XML properties

    	#region Protected XML methods
		  /// <summary>
		  /// The method tests reader.Name against each element constant, reads the one matching
		  /// element into its field, and returns true. Example: with the reader on
		  /// &lt;DefaultScale&gt;25000&lt;/DefaultScale&gt; and the base declining it, only the
		  /// DefaultScale branch fires. That sets _defaultScale to 25000 and returns true, with no
		  /// notification because the setter is bypassed. Matching is by name, so children can
		  /// arrive in any order.
		  /// </summary>
		  protected override bool ReadXmlElement(XmlReader reader)
		{
      		// The base gets the first chance. A name it consumes never reaches the tests below, so
      		// the base's handling wins for any element name it also knows.
      		if (base.ReadXmlElement(reader))
        		return true;

			if (reader.Name == _xml_element_DefaultCamera)
			{
				// Nested CIM objects use ReadCIMElement<T>, while enums, strings, numbers and
				// booleans use ReadBasicElement<T>.
				_defaultCamera = reader.ReadCIMElement<CIMViewCamera>();
				return true;
			}
			if (reader.Name == _xml_element_Illumination)
			{
				_illumination = reader.ReadCIMElement<CIMIlluminationProperties>();
				return true;
			}
			if (reader.Name == _xml_element_Layers)
			{
				// String arrays go through ReadCIMSimpleArrayElement. Arrays of CIM objects, such
				// as tracks, locators and bookmarks, use ReadCIMArrayElement.
				_layers = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_StereoProperties)
			{
				_stereoProperties = reader.ReadCIMElement<CIMMapStereoProperties>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultViewingMode)
			{
				_defaultViewingMode = reader.ReadBasicElement<MapViewingMode>();
				return true;
			}
			if (reader.Name == _xml_element_MapType)
			{
				_mapType = reader.ReadBasicElement<MapType>();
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
			if (reader.Name == _xml_element_AnimationViewTracks)
			{
				_animationViewTracks = reader.ReadCIMArrayElement<CIMViewTrack>();
				return true;
			}
			if (reader.Name == _xml_element_AnimationActiveTrackName)
			{
				_animationActiveTrackName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Locators)
			{
				_locators = reader.ReadCIMArrayElement<CIMLocator>();
				return true;
			}
			if (reader.Name == _xml_element_MapContexts)
			{
				_mapContexts = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_StandaloneVideos)
			{
				_standaloneVideos = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_CustomProperties)
			{
				_customProperties = reader.ReadCIMArrayElement<CIMStringMap>();
				return true;
			}
			if (reader.Name == _xml_element_LinkCharts)
			{
				_linkCharts = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Timelines)
			{
				_timelines = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_KnowledgeGraphLinkChartProperties)
			{
				_knowledgeGraphLinkChartProperties = reader.ReadCIMElement<CIMKnowledgeGraphLinkChartProperties>();
				return true;
			}
			if (reader.Name == _xml_element_GroundElevationSurfaceLayer)
			{
				_groundElevationSurfaceLayer = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_CustomElevationSurfaceLayers)
			{
				_customElevationSurfaceLayers = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultVisualEffect)
			{
				_defaultVisualEffect = reader.ReadCIMElement<CIMVisualEffect>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultCameraEffect)
			{
				_defaultCameraEffect = reader.ReadCIMElement<CIMCameraEffect>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultPostprocessingEffects)
			{
				_defaultPostprocessingEffects = reader.ReadCIMArrayElement<CIMPostprocessingEffect>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultColorVisionDeficiencyMode)
			{
				_defaultColorVisionDeficiencyMode = reader.ReadBasicElement<ColorVisionDeficiencyType>();
				return true;
			}
			if (reader.Name == _xml_element_WeatherEffect)
			{
				_weatherEffect = reader.ReadCIMElement<CIMWeatherEffect>();
				return true;
			}
			if (reader.Name == _xml_element_ElevationSurfaces)
			{
				_elevationSurfaces = reader.ReadCIMArrayElement<CIMMapElevationSurface>();
				return true;
			}
			if (reader.Name == _xml_element_StandaloneTables)
			{
				_standaloneTables = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_BackgroundColor)
			{
				_backgroundColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}
			if (reader.Name == _xml_element_Bookmarks)
			{
				_bookmarks = reader.ReadCIMArrayElement<CIMBookmark>();
				return true;
			}
			if (reader.Name == _xml_element_ValidationRules)
			{
				_validationRules = reader.ReadCIMArrayElement<CIMValidationRule>();
				return true;
			}
			if (reader.Name == _xml_element_ClipToFullExtent)
			{
				_clipToFullExtent = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Attribution)
			{
				_attribution = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_CustomFullExtent)
			{
				// Geometry members (this polygon, the default envelope and the spatial reference)
				// use ReadGeometryElement instead of the CIM readers.
				_customFullExtent = reader.ReadGeometryElement<Polygon>();
				return true;
			}
			if (reader.Name == _xml_element_DatumTransforms)
			{
				_datumTransforms = reader.ReadCIMArrayElement<CIMDatumTransform>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultExtent)
			{
				_defaultExtent = reader.ReadGeometryElement<Envelope>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultFieldOfView)
			{
				// Fields are assigned only when their element is present. XML without
				// DefaultFieldOfView therefore keeps 55, and the same holds for the true and -1
				// initializers further down.
				_defaultFieldOfView = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultScale)
			{
				_defaultScale = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultGlobeTransparency)
			{
				_defaultGlobeTransparency = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultRotation)
			{
				_defaultRotation = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Description)
			{
				_description = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_GeneralPlacementProperties)
			{
				_generalPlacementProperties = reader.ReadCIMElement<CIMGeneralPlacementProperties>();
				return true;
			}
			if (reader.Name == _xml_element_SnappingProperties)
			{
				_snappingProperties = reader.ReadCIMElement<CIMSnappingProperties>();
				return true;
			}
			if (reader.Name == _xml_element_SpatialReference)
			{
				_spatialReference = reader.ReadGeometryElement<SpatialReference>();
				return true;
			}
			if (reader.Name == _xml_element_SurfaceColor)
			{
				_surfaceColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}
			if (reader.Name == _xml_element_TimeDisplay)
			{
				_timeDisplay = reader.ReadCIMElement<CIMMapTimeDisplay>();
				return true;
			}
			if (reader.Name == _xml_element_EnableNavigationBelowGround)
			{
				_enableNavigationBelowGround = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ReferenceScale)
			{
				_referenceScale = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_EnableWraparound)
			{
				_enableWraparound = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_IncludeMaximumInScaleRanges)
			{
				_includeMaximumInScaleRanges = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ColorModel)
			{
				_colorModel = reader.ReadBasicElement<ColorModel>();
				return true;
			}
			if (reader.Name == _xml_element_Scales)
			{
				_scales = reader.ReadCIMArrayElement<CIMScale>();
				return true;
			}
			if (reader.Name == _xml_element_SnapToScales)
			{
				_snapToScales = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ScaleFormat)
			{
				_scaleFormat = reader.ReadCIMElement<CIMScaleFormat>();
				return true;
			}
			if (reader.Name == _xml_element_ScaleDisplayFormat)
			{
				_scaleDisplayFormat = reader.ReadBasicElement<ScaleDisplayFormat>();
				return true;
			}
			if (reader.Name == _xml_element_HVDatumTransforms)
			{
				// The HV datum transforms are read as a geometry array, unlike DatumTransforms
				// above, which is a CIM object array.
				_hVDatumTransforms = reader.ReadGeometryArrayElement<CompositeHVDatumTransformation>();
				return true;
			}
			if (reader.Name == _xml_element_UseServiceLayerIDs)
			{
				_useServiceLayerIDs = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_GroundToGridCorrection)
			{
				_groundToGridCorrection = reader.ReadCIMElement<CIMGroundToGridCorrection>();
				return true;
			}
			if (reader.Name == _xml_element_ClippingMode)
			{
				_clippingMode = reader.ReadBasicElement<ClippingMode>();
				return true;
			}
			if (reader.Name == _xml_element_CustomClippingShapeURI)
			{
				_customClippingShapeURI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_LayersExcludedFromClipping)
			{
				_layersExcludedFromClipping = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_SurfacesExcludedFromClipping)
			{
				_surfacesExcludedFromClipping = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ClippingAreaBorderSymbol)
			{
				_clippingAreaBorderSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_NearPlaneClipDistanceMode)
			{
				_nearPlaneClipDistanceMode = reader.ReadBasicElement<ClipDistanceMode>();
				return true;
			}
			if (reader.Name == _xml_element_NearPlaneClipDistance)
			{
				_nearPlaneClipDistance = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_EditingElevation)
			{
				_editingElevation = reader.ReadCIMElement<CIMEditingElevation>();
				return true;
			}
			if (reader.Name == _xml_element_EditingTemplateCollection)
			{
				_editingTemplateCollection = reader.ReadCIMElement<CIMEditingTemplateCollection>();
				return true;
			}
			if (reader.Name == _xml_element_FieldMappings)
			{
				_fieldMappings = reader.ReadCIMArrayElement<CIMFieldMapping>();
				return true;
			}
			if (reader.Name == _xml_element_RGBColorProfile)
			{
				_rGBColorProfile = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_CMYKColorProfile)
			{
				_cMYKColorProfile = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_SimulateOverprint)
			{
				_simulateOverprint = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_FloorAwareMapProperties)
			{
				_floorAwareMapProperties = reader.ReadCIMElement<CIMFloorAwareMapProperties>();
				return true;
			}
			if (reader.Name == _xml_element_IPSAwareMapProperties)
			{
				_iPSAwareMapProperties = reader.ReadCIMElement<CIMIPSAwareMapProperties>();
				return true;
			}
			if (reader.Name == _xml_element_AutoFillFeatureCache)
			{
				_autoFillFeatureCache = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_GeotriggerProperties)
			{
				_geotriggerProperties = reader.ReadCIMElement<CIMMapGeotriggerProperties>();
				return true;
			}
			if (reader.Name == _xml_element_UseMasking)
			{
				_useMasking = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_LocationDisplayUnit)
			{
				// Both display units are read as plain ints. An element that is present replaces
				// the -1 starting value.
				_locationDisplayUnit = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_ElevationDisplayUnit)
			{
				_elevationDisplayUnit = reader.ReadBasicElement<int>();
				return true;
			}
			// No branch matched, so returning false reports that this element was not consumed
			// here.
			return false;
		}

		/// <summary>
		/// Base elements are written first, then one child per field in a fixed sequence. The
		/// reader matches by name, so this sequence sets only the document layout. Value-type
		/// fields are always passed, so false, 0 and the enum member with value 0 are handed to
		/// WriteElement like any other value.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// WriteElement serves nested CIM objects, enums, strings, numbers and booleans alike,
			// and the reader distinguishes them by the branch its name selects.
			writer.WriteElement(_xml_element_DefaultCamera, _defaultCamera);
			writer.WriteElement(_xml_element_Illumination, _illumination);
			// WriteArrayElement is used both for string arrays and for CIM object arrays. The
			// reader side separates them with ReadCIMSimpleArrayElement and ReadCIMArrayElement.
			writer.WriteArrayElement(_xml_element_Layers, _layers);
			writer.WriteElement(_xml_element_StereoProperties, _stereoProperties);
			writer.WriteElement(_xml_element_DefaultViewingMode, _defaultViewingMode);
			writer.WriteElement(_xml_element_MapType, _mapType);
			writer.WriteElement(_xml_element_RangeSliderSettings, _rangeSliderSettings);
			writer.WriteElement(_xml_element_TimeSliderSettings, _timeSliderSettings);
			writer.WriteArrayElement(_xml_element_AnimationViewTracks, _animationViewTracks);
			writer.WriteElement(_xml_element_AnimationActiveTrackName, _animationActiveTrackName);
			writer.WriteArrayElement(_xml_element_Locators, _locators);
			writer.WriteArrayElement(_xml_element_MapContexts, _mapContexts);
			writer.WriteArrayElement(_xml_element_StandaloneVideos, _standaloneVideos);
			writer.WriteArrayElement(_xml_element_CustomProperties, _customProperties);
			writer.WriteArrayElement(_xml_element_LinkCharts, _linkCharts);
			writer.WriteArrayElement(_xml_element_Timelines, _timelines);
			writer.WriteElement(_xml_element_KnowledgeGraphLinkChartProperties, _knowledgeGraphLinkChartProperties);
			writer.WriteElement(_xml_element_GroundElevationSurfaceLayer, _groundElevationSurfaceLayer);
			writer.WriteArrayElement(_xml_element_CustomElevationSurfaceLayers, _customElevationSurfaceLayers);
			writer.WriteElement(_xml_element_DefaultVisualEffect, _defaultVisualEffect);
			writer.WriteElement(_xml_element_DefaultCameraEffect, _defaultCameraEffect);
			writer.WriteArrayElement(_xml_element_DefaultPostprocessingEffects, _defaultPostprocessingEffects);
			writer.WriteElement(_xml_element_DefaultColorVisionDeficiencyMode, _defaultColorVisionDeficiencyMode);
			writer.WriteElement(_xml_element_WeatherEffect, _weatherEffect);
			writer.WriteArrayElement(_xml_element_StandaloneTables, _standaloneTables);
			writer.WriteArrayElement(_xml_element_ElevationSurfaces, _elevationSurfaces);
			writer.WriteElement(_xml_element_BackgroundColor, _backgroundColor);
			writer.WriteArrayElement(_xml_element_Bookmarks, _bookmarks);
			writer.WriteArrayElement(_xml_element_ValidationRules, _validationRules);
			writer.WriteElement(_xml_element_ClipToFullExtent, _clipToFullExtent);
			writer.WriteElement(_xml_element_Attribution, _attribution);
			// Geometry fields are written with WriteGeometryElement to pair with
			// ReadGeometryElement on the way back in.
			writer.WriteGeometryElement(_xml_element_CustomFullExtent, _customFullExtent);
			writer.WriteArrayElement(_xml_element_DatumTransforms, _datumTransforms);
			writer.WriteGeometryElement(_xml_element_DefaultExtent, _defaultExtent);
			writer.WriteElement(_xml_element_DefaultFieldOfView, _defaultFieldOfView);
			writer.WriteElement(_xml_element_DefaultScale, _defaultScale);
			writer.WriteElement(_xml_element_DefaultGlobeTransparency, _defaultGlobeTransparency);
			writer.WriteElement(_xml_element_DefaultRotation, _defaultRotation);
			writer.WriteElement(_xml_element_Description, _description);
			writer.WriteElement(_xml_element_GeneralPlacementProperties, _generalPlacementProperties);
			writer.WriteElement(_xml_element_SnappingProperties, _snappingProperties);
			writer.WriteGeometryElement(_xml_element_SpatialReference, _spatialReference);
			writer.WriteElement(_xml_element_SurfaceColor, _surfaceColor);
			writer.WriteElement(_xml_element_TimeDisplay, _timeDisplay);
			writer.WriteElement(_xml_element_EnableNavigationBelowGround, _enableNavigationBelowGround);
			writer.WriteElement(_xml_element_ReferenceScale, _referenceScale);
			writer.WriteElement(_xml_element_EnableWraparound, _enableWraparound);
			writer.WriteElement(_xml_element_IncludeMaximumInScaleRanges, _includeMaximumInScaleRanges);
			writer.WriteElement(_xml_element_ColorModel, _colorModel);
			writer.WriteArrayElement(_xml_element_Scales, _scales);
			writer.WriteElement(_xml_element_SnapToScales, _snapToScales);
			writer.WriteElement(_xml_element_ScaleFormat, _scaleFormat);
			writer.WriteElement(_xml_element_ScaleDisplayFormat, _scaleDisplayFormat);
			// The HV transforms are written with the general WriteArrayElement, although they are
			// read with ReadGeometryArrayElement.
			writer.WriteArrayElement(_xml_element_HVDatumTransforms, _hVDatumTransforms);
			writer.WriteElement(_xml_element_UseServiceLayerIDs, _useServiceLayerIDs);
			writer.WriteElement(_xml_element_GroundToGridCorrection, _groundToGridCorrection);
			writer.WriteElement(_xml_element_ClippingMode, _clippingMode);
			writer.WriteElement(_xml_element_CustomClippingShapeURI, _customClippingShapeURI);
			writer.WriteArrayElement(_xml_element_LayersExcludedFromClipping, _layersExcludedFromClipping);
			writer.WriteArrayElement(_xml_element_SurfacesExcludedFromClipping, _surfacesExcludedFromClipping);
			writer.WriteElement(_xml_element_ClippingAreaBorderSymbol, _clippingAreaBorderSymbol);
			writer.WriteElement(_xml_element_NearPlaneClipDistanceMode, _nearPlaneClipDistanceMode);
			writer.WriteElement(_xml_element_NearPlaneClipDistance, _nearPlaneClipDistance);
			writer.WriteElement(_xml_element_EditingElevation, _editingElevation);
			writer.WriteElement(_xml_element_EditingTemplateCollection, _editingTemplateCollection);
			writer.WriteArrayElement(_xml_element_FieldMappings, _fieldMappings);
			writer.WriteElement(_xml_element_RGBColorProfile, _rGBColorProfile);
			writer.WriteElement(_xml_element_CMYKColorProfile, _cMYKColorProfile);
			writer.WriteElement(_xml_element_SimulateOverprint, _simulateOverprint);
			writer.WriteElement(_xml_element_FloorAwareMapProperties, _floorAwareMapProperties);
			writer.WriteElement(_xml_element_IPSAwareMapProperties, _iPSAwareMapProperties);
			writer.WriteElement(_xml_element_AutoFillFeatureCache, _autoFillFeatureCache);
			writer.WriteElement(_xml_element_GeotriggerProperties, _geotriggerProperties);
			writer.WriteElement(_xml_element_UseMasking, _useMasking);
			// The display units are written as ints, so their -1 starting value appears in the XML
			// when never changed.
			writer.WriteElement(_xml_element_LocationDisplayUnit, _locationDisplayUnit);
			writer.WriteElement(_xml_element_ElevationDisplayUnit, _elevationDisplayUnit);
		}
	#endregion Protected XML methods

		#region JSON serialization
		/// <summary>
		/// The base fills the JObject first, then one key per field is added. CIM objects and their
		/// arrays use the CIM helpers with settings, string arrays use AddSimpleArrayProperty,
		/// geometries and HV transforms use the AddExternal helpers, and value fields use
		/// AddValueProperty with a per-field default argument.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_defaultCamera, _defaultCamera, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_illumination, _illumination, settings);
      SharedJObjectExtensions.AddSimpleArrayProperty(jObject, _json_property_layers, _layers);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_stereoProperties, _stereoProperties, settings);
      // Enums are assigned straight onto the JObject as their ToString names, so the key is
      // present for every value. A value with no defined member would appear as its digits, since
      // Enum.ToString falls back to the number.
      jObject[_json_property_defaultViewingMode] = _defaultViewingMode.ToString();
      jObject[_json_property_mapType] = _mapType.ToString();
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_rangeSliderSettings, _rangeSliderSettings, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_timeSliderSettings, _timeSliderSettings, settings);
      SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_animationViewTracks, _animationViewTracks, settings);
      // String fields are passed with true as the fourth argument and no settings, which is a
      // different AddValueProperty overload from the one used for bools and numbers.
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_animationActiveTrackName, _animationActiveTrackName, true);
      SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_locators, _locators, settings);
      SharedJObjectExtensions.AddSimpleArrayProperty(jObject, _json_property_mapContexts, _mapContexts);
      SharedJObjectExtensions.AddSimpleArrayProperty(jObject, _json_property_standaloneVideos, _standaloneVideos);
      SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_customProperties, _customProperties, settings);
      SharedJObjectExtensions.AddSimpleArrayProperty(jObject, _json_property_linkCharts, _linkCharts);
      SharedJObjectExtensions.AddSimpleArrayProperty(jObject, _json_property_timelines, _timelines);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_knowledgeGraphLinkChartProperties, _knowledgeGraphLinkChartProperties, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_groundElevationSurfaceLayer, _groundElevationSurfaceLayer, true);
      SharedJObjectExtensions.AddSimpleArrayProperty(jObject, _json_property_customElevationSurfaceLayers, _customElevationSurfaceLayers);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_defaultVisualEffect, _defaultVisualEffect, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_defaultCameraEffect, _defaultCameraEffect, settings);
      SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_defaultPostprocessingEffects, _defaultPostprocessingEffects, settings);
      jObject[_json_property_defaultColorVisionDeficiencyMode] = _defaultColorVisionDeficiencyMode.ToString();
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_weatherEffect, _weatherEffect, settings);
      SharedJObjectExtensions.AddSimpleArrayProperty(jObject, _json_property_standaloneTables, _standaloneTables);
      SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_elevationSurfaces, _elevationSurfaces, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_backgroundColor, _backgroundColor, settings);
      SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_bookmarks, _bookmarks, settings);
      SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_validationRules, _validationRules, settings);
      // For bools the fourth argument equals the field's starting value, here false, the C#
      // default for an uninitialized bool.
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_clipToFullExtent, _clipToFullExtent, false, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_attribution, _attribution, true);
      // The polygon goes through AddExternalObjectProperty, called as an extension on jObject
      // rather than through SharedJObjectExtensions.
      jObject.AddExternalObjectProperty(_json_property_customFullExtent, _customFullExtent, settings);
      SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_datumTransforms, _datumTransforms, settings);
      jObject.AddExternalObjectProperty(_json_property_defaultExtent, _defaultExtent, settings);
      // 55 matches the initializer of _defaultFieldOfView, so the default handed to the helper
      // agrees with what a new map holds.
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_defaultFieldOfView, _defaultFieldOfView, 55, settings);
      // 0 is passed for scale, globe transparency, rotation, reference scale and near-plane
      // distance, all doubles that start at 0.
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_defaultScale, _defaultScale, 0, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_defaultGlobeTransparency, _defaultGlobeTransparency, 0, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_defaultRotation, _defaultRotation, 0, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_description, _description, true);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_generalPlacementProperties, _generalPlacementProperties, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_snappingProperties, _snappingProperties, settings);
      jObject.AddExternalObjectProperty(_json_property_spatialReference, _spatialReference, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_surfaceColor, _surfaceColor, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_timeDisplay, _timeDisplay, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_enableNavigationBelowGround, _enableNavigationBelowGround, false, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_referenceScale, _referenceScale, 0, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_enableWraparound, _enableWraparound, false, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_includeMaximumInScaleRanges, _includeMaximumInScaleRanges, false, settings);
      jObject[_json_property_colorModel] = _colorModel.ToString();
      SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_scales, _scales, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_snapToScales, _snapToScales, false, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_scaleFormat, _scaleFormat, settings);
      jObject[_json_property_scaleDisplayFormat] = _scaleDisplayFormat.ToString();
      jObject.AddExternalObjectArrayProperty(_json_property_hVDatumTransforms, _hVDatumTransforms, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_useServiceLayerIDs, _useServiceLayerIDs, false, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_groundToGridCorrection, _groundToGridCorrection, settings);
      jObject[_json_property_clippingMode] = _clippingMode.ToString();
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_customClippingShapeURI, _customClippingShapeURI, true);
      SharedJObjectExtensions.AddSimpleArrayProperty(jObject, _json_property_layersExcludedFromClipping, _layersExcludedFromClipping);
      SharedJObjectExtensions.AddSimpleArrayProperty(jObject, _json_property_surfacesExcludedFromClipping, _surfacesExcludedFromClipping);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_clippingAreaBorderSymbol, _clippingAreaBorderSymbol, settings);
      jObject[_json_property_nearPlaneClipDistanceMode] = _nearPlaneClipDistanceMode.ToString();
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_nearPlaneClipDistance, _nearPlaneClipDistance, 0, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_editingElevation, _editingElevation, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_editingTemplateCollection, _editingTemplateCollection, settings);
      SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_fieldMappings, _fieldMappings, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_rGBColorProfile, _rGBColorProfile, true);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_cMYKColorProfile, _cMYKColorProfile, true);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_simulateOverprint, _simulateOverprint, false, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_floorAwareMapProperties, _floorAwareMapProperties, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_iPSAwareMapProperties, _iPSAwareMapProperties, settings);
      // true here and for UseMasking mirrors the true initializers of those two fields.
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_autoFillFeatureCache, _autoFillFeatureCache, true, settings);
      SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_geotriggerProperties, _geotriggerProperties, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_useMasking, _useMasking, true, settings);
      // -1 matches the initializer of both display-unit fields.
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_locationDisplayUnit, _locationDisplayUnit, -1, settings);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_elevationDisplayUnit, _elevationDisplayUnit, -1, settings);
		}

		/// <summary>
		/// Reverses Serialize key by key after the base has read its own keys. Most TrySet helpers
		/// take the field by ref, so each receives the field's current value. For a new instance
		/// those are the initializer values such as 55 and -1.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
      JsonUtils.TrySetCIMObjectMember(jObject, _json_property_defaultCamera, ref _defaultCamera, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_illumination, ref _illumination, settings);
			JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_layers, ref _layers);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_stereoProperties, ref _stereoProperties, settings);
			// Enums are read with TrySetEnumMember, the counterpart of the ToString names the
			// writer emits.
			JsonUtils.TrySetEnumMember(jObject, _json_property_defaultViewingMode, ref _defaultViewingMode);
			JsonUtils.TrySetEnumMember(jObject, _json_property_mapType, ref _mapType);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_rangeSliderSettings, ref _rangeSliderSettings, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_timeSliderSettings, ref _timeSliderSettings, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_animationViewTracks, ref _animationViewTracks, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_animationActiveTrackName, ref _animationActiveTrackName);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_locators, ref _locators, settings);
			JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_mapContexts, ref _mapContexts);
			JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_standaloneVideos, ref _standaloneVideos);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_customProperties, ref _customProperties, settings);
			JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_linkCharts, ref _linkCharts);
			JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_timelines, ref _timelines);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_knowledgeGraphLinkChartProperties, ref _knowledgeGraphLinkChartProperties, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_groundElevationSurfaceLayer, ref _groundElevationSurfaceLayer);
			JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_customElevationSurfaceLayers, ref _customElevationSurfaceLayers);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_defaultVisualEffect, ref _defaultVisualEffect, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_defaultCameraEffect, ref _defaultCameraEffect, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_defaultPostprocessingEffects, ref _defaultPostprocessingEffects, settings);
			JsonUtils.TrySetEnumMember(jObject, _json_property_defaultColorVisionDeficiencyMode, ref _defaultColorVisionDeficiencyMode);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_weatherEffect, ref _weatherEffect, settings);
			JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_standaloneTables, ref _standaloneTables);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_elevationSurfaces, ref _elevationSurfaces, settings);
			// The color is assigned from the helper's return value rather than through a ref
			// parameter. Whatever TryGetCIMColorMember returns replaces the current color, as it
			// also does for SurfaceColor.
			_backgroundColor = jObject.TryGetCIMColorMember(_json_property_backgroundColor, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_bookmarks, ref _bookmarks, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_validationRules, ref _validationRules, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_clipToFullExtent, ref _clipToFullExtent);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_attribution, ref _attribution);
			// Geometry members are read through ProJsonUtils.TrySetExternalObjectMember, pairing
			// with AddExternalObjectProperty on the write side.
			ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_customFullExtent, ref _customFullExtent);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_datumTransforms, ref _datumTransforms, settings);
			ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_defaultExtent, ref _defaultExtent);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_defaultFieldOfView, ref _defaultFieldOfView);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_defaultScale, ref _defaultScale);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_defaultGlobeTransparency, ref _defaultGlobeTransparency);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_defaultRotation, ref _defaultRotation);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_description, ref _description);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_generalPlacementProperties, ref _generalPlacementProperties, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_snappingProperties, ref _snappingProperties, settings);
			ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_spatialReference, ref _spatialReference);
			_surfaceColor = jObject.TryGetCIMColorMember(_json_property_surfaceColor, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_timeDisplay, ref _timeDisplay, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_enableNavigationBelowGround, ref _enableNavigationBelowGround);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_referenceScale, ref _referenceScale);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_enableWraparound, ref _enableWraparound);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_includeMaximumInScaleRanges, ref _includeMaximumInScaleRanges);
			JsonUtils.TrySetEnumMember(jObject, _json_property_colorModel, ref _colorModel);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_scales, ref _scales, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_snapToScales, ref _snapToScales);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_scaleFormat, ref _scaleFormat, settings);
			JsonUtils.TrySetEnumMember(jObject, _json_property_scaleDisplayFormat, ref _scaleDisplayFormat);
			// The HV transforms use the external-object array reader, pairing with
			// AddExternalObjectArrayProperty in Serialize.
			ProJsonUtils.TrySetExternalObjectArrayMember(jObject, _json_property_hVDatumTransforms, ref _hVDatumTransforms);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_useServiceLayerIDs, ref _useServiceLayerIDs);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_groundToGridCorrection, ref _groundToGridCorrection, settings);
			JsonUtils.TrySetEnumMember(jObject, _json_property_clippingMode, ref _clippingMode);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_customClippingShapeURI, ref _customClippingShapeURI);
			JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_layersExcludedFromClipping, ref _layersExcludedFromClipping);
			JsonUtils.TrySetSimpleArrayMember(jObject, _json_property_surfacesExcludedFromClipping, ref _surfacesExcludedFromClipping);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_clippingAreaBorderSymbol, ref _clippingAreaBorderSymbol, settings);
			JsonUtils.TrySetEnumMember(jObject, _json_property_nearPlaneClipDistanceMode, ref _nearPlaneClipDistanceMode);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_nearPlaneClipDistance, ref _nearPlaneClipDistance);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_editingElevation, ref _editingElevation, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_editingTemplateCollection, ref _editingTemplateCollection, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_fieldMappings, ref _fieldMappings, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_rGBColorProfile, ref _rGBColorProfile);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_cMYKColorProfile, ref _cMYKColorProfile);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_simulateOverprint, ref _simulateOverprint);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_floorAwareMapProperties, ref _floorAwareMapProperties, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_iPSAwareMapProperties, ref _iPSAwareMapProperties, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_autoFillFeatureCache, ref _autoFillFeatureCache);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_geotriggerProperties, ref _geotriggerProperties, settings);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_useMasking, ref _useMasking);
			// Both display units come back through TrySetSimpleMember into int fields that start
			// at -1.
			JsonUtils.TrySetSimpleMember(jObject, _json_property_locationDisplayUnit, ref _locationDisplayUnit);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_elevationDisplayUnit, ref _elevationDisplayUnit);
		}

		/// <summary>
		/// Converts a JSON string to a CIMMap object.
		/// </summary>
		/// <param name="json">The JSON representing the map.</param>
		/// <param name="settings">Settings used to control the deserialization process.</param>
		/// <returns>The Map object.</returns>
		public static CIMMap FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Parsing is delegated to JsonUtils.FromJson<CIMMap> with the given settings. Settings
			// may be omitted, in which case null is passed.
			return JsonUtils.FromJson<CIMMap>(json, settings);
		}

		/// <summary>
		/// Serializes the map to a JSON string.
		/// </summary>
		/// <param name="settings">Settings used to control the serialization process.</param>
		/// <returns>A JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Delegates to JsonUtils.ToJson with this instance and the optional settings.
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Constructs a new map object from an existing instance.
		/// </summary>
		/// <returns>A copy of the object.</returns>
		public CIMMap Clone()
		{
			// The copy is produced by ProJsonUtils.Clone<CIMMap>. Its contents depend on that
			// helper, not on any member-by-member copying in this class.
			return ProJsonUtils.Clone<CIMMap>(this);
		}
		#endregion JSON serialization

    #region Binary serialization
		/// <summary>
		/// The 55 is the starting field of view for a new map and for XML input lacking the
		/// element. The binary reader always overwrites it.
		/// </summary>
		private double _defaultFieldOfView = 55;
		/// <summary>
		/// This starts true and is also the JSON default; binary always overwrites it with the
		/// stored variant bool.
		/// </summary>
		private bool _autoFillFeatureCache = true;
		/// <summary>
		/// This starts true, matching the true default JSON passes for it.
		/// </summary>
		private bool _useMasking = true;
		/// <summary>
		/// -1 is the starting value for both display units. JSON passes the same -1 as their
		/// default.
		/// </summary>
		private int _locationDisplayUnit = -1;
		private int _elevationDisplayUnit = -1;
		/// <summary>
		/// This field has no initializer, so it stays null until a setter or reader assigns it.
		/// </summary>
		private CIMMapGeotriggerProperties _geotriggerProperties;
		/// <summary>
		/// This is the identifier written ahead of the map's binary data when writeCLSID is true.
		/// Its bytes are fixed by this constructor call, and changing them would change what every
		/// binary-serialized map starts with.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0xBE25BF13, 0xC577, 0x4247, 0x86, 0xEC,
		  0x23, 0x41, 0xE7, 0x8A, 0x11, 0xC1);

		/// <summary>
		/// Reads fields in exactly the order Serialize(BinaryWriter) writes them, after the base
		/// has read its part. The stream carries no names or tags, so one misplaced or missing read
		/// shifts every later field. This method reads no GUID; it begins with the base's data.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// ReadCIMObject results are narrowed with as, so an object of another type yields null
			// instead of an exception.
			_defaultCamera = BinaryUtil.ReadCIMObject(reader) as CIMViewCamera;
			_illumination = BinaryUtil.ReadCIMObject(reader) as CIMIlluminationProperties;
			_layers = BinaryUtil.ReadStringArray(reader);
			_stereoProperties = BinaryUtil.ReadCIMObject(reader) as CIMMapStereoProperties;
			// The Int32 is cast to the enum without a range check. A value with no defined member
			// is kept as that number.
			_defaultViewingMode = (MapViewingMode)reader.ReadInt32();
			_mapType = (MapType)reader.ReadInt32();
			_rangeSliderSettings = BinaryUtil.ReadCIMObject(reader) as CIMSliderSettings;
			_timeSliderSettings = BinaryUtil.ReadCIMObject(reader) as CIMSliderSettings;
			// Object arrays are filled by passing the field by ref to ReadCIMObjectArray instead
			// of by assignment.
			BinaryUtil.ReadCIMObjectArray(ref _animationViewTracks, reader);
			_animationActiveTrackName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.ReadCIMObjectArray(ref _locators, reader);
			_mapContexts = BinaryUtil.ReadStringArray(reader);
			_standaloneVideos = BinaryUtil.ReadStringArray(reader);
			BinaryUtil.ReadCIMObjectArray(ref _customProperties, reader);
			_linkCharts = BinaryUtil.ReadStringArray(reader);
			_timelines = BinaryUtil.ReadStringArray(reader);
			_knowledgeGraphLinkChartProperties = BinaryUtil.ReadCIMObject(reader) as CIMKnowledgeGraphLinkChartProperties;
			_groundElevationSurfaceLayer = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_customElevationSurfaceLayers = BinaryUtil.ReadStringArray(reader);
			_defaultVisualEffect = BinaryUtil.ReadCIMObject(reader) as CIMVisualEffect;
			_defaultCameraEffect = BinaryUtil.ReadCIMObject(reader) as CIMCameraEffect;
			BinaryUtil.ReadCIMObjectArray(ref _defaultPostprocessingEffects, reader);
			_defaultColorVisionDeficiencyMode = (ColorVisionDeficiencyType)reader.ReadInt32();
			_weatherEffect = BinaryUtil.ReadCIMObject(reader) as CIMWeatherEffect;
			_backgroundColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			BinaryUtil.ReadCIMObjectArray(ref _bookmarks, reader);
			BinaryUtil.ReadCIMObjectArray(ref _validationRules, reader);
			// Bools use ReadVariantBool, the counterpart of WriteVariantBool, not
			// BinaryReader.ReadBoolean.
			_clipToFullExtent = BinaryUtil.ReadVariantBool(reader);
			_attribution = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// Geometries are read by ref through ReadGeometry, matching WriteGeometry on the write
			// side.
			BinaryUtil.ReadGeometry(ref _customFullExtent, reader);
			BinaryUtil.ReadCIMObjectArray(ref _datumTransforms, reader);
			BinaryUtil.ReadGeometry(ref _defaultExtent, reader);
			// This unconditionally replaces the 55 initializer with the 8 bytes stored at this
			// position.
			_defaultFieldOfView = reader.ReadDouble();
			_defaultScale = reader.ReadDouble();
			_defaultGlobeTransparency = reader.ReadDouble();
			_defaultRotation = reader.ReadDouble();
			_description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_generalPlacementProperties = BinaryUtil.ReadCIMObject(reader) as CIMGeneralPlacementProperties;
			_snappingProperties = BinaryUtil.ReadCIMObject(reader) as CIMSnappingProperties;
			// The spatial reference has its own reader rather than the generic ReadGeometry.
			_spatialReference = BinaryUtil.ReadSpatialReference(reader);
			_surfaceColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			_timeDisplay = BinaryUtil.ReadCIMObject(reader) as CIMMapTimeDisplay;
			_enableNavigationBelowGround = BinaryUtil.ReadVariantBool(reader);
			_referenceScale = reader.ReadDouble();
			_enableWraparound = BinaryUtil.ReadVariantBool(reader);
			_includeMaximumInScaleRanges = BinaryUtil.ReadVariantBool(reader);
			_colorModel = (ColorModel)reader.ReadInt32();
			BinaryUtil.ReadCIMObjectArray(ref _scales, reader);
			_snapToScales = BinaryUtil.ReadVariantBool(reader);
			_scaleFormat = BinaryUtil.ReadCIMObject(reader) as CIMScaleFormat;
			_scaleDisplayFormat = (ScaleDisplayFormat)reader.ReadInt32();
			// The HV transforms are returned by their own array reader and assigned, unlike the
			// by-ref CIM object arrays.
			_hVDatumTransforms = BinaryUtil.ReadCompositeHVDatumTransformationArray(reader);
			_useServiceLayerIDs = BinaryUtil.ReadVariantBool(reader);
			_groundToGridCorrection = BinaryUtil.ReadCIMObject(reader) as CIMGroundToGridCorrection;
			_clippingMode = (ClippingMode)reader.ReadInt32();
			_customClippingShapeURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_layersExcludedFromClipping = BinaryUtil.ReadStringArray(reader);
			_surfacesExcludedFromClipping = BinaryUtil.ReadStringArray(reader);
			_clippingAreaBorderSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_nearPlaneClipDistanceMode = (ClipDistanceMode)reader.ReadInt32();
			_nearPlaneClipDistance = reader.ReadDouble();
			_editingElevation = BinaryUtil.ReadCIMObject(reader) as CIMEditingElevation;
			_editingTemplateCollection = BinaryUtil.ReadCIMObject(reader) as CIMEditingTemplateCollection;
			BinaryUtil.ReadCIMObjectArray(ref _fieldMappings, reader);
			_rGBColorProfile = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_cMYKColorProfile = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_simulateOverprint = BinaryUtil.ReadVariantBool(reader);
			_floorAwareMapProperties = BinaryUtil.ReadCIMObject(reader) as CIMFloorAwareMapProperties;
			_iPSAwareMapProperties = BinaryUtil.ReadCIMObject(reader) as CIMIPSAwareMapProperties;
			// This overwrites the true initializer with the stored variant bool.
			_autoFillFeatureCache = BinaryUtil.ReadVariantBool(reader);
			_geotriggerProperties = BinaryUtil.ReadCIMObject(reader) as CIMMapGeotriggerProperties;
			_useMasking = BinaryUtil.ReadVariantBool(reader);
			// The two display units are read as raw Int32 values. A stored -1 takes 4 bytes, all
			// set to 0xFF.
			_locationDisplayUnit = reader.ReadInt32();
			_elevationDisplayUnit = reader.ReadInt32();
			// StandaloneTables and ElevationSurfaces are the last two fields in the binary layout,
			// though they sit mid-list in XML and JSON. Their position must stay last in both
			// binary methods.
			_standaloneTables = BinaryUtil.ReadStringArray(reader);
			BinaryUtil.ReadCIMObjectArray(ref _elevationSurfaces, reader);
		}


		/// <summary>
		/// Writes the GUID when writeCLSID is true, then the base with false, then every field in
		/// the order Deserialize(BinaryReader) reads them. Any field added here must be added at
		/// the same position there.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The GUID is written only by this top-level call when the flag is set. Callers that
			// pass false write the fields alone.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Passing false keeps the base from writing a second GUID, so only this class's
			// identifier appears.
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObject(_defaultCamera, writer);
			BinaryUtil.WriteCIMObject(_illumination, writer);
			BinaryUtil.WriteSimpleArray(_layers, writer);
			BinaryUtil.WriteCIMObject(_stereoProperties, writer);
			// Convert.ToInt32 turns each enum into 4 bytes, which the reader casts back to the
			// enum type.
			writer.Write(Convert.ToInt32(_defaultViewingMode));
			writer.Write(Convert.ToInt32(_mapType));
			BinaryUtil.WriteCIMObject(_rangeSliderSettings, writer);
			BinaryUtil.WriteCIMObject(_timeSliderSettings, writer);
			BinaryUtil.WriteCIMObjectArray(_animationViewTracks, writer);
			BinaryUtil.WriteString(_animationActiveTrackName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObjectArray(_locators, writer);
			BinaryUtil.WriteSimpleArray(_mapContexts, writer);
			BinaryUtil.WriteSimpleArray(_standaloneVideos, writer);
			BinaryUtil.WriteCIMObjectArray(_customProperties, writer);
			BinaryUtil.WriteSimpleArray(_linkCharts, writer);
			BinaryUtil.WriteSimpleArray(_timelines, writer);
			BinaryUtil.WriteCIMObject(_knowledgeGraphLinkChartProperties, writer);
			BinaryUtil.WriteString(_groundElevationSurfaceLayer, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteSimpleArray(_customElevationSurfaceLayers, writer);
			BinaryUtil.WriteCIMObject(_defaultVisualEffect, writer);
			BinaryUtil.WriteCIMObject(_defaultCameraEffect, writer);
			BinaryUtil.WriteCIMObjectArray(_defaultPostprocessingEffects, writer);
			writer.Write(Convert.ToInt32(_defaultColorVisionDeficiencyMode));
			BinaryUtil.WriteCIMObject(_weatherEffect, writer);
			BinaryUtil.WriteCIMObject(_backgroundColor, writer);
			BinaryUtil.WriteCIMObjectArray(_bookmarks, writer);
			BinaryUtil.WriteCIMObjectArray(_validationRules, writer);
			BinaryUtil.WriteVariantBool(_clipToFullExtent, writer);
			BinaryUtil.WriteString(_attribution, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteGeometry(_customFullExtent, writer);
			BinaryUtil.WriteCIMObjectArray(_datumTransforms, writer);
			BinaryUtil.WriteGeometry(_defaultExtent, writer);
			// BinaryWriter writes each double as 8 bytes. Field of view, scale, globe transparency
			// and rotation therefore take 32 consecutive bytes, for example 55, 25000, 0 and 0.
			writer.Write(_defaultFieldOfView);
			writer.Write(_defaultScale);
			writer.Write(_defaultGlobeTransparency);
			writer.Write(_defaultRotation);
			BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_generalPlacementProperties, writer);
			BinaryUtil.WriteCIMObject(_snappingProperties, writer);
			BinaryUtil.WriteSpatialReference(_spatialReference, writer);
			BinaryUtil.WriteCIMObject(_surfaceColor, writer);
			BinaryUtil.WriteCIMObject(_timeDisplay, writer);
			BinaryUtil.WriteVariantBool(_enableNavigationBelowGround, writer);
			writer.Write(_referenceScale);
			BinaryUtil.WriteVariantBool(_enableWraparound, writer);
			BinaryUtil.WriteVariantBool(_includeMaximumInScaleRanges, writer);
			writer.Write(Convert.ToInt32(_colorModel));
			BinaryUtil.WriteCIMObjectArray(_scales, writer);
			BinaryUtil.WriteVariantBool(_snapToScales, writer);
			BinaryUtil.WriteCIMObject(_scaleFormat, writer);
			writer.Write(Convert.ToInt32(_scaleDisplayFormat));
			BinaryUtil.WriteCompositeHVDatumTransformationArray(_hVDatumTransforms, writer);
			BinaryUtil.WriteVariantBool(_useServiceLayerIDs, writer);
			BinaryUtil.WriteCIMObject(_groundToGridCorrection, writer);
			writer.Write(Convert.ToInt32(_clippingMode));
			BinaryUtil.WriteString(_customClippingShapeURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteSimpleArray(_layersExcludedFromClipping, writer);
			BinaryUtil.WriteSimpleArray(_surfacesExcludedFromClipping, writer);
			BinaryUtil.WriteCIMObject(_clippingAreaBorderSymbol, writer);
			writer.Write(Convert.ToInt32(_nearPlaneClipDistanceMode));
			writer.Write(_nearPlaneClipDistance);
			BinaryUtil.WriteCIMObject(_editingElevation, writer);
			BinaryUtil.WriteCIMObject(_editingTemplateCollection, writer);
			BinaryUtil.WriteCIMObjectArray(_fieldMappings, writer);
			BinaryUtil.WriteString(_rGBColorProfile, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_cMYKColorProfile, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_simulateOverprint, writer);
			BinaryUtil.WriteCIMObject(_floorAwareMapProperties, writer);
			BinaryUtil.WriteCIMObject(_iPSAwareMapProperties, writer);
			BinaryUtil.WriteVariantBool(_autoFillFeatureCache, writer);
			BinaryUtil.WriteCIMObject(_geotriggerProperties, writer);
			BinaryUtil.WriteVariantBool(_useMasking, writer);
			// The display units are written as raw ints, so an unchanged -1 goes out as 4 bytes.
			writer.Write(_locationDisplayUnit);
			writer.Write(_elevationDisplayUnit);
			// These two writes must stay last to match the two reads that end
			// Deserialize(BinaryReader).
			BinaryUtil.WriteSimpleArray(_standaloneTables, writer);
			BinaryUtil.WriteCIMObjectArray(_elevationSurfaces, writer);
		}

	  #endregion Binary serialization
	}
}
