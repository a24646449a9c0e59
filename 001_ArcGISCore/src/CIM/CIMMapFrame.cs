/*
 * Describes a map frame element layered over CIMFrameElement: its camera, the map it points to by
 * URI, its view, extent indicators, map grids, layer-visibility overrides and two expand flags.
 * XML, JSON and binary I/O each run the base class's members first and then these ten fields in
 * one fixed order. The binary pair depends on that order most, since its stream holds no names.
 * Setters store the given object or array reference and raise a change notice named by the XML
 * element. The readers assign fields directly, so loading raises no notices.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	public class CIMMapFrame : CIMFrameElement
	{
		#region Public Properties ...
		public CIMAutoCamera AutoCamera
		{
			get { return _autoCamera; }
			set
			{
				_autoCamera = value;
				RaisePropertyChanged(_xml_element_AutoCamera);
			}
		}

		public string URI
		{
			get { return _uRI; }
			set
			{
				_uRI = value;
				RaisePropertyChanged(_xml_element_URI);
			}
		}

		public CIMMapView View
		{
			get { return _view; }
			set
			{
				_view = value;
				RaisePropertyChanged(_xml_element_View);
			}
		}

		/// <summary>
		/// The array reference is kept as given, so changing its elements later raises no change
		/// notice; only assigning a new array does.
		/// </summary>
		public CIMExtentIndicator[] ExtentIndicators
		{
			get { return _extentIndicators; }
			set
			{
				_extentIndicators = value;
				RaisePropertyChanged(_xml_element_ExtentIndicators);
			}
		}

		public CIMMapGrid[] Grids
		{
			get { return _grids; }
			set
			{
				_grids = value;
				RaisePropertyChanged(_xml_element_Grids);
			}
		}

		public bool UseMapBackgroundColor
		{
			get { return _useMapBackgroundColor; }
			set
			{
				_useMapBackgroundColor = value;
				RaisePropertyChanged(_xml_element_UseMapBackgroundColor);
			}
		}

		public bool ExtentIndicatorsExpanded
		{
			get { return _extentIndicatorsExpanded; }
			set
			{
				_extentIndicatorsExpanded = value;
				RaisePropertyChanged(_xml_element_ExtentIndicatorsExpanded);
			}
		}

		public bool MapGridsExpanded
		{
			get { return _mapGridsExpanded; }
			set
			{
				_mapGridsExpanded = value;
				RaisePropertyChanged(_xml_element_MapGridsExpanded);
			}
		}

		public bool OverrideLayerVisibility
		{
			get { return _overrideLayerVisibility; }
			set
			{
				_overrideLayerVisibility = value;
				RaisePropertyChanged(_xml_element_OverrideLayerVisibility);
			}
		}

		public CIMLayerOverrideSet[] LayerVisibilityOverrides
		{
			get { return _layerVisibilityOverrides; }
			set
			{
				_layerVisibilityOverrides = value;
				RaisePropertyChanged(_xml_element_LayerVisibilityOverrides);
			}
		}
		#endregion

		#region XmlSerializable Interface Methods ...
		/// <summary>
		/// Base elements are matched first; otherwise each known name is read into its field and
		/// true is returned. An unknown name returns false so the caller can deal with it. Object
		/// elements go through ReadCIMElement and arrays through ReadCIMArrayElement, pairing with
		/// the WriteElement and WriteArrayElement calls in WriteXmlElements.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) return true;
			if (reader.Name == _xml_element_AutoCamera)
			{
				_autoCamera = reader.ReadCIMElement<CIMAutoCamera>();
				return true;
			}
			if (reader.Name == _xml_element_URI)
			{
				_uRI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_View)
			{
				_view = reader.ReadCIMElement<CIMMapView>();
				return true;
			}
			if (reader.Name == _xml_element_ExtentIndicators)
			{
				_extentIndicators = reader.ReadCIMArrayElement<CIMExtentIndicator>();
				return true;
			}
			if (reader.Name == _xml_element_Grids)
			{
				_grids = reader.ReadCIMArrayElement<CIMMapGrid>();
				return true;
			}
			if (reader.Name == _xml_element_UseMapBackgroundColor)
			{
				_useMapBackgroundColor = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ExtentIndicatorsExpanded)
			{
				_extentIndicatorsExpanded = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_MapGridsExpanded)
			{
				_mapGridsExpanded = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_OverrideLayerVisibility)
			{
				_overrideLayerVisibility = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_LayerVisibilityOverrides)
			{
				_layerVisibilityOverrides = reader.ReadCIMArrayElement<CIMLayerOverrideSet>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the base elements before this class's, in the same order as the fields are
		/// declared.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_AutoCamera, _autoCamera, false);
			writer.WriteElement(_xml_element_URI, _uRI, false);
			writer.WriteElement(_xml_element_View, _view, false);
			writer.WriteArrayElement(_xml_element_ExtentIndicators, _extentIndicators, false);
			writer.WriteArrayElement(_xml_element_Grids, _grids, false);
			writer.WriteElement(_xml_element_UseMapBackgroundColor, _useMapBackgroundColor, false);
			writer.WriteElement(_xml_element_ExtentIndicatorsExpanded, _extentIndicatorsExpanded, false);
			writer.WriteElement(_xml_element_MapGridsExpanded, _mapGridsExpanded, false);
			writer.WriteElement(_xml_element_OverrideLayerVisibility, _overrideLayerVisibility, false);
			writer.WriteArrayElement(_xml_element_LayerVisibilityOverrides, _layerVisibilityOverrides, false);
		}
		#endregion

		#region JSON ...
		/// <summary>
		/// The boolean values passed here match the field initializers: false for
		/// UseMapBackgroundColor and OverrideLayerVisibility, true for the two Expanded flags. Keep
		/// the two in step when changing an initializer.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_autoCamera, _autoCamera, settings);
			// The URI goes through an overload that takes a bool instead of the settings, unlike
			// the other properties.
			jObject.AddValueProperty(_json_property_uRI, _uRI, true);
			jObject.AddCIMObjectProperty(_json_property_view, _view, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_extentIndicators, _extentIndicators, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_grids, _grids, settings);
			jObject.AddValueProperty(_json_property_useMapBackgroundColor, _useMapBackgroundColor, false, settings);
			jObject.AddValueProperty(_json_property_extentIndicatorsExpanded, _extentIndicatorsExpanded, true, settings);
			jObject.AddValueProperty(_json_property_mapGridsExpanded, _mapGridsExpanded, true, settings);
			jObject.AddValueProperty(_json_property_overrideLayerVisibility, _overrideLayerVisibility, false, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_layerVisibilityOverrides, _layerVisibilityOverrides, settings);
		}

		/// <summary>
		/// Reads the same ten JSON names Serialize writes. Nested objects and arrays take the
		/// settings; plain members do not.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetCIMObjectMember(_json_property_autoCamera, ref _autoCamera, settings);
			jObject.TrySetSimpleMember(_json_property_uRI, ref _uRI);
			jObject.TrySetCIMObjectMember(_json_property_view, ref _view, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_extentIndicators, ref _extentIndicators, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_grids, ref _grids, settings);
			jObject.TrySetSimpleMember(_json_property_useMapBackgroundColor, ref _useMapBackgroundColor);
			jObject.TrySetSimpleMember(_json_property_extentIndicatorsExpanded, ref _extentIndicatorsExpanded);
			jObject.TrySetSimpleMember(_json_property_mapGridsExpanded, ref _mapGridsExpanded);
			jObject.TrySetSimpleMember(_json_property_overrideLayerVisibility, ref _overrideLayerVisibility);
			jObject.TrySetCIMObjectArrayMember(_json_property_layerVisibilityOverrides, ref _layerVisibilityOverrides, settings);
		}

		public static CIMMapFrame FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMMapFrame>(settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		
		/// <summary>
		/// Clones the current CIM object using the JSON attribute markers.
		/// </summary>
		/// <returns>A clone of the current CIM object. Events and parent member will not be copied.</returns>
		public CIMMapFrame Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Private Constants ...
		private const string _xml_element_AutoCamera = "AutoCamera";
		private const string _xml_element_URI = "URI";
		private const string _xml_element_View = "View";
		private const string _xml_element_ExtentIndicators = "ExtentIndicators";
		private const string _xml_element_Grids = "Grids";
		private const string _xml_element_UseMapBackgroundColor = "UseMapBackgroundColor";
		private const string _xml_element_ExtentIndicatorsExpanded = "ExtentIndicatorsExpanded";
		private const string _xml_element_MapGridsExpanded = "MapGridsExpanded";
		private const string _xml_element_OverrideLayerVisibility = "OverrideLayerVisibility";
		private const string _xml_element_LayerVisibilityOverrides = "LayerVisibilityOverrides";
		private const string _json_property_autoCamera = "autoCamera";
		private const string _json_property_uRI = "uRI";
		private const string _json_property_view = "view";
		private const string _json_property_extentIndicators = "extentIndicators";
		private const string _json_property_grids = "grids";
		private const string _json_property_useMapBackgroundColor = "useMapBackgroundColor";
		private const string _json_property_extentIndicatorsExpanded = "extentIndicatorsExpanded";
		private const string _json_property_mapGridsExpanded = "mapGridsExpanded";
		private const string _json_property_overrideLayerVisibility = "overrideLayerVisibility";
		private const string _json_property_layerVisibilityOverrides = "layerVisibilityOverrides";
		#endregion

		#region Private Fields ...
		private CIMAutoCamera _autoCamera;
		private string _uRI;
		private CIMMapView _view;
		private CIMExtentIndicator[] _extentIndicators;
		private CIMMapGrid[] _grids;
		private bool _useMapBackgroundColor;
		private bool _extentIndicatorsExpanded = true;
		private bool _mapGridsExpanded = true;
		private bool _overrideLayerVisibility;
		private CIMLayerOverrideSet[] _layerVisibilityOverrides;
		#endregion

		#region CIM IO
		/// <summary>
		/// Fields are read in the exact order Serialize writes them, since the stream has no names.
		/// The CLSID prefix is not consumed here, so reading starts at the base class's fields.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The as cast yields null instead of throwing when the stored object is of another
			// type.
			_autoCamera = BinaryUtil.ReadCIMObject(reader) as CIMAutoCamera;
			// The size type must match the one WriteString uses, so that reader and writer agree
			// on the string's extent and the fields after it line up.
			_uRI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_view = BinaryUtil.ReadCIMObject(reader) as CIMMapView;
			// The field is passed by ref so the helper can assign a new array to it.
			BinaryUtil.ReadCIMObjectArray(ref _extentIndicators, reader);
			BinaryUtil.ReadCIMObjectArray(ref _grids, reader);
			// Four booleans follow in the order they were written: background color, the two
			// expanded flags, then the visibility override.
			_useMapBackgroundColor = BinaryUtil.ReadVariantBool(reader, true);
			_extentIndicatorsExpanded = BinaryUtil.ReadVariantBool(reader, true);
			_mapGridsExpanded = BinaryUtil.ReadVariantBool(reader, true);
			_overrideLayerVisibility = BinaryUtil.ReadVariantBool(reader, true);
			BinaryUtil.ReadCIMObjectArray(ref _layerVisibilityOverrides, reader);
		}

		/// <summary>
		/// Only the outermost call writes a CLSID. base.Serialize gets false, so the GUID appears
		/// once, ahead of the base fields.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID) //include the class guid.
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			// Each write here mirrors one read in Deserialize. Adding or reordering a field
			// changes the binary layout for both methods and for data already stored.
			BinaryUtil.WriteCIMObject(_autoCamera, writer);
			BinaryUtil.WriteString(_uRI, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_view, writer);
			BinaryUtil.WriteCIMObjectArray(_extentIndicators, writer);
			BinaryUtil.WriteCIMObjectArray(_grids, writer);
			BinaryUtil.WriteVariantBool(_useMapBackgroundColor, writer);
			BinaryUtil.WriteVariantBool(_extentIndicatorsExpanded, writer);
			BinaryUtil.WriteVariantBool(_mapGridsExpanded, writer);
			BinaryUtil.WriteVariantBool(_overrideLayerVisibility, writer);
			BinaryUtil.WriteCIMObjectArray(_layerVisibilityOverrides, writer);
		}

		/// <summary>
		/// Identifies this class in binary streams written by Serialize when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(225528951u, 51690, 17132, 142, 137, 228, 160, 168, 158, 249, 126);
		#endregion
	}
}
