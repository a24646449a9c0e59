/*
 * Holds three values for a network entity: an untyped identifier, an entity type name and a
 * property filter predicate. Each property setter raises a change notification using the field's
 * XML element name. The same three fields are read and written in XML, JSON and binary form. Each
 * reader and writer calls the base class first, then handles this class's fields in the fixed
 * order ID, EntityTypeName, PropertyFilterPredicate.
 */
using System.Xml.Serialization;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  /// <summary>Represents the connectable feature class and property filter of a network.</summary>
  public class CIMFilteredFindPathsEntity: CIMObject
  {
    #region cached element/member names
    /// <summary>
    /// These names are used both as XML tags and as the names passed with property-change
    /// notifications, so renaming one affects both.
    /// </summary>
    private const string _xml_element_ID = @"ID";
    private const string _xml_element_EntityTypeName = @"EntityTypeName";
    private const string _xml_element_PropertyFilterPredicate = @"PropertyFilterPredicate";
    #endregion
    #region cached JSON property names
    /// <summary>
    /// JSON uses camel-cased keys that differ from the XML tags. Changing either set would stop
    /// previously saved data from matching these fields.
    /// </summary>
    private const string _json_property_iD = @"iD";
    private const string _json_property_entityTypeName = @"entityTypeName";
    private const string _json_property_propertyFilterPredicate = @"propertyFilterPredicate";
    #endregion

    #region Public CIM Properties

    /// <summary>Gets or sets the unique identifier for the feature class to use. </summary>
    public object ID
    {
      get => _iD;
      set
      {
        _iD = value;
        // The notification is raised after the field is assigned, so listeners read the new value.
        RaisePropertyChanged(_xml_element_ID);
      }
    }

    /// <summary>Gets or sets the name of the entity type to evaluate.</summary>
    public string EntityTypeName
    {
      get => _entityTypeName;
      set
      {
        _entityTypeName = value;
        RaisePropertyChanged(_xml_element_EntityTypeName);
      }
    }

    /// <summary>Gets or sets the property filter predicate.</summary>
    public string PropertyFilterPredicate
    {
      get => _propertyFilterPredicate;
      set
      {
        _propertyFilterPredicate = value;
        RaisePropertyChanged(_xml_element_PropertyFilterPredicate);
      }
    }

    #endregion

    #region Protected XML read/write methods

    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      // The base class gets the first chance to claim the current element. Returning false for an
      // unrecognised name lets the caller deal with that element.
      if (base.ReadXmlElement(reader))
        return true;
      if (reader.Name == _xml_element_ID)
      {
        // ID is read as object because its stored type is not fixed to a single kind.
        _iD = reader.ReadBasicElement<object>();
        return true;
      }
      if (reader.Name == _xml_element_EntityTypeName)
      {
        _entityTypeName = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_PropertyFilterPredicate)
      {
        _propertyFilterPredicate = reader.ReadBasicElement<string>();
        return true;
      }
      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_ID, _iD, false);
      writer.WriteElement(_xml_element_EntityTypeName, _entityTypeName, false);
      writer.WriteElement(_xml_element_PropertyFilterPredicate, _propertyFilterPredicate, false);
    }

    #endregion

    #region Protected JSON (De)Serialization methods
    
    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      // ID goes through the object-property helper because it may hold any type, while the two
      // strings use the value-property helper.
      jObject.AddObjectProperty(_json_property_iD, _iD);
      jObject.AddValueProperty(_json_property_entityTypeName, _entityTypeName, true);
      jObject.AddValueProperty(_json_property_propertyFilterPredicate, _propertyFilterPredicate, true);
    }

    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetObjectMember(_json_property_iD, ref _iD);
      jObject.TrySetSimpleMember(_json_property_entityTypeName, ref _entityTypeName);
      jObject.TrySetSimpleMember(_json_property_propertyFilterPredicate, ref _propertyFilterPredicate);
    }

    #endregion

    #region Static (De)Serialization methods

    /// <summary>Deserialize from JSON.</summary>
    public static CIMFilteredFindPathsEntity FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMFilteredFindPathsEntity>(json, settings);
    }

    /// <summary>
    /// Serialize as JSON.
    /// </summary>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Returns a new deep clone of this CIMFilteredFindPathsEntity
    /// </summary>
    public CIMFilteredFindPathsEntity Clone()
    {
      return ProJsonUtils.Clone<CIMFilteredFindPathsEntity>(this);
    }

    #endregion

    #region BinaryDeserialization
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // The fields must be read in exactly the order Serialize writes them (variant, then two
      // character-count strings), or every later value is misread.
      _iD = reader.ReadVariant(BinaryUtil.VariantFlags.Default);
      _entityTypeName = reader.ReadString(ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      _propertyFilterPredicate = reader.ReadString(ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The type GUID is written once, ahead of all fields. Passing false to the base stops the
      // base class from writing its own tag, so each object carries a single GUID.
      if(writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteVariant(_iD, writer, BinaryUtil.VariantFlags.Default);
      BinaryUtil.WriteString(this._entityTypeName, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(this._propertyFilterPredicate, writer, ArcGIS.Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
    }
    #endregion

    ///<summary>CLSID is used to maintain type safety when working directly with the binary data and is not intended for general use</summary>
    internal static System.Guid CLSID { get; } = new(1521486459, (short)1153, (short)17412, 178, 127, 107, 31, 70, 235, 122, 93);

    #region Private Fields
    
    /// <summary>
    /// Kept as object so it can round-trip through the variant encoding in the binary format and
    /// the object-property helpers in JSON.
    /// </summary>
    private object _iD;
    private string _entityTypeName;
    private string _propertyFilterPredicate;
    
    #endregion
  }
}
