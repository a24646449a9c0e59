/*
 * Holds the settings of a standalone video item as a CIM definition: a data connection, a
 * footprint color, an elapsed time, visibility and expanded flags, four video graphic elements,
 * eight arrays of timeline indicators and a list of selected KLV channel numbers. Each public
 * property setter stores into its backing field and then raises a change notification, named by
 * the matching XML element constant. The same fields are mapped to XML by ReadXmlElement and
 * WriteXmlElements, and to JSON by Serialize and Deserialize. Each of these calls the base class
 * first, so the inherited members are handled before these. FromJson, ToJson and Clone wrap the
 * shared JSON utilities to convert or copy the whole object.
 */
using ArcGIS.Shared.Internal.CIM;
using System.Xml;

using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public partial class CIMStandaloneVideo : CIMDefinition
	{
		#region Xml constants

		/// <summary>
		/// These element names are used for both reading and writing XML. Each is also the name
		/// passed to RaisePropertyChanged, and each currently equals its property's name. Renaming
		/// one changes the document format and the change notification together.
		/// </summary>
		private const string _xml_element_DataConnection = "DataConnection";
		private const string _xml_element_FootprintColor = "FootprintColor";
		private const string _xml_element_ElapsedTime = "ElapsedTime";
		private const string _xml_element_Visibility = "Visibility";
		private const string _xml_element_Expanded = "Expanded";
		private const string _xml_element_FrameCenterGraphic = "FrameCenterGraphic";
		private const string _xml_element_FrameOutlineGraphic = "FrameOutlineGraphic";
		private const string _xml_element_PlatformTrailGraphic = "PlatformTrailGraphic";
		private const string _xml_element_PlatformPositionGraphic = "PlatformPositionGraphic";
		private const string _xml_element_BookmarkIndicators = "BookmarkIndicators";
		private const string _xml_element_ExportFrameIndicators = "ExportFrameIndicators";
		private const string _xml_element_ExportToPPTIndicators = "ExportToPPTIndicators";
		private const string _xml_element_ExportFramesIndicators = "ExportFramesIndicators";
		private const string _xml_element_MetadataToCSVIndicators = "MetadataToCSVIndicators";
		private const string _xml_element_RecordVideoIndicators = "RecordVideoIndicators";
		private const string _xml_element_ExportSegmentIndicators = "ExportSegmentIndicators";
		private const string _xml_element_RecordSegmentsIndicators = "RecordSegmentsIndicators";
		private const string _xml_element_SelectedKLVChannels = "SelectedKLVChannels";

		#endregion

		#region Json constants

		/// <summary>
		/// These are the camel-case JSON keys, one for each XML element above. Changing a string
		/// changes both the key written and the key looked up on reading, so documents stored
		/// earlier would no longer match.
		/// </summary>
		private const string _json_property_dataConnection = "dataConnection";
		private const string _json_property_footprintColor = "footprintColor";
		private const string _json_property_elapsedTime = "elapsedTime";
		private const string _json_property_visibility = "visibility";
		private const string _json_property_expanded = "expanded";
		private const string _json_property_frameCenterGraphic = "frameCenterGraphic";
		private const string _json_property_frameOutlineGraphic = "frameOutlineGraphic";
		private const string _json_property_platformTrailGraphic = "platformTrailGraphic";
		private const string _json_property_platformPositionGraphic = "platformPositionGraphic";
		private const string _json_property_bookmarkIndicators = "bookmarkIndicators";
		private const string _json_property_exportFrameIndicators = "exportFrameIndicators";
		private const string _json_property_exportToPPTIndicators = "exportToPPTIndicators";
		private const string _json_property_exportFramesIndicators = "exportFramesIndicators";
		private const string _json_property_metadataToCSVIndicators = "metadataToCSVIndicators";
		private const string _json_property_recordVideoIndicators = "recordVideoIndicators";
		private const string _json_property_exportSegmentIndicators = "exportSegmentIndicators";
		private const string _json_property_recordSegmentsIndicators = "recordSegmentsIndicators";
		private const string _json_property_selectedKLVChannels = "selectedKLVChannels";

		#endregion

		
		#region Public properties

		/// <summary>
		/// Every deserializer (XML, JSON and binary) assigns the backing fields directly and
		/// bypasses the setters, so loading an object raises no change notifications.
		/// </summary>
		private CIMVideoDataConnection _dataConnection;
		public CIMVideoDataConnection DataConnection
		{
			get { return _dataConnection; }
			set
			{
				_dataConnection = value;
				RaisePropertyChanged(_xml_element_DataConnection);
			}
		}



		private CIMColor _footprintColor;
		public CIMColor FootprintColor
		{
			get { return _footprintColor; }
			set
			{
				_footprintColor = value;
				RaisePropertyChanged(_xml_element_FootprintColor);
			}
		}



		/// <summary>
		/// This is a plain double with no range check. The JSON writer passes 0 as its default, and
		/// the binary form writes the value as an 8-byte double.
		/// </summary>
		private double _elapsedTime;
		public double ElapsedTime
		{
			get { return _elapsedTime; }
			set
			{
				_elapsedTime = value;
				RaisePropertyChanged(_xml_element_ElapsedTime);
			}
		}


		/// <summary>
		/// The field starts as true. The JSON writer and the binary reader also use true as their
		/// default for it, so a change here must be matched at those calls to keep round trips
		/// consistent.
		/// </summary>
		private bool _visibility = true;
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
		/// Expanded has the same true default as Visibility, and that default is repeated in the
		/// JSON default argument and in the binary ReadVariantBool call.
		/// </summary>
		private bool _expanded = true;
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
		/// This is the first of four video graphic elements. Any of them may stay null, and the
		/// XML, JSON and binary code handle all four in the same way.
		/// </summary>
		private CIMVideoGraphicElement _frameCenterGraphic;
		public CIMVideoGraphicElement FrameCenterGraphic
		{
			get { return _frameCenterGraphic; }
			set
			{
				_frameCenterGraphic = value;
				RaisePropertyChanged(_xml_element_FrameCenterGraphic);
			}
		}



		private CIMVideoGraphicElement _frameOutlineGraphic;
		public CIMVideoGraphicElement FrameOutlineGraphic
		{
			get { return _frameOutlineGraphic; }
			set
			{
				_frameOutlineGraphic = value;
				RaisePropertyChanged(_xml_element_FrameOutlineGraphic);
			}
		}



		private CIMVideoGraphicElement _platformTrailGraphic;
		public CIMVideoGraphicElement PlatformTrailGraphic
		{
			get { return _platformTrailGraphic; }
			set
			{
				_platformTrailGraphic = value;
				RaisePropertyChanged(_xml_element_PlatformTrailGraphic);
			}
		}



		private CIMVideoGraphicElement _platformPositionGraphic;
		public CIMVideoGraphicElement PlatformPositionGraphic
		{
			get { return _platformPositionGraphic; }
			set
			{
				_platformPositionGraphic = value;
				RaisePropertyChanged(_xml_element_PlatformPositionGraphic);
			}
		}



		/// <summary>
		/// Event indicators (CIMVideoTimelineEventIndicator) back the bookmark list and the two
		/// single-frame export lists. The setter only swaps the array reference, so changing an
		/// element inside an existing array raises no notification.
		/// </summary>
		private CIMVideoTimelineEventIndicator[] _bookmarkIndicators;
		public CIMVideoTimelineEventIndicator[] BookmarkIndicators
		{
			get { return _bookmarkIndicators; }
			set
			{
				_bookmarkIndicators = value;
				RaisePropertyChanged(_xml_element_BookmarkIndicators);
			}
		}



		private CIMVideoTimelineEventIndicator[] _exportFrameIndicators;
		public CIMVideoTimelineEventIndicator[] ExportFrameIndicators
		{
			get { return _exportFrameIndicators; }
			set
			{
				_exportFrameIndicators = value;
				RaisePropertyChanged(_xml_element_ExportFrameIndicators);
			}
		}



		private CIMVideoTimelineEventIndicator[] _exportToPPTIndicators;
		public CIMVideoTimelineEventIndicator[] ExportToPPTIndicators
		{
			get { return _exportToPPTIndicators; }
			set
			{
				_exportToPPTIndicators = value;
				RaisePropertyChanged(_xml_element_ExportToPPTIndicators);
			}
		}



		/// <summary>
		/// Range indicators (CIMVideoTimelineRangeIndicator) back the five remaining timeline
		/// lists, from ExportFramesIndicators through RecordSegmentsIndicators.
		/// </summary>
		private CIMVideoTimelineRangeIndicator[] _exportFramesIndicators;
		public CIMVideoTimelineRangeIndicator[] ExportFramesIndicators
		{
			get { return _exportFramesIndicators; }
			set
			{
				_exportFramesIndicators = value;
				RaisePropertyChanged(_xml_element_ExportFramesIndicators);
			}
		}



		private CIMVideoTimelineRangeIndicator[] _metadataToCSVIndicators;
		public CIMVideoTimelineRangeIndicator[] MetadataToCSVIndicators
		{
			get { return _metadataToCSVIndicators; }
			set
			{
				_metadataToCSVIndicators = value;
				RaisePropertyChanged(_xml_element_MetadataToCSVIndicators);
			}
		}



		private CIMVideoTimelineRangeIndicator[] _recordVideoIndicators;
		public CIMVideoTimelineRangeIndicator[] RecordVideoIndicators
		{
			get { return _recordVideoIndicators; }
			set
			{
				_recordVideoIndicators = value;
				RaisePropertyChanged(_xml_element_RecordVideoIndicators);
			}
		}



		private CIMVideoTimelineRangeIndicator[] _exportSegmentIndicators;
		public CIMVideoTimelineRangeIndicator[] ExportSegmentIndicators
		{
			get { return _exportSegmentIndicators; }
			set
			{
				_exportSegmentIndicators = value;
				RaisePropertyChanged(_xml_element_ExportSegmentIndicators);
			}
		}



		private CIMVideoTimelineRangeIndicator[] _recordSegmentsIndicators;
		public CIMVideoTimelineRangeIndicator[] RecordSegmentsIndicators
		{
			get { return _recordSegmentsIndicators; }
			set
			{
				_recordSegmentsIndicators = value;
				RaisePropertyChanged(_xml_element_RecordSegmentsIndicators);
			}
		}



		/// <summary>
		/// This is a plain int array, so every format uses the simple-array helpers instead of the
		/// CIM object ones.
		/// </summary>
		private int[] _selectedKLVChannels;
		public int[] SelectedKLVChannels
		{
			get { return _selectedKLVChannels; }
			set
			{
				_selectedKLVChannels = value;
				RaisePropertyChanged(_xml_element_SelectedKLVChannels);
			}
		}



		#endregion
		#region Xml Serialization
		/// <summary>
		/// The method returns true when it consumed the current element. The base class gets the
		/// first chance. After that, the element name is compared with each constant, and false
		/// tells the caller the name matched none of them. Because matching is by name and not by
		/// position, these elements can arrive in any order.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_DataConnection)
			{
				_dataConnection = reader.ReadCIMElement<CIMVideoDataConnection>();
				return true;
			}
			if (reader.Name == _xml_element_FootprintColor)
			{
				_footprintColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}
			if (reader.Name == _xml_element_ElapsedTime)
			{
				// ReadBasicElement is used here because double and bool are simple values, unlike
				// the nested CIM objects read above.
				_elapsedTime = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Visibility)
			{
				_visibility = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Expanded)
			{
				_expanded = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_FrameCenterGraphic)
			{
				_frameCenterGraphic = reader.ReadCIMElement<CIMVideoGraphicElement>();
				return true;
			}
			if (reader.Name == _xml_element_FrameOutlineGraphic)
			{
				_frameOutlineGraphic = reader.ReadCIMElement<CIMVideoGraphicElement>();
				return true;
			}
			if (reader.Name == _xml_element_PlatformTrailGraphic)
			{
				_platformTrailGraphic = reader.ReadCIMElement<CIMVideoGraphicElement>();
				return true;
			}
			if (reader.Name == _xml_element_PlatformPositionGraphic)
			{
				_platformPositionGraphic = reader.ReadCIMElement<CIMVideoGraphicElement>();
				return true;
			}
			if (reader.Name == _xml_element_BookmarkIndicators)
			{
				// Each collection is read as one element through ReadCIMArrayElement, which yields
				// a typed array for that field.
				_bookmarkIndicators = reader.ReadCIMArrayElement<CIMVideoTimelineEventIndicator>();
				return true;
			}
			if (reader.Name == _xml_element_ExportFrameIndicators)
			{
				_exportFrameIndicators = reader.ReadCIMArrayElement<CIMVideoTimelineEventIndicator>();
				return true;
			}
			if (reader.Name == _xml_element_ExportToPPTIndicators)
			{
				_exportToPPTIndicators = reader.ReadCIMArrayElement<CIMVideoTimelineEventIndicator>();
				return true;
			}
			if (reader.Name == _xml_element_ExportFramesIndicators)
			{
				_exportFramesIndicators = reader.ReadCIMArrayElement<CIMVideoTimelineRangeIndicator>();
				return true;
			}
			if (reader.Name == _xml_element_MetadataToCSVIndicators)
			{
				_metadataToCSVIndicators = reader.ReadCIMArrayElement<CIMVideoTimelineRangeIndicator>();
				return true;
			}
			if (reader.Name == _xml_element_RecordVideoIndicators)
			{
				_recordVideoIndicators = reader.ReadCIMArrayElement<CIMVideoTimelineRangeIndicator>();
				return true;
			}
			if (reader.Name == _xml_element_ExportSegmentIndicators)
			{
				_exportSegmentIndicators = reader.ReadCIMArrayElement<CIMVideoTimelineRangeIndicator>();
				return true;
			}
			if (reader.Name == _xml_element_RecordSegmentsIndicators)
			{
				_recordSegmentsIndicators = reader.ReadCIMArrayElement<CIMVideoTimelineRangeIndicator>();
				return true;
			}
			if (reader.Name == _xml_element_SelectedKLVChannels)
			{
				// The KLV channel numbers are plain ints, so they use the simple-array reader.
				_selectedKLVChannels = reader.ReadCIMSimpleArrayElement<int>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// The base members are written first, then one element per field in declaration order.
		/// This order becomes the element order of the written document.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_DataConnection, _dataConnection);
			writer.WriteElement(_xml_element_FootprintColor, _footprintColor);
			writer.WriteElement(_xml_element_ElapsedTime, _elapsedTime);
			writer.WriteElement(_xml_element_Visibility, _visibility);
			writer.WriteElement(_xml_element_Expanded, _expanded);
			writer.WriteElement(_xml_element_FrameCenterGraphic, _frameCenterGraphic);
			writer.WriteElement(_xml_element_FrameOutlineGraphic, _frameOutlineGraphic);
			writer.WriteElement(_xml_element_PlatformTrailGraphic, _platformTrailGraphic);
			writer.WriteElement(_xml_element_PlatformPositionGraphic, _platformPositionGraphic);
			// Arrays are written with WriteArrayElement, the counterpart of the
			// ReadCIMArrayElement calls, so each collection is a single element.
			writer.WriteArrayElement(_xml_element_BookmarkIndicators, _bookmarkIndicators);
			writer.WriteArrayElement(_xml_element_ExportFrameIndicators, _exportFrameIndicators);
			writer.WriteArrayElement(_xml_element_ExportToPPTIndicators, _exportToPPTIndicators);
			writer.WriteArrayElement(_xml_element_ExportFramesIndicators, _exportFramesIndicators);
			writer.WriteArrayElement(_xml_element_MetadataToCSVIndicators, _metadataToCSVIndicators);
			writer.WriteArrayElement(_xml_element_RecordVideoIndicators, _recordVideoIndicators);
			writer.WriteArrayElement(_xml_element_ExportSegmentIndicators, _exportSegmentIndicators);
			writer.WriteArrayElement(_xml_element_RecordSegmentsIndicators, _recordSegmentsIndicators);
			writer.WriteArrayElement(_xml_element_SelectedKLVChannels, _selectedKLVChannels);
		}
		#endregion


		#region JSON Serialization
		#region Json Serialization

		/// <summary>
		/// The base properties are added first, then one property per field. Object and array
		/// members pass the settings on so nested CIM objects are serialized with them. The value
		/// properties also pass a default (0 for ElapsedTime, true for both flags) that matches
		/// each field's initial value.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_dataConnection, _dataConnection, settings);
			jObject.AddCIMObjectProperty(_json_property_footprintColor, _footprintColor, settings);
			jObject.AddValueProperty(_json_property_elapsedTime, _elapsedTime, 0, settings);
			jObject.AddValueProperty(_json_property_visibility, _visibility, true, settings);
			jObject.AddValueProperty(_json_property_expanded, _expanded, true, settings);
			jObject.AddCIMObjectProperty(_json_property_frameCenterGraphic, _frameCenterGraphic, settings);
			jObject.AddCIMObjectProperty(_json_property_frameOutlineGraphic, _frameOutlineGraphic, settings);
			jObject.AddCIMObjectProperty(_json_property_platformTrailGraphic, _platformTrailGraphic, settings);
			jObject.AddCIMObjectProperty(_json_property_platformPositionGraphic, _platformPositionGraphic, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_bookmarkIndicators, _bookmarkIndicators, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_exportFrameIndicators, _exportFrameIndicators, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_exportToPPTIndicators, _exportToPPTIndicators, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_exportFramesIndicators, _exportFramesIndicators, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_metadataToCSVIndicators, _metadataToCSVIndicators, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_recordVideoIndicators, _recordVideoIndicators, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_exportSegmentIndicators, _exportSegmentIndicators, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_recordSegmentsIndicators, _recordSegmentsIndicators, settings);
			// This is the only call made without settings, because the int array holds no CIM
			// objects.
			jObject.AddSimpleArrayProperty(_json_property_selectedKLVChannels, _selectedKLVChannels);
		}

		#endregion

		#region Json Deserialization

		/// <summary>
		/// The base members are read first, then each key is tried in turn. The TrySet helpers take
		/// the field by ref so they can assign it in place.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetCIMObjectMember(_json_property_dataConnection, ref _dataConnection, settings);
			// Unlike its neighbours, the footprint color is assigned from a return value, so the
			// field always takes whatever TryGetCIMColorMember returns.
			_footprintColor = jObject.TryGetCIMColorMember(_json_property_footprintColor, settings);
			jObject.TrySetSimpleMember(_json_property_elapsedTime, ref _elapsedTime);
			jObject.TrySetSimpleMember(_json_property_visibility, ref _visibility);
			jObject.TrySetSimpleMember(_json_property_expanded, ref _expanded);
			jObject.TrySetCIMObjectMember(_json_property_frameCenterGraphic, ref _frameCenterGraphic, settings);
			jObject.TrySetCIMObjectMember(_json_property_frameOutlineGraphic, ref _frameOutlineGraphic, settings);
			jObject.TrySetCIMObjectMember(_json_property_platformTrailGraphic, ref _platformTrailGraphic, settings);
			jObject.TrySetCIMObjectMember(_json_property_platformPositionGraphic, ref _platformPositionGraphic, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_bookmarkIndicators, ref _bookmarkIndicators, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_exportFrameIndicators, ref _exportFrameIndicators, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_exportToPPTIndicators, ref _exportToPPTIndicators, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_exportFramesIndicators, ref _exportFramesIndicators, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_metadataToCSVIndicators, ref _metadataToCSVIndicators, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_recordVideoIndicators, ref _recordVideoIndicators, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_exportSegmentIndicators, ref _exportSegmentIndicators, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_recordSegmentsIndicators, ref _recordSegmentsIndicators, settings);
			jObject.TrySetSimpleArrayMember(_json_property_selectedKLVChannels, ref _selectedKLVChannels);
		}

		#endregion
		#endregion

		/// <summary>
		/// Parses a JSON string into a new instance through JsonUtils. The settings argument may be
		/// left null.
		/// </summary>
		public static CIMStandaloneVideo FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMStandaloneVideo>(json, settings);
		}

		/// <summary>
		/// Produces the JSON text for this instance through JsonUtils. The settings argument may be
		/// null.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}


		/// <summary>
		/// Copies the object by delegating to ProJsonUtils.Clone, and returns the result typed as
		/// CIMStandaloneVideo.
		/// </summary>
		public CIMStandaloneVideo Clone()
		{
			return ProJsonUtils.Clone(this);
		}
	}
}
