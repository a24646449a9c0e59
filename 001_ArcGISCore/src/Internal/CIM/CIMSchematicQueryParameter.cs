using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using System.Linq;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// CIM object class for parameter name-value pairs.
	/// </summary>
  [Obsolete("CIMSchematicQueryParameter is deprecated at 2.0. ")]
  public class CIMSchematicQueryParameter : CIMObject
  {
	#region Private members
		/// <summary>
		/// False unless set; JSON leaves the property out while it is false.
		/// </summary>
		private bool _isTextual;
	private string _name;
	#endregion

    #region Public properties
    /// <summary>
	/// CIMSchematicQueryParameter property to access IsTextual.  True if parameter value is a string.
	/// </summary>
	public bool IsTextual
	{
	  get { return _isTextual; }
	  set { _isTextual = value; RaisePropertyChanged("IsTextual"); }
	}

	/// <summary>
	/// CIMSchematicQueryParameter property to access Name. Name of the parameter.
	/// </summary>
	public string Name
	{
	  get { return _name; }
	  set { _name = value; RaisePropertyChanged("Name"); }
	}
    #endregion

    #region Xml (De)-Serialization
    // names of the xml elements and attributes used in the xml serialization
    private  const string _xml_element_IsTextual = "IsTextual";
	private const string _xml_element_Name = "Name";

	/// <summary>
	/// Attempt to read the current element node as a sub-element of this CIM class
	/// </summary>
    /// <param name="reader">The Xmlreader to read from - reader position must be at an element node</param>
    /// <returns>true if the element node was read as a sub-element of this class, false otherwise.</returns>
	protected override bool ReadXmlElement(XmlReader reader)
	{
        //try to read as an element in the parent class
        if (base.ReadXmlElement(reader))
            return true;


        if (reader.Name == _xml_element_IsTextual)
        {
          // The flag is read as a bool, and missing elements leave it false.
          _isTextual = reader.ReadBasicElement<bool>();
          return true;
        }

        if (reader.Name == _xml_element_Name)
        {
          _name = reader.ReadBasicElement<string>();
          return true;
        }


		//Catch all - not an element known to this schema
        return false;
	}

	/// <summary>
	/// write the CIM class contents to an XmlWriter
	/// </summary>
    /// <param name="writer">The XmlWriter to write to</param>
    protected override void WriteXmlElements(XmlWriter writer)
	{
        //Call the parent class to write its contents
        base.WriteXmlElements(writer);


        // Both fields are always written to XML, including a false flag and a null name.
        writer.WriteElement<bool>(_xml_element_IsTextual, this._isTextual, false);
        writer.WriteElement<string>(_xml_element_Name, this._name, false);
	}

	/// <summary>
	/// reads a CIMSchematicQueryParameter from an xml string representation
	/// </summary>
    /// <param name="xml">The xml string representation of the object</param>
    /// <returns>A CIMSchematicQueryParameter instance, null if the xml string representation does not deserialize to a CIMSchematicQueryParameter</returns>
    public static CIMSchematicQueryParameter FromXml(string xml)
	{
	  return XmlReaderExtensions.FromXml<CIMSchematicQueryParameter>(xml);
	}

	/// <summary>
	/// Gets the xml string representation of this CIM object
	/// </summary>
    /// <returns>xml representation of the CIMSchematicQueryParameter</returns>
    public override string ToXml()
    {
      return XmlWriterExtensions.ToXml(this);
    }
    #endregion 


    #region Json (De)-Serialization
    // names of the xml elements and attributes used in the Json serialization
    private const string _json_property_isTextual = "isTextual";
	private const string _json_property_name = "name";

	/// <summary>
	/// Serialize the CIM class contents to a JObject
	/// </summary>
	/// <param name="jObject">The JObject to add serialized properties to.</param>
    /// <param name="settings">Serialization settings</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
        base.Serialize(jObject, settings);

		// A false flag is omitted from JSON, so a reader must treat its absence as false.
		jObject.AddValueProperty(_json_property_isTextual, this._isTextual, false);
		// The name uses the string overload of AddValueProperty with true.
		jObject.AddValueProperty(_json_property_name, this._name, true);
	}

	/// <summary>
	/// Deserialize the current CIM class contents from a JObject
	/// </summary>
	/// <param name="jObject">JObject the build the values from</param>
    /// <param name="settings">Deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
        base.Deserialize(jObject, settings);

		// An absent property leaves the field unchanged, so a freshly built instance keeps false.
		jObject.TrySetSimpleMember<bool>(_json_property_isTextual, ref this._isTextual);
		jObject.TrySetSimpleMember<string>(_json_property_name, ref this._name);
    }

	/// <summary>
	/// Converts a Json string representation to a CIMSchematicQueryParameter
	/// </summary>
	/// <param name="json">Json representation of the CIMSchematicQueryParameter class</param>
    /// <param name="settings">Deserialization settings</param>
    /// <returns>CIMSchematicQueryParameter class instance from the Json string</returns>
    public static CIMSchematicQueryParameter FromJson(string json, JsonDeserializationSettings settings = null)
	{
	  return JsonUtils.FromJson<CIMSchematicQueryParameter>(json, settings);
	}

	/// <summary>
	/// Converts this class instance to a Json string representation
	/// </summary>
    /// <param name="settings">Json serialization settings</param>
    /// <returns>Json string representation of the class instance</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
	{
	  return JsonUtils.ToJson(this, settings);
	}
    #endregion 

  }
}
