/*
 * Holds the settings of an image service layer on top of the raster layer settings it inherits,
 * and converts them to and from three formats: XML, JSON and a binary stream. These settings cover
 * compression, footprint drawing, the mosaic rule, selection display, service cache use and a page
 * definition. Every reader and writer calls the base class first, then handles this class's
 * fields, so inherited data always comes before these members. XML is read one element at a time
 * through a name dispatch, while JSON and binary read every field in a single pass. The binary
 * reader has to consume fields in exactly the order the binary writer emits them, because the
 * stream carries no field names.
 */
using ArcGIS.Core.Internal.CIM;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using ArcGIS.Core.Data;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Image service layer CIM Object
	/// </summary>
	public class CIMImageServiceLayer : CIMRasterLayer, ICIMBasicFeatureLayer
	{
		/// <summary>
		/// Type identifier that the binary Serialize writes at the head of the record when asked
		/// to; it is used as an opaque GUID and never interpreted here.
		/// </summary>
		static internal Guid CLSID { get; } = new Guid("{05EB2AC2-DC3A-4E94-BF66-722BC5493376}");

		#region constructors

		/// <summary>
		/// Leaves every field at its initializer: footprint draw mode OnlyPrimary, Selectable and
		/// UseSelectionSymbol true, and the other fields at their type defaults (null, 0 or false).
		/// </summary>
		public CIMImageServiceLayer()
		{
		}

		#endregion

		#region xml

		#region xml element names
		/// <summary>
		/// These names serve both as XML tags and as the property names passed to
		/// RaisePropertyChanged, so renaming one changes the stored format and the change
		/// notification together.
		/// </summary>
		private const string _xml_element_Compression = "Compression";
		private const string _xml_element_CompressionQuality = "CompressionQuality";
		private const string _xml_element_DrawFootprints = "DrawFootprints";
		private const string _xml_element_FeatureTable = "FeatureTable";
		private const string _xml_element_FootprintDrawMode = "FootprintDrawMode";
		private const string _xml_element_FootprintSymbol = "FootprintSymbol";
		private const string _xml_element_MosaicRule = "MosaicRule";
		private const string _xml_element_Selectable = "Selectable";
		private const string _xml_element_SelectionColor = "SelectionColor";
		private const string _xml_element_SelectionSymbol = "SelectionSymbol";
		private const string _xml_element_UseSelectionSymbol = "UseSelectionSymbol";
		private const string _xml_element_IgnoreRenderingRuleOnIdentify = "IgnoreRenderingRuleOnIdentify";
		private const string _xml_element_UseServiceCache = "UseServiceCache";
		private const string _xml_element_PageDefinition = "PageDefinition";
		#endregion

		/// <summary>
		/// The serializers assign these backing fields directly rather than through the property
		/// setters, so loading from XML, JSON or binary raises no property-change notifications.
		/// </summary>
		private string _compression;
		private int _compressionQuality;
		private bool _drawFootprints;
		private CIMFeatureTable _featureTable;
		/// <summary>
		/// This initial value stays in place unless a reader assigns the field, so a new layer and
		/// a layer loaded without this member both start at OnlyPrimary.
		/// </summary>
		private RasterFootprintDrawMode _footprintDrawMode = RasterFootprintDrawMode.OnlyPrimary;
		private CIMSymbolReference _footprintSymbol;
		private CIMMosaicRule _mosaicRule;
		/// <summary>
		/// Defaults to true, and JSON Serialize passes true as the default for this member; the
		/// initializer and that argument need to change together.
		/// </summary>
		private bool _selectable = true;
		private CIMColor _selectionColor;
		private CIMSymbolReference _selectionSymbol;
		/// <summary>
		/// Also defaults to true, and JSON Serialize likewise passes true as its default, so the
		/// two must stay matched.
		/// </summary>
		private bool _useSelectionSymbol = true;
		private bool _ignoreRenderingRuleOnIdentify;
		private bool _useServiceCache;
		private CIMPageDefinition _pageDefinition;

		#region properties
		/// <summary>
		/// Service compression type.
		/// </summary>
		public string Compression
		{
			get { return _compression; }
			// Each setter stores the value and then raises the notification with no equality
			// check, so assigning the current value still raises a change.
			set { _compression = value; RaisePropertyChanged(_xml_element_Compression); }
		}

		/// <summary>
		/// Service compression quality.
		/// </summary>
		public int CompressionQuality
		{
			get { return _compressionQuality; }
			set { _compressionQuality = value; RaisePropertyChanged(_xml_element_CompressionQuality); }
		}

		/// <summary>
		/// Whether to draw footprints of rasters in the mosaic dataset.
		/// </summary>
		public bool DrawFootprints
		{
			get { return _drawFootprints; }
			set { _drawFootprints = value; RaisePropertyChanged(_xml_element_DrawFootprints); }
		}

		/// <summary>
		/// Feature table.
		/// </summary>
		public CIMFeatureTable FeatureTable
		{
			get { return _featureTable; }
			set { _featureTable = value; RaisePropertyChanged(_xml_element_FeatureTable); }
		}

		/// <summary>
		/// Draw mode for footprints.
		/// </summary>
		public RasterFootprintDrawMode FootprintDrawMode
		{
			get { return _footprintDrawMode; }
			set { _footprintDrawMode = value; RaisePropertyChanged(_xml_element_FootprintDrawMode); }
		}

		/// <summary>
		/// The symbol to use when drawing footprints.
		/// </summary>
		public CIMSymbolReference FootprintSymbol
		{
			get { return _footprintSymbol; }
			set { _footprintSymbol = value; RaisePropertyChanged(_xml_element_FootprintSymbol); }
		}

		/// <summary>
		/// Mosaic rule for the rasters in the mosaic dataset.
		/// </summary>
		public CIMMosaicRule MosaicRule
		{
			get { return _mosaicRule; }
			set { _mosaicRule = value; RaisePropertyChanged(_xml_element_MosaicRule); }
		}

		/// <summary>
		/// Whether this feature layer may be selected.
		/// </summary>
		public bool Selectable
		{
			get { return _selectable; }
			set { _selectable = value; RaisePropertyChanged(_xml_element_Selectable); }
		}

		/// <summary>
		/// Symbol to override legend symbol color for selected features.
		/// </summary>
		/// <remarks>
		/// Applies when display of selected features is enabled.
		/// </remarks>
		public CIMColor SelectionColor
		{
			get { return _selectionColor; }
			set { _selectionColor = value; RaisePropertyChanged(_xml_element_SelectionColor); }
		}

		/// <summary>
		/// Symbol to use on selected features.
		/// </summary>
		/// <remarks>
		/// Applies when display of selected features is enabled.
		/// </remarks>
		public CIMSymbolReference SelectionSymbol
		{
			get { return _selectionSymbol; }
			set { _selectionSymbol = value; RaisePropertyChanged(_xml_element_SelectionSymbol); }
		}

		/// <summary>
		/// Whether or not to use the specified selection symbol instead of selection color.
		/// </summary>
		/// <remarks>
		/// Applies when display of selected features is enabled.
		/// </remarks>
		public bool UseSelectionSymbol
		{
			get { return _useSelectionSymbol; }
			set { _useSelectionSymbol = value; RaisePropertyChanged(_xml_element_UseSelectionSymbol); }
		}

		/// <summary>
		/// Whether to ignore the rendering rule when identifying features.
		/// </summary>
		public bool IgnoreRenderingRuleOnIdentify
		{
			get { return _ignoreRenderingRuleOnIdentify; }
			set { _ignoreRenderingRuleOnIdentify = value; RaisePropertyChanged(_xml_element_IgnoreRenderingRuleOnIdentify); }
		}

		/// <summary>
		/// Whether to use service side image cache.
		/// </summary>
		public bool UseServiceCache
		{
			get { return _useServiceCache; }
			set { _useServiceCache = value; RaisePropertyChanged(_xml_element_UseServiceCache); }
		}

		/// <summary>
		/// Page definition.
		/// </summary>
		public CIMPageDefinition PageDefinition
		{
			get { return _pageDefinition; }
			set { _pageDefinition = value; RaisePropertyChanged(_xml_element_PageDefinition); }
		}
		#endregion

		#region methods

		/// <summary>
		/// Reads the element.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <returns></returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element; if it claims the element, none
			// of the names below are tested.
			if (base.ReadXmlElement(reader))
				return true;

			// Each match reads the whole element into its field and returns true, so a repeated
			// element simply overwrites the earlier value.
			if (reader.Name == _xml_element_Compression)
			{ _compression = reader.ReadBasicElement<string>(); return true; }

			if (reader.Name == _xml_element_CompressionQuality)
			{ _compressionQuality = reader.ReadBasicElement<int>(); return true; }

			if (reader.Name == _xml_element_DrawFootprints)
			{ _drawFootprints = reader.ReadBasicElement<bool>(); return true; }

			// Object-valued elements are built through ReadCIMElement, while simple values use
			// ReadBasicElement with the field's type.
			if (reader.Name == _xml_element_FeatureTable)
			{ _featureTable = reader.ReadCIMElement<CIMFeatureTable>(); return true; }

			if (reader.Name == _xml_element_FootprintDrawMode)
			{ _footprintDrawMode = reader.ReadBasicElement<RasterFootprintDrawMode>(); return true; }

			if (reader.Name == _xml_element_FootprintSymbol)
			{ _footprintSymbol = reader.ReadCIMElement<CIMSymbolReference>(); return true; }

			if (reader.Name == _xml_element_MosaicRule)
			{ _mosaicRule = reader.ReadCIMElement<CIMMosaicRule>(); return true; }

			if (reader.Name == _xml_element_Selectable)
			{ _selectable = reader.ReadBasicElement<bool>(); return true; }

			if (reader.Name == _xml_element_SelectionColor)
			{ _selectionColor = reader.ReadCIMElement<CIMColor>(); return true; }

			if (reader.Name == _xml_element_SelectionSymbol)
			{ _selectionSymbol = reader.ReadCIMElement<CIMSymbolReference>(); return true; }

			if (reader.Name == _xml_element_UseSelectionSymbol)
			{ _useSelectionSymbol = reader.ReadBasicElement<bool>(); return true; }

			if (reader.Name == _xml_element_IgnoreRenderingRuleOnIdentify)
			{ _ignoreRenderingRuleOnIdentify = reader.ReadBasicElement<bool>(); return true; }

			if (reader.Name == _xml_element_UseServiceCache)
			{ _useServiceCache = reader.ReadBasicElement<bool>(); return true; }

			if (reader.Name == _xml_element_PageDefinition)
			{ _pageDefinition = reader.ReadCIMElement<CIMPageDefinition>(); return true; }

			// Returning false tells the caller that neither the base class nor this class
			// recognised the element name.
			return false;
		}

		/// <summary>
		/// Writes the XML elements.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, then this class's fields in a fixed order.
			// ReadXmlElement matches by name, so that order is not needed for reading XML back.
			base.WriteXmlElements(writer);

			// Every field is passed to WriteElement, including reference fields that may be null,
			// which leaves any handling of null to WriteElement itself.
			writer.WriteElement<string>(_xml_element_Compression, _compression);
			writer.WriteElement<int>(_xml_element_CompressionQuality, _compressionQuality);
			writer.WriteElement<bool>(_xml_element_DrawFootprints, _drawFootprints);
			writer.WriteElement<CIMFeatureTable>(_xml_element_FeatureTable, _featureTable);
			writer.WriteElement<RasterFootprintDrawMode>(_xml_element_FootprintDrawMode, _footprintDrawMode);
			writer.WriteElement<CIMSymbolReference>(_xml_element_FootprintSymbol, _footprintSymbol);
			writer.WriteElement<CIMMosaicRule>(_xml_element_MosaicRule, _mosaicRule);
			writer.WriteElement<bool>(_xml_element_Selectable, _selectable);
			writer.WriteElement<CIMColor>(_xml_element_SelectionColor, _selectionColor);
			writer.WriteElement<CIMSymbolReference>(_xml_element_SelectionSymbol, _selectionSymbol);
			writer.WriteElement<bool>(_xml_element_UseSelectionSymbol, _useSelectionSymbol);
			writer.WriteElement<bool>(_xml_element_IgnoreRenderingRuleOnIdentify, _ignoreRenderingRuleOnIdentify);
			writer.WriteElement<bool>(_xml_element_UseServiceCache, _useServiceCache);
			writer.WriteElement<CIMPageDefinition>(_xml_element_PageDefinition, _pageDefinition);
		}
		#endregion

		#endregion

		#region json

		#region json property names
		private const string _json_property_compression = "compression";
		private const string _json_property_compressionQuality = "compressionQuality";
		private const string _json_property_drawFootprints = "drawFootprints";
		private const string _json_property_featureTable = "featureTable";
		private const string _json_property_footprintDrawMode = "footprintDrawMode";
		private const string _json_property_footprintSymbol = "footprintSymbol";
		private const string _json_property_mosaicRule = "mosaicRule";
		private const string _json_property_selectable = "selectable";
		private const string _json_property_selectionColor = "selectionColor";
		private const string _json_property_selectionSymbol = "selectionSymbol";
		private const string _json_property_useSelectionSymbol = "useSelectionSymbol";
		private const string _json_property_ignoreRenderingRuleOnIdentify = "ignoreRenderingRuleOnIdentify";
		private const string _json_property_useServiceCache = "useServiceCache";
		private const string _json_property_pageDefinition = "pageDefinition";
		#endregion

		#region Json serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// As with XML, inherited JSON properties go into the same JObject before this class
			// adds its own.
			base.Serialize(jObject, settings);

			// Compression is the only value here written with skipNullOrEmptyValue set to false.
			// The other simple values pass their initializer default (0, false or true) together
			// with settings instead.
			jObject.AddValueProperty(_json_property_compression, _compression, skipNullOrEmptyValue: false);
			jObject.AddValueProperty(_json_property_compressionQuality, _compressionQuality, 0, settings);
			jObject.AddValueProperty(_json_property_drawFootprints, _drawFootprints, false, settings);
			jObject.AddCIMObjectProperty(_json_property_featureTable, _featureTable, settings);
			// Written through the indexer as the enum's name, for example OnlyPrimary becomes the
			// string "OnlyPrimary", so this key is set every time whatever the settings;
			// TrySetEnumMember reads it back.
			jObject[_json_property_footprintDrawMode] = _footprintDrawMode.ToString();
			jObject.AddCIMObjectProperty(_json_property_footprintSymbol, _footprintSymbol, settings);
			jObject.AddCIMObjectProperty(_json_property_mosaicRule, _mosaicRule, settings);
			jObject.AddValueProperty(_json_property_selectable, _selectable, true, settings);
			jObject.AddCIMObjectProperty(_json_property_selectionColor, _selectionColor, settings);
			jObject.AddCIMObjectProperty(_json_property_selectionSymbol, _selectionSymbol, settings);
			jObject.AddValueProperty(_json_property_useSelectionSymbol, _useSelectionSymbol, true, settings);
			jObject.AddValueProperty(_json_property_ignoreRenderingRuleOnIdentify, _ignoreRenderingRuleOnIdentify, false, settings);
			jObject.AddValueProperty(_json_property_useServiceCache, _useServiceCache, false, settings);
			jObject.AddCIMObjectProperty(_json_property_pageDefinition, _pageDefinition, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Base members are restored first, then each member here is taken from its JSON key.
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_compression, ref _compression);
			jObject.TrySetSimpleMember(_json_property_compressionQuality, ref _compressionQuality);
			jObject.TrySetSimpleMember(_json_property_drawFootprints, ref _drawFootprints);
			jObject.TrySetCIMObjectMember(_json_property_featureTable, ref _featureTable, settings);
			jObject.TrySetEnumMember(_json_property_footprintDrawMode, ref _footprintDrawMode);
			jObject.TrySetCIMObjectMember(_json_property_footprintSymbol, ref _footprintSymbol, settings);
			jObject.TrySetCIMObjectMember(_json_property_mosaicRule, ref _mosaicRule, settings);
			jObject.TrySetSimpleMember(_json_property_selectable, ref _selectable);
			// Unlike the other members, which go through a ref parameter, SelectionColor is
			// assigned from the return value, so every Deserialize call replaces the field with
			// whatever TryGetCIMColorMember returns.
			_selectionColor = jObject.TryGetCIMColorMember(_json_property_selectionColor, settings);
			jObject.TrySetCIMObjectMember(_json_property_selectionSymbol, ref _selectionSymbol, settings);
			jObject.TrySetSimpleMember(_json_property_useSelectionSymbol, ref _useSelectionSymbol);
			jObject.TrySetSimpleMember(_json_property_ignoreRenderingRuleOnIdentify, ref _ignoreRenderingRuleOnIdentify);
			jObject.TrySetSimpleMember(_json_property_useServiceCache, ref _useServiceCache);
			jObject.TrySetCIMObjectMember(_json_property_pageDefinition, ref _pageDefinition, settings);
		}

		/// <summary>
		/// Create a CIMImageServiceLayer from a JSON string.
		/// </summary>
		/// <param name="json">A JSON-formatted string representing a CIM object.</param>
		/// <param name="settings">Settings for deserializing the JSON.</param>
		/// <returns>A <see cref="CIMImageServiceLayer"/> object.</returns>
		public new static CIMImageServiceLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// The new modifier hides the base FromJson, so the call resolves by the static type
			// named, and the generic argument makes the result a CIMImageServiceLayer.
			return json.FromJson<CIMImageServiceLayer>(settings);
		}

		/// <summary>
		/// Serialize a CIMImageServiceLayer to JSON.
		/// </summary>
		/// <param name="settings">Settings for serializing JSON.</param>
		/// <returns>JSON string representing the CIMImageServiceLayer object.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Delegates to JsonUtils.ToJson, which is handed this instance, so the virtual
			// Serialize above runs with this class's members.
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clones this instance of <see cref="CIMImageServiceLayer"/>.
		/// </summary>
		/// <returns>A deep copy of this instance.</returns>
		public new CIMImageServiceLayer Clone()
		{
			// Delegates to ProJsonUtils.Clone with this type so the copy comes back typed as
			// CIMImageServiceLayer. Because Clone is declared with new, a call through a
			// base-typed reference runs the base method instead.
			return ProJsonUtils.Clone<CIMImageServiceLayer>(this);
		}
		#endregion Json serialization

		#endregion

		#region binary serialization
		/// <summary>
		/// Reads the same sequence Serialize writes after its optional CLSID: the base fields, then
		/// these fields in the same order. No GUID is read here, and any field added or moved must
		/// change in both methods.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The CharacterCount size type must match the one used by WriteString in Serialize, or
			// every later field is read from the wrong position.
			this._compression = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			this._compressionQuality = reader.ReadInt32();
			// Each ReadVariantBool(true) pairs with a WriteVariantBool call in Serialize.
			this._drawFootprints = reader.ReadVariantBool(true);
			// The as cast turns an object of any other type into null without raising an
			// exception.
			this._featureTable = reader.ReadCIMObject() as CIMFeatureTable;
			// The enum is stored as a raw Int32. The cast does not check the number, so a value
			// outside the defined members is kept as is.
			this._footprintDrawMode = (RasterFootprintDrawMode)reader.ReadInt32();
			this._footprintSymbol = reader.ReadCIMObject() as CIMSymbolReference;
			this._mosaicRule = reader.ReadCIMObject() as CIMMosaicRule;
			this._selectable = reader.ReadVariantBool(true);
			this._selectionColor = reader.ReadCIMObject() as CIMColor;
			this._selectionSymbol = reader.ReadCIMObject() as CIMSymbolReference;
			this._useSelectionSymbol = reader.ReadVariantBool(true);
			this._ignoreRenderingRuleOnIdentify = reader.ReadVariantBool(true);
			this._useServiceCache = reader.ReadVariantBool(true);
			this._pageDefinition = reader.ReadCIMObject() as CIMPageDefinition;
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes a GUID. Passing false to the base means a top-level
			// layer produces its own CLSID, then the base data, then these fields, with no second
			// GUID in between.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CIMImageServiceLayer.CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteString(this._compression, writer, BinaryUtil.StringSizeType.CharacterCount);
			// BinaryWriter writes the int as four little-endian bytes, which ReadInt32 in
			// Deserialize reads back.
			writer.Write(this._compressionQuality);
			BinaryUtil.WriteVariantBool(this._drawFootprints, writer);
			BinaryUtil.WriteCIMObject(this._featureTable, writer);
			// The draw mode is cast to int here to match the ReadInt32 and enum cast in
			// Deserialize.
			writer.Write((int)this._footprintDrawMode);
			BinaryUtil.WriteCIMObject(this._footprintSymbol, writer);
			BinaryUtil.WriteCIMObject(this._mosaicRule, writer);
			BinaryUtil.WriteVariantBool(this._selectable, writer);
			BinaryUtil.WriteCIMObject(this._selectionColor, writer);
			BinaryUtil.WriteCIMObject(this._selectionSymbol, writer);
			BinaryUtil.WriteVariantBool(this._useSelectionSymbol, writer);
			BinaryUtil.WriteVariantBool(this._ignoreRenderingRuleOnIdentify, writer);
			BinaryUtil.WriteVariantBool(this._useServiceCache, writer);
			// The page definition is the last field written, and it is also the last read in
			// Deserialize; new fields must be appended in both places at the same point.
			BinaryUtil.WriteCIMObject(this._pageDefinition, writer);
		}
		#endregion

	}
}
