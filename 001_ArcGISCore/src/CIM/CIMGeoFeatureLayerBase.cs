using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;
using CoreInternalCIM = ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	using System;
	/// <summary>
	/// Base for feature layers whose settings are kept in step across XML, JSON and binary. Each
	/// setting has one field, one XML tag, one JSON name and one fixed slot in the binary order,
	/// and all four methods below must list it.
	/// </summary>
	public abstract class CIMGeoFeatureLayerBase : CIMBasicFeatureLayer
	{
		/// <summary>
		/// The XML tag for Actions
		/// </summary>
		private const string _xml_element_Actions = "Actions";
		/// <summary>
		/// The XML tag for ExclusionSet
		/// </summary>
		private const string _xml_element_ExclusionSet = "ExclusionSet";
		/// <summary>
		/// The XML tag for FeatureMasks
		/// </summary>
		private const string _xml_element_FeatureMasks = "FeatureMasks";
		/// <summary>
		/// The XML tag for LabelClasses
		/// </summary>
		private const string _xml_element_LabelClasses = "LabelClasses";
		/// <summary>
		/// The XML tag for LabelVisibility
		/// </summary>
		private const string _xml_element_LabelVisibility = "LabelVisibility";
		/// <summary>
		/// The XML tag for MaskedSymbolLayers
		/// </summary>
		private const string _xml_element_MaskedSymbolLayers = "MaskedSymbolLayers";
		/// <summary>
		/// The XML tag for Renderer
		/// </summary>
		private const string _xml_element_Renderer = "Renderer";
		/// <summary>
		/// The XML tag for ScaleSymbols
		/// </summary>
		private const string _xml_element_ScaleSymbols = "ScaleSymbols";
		/// <summary>
		/// The XML tag for Snappable
		/// </summary>
		private const string _xml_element_Snappable = "Snappable";
		/// <summary>
		/// The XML tag for SymbolLayerDrawing
		/// </summary>
		private const string _xml_element_SymbolLayerDrawing = "SymbolLayerDrawing";
		/// <summary>
		/// The XML tag for TrackLinesRenderer
		/// </summary>
		private const string _xml_element_TrackLinesRenderer = "TrackLinesRenderer";
		/// <summary>
		/// The XML tag for PreviousObservationsRenderer
		/// </summary>
		private const string _xml_element_PreviousObservationsRenderer = "PreviousObservationsRenderer";
		/// <summary>
		/// The XML tag for PreviousObservationsCount
		/// </summary>
		private const string _xml_element_PreviousObservationsCount = "PreviousObservationsCount";
		/// <summary>
		/// The XML tag for UseRealWorldSymbolSizes
		/// </summary>
		private const string _xml_element_UseRealWorldSymbolSizes = "UseRealWorldSymbolSizes";
		/// <summary>
		/// The XML tag for ShowPreviousObservations
		/// </summary>
		private const string _xml_element_ShowPreviousObservations = "ShowPreviousObservations";
		/// <summary>
		/// The XML tag for FeatureReduction
		/// </summary>
		private const string _xml_element_FeatureReduction = "FeatureReduction";
		/// <summary>
		/// The XML tag for ShowTracks
		/// </summary>
		private const string _xml_element_ShowTracks = "ShowTracks";

		/// <summary>
		/// The JSON tag for actions
		/// </summary>
		private const string _json_property_actions = "actions";
		/// <summary>
		/// The JSON tag for exclusionSet
		/// </summary>
		private const string _json_property_exclusionSet = "exclusionSet";
		/// <summary>
		/// The JSON tag for featureMasks
		/// </summary>
		private const string _json_property_featureMasks = "featureMasks";
		/// <summary>
		/// The JSON tag for labelClasses
		/// </summary>
		private const string _json_property_labelClasses = "labelClasses";
		/// <summary>
		/// The JSON tag for labelVisibility
		/// </summary>
		private const string _json_property_labelVisibility = "labelVisibility";
		/// <summary>
		/// The JSON tag for maskedSymbolLayers
		/// </summary>
		private const string _json_property_maskedSymbolLayers = "maskedSymbolLayers";
		/// <summary>
		/// The JSON tag for renderer
		/// </summary>
		private const string _json_property_renderer = "renderer";
		/// <summary>
		/// The JSON tag for scaleSymbols
		/// </summary>
		private const string _json_property_scaleSymbols = "scaleSymbols";
		/// <summary>
		/// The JSON tag for snappable
		/// </summary>
		private const string _json_property_snappable = "snappable";
		/// <summary>
		/// The JSON tag for symbolLayerDrawing
		/// </summary>
		private const string _json_property_symbolLayerDrawing = "symbolLayerDrawing";
		/// <summary>
		/// The JSON tag for trackLinesRenderer
		/// </summary>
		private const string _json_property_trackLinesRenderer = "trackLinesRenderer";
		/// <summary>
		/// The JSON tag for previousObservationsRenderer
		/// </summary>
		private const string _json_property_previousObservationsRenderer = "previousObservationsRenderer";
		/// <summary>
		/// The JSON tag for previousObservationsCount
		/// </summary>
		private const string _json_property_previousObservationsCount = "previousObservationsCount";
		/// <summary>
		/// The JSON tag for useRealWorldSymbolSizes
		/// </summary>
		private const string _json_property_useRealWorldSymbolSizes = "useRealWorldSymbolSizes";
		/// <summary>
		/// The JSON tag for showPreviousObservations
		/// </summary>
		private const string _json_property_showPreviousObservations = "showPreviousObservations";
		/// <summary>
		/// The JSON tag for featureReduction
		/// </summary>
		private const string _json_property_featureReduction = "featureReduction";
		/// <summary>
		/// The JSON tag for showTracks
		/// </summary>
		private const string _json_property_showTracks = "showTracks";

		/// <summary>
		/// LayerActions when the user clicks on a layer.
		/// </summary>
		/// <remarks>Deprecated. Use SetCustomProperty if you need this type of behavior.
		/// This is deprecated as of 3.4.</remarks>
		private CIMLayerAction[] _actions = null;
		/// <summary>
		/// Still read and written in every format, so documents that carry actions keep their
		/// content and the binary slot order stays the same.
		/// </summary>
		[Obsolete("Actions is deprecated at 3.4. This property is obsolete.")]
		public CIMLayerAction[] Actions
		{
			// The change notification uses the XML tag name as the property name. This holds for
			// every setter in this class.
			set { _actions = value; RaisePropertyChanged(_xml_element_Actions); }
			get { return _actions; }
		}

		/// <summary>
		/// ExclusionSet
		/// </summary>
		private long[] _exclusionSet = null;
		/// <summary>
		/// Null and an empty array are different values here. Both are stored as given, with no
		/// copy made.
		/// </summary>
		public long[] ExclusionSet
		{
			set { _exclusionSet = value; RaisePropertyChanged(_xml_element_ExclusionSet); }
			get { return _exclusionSet; }
		}

		/// <summary>
		/// Apply one or more mask layers to the feature layer. The masked layer will be masked by the mask layers in the order they appear in the array (i.e. if masked by a polygon mask, intersection, and union mask, the union mask will mask the masked layer first, followed by intersection, then followed by polygon).
		/// </summary>
		private CIMDataConnection[] _featureMasks = null;
		/// <summary>
		/// Array order is meaningful: the last mask in the array is applied first.
		/// </summary>
		public CIMDataConnection[] FeatureMasks
		{
			set { _featureMasks = value; RaisePropertyChanged(_xml_element_FeatureMasks); }
			get { return _featureMasks; }
		}

		/// <summary>
		/// An ordered list of all the label classes attached this layer
		/// </summary>
		private CIMLabelClass[] _labelClasses = null;
		public CIMLabelClass[] LabelClasses
		{
			set { _labelClasses = value; RaisePropertyChanged(_xml_element_LabelClasses); }
			get { return _labelClasses; }
		}

		/// <summary>
		/// Indicates if its feature labels are visible
		/// </summary>
		private bool _labelVisibility = false;
		/// <summary>
		/// Off by default. The JSON writer below passes false as the matching default.
		/// </summary>
		public bool LabelVisibility
		{
			set { _labelVisibility = value; RaisePropertyChanged(_xml_element_LabelVisibility); }
			get { return _labelVisibility; }
		}

		/// <summary>
		/// The masks to be applied to each corresponding symbol layer on the drawing object.
		/// </summary>
		private CIMSymbolLayerMasking[] _maskedSymbolLayers = null;
		public CIMSymbolLayerMasking[] MaskedSymbolLayers
		{
			set { _maskedSymbolLayers = value; RaisePropertyChanged(_xml_element_MaskedSymbolLayers); }
			get { return _maskedSymbolLayers; }
		}

		/// <summary>
		/// Renderer
		/// </summary>
		private CIMRenderer _renderer = null;
		public CIMRenderer Renderer
		{
			set { _renderer = value; RaisePropertyChanged(_xml_element_Renderer); }
			get { return _renderer; }
		}

		/// <summary>
		/// Indicates if symbols will be scaled based on the Map Scale.
		/// </summary>
		private bool _scaleSymbols = true;
		/// <summary>
		/// On by default. The JSON writer passes true as the default, and the two must stay equal.
		/// </summary>
		public bool ScaleSymbols
		{
			set { _scaleSymbols = value; RaisePropertyChanged(_xml_element_ScaleSymbols); }
			get { return _scaleSymbols; }
		}

		/// <summary>
		/// Snappable
		/// </summary>
		private bool _snappable = true;
		/// <summary>
		/// On by default, matching the true default passed to the JSON writer.
		/// </summary>
		public bool Snappable
		{
			set { _snappable = value; RaisePropertyChanged(_xml_element_Snappable); }
			get { return _snappable; }
		}

		/// <summary>
		/// Controls details about how this layer's symbol layers will be drawn. There are three levels of control available
		/// 1) You can turn symbol layer drawing on and off.
		/// 2) If turn on, you can control which symbol layers are drawn, and which are not.
		/// 3) A level-of-detail settings allowing you to more precisely control symbol layer drawing at different zoom levels
		/// </summary>
		private CIMSymbolLayerDrawing _symbolLayerDrawing = null;
		public CIMSymbolLayerDrawing SymbolLayerDrawing
		{
			set { _symbolLayerDrawing = value; RaisePropertyChanged(_xml_element_SymbolLayerDrawing); }
			get { return _symbolLayerDrawing; }
		}

		/// <summary>
		/// Renderer use to display track lines.
		/// </summary>
		private CIMRenderer _trackLinesRenderer = null;
		public CIMRenderer TrackLinesRenderer
		{
			set { _trackLinesRenderer = value; RaisePropertyChanged(_xml_element_TrackLinesRenderer); }
			get { return _trackLinesRenderer; }
		}

		/// <summary>
		/// Control how previous observations are rendered. When null, previous observations will use the same renderer as the features they represent.
		/// </summary>
		private CIMRenderer _previousObservationsRenderer = null;
		/// <summary>
		/// Null is a valid value and means the feature renderer is reused.
		/// </summary>
		public CIMRenderer PreviousObservationsRenderer
		{
			set { _previousObservationsRenderer = value; RaisePropertyChanged(_xml_element_PreviousObservationsRenderer); }
			get { return _previousObservationsRenderer; }
		}

		/// <summary>
		/// The number of previous observations to render for each feature.
		/// </summary>
		private int _previousObservationsCount = 0;
		/// <summary>
		/// Zero by default. No range check is made here, so a negative value is stored and
		/// serialized as given.
		/// </summary>
		public int PreviousObservationsCount
		{
			set { _previousObservationsCount = value; RaisePropertyChanged(_xml_element_PreviousObservationsCount); }
			get { return _previousObservationsCount; }
		}

		/// <summary>
		/// Expand point marker symbols to reflect diameter in world space units. Label maximum geowidth no longer works when enabled.
		/// </summary>
		private bool _useRealWorldSymbolSizes = false;
		public bool UseRealWorldSymbolSizes
		{
			set { _useRealWorldSymbolSizes = value; RaisePropertyChanged(_xml_element_UseRealWorldSymbolSizes); }
			get { return _useRealWorldSymbolSizes; }
		}

		/// <summary>
		/// Shows previous observations for each feature
		/// </summary>
		private bool _showPreviousObservations = false;
		public bool ShowPreviousObservations
		{
			set { _showPreviousObservations = value; RaisePropertyChanged(_xml_element_ShowPreviousObservations); }
			get { return _showPreviousObservations; }
		}

		/// <summary>
		/// FeatureReduction
		/// </summary>
		private CIMFeatureReduction _featureReduction = null;
		public CIMFeatureReduction FeatureReduction
		{
			set { _featureReduction = value; RaisePropertyChanged(_xml_element_FeatureReduction); }
			get { return _featureReduction; }
		}

		/// <summary>
		/// Shows track lines for each feature
		/// </summary>
		private bool _showTracks = false;
		public bool ShowTracks
		{
			set { _showTracks = value; RaisePropertyChanged(_xml_element_ShowTracks); }
			get { return _showTracks; }
		}

		#region CIM IO

		/// <summary>
		/// Reads CIM object from <see href="https://docs.microsoft.com/en-us/dotnet/standard/data/xml/">Xml Format</see>.
		/// </summary>
		/// <param name="reader">The reader instance.</param>
		/// <remarks><for internal use only by the ProGuide API.></remarks>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element. Only tags it does not consume
			// are matched here.
			if (base.ReadXmlElement(reader))
				return true;
			// Each branch reads exactly one element and returns true. An unknown tag falls through
			// to false so the caller can deal with it.
			if (reader.Name == _xml_element_Actions)
			{
				_actions = reader.ReadCIMArrayElement<CIMLayerAction>();
				return true;
			}

			if (reader.Name == _xml_element_ExclusionSet)
			{
				_exclusionSet = reader.ReadCIMSimpleArrayElement<long>();
				return true;
			}

			if (reader.Name == _xml_element_FeatureMasks)
			{
				_featureMasks = reader.ReadCIMArrayElement<CIMDataConnection>();
				return true;
			}

			if (reader.Name == _xml_element_LabelClasses)
			{
				_labelClasses = reader.ReadCIMArrayElement<CIMLabelClass>();
				return true;
			}

			if (reader.Name == _xml_element_LabelVisibility)
			{
				// Assigned straight to the field, so the setter is skipped and no change
				// notification is raised while reading.
				_labelVisibility = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_MaskedSymbolLayers)
			{
				_maskedSymbolLayers = reader.ReadCIMArrayElement<CIMSymbolLayerMasking>();
				return true;
			}

			if (reader.Name == _xml_element_Renderer)
			{
				_renderer = reader.ReadCIMElement<CIMRenderer>();
				return true;
			}

			if (reader.Name == _xml_element_ScaleSymbols)
			{
				_scaleSymbols = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_Snappable)
			{
				_snappable = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_SymbolLayerDrawing)
			{
				_symbolLayerDrawing = reader.ReadCIMElement<CIMSymbolLayerDrawing>();
				return true;
			}

			if (reader.Name == _xml_element_TrackLinesRenderer)
			{
				_trackLinesRenderer = reader.ReadCIMElement<CIMRenderer>();
				return true;
			}

			if (reader.Name == _xml_element_PreviousObservationsRenderer)
			{
				_previousObservationsRenderer = reader.ReadCIMElement<CIMRenderer>();
				return true;
			}

			if (reader.Name == _xml_element_PreviousObservationsCount)
			{
				_previousObservationsCount = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_UseRealWorldSymbolSizes)
			{
				_useRealWorldSymbolSizes = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_ShowPreviousObservations)
			{
				_showPreviousObservations = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_FeatureReduction)
			{
				_featureReduction = reader.ReadCIMElement<CIMFeatureReduction>();
				return true;
			}

			if (reader.Name == _xml_element_ShowTracks)
			{
				_showTracks = reader.ReadBasicElement<bool>();
				return true;
			}

			// False means this tag belongs to no setting of this class.
			return false;
		}

		/// <summary>
		/// Writes the elements of CIM object to <see href="https://docs.microsoft.com/en-us/dotnet/standard/data/xml/">Xml Format</see>.
		/// </summary>
		/// <param name="writer">The writer instance.</param>
		/// <remarks><for internal use only by the ProGuide API.></remarks>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, then this class's settings in a fixed order.
			base.WriteXmlElements(writer);
			writer.WriteArrayElement(_xml_element_Actions, _actions);
			writer.WriteArrayElement(_xml_element_ExclusionSet, _exclusionSet);
			writer.WriteArrayElement(_xml_element_FeatureMasks, _featureMasks);
			writer.WriteArrayElement(_xml_element_LabelClasses, _labelClasses);
			writer.WriteElement(_xml_element_LabelVisibility, _labelVisibility);
			writer.WriteArrayElement(_xml_element_MaskedSymbolLayers, _maskedSymbolLayers);
			writer.WriteElement(_xml_element_Renderer, _renderer);
			writer.WriteElement(_xml_element_ScaleSymbols, _scaleSymbols);
			writer.WriteElement(_xml_element_Snappable, _snappable);
			writer.WriteElement(_xml_element_SymbolLayerDrawing, _symbolLayerDrawing);
			writer.WriteElement(_xml_element_TrackLinesRenderer, _trackLinesRenderer);
			writer.WriteElement(_xml_element_PreviousObservationsRenderer, _previousObservationsRenderer);
			writer.WriteElement(_xml_element_PreviousObservationsCount, _previousObservationsCount);
			writer.WriteElement(_xml_element_UseRealWorldSymbolSizes, _useRealWorldSymbolSizes);
			writer.WriteElement(_xml_element_ShowPreviousObservations, _showPreviousObservations);
			writer.WriteElement(_xml_element_FeatureReduction, _featureReduction);
			writer.WriteElement(_xml_element_ShowTracks, _showTracks);
		}

		/// <summary>
		/// Serializes a CIM object with appropriate JSON structures to assist with deserialization.
		/// </summary>
		/// <param name="jObject">The <see cref="JObject"/> that will be serialized.</param>
		/// <param name="settings">Settings that control the serialization.</param>
		/// <returns></returns>
		/// <remarks><for internal use only by the ProGuide API.></remarks>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// Base properties are added before this class's properties.
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_actions, _actions, settings);
			jObject.AddSimpleArrayProperty(_json_property_exclusionSet, _exclusionSet);
			jObject.AddCIMObjectArrayProperty(_json_property_featureMasks, _featureMasks, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_labelClasses, _labelClasses, settings);
			// The third argument is the default for this setting. It must match the field
			// initializer, or the round trip may not reproduce the value.
			jObject.AddValueProperty(_json_property_labelVisibility, _labelVisibility, false, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_maskedSymbolLayers, _maskedSymbolLayers, settings);
			jObject.AddCIMObjectProperty(_json_property_renderer, _renderer, settings);
			// True matches the initializer of _scaleSymbols.
			jObject.AddValueProperty(_json_property_scaleSymbols, _scaleSymbols, true, settings);
			jObject.AddValueProperty(_json_property_snappable, _snappable, true, settings);
			jObject.AddCIMObjectProperty(_json_property_symbolLayerDrawing, _symbolLayerDrawing, settings);
			jObject.AddCIMObjectProperty(_json_property_trackLinesRenderer, _trackLinesRenderer, settings);
			jObject.AddCIMObjectProperty(_json_property_previousObservationsRenderer, _previousObservationsRenderer, settings);
			// Zero matches the initializer of _previousObservationsCount.
			jObject.AddValueProperty(_json_property_previousObservationsCount, _previousObservationsCount, 0, settings);
			jObject.AddValueProperty(_json_property_useRealWorldSymbolSizes, _useRealWorldSymbolSizes, false, settings);
			jObject.AddValueProperty(_json_property_showPreviousObservations, _showPreviousObservations, false, settings);
			jObject.AddCIMObjectProperty(_json_property_featureReduction, _featureReduction, settings);
			jObject.AddValueProperty(_json_property_showTracks, _showTracks, false, settings);
		}

		/// <summary>
		/// De serializes an instance of a <seealso cref="JObject"/> into a CIM object.
		/// </summary>
		/// <param name="jObject">The <see cref="JObject"/> representation of a CIM object.</param>
		/// <param name="settings">Settings that control the deserialization.</param>
		/// <remarks><for internal use only by the ProGuide API.></remarks>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Fields are set by reference, so the setters and their notifications are bypassed.
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_actions, ref _actions, settings);
			jObject.TrySetSimpleArrayMember(_json_property_exclusionSet, ref _exclusionSet);
			jObject.TrySetCIMObjectArrayMember(_json_property_featureMasks, ref _featureMasks, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_labelClasses, ref _labelClasses, settings);
			jObject.TrySetSimpleMember(_json_property_labelVisibility, ref _labelVisibility);
			jObject.TrySetCIMObjectArrayMember(_json_property_maskedSymbolLayers, ref _maskedSymbolLayers, settings);
			jObject.TrySetCIMObjectMember(_json_property_renderer, ref _renderer, settings);
			jObject.TrySetSimpleMember(_json_property_scaleSymbols, ref _scaleSymbols);
			jObject.TrySetSimpleMember(_json_property_snappable, ref _snappable);
			jObject.TrySetCIMObjectMember(_json_property_symbolLayerDrawing, ref _symbolLayerDrawing, settings);
			jObject.TrySetCIMObjectMember(_json_property_trackLinesRenderer, ref _trackLinesRenderer, settings);
			jObject.TrySetCIMObjectMember(_json_property_previousObservationsRenderer, ref _previousObservationsRenderer, settings);
			jObject.TrySetSimpleMember(_json_property_previousObservationsCount, ref _previousObservationsCount);
			jObject.TrySetSimpleMember(_json_property_useRealWorldSymbolSizes, ref _useRealWorldSymbolSizes);
			jObject.TrySetSimpleMember(_json_property_showPreviousObservations, ref _showPreviousObservations);
			jObject.TrySetCIMObjectMember(_json_property_featureReduction, ref _featureReduction, settings);
			jObject.TrySetSimpleMember(_json_property_showTracks, ref _showTracks);
		}

		/// <summary>
		/// De serializes the CIM object using the CoreObjectsNative library.
		/// </summary>
		/// <param name="reader">The physical location where the information resides.</param>
		/// <remarks><for internal use only by the ProGuide API.></remarks>
		internal override void Deserialize(BinaryReader reader)
		{
			// The binary form has no tags, so this read order must match the write order in
			// Serialize exactly. Reordering, adding or removing a field shifts every later value.
			base.Deserialize(reader);
			CoreInternalCIM.BinaryUtil.ReadCIMObjectArray(ref _actions, reader);
			_exclusionSet = CoreInternalCIM.BinaryUtil.ReadLongArray(reader);
			CoreInternalCIM.BinaryUtil.ReadCIMObjectArray(ref _featureMasks, reader);
			CoreInternalCIM.BinaryUtil.ReadCIMObjectArray(ref _labelClasses, reader);
			_labelVisibility = CoreInternalCIM.BinaryUtil.ReadVariantBool(reader, true);
			CoreInternalCIM.BinaryUtil.ReadCIMObjectArray(ref _maskedSymbolLayers, reader);
			// A stored object of some other type becomes null through the as-cast rather than
			// throwing.
			_renderer = CoreInternalCIM.BinaryUtil.ReadCIMObject(reader) as CIMRenderer;
			_scaleSymbols = CoreInternalCIM.BinaryUtil.ReadVariantBool(reader, true);
			_snappable = CoreInternalCIM.BinaryUtil.ReadVariantBool(reader, true);
			_symbolLayerDrawing = CoreInternalCIM.BinaryUtil.ReadCIMObject(reader) as CIMSymbolLayerDrawing;
			_trackLinesRenderer = CoreInternalCIM.BinaryUtil.ReadCIMObject(reader) as CIMRenderer;
			_previousObservationsRenderer = CoreInternalCIM.BinaryUtil.ReadCIMObject(reader) as CIMRenderer;
			// A raw 4-byte little-endian Int32. It pairs with writer.Write(int) in Serialize.
			_previousObservationsCount = reader.ReadInt32();
			_useRealWorldSymbolSizes = CoreInternalCIM.BinaryUtil.ReadVariantBool(reader, true);
			_showPreviousObservations = CoreInternalCIM.BinaryUtil.ReadVariantBool(reader, true);
			_featureReduction = CoreInternalCIM.BinaryUtil.ReadCIMObject(reader) as CIMFeatureReduction;
			// Must stay the last read because ShowTracks is the last write.
			_showTracks = CoreInternalCIM.BinaryUtil.ReadVariantBool(reader, true);
		}

		//serialize
		/// <summary>
		/// serialization
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="writeCLSID"></param>
		/// <remarks><for internal use only by the ProGuide API.></remarks>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The abstract base writes no CLSID, so writeCLSID is not passed on. A concrete
			// subclass writes its own CLSID and then calls this method with false.
			base.Serialize(writer, false);
			CoreInternalCIM.BinaryUtil.WriteCIMObjectArray(_actions, writer);
			CoreInternalCIM.BinaryUtil.WriteSimpleArray(_exclusionSet, writer);
			CoreInternalCIM.BinaryUtil.WriteCIMObjectArray(_featureMasks, writer);
			CoreInternalCIM.BinaryUtil.WriteCIMObjectArray(_labelClasses, writer);
			CoreInternalCIM.BinaryUtil.WriteVariantBool(_labelVisibility, writer);
			CoreInternalCIM.BinaryUtil.WriteCIMObjectArray(_maskedSymbolLayers, writer);
			CoreInternalCIM.BinaryUtil.WriteCIMObject(_renderer, writer);
			CoreInternalCIM.BinaryUtil.WriteVariantBool(_scaleSymbols, writer);
			CoreInternalCIM.BinaryUtil.WriteVariantBool(_snappable, writer);
			CoreInternalCIM.BinaryUtil.WriteCIMObject(_symbolLayerDrawing, writer);
			CoreInternalCIM.BinaryUtil.WriteCIMObject(_trackLinesRenderer, writer);
			CoreInternalCIM.BinaryUtil.WriteCIMObject(_previousObservationsRenderer, writer);
			// BinaryWriter.Write(int) writes 4 bytes, read back by ReadInt32.
			writer.Write(_previousObservationsCount);
			CoreInternalCIM.BinaryUtil.WriteVariantBool(_useRealWorldSymbolSizes, writer);
			CoreInternalCIM.BinaryUtil.WriteVariantBool(_showPreviousObservations, writer);
			CoreInternalCIM.BinaryUtil.WriteCIMObject(_featureReduction, writer);
			// This is the last field in the binary layout. Any new field goes after it and after
			// its matching read.
			CoreInternalCIM.BinaryUtil.WriteVariantBool(_showTracks, writer);
		}
		#endregion CIM IO
	}
}
