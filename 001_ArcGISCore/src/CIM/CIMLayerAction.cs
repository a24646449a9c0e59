/*
 * Holds a named layer action made of an array of activities and an array of conditions. It moves
 * those three values between the object and three serialized forms: XML elements, JSON properties
 * and a binary stream. Every read and write method handles the base CIMObject part first and then
 * Name, Activities and Conditions, in that order, and the binary pair depends on that order
 * matching exactly. Property setters store the value and raise a change notification keyed by the
 * XML element name.
 */
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  [System.Obsolete("CIMLayerAction is deprecated at 3.4. ")]
  public class CIMLayerAction : CIMObject
  {
    #region Constructors
    public CIMLayerAction()
    {
    }
    #endregion

    #region Internal Members
    /// <summary>
    /// Type identifier that Serialize writes as a GUID ahead of the fields, but only when it is
    /// called with writeCLSID true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(3147157921U, 44938, 18917, 140, 201, 123, 188, 195, 94, 18, 60);
    #endregion

    #region Private Members
    private const string _xml_element_Name = @"Name";
    private const string _xml_element_Activities = @"Activities";
    private const string _xml_element_Conditions = @"Conditions";

    private const string _json_property_name = @"name";
    private const string _json_property_activities = @"activities";
    private const string _json_property_conditions = @"conditions";

    private string _name;
    private CIMActivity[] _activities;
    private CIMCondition[] _conditions;
    #endregion

    #region Public Properties
    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        // The notification name is the XML element constant rather than a nameof, so renaming the
        // constant changes what listeners receive.
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    public CIMActivity[] Activities
    {
      get { return _activities; }
      set
      {
        // The array reference is stored as given, so later changes to its elements also change
        // this object and raise no notification.
        _activities = value;
        RaisePropertyChanged(_xml_element_Activities);
      }
    }

    public CIMCondition[] Conditions
    {
      get { return _conditions; }
      set
      {
        _conditions = value;
        RaisePropertyChanged(_xml_element_Conditions);
      }
    }
    #endregion

    #region XML
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      // reader.Name is the qualified name, so only unprefixed elements match these constants. A
      // false result tells the caller the element was not consumed here.
      var localName = reader.Name;
      if (localName == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      else if (localName == _xml_element_Activities)
      {
        _activities = reader.ReadCIMArrayElement<CIMActivity>();
        return true;
      }
      else if (localName == _xml_element_Conditions)
      {
        _conditions = reader.ReadCIMArrayElement<CIMCondition>();
        return true;
      }
      else
        return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteArrayElement(_xml_element_Activities, _activities);
      writer.WriteArrayElement(_xml_element_Conditions, _conditions);
    }
    #endregion

    #region JSON
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_name, _name, skipNullOrEmptyValue: false);
      jObject.AddCIMObjectArrayProperty(_json_property_activities, _activities, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_conditions, _conditions, settings);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetCIMObjectArrayMember(_json_property_activities, ref _activities, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_conditions, ref _conditions, settings);
    }

    //Returning a concrete type here because we don't want to expose the JObject outside of CIM
    public static CIMLayerAction FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<CIMLayerAction>(settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMLayerAction Clone() { return ProJsonUtils.Clone<CIMLayerAction>(this); }
    #endregion

    #region Binary
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // Fields are read in exactly the order Serialize writes them, after the base fields. No GUID
      // is read here, so the stream must already be positioned past it.
      _name = (string)BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.ReadCIMObjectArray(ref _activities, reader);
      BinaryUtil.ReadCIMObjectArray(ref _conditions, reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // Only the outermost call writes the GUID. Base is called with false so that the base class
      // does not put a second identifier in front of its own fields.
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteCIMObjectArray(_activities, writer);
      BinaryUtil.WriteCIMObjectArray(_conditions, writer);
    }
    #endregion
  }

}
