using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Class that represents the CIMMaplexGeneralPlacementProperties.
  /// </summary>
  public class CIMMaplexGeneralPlacementProperties : CIMGeneralPlacementProperties
  {
    #region XML schema constants

    private const string _xml_element_AllowBorderOverlap = "AllowBorderOverlap";
    private const string _xml_element_Dictionaries = "Dictionaries";
    private const string _xml_element_KeyNumberGroups = "KeyNumberGroups";
    private const string _xml_element_PlacementQuality = "PlacementQuality";

    #endregion

    #region JSON object and array name constants
    
    private const string _json_property_allowBorderOverlap = "allowBorderOverlap";
    private const string _json_property_dictionaries = "dictionaries";
    private const string _json_property_keyNumberGroups = "keyNumberGroups";
    private const string _json_property_placementQuality = "placementQuality";

    #endregion

    #region Class Members
    
    /// <summary>
    /// The base class fields come first in every format, because each method calls the base before
    /// handling these members.
    /// </summary>
    private bool _allowBorderOverlap;
    private CIMMaplexDictionary[] _dictionaries;
    /// <summary>
    /// May be null. The element type is read and written only through the generic CIM array
    /// helpers.
    /// </summary>
    private CIMMaplexKeyNumberGroup[] _keyNumberGroups;  // CIMMaplexKeyNumberGroup
    private MaplexQualityType _placementQuality;

    #endregion

    #region CIM Properties
   
    /// <summary>
    /// Boolean that indicates if labels are allowed to overlap border geometry.
    /// </summary>
    public bool AllowBorderOverlap
    {
      get
      {
	      return _allowBorderOverlap;
      }
      set
      {
	      _allowBorderOverlap = value;
	      RaisePropertyChanged(_xml_element_AllowBorderOverlap);
      }
    }
    
    /// <summary>
    /// Collection of dictionaries that control abbreviations.
    /// </summary>
    public CIMMaplexDictionary[] Dictionaries
    {
      get
      {
	      return _dictionaries;
      }
      set
      {
	      _dictionaries = value;
	      RaisePropertyChanged(_xml_element_Dictionaries);
      }
    }
    
    /// <summary>
    /// Collection of key number groups.
    /// </summary>
    public CIMMaplexKeyNumberGroup[] KeyNumberGroups
    {
      get
      {
	      return _keyNumberGroups;
      }
      set
      {
	      _keyNumberGroups = value;
	      RaisePropertyChanged(_xml_element_KeyNumberGroups);
      }
    }
    
    /// <summary>
    /// Placement quality.
    /// </summary>
    public MaplexQualityType PlacementQuality
    {
      get
      {
	      return _placementQuality;
      }
      set
      {
	      _placementQuality = value;
	      RaisePropertyChanged(_xml_element_PlacementQuality);
      }
    }

    #endregion

    /// <summary>
    /// Elements are matched by name, so their order in the input does not matter. Elements not
    /// handled here or by the base return false.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
	    if (base.ReadXmlElement(reader))
		    return true;

	    if (reader.Name == _xml_element_AllowBorderOverlap)
	    {
		    _allowBorderOverlap = reader.ReadBasicElement<bool>();
		    return true;
	    }
	    if (reader.Name == _xml_element_Dictionaries)
	    {
		    _dictionaries = reader.ReadCIMArrayElement<CIMMaplexDictionary>();
		    return true;
	    }
	    if (reader.Name == _xml_element_KeyNumberGroups)
	    {
		    _keyNumberGroups = reader.ReadCIMArrayElement<CIMMaplexKeyNumberGroup>();
		    return true;
	    }
	    if (reader.Name == _xml_element_PlacementQuality)
	    {
		    _placementQuality = reader.ReadBasicElement<MaplexQualityType>();
		    return true;
	    }    
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      	base.WriteXmlElements(writer);

		writer.WriteElement<bool>(_xml_element_AllowBorderOverlap, _allowBorderOverlap);
		writer.WriteArrayElement<CIMMaplexDictionary>(_xml_element_Dictionaries, _dictionaries);
		writer.WriteArrayElement<CIMMaplexKeyNumberGroup>(_xml_element_KeyNumberGroups, _keyNumberGroups);
		writer.WriteElement<MaplexQualityType>(_xml_element_PlacementQuality, _placementQuality);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
	    base.Serialize(jObject, settings);

		// False is passed as the default for allowBorderOverlap, and settings may let a false
		// value be left out. When it is absent, Deserialize keeps the current field.
		jObject.AddValueProperty(_json_property_allowBorderOverlap, _allowBorderOverlap, false, settings);
		jObject.AddCIMObjectArrayProperty(_json_property_dictionaries, _dictionaries, settings);
		jObject.AddCIMObjectArrayProperty(_json_property_keyNumberGroups, _keyNumberGroups, settings);
		// PlacementQuality is always written by name, never omitted, so renaming an enum member
		// breaks existing JSON.
		jObject[_json_property_placementQuality] = _placementQuality.ToString();
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
	    base.Deserialize(jObject, settings);

		jObject.TrySetSimpleMember<bool>(_json_property_allowBorderOverlap, ref _allowBorderOverlap);
		jObject.TrySetCIMObjectArrayMember<CIMMaplexDictionary>(_json_property_dictionaries, ref _dictionaries, settings);
		jObject.TrySetCIMObjectArrayMember<CIMMaplexKeyNumberGroup>(_json_property_keyNumberGroups, ref _keyNumberGroups, settings);
		jObject.TrySetEnumMember<MaplexQualityType>(_json_property_placementQuality, ref _placementQuality);

    }

    /// <summary>
    /// Converts a JSON string into a CIMMaplexGeneralPlacementProperties object.
    /// <para>Is equivalent to <see cref="CIMObject.FromJson{CIMMaplexGeneralPlacementProperties}"/></para>  
    /// </summary>
    /// <param name="json">The JSON string.</param>
    /// <param name="settings">An optional parameter specifying settings that control the behaviour of the deserialization method.</param>
    /// <example>
    /// Constructing a CIMMaplexGeneralPlacementProperties from a JSON string.
    /// <code>
    /// internal void JsonDeserializeExample()
    /// {
    ///     //Create a CIMMaplexGeneralPlacementProperties object using a JSON string
    /// 	string json = "...";
    /// 	CIMMaplexGeneralPlacementProperties obj = CIMMaplexGeneralPlacementProperties.FromJson(json);
    /// }
    /// </code>
    /// </example>
    ///<returns>Returns a new CIMMaplexGeneralPlacementProperties object.</returns>
    public static CIMMaplexGeneralPlacementProperties FromJson(string json, JsonDeserializationSettings settings = null)
	{
      return JsonUtils.FromJson<CIMMaplexGeneralPlacementProperties>(json, settings);
	}

    ///<returns>Returns a JSON string representation of this CIMMaplexGeneralPlacementProperties object.</returns>
    ///<param name="settings">An optional parameter specifying settings that control the behaviour of the serialization method.</param>
    public override string ToJson(JsonSerializationSettings settings = null)
	{
		return JsonUtils.ToJson(this, settings);
	}

    /// <summary>
    /// Returns a deep copy of this CIMMaplexGeneralPlacementProperties object.
    /// </summary>
    /// <returns>Returns a new CIMMaplexGeneralPlacementProperties object.</returns>
    public CIMMaplexGeneralPlacementProperties Clone()
    {
      return ProJsonUtils.Clone<CIMMaplexGeneralPlacementProperties>(this);
    }

    /// <summary>
    /// The CLSID used internally by the Pro SDK.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid("67A59821-99A0-46C1-8258-E229B0982F1A");

    /// <summary>
    /// The read order must match Serialize: the flag, the dictionaries, the key number groups, then
    /// the quality value. The quality int is cast to the enum without a range check.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      	base.Deserialize(reader);
      	// The bool uses the variant encoding that WriteVariantBool produces, not BinaryWriter's
      	// one-byte bool. Both sides must use the BinaryUtil pair.
      	_allowBorderOverlap = BinaryUtil.ReadVariantBool(reader, true);
      	BinaryUtil.ReadCIMObjectArray<CIMMaplexDictionary>(ref _dictionaries, reader);
      	BinaryUtil.ReadCIMObjectArray<CIMMaplexKeyNumberGroup>(ref _keyNumberGroups, reader);
      	_placementQuality = (MaplexQualityType) reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
	    if (writeCLSID)
		    BinaryUtil.WriteGuid(CLSID, writer);

	    base.Serialize(writer, false);
	    // Arrays are written through BinaryUtil so that their length, and the CLSID of each
	    // element, can be read back by ReadCIMObjectArray.
	    BinaryUtil.WriteVariantBool(_allowBorderOverlap, writer);
	    BinaryUtil.WriteCIMObjectArray<CIMMaplexDictionary>(_dictionaries, writer);
	    BinaryUtil.WriteCIMObjectArray<CIMMaplexKeyNumberGroup>(_keyNumberGroups, writer);
	    writer.Write(Convert.ToInt32(_placementQuality));
    }
  }
}
