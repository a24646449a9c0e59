/*
 * Abstract condition base that adds one LocationConditionType value to what CIMCondition carries.
 * It threads that value through XML, JSON and binary after the base class's own data, and every
 * concrete subclass inherits this handling. In JSON the value is stored by enum name and in binary
 * by its Int32 number.
 */
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Condition to check if location is within some area
  /// </summary>
  public abstract class CIMLocationCondition : CIMCondition
  {
    #region Private Members
    private const string _xml_element_ConditionType = @"ConditionType";

    private const string _json_property_conditionType = @"conditionType";

    private LocationConditionType _conditionType;
    #endregion

    #region Public Properties
    public LocationConditionType ConditionType
    {
      get { return _conditionType; }
      set
      {
        _conditionType = value;
        RaisePropertyChanged(_xml_element_ConditionType);
      }
    }
    #endregion

    #region XML

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      var localName = reader.Name;
      if (localName == _xml_element_ConditionType)
      {
        _conditionType = reader.ReadBasicElement<LocationConditionType>();
        return true;
      }
      else
        return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ConditionType, _conditionType);
    }

    #endregion

    #region JSON
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject[_json_property_conditionType] = _conditionType.ToString();
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // The name written by ToString in Serialize is read back here, so JSON depends on member
      // names and not their numbers.
      jObject.TrySetEnumMember(_json_property_conditionType, ref _conditionType);
    }
    #endregion

    #region Binary
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // Must come directly after the base fields, matching Serialize. The cast accepts any Int32
      // without checking that it names a member.
      _conditionType = (LocationConditionType)reader.ReadInt32();
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // No CLSID is declared at this level, so writeCLSID is ignored and base is always called
      // with false. Any identifier in front of the data comes from the caller.
      base.Serialize(writer, false);
      writer.Write(System.Convert.ToInt32(_conditionType));
    }
    #endregion
  }
}
