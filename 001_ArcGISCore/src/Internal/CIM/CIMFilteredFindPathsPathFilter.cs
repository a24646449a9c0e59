/*
 * Describes one path filter entry of the find-paths configuration: an ID of any type, an item type
 * name, an item type enum, a filter type and a property filter predicate. Properties raise change
 * notifications named after their XML elements. Each field is read and written under one XML
 * element name and one camel-case JSON key, always after the base class. Unlike the entity class,
 * it also has a static CLSID, and it writes its JSON ID only when one is set.
 */
using System;
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMFilteredFindPathsPathFilter : CIMObject
  {
    /// <summary>
    /// A fixed class identifier, created once when the type is first used and visible only inside
    /// the assembly.
    /// </summary>
    internal static System.Guid CLSID { get; } = new Guid(1248764784u, 38089, 17921, 188, 186, 241, 242, 238, 196, 17, 197);

    #region Private fields
    private const string _xml_element_ID = "ID";
    private const string _xml_element_ItemTypeName = "ItemTypeName";
    private const string _xml_element_ItemType = "ItemType";
    private const string _xml_element_FilterType = "FilterType";
    private const string _xml_element_PropertyFilterPredicate = "PropertyFilterPredicate";
    private const string _json_property_iD = "iD";
    private const string _json_property_itemTypeName = "itemTypeName";
    private const string _json_property_itemType = "itemType";
    private const string _json_property_filterType = "filterType";
    private const string _json_property_propertyFilterPredicate = "propertyFilterPredicate";

    private object _iD;
    private string _itemTypeName;
    /// <summary>
    /// No initializer, so the item type starts at the enum's zero value.
    /// </summary>
    private KGPathFilterItemType _itemType;
    /// <summary>
    /// FilterType starts as Exclude rather than the enum's zero value. A filter built in code
    /// without setting it, or read from XML without a FilterType element, keeps Exclude.
    /// </summary>
    private KGPathFilterType _filterType = KGPathFilterType.Exclude;
    private string _propertyFilterPredicate;
    #endregion

    #region Public properties
    public object ID
    {
      get
      {
        return _iD;
      }
      set
      {
        _iD = value;
        RaisePropertyChanged(_xml_element_ID);
      }
    }

    public string ItemTypeName
    {
      get
      {
        return _itemTypeName;
      }
      set
      {
        _itemTypeName = value;
        RaisePropertyChanged(_xml_element_ItemTypeName);
      }
    }

    public KGPathFilterItemType ItemType
    {
      get
      {
        return _itemType;
      }
      set
      {
        _itemType = value;
        RaisePropertyChanged(_xml_element_ItemType);
      }
    }

    public KGPathFilterType FilterType
    {
      get
      {
        return _filterType;
      }
      set
      {
        _filterType = value;
        RaisePropertyChanged(_xml_element_FilterType);
      }
    }

    public string PropertyFilterPredicate
    {
      get
      {
        return _propertyFilterPredicate;
      }
      set
      {
        _propertyFilterPredicate = value;
        RaisePropertyChanged(_xml_element_PropertyFilterPredicate);
      }
    }
    #endregion

    #region XML
    /// <summary>
    /// Matches the current element by name once the base class declines it; true means consumed,
    /// false means unknown to both.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_ID)
      {
        _iD = reader.ReadBasicElement<object>();
        return true;
      }

      if (reader.Name == _xml_element_ItemTypeName)
      {
        _itemTypeName = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ItemType)
      {
        _itemType = reader.ReadBasicElement<KGPathFilterItemType>();
        return true;
      }

      if (reader.Name == _xml_element_FilterType)
      {
        _filterType = reader.ReadBasicElement<KGPathFilterType>();
        return true;
      }

      if (reader.Name == _xml_element_PropertyFilterPredicate)
      {
        _propertyFilterPredicate = reader.ReadBasicElement<string>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ID, _iD);
      writer.WriteElement(_xml_element_ItemTypeName, _itemTypeName);
      writer.WriteElement(_xml_element_ItemType, _itemType);
      writer.WriteElement(_xml_element_FilterType, _filterType);
      writer.WriteElement(_xml_element_PropertyFilterPredicate, _propertyFilterPredicate);
    }
    #endregion

    #region JSON
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // The iD key is added only when an ID is set, so a null ID leaves the key out; a non-null ID
      // is turned by JToken.FromObject into a token shaped by its value.
      if (_iD != null)
        jObject[_json_property_iD] = JToken.FromObject(_iD);
      jObject.AddValueProperty(_json_property_itemTypeName, _itemTypeName, true);
      // Both enums are written as member names; Deserialize parses them back with the matching
      // enum type.
      jObject[_json_property_itemType] = _itemType.ToString();
      jObject[_json_property_filterType] = _filterType.ToString();
      jObject.AddValueProperty(_json_property_propertyFilterPredicate, _propertyFilterPredicate, true);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      // Each helper gets its field by ref, in the same order Serialize writes the keys.
      jObject.TrySetObjectMember(_json_property_iD, ref _iD);
      jObject.TrySetSimpleMember(_json_property_itemTypeName, ref _itemTypeName);
      jObject.TrySetEnumMember<KGPathFilterItemType>(_json_property_itemType, ref _itemType);
      jObject.TrySetEnumMember<KGPathFilterType>(_json_property_filterType, ref _filterType);
      jObject.TrySetSimpleMember(_json_property_propertyFilterPredicate, ref _propertyFilterPredicate);
    }

    public static CIMFilteredFindPathsPathFilter FromJson(
      string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMFilteredFindPathsPathFilter>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    /// <summary>
    /// Returns a copy typed as this class through JsonUtils.Clone.
    /// </summary>
    public CIMFilteredFindPathsPathFilter Clone()
    {
      return JsonUtils.Clone(this);
    }
  }
}
