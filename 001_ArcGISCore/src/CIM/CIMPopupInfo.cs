/*
 * Holds the settings of a popup (a title, arrays of expression, media, sort-order and
 * field-description entries, and one grid layout) and converts them to and from XML, JSON and a
 * binary stream. Each public setter stores its value and raises a change notification keyed by the
 * element's XML name. The XML, JSON and binary readers assign the backing fields directly, so
 * loading raises no notifications for these members. Each format handles the base class's data
 * before this class's six members, and the binary form also relies on the CLSID written in front
 * when the caller asks for it.
 */
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace ArcGIS.Core.CIM
{
  public class CIMPopupInfo : CIMObject
	{
		private const string _xml_element_Title = "Title";
		private const string _xml_element_ExpressionInfos = "ExpressionInfos";
		private const string _xml_element_MediaInfos = "MediaInfos";
		private const string _xml_element_RelatedRecordSortOrder = "RelatedRecordSortOrder";
		private const string _xml_element_GridLayout = "GridLayout";
		private const string _xml_element_FieldDescriptions = "FieldDescriptions";
		private const string _json_property_title = "title";
		private const string _json_property_expressionInfos = "expressionInfos";
		private const string _json_property_mediaInfos = "mediaInfos";
		private const string _json_property_relatedRecordSortOrder = "relatedRecordSortOrder";
		private const string _json_property_gridLayout = "gridLayout";
		private const string _json_property_fieldDescriptions = "fieldDescriptions";
		/// <summary>
		/// The backing fields are shared by all three formats. None of them is initialised, so a
		/// new instance holds null for the title, the arrays and the layout until something assigns
		/// them.
		/// </summary>
		private string _title;
		private CIMExpressionInfo[] _expressionInfos;
		private CIMMediaInfo[] _mediaInfos;
		private CIMStringMap[] _relatedRecordSortOrder;
		private CIMPopupLayout _gridLayout;
		private CIMPopupFieldDescription[] _fieldDescriptions;

		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
				RaisePropertyChanged(_xml_element_Title);
			}
		}

		/// <summary>
		/// Like the other array properties, the getter hands out the stored array itself, so
		/// changing an element in place raises no notification; only assigning a new array does.
		/// </summary>
		public CIMExpressionInfo[] ExpressionInfos
		{
			get
			{
				return _expressionInfos;
			}
			set
			{
				_expressionInfos = value;
				RaisePropertyChanged(_xml_element_ExpressionInfos);
			}
		}

		public CIMMediaInfo[] MediaInfos
		{
			get
			{
				return _mediaInfos;
			}
			set
			{
				_mediaInfos = value;
				RaisePropertyChanged(_xml_element_MediaInfos);
			}
		}

		public CIMStringMap[] RelatedRecordSortOrder
		{
			get
			{
				return _relatedRecordSortOrder;
			}
			set
			{
				_relatedRecordSortOrder = value;
				RaisePropertyChanged(_xml_element_RelatedRecordSortOrder);
			}
		}

		public CIMPopupLayout GridLayout
		{
			get
			{
				return _gridLayout;
			}
			set
			{
				_gridLayout = value;
				RaisePropertyChanged(_xml_element_GridLayout);
			}
		}

		public CIMPopupFieldDescription[] FieldDescriptions
		{
			get
			{
				return _fieldDescriptions;
			}
			set
			{
				_fieldDescriptions = value;
				RaisePropertyChanged(_xml_element_FieldDescriptions);
			}
		}

		/// <summary>
		/// Called with the reader on one child element, and the base class gets the first chance,
		/// so a name it handles is never read here. Returns true once the element is consumed and
		/// false when the name matches none of this class's six elements.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_Title)
			{
				_title = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ExpressionInfos)
			{
				_expressionInfos = reader.ReadCIMArrayElement<CIMExpressionInfo>();
				return true;
			}
			if (reader.Name == _xml_element_MediaInfos)
			{
				_mediaInfos = reader.ReadCIMArrayElement<CIMMediaInfo>();
				return true;
			}
			if (reader.Name == _xml_element_RelatedRecordSortOrder)
			{
				_relatedRecordSortOrder = reader.ReadCIMArrayElement<CIMStringMap>();
				return true;
			}
			if (reader.Name == _xml_element_GridLayout)
			{
				_gridLayout = reader.ReadCIMElement<CIMPopupLayout>();
				return true;
			}
			if (reader.Name == _xml_element_FieldDescriptions)
			{
				_fieldDescriptions = reader.ReadCIMArrayElement<CIMPopupFieldDescription>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Title, _title);
			writer.WriteArrayElement(_xml_element_ExpressionInfos, _expressionInfos);
			writer.WriteArrayElement(_xml_element_MediaInfos, _mediaInfos);
			writer.WriteArrayElement(_xml_element_RelatedRecordSortOrder, _relatedRecordSortOrder);
			writer.WriteElement(_xml_element_GridLayout, _gridLayout);
			writer.WriteArrayElement(_xml_element_FieldDescriptions, _fieldDescriptions);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The title goes through the value helper, while the arrays and the layout go through
			// the CIM object helpers, which receive the settings so that nested objects are
			// written with the same options.
			jObject.AddValueProperty(_json_property_title, _title, true);
			jObject.AddCIMObjectArrayProperty(_json_property_expressionInfos, _expressionInfos, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_mediaInfos, _mediaInfos, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_relatedRecordSortOrder, _relatedRecordSortOrder, settings);
			jObject.AddCIMObjectProperty(_json_property_gridLayout, _gridLayout, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_fieldDescriptions, _fieldDescriptions, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Each field is passed by ref so the helper can assign it in place; as with XML, the
			// setters are bypassed and no change event fires.
			jObject.TrySetSimpleMember(_json_property_title, ref _title);
			jObject.TrySetCIMObjectArrayMember(_json_property_expressionInfos, ref _expressionInfos, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_mediaInfos, ref _mediaInfos, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_relatedRecordSortOrder, ref _relatedRecordSortOrder, settings);
			jObject.TrySetCIMObjectMember(_json_property_gridLayout, ref _gridLayout, settings);
			jObject.TrySetCIMObjectArrayMember(_json_property_fieldDescriptions, ref _fieldDescriptions, settings);
		}

		public static CIMPopupInfo FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMPopupInfo>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Returns the concrete type, so callers get a CIMPopupInfo without a cast.
		/// </summary>
		public CIMPopupInfo Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		/// <summary>
		/// Reads the fields in exactly the order Serialize below writes them, with no names or tags
		/// between them. Adding, removing or reordering a member must change both methods together,
		/// or every later field is misread. No GUID is read here, so the stream handed in must
		/// already be past it.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			_title = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _expressionInfos, reader);
			ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _mediaInfos, reader);
			ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _relatedRecordSortOrder, reader);
			// The as cast yields null rather than throwing when the object read is not a
			// CIMPopupLayout.
			_gridLayout = ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObject(reader) as CIMPopupLayout;
			ArcGIS.Core.Internal.CIM.BinaryUtil.ReadCIMObjectArray(ref _fieldDescriptions, reader);
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the GUID; the base is called with false, so the tag
			// appears once, ahead of the base data.
			if (writeCLSID)
			{
				ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteString(_title, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(_expressionInfos, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(_mediaInfos, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(_relatedRecordSortOrder, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObject(_gridLayout, writer);
			ArcGIS.Core.Internal.CIM.BinaryUtil.WriteCIMObjectArray(_fieldDescriptions, writer);
		}

		/// <summary>
		/// Type tag that Serialize places before this type's binary data when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(512549535, 17683, 18297, 188, 152, 166, 54, 98, 65, 139, 68);
	}
}
