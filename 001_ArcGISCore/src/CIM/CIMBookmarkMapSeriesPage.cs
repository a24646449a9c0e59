using System;
using System.Xml;
using System.IO;
using ArcGIS.Core.Data;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Class to hold the map series bookmark pages.
  /// </summary>
  public partial class CIMBookmarkMapSeriesPage : CIMObject
  {
		// constants used for xml serialization
		private const string _xml_element_BookmarkName = "BookmarkName";
		private const string _xml_element_MapURI = "MapURI";
		private const string _xml_element_Category = "Category";

		// constants used for JSON serialization
		private const string _json_property_bookmarkName = "bookmarkName";
		private const string _json_property_mapURI = "mapURI";
		private const string _json_property_category = "category";
		// members of the class
		private string _bookmarkName;
		private string _mapURI;
		private string _category;

		/// <summary>
		/// The bookmark name.
		/// </summary>
		public string BookmarkName
		{
			get { return _bookmarkName; }
			set
			{
				_bookmarkName = value;
				RaisePropertyChanged(_xml_element_BookmarkName);
			}
		}

		/// <summary>
		/// The URI for the map.
		/// </summary>
		public string MapURI
		{
			get { return _mapURI; }
			set
			{
				_mapURI = value;
				RaisePropertyChanged(_xml_element_MapURI);
			}
		}

		/// <summary>
		/// The category for the bookmark.
		/// </summary>
		public string Category
		{
			get { return _category; }
			set
			{
				_category = value;
				RaisePropertyChanged(_xml_element_Category);
			}
		}

		/// <summary>
		/// Returns true only when the element was consumed, first by the base class and then by one
		/// of the three fields. False lets the caller deal with an unknown element.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_BookmarkName)
			{
				this._bookmarkName = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_MapURI)
			{
				this._mapURI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Category)
			{
				this._category = reader.ReadBasicElement<string>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(_xml_element_BookmarkName, this._bookmarkName);
			writer.WriteElement<string>(_xml_element_MapURI, this._mapURI);
			writer.WriteElement<string>(_xml_element_Category, this._category);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_bookmarkName, this._bookmarkName);
			jObject.AddValueProperty(_json_property_mapURI, this._mapURI);
			jObject.AddValueProperty(_json_property_category, this._category);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// A property missing from the JSON leaves the current field value unchanged.
			jObject.TrySetSimpleMember(_json_property_bookmarkName, ref this._bookmarkName);
			jObject.TrySetSimpleMember(_json_property_mapURI, ref this._mapURI);
			jObject.TrySetSimpleMember(_json_property_category, ref this._category);
		}
		
		// End of Generated Code 
		/// <summary>	
		/// Creates a CIMBookmarkMapSeriesPage from a string containing JSON.
		/// </summary>
		/// <param name="json">A string containing JSON.</param>
		/// <param name="settings">The JsonDeserializationSettings to use when creating the CIMBookmarkMapSeriesPage.</param>
		/// <returns>A CIMBookmarkMapSeriesPage.</returns> 
		public static CIMBookmarkMapSeriesPage FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return json.FromJson<CIMBookmarkMapSeriesPage>(settings);
		}

		/// <summary>	
		/// Returns JSON for CIMBookmarkMapSeriesPage.
		/// </summary>
		/// <param name="settings">The JsonSerializationSettings to use when serializing CIMBookmarkMapSeriesPage.</param>
		/// <returns>JSON representation of CIMBookmarkMapSeriesPage</returns> 
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		/// <summary>
		/// Returns a copy of CIMBookmarkMapSeriesPage.
		/// </summary>
		/// <returns>Copy of CIMBookmarkMapSeriesPage.</returns>
		public CIMBookmarkMapSeriesPage Clone()
		{
			return this.Clone<CIMBookmarkMapSeriesPage>();
		}
 
		/// <summary>
		/// The binary writer puts this identifier ahead of the fields only when writeCLSID is true,
		/// so a reader can tell which class follows.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("b5e15120-35d5-482c-89ac-efc53a7c9f61");

		/// <summary>
		/// Fields must be read in exactly the order Serialize writes them, base fields first.
		/// Reordering either side shifts every later string.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			this._bookmarkName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			this._mapURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			this._category = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// The base call passes false so only the outermost class writes its identifier. Otherwise
		/// the stream would hold one identifier per level of inheritance.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// Strings are length-prefixed by character count, and the reader must use the same
			// size type to stay aligned.
			BinaryUtil.WriteString(this._bookmarkName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(this._mapURI, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(this._category, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

	}
}
