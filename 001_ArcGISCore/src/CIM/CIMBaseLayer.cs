/*
 * Defines the abstract base layer definition: a bag of display, legend, popup, scale, cache,
 * refresh, time and effect settings that each layer kind inherits from CIMDefinition. Every
 * setting lives in a private field behind a property whose setter stores the value and raises a
 * change notification. The same fields are saved and restored in three formats: XML through
 * ReadXmlElement and WriteXmlElements, JSON through the JObject Serialize and Deserialize pair,
 * and a positional binary stream through the BinaryReader and BinaryWriter pair. Each format first
 * lets the base class handle its own members and then handles this class's fields, which is why
 * every override calls base before doing its own work.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;


// Shared
using ArcGIS.Shared.Internal.CIM;

// Core
using ArcGIS.Core.Internal.CIM;


using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;


namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// A base layer
    /// </summary>
    public abstract class CIMBaseLayer : CIMDefinition
    {
        /// <summary>
        /// XML element names, one per field. Each value is spelled exactly like its property name,
        /// and the setters pass these constants to RaisePropertyChanged, so a constant serves both
        /// as the XML tag and as the name reported in change notifications. Renaming one changes
        /// the element name written to and expected in XML as well as the name listeners receive.
        /// </summary>
        private const string _xml_element_Attribution = "Attribution";
        private const string _xml_element_Description = "Description";
        private const string _xml_element_LayerElevation = "LayerElevation";
        private const string _xml_element_Expanded = "Expanded";
        private const string _xml_element_Layer3DProperties = "Layer3DProperties";
        private const string _xml_element_LayerMasks = "LayerMasks";
        private const string _xml_element_LayerType = "LayerType";
        private const string _xml_element_MaxScale = "MaxScale";
        private const string _xml_element_MinScale = "MinScale";
        private const string _xml_element_LayerScaleVisibilityOptions = "LayerScaleVisibilityOptions";
        private const string _xml_element_ShowLegends = "ShowLegends";
        private const string _xml_element_Transparency = "Transparency";
        private const string _xml_element_Visibility = "Visibility";
        private const string _xml_element_DisplayCacheType = "DisplayCacheType";
        private const string _xml_element_MaxDisplayCacheAge = "MaxDisplayCacheAge";
        private const string _xml_element_LayerTemplate = "LayerTemplate";
        private const string _xml_element_PopupInfo = "PopupInfo";
        private const string _xml_element_ShowPopups = "ShowPopups";
        private const string _xml_element_ServiceLayerID = "ServiceLayerID";
        private const string _xml_element_Charts = "Charts";
        private const string _xml_element_Searchable = "Searchable";
        private const string _xml_element_RefreshRate = "RefreshRate";
        private const string _xml_element_RefreshRateUnit = "RefreshRateUnit";
        private const string _xml_element_ShowMapTips = "ShowMapTips";
        private const string _xml_element_CustomProperties = "CustomProperties";
        private const string _xml_element_WebMapLayerID = "WebMapLayerID";
        private const string _xml_element_BlendingMode = "BlendingMode";
        private const string _xml_element_AllowDrapingOnIntegratedMesh = "AllowDrapingOnIntegratedMesh";
        private const string _xml_element_RasterizeOnExport = "RasterizeOnExport";
        private const string _xml_element_UseVisibilityTimeExtent = "UseVisibilityTimeExtent";
        private const string _xml_element_VisibilityTimeExtent = "VisibilityTimeExtent";
        private const string _xml_element_EnableLayerEffects = "EnableLayerEffects";
        private const string _xml_element_LayerEffects = "LayerEffects";

        /// <summary>
        /// JSON property names, the camelCase forms of the XML names. They are used only by the
        /// JObject Serialize and Deserialize overrides, so changing one breaks reading JSON written
        /// with the old name but has no effect on XML, binary output or notifications.
        /// </summary>
        private const string _json_property_attribution = "attribution";
        private const string _json_property_description = "description";
        private const string _json_property_layerElevation = "layerElevation";
        private const string _json_property_expanded = "expanded";
        private const string _json_property_layer3DProperties = "layer3DProperties";
        private const string _json_property_layerMasks = "layerMasks";
        private const string _json_property_layerType = "layerType";
        private const string _json_property_maxScale = "maxScale";
        private const string _json_property_minScale = "minScale";
        private const string _json_property_layerScaleVisibilityOptions = "layerScaleVisibilityOptions";
        private const string _json_property_showLegends = "showLegends";
        private const string _json_property_transparency = "transparency";
        private const string _json_property_visibility = "visibility";
        private const string _json_property_displayCacheType = "displayCacheType";
        private const string _json_property_maxDisplayCacheAge = "maxDisplayCacheAge";
        private const string _json_property_layerTemplate = "layerTemplate";
        private const string _json_property_popupInfo = "popupInfo";
        private const string _json_property_showPopups = "showPopups";
        private const string _json_property_serviceLayerID = "serviceLayerID";
        private const string _json_property_charts = "charts";
        private const string _json_property_searchable = "searchable";
        private const string _json_property_refreshRate = "refreshRate";
        private const string _json_property_refreshRateUnit = "refreshRateUnit";
        private const string _json_property_showMapTips = "showMapTips";
        private const string _json_property_customProperties = "customProperties";
        private const string _json_property_webMapLayerID = "webMapLayerID";
        private const string _json_property_blendingMode = "blendingMode";
        private const string _json_property_allowDrapingOnIntegratedMesh = "allowDrapingOnIntegratedMesh";
        private const string _json_property_rasterizeOnExport = "rasterizeOnExport";
        private const string _json_property_useVisibilityTimeExtent = "useVisibilityTimeExtent";
        private const string _json_property_visibilityTimeExtent = "visibilityTimeExtent";
        private const string _json_property_enableLayerEffects = "enableLayerEffects";
        private const string _json_property_layerEffects = "layerEffects";


        #region Fields

        /// <summary>
        /// Backing fields. The serializers read and assign these fields directly rather than going
        /// through the properties, so loading a layer from XML, JSON or binary raises no change
        /// notifications. Fields without an initializer start at the language default: null for
        /// strings, arrays and objects, false for bools, 0 for numbers and the zero member of each
        /// enum.
        /// </summary>
        private string _attribution;
        private string _description;
        private CIMLayerElevationSurface _layerElevation;
        private bool _expanded;
        private CIM3DLayerProperties _layer3DProperties;
        /// <summary>
        /// Stored as a plain string array. It is written with the simple array helpers in every
        /// format, unlike the arrays of CIM objects below, which use the CIM array helpers.
        /// </summary>
        private string[] _layerMasks;
        private MapLayerType _layerType;
        private double _maxScale;
        private double _minScale;
        private CIMLayerScaleVisibilityOptions _layerScaleVisibilityOptions;
        /// <summary>
        /// Starts as true rather than the bool default. The JSON writer passes true next to this
        /// field, matching this initializer, so a change to one of the two should be made to the
        /// other as well.
        /// </summary>
        private bool _showLegends = true;
        private double _transparency;
        private bool _visibility = true;
        private DisplayCacheType _displayCacheType;
        /// <summary>
        /// Starts at 5. The JSON writer passes the same 5 next to it, so the initializer and that
        /// argument need to change together.
        /// </summary>
        private double _maxDisplayCacheAge = 5;
        private CIMLayerTemplate _layerTemplate;
        private CIMPopupInfo _popupInfo;
        private bool _showPopups = true;
        /// <summary>
        /// -1 is the "no identifier" value described on the ServiceLayerID property. A layer that
        /// never sets the ID keeps -1, and the JSON writer passes -1 alongside it.
        /// </summary>
        private int _serviceLayerID = -1;
        private CIMChart[] _charts;
        private bool _searchable;
        /// <summary>
        /// Starts at -1, which is also the value passed beside it by the JSON writer. How the
        /// number is read depends on _refreshRateUnit, which starts as seconds.
        /// </summary>
        private double _refreshRate = -1;
        private esriTimeUnits _refreshRateUnit = esriTimeUnits.esriTimeUnitsSeconds;
        private bool _showMapTips;
        private CIMStringMap[] _customProperties;
        private string _webMapLayerID;
        /// <summary>
        /// Starts as Alpha rather than whichever member has the numeric value zero. Binary output
        /// stores the enum as an Int32 and JSON output stores its name.
        /// </summary>
        private BlendingMode _blendingMode = BlendingMode.Alpha;
        /// <summary>
        /// The only flag here, besides the legend, visibility and popup flags, that starts as true.
        /// Its JSON write passes true beside it, matching this initializer.
        /// </summary>
        private bool _allowDrapingOnIntegratedMesh = true;
        private bool _rasterizeOnExport;
        private bool _useVisibilityTimeExtent;
        /// <summary>
        /// Its type comes from the ArcGIS.Core.Data namespace rather than the CIM one. For that
        /// reason the XML reader loads it with ReadExternalElement instead of ReadCIMElement.
        /// </summary>
        private TimeExtent _visibilityTimeExtent;
        private bool _enableLayerEffects;
        /// <summary>
        /// Written with its full namespace. The element type comes from ArcGIS.Core.Internal.CIM,
        /// and the full name keeps it from being resolved against another type of the same name
        /// brought in by the other using directives.
        /// </summary>
        private ArcGIS.Core.Internal.CIM.CIMLayerEffect[] _layerEffects;
        #endregion

        #region Properties
        /// <summary>
        /// The attribution of the layer.
        /// </summary>
        public string Attribution
        {
            // All properties in this class follow the same pattern: the getter returns the field,
            // and the setter assigns the field and then raises the notification named by that
            // field's XML constant.
            get { return _attribution; }
            set
            {
                // The setter does not compare the new value with the old one, so assigning the
                // current value still raises a notification.
                _attribution = value;
                RaisePropertyChanged(_xml_element_Attribution);
            }
        }
        /// <summary>
        /// The description of the layer.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged(_xml_element_Description);
            }
        }
        /// <summary>
        /// The layer elevation for the Layer
        /// </summary>
        public CIMLayerElevationSurface LayerElevation
        {
            get { return _layerElevation; }
            set
            {
                _layerElevation = value;
                RaisePropertyChanged(_xml_element_LayerElevation);
            }
        }
        /// <summary>
        /// True if the layer is expanded
        /// </summary>
        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                _expanded = value;
                RaisePropertyChanged(_xml_element_Expanded);
            }
        }
        /// <summary>
        /// The Layer3DProperties defines 3D symbology on this layer. This allows a layer to override the global illumination for the map, add edges/extrusions, override the minimum 3D symbol size, override scale symbols, or have no 3d properties.
        /// </summary>
        public CIM3DLayerProperties Layer3DProperties
        {
            get { return _layer3DProperties; }
            set
            {
                _layer3DProperties = value;
                RaisePropertyChanged(_xml_element_Layer3DProperties);
            }
        }
        /// <summary>
        /// The layer masks.
        /// </summary>
        public string[] LayerMasks
        {
            // The getter hands out the stored array itself, not a copy. Changing an element
            // through it updates the layer without raising any notification; only assigning a
            // whole new array through the setter does.
            get { return _layerMasks; }
            set
            {
                _layerMasks = value;
                RaisePropertyChanged(_xml_element_LayerMasks);
            }
        }
        /// <summary>
        /// The Type of the Layer.
        /// </summary>
        public MapLayerType LayerType
        {
            get { return _layerType; }
            set
            {
                _layerType = value;
                RaisePropertyChanged(_xml_element_LayerType);
            }
        }
        /// <summary>
        /// The max Scale.
        /// </summary>
        public double MaxScale
        {
            // MaxScale and MinScale are stored independently. Neither setter checks the value
            // against the other or against any range, so any pair of doubles, including MaxScale
            // larger than MinScale, is kept as given.
            get { return _maxScale; }
            set
            {
                _maxScale = value;
                RaisePropertyChanged(_xml_element_MaxScale);
            }
        }
        /// <summary>
        /// The min scale.
        /// </summary>
        public double MinScale
        {
            get { return _minScale; }
            set
            {
                _minScale = value;
                RaisePropertyChanged(_xml_element_MinScale);
            }
        }
        /// <summary>
        /// The layerScaleVisibilityOptions.
        /// </summary>
        public CIMLayerScaleVisibilityOptions LayerScaleVisibilityOptions
        {
            get { return _layerScaleVisibilityOptions; }
            set
            {
                _layerScaleVisibilityOptions = value;
                RaisePropertyChanged(_xml_element_LayerScaleVisibilityOptions);
            }
        }
        /// <summary>
        /// If true, the layer is shown in the legend.
        /// </summary>
        public bool ShowLegends
        {
            get { return _showLegends; }
            set
            {
                _showLegends = value;
                RaisePropertyChanged(_xml_element_ShowLegends);
            }
        }
        /// <summary>
        /// The transparency.
        /// </summary>
        public double Transparency
        {
            // No clamping or range check is applied, so any double assigned here is stored and
            // serialized unchanged. It starts at 0, the value the JSON writer passes next to it.
            get { return _transparency; }
            set
            {
                _transparency = value;
                RaisePropertyChanged(_xml_element_Transparency);
            }
        }
        /// <summary>
        /// True if the layer is visible.
        /// </summary>
        public bool Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                RaisePropertyChanged(_xml_element_Visibility);
            }
        }
        /// <summary>
        /// The type of the display cache.
        /// </summary>
        public DisplayCacheType DisplayCacheType   
        {
            get { return _displayCacheType; }
            set
            {
                _displayCacheType = value;
                RaisePropertyChanged(_xml_element_DisplayCacheType);
            }
        }
        /// <summary>
        /// The maximum display cache age.
        /// </summary>
        public double MaxDisplayCacheAge   
        {
            get { return _maxDisplayCacheAge; }
            set
            {
                _maxDisplayCacheAge = value;
                RaisePropertyChanged(_xml_element_MaxDisplayCacheAge);
            }
        }
        /// <summary>
        /// The layer template.
        /// </summary>
        public CIMLayerTemplate LayerTemplate
        {
            get { return _layerTemplate; }
            set
            {
                _layerTemplate = value;
                RaisePropertyChanged(_xml_element_LayerTemplate);
            }
        }
        /// <summary>
        /// The popup Info.
        /// </summary>
        public CIMPopupInfo PopupInfo
        {
            get { return _popupInfo; }
            set
            {
                _popupInfo = value;
                RaisePropertyChanged(_xml_element_PopupInfo);
            }
        }
        /// <summary>
        /// If true, the pop up is shown.
        /// </summary>
        public bool ShowPopups
        {
            get { return _showPopups; }
            set
            {
                _showPopups = value;
                RaisePropertyChanged(_xml_element_ShowPopups);
            }
        }
        /// <summary>
        /// The service layer identifier (a value of -1 means no identifier is in use).
        /// </summary>
        public int ServiceLayerID
        {
            // Assigning -1 returns the layer to the "no identifier" state described above, because
            // that is the field's initial value.
            get { return _serviceLayerID; }
            set
            {
                _serviceLayerID = value;
                RaisePropertyChanged(_xml_element_ServiceLayerID);
            }
        }
        /// <summary>
        /// The charts.
        /// </summary>
        public CIMChart[] Charts
        {
            // Like LayerMasks, this returns the stored array reference, so in-place edits to the
            // charts raise no notification.
            get { return _charts; }
            set
            {
                _charts = value;
                RaisePropertyChanged(_xml_element_Charts);
            }
        }
        /// <summary>
        /// If true, the Layer is searchable.
        /// </summary>
        /// <remarks>Adjusting the Searchable value will only affect a CIMFeatureLayer.</remarks>
        public bool Searchable
        {
            // The setter stores and serializes the flag for every layer type. Nothing in this
            // class limits it to feature layers; the remark above describes how other code uses
            // the value.
            get { return _searchable; }
            set
            {
                _searchable = value;
                RaisePropertyChanged(_xml_element_Searchable);
            }
        }
        /// <summary>
        /// The refresh rate.
        /// </summary>
        public double RefreshRate
        {
            // The number is meaningful only together with RefreshRateUnit. The two are separate
            // fields, set, notified and serialized independently, so changing one never adjusts
            // the other.
            get { return _refreshRate; }
            set
            {
                _refreshRate = value;
                RaisePropertyChanged(_xml_element_RefreshRate);
            }
        }
        /// <summary>
        /// The refresh rate unit.
        /// </summary>
        public esriTimeUnits RefreshRateUnit
        {
            get { return _refreshRateUnit; }
            set
            {
                _refreshRateUnit = value;
                RaisePropertyChanged(_xml_element_RefreshRateUnit);
            }
        }
        /// <summary>
        ///If true, the cursor will be changed to a hand cursor when hovering over a map location,
        ///indicating the presence of a map tip.
        /// </summary>
        public bool ShowMapTips
        {
            get { return _showMapTips; }
            set
            {
                _showMapTips = value;
                RaisePropertyChanged(_xml_element_ShowMapTips);
            }
        }
        /// <summary>
        /// The custom properties on the layer.
        /// </summary>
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
        /// The web Map Layer ID.
        /// </summary>
        public string WebMapLayerID
        {
            get { return _webMapLayerID; }
            set
            {
                _webMapLayerID = value;
                RaisePropertyChanged(_xml_element_WebMapLayerID);
            }
        }
        /// <summary>
        /// The blending mode.
        /// </summary>
        public BlendingMode BlendingMode
        {
            get { return _blendingMode; }
            set
            {
                _blendingMode = value;
                RaisePropertyChanged(_xml_element_BlendingMode);
            }
        }
        /// <summary>
        /// If true, the layer can be draped on the 3d surface.
        /// </summary>
        public bool AllowDrapingOnIntegratedMesh
        {
            get { return _allowDrapingOnIntegratedMesh; }
            set
            {
                _allowDrapingOnIntegratedMesh = value;
                RaisePropertyChanged(_xml_element_AllowDrapingOnIntegratedMesh);
            }
        }
        /// <summary>
        /// If true, the layer is simplified to raster. This is to improve performance.
        /// </summary>
        public bool RasterizeOnExport
        {
            get { return _rasterizeOnExport; }
            set
            {
                _rasterizeOnExport = value;
                RaisePropertyChanged(_xml_element_RasterizeOnExport);
            }
        }
        /// <summary>
        /// Determines if the layer uses a visibility timeextent.
        /// </summary>
        public bool UseVisibilityTimeExtent
        {
            // This flag and VisibilityTimeExtent are separate fields. Setting the flag to true
            // does not create an extent, and assigning an extent does not set the flag, so callers
            // that need both must set both.
            get { return _useVisibilityTimeExtent; }
            set
            {
                _useVisibilityTimeExtent = value;
                RaisePropertyChanged(_xml_element_UseVisibilityTimeExtent);
            }
        }
        /// <summary>
        /// The visibility <see cref="TimeExtent"/>.
        /// </summary>
        public TimeExtent VisibilityTimeExtent
        {
            // Null is allowed. Every serializer handles this field as an optional object, just
            // like the other object-valued fields.
            get { return _visibilityTimeExtent; }
            set
            {
                _visibilityTimeExtent = value;
                RaisePropertyChanged(_xml_element_VisibilityTimeExtent);
            }
        }
        /// <summary>
        /// If false, the layer effects are rendered directly to the screen. Otherwise, all the layer effects will be flattened and Drawn as a Raster before being used by other layer effects.
        /// </summary>
        /// <remarks>When a layer with multiple layer effects set to false is encountered in CIM 5, the first one is moved to <see cref="CIM.CIMBaseLayer.LayerEffects"/>.</remarks>
        public bool EnableLayerEffects
        {
            // Stored apart from LayerEffects. Nothing in this class moves effects between the two
            // properties when the flag changes.
            get { return _enableLayerEffects; }
            set
            {
                _enableLayerEffects = value;
                RaisePropertyChanged(_xml_element_EnableLayerEffects);
            }
        }
        /// <summary>
        /// The Visual Effects associated with the layer.
        /// </summary>
        public ArcGIS.Core.Internal.CIM.CIMLayerEffect[] LayerEffects
        {
            // Returns the stored array itself, so in-place edits to individual effects are not
            // reported through change notifications.
            get { return _layerEffects; }
            set
            {
                _layerEffects = value;
                RaisePropertyChanged(_xml_element_LayerEffects);
            }
        }


        #endregion


        #region Xml Serialization

        /// <summary>
        /// Read member/field values from Xml. 
        /// </summary>
        /// <param name="reader"><see cref="XmlReader"/> open and positioned on an element, to be used to populate this object by calling <see cref="CIMObject.ReadXml(XmlReader)"/>.</param>
        /// <returns><c>true</c> if a field/element is successfully read; <c>false</c> otherwise.</returns>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // give CIMDefinition a chance to read the reader first.
            if (base.ReadXmlElement(reader)) return true;

            // Each branch matches the current element's name against one constant, stores the
            // parsed value directly in the field and returns true. The order of the branches does
            // not matter because element names are unique. Element order in the XML is therefore
            // free.
            if (reader.Name == _xml_element_Attribution)
            {
                // ReadBasicElement converts the element's text to the given type. The same call is
                // used for strings, bools, numbers and enums.
                _attribution = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_Description)
            {
                _description = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_LayerElevation)
            {
                // Nested CIM objects are read with ReadCIMElement, which builds the object given
                // by the type argument from the child element.
                _layerElevation = reader.ReadCIMElement<CIMLayerElevationSurface>();
                return true;
            }
            if (reader.Name == _xml_element_Expanded)
            {
                _expanded = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_Layer3DProperties)
            {
                _layer3DProperties = reader.ReadCIMElement<CIM3DLayerProperties>();
                return true;
            }
            if (reader.Name == _xml_element_LayerMasks)
            {
                // Layer masks use the simple array reader because they are plain strings. Charts,
                // custom properties and layer effects below hold CIM objects and use
                // ReadCIMArrayElement instead.
                _layerMasks = reader.ReadCIMSimpleArrayElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_LayerType)
            {
                _layerType = reader.ReadBasicElement<MapLayerType>();
                return true;
            }
            if (reader.Name == _xml_element_MaxScale)
            {
                _maxScale = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_MinScale)
            {
                _minScale = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_LayerScaleVisibilityOptions)
            {
                _layerScaleVisibilityOptions = reader.ReadCIMElement<CIMLayerScaleVisibilityOptions>();
                return true;
            }
            if (reader.Name == _xml_element_ShowLegends)
            {
                _showLegends = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_Transparency)
            {
                _transparency = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_Visibility)
            {
                _visibility = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_DisplayCacheType)
            {
                _displayCacheType = reader.ReadBasicElement<DisplayCacheType>();
                return true;
            }
            if (reader.Name == _xml_element_MaxDisplayCacheAge)
            {
                _maxDisplayCacheAge = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_LayerTemplate)
            {
                _layerTemplate = reader.ReadCIMElement<CIMLayerTemplate>();
                return true;
            }
            if (reader.Name == _xml_element_PopupInfo)
            {
                _popupInfo = reader.ReadCIMElement<CIMPopupInfo>();
                return true;
            }
            if (reader.Name == _xml_element_ShowPopups)
            {
                _showPopups = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_ServiceLayerID)
            {
                _serviceLayerID = reader.ReadBasicElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_Charts)
            {
                // Whatever this reader returns replaces the whole _charts array; it is not merged
                // with any charts already held.
                _charts = reader.ReadCIMArrayElement<CIMChart>();
                return true;
            }
            if (reader.Name == _xml_element_Searchable)
            {
                _searchable = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_RefreshRate)
            {
                _refreshRate = reader.ReadBasicElement<double>();
                return true;
            }
            if (reader.Name == _xml_element_RefreshRateUnit)
            {
                _refreshRateUnit = reader.ReadBasicElement<esriTimeUnits>();
                return true;
            }
            if (reader.Name == _xml_element_ShowMapTips)
            {
                _showMapTips = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_CustomProperties)
            {
                _customProperties = reader.ReadCIMArrayElement<CIMStringMap>();
                return true;
            }
            if (reader.Name == _xml_element_WebMapLayerID)
            {
                _webMapLayerID = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_BlendingMode)
            {
                _blendingMode = reader.ReadBasicElement<BlendingMode>();
                return true;
            }
            if (reader.Name == _xml_element_AllowDrapingOnIntegratedMesh)
            {
                _allowDrapingOnIntegratedMesh = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_RasterizeOnExport)
            {
                _rasterizeOnExport = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_UseVisibilityTimeExtent)
            {
                _useVisibilityTimeExtent = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_VisibilityTimeExtent)
            {
                // TimeExtent is not read through ReadCIMElement like the other objects;
                // ReadExternalElement is used for this one field.
                _visibilityTimeExtent = reader.ReadExternalElement<TimeExtent>();
                return true;
            }
            if (reader.Name == _xml_element_EnableLayerEffects)
            {
                _enableLayerEffects = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_LayerEffects)
            {
                // The element type is written with its full namespace here as well, matching the
                // field declaration.
                _layerEffects = reader.ReadCIMArrayElement<ArcGIS.Core.Internal.CIM.CIMLayerEffect>();
                return true;
            }
            // Returning false reports that neither this class nor its base recognised the element,
            // leaving the caller of ReadXmlElement to deal with it.
            return false;
        }

        /// <summary>
        /// Serialize the objects fields, properties, and sub-objects into the Xml Writer. This is called by WriteXml, for simple refactoring and inheritance
        /// </summary>
        /// <param name="writer"><see cref="XmlWriter"/> open and positioned to write an element, to populate with the content of this object, when ToXml() is called.</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            // The base class writes its elements first, so this layer's elements follow them.
            // After that the elements appear in the order of these calls, which is also the order
            // the fields are declared.
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_Attribution, _attribution);
            writer.WriteElement(_xml_element_Description, _description);
            writer.WriteElement(_xml_element_LayerElevation, _layerElevation);
            writer.WriteElement(_xml_element_Expanded, _expanded);
            writer.WriteElement(_xml_element_Layer3DProperties, _layer3DProperties);
            // Arrays go through WriteArrayElement, while scalar and object fields go through
            // WriteElement. The helper for each field mirrors the reader used for that element in
            // ReadXmlElement.
            writer.WriteArrayElement(_xml_element_LayerMasks, _layerMasks);
            writer.WriteElement(_xml_element_LayerType, _layerType);
            writer.WriteElement(_xml_element_MaxScale, _maxScale);
            writer.WriteElement(_xml_element_MinScale, _minScale);
            writer.WriteElement(_xml_element_LayerScaleVisibilityOptions, _layerScaleVisibilityOptions);
            writer.WriteElement(_xml_element_ShowLegends, _showLegends);
            writer.WriteElement(_xml_element_Transparency, _transparency);
            writer.WriteElement(_xml_element_Visibility, _visibility);
            writer.WriteElement(_xml_element_DisplayCacheType, _displayCacheType);
            writer.WriteElement(_xml_element_MaxDisplayCacheAge, _maxDisplayCacheAge);
            writer.WriteElement(_xml_element_LayerTemplate, _layerTemplate);
            writer.WriteElement(_xml_element_PopupInfo, _popupInfo);   
            writer.WriteElement(_xml_element_ShowPopups, _showPopups);
            writer.WriteElement(_xml_element_ServiceLayerID, _serviceLayerID);
            writer.WriteArrayElement(_xml_element_Charts, _charts);   
            writer.WriteElement(_xml_element_Searchable, _searchable);
            writer.WriteElement(_xml_element_RefreshRate, _refreshRate);
            writer.WriteElement(_xml_element_RefreshRateUnit, _refreshRateUnit);
            writer.WriteElement(_xml_element_ShowMapTips, _showMapTips);
            writer.WriteArrayElement(_xml_element_CustomProperties, _customProperties);
            writer.WriteElement(_xml_element_WebMapLayerID, _webMapLayerID);
            writer.WriteElement(_xml_element_BlendingMode, _blendingMode);
            writer.WriteElement(_xml_element_AllowDrapingOnIntegratedMesh, _allowDrapingOnIntegratedMesh);
            writer.WriteElement(_xml_element_RasterizeOnExport, _rasterizeOnExport);
            writer.WriteElement(_xml_element_UseVisibilityTimeExtent, _useVisibilityTimeExtent);
            // Written with the same WriteElement call as the CIM objects, although ReadXmlElement
            // reads it back with ReadExternalElement.
            writer.WriteElement(_xml_element_VisibilityTimeExtent, _visibilityTimeExtent);  
            writer.WriteElement(_xml_element_EnableLayerEffects, _enableLayerEffects);
            writer.WriteArrayElement(_xml_element_LayerEffects, _layerEffects);
        }
        #endregion

        #region JSON Serialization

        /// <summary>
        /// Builds the JSON form by adding one property per field to the JObject that the base class
        /// has already filled with its own members.
        /// </summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // These string overloads take no settings and pass true as their last argument. The
            // same form is used for _webMapLayerID further down.
            jObject.AddValueProperty(_json_property_attribution, _attribution, true);
            jObject.AddValueProperty(_json_property_description, _description, true);
            jObject.AddCIMObjectProperty(_json_property_layerElevation, _layerElevation, settings);
            // For value fields the argument after the value equals the field's initializer: false
            // here, true for showLegends, 0 for the scales and transparency, 5 for the cache age
            // and -1 for the service ID and refresh rate. A change to an initializer should be
            // repeated in that argument.
            jObject.AddValueProperty(_json_property_expanded, _expanded, false, settings);
            jObject.AddCIMObjectProperty(_json_property_layer3DProperties, _layer3DProperties, settings);
            jObject.AddSimpleArrayProperty(_json_property_layerMasks, _layerMasks);
            // Enums are assigned directly as their member name. For example, BlendingMode.Alpha
            // becomes the string "Alpha", not its number. The reader turns the name back with
            // TrySetEnumMember, so renaming an enum member breaks reading JSON written earlier.
            jObject[_json_property_layerType] = _layerType.ToString();
            jObject.AddValueProperty(_json_property_maxScale, _maxScale, 0, settings);
            jObject.AddValueProperty(_json_property_minScale, _minScale, 0, settings);
            jObject.AddCIMObjectProperty(_json_property_layerScaleVisibilityOptions, _layerScaleVisibilityOptions, settings);
            jObject.AddValueProperty(_json_property_showLegends, _showLegends, true, settings);
            jObject.AddValueProperty(_json_property_transparency, _transparency, 0, settings);
            jObject.AddValueProperty(_json_property_visibility, _visibility, true, settings);
            jObject[_json_property_displayCacheType] = _displayCacheType.ToString();
            jObject.AddValueProperty(_json_property_maxDisplayCacheAge, _maxDisplayCacheAge, 5, settings);
            jObject.AddCIMObjectProperty(_json_property_layerTemplate, _layerTemplate, settings);
            jObject.AddCIMObjectProperty(_json_property_popupInfo, _popupInfo, settings);
            jObject.AddValueProperty(_json_property_showPopups, _showPopups, true, settings);
            jObject.AddValueProperty(_json_property_serviceLayerID, _serviceLayerID, -1, settings);
            // Arrays of CIM objects use AddCIMObjectArrayProperty, while the plain string masks
            // above use AddSimpleArrayProperty.
            jObject.AddCIMObjectArrayProperty(_json_property_charts, _charts, settings);
            jObject.AddValueProperty(_json_property_searchable, _searchable, false, settings);
            jObject.AddValueProperty(_json_property_refreshRate, _refreshRate, -1, settings);
            jObject[_json_property_refreshRateUnit] = _refreshRateUnit.ToString();
            jObject.AddValueProperty(_json_property_showMapTips, _showMapTips, false, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_customProperties, _customProperties, settings);
            jObject.AddValueProperty(_json_property_webMapLayerID, _webMapLayerID, true);
            jObject[_json_property_blendingMode] = _blendingMode.ToString();
            jObject.AddValueProperty(_json_property_allowDrapingOnIntegratedMesh, _allowDrapingOnIntegratedMesh, true, settings);
            jObject.AddValueProperty(_json_property_rasterizeOnExport, _rasterizeOnExport, false, settings);
            jObject.AddValueProperty(_json_property_useVisibilityTimeExtent, _useVisibilityTimeExtent, false, settings);
            // TimeExtent is added with the same helper as the CIM objects, even though its type
            // comes from the data namespace.
            jObject.AddCIMObjectProperty(_json_property_visibilityTimeExtent, _visibilityTimeExtent, settings);
            jObject.AddValueProperty(_json_property_enableLayerEffects, _enableLayerEffects, false, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_layerEffects, _layerEffects, settings);
        }

        /// <summary>
        /// Restores the fields from a JObject after the base class has taken its own members from
        /// it. Each helper writes through a ref straight into the field, so no change notifications
        /// are raised while loading.
        /// </summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // The helper used for each field mirrors the one used when writing it: simple, CIM
            // object, simple array, CIM object array or enum.
            jObject.TrySetSimpleMember(_json_property_attribution, ref _attribution);
            jObject.TrySetSimpleMember(_json_property_description, ref _description);
            jObject.TrySetCIMObjectMember(_json_property_layerElevation, ref _layerElevation, settings);
            jObject.TrySetSimpleMember(_json_property_expanded, ref _expanded);
            jObject.TrySetCIMObjectMember(_json_property_layer3DProperties, ref _layer3DProperties, settings);
            jObject.TrySetSimpleArrayMember(_json_property_layerMasks, ref _layerMasks);
            // The three enum fields and the blending mode are read with TrySetEnumMember. This
            // pairs with the ToString calls in Serialize, which write each enum as its member
            // name.
            jObject.TrySetEnumMember(_json_property_layerType, ref _layerType);
            jObject.TrySetSimpleMember(_json_property_maxScale, ref _maxScale);
            jObject.TrySetSimpleMember(_json_property_minScale, ref _minScale);
            jObject.TrySetCIMObjectMember(_json_property_layerScaleVisibilityOptions, ref _layerScaleVisibilityOptions, settings);
            jObject.TrySetSimpleMember(_json_property_showLegends, ref _showLegends);
            jObject.TrySetSimpleMember(_json_property_transparency, ref _transparency);
            jObject.TrySetSimpleMember(_json_property_visibility, ref _visibility);
            jObject.TrySetEnumMember(_json_property_displayCacheType, ref _displayCacheType);
            jObject.TrySetSimpleMember(_json_property_maxDisplayCacheAge, ref _maxDisplayCacheAge);
            jObject.TrySetCIMObjectMember(_json_property_layerTemplate, ref _layerTemplate, settings);
            jObject.TrySetCIMObjectMember(_json_property_popupInfo, ref _popupInfo, settings);
            jObject.TrySetSimpleMember(_json_property_showPopups, ref _showPopups);
            jObject.TrySetSimpleMember(_json_property_serviceLayerID, ref _serviceLayerID);
            // The charts are loaded through the CIM object array helper, matching
            // AddCIMObjectArrayProperty in Serialize.
            jObject.TrySetCIMObjectArrayMember(_json_property_charts, ref _charts, settings);
            jObject.TrySetSimpleMember(_json_property_searchable, ref _searchable);
            jObject.TrySetSimpleMember(_json_property_refreshRate, ref _refreshRate);
            jObject.TrySetEnumMember(_json_property_refreshRateUnit, ref _refreshRateUnit);
            jObject.TrySetSimpleMember(_json_property_showMapTips, ref _showMapTips);
            jObject.TrySetCIMObjectArrayMember(_json_property_customProperties, ref _customProperties, settings);
            jObject.TrySetSimpleMember(_json_property_webMapLayerID, ref _webMapLayerID);
            jObject.TrySetEnumMember(_json_property_blendingMode, ref _blendingMode);
            jObject.TrySetSimpleMember(_json_property_allowDrapingOnIntegratedMesh, ref _allowDrapingOnIntegratedMesh);
            jObject.TrySetSimpleMember(_json_property_rasterizeOnExport, ref _rasterizeOnExport);
            jObject.TrySetSimpleMember(_json_property_useVisibilityTimeExtent, ref _useVisibilityTimeExtent);
            jObject.TrySetCIMObjectMember(_json_property_visibilityTimeExtent, ref _visibilityTimeExtent, settings);
            jObject.TrySetSimpleMember(_json_property_enableLayerEffects, ref _enableLayerEffects);
            jObject.TrySetCIMObjectArrayMember(_json_property_layerEffects, ref _layerEffects, settings);

        }

        #endregion

        #region Binary Serialization

        /// <summary>
        /// Binary data carries no field names, so fields are read strictly by position. This
        /// sequence must match Serialize(BinaryWriter) exactly; inserting, removing or reordering a
        /// field in one method without the same change in the other shifts every later read.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            // Strings are read with their length stored as a character count, the same size type
            // the writer uses.
            _attribution = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _description = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // The `as` cast yields null instead of throwing when the stored object is of another
            // type, so a mismatched record leaves the field null.
            _layerElevation = BinaryUtil.ReadCIMObject(reader) as CIMLayerElevationSurface;
            _expanded = BinaryUtil.ReadVariantBool(reader, true);
            _layer3DProperties = BinaryUtil.ReadCIMObject(reader) as CIM3DLayerProperties;
            _layerMasks = BinaryUtil.ReadStringArray(reader);
            // A cast from Int32 to an enum does not check that the number names a defined member,
            // so any stored number is kept as is. The same holds for the other enum fields read
            // below.
            _layerType = (MapLayerType)reader.ReadInt32();
            _maxScale = reader.ReadDouble();
            _minScale = reader.ReadDouble();
            _layerScaleVisibilityOptions = BinaryUtil.ReadCIMObject(reader) as CIMLayerScaleVisibilityOptions;
            _showLegends = BinaryUtil.ReadVariantBool(reader, true);
            _transparency = reader.ReadDouble();
            _visibility = BinaryUtil.ReadVariantBool(reader, true);
            _displayCacheType = (DisplayCacheType)reader.ReadInt32();
            _maxDisplayCacheAge = reader.ReadDouble();
            _layerTemplate = BinaryUtil.ReadCIMObject(reader) as CIMLayerTemplate;
            _popupInfo = BinaryUtil.ReadCIMObject(reader) as CIMPopupInfo;
            _showPopups = BinaryUtil.ReadVariantBool(reader, true);
            _serviceLayerID = reader.ReadInt32();
            // Arrays are filled through a ref argument instead of a returned value; the helper
            // assigns the field itself.
            BinaryUtil.ReadCIMObjectArray(ref _charts, reader);
            _searchable = BinaryUtil.ReadVariantBool(reader, true);
            _refreshRate = reader.ReadDouble();
            _refreshRateUnit = (esriTimeUnits)reader.ReadInt32();
            _showMapTips = BinaryUtil.ReadVariantBool(reader, true);
            BinaryUtil.ReadCIMObjectArray(ref _customProperties, reader);
            _webMapLayerID = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _blendingMode = (BlendingMode)reader.ReadInt32();
            _allowDrapingOnIntegratedMesh = BinaryUtil.ReadVariantBool(reader, true);
            _rasterizeOnExport = BinaryUtil.ReadVariantBool(reader, true);
            _useVisibilityTimeExtent = BinaryUtil.ReadVariantBool(reader, true);
            // Read back with the general ReadCIMObject and an `as` cast, matching WriteCIMObject
            // in Serialize.
            _visibilityTimeExtent = BinaryUtil.ReadCIMObject(reader) as TimeExtent;
            _enableLayerEffects = BinaryUtil.ReadVariantBool(reader, true);
            // This is the last field in the stream, so a subclass's binary data would begin right
            // after it.
            BinaryUtil.ReadCIMObjectArray(ref _layerEffects, reader);

        }

        /// <summary>
        /// Writes the base class's data first and then this class's fields in a fixed order. That
        /// order is the binary format; the reader above depends on it position by position.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The base call always passes false for writeCLSID, whatever value this call received.
            base.Serialize(writer, false);

            // Strings are prefixed with a character count, matching the size type the reader
            // expects.
            BinaryUtil.WriteString(_attribution, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_description, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObject(_layerElevation, writer);
            BinaryUtil.WriteVariantBool(_expanded, writer);
            BinaryUtil.WriteCIMObject(_layer3DProperties, writer);
            BinaryUtil.WriteSimpleArray(_layerMasks, writer);
            // Enums are written as their Int32 value. For example, a layer type whose underlying
            // value is 2 is stored as the four bytes of 2 and restored by the cast in Deserialize.
            writer.Write(Convert.ToInt32(_layerType));
            // Doubles go straight to BinaryWriter.Write, which stores eight bytes each.
            // Deserialize reads them back with ReadDouble in the same places.
            writer.Write(_maxScale);
            writer.Write(_minScale);
            BinaryUtil.WriteCIMObject(_layerScaleVisibilityOptions, writer);
            BinaryUtil.WriteVariantBool(_showLegends, writer);
            writer.Write(_transparency);
            BinaryUtil.WriteVariantBool(_visibility, writer);
            writer.Write(Convert.ToInt32(_displayCacheType));
            writer.Write(_maxDisplayCacheAge);
            BinaryUtil.WriteCIMObject(_layerTemplate, writer);
            BinaryUtil.WriteCIMObject(_popupInfo, writer);
            BinaryUtil.WriteVariantBool(_showPopups, writer);
            writer.Write(_serviceLayerID);
            // CIM object arrays go through WriteCIMObjectArray; the string masks above use
            // WriteSimpleArray instead.
            BinaryUtil.WriteCIMObjectArray(_charts, writer);
            BinaryUtil.WriteVariantBool(_searchable, writer);
            writer.Write(_refreshRate);
            writer.Write(Convert.ToInt32(_refreshRateUnit));
            BinaryUtil.WriteVariantBool(_showMapTips, writer);
            BinaryUtil.WriteCIMObjectArray(_customProperties, writer);
            BinaryUtil.WriteString(_webMapLayerID, writer, BinaryUtil.StringSizeType.CharacterCount);
            writer.Write(Convert.ToInt32(_blendingMode));
            BinaryUtil.WriteVariantBool(_allowDrapingOnIntegratedMesh, writer);
            BinaryUtil.WriteVariantBool(_rasterizeOnExport, writer);
            BinaryUtil.WriteVariantBool(_useVisibilityTimeExtent, writer);
            BinaryUtil.WriteCIMObject(_visibilityTimeExtent, writer);
            BinaryUtil.WriteVariantBool(_enableLayerEffects, writer);
            // The final write. New fields should be added to this method and to the binary
            // Deserialize at the same point in the sequence.
            BinaryUtil.WriteCIMObjectArray(_layerEffects, writer);
        }

        #endregion
    }
}
