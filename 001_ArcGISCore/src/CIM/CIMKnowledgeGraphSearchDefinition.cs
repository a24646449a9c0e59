using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary> The information for a given knowledge graph search </summary>
	[Obsolete("Deprecated 3.6. Use the KnowledgeGraphSearch LabelExpressionEngine to configure searches.")]
	public class CIMKnowledgeGraphSearchDefinition : CIMObject
	{
		#region Member Variables
		/// <summary>
		/// The type is marked obsolete, but it still reads and writes XML, JSON and binary, so
		/// content holding a search definition keeps round-tripping.
		/// </summary>
		private const string _xml_element_Name = "Name";
		private const string _xml_element_SearchString = "SearchString";
		private const string _xml_element_FilterSetting = "FilterSetting";

		private const string _json_property_name = "name";
		private const string _json_property_searchString = "searchString";
		private const string _json_property_filterSetting = "filterSetting";

		private string _name;
		private string _searchString;
		private CIMKnowledgeGraphSearchFilterSetting _filterSetting;
		#endregion

		#region Public Properties
		/// <summary>The Name of the Search. </summary>
		public string Name
		{
			get => _name;
			set { _name = value; RaisePropertyChanged(_xml_element_Name); }
		}
		/// <summary>The Search String used to search in the Knowledge Graph against the selected
		/// Indexes defined in the filter setting. </summary>
		public string SearchString
		{
			get => _searchString;
			set { _searchString = value; RaisePropertyChanged(_xml_element_SearchString); }
		}
		/// <summary>The filter settings to apply to the search</summary>
		public CIMKnowledgeGraphSearchFilterSetting FilterSetting
		{
			get => _filterSetting;
			// Replacing the filter setting raises the change notification. Editing the returned
			// object in place does not.
			set { _filterSetting = value; RaisePropertyChanged(_xml_element_FilterSetting); }
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Elements are matched by name, so XML order does not matter on read. An element not
		/// listed here returns false.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_Name)
			{
				_name = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_SearchString)
			{
				_searchString = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_FilterSetting)
			{
				_filterSetting = reader.ReadCIMElement<CIMKnowledgeGraphSearchFilterSetting>();
				return true;
			}

			return false;
		}
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(_xml_element_Name, _name);
			writer.WriteElement<string>(_xml_element_SearchString, _searchString);
			writer.WriteElement(_xml_element_FilterSetting, _filterSetting);
		}
		#endregion Protected Methods

		#region Internal Methods
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_name, _name, true);
			jObject.AddValueProperty(_json_property_searchString, _searchString, true);
			jObject.AddCIMObjectProperty(_json_property_filterSetting, _filterSetting, settings);
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_name, ref _name);
			jObject.TrySetSimpleMember(_json_property_searchString, ref _searchString);
			jObject.TrySetCIMObjectMember(_json_property_filterSetting, ref _filterSetting, settings);
		}
		#endregion Internal Methods

		#region Public JSON Methods
		/// <summary> Creates a new <see cref="CIMKnowledgeGraphSearchDefinition"/> object from a JSON string. </summary>
		/// <param name="json">The JSON string.</param>
		/// <param name="settings"> Optional deserialization settings.</param>
		public static CIMKnowledgeGraphSearchDefinition FromJson(string json, JsonDeserializationSettings settings = null) => JsonUtils.FromJson<CIMKnowledgeGraphSearchDefinition>(json, settings);
		/// <summary>The object as a JSON string</summary>
		/// <param name="settings">Optional serialization settings.</param>
		public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);
		/// <summary>Creates a deep copy of this object.</summary>
		public CIMKnowledgeGraphSearchDefinition Clone() => ProJsonUtils.Clone<CIMKnowledgeGraphSearchDefinition>(this);
		#endregion Public JSON Methods

		#region Internal Serialize/Deserialize
		/// <summary>Deserializes the object given the Specified binary content.</summary>
		///<remarks>Do not call this member directly. It is intended to be called by the Deserialize factory method.</remarks>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Read order must match Serialize exactly: name, search string, then filter setting. A
			// change to one method needs the same change to the other.
			_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_searchString = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The as-cast gives null, not an exception, if the stored object is some other CIM
			// type.
			_filterSetting = BinaryUtil.ReadCIMObject(reader) as CIMKnowledgeGraphSearchFilterSetting;
		}
		/// <summary>
		/// Serializes the object to compact binary form.
		/// </summary>
		///<remarks>Do not call this method directly. It is intended to be called by the Serialize factory method.</remarks>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only this concrete type writes its GUID, ahead of the fields. The base gets false so
			// no second tag is written.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_searchString, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_filterSetting, writer);
		}
		#endregion

        /// <summary> Constructor. </summary>
		public CIMKnowledgeGraphSearchDefinition() { }

		#region Protected

		/// <summary>
		/// Type tag for this class in compact binary form. Deserialize reads no GUID, so the stream
		/// is already past it when the fields are read.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(2607300133, 48886, 16962, 128, 57, 61, 183, 21, 34, 133, 40);

		#endregion		
	}
}
