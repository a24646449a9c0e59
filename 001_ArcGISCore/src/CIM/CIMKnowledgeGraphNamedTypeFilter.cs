/*
 * Defines knowledge graph named type filters, which move through XML, JSON and a binary stream.
 * Each form handles the base class's members first and then this class's own members, in a fixed
 * order. The abstract filter holds whether a named type is included or excluded, and that type's
 * name. The instances subclass adds an array of instance ids of any type. Setters raise change
 * notifications keyed by the XML element names.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Includes or excludes a named type of a knowledge graph in a sub-graph.
  /// </summary>
  public abstract class CIMKnowledgeGraphNamedTypeFilter : CIMObject
  {
    internal static Guid CLSID { get; } = new Guid(3106195060u, 8445, 20194, 151, 145, 42, 103, 162, 137, 68, 156);

    private const string _xml_element_FilterType = "FilterType";
    private const string _xml_element_NamedType = "NamedType";
    private const string _json_property_filterType = "filterType";
    private const string _json_property_namedType = "namedType";

    private KGFilterType _filterType;
    private string _namedType;

    /// <summary>Whether the named type is included or excluded.</summary>
    public KGFilterType FilterType
    {
      get { return _filterType; }
      set { _filterType = value; RaisePropertyChanged(_xml_element_FilterType); }
    }

    /// <summary>The name of the entity or relationship type.</summary>
    public string NamedType
    {
      get { return _namedType; }
      set { _namedType = value; RaisePropertyChanged(_xml_element_NamedType); }
    }

    /// <summary>
    /// Base elements are matched first. Each known name consumes its element and returns true;
    /// false is returned for any name that neither level knows.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_FilterType)
      {
        _filterType = XmlReaderExtensions.ReadBasicElement<KGFilterType>(reader);
        return true;
      }
      if (reader.Name == _xml_element_NamedType)
      {
        _namedType = XmlReaderExtensions.ReadBasicElement<string>(reader);
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteElement<KGFilterType>(writer, _xml_element_FilterType, _filterType, false);
      XmlWriterExtensions.WriteElement<string>(writer, _xml_element_NamedType, _namedType, false);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The filter type is written as its enum member name through ToString, not as a number.
      jObject[_json_property_filterType] = _filterType.ToString();
      SharedJObjectExtensions.AddValueProperty(jObject, _json_property_namedType, _namedType, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetEnumMember<KGFilterType>(jObject, _json_property_filterType, ref _filterType);
      JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_namedType, ref _namedType);
    }

    /// <summary>
    /// The enum is read as a 32-bit integer and the name as a string whose length prefix is a
    /// character count, matching Serialize(BinaryWriter). Casting an integer to the enum never
    /// throws, so a value with no named member is kept as that number.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _filterType = (KGFilterType)reader.ReadInt32();
      _namedType = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
    }

    /// <summary>
    /// writeCLSID is passed on to the base unchanged. Then the type is written as an Int32 and the
    /// name with a character-count length, in the order the reader expects.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, writeCLSID);
      writer.Write((int)_filterType);
      BinaryUtil.WriteString(_namedType, writer, BinaryUtil.StringSizeType.CharacterCount);
    }
  }

  /// <summary>
  /// Filters the instances of a named type with the given ids.
  /// </summary>
  public class CIMKnowledgeGraphNamedTypeFilterByInstances : CIMKnowledgeGraphNamedTypeFilter
  {
    // Placeholder class id (name-based): the native id of this class is not given in the code.
    internal static new Guid CLSID { get; } = PlaceholderGuid.For("ArcGIS.Core.CIM.CIMKnowledgeGraphNamedTypeFilterByInstances");

    private const string _xml_element_InstancesIDs = "InstancesIDs";
    private const string _json_property_instancesIDs = "instancesIDs";

    /// <summary>
    /// The ids are untyped objects, so one filter can hold ids of mixed types. XML reads them as an
    /// any-type array and the binary form as a variant array.
    /// </summary>
    private object[] _instancesIDs;

    /// <summary>The ids of the instances.</summary>
    public object[] InstancesIDs
    {
      get { return _instancesIDs; }
      set { _instancesIDs = value; RaisePropertyChanged(_xml_element_InstancesIDs); }
    }

    /// <summary>
    /// Same base-first matching as the base filter, with InstancesIDs the only new name.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_InstancesIDs)
      {
        _instancesIDs = XmlReaderExtensions.ReadAnyTypeArrayElement(reader);
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      XmlWriterExtensions.WriteArrayElement<object>(writer, _xml_element_InstancesIDs, _instancesIDs);
    }

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      SharedJObjectExtensions.AddSimpleArrayProperty(jObject, _json_property_instancesIDs, _instancesIDs);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      JsonUtils.TrySetSimpleArrayMember<object>(jObject, _json_property_instancesIDs, ref _instancesIDs);
    }

    /// <summary>
    /// The id array is read after all the base members, the order in which Serialize(BinaryWriter)
    /// writes it.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);
      _instancesIDs = BinaryUtil.ReadVariantArray(reader);
    }

    /// <summary>
    /// writeCLSID is passed to the base unchanged, and the id array is written last.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      base.Serialize(writer, writeCLSID);
      BinaryUtil.WriteSimpleArray(_instancesIDs, writer);
    }
  }
}
