using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Base container class for defining input properties in Statistical Analysis tools that require input properties such as attributes, geometry, or numeric fields.
  /// </summary>
  /// <seealso cref="CIMObject"/>
  public class CIMStatisticalDataCollectionInputProperty: CIMObject
  {
    #region XML Element Name
    /// <summary>
    /// These names are also used by derived classes such as the area property; their own elements
    /// are tried only after this class declines an element.
    /// </summary>
    private const string _xml_element_Name = "Name";
    private const string _xml_element_Alias = "Alias";
    private const string _xml_element_PropertyType = "PropertyType";
    #endregion
        
    #region JSON Property Name
    private const string _json_property_name = "name";
    private const string _json_property_alias = "alias";
    private const string _json_property_propertyType = "propertyType";
    #endregion

    #region Members

    /// <summary>
    /// Unique database name of the input property.
    /// </summary>
    /// <value>The name.</value>
    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }
    private string _name;
    
    /// <summary>
    /// Optional unique alias name of the input property.
    /// </summary>
    /// <value>The alias.</value>
    public string Alias
    {
      get { return _alias; }
      set
      {
        _alias = value;
        RaisePropertyChanged(_xml_element_Alias);
      }
    }
    private string _alias;
    
    /// <summary>
    /// Input property field type.
    /// </summary>
    /// <value>The type of the property.</value>
    public esriFieldType PropertyType
    {
      get { return _propertyType; }
      set
      {
        _propertyType = value;
        RaisePropertyChanged(_xml_element_PropertyType);
      }
    }
    /// <summary>
    /// Defaults to double, so a property whose type is never set is treated as a double field.
    /// </summary>
    private esriFieldType _propertyType = esriFieldType.esriFieldTypeDouble;

    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CIMStatisticalDataCollectionInputProperty"/> class.
    /// </summary>
    public CIMStatisticalDataCollectionInputProperty()
    {
    }

    /// <summary>
    /// Each derived class has its own CLSID; this one identifies the base type when it is stored
    /// directly in binary.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("ECCE7C8E-7FDF-4B9B-BC41-7120DAE98B1E");
    #endregion

        #region ReadXML
    /// <summary>
    /// Override to read the XML content of an element
    /// </summary>
    /// <param name="reader">The <see cref="XmlReader"/> to read from</param>
    /// <returns><b>true</b> if the element was read; otherwise <b>false</b></returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Name)
      {
        _name = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_Alias)
      {
        _alias = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      if (reader.Name == _xml_element_PropertyType)
      {
        _propertyType = XmlReaderExtensions.ReadBasicElement<esriFieldType>(reader);
        return true;
      }

      return false;
    }
        #endregion
      
    #region Write XML Elements
    /// <summary>
    /// Override to write the individual elements of the XML content
    /// </summary>
    /// <param name="writer">The <see cref="XmlWriter"/> to write to</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Derived classes call this first and then add their own elements after these three.
      base.WriteXmlElements(writer);
      
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Alias, _alias, false);
      XmlWriterExtensions.WriteElement<esriFieldType>(writer, _xml_element_PropertyType, _propertyType, false);
    }
    #endregion
    #region Read JSON
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_name, _name, true);
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_alias, _alias, true);
      // The field type is stored as its enum name, not its number, so renaming an esriFieldType
      // member breaks older JSON.
      jObject[_json_property_propertyType] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(_propertyType);
    }

    /// <summary>
    /// De-serializes this CIM object from a JObject
    /// </summary>
    /// <param name="jObject">A <see href="https://www.newtonsoft.com/json/help/html/T_Newtonsoft_Json_Linq_JObject.htm">JObject</see> containing the definition of this CIM object</param>
    /// <param name="settings">(Optional) A <see cref="JsonDeserializationSettings">JsonDeserializationSettings</see> containing all the necessary information for de-serialization decisions based on version number</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      JsonUtils.TrySetSimpleMember(jObject, _json_property_name, ref _name);
      JsonUtils.TrySetSimpleMember(jObject, _json_property_alias, ref _alias);
      JsonUtils.TrySetEnumMember(jObject, _json_property_propertyType, ref _propertyType);
    }
    #endregion
    #region Instance Methods
    /// <summary>
    /// De-serializes this CIM object from a JSON string
    /// </summary>
    /// <param name="json">A string representing a CIM object using JSON</param>
    /// <param name="settings">(Optional) A struct containing version number and build of the ArcGIS Pro application that produced the JSON string.</param>
    /// <returns><see cref="CIMStatisticalDataCollectionInputProperty"/></returns>
    public static CIMStatisticalDataCollectionInputProperty FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMStatisticalDataCollectionInputProperty>(json, settings);
    }

    /// <summary>
    /// Serializes this CIM object to a JSON string
    /// </summary>
    /// <param name="settings">(Optional) A struct containing information on whether to serialize null members and the ArcGIS Pro build number that intended to consume the JSON string.</param>
    /// <returns><see cref="string"/></returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Returns a deep copy of this object.
    /// </summary>
    /// <returns>An instance of <see cref="CIMStatisticalDataCollectionInputProperty"/>.</returns>
    public CIMStatisticalDataCollectionInputProperty Clone()
    {
      return ProJsonUtils.Clone(this);
    }
    #endregion

    #region Read Binary
    /// <summary>
    /// This method is used internally. De-serializes a binary object from the reader.
    /// </summary>
    /// <param name="reader">The input binary stream.</param>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // These reads must follow the write order in Serialize exactly, and derived classes read
      // their own members only after these.
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _alias = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The Int32 is cast without any check, so an undefined field-type number is accepted as it
      // is.
      _propertyType = (esriFieldType)reader.ReadInt32();
    }
    #endregion
    #region Write Binary
    /// <summary>
    /// Writes this CIM object to the binary stream.
    /// </summary>
    /// <param name="writer">An open binary stream.</param>
    /// <param name="writeCLSID">The CLSID of the object is written to the stream when this flag is true (default). The constructor of the concrete type writes the correct CLSID if no CLSID has been set in this object yet.</param>
    /// <remarks>This method is used internally by the SDK.</remarks>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      // A derived class calls this with false, after writing its own CLSID, so the stream holds
      // exactly one type GUID.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);

      base.Serialize(writer, false);

      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_alias, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(Convert.ToInt32(_propertyType));
    }
    #endregion
  }
}
