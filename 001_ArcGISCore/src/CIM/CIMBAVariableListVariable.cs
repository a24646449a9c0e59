/*
 * Describes one predefined variable as an array of alias names and an array of value types, and
 * persists both arrays through XML, JSON and binary the same way as the list that contains it.
 * Setters store the array reference and raise a change notification keyed by the XML element name.
 * The readers assign the fields directly, without notifications. Each format defers to the
 * CIMObject base first and then handles the two arrays.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A predefined variable
  /// </summary>
  public class CIMBAVariableListVariable
     : CIMObject
  {
    #region XML Element and Json Property Names

    internal const string _xml_element_Names = "Names";
    internal const string _xml_element_ValueTypes = "ValueTypes";

    internal const string _json_property_names = "names";
    internal const string _json_property_valueTypes = "valueTypes";

    #endregion

    #region Private Members

    /// <summary>
    /// Both arrays start null and are serialized independently, and nothing here ties their lengths
    /// together.
    /// </summary>
    private string[] _names;
    private BAVariableListValueType[] _valueTypes;

    #endregion

    #region Properties

    /// <summary>
    /// Array of names. You can specify multiple names (English, French) as aliases for this same variable.
    /// </summary>
    public string[] Names
    {
      get { return _names; }
      set { _names = value; RaisePropertyChanged(_xml_element_Names); }
    }

    /// <summary>
    /// Array of value types
    /// </summary>
    public BAVariableListValueType[] ValueTypes
    {
      get { return _valueTypes; }
      set { _valueTypes = value; RaisePropertyChanged(_xml_element_ValueTypes); }
    }
    #endregion

    #region Deserialization

    /// <summary>
    /// This gives the base the first look, then returns true for the two array elements it knows
    /// and false for anything else.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Names)
      {
        _names = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ValueTypes)
      {
        // The enum values are read with the same simple-array helper used for the string names.
        _valueTypes = reader.ReadCIMSimpleArrayElement<BAVariableListValueType>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteArrayElement(_xml_element_Names, _names);
      writer.WriteArrayElement(_xml_element_ValueTypes, _valueTypes);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddSimpleArrayProperty(_json_property_names, _names);
      // The value types go through the enum-array helper, while the names use the plain
      // simple-array helper.
      jObject.AddEnumArrayProperty(_json_property_valueTypes, _valueTypes);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleArrayMember(_json_property_names, ref _names);
      jObject.TrySetEnumArrayMember(_json_property_valueTypes, ref _valueTypes);
    }

    #endregion

    #region JSON Serialization Utilities

    public static ArcGIS.Core.CIM.CIMBAVariableListVariable FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return json.FromJson<ArcGIS.Core.CIM.CIMBAVariableListVariable>(settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public ArcGIS.Core.CIM.CIMBAVariableListVariable Clone()
    {
      return ProJsonUtils.Clone<ArcGIS.Core.CIM.CIMBAVariableListVariable>(this);
    }
    #endregion

    #region Public Constructors

    public CIMBAVariableListVariable()
    {
    }
    #endregion

    #region Deserialization, Serialization

    internal static Guid CLSID { get; } = new Guid(0x7416096D, 0x9CEA, 0x420B, 0x97, 0x13, 0xA6, 0xB8, 0x9C, 0xC6, 0x09, 0x3A);

    /// <summary>
    /// This reads the names and then the value types, the order Serialize writes them. The CLSID is
    /// not read here and must already have been consumed.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _names = BinaryUtil.ReadStringArray(reader);
      BinaryUtil.ReadEnumArray(ref _valueTypes, reader);
    }

    /// <summary>
    /// The CLSID is emitted only when writeCLSID is true, and false is passed to the base, so a
    /// single GUID comes before the fields.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteSimpleArray(_names, writer);
      BinaryUtil.WriteEnumArray(_valueTypes, writer);
    }
    #endregion
  }
}
