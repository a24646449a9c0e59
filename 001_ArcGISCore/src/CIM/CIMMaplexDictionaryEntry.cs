using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Class that represents the CIMMaplexDictionaryEntry.
  /// </summary>
  public class CIMMaplexDictionaryEntry : CIMObject
  {
    #region XML schema constants

    private const string _xml_element_Abbreviation = "Abbreviation";
    private const string _xml_element_Text = "Text";
    private const string _xml_element_MaplexAbbreviationType = "MaplexAbbreviationType";

    #endregion

    #region JSON object and array name constants
    
    private const string _json_property_abbreviation = "abbreviation";
    private const string _json_property_text = "text";
    private const string _json_property_maplexAbbreviationType = "maplexAbbreviationType";

    #endregion

    #region Class Members
    
    /// <summary>
    /// Text fields may be null; they go to JSON through AddValueProperty with the same flag as the
    /// dictionary name.
    /// </summary>
    private string _abbreviation;
    private string _text;
    private MaplexAbbreviationType _maplexAbbreviationType;

    #endregion

    #region CIM Properties
   
    public string Abbreviation
    {
      get
      {
	      return _abbreviation;
      }
      set
      {
	      _abbreviation = value;
	      RaisePropertyChanged(_xml_element_Abbreviation);
      }
    }
    
    public string Text
    {
      get
      {
	      return _text;
      }
      set
      {
	      _text = value;
	      RaisePropertyChanged(_xml_element_Text);
      }
    }

    /// <summary>
    /// Maplex abbreviation type. This property has a constraint of Maplex.
    /// </summary>
    public MaplexAbbreviationType MaplexAbbreviationType
    {
      get
      {
	      return _maplexAbbreviationType;
      }
      set
      {
	      _maplexAbbreviationType = value;
	      RaisePropertyChanged(_xml_element_MaplexAbbreviationType);
      }
    }

    #endregion

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
	    if (base.ReadXmlElement(reader))
		    return true;

	    if (reader.Name == _xml_element_Abbreviation)
	    {
		    _abbreviation = reader.ReadBasicElement<string>();
		    return true;
	    }
	    if (reader.Name == _xml_element_Text)
	    {
		    _text = reader.ReadBasicElement<string>();
		    return true;
	    }
	    if (reader.Name == _xml_element_MaplexAbbreviationType)
	    {
		    // The enum is parsed from element text. Its JSON form is the member name, while its
		    // binary form is the underlying int.
		    _maplexAbbreviationType = reader.ReadBasicElement<MaplexAbbreviationType>();
		    return true;
	    }    
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      	base.WriteXmlElements(writer);

		writer.WriteElement<string>(_xml_element_Abbreviation, _abbreviation);
		writer.WriteElement<string>(_xml_element_Text, _text);
		writer.WriteElement<MaplexAbbreviationType>(_xml_element_MaplexAbbreviationType, _maplexAbbreviationType);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
	    base.Serialize(jObject, settings);

		jObject.AddValueProperty(_json_property_abbreviation, _abbreviation, true);
		jObject.AddValueProperty(_json_property_text, _text, true);
		// The enum is always written by name, even at its default value, so renaming an enum
		// member breaks existing JSON.
		jObject[_json_property_maplexAbbreviationType] = _maplexAbbreviationType.ToString();
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
	    base.Deserialize(jObject, settings);

		jObject.TrySetSimpleMember<string>(_json_property_abbreviation, ref _abbreviation);
		jObject.TrySetSimpleMember<string>(_json_property_text, ref _text);
		// An absent or unparseable name leaves the current value in place, according to what
		// TrySetEnumMember does on failure.
		jObject.TrySetEnumMember<MaplexAbbreviationType>(_json_property_maplexAbbreviationType, ref _maplexAbbreviationType);

    }

    /// <summary>
    /// Converts a JSON string into a CIMMaplexDictionaryEntry object.
    /// <para>Is equivalent to <see cref="CIMObject.FromJson{CIMMaplexDictionaryEntry}"/></para>  
    /// </summary>
    /// <param name="json">The JSON string.</param>
    /// <param name="settings">An optional parameter specifying settings that control the behaviour of the deserialization method.</param>
    /// <example>
    /// Constructing a CIMMaplexDictionaryEntry from a JSON string.
    /// <code>
    /// internal void JsonDeserializeExample()
    /// {
    ///     //Create a CIMMaplexDictionaryEntry object using a JSON string
    /// 	string json = "...";
    /// 	CIMMaplexDictionaryEntry obj = CIMMaplexDictionaryEntry.FromJson(json);
    /// }
    /// </code>
    /// </example>
    ///<returns>Returns a new CIMMaplexDictionaryEntry object.</returns>
    public static CIMMaplexDictionaryEntry FromJson(string json, JsonDeserializationSettings settings = null)
	{
      return JsonUtils.FromJson<CIMMaplexDictionaryEntry>(json, settings);
	}

    ///<returns>Returns a JSON string representation of this CIMMaplexDictionaryEntry object.</returns>
    ///<param name="settings">An optional parameter specifying settings that control the behaviour of the serialization method.</param>
    public override string ToJson(JsonSerializationSettings settings = null)
	{
		return JsonUtils.ToJson(this, settings);
	}

    /// <summary>
    /// Returns a deep copy of this CIMMaplexDictionaryEntry object.
    /// </summary>
    /// <returns>Returns a new CIMMaplexDictionaryEntry object.</returns>
    public CIMMaplexDictionaryEntry Clone()
    {
      return ProJsonUtils.Clone<CIMMaplexDictionaryEntry>(this);
    }

    /// <summary>
    /// The CLSID used internally by the Pro SDK.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("FD707A48-1961-4E85-B5A1-962258A439D2");

    /// <summary>
    /// The three reads must keep the order used in Serialize. The int is cast to the enum without a
    /// range check, so an undefined number becomes an undefined enum value.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      	base.Deserialize(reader);
      	_abbreviation = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      	_text = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      	_maplexAbbreviationType = (MaplexAbbreviationType) reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
	    if (writeCLSID)
		    BinaryUtil.WriteGuid(CLSID, writer);

	    base.Serialize(writer, false);
	    BinaryUtil.WriteString(_abbreviation, writer, BinaryUtil.StringSizeType.CharacterCount);
	    BinaryUtil.WriteString(_text, writer, BinaryUtil.StringSizeType.CharacterCount);
	    // The enum is written as its underlying 32-bit int and read back with ReadInt32.
	    writer.Write(Convert.ToInt32(_maplexAbbreviationType));
    }
  }
}
