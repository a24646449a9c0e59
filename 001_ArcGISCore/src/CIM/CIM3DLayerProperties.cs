/*
 * Holds the 3D display settings of a layer (shadows, lighting, face culling, distance ranges,
 * texture cutoffs and downscaling, vertical exaggeration and unit, depth priority and transparency
 * options) and moves them through three formats: XML by element name, JSON by property name, and a
 * binary stream by fixed position. Public setters store a value and raise RaisePropertyChanged
 * with the XML element name. Every reader writes the backing fields directly, so loading raises no
 * change notifications. Each reader and writer first hands off to the CIMObject base, then handles
 * this class's fields in one shared order. Field initializers and the constructor set starting
 * values that equal the defaults Serialize passes to AddValueProperty.
 */
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIM3DLayerProperties : CIMObject
	{
		//------------------------------------------------------------
		// Construction
		public CIM3DLayerProperties()
		{
			// The constructor assigns through the public setters, so RaisePropertyChanged fires
			// for VerticalExaggeration, MinDistance and MaxDistance while the object is still
			// being built; VerticalExaggeration already starts at 1 from its field initializer.
			VerticalExaggeration = 1d;
			// -1 matches the default that Serialize(JObject) passes for minDistance and
			// maxDistance, so a new object holds the JSON default for these two.
			MinDistance = -1d;
			MaxDistance = -1d;
		}

		//------------------------------------------------------------
		// XML Element names
		private const string _xml_element_CastShadows = "CastShadows";

		private const string _xml_element_IsLayerLit = "IsLayerLit";

		private const string _xml_element_LayerFaceCulling = "LayerFaceCulling";

		private const string _xml_element_MaxDistance = "MaxDistance";

		private const string _xml_element_MaxPreloadDistance = "MaxPreloadDistance";

		private const string _xml_element_MinDistance = "MinDistance";

		private const string _xml_element_MinPreloadDistance = "MinPreloadDistance";

		private const string _xml_element_PreloadTextureCutoffHigh = "PreloadTextureCutoffHigh";

		private const string _xml_element_PreloadTextureCutoffLow = "PreloadTextureCutoffLow";

		private const string _xml_element_TextureCutoffHigh = "TextureCutoffHigh";

		private const string _xml_element_TextureCutoffLow = "TextureCutoffLow";

		private const string _xml_element_TextureDownscalingFactor = "TextureDownscalingFactor";

		private const string _xml_element_UseCompressedTextures = "UseCompressedTextures";

		private const string _xml_element_VerticalExaggeration = "VerticalExaggeration";

		private const string _xml_element_ExaggerationMode = "ExaggerationMode";

		private const string _xml_element_VerticalUnit = "VerticalUnit";

		private const string _xml_element_DepthPriority = "DepthPriority";

		private const string _xml_element_Lighting = "Lighting";

		private const string _xml_element_OptimizeMarkerTransparency = "OptimizeMarkerTransparency";

		private const string _xml_element_UseDepthWritingForTransparency = "UseDepthWritingForTransparency";

		private const string _xml_element_Enable2DSymbolPerspectiveScaling = "Enable2DSymbolPerspectiveScaling";

		//------------------------------------------------------------
		// JSON property names
		private const string _json_property_castShadows = "castShadows";

		private const string _json_property_isLayerLit = "isLayerLit";

		private const string _json_property_layerFaceCulling = "layerFaceCulling";

		private const string _json_property_maxDistance = "maxDistance";

		private const string _json_property_maxPreloadDistance = "maxPreloadDistance";

		private const string _json_property_minDistance = "minDistance";

		private const string _json_property_minPreloadDistance = "minPreloadDistance";

		private const string _json_property_preloadTextureCutoffHigh = "preloadTextureCutoffHigh";

		private const string _json_property_preloadTextureCutoffLow = "preloadTextureCutoffLow";

		private const string _json_property_textureCutoffHigh = "textureCutoffHigh";

		private const string _json_property_textureCutoffLow = "textureCutoffLow";

		private const string _json_property_textureDownscalingFactor = "textureDownscalingFactor";

		private const string _json_property_useCompressedTextures = "useCompressedTextures";

		private const string _json_property_verticalExaggeration = "verticalExaggeration";

		private const string _json_property_exaggerationMode = "exaggerationMode";

		private const string _json_property_verticalUnit = "verticalUnit";

		private const string _json_property_depthPriority = "depthPriority";

		private const string _json_property_lighting = "lighting";

		private const string _json_property_optimizeMarkerTransparency = "optimizeMarkerTransparency";

		private const string _json_property_useDepthWritingForTransparency = "useDepthWritingForTransparency";

		private const string _json_property_enable2DSymbolPerspectiveScaling = "enable2DSymbolPerspectiveScaling";

		//------------------------------------------------------------
		// Instance variables
		private double _maxDistance;

		/// <summary>
		/// _maxPreloadDistance and _minPreloadDistance have no initializer and the constructor
		/// leaves them alone, so they start at 0, the same default Serialize passes for them.
		/// </summary>
		private double _maxPreloadDistance;

		private double _minDistance;

		private double _minPreloadDistance;

		/// <summary>
		/// Starts at 0, matching both the "Default Value: 0" property comment and the default
		/// Serialize passes.
		/// </summary>
		private int _textureDownscalingFactor;

		/// <summary>
		/// With no initializer, _exaggerationMode and _lighting start at their enum's zero value;
		/// JSON writes both as name strings on every call rather than comparing them against a
		/// default.
		/// </summary>
		private ExaggerationMode _exaggerationMode;

		private Geometry.Unit _verticalUnit;

		/// <summary>
		/// _depthPriority starts at 0, the default Serialize passes for it.
		/// </summary>
		private int _depthPriority;

		private Lighting3D _lighting;

		private bool _useDepthWritingForTransparency;

		private bool _enable2DSymbolPerspectiveScaling;

		/// <summary>
		/// The initialized fields below hold the values the property comments list and Serialize
		/// passes as defaults; changing one here without the matching Serialize argument makes a
		/// new object's value differ from its JSON default.
		/// </summary>
		private bool _castShadows = true;

		private bool _isLayerLit = true;

		private FaceCulling3D _layerFaceCulling = FaceCulling3D.None;

		private double _preloadTextureCutoffHigh = 0.3;

		private double _preloadTextureCutoffLow = 0.6;

		private double _textureCutoffHigh = 0.3;

		private double _textureCutoffLow = 0.6;

		private bool _useCompressedTextures = true;

		private double _verticalExaggeration = 1d;

		private bool _optimizeMarkerTransparency = true;

		//------------------------------------------------------------
		// XMLSerializable Properties
		// Default Value: true
		public bool CastShadows
		{
			get
			{
				return _castShadows;
			}

			// Every setter stores the value with no range check and no comparison to the old
			// value, so assigning an unchanged value still raises RaisePropertyChanged; the name
			// raised is the XML element constant, whose text equals the property name.
			set
			{
				_castShadows = value;
				RaisePropertyChanged(_xml_element_CastShadows);
			}
		}

		// Default Value: true
		public bool IsLayerLit
		{
			get
			{
				return _isLayerLit;
			}

			set
			{
				_isLayerLit = value;
				RaisePropertyChanged(_xml_element_IsLayerLit);
			}
		}

		// Default Value: ArcGIS.Core.CIM.FaceCulling3D.None
		public FaceCulling3D LayerFaceCulling
		{
			get
			{
				return _layerFaceCulling;
			}

			set
			{
				_layerFaceCulling = value;
				RaisePropertyChanged(_xml_element_LayerFaceCulling);
			}
		}

		/// <summary>
		/// Starts at -1 from the constructor rather than 0; any double is accepted, including one
		/// below MinDistance.
		/// </summary>
		public double MaxDistance
		{
			get
			{
				return _maxDistance;
			}

			set
			{
				_maxDistance = value;
				RaisePropertyChanged(_xml_element_MaxDistance);
			}
		}

		/// <summary>
		/// Starts at 0; unlike MaxDistance its JSON default is 0, not -1.
		/// </summary>
		public double MaxPreloadDistance
		{
			get
			{
				return _maxPreloadDistance;
			}

			set
			{
				_maxPreloadDistance = value;
				RaisePropertyChanged(_xml_element_MaxPreloadDistance);
			}
		}

		public double MinDistance
		{
			get
			{
				return _minDistance;
			}

			set
			{
				_minDistance = value;
				RaisePropertyChanged(_xml_element_MinDistance);
			}
		}

		public double MinPreloadDistance
		{
			get
			{
				return _minPreloadDistance;
			}

			set
			{
				_minPreloadDistance = value;
				RaisePropertyChanged(_xml_element_MinPreloadDistance);
			}
		}

		// Default Value: .3
		public double PreloadTextureCutoffHigh
		{
			get
			{
				return _preloadTextureCutoffHigh;
			}

			set
			{
				_preloadTextureCutoffHigh = value;
				RaisePropertyChanged(_xml_element_PreloadTextureCutoffHigh);
			}
		}

		// Default Value: .6
		public double PreloadTextureCutoffLow
		{
			get
			{
				return _preloadTextureCutoffLow;
			}

			set
			{
				_preloadTextureCutoffLow = value;
				RaisePropertyChanged(_xml_element_PreloadTextureCutoffLow);
			}
		}

		// Default Value: .3
		public double TextureCutoffHigh
		{
			get
			{
				return _textureCutoffHigh;
			}

			set
			{
				_textureCutoffHigh = value;
				RaisePropertyChanged(_xml_element_TextureCutoffHigh);
			}
		}

		// Default Value: .6
		public double TextureCutoffLow
		{
			get
			{
				return _textureCutoffLow;
			}

			set
			{
				_textureCutoffLow = value;
				RaisePropertyChanged(_xml_element_TextureCutoffLow);
			}
		}

		// Default Value: 0
		public int TextureDownscalingFactor
		{
			get
			{
				return _textureDownscalingFactor;
			}

			set
			{
				_textureDownscalingFactor = value;
				RaisePropertyChanged(_xml_element_TextureDownscalingFactor);
			}
		}

		// Default Value: true
		public bool UseCompressedTextures
		{
			get
			{
				return _useCompressedTextures;
			}

			set
			{
				_useCompressedTextures = value;
				RaisePropertyChanged(_xml_element_UseCompressedTextures);
			}
		}

		// Default Value: 1
		public double VerticalExaggeration
		{
			get
			{
				return _verticalExaggeration;
			}

			set
			{
				_verticalExaggeration = value;
				RaisePropertyChanged(_xml_element_VerticalExaggeration);
			}
		}

		public ExaggerationMode ExaggerationMode
		{
			get
			{
				return _exaggerationMode;
			}

			set
			{
				_exaggerationMode = value;
				RaisePropertyChanged(_xml_element_ExaggerationMode);
			}
		}

		/// <summary>
		/// In every format this member goes through unit-specific helpers (ReadGeometryElement and
		/// WriteGeometryElement, AddExternalObjectProperty and TrySetExternalObjectMember, ReadUnit
		/// and WriteUnit) instead of the basic value helpers used for the other fields.
		/// </summary>
		public Geometry.Unit VerticalUnit
		{
			get
			{
				return _verticalUnit;
			}

			set
			{
				_verticalUnit = value;
				RaisePropertyChanged(_xml_element_VerticalUnit);
			}
		}

		public int DepthPriority
		{
			get
			{
				return _depthPriority;
			}

			set
			{
				_depthPriority = value;
				RaisePropertyChanged(_xml_element_DepthPriority);
			}
		}

		/// <summary>
		/// JSON carries this enum as its name through ToString and reads it back with
		/// TrySetEnumMember, while the binary form carries its Int32 value.
		/// </summary>
		public Lighting3D Lighting
		{
			get
			{
				return _lighting;
			}

			set
			{
				_lighting = value;
				RaisePropertyChanged(_xml_element_Lighting);
			}
		}

		// Default Value: true
		public bool OptimizeMarkerTransparency
		{
			get
			{
				return _optimizeMarkerTransparency;
			}

			set
			{
				_optimizeMarkerTransparency = value;
				RaisePropertyChanged(_xml_element_OptimizeMarkerTransparency);
			}
		}

		public bool UseDepthWritingForTransparency
		{
			get
			{
				return _useDepthWritingForTransparency;
			}

			set
			{
				_useDepthWritingForTransparency = value;
				RaisePropertyChanged(_xml_element_UseDepthWritingForTransparency);
			}
		}

		public bool Enable2DSymbolPerspectiveScaling
		{
			get
			{
				return _enable2DSymbolPerspectiveScaling;
			}

			set
			{
				_enable2DSymbolPerspectiveScaling = value;
				RaisePropertyChanged(_xml_element_Enable2DSymbolPerspectiveScaling);
			}
		}

		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			// The base class gets first claim on the element; only names it rejects are matched
			// here against this class's element constants.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			// Each branch reads the element straight into the field, bypassing the setter, and
			// returns true to report the element as consumed. Because the names are distinct, the
			// order of the checks does not change which branch runs.
			if (reader.Name == _xml_element_CastShadows)
			{
				_castShadows = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_IsLayerLit)
			{
				_isLayerLit = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_LayerFaceCulling)
			{
				_layerFaceCulling = reader.ReadBasicElement<FaceCulling3D>();
				return true;
			}

			if (reader.Name == _xml_element_MaxDistance)
			{
				_maxDistance = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_MaxPreloadDistance)
			{
				_maxPreloadDistance = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_MinDistance)
			{
				_minDistance = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_MinPreloadDistance)
			{
				_minPreloadDistance = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_PreloadTextureCutoffHigh)
			{
				_preloadTextureCutoffHigh = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_PreloadTextureCutoffLow)
			{
				_preloadTextureCutoffLow = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_TextureCutoffHigh)
			{
				_textureCutoffHigh = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_TextureCutoffLow)
			{
				_textureCutoffLow = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_TextureDownscalingFactor)
			{
				_textureDownscalingFactor = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_UseCompressedTextures)
			{
				_useCompressedTextures = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_VerticalExaggeration)
			{
				_verticalExaggeration = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_ExaggerationMode)
			{
				_exaggerationMode = reader.ReadBasicElement<ExaggerationMode>();
				return true;
			}

			// VerticalUnit is read with ReadGeometryElement, the counterpart of the
			// WriteGeometryElement call in WriteXmlElements.
			if (reader.Name == _xml_element_VerticalUnit)
			{
				_verticalUnit = reader.ReadGeometryElement<Geometry.Unit>();
				return true;
			}

			if (reader.Name == _xml_element_DepthPriority)
			{
				_depthPriority = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_Lighting)
			{
				_lighting = reader.ReadBasicElement<Lighting3D>();
				return true;
			}

			if (reader.Name == _xml_element_OptimizeMarkerTransparency)
			{
				_optimizeMarkerTransparency = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_UseDepthWritingForTransparency)
			{
				_useDepthWritingForTransparency = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_Enable2DSymbolPerspectiveScaling)
			{
				_enable2DSymbolPerspectiveScaling = reader.ReadBasicElement<bool>();
				return true;
			}

			// False tells the caller that neither this class nor its base claimed the element; no
			// field changes.
			return false;
		}

		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			// Base elements are written before this class's, the same order ReadXmlElement checks
			// them.
			base.WriteXmlElements(writer);

			// Every field is written on each call, all with the same false third argument.
			// ReadXmlElement matches by name, so reading does not depend on this order.
			writer.WriteElement(_xml_element_CastShadows, _castShadows, false);
			writer.WriteElement(_xml_element_IsLayerLit, _isLayerLit, false);
			writer.WriteElement(_xml_element_LayerFaceCulling, _layerFaceCulling, false);
			writer.WriteElement(_xml_element_MaxDistance, _maxDistance, false);
			writer.WriteElement(_xml_element_MaxPreloadDistance, _maxPreloadDistance, false);
			writer.WriteElement(_xml_element_MinDistance, _minDistance, false);
			writer.WriteElement(_xml_element_MinPreloadDistance, _minPreloadDistance, false);
			writer.WriteElement(_xml_element_PreloadTextureCutoffHigh, _preloadTextureCutoffHigh, false);
			writer.WriteElement(_xml_element_PreloadTextureCutoffLow, _preloadTextureCutoffLow, false);
			writer.WriteElement(_xml_element_TextureCutoffHigh, _textureCutoffHigh, false);
			writer.WriteElement(_xml_element_TextureCutoffLow, _textureCutoffLow, false);
			writer.WriteElement(_xml_element_TextureDownscalingFactor, _textureDownscalingFactor, false);
			writer.WriteElement(_xml_element_UseCompressedTextures, _useCompressedTextures, false);
			writer.WriteElement(_xml_element_VerticalExaggeration, _verticalExaggeration, false);
			writer.WriteElement(_xml_element_ExaggerationMode, _exaggerationMode, false);
			// The unit is written with WriteGeometryElement so ReadXmlElement can read it back
			// with ReadGeometryElement.
			writer.WriteGeometryElement(_xml_element_VerticalUnit, _verticalUnit, false);
			writer.WriteElement(_xml_element_DepthPriority, _depthPriority, false);
			writer.WriteElement(_xml_element_Lighting, _lighting, false);
			writer.WriteElement(_xml_element_OptimizeMarkerTransparency, _optimizeMarkerTransparency, false);
			writer.WriteElement(_xml_element_UseDepthWritingForTransparency, _useDepthWritingForTransparency, false);
			writer.WriteElement(_xml_element_Enable2DSymbolPerspectiveScaling, _enable2DSymbolPerspectiveScaling, false);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			// Base properties go in first; this method then adds one property per field, in the
			// same order Deserialize reads them.
			base.Serialize(jObject, settings);

			// Each AddValueProperty call passes the field's starting value as its default,
			// together with settings; for example castShadows passes true, matching _castShadows =
			// true.
			jObject.AddValueProperty(_json_property_castShadows, _castShadows, true, settings);
			jObject.AddValueProperty(_json_property_isLayerLit, _isLayerLit, true, settings);
			// Enum fields are assigned directly as their name strings through ToString, without
			// settings or a default, so the key is set on every call; TrySetEnumMember reads them
			// back.
			jObject[_json_property_layerFaceCulling] = _layerFaceCulling.ToString();
			// The default passed here is -1, matching the constructor's start value for
			// minDistance and maxDistance.
			jObject.AddValueProperty(_json_property_maxDistance, _maxDistance, -1d, settings);
			// The preload distances pass 0 as their default, matching fields that have no
			// initializer.
			jObject.AddValueProperty(_json_property_maxPreloadDistance, _maxPreloadDistance, 0, settings);
			jObject.AddValueProperty(_json_property_minDistance, _minDistance, -1d, settings);
			jObject.AddValueProperty(_json_property_minPreloadDistance, _minPreloadDistance, 0, settings);
			jObject.AddValueProperty(_json_property_preloadTextureCutoffHigh, _preloadTextureCutoffHigh, 0.3, settings);
			jObject.AddValueProperty(_json_property_preloadTextureCutoffLow, _preloadTextureCutoffLow, 0.6, settings);
			jObject.AddValueProperty(_json_property_textureCutoffHigh, _textureCutoffHigh, 0.3, settings);
			jObject.AddValueProperty(_json_property_textureCutoffLow, _textureCutoffLow, 0.6, settings);
			jObject.AddValueProperty(_json_property_textureDownscalingFactor, _textureDownscalingFactor, 0, settings);
			jObject.AddValueProperty(_json_property_useCompressedTextures, _useCompressedTextures, true, settings);
			jObject.AddValueProperty(_json_property_verticalExaggeration, _verticalExaggeration, 1, settings);
			jObject[_json_property_exaggerationMode] = _exaggerationMode.ToString();
			// The unit goes through AddExternalObjectProperty with no default value, and comes
			// back through TrySetExternalObjectMember.
			jObject.AddExternalObjectProperty(_json_property_verticalUnit, _verticalUnit, settings);
			jObject.AddValueProperty(_json_property_depthPriority, _depthPriority, 0, settings);
			jObject[_json_property_lighting] = _lighting.ToString();
			jObject.AddValueProperty(_json_property_optimizeMarkerTransparency, _optimizeMarkerTransparency, true, settings);
			jObject.AddValueProperty(_json_property_useDepthWritingForTransparency, _useDepthWritingForTransparency, false, settings);
			jObject.AddValueProperty(_json_property_enable2DSymbolPerspectiveScaling, _enable2DSymbolPerspectiveScaling, false, settings);
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			// After the base reads its own properties, each field is passed by ref so the helper
			// writes it directly without raising RaisePropertyChanged; a field the helper leaves
			// unset keeps its value from construction.
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_castShadows, ref _castShadows);
			jObject.TrySetSimpleMember(_json_property_isLayerLit, ref _isLayerLit);
			// Enum properties are read with TrySetEnumMember because Serialize writes them as name
			// strings, not numbers.
			jObject.TrySetEnumMember(_json_property_layerFaceCulling, ref _layerFaceCulling);
			jObject.TrySetSimpleMember(_json_property_maxDistance, ref _maxDistance);
			jObject.TrySetSimpleMember(_json_property_maxPreloadDistance, ref _maxPreloadDistance);
			jObject.TrySetSimpleMember(_json_property_minDistance, ref _minDistance);
			jObject.TrySetSimpleMember(_json_property_minPreloadDistance, ref _minPreloadDistance);
			jObject.TrySetSimpleMember(_json_property_preloadTextureCutoffHigh, ref _preloadTextureCutoffHigh);
			jObject.TrySetSimpleMember(_json_property_preloadTextureCutoffLow, ref _preloadTextureCutoffLow);
			jObject.TrySetSimpleMember(_json_property_textureCutoffHigh, ref _textureCutoffHigh);
			jObject.TrySetSimpleMember(_json_property_textureCutoffLow, ref _textureCutoffLow);
			jObject.TrySetSimpleMember(_json_property_textureDownscalingFactor, ref _textureDownscalingFactor);
			jObject.TrySetSimpleMember(_json_property_useCompressedTextures, ref _useCompressedTextures);
			jObject.TrySetSimpleMember(_json_property_verticalExaggeration, ref _verticalExaggeration);
			jObject.TrySetEnumMember(_json_property_exaggerationMode, ref _exaggerationMode);
			jObject.TrySetExternalObjectMember(_json_property_verticalUnit, ref _verticalUnit);
			jObject.TrySetSimpleMember(_json_property_depthPriority, ref _depthPriority);
			jObject.TrySetEnumMember(_json_property_lighting, ref _lighting);
			jObject.TrySetSimpleMember(_json_property_optimizeMarkerTransparency, ref _optimizeMarkerTransparency);
			jObject.TrySetSimpleMember(_json_property_useDepthWritingForTransparency, ref _useDepthWritingForTransparency);
			jObject.TrySetSimpleMember(_json_property_enable2DSymbolPerspectiveScaling, ref _enable2DSymbolPerspectiveScaling);
		}

		public new static CIM3DLayerProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// The new modifier hides the base FromJson so this call returns a
			// CIM3DLayerProperties, built by the generic JsonUtils.FromJson with this class as its
			// type argument.
			return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIM3DLayerProperties>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
		}

		public CIM3DLayerProperties Clone()
		{
			return ProJsonUtils.Clone<CIM3DLayerProperties>(this);
		}

		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			// The binary form has no names or tags: fields are read strictly by position, so this
			// sequence must match Serialize(BinaryWriter) field for field and type for type, and a
			// field added, removed or moved in one method must change in the other the same way.
			base.Deserialize(reader);

			// Bools use the variant-bool helper, not BinaryReader.ReadBoolean, because Serialize
			// writes them with WriteVariantBool.
			_castShadows = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_isLayerLit = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			// Enums arrive as Int32 and are cast back; C# accepts any Int32 in such a cast, so a
			// number with no named member yields an unnamed enum value rather than an error.
			_layerFaceCulling = (FaceCulling3D)reader.ReadInt32();
			// Every field is overwritten from the stream, so the constructor's -1 distances
			// survive only if the stream itself carries -1.
			_maxDistance = reader.ReadDouble();
			_maxPreloadDistance = reader.ReadDouble();
			_minDistance = reader.ReadDouble();
			_minPreloadDistance = reader.ReadDouble();
			_preloadTextureCutoffHigh = reader.ReadDouble();
			_preloadTextureCutoffLow = reader.ReadDouble();
			_textureCutoffHigh = reader.ReadDouble();
			_textureCutoffLow = reader.ReadDouble();
			_textureDownscalingFactor = reader.ReadInt32();
			_useCompressedTextures = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_verticalExaggeration = reader.ReadDouble();
			_exaggerationMode = (ExaggerationMode)reader.ReadInt32();
			// ReadUnit fills _verticalUnit through a ref argument, mirroring WriteUnit in
			// Serialize.
			Internal.CIM.BinaryUtil.ReadUnit(ref _verticalUnit, reader);
			_depthPriority = reader.ReadInt32();
			_lighting = (Lighting3D)reader.ReadInt32();
			_optimizeMarkerTransparency = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_useDepthWritingForTransparency = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
			_enable2DSymbolPerspectiveScaling = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// The GUID is written ahead of the data only when writeCLSID is true;
			// Deserialize(BinaryReader) reads no GUID, so the reader must already be past it when
			// that method is called.
			if (writeCLSID)
			{
				Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
			}

			// The base is called with writeCLSID false, the same flag this method obeys, so the
			// GUID written above stays the only one this call requests.
			base.Serialize(writer, false);

			Internal.CIM.BinaryUtil.WriteVariantBool(_castShadows, writer);
			Internal.CIM.BinaryUtil.WriteVariantBool(_isLayerLit, writer);
			// Enums are written through Convert.ToInt32 as four-byte integers, matching the
			// ReadInt32 and cast in Deserialize.
			writer.Write(System.Convert.ToInt32(_layerFaceCulling));
			// Doubles are written with BinaryWriter.Write(double), eight bytes each, in the order
			// Deserialize reads them.
			writer.Write(_maxDistance);
			writer.Write(_maxPreloadDistance);
			writer.Write(_minDistance);
			writer.Write(_minPreloadDistance);
			writer.Write(_preloadTextureCutoffHigh);
			writer.Write(_preloadTextureCutoffLow);
			writer.Write(_textureCutoffHigh);
			writer.Write(_textureCutoffLow);
			writer.Write(_textureDownscalingFactor);
			Internal.CIM.BinaryUtil.WriteVariantBool(_useCompressedTextures, writer);
			writer.Write(_verticalExaggeration);
			writer.Write(System.Convert.ToInt32(_exaggerationMode));
			Internal.CIM.BinaryUtil.WriteUnit(_verticalUnit, writer);
			writer.Write(_depthPriority);
			writer.Write(System.Convert.ToInt32(_lighting));
			Internal.CIM.BinaryUtil.WriteVariantBool(_optimizeMarkerTransparency, writer);
			Internal.CIM.BinaryUtil.WriteVariantBool(_useDepthWritingForTransparency, writer);
			Internal.CIM.BinaryUtil.WriteVariantBool(_enable2DSymbolPerspectiveScaling, writer);
		}

		//------------------------------------------------------------
		// CLSID
		internal static new System.Guid CLSID { get; } = new System.Guid("24a16361-9259-4779-8e80-624a5f8119b3");
	}
}
