using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	// <summary>
	/// Describes the timeline lane and its configuration.
	/// </summary>
	/// <ENVers>2.3</ENVers>
	public class CIMTimelineLayer : CIMObject
	{
		/// <summary>
		/// Identifier written ahead of the binary record of a timeline layer; changing it makes
		/// earlier saved binary data unreadable as this type.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0xCC05A280, 0x3D88, 0x4B33, 0xBA, 0xCD, 0x7C, 0x36, 0x10, 0x0B, 0xF1, 0x33);

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		public CIMTimelineLayer() { }

		#endregion Constructors

		#region XML Serialization/Deserialization Elements

		private const string _xml_element_ID = "ID";
		private const string _xml_element_Alias = "Alias";
		private const string _xml_element_LayerURI = "LayerURI";
		private const string _xml_element_DisplayField = "DisplayField";
		private const string _xml_element_CategoryField = "CategoryField";
		private const string _xml_element_Visibility = "Visibility";
		private const string _xml_element_DrawingInfo = "DrawingInfo";
		private const string _xml_element_DataSources = "DataSources";
		private const string _xml_element_LayerType = "LayerType";

		private const string _json_property_iD = "iD";
		private const string _json_property_alias = "alias";
		private const string _json_property_layerURI = "layerURI";
		private const string _json_property_displayField = "displayField";
		private const string _json_property_categoryField = "categoryField";
		private const string _json_property_visibility = "visibility";
		private const string _json_property_drawingInfo = "drawingInfo";
		private const string _json_property_dataSources = "dataSources";
		private const string _json_property_layerType = "layerType";

		private string _iD;
		private string _alias;
		private string _layerURI;
		private string _displayField;
		private string _categoryField;
		/// <summary>
		/// Starts as true to match the DefaultValue attribute, the default given to
		/// ReadVariantBool, and the JSON handling, so a layer is visible unless stored otherwise.
		/// </summary>
		private bool _visibility = true;
		private CIMTimelineLaneDrawingInfo _drawingInfo;
		/// <summary>
		/// May hold several data sources of different derived types; each element is stored with
		/// its own type so it can be restored as the right subclass.
		/// </summary>
		private CIMTimelineLaneDataSource[] _dataSources;
		private TimelineLayerType _layerType;

		#endregion XML Serialization/Deserialization Elements

		#region Public CIM Properties

		/// <summary>
		/// A unique string identifier for this lane within this timeline component. This is used, for example, when specifying configurations in time complex attributes and binding to fields.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		public string ID
		{
			get => _iD;
			set { _iD = value; RaisePropertyChanged(_xml_element_ID); }
		}

		/// <summary>
		/// A friendly name for this lane to display in the user interface.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		public string Alias
		{
			get => _alias;
			set { _alias = value; RaisePropertyChanged(_xml_element_Alias); }
		}

		/// <summary>
		/// Deprecated at 3.6
		/// <para>The URI of the feature layer to use in the timeline view for this layer</para> 
		/// </summary>
		/// <ENVers>2.3</ENVers>
		[Obsolete("LayerURI is deprecated at 3.6. This property is obsolete. Use the DataSources property instead.")]
		public string LayerURI
		{
			get => _layerURI;
			set { _layerURI = value; RaisePropertyChanged(_xml_element_LayerURI); }
		}

		/// <summary>
		///  Deprecated at 3.6
		/// <para>The display field within the feature layer to display in the timeline component for this layer. This field may be passed to GetAggregates when querying timeline layer density. See CIMTimelineLaneDataSource FieldNameValues for description of how this property applies to specific data sources.</para> 
		/// </summary>
		/// <ENVers>2.3</ENVers>
		[Obsolete("DisplayField is deprecated at 3.6. This property is obsolete. Use the DataSources property instead.")]
		public string DisplayField
		{
			get => _displayField;
			set { _displayField = value; RaisePropertyChanged(_xml_element_DisplayField); }
		}

		/// <summary>
		/// Deprecated at 3.6
		/// <para>A category field on which to aggregate data and display multiple rows within the timeline component for this layer. This field may be passed to GetAggregates when querying timeline layer density. See CIMTimelineLaneDataSource FieldNameValues for description of how this property applies to specific data sources.</para> 
		/// </summary>
		/// <ENVers>2.3</ENVers>
		[Obsolete("CategoryField is deprecated at 3.6. This property is obsolete. Use the DataSources property instead.")]
		public string CategoryField
		{
			get => _categoryField;
			set { _categoryField = value; RaisePropertyChanged(_xml_element_CategoryField); }
		}

		/// <summary>
		/// Whether to display data for this layer within the timeline component.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		[System.ComponentModel.DefaultValue(true)]
		public bool Visibility
		{
			get => _visibility;
			set { _visibility = value; RaisePropertyChanged(_xml_element_Visibility); }
		}

		/// <summary>
		/// Drawing information for presenting Time Spans and/or Density on the timeline.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		public CIMTimelineLaneDrawingInfo DrawingInfo
		{
			get => _drawingInfo;
			set { _drawingInfo = value; RaisePropertyChanged(_xml_element_DrawingInfo); }
		}

		/// <summary>
		/// The source of the time data repository for this lane to display. There can only be 1 local data source configured per lane. It is still possible to have a remote and a local data source visible and interacting from the same lane.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		public CIMTimelineLaneDataSource[] DataSources
		{
			get => _dataSources;
			set { _dataSources = value; RaisePropertyChanged(_xml_element_DataSources); }
		}

		/// <summary>
		/// THe type of timeline layer.
		/// </summary>
		/// <ENVers>2.3</ENVers>
		public TimelineLayerType LayerType
		{
			get => _layerType;
			set { _layerType = value; RaisePropertyChanged(_xml_element_LayerType); }
		}
		#endregion Public CIM Properties

		#region serialization/deserialization
		/// <summary>
		/// Translate the contents of this CIM object's XML element. 
		/// </summary>
		/// <remarks>Overrides must call the base class before performing member translation.</remarks>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{

			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_ID)
			{
				_iD = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Alias)
			{
				_alias = reader.ReadBasicElement<string>();
				return true;
			}

			// The obsolete LayerURI, DisplayField and CategoryField are still read and written in
			// every format so that older stored layers keep their values and the formats keep
			// their layout.
			if (reader.Name == _xml_element_LayerURI)
			{
				_layerURI = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_DisplayField)
			{
				_displayField = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_CategoryField)
			{
				_categoryField = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Visibility)
			{
				_visibility = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_DrawingInfo)
			{
				_drawingInfo = reader.ReadCIMElement<CIMTimelineLaneDrawingInfo>();
				return true;
			}

			if (reader.Name == _xml_element_DataSources)
			{
				// Reads the whole array at once, replacing any earlier value rather than appending
				// to it.
				_dataSources = reader.ReadCIMArrayElement<CIMTimelineLaneDataSource>();
				return true;
			}

			if (reader.Name == _xml_element_LayerType)
			{
				_layerType = reader.ReadBasicElement<TimelineLayerType>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Write members in XML format. 
		/// </summary>
		/// <remarks>Overrides must call the base class before performing member translation.</remarks>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_ID, _iD);
			writer.WriteElement(_xml_element_Alias, _alias);
			writer.WriteElement(_xml_element_LayerURI, _layerURI);
			writer.WriteElement(_xml_element_DisplayField, _displayField);
			writer.WriteElement(_xml_element_CategoryField, _categoryField);
			writer.WriteElement(_xml_element_Visibility, _visibility);
			writer.WriteElement(_xml_element_DrawingInfo, _drawingInfo);
			// Arrays are written with WriteArrayElement, not WriteElement, so that each data
			// source is written as its own element of the array.
			writer.WriteArrayElement(_xml_element_DataSources, _dataSources);
			writer.WriteElement(_xml_element_LayerType, _layerType);
		}

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_iD, _iD, true);
			jObject.AddValueProperty(_json_property_alias, _alias, true);
			jObject.AddValueProperty(_json_property_layerURI, _layerURI, true);
			jObject.AddValueProperty(_json_property_displayField, _displayField, true);
			jObject.AddValueProperty(_json_property_categoryField, _categoryField, true);
			// Visibility passes true as its default value together with the settings, so it
			// matches the field initializer.
			jObject.AddValueProperty(_json_property_visibility, _visibility, true, settings);
			jObject.AddCIMObjectProperty(_json_property_drawingInfo, _drawingInfo, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_dataSources, _dataSources, settings);
			jObject[_json_property_layerType] = _layerType.ToString();
		}

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_iD, ref _iD);
			jObject.TrySetSimpleMember(_json_property_alias, ref _alias);
			jObject.TrySetSimpleMember(_json_property_layerURI, ref _layerURI);
			jObject.TrySetSimpleMember(_json_property_displayField, ref _displayField);
			jObject.TrySetSimpleMember(_json_property_categoryField, ref _categoryField);
			jObject.TrySetSimpleMember(_json_property_visibility, ref _visibility);
			jObject.TrySetCIMObjectMember(_json_property_drawingInfo, ref _drawingInfo, settings);
			// A missing dataSources property leaves the array as it was, which is null for a newly
			// constructed layer.
			jObject.TrySetCIMObjectArrayMember(_json_property_dataSources, ref _dataSources, settings);
			jObject.TrySetEnumMember(_json_property_layerType, ref _layerType);
		}

		/// <summary>
		/// Create an instance of <see cref="CIMTimelineLayer"/> from a JSON string representation.
		/// </summary>
		/// <param name="json">The JSON string representation</param>
		/// <param name="settings">The optional deserialization settings</param>
		public static CIMTimelineLayer FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMTimelineLayer>(json, settings);
		}

		/// <summary>
		/// Create a Json string representation of this instance.
		/// </summary>
		/// <param name="settings">The optional serialization settings</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Prepare a deep copy of this <see cref="CIMTimelineLayer"/>.
		/// </summary>
		/// <returns>A deep copy of the object</returns>
		public CIMTimelineLayer Clone()
		{
			// The deep copy is made through the JSON serializer, so the nested drawing info and
			// data sources are copied too, but only the fields handled by the JSON pair survive.
			return ProJsonUtils.Clone(this);
		}

		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);

			_iD = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_alias = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_layerURI = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_displayField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_categoryField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// Stored as a variant boolean; true is the value used when reading, matching the
			// default visibility.
			_visibility = BinaryUtil.ReadVariantBool(reader, true);
			_drawingInfo = BinaryUtil.ReadCIMObject(reader) as CIMTimelineLaneDrawingInfo;
			// Fills the array through the reference, so the array is read in place into the field
			// instead of being returned.
			BinaryUtil.ReadCIMObjectArray(ref _dataSources, reader);
			// Last field of the binary record; the fields above are positional and must keep the
			// same order as Serialize.
			_layerType = (TimelineLayerType)reader.ReadInt32();
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			BinaryUtil.WriteString(_iD, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_alias, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_layerURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_displayField, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_categoryField, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Written as a variant boolean so that ReadVariantBool on the read side reads the same
			// layout.
			BinaryUtil.WriteVariantBool(_visibility, writer);
			BinaryUtil.WriteCIMObject(_drawingInfo, writer);
			BinaryUtil.WriteCIMObjectArray(_dataSources, writer);
			writer.Write(Convert.ToInt32(_layerType));
		}
		#endregion
	}
}
