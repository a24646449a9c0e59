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
  /// Connection to an ENC data source, held as a URI plus a list of string-map parameters, carried
  /// in XML, JSON and the compact binary form.
  /// </summary>
  public  class CIMENCDataConnection : CIMDataConnection
  {
    #region Constructors
    public CIMENCDataConnection()
      : base()
  	{
      // Sub-Types Constructor
  		
  			
  	}
    #endregion
    #region ReadOnly

    
    /// <summary>
    /// Type identifier written ahead of the binary payload when writeCLSID is true; it is built
    /// anew on each access, and changing it would stop previously written binary data from being
    /// recognised as this type.
    /// </summary>
    internal static new Guid CLSID => new Guid(2964253342U, 36501, 18586, 160, 124, 99, 177, 78, 163, 119, 252);
    #endregion
    #region XML Element Names

    private const string _xml_element_CustomParameters = "CustomParameters";
    private const string _xml_element_URI = "URI";
    #endregion
    #region JSON Property Names

    private const string _json_property_customParameters = "customParameters";
    private const string _json_property_uRI = "uRI";
    #endregion
    #region Members

    private CIMStringMap[] _customParameters;
    private string _uRI;
    #endregion

    #region Properties

    
    public CIMStringMap[] CustomParameters
  	{
  	  get 
       {
          return _customParameters;
       } 
  	  set 
       {
          _customParameters = value;
  		    // The notification uses the XML element name, so listeners see "CustomParameters"
  		    // rather than the JSON spelling.
  		    RaisePropertyChanged(_xml_element_CustomParameters);
       }
  	}
    
    public string URI
  	{
  	  get 
       {
          return _uRI;
       } 
  	  set 
       {
          _uRI = value;
  		    RaisePropertyChanged(_xml_element_URI);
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
      // The base class gets the first chance at each element; only names it declines are matched
      // here, and false tells the caller the element belongs to no known member.
      if (base.ReadXmlElement(reader))
      {
          return true;
      }
      
  		if (reader.Name == _xml_element_CustomParameters)
  		{
  			_customParameters = XmlReaderExtensions.ReadCIMArrayElement<CIMStringMap>(reader);
  			return true;
  		}
      
  		if (reader.Name == _xml_element_URI)
  		{
  			_uRI = XmlReaderExtensions.ReadBasicElement<string>(reader);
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
      // XML writes the parameters before the URI, while the binary form writes the URI first; each
      // format only has to agree with its own reader.
      XmlWriterExtensions.WriteArrayElement<CIMStringMap>(writer, _xml_element_CustomParameters, _customParameters);
      
  		XmlWriterExtensions.WriteElement<string>(writer, _xml_element_URI, _uRI);
  		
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
      
  		SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_customParameters, _customParameters, settings);
  		
  		// The true argument is passed for the URI on every write, unlike the array above, which
  		// takes the serialization settings instead.
  		SharedJObjectExtensions.AddValueProperty(jObject, _json_property_uRI, _uRI, true);
  		
    }
    
    /// <summary>
    /// Deserializes the object from the JSON
    /// </summary>
    /// <param name="jObject">The JObject to deserialize the object from</param>
    /// <param name="settings">The deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      
  		// The TrySet helpers take the field by ref, so a property missing from the JSON leaves the
  		// current field value as it was.
  		JsonUtils.TrySetCIMObjectArrayMember<CIMStringMap>(jObject, _json_property_customParameters, ref _customParameters, settings);
  		JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_uRI, ref _uRI);
    }
    
    /// <summary>
    /// Initialize an instance of this class from a JSON string.
    /// </summary>
    /// <param name="json">A string containing the JSON representation of this type.</param>
    /// <param name="settings">The deserialization settings.</param>
    /// <returns>An instance of this object created from JSON.</returns>
    public static CIMENCDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
    {
       return json.FromJson<CIMENCDataConnection>(settings);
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
    /// Creates a deep copy of the current CIMENCDataConnection instance via JSON serialization and deserialization.
    /// </summary>
    /// <remarks>The returned object is completely independent of the original instance. No properties are shared between them.</remarks>
    /// <returns>A new CIMENCDataConnection object that is a deep copy of the current instance.</returns>
    public CIMENCDataConnection Clone()
    {
      // The copy goes through a JSON round trip, so anything the JSON Serialize and Deserialize
      // pair does not carry is not copied.
      return ProJsonUtils.Clone<CIMENCDataConnection>(this);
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
      // System.String _uRI
      // CIMStringMap[] _customParameters

      base.Deserialize(reader);
      
  		// Reads must follow the exact order of Serialize below (URI, then parameters), because the
  		// binary stream has no field names to resync on.
  		_uRI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
  		BinaryUtil.ReadCIMObjectArray<CIMStringMap>(ref _customParameters, reader);
  		
    }

    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // Compacted Layout: 
      // -----------------
      // System.Guid _clsid
      // System.String _uRI
      // CIMStringMap[] _customParameters

      if (writeCLSID)
      {
        BinaryUtil.WriteGuid(CLSID, writer);
      }
      // False is passed so that the base does not emit a second type identifier; only the
      // outermost call writes one.
      base.Serialize(writer, false);
      
  		// Strings are prefixed by character count, which must match the CharacterCount mode used
  		// on the read side.
  		BinaryUtil.WriteString(_uRI, writer, BinaryUtil.StringSizeType.CharacterCount);
  		BinaryUtil.WriteCIMObjectArray<CIMStringMap>(_customParameters, writer);
  		
    }
    #endregion


    #endregion
  }
}
