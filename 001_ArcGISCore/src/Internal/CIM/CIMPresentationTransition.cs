using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System;
using System.IO;
using ArcGIS.Core.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// A Presentation Transition defines how one page transitions to another in the presentation; 
  /// </summary>
  /// <remarks>
  /// The transition duration is specified in seconds and the type is the type of transition e.g. swipe from right to left, fade etc.
  /// </remarks>
  public class CIMPresentationTransition : CIMObject
  {
    #region XML element names
    private const string _xml_element_Duration = "Duration";
    private const string _xml_element_TransitionType = "TransitionType";
    #endregion

    #region JSON property names
    private const string _json_property_duration = "duration";
    private const string _json_property_transitionType = "transitionType";
    #endregion

    /// <summary>
    /// Both defaults are zero: duration 0 and TransitionType None (value 0). A new transition
    /// therefore has no length and switches pages instantly.
    /// </summary>
    private double _duration = default(double);
    private PresentationTransitionType _transitionType = default(PresentationTransitionType);

    #region CimObject overrides
    /// <summary>
    /// Identifies this class in the binary stream. It is written once, by the outermost Serialize
    /// call.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{517A55BD-0A8B-4271-BFB4-02DED2F32AC2}");

    #region XML

    /// <summary>
    /// Reads the xml from the reader and creates the object instance and sets its properties
    /// </summary>
    /// <param name="reader">The xml reader</param>
    /// <returns>true if the element was read; false otherwise</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Duration)
      {
        _duration = reader.ReadBasicElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_TransitionType)
      {
        _transitionType = reader.ReadBasicElement<PresentationTransitionType>();
        return true;
      }

      return false;
    }

    /// <summary>
    /// Writes the class members to the xml
    /// </summary>
    /// <param name="writer">The xml writer</param>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);

      writer.WriteElement(_xml_element_Duration, _duration, false);
      writer.WriteElement(_xml_element_TransitionType, _transitionType, false);
    }
    #endregion

    #region JSON

    /// <summary>
    /// Serializes the members of this object to a json object
    /// </summary>
    /// <param name="jObject">The Json object to add members to. Use the extension function ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions.AddProperty to add members to the Json object </param>
    /// <param name="settings">The json serialization settings</param>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // The 0 matches the field's default.
      jObject.AddValueProperty(_json_property_duration, _duration, 0);
      // This is written every time as the member name, even for None. Renaming a
      // PresentationTransitionType member changes the JSON output.
      jObject[_json_property_transitionType] = _transitionType.ToString();
    }

    /// <summary>
    /// Deserializes the members of this object from a json object
    /// </summary>
    /// <param name="jObject">The Json object to read members from. Use the extension functions like JObject.TryGetString to read members form the Json object </param>
    /// <param name="settings">The json deserialization settings </param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_duration, ref _duration);
      jObject.TrySetEnumMember(_json_property_transitionType, ref _transitionType);
    }

    /// <summary>
    /// Creates the CIM object instance from its json string representation
    /// </summary>
    /// <param name="json">The json string representation. </param>
    /// <param name="settings">Settings to be used while deserializing from Json. The default is CIM_v3Defaults that can be found in the DeserializationSettings class</param>
    /// <returns>The CIM object instance from the json string</returns>
    public static CIMPresentationTransition FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMPresentationTransition>(json, settings) as CIMPresentationTransition;
    }

    /// <summary>
    /// Serializes the CIM object instance to a json string.
    /// </summary>
    /// <param name="settings">Settings to be used while serializing to Json. The default is JsonUtils.CimVersion</param>
    /// <returns>The json representation of the CIM object that this function is being called on</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Creates a new deep copy of the CIM object that this function is being called on
    /// </summary>
    /// <returns>The deep copy</returns>
    public CIMPresentationTransition Clone()
    {
      return JsonUtils.Clone(this);
    }
    #endregion

    #region Binary

    /// <summary>
    /// Deserializes the object's members from the specified binary reader
    /// </summary>
    /// <param name="reader">The binary reader</param>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // The order must match Serialize: an 8-byte double, then a 4-byte int, for 12 bytes after
      // the base fields.
      _duration = reader.ReadDouble();
      // This is an unchecked cast, so an unknown int becomes a PresentationTransitionType value
      // with no named member.
      _transitionType = (PresentationTransitionType)reader.ReadInt32();
    }

    /// <summary>
    /// Serializes the object members to the specified binary writer
    /// </summary>
    /// <param name="writer">The binary writer</param>
    /// <param name="writeCLSID">If true then the CLSID of the object will also be written</param>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);

      writer.Write(_duration);
      // Stored as the numeric value, so Swipe is 1 and Fade is 2 in the stream. Renumbering the
      // enum changes the meaning of stored data.
      writer.Write(Convert.ToInt32(_transitionType));
    }
    #endregion
    #endregion

    #region Properties

    /// <summary>
    /// How long the transition lasts for in seconds.
    /// </summary>
    public double Duration
    {
      get
      {
        return _duration;
      }

      set
      {
        // The duration is in seconds. For example, 1.5 with Fade fades over one and a half
        // seconds. Any value is stored as given.
        _duration = value;
        RaisePropertyChanged(_xml_element_Duration);
      }
    }

    /// <summary>
    /// The type of transition, e.g. Swipe or Fade
    /// </summary>
    public PresentationTransitionType TransitionType
    {
      get
      {
        return _transitionType;
      }

      set
      {
        _transitionType = value;
        RaisePropertyChanged(_xml_element_TransitionType);
      }
    }
    #endregion
  }
}
