/*
 * Holds the settings of a media info that shows records reached through a named relationship: a
 * caption, a title, a display count, the relationship name and an array of string maps for the
 * related-record sort order. Each property setter stores its value and raises a property-changed
 * notification. The object round-trips through three forms: XML, JSON and a binary stream. In each
 * form the base class's data is handled first and this class's five fields follow. FromJson,
 * ToJson and Clone delegate to the JSON utilities.
 */
using System;
using System.Xml;
using System.IO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Represents a relationship media info.
	/// </summary>
	public class CIMRelationshipMediaInfo : CIMMediaInfo
	{
		/// <summary>
		/// These XML element names also serve as the names passed to RaisePropertyChanged by the
		/// setters.
		/// </summary>
		const string _xml_element_Caption = "Caption";
    	const string _xml_element_Title = "Title";
    	const string _xml_element_DisplayCount = "DisplayCount";
    	const string _xml_element_RelationshipName = "RelationshipName";
    	const string _xml_element_RelatedRecordSortOrder = "RelatedRecordSortOrder";

    	/// <summary>
    	/// The JSON names are the camel-case forms of the XML element names above.
    	/// </summary>
    	const string _json_property_caption = "caption";
    	const string _json_property_title = "title";
    	const string _json_property_displayCount = "displayCount";
    	const string _json_property_relationshipName = "relationshipName";
    	const string _json_property_relatedRecordSortOrder = "relatedRecordSortOrder";

    	private string _caption;
    	private string _title;
    	/// <summary>
    	/// No range check is applied, so any int, including zero or a negative value, is stored and
    	/// serialized as given.
    	/// </summary>
    	private int _displayCount;
    	private string _relationshipName;
    	private CIMStringMap[] _relatedRecordSortOrder;

	    /// <summary>
	    /// Get/Sets the caption.
	    /// </summary>
	    public string Caption {
	      get { return _caption; }
	      set {
	        _caption = value;
	        // The name raised is the XML element constant, which for all five properties equals
	        // the property's own name.
	        RaisePropertyChanged (_xml_element_Caption);
	      }
	    }

	    /// <summary>
	    /// Gets/Sets the title.
	    /// </summary>
	    public string Title {
	      get { return _title; }
	      set {
	        _title = value;
	        RaisePropertyChanged (_xml_element_Title);
	      }
	    }

	    /// <summary>
	    /// Gets/Sets the number of displayed records.
	    /// </summary>
	    public int DisplayCount {
	      get { return _displayCount; }
	      set {
	        _displayCount = value;
	        RaisePropertyChanged (_xml_element_DisplayCount);
	      }
	    }

	    /// <summary>
	    /// Gets/Sets the relationship name.
	    /// </summary>
	    public string RelationshipName {
	      get { return _relationshipName; }
	      set {
	        _relationshipName = value;
	        RaisePropertyChanged (_xml_element_RelationshipName);
	      }
	    }

	    /// <summary>
	    /// Gets/Sets the field used to sort the related records.
	    /// </summary>
	    public CIMStringMap[] RelatedRecordSortOrder {
	      get { return _relatedRecordSortOrder; }
	      set {
	        _relatedRecordSortOrder = value;
	        RaisePropertyChanged (_xml_element_RelatedRecordSortOrder);
	      }
	    }

		/// <summary/>
		/// <param name="reader"></param>
		protected override bool ReadXmlElement (XmlReader reader)
		{
			// The base class gets the first chance at each element. Only if it declines are this
			// class's element names compared, and false is returned when none of them match.
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_Caption) 
			{
        // Values are written into the backing fields rather than through the properties, so
        // loading raises no property-changed notifications.
        _caption = reader.ReadBasicElement<string>();
        return true;
      }

			if (reader.Name == _xml_element_Title) 
			{
        _title = reader.ReadBasicElement<string>();
        return true;
      }

			if (reader.Name == _xml_element_DisplayCount) 
			{
        _displayCount = reader.ReadBasicElement<int>();
        return true;
      }

			if (reader.Name == _xml_element_RelationshipName) 
			{
        _relationshipName = reader.ReadBasicElement<string>();
        return true;
      }

			if (reader.Name == _xml_element_RelatedRecordSortOrder) 
			{
        _relatedRecordSortOrder = reader.ReadCIMArrayElement<CIMStringMap>();
        return true;
      }

			return false;
		}

		/// <summary/>
		protected override void WriteXmlElements (XmlWriter writer)
		{
			// Base elements are written before this class's elements, in the same order as the
			// element-name constants.
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(_xml_element_Caption, this.Caption, false);
			writer.WriteElement<string>(_xml_element_Title, this.Title, false);
			writer.WriteElement<int>(_xml_element_DisplayCount, this.DisplayCount, false);
			writer.WriteElement<string>(_xml_element_RelationshipName, this.RelationshipName, false);
			writer.WriteArrayElement<CIMStringMap> (_xml_element_RelatedRecordSortOrder, this.RelatedRecordSortOrder, false);
		}

		/// <summary/>
		/// <param name="jObject"></param>
		internal override void Serialize (JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);	
			jObject.AddValueProperty(_json_property_caption, this.Caption, true);
			jObject.AddValueProperty(_json_property_title, this.Title, true);
			// The display count passes 0 as its default value together with the settings, while
			// the three strings each pass a boolean flag instead.
			jObject.AddValueProperty(_json_property_displayCount, this.DisplayCount, new System.Nullable<int>(0), settings);
			jObject.AddValueProperty(_json_property_relationshipName, this.RelationshipName, true);
			jObject.AddCIMObjectArrayProperty(_json_property_relatedRecordSortOrder, this.RelatedRecordSortOrder, settings);
		}

		/// <summary/>
		/// <param name="jObject"></param>
		internal override void Deserialize (JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);	
			// Like the XML reader, this fills the fields by reference and bypasses the setters, so
			// no change notifications fire.
			jObject.TrySetSimpleMember<string>(_json_property_caption, ref _caption);
			jObject.TrySetSimpleMember<string>(_json_property_title, ref _title);
			jObject.TrySetSimpleMember<int>(_json_property_displayCount, ref _displayCount);
			jObject.TrySetSimpleMember<string>(_json_property_relationshipName, ref _relationshipName);
			jObject.TrySetCIMObjectArrayMember<CIMStringMap>(_json_property_relatedRecordSortOrder, ref _relatedRecordSortOrder, settings);
		}

		/// <summary>
		/// Deserialize JSON string to object
		/// </summary>
		/// <param name="json">JSON-formatted string representing the object</param>
		/// <param name="settings">Optional. Set to null if not required. Set to JsonDeserializationSettings to control the behaviour</param>
		/// <returns></returns>	
		public static new CIMRelationshipMediaInfo FromJson (string json, JsonDeserializationSettings settings = null)
		{
			// The static method is declared new so that it hides the base FromJson and returns
			// this derived type.
			return JsonUtils.FromJson<CIMRelationshipMediaInfo>(json, settings);
		}

		/// <summary/>
		/// <param name="settings"/>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

	    /// <summary>
	    /// Clone this instance.
	    /// </summary>
		///<returns>A clone of this instance.</returns>
		public new CIMRelationshipMediaInfo Clone()
		{
			// Declared new to hide the base Clone. It returns a CIMRelationshipMediaInfo built by
			// ProJsonUtils from this instance.
			return ProJsonUtils.Clone<CIMRelationshipMediaInfo>(this);
		}
		/// <summary>
		/// This GUID identifies the type in the binary form. It is written ahead of the base
		/// class's data when Serialize is called with writeCLSID true.
		/// </summary>
		internal new static Guid CLSID { get; } = new Guid("8C8591F4-B8F4-444C-AB47-E52F08AE2702");

		internal override void Deserialize(BinaryReader reader)
		{
			// The read order must exactly mirror Serialize: base data, caption, title, a 32-bit
			// display count, relationship name, then the sort-order array. Any reordering
			// misaligns every later field.
			base.Deserialize(reader);
			// Strings use a character-count length prefix, matching the StringSizeType used when
			// writing.
			this._caption = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._title = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			this._displayCount = reader.ReadInt32();
			this._relationshipName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.ReadCIMObjectArray<CIMStringMap>(ref this._relatedRecordSortOrder, reader);
		}

		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes a GUID. The base is called with false so that a
			// single type identifier, this class's, precedes the data.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteString(this._caption, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(this._title, writer, BinaryUtil.StringSizeType.CharacterCount);
			// Writes the int as four bytes, which pairs with ReadInt32 in Deserialize.
			writer.Write(this._displayCount);
			BinaryUtil.WriteString(this._relationshipName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObjectArray(this._relatedRecordSortOrder, writer);
		}

		/// <summary/>
		public CIMRelationshipMediaInfo ()
		{
		}

	}
}
