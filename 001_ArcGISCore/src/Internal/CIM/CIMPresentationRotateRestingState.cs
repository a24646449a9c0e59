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
  /// A Presentation Map Resting State that repeatedly rotates the map to imitate looking around
  /// </summary>
  public class CIMPresentationRotateRestingState : CIMPresentationMapRestingState
  {
    #region XML element names
    private const string _xml_element_RotationRate = "RotationRate";
    #endregion

    #region JSON property names
    private const string _json_property_rotationRate = "rotationRate";
    #endregion

    /// <summary>
    /// The default of 60 degrees per second is one full turn every 6 seconds (360 / 60). The JSON
    /// Serialize passes the same 60.
    /// </summary>
    private double _rotationRate = 60.0;

    #region CimObject overrides
    /// <summary>
    /// Identifies this class in the binary stream. It is written once, by the outermost Serialize
    /// call.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("{0545C444-D650-4C5A-9387-A745C9ED099C}");

    #region XML

    /// <summary>
    /// Reads the xml from the reader and creates the object instance and sets its properties
    /// </summary>
    /// <param name="reader">The xml reader</param>
    /// <returns>true if the element was read; false otherwise</returns>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Resting-state elements from the base class are tried first. Only RotationRate is handled
      // here, so that name must not also be read by the base.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_RotationRate)
      {
        _rotationRate = reader.ReadBasicElement<double>();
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

      writer.WriteElement(_xml_element_RotationRate, _rotationRate, false);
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

      // The 60 matches the initializer of _rotationRate.
      jObject.AddValueProperty(_json_property_rotationRate, _rotationRate, 60);
    }

    /// <summary>
    /// Deserializes the members of this object from a json object
    /// </summary>
    /// <param name="jObject">The Json object to read members from. Use the extension functions like JObject.TryGetString to read members form the Json object </param>
    /// <param name="settings">The json deserialization settings</param>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      jObject.TrySetSimpleMember(_json_property_rotationRate, ref _rotationRate);
    }

    /// <summary>
    /// Creates the CIM object instance from its json string representation
    /// </summary>
    /// <param name="json">The json string representation. </param>
    /// <param name="settings">Settings to be used while deserializing from Json. Default is CIM_v3Defaults that can be found in DeserializationSettings class</param>
    /// <returns>The CIM object instance from the json string</returns>
    public static CIMPresentationRotateRestingState FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMPresentationRotateRestingState>(json, settings) as CIMPresentationRotateRestingState;
    }

    /// <summary>
    /// Serializes the CIM object instance to a json string.
    /// </summary>
    /// <param name="settings">Settings to be used while serializing to Json. Defaults is JsonUtils.CimVersion</param>
    /// <returns>The json representation of the CIM object that this function is being called on.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    /// <summary>
    /// Creates a new deep copy of the CIM object that this function is being called on
    /// </summary>
    /// <returns>The deep copy</returns>
    public CIMPresentationRotateRestingState Clone()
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

      // This is read right after the base fields, mirroring Serialize, where the rate is the last
      // value written. Anything added later must go after it on both sides.
      _rotationRate = reader.ReadDouble();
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
      // Passing false keeps the base class's CLSID out, so only this class's CLSID precedes the
      // data.
      base.Serialize(writer, false);

      writer.Write(_rotationRate);
    }
    #endregion
    #endregion

    #region Properties

    /// <summary>
    /// The speed at which the map rotates around in degrees per second
    /// </summary>
    public double RotationRate
    {
      get
      {
        return _rotationRate;
      }

      set
      {
        // Any double is accepted. At 0 the map does not turn, and 90 gives a quarter turn per
        // second.
        _rotationRate = value;
        RaisePropertyChanged(_xml_element_RotationRate);
      }
    }
    #endregion
  }
}
