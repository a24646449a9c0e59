/*
 * Holds the shared state of a link chart filter and moves it through XML, JSON and a binary
 * stream, with the base CIM object's members handled first in each form. Each form goes over the
 * same ten members in one order. The binary form depends on that order, while the XML and JSON
 * readers match by name. Setters raise change notifications keyed by the XML element names, so
 * those constants also serve as property-change keys.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// The base of the filters of a link chart: its ID and name, whether it is on and excludes or
  /// keeps what it matches, the stage and scope it filters in, the entities or relationships it
  /// targets and the values it matches (listed, or in the value set its URI names).
  /// </summary>
  public abstract class CIMLinkChartFilter : CIMObject
  {
    /// <summary>
    /// This id is written ahead of the members when Serialize(BinaryWriter) is asked to write a
    /// class id.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid(711297363, 31804, 17913, 142, 249, 129, 162, 66, 199, 200, 197);

    private const string _xml_element_ID = "ID";
    private const string _xml_element_Name = "Name";
    private const string _xml_element_Description = "Description";
    private const string _xml_element_Enabled = "Enabled";
    private const string _xml_element_IsExclusion = "IsExclusion";
    private const string _xml_element_FilterStage = "FilterStage";
    private const string _xml_element_FilterType = "FilterType";
    private const string _xml_element_FilterScope = "FilterScope";
    private const string _xml_element_TargetIds = "TargetIds";
    private const string _xml_element_ValueSetURI = "ValueSetURI";
    private const string _json_property_iD = "iD";
    private const string _json_property_name = "name";
    private const string _json_property_description = "description";
    private const string _json_property_enabled = "enabled";
    private const string _json_property_isExclusion = "isExclusion";
    private const string _json_property_filterStage = "filterStage";
    private const string _json_property_filterType = "filterType";
    private const string _json_property_filterScope = "filterScope";
    private const string _json_property_targetIds = "targetIds";
    private const string _json_property_valueSetURI = "valueSetURI";

    private string _iD;
    private string _name;
    private string _description;
    /// <summary>
    /// The only field that starts at something other than its type's default: a newly made filter
    /// is enabled, and an XML element named Enabled replaces the value only when it is read.
    /// </summary>
    private bool _enabled = true;
    private bool _isExclusion;
    private LinkChartFilterStage _filterStage;
    private LinkChartFilterType _filterType;
    private LinkChartFilterScope _filterScope;
    private string[] _targetIds;
    private string _valueSetURI;

    /// <summary>
    /// Each setter stores the value first and then raises the notification named by the XML element
    /// constant, so listeners see the new value.
    /// </summary>
    public string ID
    {
      get => _iD;
      set
      {
        _iD = value;
        RaisePropertyChanged(_xml_element_ID);
      }
    }

    public string Name
    {
      get => _name;
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    public string Description
    {
      get => _description;
      set
      {
        _description = value;
        RaisePropertyChanged(_xml_element_Description);
      }
    }

    public bool Enabled
    {
      get => _enabled;
      set
      {
        _enabled = value;
        RaisePropertyChanged(_xml_element_Enabled);
      }
    }

    public bool IsExclusion
    {
      get => _isExclusion;
      set
      {
        _isExclusion = value;
        RaisePropertyChanged(_xml_element_IsExclusion);
      }
    }

    public LinkChartFilterStage FilterStage
    {
      get => _filterStage;
      set
      {
        _filterStage = value;
        RaisePropertyChanged(_xml_element_FilterStage);
      }
    }

    public LinkChartFilterType FilterType
    {
      get => _filterType;
      set
      {
        _filterType = value;
        RaisePropertyChanged(_xml_element_FilterType);
      }
    }

    public LinkChartFilterScope FilterScope
    {
      get => _filterScope;
      set
      {
        _filterScope = value;
        RaisePropertyChanged(_xml_element_FilterScope);
      }
    }

    public string[] TargetIds
    {
      get => _targetIds;
      set
      {
        _targetIds = value;
        RaisePropertyChanged(_xml_element_TargetIds);
      }
    }

    public string ValueSetURI
    {
      get => _valueSetURI;
      set
      {
        _valueSetURI = value;
        RaisePropertyChanged(_xml_element_ValueSetURI);
      }
    }

    /// <summary>
    /// Base elements are matched first, then one name test per member; each test consumes its
    /// element and returns true. False means the name is unknown. Elements may come in any order,
    /// and a repeated element keeps the last value read.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_ID)
      {
        _iD = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Description)
      {
        _description = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Enabled)
      {
        _enabled = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_IsExclusion)
      {
        _isExclusion = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_FilterStage)
      {
        _filterStage = reader.ReadBasicElement<LinkChartFilterStage>();
        return true;
      }
      if (reader.Name == _xml_element_FilterType)
      {
        _filterType = reader.ReadBasicElement<LinkChartFilterType>();
        return true;
      }
      if (reader.Name == _xml_element_FilterScope)
      {
        _filterScope = reader.ReadBasicElement<LinkChartFilterScope>();
        return true;
      }
      if (reader.Name == _xml_element_TargetIds)
      {
        _targetIds = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ValueSetURI)
      {
        _valueSetURI = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }

    /// <summary>
    /// All ten elements are written after the base's, in the order the fields are declared.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ID, _iD, false);
      writer.WriteElement(_xml_element_Name, _name, false);
      writer.WriteElement(_xml_element_Description, _description, false);
      writer.WriteElement(_xml_element_Enabled, _enabled, false);
      writer.WriteElement(_xml_element_IsExclusion, _isExclusion, false);
      writer.WriteElement(_xml_element_FilterStage, _filterStage, false);
      writer.WriteElement(_xml_element_FilterType, _filterType, false);
      writer.WriteElement(_xml_element_FilterScope, _filterScope, false);
      writer.WriteArrayElement(_xml_element_TargetIds, _targetIds, false);
      writer.WriteElement(_xml_element_ValueSetURI, _valueSetURI, false);
    }

    /// <summary>
    /// The strings go through the overload that takes a bool, the two flags through the one that
    /// also takes settings, and the three enums are written by name through ToString rather than as
    /// numbers.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_iD, _iD, true);
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddValueProperty(_json_property_description, _description, true);
      jObject.AddValueProperty(_json_property_enabled, _enabled, true, settings);
      jObject.AddValueProperty(_json_property_isExclusion, _isExclusion, true, settings);
      jObject[_json_property_filterStage] = _filterStage.ToString();
      jObject[_json_property_filterType] = _filterType.ToString();
      jObject[_json_property_filterScope] = _filterScope.ToString();
      jObject.AddSimpleArrayProperty(_json_property_targetIds, _targetIds);
      jObject.AddValueProperty(_json_property_valueSetURI, _valueSetURI, true);
    }

    /// <summary>
    /// Each member is read from its camel-cased property after the base members. The enum type
    /// arguments are inferred from the ref fields.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember<string>(_json_property_iD, ref _iD);
      jObject.TrySetSimpleMember<string>(_json_property_name, ref _name);
      jObject.TrySetSimpleMember<string>(_json_property_description, ref _description);
      jObject.TrySetSimpleMember<bool>(_json_property_enabled, ref _enabled);
      jObject.TrySetSimpleMember<bool>(_json_property_isExclusion, ref _isExclusion);
      jObject.TrySetEnumMember(_json_property_filterStage, ref _filterStage);
      jObject.TrySetEnumMember(_json_property_filterType, ref _filterType);
      jObject.TrySetEnumMember(_json_property_filterScope, ref _filterScope);
      jObject.TrySetSimpleArrayMember(_json_property_targetIds, ref _targetIds);
      jObject.TrySetSimpleMember<string>(_json_property_valueSetURI, ref _valueSetURI);
    }

    /// <summary>
    /// The binary layout after the base part is: three strings, two variant bools, three 32-bit
    /// enum values, a string array, then the URI string. Nothing in the stream names the fields, so
    /// this must match Serialize(BinaryWriter) field for field. A member added on one side only
    /// would shift every later read.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _iD = BinaryUtil.ReadString(reader);
      _name = BinaryUtil.ReadString(reader);
      _description = BinaryUtil.ReadString(reader);
      // The flags are read with ReadVariantBool, to match the WriteVariantBool calls on the
      // writing side.
      _enabled = reader.ReadVariantBool();
      _isExclusion = reader.ReadVariantBool();
      // Casting an Int32 to the enum never throws, so a stored value with no named member is kept
      // as that number.
      _filterStage = (LinkChartFilterStage)reader.ReadInt32();
      _filterType = (LinkChartFilterType)reader.ReadInt32();
      _filterScope = (LinkChartFilterScope)reader.ReadInt32();
      _targetIds = BinaryUtil.ReadStringArray(reader);
      _valueSetURI = BinaryUtil.ReadString(reader);
    }

    /// <summary>
    /// With writeCLSID true, the stream starts with this class's id. The base is passed false, so
    /// it adds no id of its own before the base members.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(_iD, writer);
      BinaryUtil.WriteString(_name, writer);
      BinaryUtil.WriteString(_description, writer);
      BinaryUtil.WriteVariantBool(_enabled, writer);
      BinaryUtil.WriteVariantBool(_isExclusion, writer);
      // Convert.ToInt32 gives each enum's underlying integer, the value the reader casts back.
      writer.Write(Convert.ToInt32(_filterStage));
      writer.Write(Convert.ToInt32(_filterType));
      writer.Write(Convert.ToInt32(_filterScope));
      // The target ids go through the general simple array writer. ReadStringArray reads them back
      // at the same place in the stream.
      BinaryUtil.WriteSimpleArray(_targetIds, writer);
      BinaryUtil.WriteString(_valueSetURI, writer);
    }
  }
}
