using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A unique value object.
  /// </summary>
  public class CIMUniqueValue : CIMObject
  {
    /// <summary>
    /// Also used as the property name in change notifications raised by the FieldValues setter.
    /// </summary>
    private const string _xml_element_FieldValues = "FieldValues";


    /// <summary>
    /// CIM GUID Class ID.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(1444376944, 47639, 18044, 160, 132, 208, 101, 221, 13, 112, 248);

    #region Properties
    /// <summary>
    /// Array of actual string values of the field to use for evaluating unique values.
    /// </summary>
    public string[] FieldValues
    {
      get { return _fieldValues; }
      set
      {
        _fieldValues = value;
        RaisePropertyChanged(_xml_element_FieldValues);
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
      // The whole array is replaced on read, not merged with any values already held.
      if (reader.Name == _xml_element_FieldValues) { _fieldValues = XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader); return true; }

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
      // Written after the base members so reading encounters the base elements first.
      XmlWriterExtensions.WriteArrayElement(writer, _xml_element_FieldValues, _fieldValues);

    }
    #endregion Xml Serialization

    #region Json Serialization
    private const string _json_property_fieldValues = "fieldValues";

    /// <summary>
    /// Initializes a new instance of the <see cref="CIMUniqueValue"/> class.
    /// </summary>
    public CIMUniqueValue() { }

    ///<summary>Serializes the specified element members during serialization</summary>
    ///<param name="jObject">A <see href="http://www.newtonsoft.com/json/help/html/CreatingJObject.htm">JSON object</see> that should be used to store CIM members</param>
    ///<param name="settings">Controls the serialization process</param>
    ///<remarks>base method should be invoked first</remarks> 
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // Serialized as a plain array of strings, not as CIM objects with their own type
      // information.
      jObject.AddSimpleArrayProperty(_json_property_fieldValues, _fieldValues);
    }

    ///<summary>Deserializes the specified element members during deserialization</summary>
    ///<param name="jObject">A <see href="http://www.newtonsoft.com/json/help/html/CreatingJObject.htm">JSON object</see> that should be used to restore CIM members</param>
    ///<param name="settings">Controls the de-serialization process</param>
    ///<remarks>base method should be invoked first</remarks> 
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleArrayMember(_json_property_fieldValues, ref _fieldValues);
    }

    /// <summary>
    /// Deserialize a CIMUniqueValue csharp object from a JSON string
    /// </summary>
    /// <param name="json">A string containing the JSON representation of a CIMUniqueValue instance</param>
    /// <param name="settings">Controls the de-serialization process</param>
    public static CIMUniqueValue FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.FromJson<CIMUniqueValue>(json, settings);
    }

    /// <summary>
    /// Serialize a CIMUniqueValue csharp object to a JSON string
    /// </summary>
    /// <param name="settings">Controls the serialization process</param>
    /// <returns>A string containing the JSON representation of a CIMUniqueValue instance</returns> 
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Clone a CIMUniqueValue csharp object using Json serialization
    /// </summary>
    /// <returns>A deep copy of a CIMUniqueValue object</returns>
    public CIMUniqueValue Clone()
    {
      // Deep copy by JSON round trip; the clone holds a new FieldValues array, not the original
      // reference.
      return ProJsonUtils.Clone<CIMUniqueValue>(this);
    }

    #endregion

    #region Binary Serialization
    /// <summary>
    /// Restore object state during deserialize
    /// </summary>
    /// <param name="reader">Deserialization reader</param>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // Must stay in the same position as the WriteSimpleArray call in Serialize, since the binary
      // stream carries no field names.
      _fieldValues = BinaryUtil.ReadStringArray(reader);
    }

    /// <summary>
    /// Save object state during serialize
    /// </summary>
    /// <param name="writer">Serialization writer</param>
    /// <param name="writeCLSID">Write the CIM CLSID flag</param>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Callers embedding this object inside another pass false to avoid writing the class id
      // twice.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteSimpleArray(_fieldValues, writer);
    }

    #endregion

    #region Private Members

    private string[] _fieldValues;

    #endregion
  }
}
