/*
 * Holds the layout settings shared by report sections, page headers, page footers and page
 * sections, which are the classes here that derive from it. These settings are sizing and paging
 * flags, two page-exclusion strings and an array of per-element field properties. Each format
 * handles CIMGroupElement first and then these eight members in one fixed order, so subclasses
 * append their data after them. Setters raise change notifications named after the XML elements,
 * but the readers write the fields directly and raise none. KeepSubsectionTogether is the only
 * flag initialised to true; the other flags start false, and the strings and array start null.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{

	public class CIMReportSectionElement : CIMGroupElement
	{
		#region Fields
		private Boolean _autoSize;
		/// <summary>
		/// The array is typed as the base CIMReportElementFieldProperties, so it can hold
		/// subclasses such as CIMReportMapFrameElementProperties.
		/// </summary>
		private CIMReportElementFieldProperties[] _elementFieldProperties;
		/// <summary>
		/// This is kept as free text. Nothing here parses or checks it, and XML, JSON and binary
		/// all carry it as a plain string.
		/// </summary>
		private String _excludePageNumberPages;
		private String _excludeSectionPages;
		private Boolean _startOnNewPage;
		private Boolean _autoGrowTextElements;
		private Boolean _honorColumns;
		/// <summary>
		/// It is initialised to true. An object built in code, or read from XML that has no
		/// KeepSubsectionTogether element, therefore starts with true.
		/// </summary>
		private Boolean _keepSubsectionTogether = true;
		#endregion

		#region XmlElement_Names
		/// <summary>
		/// Each element name is also the change-notification name that the matching setter uses.
		/// </summary>
		private const string _xml_element_AutoSize = "AutoSize";
		private const string _xml_element_ElementFieldProperties = "ElementFieldProperties";
		private const string _xml_element_ExcludePageNumberPages = "ExcludePageNumberPages";
		private const string _xml_element_ExcludeSectionPages = "ExcludeSectionPages";
		private const string _xml_element_StartOnNewPage = "StartOnNewPage";
		private const string _xml_element_AutoGrowTextElements = "AutoGrowTextElements";
		private const string _xml_element_HonorColumns = "HonorColumns";
		private const string _xml_element_KeepSubsectionTogether = "KeepSubsectionTogether";
		#endregion

		#region Json_PropertyNames
		private const string _json_property_autoSize = "autoSize";
		private const string _json_property_elementFieldProperties = "elementFieldProperties";
		private const string _json_property_excludePageNumberPages = "excludePageNumberPages";
		private const string _json_property_excludeSectionPages = "excludeSectionPages";
		private const string _json_property_startOnNewPage = "startOnNewPage";
		private const string _json_property_autoGrowTextElements = "autoGrowTextElements";
		private const string _json_property_honorColumns = "honorColumns";
		private const string _json_property_keepSubsectionTogether = "keepSubsectionTogether";
		#endregion

		#region Public Properties

		public Boolean AutoSize
		{
			get => _autoSize;
			// The setter raises the notification on every assignment, without comparing against
			// the current value.
			set { _autoSize = value; RaisePropertyChanged(_xml_element_AutoSize); }
		}

		public CIMReportElementFieldProperties[] ElementFieldProperties
		{
			get => _elementFieldProperties;
			// The setter stores the caller's array reference itself, so later changes to its items
			// happen without this notification.
			set { _elementFieldProperties = value; RaisePropertyChanged(_xml_element_ElementFieldProperties); }
		}

		public String ExcludePageNumberPages
		{
			get => _excludePageNumberPages;
			set { _excludePageNumberPages = value; RaisePropertyChanged(_xml_element_ExcludePageNumberPages); }
		}

		public String ExcludeSectionPages
		{
			get => _excludeSectionPages;
			set { _excludeSectionPages = value; RaisePropertyChanged(_xml_element_ExcludeSectionPages); }
		}

		public Boolean StartOnNewPage
		{
			get => _startOnNewPage;
			set { _startOnNewPage = value; RaisePropertyChanged(_xml_element_StartOnNewPage); }
		}

		public Boolean AutoGrowTextElements
		{
			get => _autoGrowTextElements;
			set { _autoGrowTextElements = value; RaisePropertyChanged(_xml_element_AutoGrowTextElements); }
		}

		public Boolean HonorColumns
		{
			get => _honorColumns;
			set { _honorColumns = value; RaisePropertyChanged(_xml_element_HonorColumns); }
		}

		public Boolean KeepSubsectionTogether
		{
			get => _keepSubsectionTogether;
			set { _keepSubsectionTogether = value; RaisePropertyChanged(_xml_element_KeepSubsectionTogether); }
		}
		#endregion

		#region Xml Serialization
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class sees each element first. The chain below tests this class's eight
			// names and returns false for any other name.
			if (base.ReadXmlElement(reader))
				return true;

			else if (reader.Name == _xml_element_AutoSize)
			{
				_autoSize = reader.ReadBasicElement<Boolean>();
				return true;
			}

			else if (reader.Name == _xml_element_ElementFieldProperties)
			{
				// The whole array is replaced with what the element holds.
				_elementFieldProperties = reader.ReadCIMArrayElement<CIMReportElementFieldProperties>();
				return true;
			}

			else if (reader.Name == _xml_element_ExcludePageNumberPages)
			{
				_excludePageNumberPages = reader.ReadBasicElement<String>();
				return true;
			}

			else if (reader.Name == _xml_element_ExcludeSectionPages)
			{
				_excludeSectionPages = reader.ReadBasicElement<String>();
				return true;
			}

			else if (reader.Name == _xml_element_StartOnNewPage)
			{
				_startOnNewPage = reader.ReadBasicElement<Boolean>();
				return true;
			}

			else if (reader.Name == _xml_element_AutoGrowTextElements)
			{
				_autoGrowTextElements = reader.ReadBasicElement<Boolean>();
				return true;
			}

			else if (reader.Name == _xml_element_HonorColumns)
			{
				_honorColumns = reader.ReadBasicElement<Boolean>();
				return true;
			}

			else if (reader.Name == _xml_element_KeepSubsectionTogether)
			{
				_keepSubsectionTogether = reader.ReadBasicElement<Boolean>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements come first, then these in declaration order. This method writes every
			// member on each call, with no condition.
			base.WriteXmlElements(writer);

			writer.WriteElement<Boolean>(_xml_element_AutoSize, _autoSize);
			writer.WriteArrayElement<CIMReportElementFieldProperties>(_xml_element_ElementFieldProperties, _elementFieldProperties);
			writer.WriteElement<String>(_xml_element_ExcludePageNumberPages, _excludePageNumberPages);
			writer.WriteElement<String>(_xml_element_ExcludeSectionPages, _excludeSectionPages);
			writer.WriteElement<Boolean>(_xml_element_StartOnNewPage, _startOnNewPage);
			writer.WriteElement<Boolean>(_xml_element_AutoGrowTextElements, _autoGrowTextElements);
			writer.WriteElement<Boolean>(_xml_element_HonorColumns, _honorColumns);
			writer.WriteElement<Boolean>(_xml_element_KeepSubsectionTogether, _keepSubsectionTogether);
		}

		#endregion

		#region Json Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_autoSize, _autoSize, false, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_elementFieldProperties, _elementFieldProperties, settings);
			// The two string properties use an overload without settings, and they pass true where
			// most of the flags pass false.
			jObject.AddValueProperty(_json_property_excludePageNumberPages, _excludePageNumberPages, true);
			jObject.AddValueProperty(_json_property_excludeSectionPages, _excludeSectionPages, true);
			jObject.AddValueProperty(_json_property_startOnNewPage, _startOnNewPage, false, settings);
			jObject.AddValueProperty(_json_property_autoGrowTextElements, _autoGrowTextElements, false, settings);
			jObject.AddValueProperty(_json_property_honorColumns, _honorColumns, false, settings);
			// This passes true, matching the field's initial value, where the other flags pass
			// false.
			jObject.AddValueProperty(_json_property_keepSubsectionTogether, _keepSubsectionTogether, true, settings);

		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember<Boolean>(_json_property_autoSize, ref _autoSize);
			// The array field is passed by ref so the helper can replace it in place.
			jObject.TrySetCIMObjectArrayMember<CIMReportElementFieldProperties>(_json_property_elementFieldProperties, ref _elementFieldProperties, settings);
			jObject.TrySetSimpleMember<String>(_json_property_excludePageNumberPages, ref _excludePageNumberPages);
			jObject.TrySetSimpleMember<String>(_json_property_excludeSectionPages, ref _excludeSectionPages);
			jObject.TrySetSimpleMember<Boolean>(_json_property_startOnNewPage, ref _startOnNewPage);
			jObject.TrySetSimpleMember<Boolean>(_json_property_autoGrowTextElements, ref _autoGrowTextElements);
			jObject.TrySetSimpleMember<Boolean>(_json_property_honorColumns, ref _honorColumns);
			jObject.TrySetSimpleMember<Boolean>(_json_property_keepSubsectionTogether, ref _keepSubsectionTogether);
		}

		#endregion Json Serialization


		#region Public Methods

		/// <summary>
		/// The result is typed as CIMReportSectionElement. Each subclass declares its own FromJson
		/// and Clone that return its own type.
		/// </summary>
		public static CIMReportSectionElement FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMReportSectionElement>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMReportSectionElement Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Binary Serialization

		internal static Guid CLSID { get; } = new Guid("0B7D2306-5853-40A1-86AB-1ABBBA670EBD");

		internal override void Deserialize(BinaryReader reader)
		{
			// Fields are read in exactly the order Serialize writes them: the autoSize flag, the
			// field-properties array, the two strings, then four flags. The stream carries no
			// names, so any reordering in one method must be matched in the other.
			base.Deserialize(reader);

			_autoSize = BinaryUtil.ReadVariantBool(reader);
			// The array is filled through ref, so the helper assigns the field directly.
			BinaryUtil.ReadCIMObjectArray(ref _elementFieldProperties, reader);
			// Strings are sized by character count, and the write side uses the same
			// StringSizeType, so the two methods agree.
			_excludePageNumberPages = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_excludeSectionPages = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_startOnNewPage = BinaryUtil.ReadVariantBool(reader);
			_autoGrowTextElements = BinaryUtil.ReadVariantBool(reader);
			_honorColumns = BinaryUtil.ReadVariantBool(reader);
			_keepSubsectionTogether = BinaryUtil.ReadVariantBool(reader);
		}

		internal override void Serialize(BinaryWriter writer, Boolean writeCLSID = true)
		{
			// Example: a CIMReportPageSection calls this with false. The stream then holds the
			// page section's CLSID, then whatever CIMGroupElement writes when passed false, then
			// these eight members, then IncludePageNumber.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);

			BinaryUtil.WriteVariantBool(_autoSize, writer);
			BinaryUtil.WriteCIMObjectArray(_elementFieldProperties, writer);
			BinaryUtil.WriteString(_excludePageNumberPages, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_excludeSectionPages, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_startOnNewPage, writer);
			BinaryUtil.WriteVariantBool(_autoGrowTextElements, writer);
			BinaryUtil.WriteVariantBool(_honorColumns, writer);
			BinaryUtil.WriteVariantBool(_keepSubsectionTogether, writer);
		}

		#endregion
	}
}
