/*
 * Holds a layer's feature settings on top of CIMBaseLayer and moves them through XML, JSON and a
 * binary stream: source table, editing templates, popup, selection appearance, display filters,
 * elevation, blending, sorting and effects. Each property setter stores the value and raises a
 * change notification named by the matching XML element constant. Every reader assigns the fields
 * directly, so loading raises no notifications. Each format handles the CIMBaseLayer part first
 * and then this class's members in one fixed order. The binary stream carries no member names, so
 * its reader must consume members in exactly the order its writer emits them.
 */
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public abstract class CIMBasicFeatureLayer : CIMBaseLayer, ICIMBasicFeatureLayer
	{
		/// <summary>
		/// Each XML constant is both the element name read and written in XML and the name passed
		/// to RaisePropertyChanged, so renaming one changes the stored format and the notification
		/// name together.
		/// </summary>
		private const string _xml_element_AutoGenerateFeatureTemplates = "AutoGenerateFeatureTemplates";
		private const string _xml_element_Extrusion = "Extrusion";
		private const string _xml_element_FeatureElevationExpression = "FeatureElevationExpression";
		private const string _xml_element_FeatureTable = "FeatureTable";
		private const string _xml_element_FeatureTemplates = "FeatureTemplates";
		private const string _xml_element_HtmlPopupEnabled = "HtmlPopupEnabled";
		private const string _xml_element_HtmlPopupFormat = "HtmlPopupFormat";
		private const string _xml_element_IsFlattened = "IsFlattened";
		private const string _xml_element_Selectable = "Selectable";
		private const string _xml_element_SelectionColor = "SelectionColor";
		private const string _xml_element_PolygonSelectionFillColor = "PolygonSelectionFillColor";
		private const string _xml_element_SelectionSymbol = "SelectionSymbol";
		private const string _xml_element_UseSelectionSymbol = "UseSelectionSymbol";
		private const string _xml_element_PageDefinition = "PageDefinition";
		private const string _xml_element_FeatureCacheType = "FeatureCacheType";
		private const string _xml_element_EnableDisplayFilters = "EnableDisplayFilters";
		private const string _xml_element_DisplayFilters = "DisplayFilters";
		private const string _xml_element_DisplayFiltersType = "DisplayFiltersType";
		private const string _xml_element_DisplayFilterName = "DisplayFilterName";
		private const string _xml_element_DisplayFilterChoices = "DisplayFilterChoices";
		private const string _xml_element_FeatureElevationExpressionInfo = "FeatureElevationExpressionInfo";
		private const string _xml_element_FeatureBlendingMode = "FeatureBlendingMode";
		private const string _xml_element_FeatureSortInfos = "FeatureSortInfos";
		private const string _xml_element_LayerEffectsMode = "LayerEffectsMode";
		private const string _xml_element_FeatureEffects = "FeatureEffects";

		/// <summary>
		/// Fields without an initializer start at false, null or the enum's zero value; an XML
		/// document that omits an element leaves the field at that starting value, because
		/// ReadXmlElement only assigns fields whose element it meets.
		/// </summary>
		private bool _autoGenerateFeatureTemplates;
		private CIMFeatureExtrusion _extrusion;
		private string _featureElevationExpression;
		private CIMFeatureTable _featureTable;
		/// <summary>
		/// This field, both display filter arrays and the sort infos are the four array members;
		/// each format handles them with its array helpers rather than the single-object ones, and
		/// they start null.
		/// </summary>
		private CIMEditingTemplate[] _featureTemplates;
		private bool _htmlPopupEnabled;
		private CIMHtmlPopupFormat _htmlPopupFormat;
		private bool _isFlattened;
		/// <summary>
		/// Starts true, unlike every other flag here, so an XML document without a Selectable
		/// element loads as selectable; binary reading always overwrites it from the stream.
		/// </summary>
		private bool _selectable = true;
		private CIMColor _selectionColor;
		private CIMColor _polygonSelectionFillColor;
		private CIMSymbolReference _selectionSymbol;
		private bool _useSelectionSymbol;
		private CIMPageDefinition _pageDefinition;
		/// <summary>
		/// No initializer, so this enum starts at its zero value; the same holds for the layer
		/// effects mode.
		/// </summary>
		private FeatureCacheType _featureCacheType;
		private bool _enableDisplayFilters;
		private CIMDisplayFilter[] _displayFilters;
		/// <summary>
		/// Starts as ByScale and keeps that value when the XML input has no DisplayFiltersType
		/// element.
		/// </summary>
		private DisplayFilterType _displayFiltersType = DisplayFilterType.ByScale;
		private string _displayFilterName;
		private CIMDisplayFilter[] _displayFilterChoices;
		private CIMExpressionInfo _featureElevationExpressionInfo;
		/// <summary>
		/// Starts as Alpha and keeps that value when the XML input has no FeatureBlendingMode
		/// element.
		/// </summary>
		private BlendingMode _featureBlendingMode = BlendingMode.Alpha;
		private CIMFeatureSortInfo[] _featureSortInfos;
		private LayerEffectsMode _layerEffectsMode;
		private CIMFeatureLayerEffect _featureEffects;


		/// <summary>
		/// Like every setter in this class, it raises the notification on each assignment, even
		/// when the new value equals the old one, and it does no validation.
		/// </summary>
		public bool AutoGenerateFeatureTemplates
		{
			get { return _autoGenerateFeatureTemplates; }
			set { _autoGenerateFeatureTemplates = value; RaisePropertyChanged(_xml_element_AutoGenerateFeatureTemplates); }
		}

		public CIMFeatureExtrusion Extrusion
		{
			get { return _extrusion; }
			set { _extrusion = value; RaisePropertyChanged(_xml_element_Extrusion); }
		}

		/// <summary>
		/// Stored independently of FeatureElevationExpressionInfo; nothing in this class keeps the
		/// two in step, and every format reads and writes both.
		/// </summary>
		public string FeatureElevationExpression
		{
			get { return _featureElevationExpression; }
			set { _featureElevationExpression = value; RaisePropertyChanged(_xml_element_FeatureElevationExpression); }
		}

		public CIMFeatureTable FeatureTable
		{
			get { return _featureTable; }
			set { _featureTable = value; RaisePropertyChanged(_xml_element_FeatureTable); }
		}

		public CIMEditingTemplate[] FeatureTemplates
		{
			get { return _featureTemplates; }
			set { _featureTemplates = value; RaisePropertyChanged(_xml_element_FeatureTemplates); }
		}

		public bool HtmlPopupEnabled
		{
			get { return _htmlPopupEnabled; }
			set { _htmlPopupEnabled = value; RaisePropertyChanged(_xml_element_HtmlPopupEnabled); }
		}

		public CIMHtmlPopupFormat HtmlPopupFormat
		{
			get { return _htmlPopupFormat; }
			set { _htmlPopupFormat = value; RaisePropertyChanged(_xml_element_HtmlPopupFormat); }
		}

		public bool IsFlattened
		{
			get { return _isFlattened; }
			set { _isFlattened = value; RaisePropertyChanged(_xml_element_IsFlattened); }
		}

		public bool Selectable
		{
			get { return _selectable; }
			set { _selectable = value; RaisePropertyChanged(_xml_element_Selectable); }
		}

		public CIMColor SelectionColor
		{
			get { return _selectionColor; }
			set { _selectionColor = value; RaisePropertyChanged(_xml_element_SelectionColor); }
		}

		public CIMColor PolygonSelectionFillColor
		{
			get { return _polygonSelectionFillColor; }
			set { _polygonSelectionFillColor = value; RaisePropertyChanged(_xml_element_PolygonSelectionFillColor); }
		}

		public CIMSymbolReference SelectionSymbol
		{
			get { return _selectionSymbol; }
			set { _selectionSymbol = value; RaisePropertyChanged(_xml_element_SelectionSymbol); }
		}

		/// <summary>
		/// Kept separately from SelectionSymbol; setting either one leaves the other unchanged.
		/// </summary>
		public bool UseSelectionSymbol
		{
			get { return _useSelectionSymbol; }
			set { _useSelectionSymbol = value; RaisePropertyChanged(_xml_element_UseSelectionSymbol); }
		}

		public CIMPageDefinition PageDefinition
		{
			get { return _pageDefinition; }
			set { _pageDefinition = value; RaisePropertyChanged(_xml_element_PageDefinition); }
		}

		public FeatureCacheType FeatureCacheType
		{
			get { return _featureCacheType; }
			set { _featureCacheType = value; RaisePropertyChanged(_xml_element_FeatureCacheType); }
		}

		/// <summary>
		/// The flag is stored apart from the two filter arrays and the filter name; this class
		/// neither checks nor derives one from another.
		/// </summary>
		public bool EnableDisplayFilters
		{
			get { return _enableDisplayFilters; }
			set { _enableDisplayFilters = value; RaisePropertyChanged(_xml_element_EnableDisplayFilters); }
		}

		public CIMDisplayFilter[] DisplayFilters
		{
			get { return _displayFilters; }
			set { _displayFilters = value; RaisePropertyChanged(_xml_element_DisplayFilters); }
		}

		public DisplayFilterType DisplayFiltersType
		{
			get { return _displayFiltersType; }
			set { _displayFiltersType = value; RaisePropertyChanged(_xml_element_DisplayFiltersType); }
		}

		public string DisplayFilterName
		{
			get { return _displayFilterName; }
			set { _displayFilterName = value; RaisePropertyChanged(_xml_element_DisplayFilterName); }
		}

		public CIMDisplayFilter[] DisplayFilterChoices
		{
			get { return _displayFilterChoices; }
			set { _displayFilterChoices = value; RaisePropertyChanged(_xml_element_DisplayFilterChoices); }
		}

		public CIMExpressionInfo FeatureElevationExpressionInfo
		{
			get { return _featureElevationExpressionInfo; }
			set { _featureElevationExpressionInfo = value; RaisePropertyChanged(_xml_element_FeatureElevationExpressionInfo); }
		}

		public BlendingMode FeatureBlendingMode
		{
			get { return _featureBlendingMode; }
			set { _featureBlendingMode = value; RaisePropertyChanged(_xml_element_FeatureBlendingMode); }
		}

		public CIMFeatureSortInfo[] FeatureSortInfos
		{
			get { return _featureSortInfos; }
			set { _featureSortInfos = value; RaisePropertyChanged(_xml_element_FeatureSortInfos); }
		}

		public LayerEffectsMode LayerEffectsMode
		{
			get { return _layerEffectsMode; }
			set { _layerEffectsMode = value; RaisePropertyChanged(_xml_element_LayerEffectsMode); }
		}

		public CIMFeatureLayerEffect FeatureEffects
		{
			get { return _featureEffects; }
			set { _featureEffects = value; RaisePropertyChanged(_xml_element_FeatureEffects); }
		}

		/// <summary>
		/// Returns true once the element under the reader has been consumed, first by CIMBaseLayer
		/// and then by the name chain below, and false for any name not matched. The base gets
		/// first refusal, so an element name the base also handles never reaches this chain.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			else if (reader.Name == _xml_element_AutoGenerateFeatureTemplates)
			{
				// Fields are assigned directly, bypassing the setters, so reading raises no
				// property-change notifications; if the same element occurs twice in the input,
				// each occurrence is read and the last one wins.
				_autoGenerateFeatureTemplates = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_Extrusion)
			{
				_extrusion = reader.ReadCIMElement<CIMFeatureExtrusion>();
				return true;
			}
			else if (reader.Name == _xml_element_FeatureElevationExpression)
			{
				_featureElevationExpression = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_FeatureTable)
			{
				_featureTable = reader.ReadCIMElement<CIMFeatureTable>();
				return true;
			}
			else if (reader.Name == _xml_element_FeatureTemplates)
			{
				// ReadCIMArrayElement pairs with the WriteArrayElement call in WriteXmlElements,
				// and the same pairing is used for both display filter arrays and the sort infos.
				_featureTemplates = reader.ReadCIMArrayElement<CIMEditingTemplate>();
				return true;
			}
			else if (reader.Name == _xml_element_HtmlPopupEnabled)
			{
				_htmlPopupEnabled = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_HtmlPopupFormat)
			{
				_htmlPopupFormat = reader.ReadCIMElement<CIMHtmlPopupFormat>();
				return true;
			}
			else if (reader.Name == _xml_element_IsFlattened)
			{
				_isFlattened = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_Selectable)
			{
				_selectable = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_SelectionColor)
			{
				_selectionColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}
			else if (reader.Name == _xml_element_PolygonSelectionFillColor)
			{
				_polygonSelectionFillColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}
			else if (reader.Name == _xml_element_SelectionSymbol)
			{
				_selectionSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			else if (reader.Name == _xml_element_UseSelectionSymbol)
			{
				_useSelectionSymbol = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_PageDefinition)
			{
				_pageDefinition = reader.ReadCIMElement<CIMPageDefinition>();
				return true;
			}
			else if (reader.Name == _xml_element_FeatureCacheType)
			{
				// Enums are read with ReadBasicElement of the enum type, the same way as bools and
				// strings.
				_featureCacheType = reader.ReadBasicElement<FeatureCacheType>();
				return true;
			}
			else if (reader.Name == _xml_element_EnableDisplayFilters)
			{
				_enableDisplayFilters = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_DisplayFilters)
			{
				_displayFilters = reader.ReadCIMArrayElement<CIMDisplayFilter>();
				return true;
			}
			else if (reader.Name == _xml_element_DisplayFiltersType)
			{
				_displayFiltersType = reader.ReadBasicElement<DisplayFilterType>();
				return true;
			}
			else if (reader.Name == _xml_element_DisplayFilterName)
			{
				_displayFilterName = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_DisplayFilterChoices)
			{
				_displayFilterChoices = reader.ReadCIMArrayElement<CIMDisplayFilter>();
				return true;
			}
			else if (reader.Name == _xml_element_FeatureElevationExpressionInfo)
			{
				_featureElevationExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
				return true;
			}
			else if (reader.Name == _xml_element_FeatureBlendingMode)
			{
				_featureBlendingMode = reader.ReadBasicElement<BlendingMode>();
				return true;
			}
			else if (reader.Name == _xml_element_FeatureSortInfos)
			{
				_featureSortInfos = reader.ReadCIMArrayElement<CIMFeatureSortInfo>();
				return true;
			}
			else if (reader.Name == _xml_element_LayerEffectsMode)
			{
				_layerEffectsMode = reader.ReadBasicElement<LayerEffectsMode>();
				return true;
			}
			else if (reader.Name == _xml_element_FeatureEffects)
			{
				_featureEffects = reader.ReadCIMElement<CIMFeatureLayerEffect>();
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Writes the base elements first and then this class's members in the order listed.
		/// ReadXmlElement matches elements by name, so reading does not depend on this order.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_AutoGenerateFeatureTemplates, _autoGenerateFeatureTemplates);
			writer.WriteElement(_xml_element_Extrusion, _extrusion);
			writer.WriteElement(_xml_element_FeatureElevationExpression, _featureElevationExpression);
			writer.WriteElement(_xml_element_FeatureTable, _featureTable);
			// Array members go through WriteArrayElement, while single objects and simple values
			// use WriteElement.
			writer.WriteArrayElement(_xml_element_FeatureTemplates, _featureTemplates);
			writer.WriteElement(_xml_element_HtmlPopupEnabled, _htmlPopupEnabled);
			writer.WriteElement(_xml_element_HtmlPopupFormat, _htmlPopupFormat);
			writer.WriteElement(_xml_element_IsFlattened, _isFlattened);
			writer.WriteElement(_xml_element_Selectable, _selectable);
			writer.WriteElement(_xml_element_SelectionColor, _selectionColor);
			writer.WriteElement(_xml_element_PolygonSelectionFillColor, _polygonSelectionFillColor);
			writer.WriteElement(_xml_element_SelectionSymbol, _selectionSymbol);
			writer.WriteElement(_xml_element_UseSelectionSymbol, _useSelectionSymbol);
			writer.WriteElement(_xml_element_PageDefinition, _pageDefinition);
			writer.WriteElement(_xml_element_FeatureCacheType, _featureCacheType);
			writer.WriteElement(_xml_element_EnableDisplayFilters, _enableDisplayFilters);
			writer.WriteArrayElement(_xml_element_DisplayFilters, _displayFilters);
			writer.WriteElement(_xml_element_DisplayFiltersType, _displayFiltersType);
			writer.WriteElement(_xml_element_DisplayFilterName, _displayFilterName);
			writer.WriteArrayElement(_xml_element_DisplayFilterChoices, _displayFilterChoices);
			writer.WriteElement(_xml_element_FeatureElevationExpressionInfo, _featureElevationExpressionInfo);
			writer.WriteElement(_xml_element_FeatureBlendingMode, _featureBlendingMode);
			writer.WriteArrayElement(_xml_element_FeatureSortInfos, _featureSortInfos);
			writer.WriteElement(_xml_element_LayerEffectsMode, _layerEffectsMode);
			writer.WriteElement(_xml_element_FeatureEffects, _featureEffects);
		}

		#region JSON Serialization

		/// <summary>
		/// The JSON names are camelCase forms of the XML names, held in separate constants, so
		/// renaming one affects only its own format.
		/// </summary>
		private const string _json_property_autoGenerateFeatureTemplates = "autoGenerateFeatureTemplates";
		private const string _json_property_extrusion = "extrusion";
		private const string _json_property_featureElevationExpression = "featureElevationExpression";
		private const string _json_property_featureTable = "featureTable";
		private const string _json_property_featureTemplates = "featureTemplates";
		private const string _json_property_htmlPopupEnabled = "htmlPopupEnabled";
		private const string _json_property_htmlPopupFormat = "htmlPopupFormat";
		private const string _json_property_isFlattened = "isFlattened";
		private const string _json_property_selectable = "selectable";
		private const string _json_property_selectionColor = "selectionColor";
		private const string _json_property_polygonSelectionFillColor = "polygonSelectionFillColor";
		private const string _json_property_selectionSymbol = "selectionSymbol";
		private const string _json_property_useSelectionSymbol = "useSelectionSymbol";
		private const string _json_property_pageDefinition = "pageDefinition";
		private const string _json_property_featureCacheType = "featureCacheType";
		private const string _json_property_enableDisplayFilters = "enableDisplayFilters";
		private const string _json_property_displayFilters = "displayFilters";
		private const string _json_property_displayFiltersType = "displayFiltersType";
		private const string _json_property_displayFilterName = "displayFilterName";
		private const string _json_property_displayFilterChoices = "displayFilterChoices";
		private const string _json_property_featureElevationExpressionInfo = "featureElevationExpressionInfo";
		private const string _json_property_featureBlendingMode = "featureBlendingMode";
		private const string _json_property_featureSortInfos = "featureSortInfos";
		private const string _json_property_layerEffectsMode = "layerEffectsMode";
		private const string _json_property_featureEffects = "featureEffects";

		/// <summary>
		/// Lets the base add its members to the JObject first, then adds this class's members.
		/// Bools and strings use AddValueProperty, nested objects and arrays use the CIM object
		/// helpers, and the four enums are stored as their names.
		/// </summary>
		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
            base.Serialize(jObject, settings);

            // For every bool member, the third argument equals the field's initial value: false
            // for this and the other flags, and true only for selectable.
            jObject.AddValueProperty(_json_property_autoGenerateFeatureTemplates, _autoGenerateFeatureTemplates, false, settings);
            jObject.AddCIMObjectProperty(_json_property_extrusion, _extrusion, settings);
            // Strings use an AddValueProperty overload that takes true and no settings;
            // displayFilterName is added the same way.
            jObject.AddValueProperty(_json_property_featureElevationExpression, _featureElevationExpression, true);
            jObject.AddCIMObjectProperty(_json_property_featureTable, _featureTable, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_featureTemplates, _featureTemplates, settings);
            jObject.AddValueProperty(_json_property_htmlPopupEnabled, _htmlPopupEnabled, false, settings);
            jObject.AddCIMObjectProperty(_json_property_htmlPopupFormat, _htmlPopupFormat, settings);
            jObject.AddValueProperty(_json_property_isFlattened, _isFlattened, false, settings);
            jObject.AddValueProperty(_json_property_selectable, _selectable, true, settings);
            jObject.AddCIMObjectProperty(_json_property_selectionColor, _selectionColor, settings);
            jObject.AddCIMObjectProperty(_json_property_polygonSelectionFillColor, _polygonSelectionFillColor, settings);
            jObject.AddCIMObjectProperty(_json_property_selectionSymbol, _selectionSymbol, settings);
            jObject.AddValueProperty(_json_property_useSelectionSymbol, _useSelectionSymbol, false, settings);
            jObject.AddCIMObjectProperty(_json_property_pageDefinition, _pageDefinition, settings);
            // Enums are set through the indexer using the ToString() member name, so they are
            // written on every call and any existing property of that name is replaced. Renaming
            // an enum member changes the JSON text. The same applies to displayFiltersType,
            // featureBlendingMode and layerEffectsMode.
            jObject[_json_property_featureCacheType] = _featureCacheType.ToString();
            jObject.AddValueProperty(_json_property_enableDisplayFilters, _enableDisplayFilters, false, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_displayFilters, _displayFilters, settings);
            jObject[_json_property_displayFiltersType] = _displayFiltersType.ToString();
            jObject.AddValueProperty(_json_property_displayFilterName, _displayFilterName, true);
            jObject.AddCIMObjectArrayProperty(_json_property_displayFilterChoices, _displayFilterChoices, settings);
            jObject.AddCIMObjectProperty(_json_property_featureElevationExpressionInfo, _featureElevationExpressionInfo, settings);
            jObject[_json_property_featureBlendingMode] = _featureBlendingMode.ToString();
            jObject.AddCIMObjectArrayProperty(_json_property_featureSortInfos, _featureSortInfos, settings);
            jObject[_json_property_layerEffectsMode] = _layerEffectsMode.ToString();
            jObject.AddCIMObjectProperty(_json_property_featureEffects, _featureEffects, settings);
        }

        /// <summary>
        /// Lets the base read its members first, then looks up each of this class's properties by
        /// its camelCase name. Lookups are by name, so the order of properties in the JSON object
        /// does not matter.
        /// </summary>
        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Most members pass the current field by ref to a TrySet helper, which receives the
			// existing value along with the JSON name.
			jObject.TrySetSimpleMember(_json_property_autoGenerateFeatureTemplates, ref _autoGenerateFeatureTemplates);
			jObject.TrySetCIMObjectMember(_json_property_extrusion, ref _extrusion, settings);
			jObject.TrySetSimpleMember(_json_property_featureElevationExpression, ref _featureElevationExpression);
			jObject.TrySetCIMObjectMember(_json_property_featureTable, ref _featureTable, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_featureTemplates, ref _featureTemplates, settings);
			jObject.TrySetSimpleMember(_json_property_htmlPopupEnabled, ref _htmlPopupEnabled);
			jObject.TrySetCIMObjectMember(_json_property_htmlPopupFormat, ref _htmlPopupFormat, settings);
			jObject.TrySetSimpleMember(_json_property_isFlattened, ref _isFlattened);
			jObject.TrySetSimpleMember(_json_property_selectable, ref _selectable);
			// Both colors are assigned from the return value of TryGetCIMColorMember instead of a
			// ref parameter, so each field takes whatever that call returns and its previous value
			// is never passed in.
			_selectionColor = jObject.TryGetCIMColorMember(_json_property_selectionColor, settings);
			_polygonSelectionFillColor = jObject.TryGetCIMColorMember(_json_property_polygonSelectionFillColor, settings);
			jObject.TrySetCIMObjectMember(_json_property_selectionSymbol, ref _selectionSymbol, settings);
			jObject.TrySetSimpleMember(_json_property_useSelectionSymbol, ref _useSelectionSymbol);
			jObject.TrySetCIMObjectMember(_json_property_pageDefinition, ref _pageDefinition, settings);
			// Enums are read with TrySetEnumMember, the counterpart of the ToString() names that
			// Serialize writes.
			jObject.TrySetEnumMember(_json_property_featureCacheType, ref _featureCacheType);
			jObject.TrySetSimpleMember(_json_property_enableDisplayFilters, ref _enableDisplayFilters);
			jObject.TrySetCIMObjectArrayMember(_json_property_displayFilters, ref _displayFilters, settings);
			jObject.TrySetEnumMember(_json_property_displayFiltersType, ref _displayFiltersType);
			jObject.TrySetSimpleMember(_json_property_displayFilterName, ref _displayFilterName);
			jObject.TrySetCIMObjectArrayMember(_json_property_displayFilterChoices, ref _displayFilterChoices, settings);
			jObject.TrySetCIMObjectMember(_json_property_featureElevationExpressionInfo, ref _featureElevationExpressionInfo, settings);
			jObject.TrySetEnumMember(_json_property_featureBlendingMode, ref _featureBlendingMode);
			jObject.TrySetCIMObjectArrayMember(_json_property_featureSortInfos, ref _featureSortInfos, settings);
			jObject.TrySetEnumMember(_json_property_layerEffectsMode, ref _layerEffectsMode);
			jObject.TrySetCIMObjectMember(_json_property_featureEffects, ref _featureEffects, settings);
		}

		#endregion

		#region Binary serialization

		/// <summary>
		/// Reads the base part and then every member in exactly the order Serialize writes them.
		/// Inserting, removing or reordering a line here without the same change in Serialize
		/// shifts every later read onto the wrong bytes.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			_autoGenerateFeatureTemplates = BinaryUtil.ReadVariantBool(reader, true);
			// Each object is read as a CIM object and cast with as, so an object of another type
			// becomes null instead of throwing.
			_extrusion = BinaryUtil.ReadCIMObject(reader) as CIMFeatureExtrusion;
			// Strings use the CharacterCount size type, and each string read must use the same
			// size type as the matching write in Serialize.
			_featureElevationExpression = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_featureTable = BinaryUtil.ReadCIMObject(reader) as CIMFeatureTable;
			BinaryUtil.ReadCIMObjectArray<CIMEditingTemplate>(ref _featureTemplates, reader);
			_htmlPopupEnabled = BinaryUtil.ReadVariantBool(reader, true);
			_htmlPopupFormat = BinaryUtil.ReadCIMObject(reader) as CIMHtmlPopupFormat;
			_isFlattened = BinaryUtil.ReadVariantBool(reader, true);
			// The true initializer on this field has no effect here, because this read always
			// overwrites it.
			_selectable = BinaryUtil.ReadVariantBool(reader, true);
			_selectionColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			_polygonSelectionFillColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			_selectionSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_useSelectionSymbol = BinaryUtil.ReadVariantBool(reader, true);
			_pageDefinition = BinaryUtil.ReadCIMObject(reader) as CIMPageDefinition;
			// Enums are read as raw Int32 values and cast back without a range check. A stored
			// number that no member defines stays as an undefined enum value, and renumbering a
			// member changes the meaning of stored data.
			_featureCacheType = (FeatureCacheType)reader.ReadInt32();
			_enableDisplayFilters = BinaryUtil.ReadVariantBool(reader, true);
			BinaryUtil.ReadCIMObjectArray<CIMDisplayFilter>(ref _displayFilters, reader);
			_displayFiltersType = (DisplayFilterType)reader.ReadInt32();
			_displayFilterName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.ReadCIMObjectArray<CIMDisplayFilter>(ref _displayFilterChoices, reader);
			_featureElevationExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
			_featureBlendingMode = (BlendingMode)reader.ReadInt32();
			BinaryUtil.ReadCIMObjectArray<CIMFeatureSortInfo>(ref _featureSortInfos, reader);
			_layerEffectsMode = (LayerEffectsMode)reader.ReadInt32();
			_featureEffects = BinaryUtil.ReadCIMObject(reader) as CIMFeatureLayerEffect;
		}

		/// <summary>
		/// Passes false as writeCLSID to the base, then writes this class's members in the order
		/// Deserialize reads them.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			base.Serialize(writer, false);
			BinaryUtil.WriteVariantBool(_autoGenerateFeatureTemplates, writer);
			BinaryUtil.WriteCIMObject(_extrusion, writer);
			BinaryUtil.WriteString(_featureElevationExpression, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_featureTable, writer);
			BinaryUtil.WriteCIMObjectArray<CIMEditingTemplate>(_featureTemplates, writer);
			BinaryUtil.WriteVariantBool(_htmlPopupEnabled, writer);
			BinaryUtil.WriteCIMObject(_htmlPopupFormat, writer);
			BinaryUtil.WriteVariantBool(_isFlattened, writer);
			BinaryUtil.WriteVariantBool(_selectable, writer);
			BinaryUtil.WriteCIMObject(_selectionColor, writer);
			BinaryUtil.WriteCIMObject(_polygonSelectionFillColor, writer);
			BinaryUtil.WriteCIMObject(_selectionSymbol, writer);
			BinaryUtil.WriteVariantBool(_useSelectionSymbol, writer);
			BinaryUtil.WriteCIMObject(_pageDefinition, writer);
			// Convert.ToInt32 turns each enum into the 4-byte integer that Deserialize reads back
			// with ReadInt32.
			writer.Write(System.Convert.ToInt32(_featureCacheType));
			BinaryUtil.WriteVariantBool(_enableDisplayFilters, writer);
			BinaryUtil.WriteCIMObjectArray<CIMDisplayFilter>(_displayFilters, writer);
			writer.Write(System.Convert.ToInt32(_displayFiltersType));
			BinaryUtil.WriteString(_displayFilterName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObjectArray<CIMDisplayFilter>(_displayFilterChoices, writer);
			BinaryUtil.WriteCIMObject(_featureElevationExpressionInfo, writer);
			writer.Write(System.Convert.ToInt32(_featureBlendingMode));
			BinaryUtil.WriteCIMObjectArray<CIMFeatureSortInfo>(_featureSortInfos, writer);
			writer.Write(System.Convert.ToInt32(_layerEffectsMode));
			// This is the last member written. It must stay the last one read in Deserialize, and
			// anything added to the stream goes after it on both sides.
			BinaryUtil.WriteCIMObject(_featureEffects, writer);
		}

		#endregion

	}
}
