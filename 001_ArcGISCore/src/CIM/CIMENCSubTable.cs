using System;
using System.Xml;
using System.Linq;
using System.IO;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A named ENC subtable identified by a string ID, derived straight from CIMObject rather than
  /// from a sublayer base.
  /// </summary>
  public  class CIMENCSubTable : CIMObject
  {
    #region Constructors
    public CIMENCSubTable()
      : base()
  	{
      // Sub-Types Constructor
  		
  			
  	}
    #endregion
    #region ReadOnly

    
    /// <summary>
    /// Unlike the other identifiers here this one is neither marked "new" nor given a uint literal,
    /// because CIMObject is its direct base.
    /// </summary>
    internal static Guid CLSID => new Guid(504650273, 0, 20310, 150, 238, 202, 243, 202, 121, 157, 251);
    #endregion
    #region XML Element Names

    private const string _xml_element_Name = "Name";
    private const string _xml_element_SubTableID = "SubTableID";
    #endregion
    #region JSON Property Names

    private const string _json_property_name = "name";
    private const string _json_property_subTableID = "subTableID";
    #endregion
    #region Members

    private string _name;
    private string _subTableID;
    #endregion

    #region Properties

    
    public string Name
  	{
  	  get 
       {
          return _name;
       } 
  	  set 
       {
          _name = value;
  		    // As in the other classes, the change notice uses the XML element name.
  		    RaisePropertyChanged(_xml_element_Name);
       }
  	}
    
    public string SubTableID
  	{
  	  get 
       {
          return _subTableID;
       } 
  	  set 
       {
          _subTableID = value;
  		    RaisePropertyChanged(_xml_element_SubTableID);
       }
  	}
    
    #endregion
    #region Protected/Internal Methods

    
    #region Xml
    /// <summary>
    /// Reads the XML element.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <returns></returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
      {
          return true;
      }
      
  		// Name and SubTableID may appear in any order in XML, because each element is matched by
  		// its name.
  		if (reader.Name == _xml_element_Name)
  		{
  			_name = XmlReaderExtensions.ReadBasicElement<string>(reader);
  			return true;
  		}
      
  		if (reader.Name == _xml_element_SubTableID)
  		{
  			_subTableID = XmlReaderExtensions.ReadBasicElement<string>(reader);
  			return true;
  		}
      return false;
    }
    
    /// <summary>
    /// Writes the XML elements.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name);
      
  		XmlWriterExtensions.WriteElement<string>(writer, _xml_element_SubTableID, _subTableID);
  		
    }
    #endregion
    #region JSON
    /// <summary>
    /// Serializes the object to JSON
    /// </summary>
    /// <param name="jObject">The JObject to serialize the object to</param>
    /// <param name="settings">The serialization settings</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      
  		SharedJObjectExtensions.AddValueProperty(jObject, _json_property_name, _name, true);
  		
  		// Both strings get the same true flag, so a null name and a null ID are treated alike in
  		// JSON.
  		SharedJObjectExtensions.AddValueProperty(jObject, _json_property_subTableID, _subTableID, true);
  		
    }
    
    /// <summary>
    /// Deserializes the object from the JSON
    /// </summary>
    /// <param name="jObject">The JObject to deserialize the object from</param>
    /// <param name="settings">The deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      
  		// A property missing from the JSON keeps the field's earlier value, which is null on a
  		// freshly constructed object.
  		JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_name, ref _name);
  		
  		JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_subTableID, ref _subTableID);
  		
    }
    
    /// <summary>
    /// Initialize an instance of this class from a JSON string.
    /// </summary>
    /// <param name="json">A string containing the JSON representation of this type.</param>
    /// <param name="settings">The deserialization settings.</param>
    /// <returns>An instance of this object created from JSON.</returns>
    public static CIMENCSubTable FromJson(string json, JsonDeserializationSettings settings = null)
    {
       return json.FromJson<CIMENCSubTable>(settings);
    }
      
    
    /// <summary>
    /// Serialize a CIMObject to a JSON string.
    /// </summary>
    /// <param name="settings">The serialization settings.</param>
    /// <returns>A JSON string containing the serialized object.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
    	return JsonUtils.ToJson(this, settings);
    }
    
    /// <summary>
    /// Creates a deep copy of the current CIMENCSubTable instance via JSON serialization and deserialization.
    /// </summary>
    /// <remarks>The returned object is completely independent of the original instance. No properties are shared between them.</remarks>
    /// <returns>A new CIMENCSubTable object that is a deep copy of the current instance.</returns>
    public CIMENCSubTable Clone()
    {
      return ProJsonUtils.Clone<CIMENCSubTable>(this);
    }

    #endregion
    
    #endregion
    #region Internal Methods

    #region Binary

    internal override void Deserialize(BinaryReader reader)
    {
      // Compacted Layout: 
      // -----------------
      // System.Guid _clsid
      // System.String _name
      // System.String _subTableID

      base.Deserialize(reader);
      
  		// Name is read before SubTableID; swapping these lines without also swapping Serialize
  		// would exchange the two values without any error.
  		_name = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
  		_subTableID = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Compacted Layout: 
      // -----------------
      // System.Guid _clsid
      // System.String _name
      // System.String _subTableID

      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }
      // False stops the base from writing a second identifier after the one written just above.
      base.Serialize(writer, false);
      
  		// Both strings use the character-count prefix, matching the read side.
  		BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
  		BinaryUtil.WriteString(_subTableID, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion


    #endregion
  }
}
