using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  ///<remarks>in general CIM lists of Class properties are stored as arrays, replacing System.Collections.Generic.List&lt;T&gt; with T[].</remarks>
  public class CIMUniqueValueGroup : CIMObject
  {
    /// <summary>
    /// Used both as XML element tags and as the names raised by property-change notifications.
    /// </summary>
    private const string _xml_element_Classes = "Classes";
    private const string _xml_element_Heading = "Heading";

    /// <summary>
    /// CIM GUID Class ID.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(1023352840, 9576, 17513, 178, 117, 233, 16, 206, 85, 184, 236);

    #region Fields
    public CIMUniqueValueClass[] Classes
    {
      get { return _classes; }
      set 
      {
        _classes = value;
        RaisePropertyChanged(_xml_element_Classes);
      }
    }

    public string Heading
    {
      get { return _heading; }
      set 
      {
        _heading = value;
        RaisePropertyChanged(_xml_element_Heading);
      }
    }
    #endregion

    #region Xml Serialization
    /// <summary>
    /// Deserializes the specified element and attributes during deserialization
    /// </summary>
    /// <param name="reader">An <see cref="System.Xml.XmlReader" /> that reads from the string containing the CIM XML</param>
    /// <returns><b>true</b> if the reader node was processed, else <b>false</b></returns>
    /// <remarks>base method should be invoked first</remarks>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // read base element
      if (base.ReadXmlElement(reader))
        return true;
      // Each nested class reads through its own ReadXmlElement override.
      if (reader.Name == _xml_element_Classes) { _classes = XmlReaderExtensions.ReadCIMArrayElement<CIMUniqueValueClass>(reader); return true; }
      if (reader.Name == _xml_element_Heading) { _heading = XmlReaderExtensions.ReadBasicElement<string>(reader); return true; }

      return false;
    }

    /// <summary>
    /// Serializes the specified element and attributes during serialization
    /// </summary>
    /// <param name="writer">An <see cref="System.Xml.XmlWriter" /> that should be used to establish a valid serialization</param>
    /// <remarks>base method should be invoked first</remarks>
    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Classes come before Heading, and binary and JSON use the same order.
      XmlWriterExtensions.WriteArrayElement(writer, _xml_element_Classes, _classes);
      XmlWriterExtensions.WriteElement(writer, _xml_element_Heading, _heading);

    }
    #endregion Xml Serialization

    #region Json Serialization
    private const string _json_property_classes = "classes";
    private const string _json_property_heading = "heading";

    /// <summary>
    /// Initializes a new instance of the <see cref="CIMUniqueValueGroup"/> class.
    /// </summary>
    public CIMUniqueValueGroup() { }

    ///<summary>Serializes the specified element members during serialization</summary>
    ///<param name="jObject">A <see href="http://www.newtonsoft.com/json/help/html/CreatingJObject.htm">JSON object</see> that should be used to store CIM members</param>
    ///<param name="settings">Controls the serialization process</param>
    ///<remarks>base method should be invoked first</remarks> 
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Each class is serialized by its own Serialize override, including nested values and
      // symbols.
      jObject.AddCIMObjectArrayProperty(_json_property_classes, _classes, settings);
      // The true flag controls how a null or empty heading is written to JSON.
      jObject.AddValueProperty(_json_property_heading, _heading, true);
    }

    ///<summary>Deserializes the specified element members during deserialization</summary>
    ///<param name="jObject">A <see href="http://www.newtonsoft.com/json/help/html/CreatingJObject.htm">JSON object</see> that should be used to restore CIM members</param>
    ///<param name="settings">Controls the de-serialization process</param>
    ///<remarks>base method should be invoked first</remarks> 
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_classes, ref _classes, settings);
      jObject.TrySetSimpleMember(_json_property_heading, ref _heading);
    }

    /// <summary>
    /// Deserialize a CIMUniqueValueGroup csharp object from a JSON string
    /// </summary>
    /// <param name="json">A string containing the JSON representation of a CIMUniqueValueGroup instance</param>
    /// <param name="settings">Controls the de-serialization process</param>
    public static CIMUniqueValueGroup FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMUniqueValueGroup>(json, settings);
    }

    /// <summary>
    /// Serialize a CIMUniqueValueGroup csharp object to a JSON string
    /// </summary>
    /// <param name="settings">Controls the serialization process</param>
    /// <returns>A string containing the JSON representation of a CIMUniqueValueGroup instance</returns> 
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone a CIMUniqueValueGroup csharp object using Json serialization
    /// </summary>
    /// <returns>A deep copy of a CIMUniqueValueGroup object</returns>
    public CIMUniqueValueGroup Clone()
    {
      // Deep copy by JSON round trip, so every nested CIMUniqueValueClass is duplicated too.
      return ProJsonUtils.Clone<CIMUniqueValueGroup>(this);
    }

    #endregion

    #region Binary Serialization
    /// <summary>
    /// Restore object state during deserialize
    /// </summary>
    /// <param name="reader">Deserialization reader</param>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // Classes must be read before Heading, the same order Serialize writes them.
      base.Deserialize(reader);
      BinaryUtil.ReadCIMObjectArray<CIMUniqueValueClass>(ref _classes, reader);
      _heading = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// Save object state during serialize
    /// </summary>
    /// <param name="writer">Serialization writer</param>
    /// <param name="writeCLSID">Write the CIM CLSID flag</param>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Nested groups written by a parent pass false so the class id is not repeated.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObjectArray<CIMUniqueValueClass>(_classes, writer);
      BinaryUtil.WriteString(_heading, writer, BinaryUtil.StringSizeType.CharacterCount);
    }

    #endregion

    #region Private Members

    private CIMUniqueValueClass[] _classes;
    private string _heading;

    #endregion
  }
}
