using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Class that represents the CIMMaplexDictionary.
  /// </summary>
  public class CIMMaplexDictionary : CIMObject
  {
    #region XML schema constants

    /// <summary>
    /// XML element names double as the property names passed to RaisePropertyChanged, so renaming
    /// one changes both the XML schema and the change notification.
    /// </summary>
    private const string _xml_element_Name = "Name";
    private const string _xml_element_MaplexDictionary = "MaplexDictionary";

    #endregion

    #region JSON object and array name constants
    
    /// <summary>
    /// JSON names are camel-case and separate from the XML names; both must stay stable for stored
    /// documents to load.
    /// </summary>
    private const string _json_property_name = "name";
    private const string _json_property_maplexDictionary = "maplexDictionary";

    #endregion

    #region Class Members
    
    private string _name;
    /// <summary>
    /// May be null. The serializers pass the array through as is, and the element type has no other
    /// form.
    /// </summary>
    private CIMMaplexDictionaryEntry[] _maplexDictionary;  // CIMMaplexDictionaryEntry

    #endregion

    #region CIM Properties
   
    public string Name
    {
      get
      {
	      return _name;
      }
      set
      {
	      _name = value;
	      RaisePropertyChanged(_xml_element_Name);
      }
    }
    
    /// <summary>
    /// The array is stored by reference. Changing an element in place raises no notification; only
    /// assigning a new array does.
    /// </summary>
    public CIMMaplexDictionaryEntry[] MaplexDictionary
    {
      get
      {
	      return _maplexDictionary;
      }
      set
      {
	      _maplexDictionary = value;
	      RaisePropertyChanged(_xml_element_MaplexDictionary);
      }
    }

    #endregion

    /// <summary>
    /// The base class gets the first chance at each element. Returning false for an unknown name
    /// leaves it for the caller to handle, so elements this class does not know are not treated as
    /// errors here.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
	    if (base.ReadXmlElement(reader))
		    return true;

	    if (reader.Name == _xml_element_Name)
	    {
		    _name = reader.ReadBasicElement<string>();
		    return true;
	    }
	    if (reader.Name == _xml_element_MaplexDictionary)
	    {
		    _maplexDictionary = reader.ReadCIMArrayElement<CIMMaplexDictionaryEntry>();
		    return true;
	    }    
      return false;
    }

    /// <summary>
    /// The base elements are written first, then this class's elements in a fixed order. Reading
    /// matches by name, so the order only matters to readers that expect this layout.
    /// </summary>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      	base.WriteXmlElements(writer);

		writer.WriteElement<string>(_xml_element_Name, _name);
		writer.WriteArrayElement<CIMMaplexDictionaryEntry>(_xml_element_MaplexDictionary, _maplexDictionary);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
	    base.Serialize(jObject, settings);

		jObject.AddValueProperty(_json_property_name, _name, true);
		jObject.AddCIMObjectArrayProperty(_json_property_maplexDictionary, _maplexDictionary, settings);
    }

    /// <summary>
    /// TrySet leaves a field unchanged when its property is absent, so missing keys keep their
    /// current values instead of being reset.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
	    base.Deserialize(jObject, settings);

		jObject.TrySetSimpleMember<string>(_json_property_name, ref _name);
		jObject.TrySetCIMObjectArrayMember<CIMMaplexDictionaryEntry>(_json_property_maplexDictionary, ref _maplexDictionary, settings);

    }

    /// <summary>
    /// Converts a JSON string into a CIMMaplexDictionary object.
    /// <para>Is equivalent to <see cref="CIMObject.FromJson{CIMMaplexDictionary}"/></para>  
    /// </summary>
    /// <param name="json">The JSON string.</param>
    /// <param name="settings">An optional parameter specifying settings that control the behaviour of the deserialization method.</param>
    /// <example>
    /// Constructing a CIMMaplexDictionary from a JSON string.
    /// <code>
    /// internal void JsonDeserializeExample()
    /// {
    ///     //Create a CIMMaplexDictionary object using a JSON string
    /// 	string json = "...";
    /// 	CIMMaplexDictionary obj = CIMMaplexDictionary.FromJson(json);
    /// }
    /// </code>
    /// </example>
    ///<returns>Returns a new CIMMaplexDictionary object.</returns>
    public static CIMMaplexDictionary FromJson(string json, JsonDeserializationSettings settings = null)
	{
      return JsonUtils.FromJson<CIMMaplexDictionary>(json, settings);
	}

    ///<returns>Returns a JSON string representation of this CIMMaplexDictionary object.</returns>
    ///<param name="settings">An optional parameter specifying settings that control the behaviour of the serialization method.</param>
    public override string ToJson(JsonSerializationSettings settings = null)
	{
		return JsonUtils.ToJson(this, settings);
	}

    /// <summary>
    /// Returns a deep copy of this CIMMaplexDictionary object.
    /// </summary>
    /// <returns>Returns a new CIMMaplexDictionary object.</returns>
    public CIMMaplexDictionary Clone()
    {
      return ProJsonUtils.Clone<CIMMaplexDictionary>(this);
    }

    /// <summary>
    /// The CLSID used internally by the Pro SDK.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("B049F3E8-90C7-4FB5-B87D-6E0BE8E1770D");

    /// <summary>
    /// The field order here must mirror Serialize exactly, because the binary form has no names or
    /// tags. The CLSID is not read here, even though Serialize can write one.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      	base.Deserialize(reader);
      	_name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      	BinaryUtil.ReadCIMObjectArray<CIMMaplexDictionaryEntry>(ref _maplexDictionary, reader);
    }

    /// <summary>
    /// Only the outermost call writes the CLSID; base.Serialize is passed false so the GUID is not
    /// written twice. Strings are prefixed with their character count.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
	    if (writeCLSID)
		    BinaryUtil.WriteGuid(CLSID, writer);

	    base.Serialize(writer, false);
	    BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
	    BinaryUtil.WriteCIMObjectArray<CIMMaplexDictionaryEntry>(_maplexDictionary, writer);
    }
  }
}
