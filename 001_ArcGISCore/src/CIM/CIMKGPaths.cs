/*
 * Holds path data as fourteen separate arrays: two of object values, nine of longs, two of strings
 * and one of doubles. It moves them between memory and three formats: XML elements, JSON
 * properties and a positional binary stream. Each format has a reading method and a writing
 * method. Each of these first delegates to the CIMObject base and then handles the fourteen fields
 * in the same fixed order. Property setters replace a whole array and raise a change notification,
 * while every reader assigns the backing fields directly, so loading raises no notifications. No
 * method here checks that the arrays agree with each other in length or content.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
  public class CIMKGPaths : CIMObject
  {
    public CIMKGPaths()
    {
    }
    #region Xml element names

    /// <summary>
    /// These element names double as the names passed to RaisePropertyChanged, and each one equals
    /// its property name, so renaming a property means changing its constant too or listeners will
    /// see a stale name.
    /// </summary>
    private const string _xml_element_EntitiesUIDs = "EntitiesUIDs";
    private const string _xml_element_EntityTypes = "EntityTypes";
    private const string _xml_element_IndexedEntityTypes = "IndexedEntityTypes";
    private const string _xml_element_RelationshipsGroupsUIDsBuffer = "RelationshipsGroupsUIDsBuffer";
    private const string _xml_element_RelationshipTypes = "RelationshipTypes";
    private const string _xml_element_IndexedRelationshipTypes = "IndexedRelationshipTypes";
    private const string _xml_element_RelationshipsGroupsUIDsEndIndex = "RelationshipsGroupsUIDsEndIndex";
    private const string _xml_element_RelationshipsCosts = "RelationshipsCosts";
    private const string _xml_element_RelationshipsGroupsFrom = "RelationshipsGroupsFrom";
    private const string _xml_element_RelationshipsGroupsTo = "RelationshipsGroupsTo";
    private const string _xml_element_RelationshipsFrom = "RelationshipsFrom";
    private const string _xml_element_RelationshipsTo = "RelationshipsTo";
    private const string _xml_element_PathsBuffer = "PathsBuffer";
    private const string _xml_element_PathsEndIndex = "PathsEndIndex";
    #endregion
    #region Json property names

    /// <summary>
    /// JSON names are the camel-cased forms of the XML names, so the same field is stored under
    /// "PathsBuffer" in XML and "pathsBuffer" in JSON.
    /// </summary>
    private const string _json_property_entitiesUIDs = "entitiesUIDs";
    private const string _json_property_entityTypes = "entityTypes";
    private const string _json_property_indexedEntityTypes = "indexedEntityTypes";
    private const string _json_property_relationshipsGroupsUIDsBuffer = "relationshipsGroupsUIDsBuffer";
    private const string _json_property_relationshipTypes = "relationshipTypes";
    private const string _json_property_indexedRelationshipTypes = "indexedRelationshipTypes";
    private const string _json_property_relationshipsGroupsUIDsEndIndex = "relationshipsGroupsUIDsEndIndex";
    private const string _json_property_relationshipsCosts = "relationshipsCosts";
    private const string _json_property_relationshipsGroupsFrom = "relationshipsGroupsFrom";
    private const string _json_property_relationshipsGroupsTo = "relationshipsGroupsTo";
    private const string _json_property_relationshipsFrom = "relationshipsFrom";
    private const string _json_property_relationshipsTo = "relationshipsTo";
    private const string _json_property_pathsBuffer = "pathsBuffer";
    private const string _json_property_pathsEndIndex = "pathsEndIndex";
    #endregion

    #region Public properties

    /// <summary>
    /// Elements are typed object, which is why this field is read with ReadAnyTypeArrayElement in
    /// XML, TrySetObjectArrayMember in JSON and ReadVariantArray in binary rather than a typed
    /// array helper.
    /// </summary>
    private object[] _entitiesUIDs;
    /// <summary>
    /// The getter hands out the stored array itself, so changing an element through it alters this
    /// object without any PropertyChanged event; only assigning a new array notifies.
    /// </summary>
    public object[] EntitiesUIDs
    {
      get => _entitiesUIDs;
      set
      {
        _entitiesUIDs = value;
        RaisePropertyChanged(_xml_element_EntitiesUIDs);
      }
    }

    private long[] _entityTypes;
    public long[] EntityTypes
    {
      get => _entityTypes;
      set
      {
        _entityTypes = value;
        RaisePropertyChanged(_xml_element_EntityTypes);
      }
    }

    private string[] _indexedEntityTypes;
    public string[] IndexedEntityTypes
    {
      get => _indexedEntityTypes;
      set
      {
        _indexedEntityTypes = value;
        RaisePropertyChanged(_xml_element_IndexedEntityTypes);
      }
    }

    /// <summary>
    /// Like EntitiesUIDs, this holds untyped elements and goes through the object and variant array
    /// paths in every format.
    /// </summary>
    private object[] _relationshipsGroupsUIDsBuffer;
    public object[] RelationshipsGroupsUIDsBuffer
    {
      get => _relationshipsGroupsUIDsBuffer;
      set
      {
        _relationshipsGroupsUIDsBuffer = value;
        RaisePropertyChanged(_xml_element_RelationshipsGroupsUIDsBuffer);
      }
    }

    private long[] _relationshipTypes;
    public long[] RelationshipTypes
    {
      get => _relationshipTypes;
      set
      {
        _relationshipTypes = value;
        RaisePropertyChanged(_xml_element_RelationshipTypes);
      }
    }

    private string[] _indexedRelationshipTypes;
    public string[] IndexedRelationshipTypes
    {
      get => _indexedRelationshipTypes;
      set
      {
        _indexedRelationshipTypes = value;
        RaisePropertyChanged(_xml_element_IndexedRelationshipTypes);
      }
    }

    /// <summary>
    /// Stored as long like the other index and type arrays; the class keeps no link between this
    /// array's values and the length of any other array.
    /// </summary>
    private long[] _relationshipsGroupsUIDsEndIndex;
    public long[] RelationshipsGroupsUIDsEndIndex
    {
      get => _relationshipsGroupsUIDsEndIndex;
      set
      {
        _relationshipsGroupsUIDsEndIndex = value;
        RaisePropertyChanged(_xml_element_RelationshipsGroupsUIDsEndIndex);
      }
    }

    /// <summary>
    /// The only double array, so it is read with ReadCIMSimpleArrayElement&lt;double&gt; in XML and
    /// ReadDoubleArray in binary; changing its element type means changing both readers and the
    /// JSON member type together.
    /// </summary>
    private double[] _relationshipsCosts;
    public double[] RelationshipsCosts
    {
      get => _relationshipsCosts;
      set
      {
        _relationshipsCosts = value;
        RaisePropertyChanged(_xml_element_RelationshipsCosts);
      }
    }

    private long[] _relationshipsGroupsFrom;
    public long[] RelationshipsGroupsFrom
    {
      get => _relationshipsGroupsFrom;
      set
      {
        _relationshipsGroupsFrom = value;
        RaisePropertyChanged(_xml_element_RelationshipsGroupsFrom);
      }
    }

    private long[] _relationshipsGroupsTo;
    public long[] RelationshipsGroupsTo
    {
      get => _relationshipsGroupsTo;
      set
      {
        _relationshipsGroupsTo = value;
        RaisePropertyChanged(_xml_element_RelationshipsGroupsTo);
      }
    }

    private long[] _relationshipsFrom;
    public long[] RelationshipsFrom
    {
      get => _relationshipsFrom;
      set
      {
        _relationshipsFrom = value;
        RaisePropertyChanged(_xml_element_RelationshipsFrom);
      }
    }

    private long[] _relationshipsTo;
    public long[] RelationshipsTo
    {
      get => _relationshipsTo;
      set
      {
        _relationshipsTo = value;
        RaisePropertyChanged(_xml_element_RelationshipsTo);
      }
    }

    private long[] _pathsBuffer;
    public long[] PathsBuffer
    {
      get => _pathsBuffer;
      set
      {
        _pathsBuffer = value;
        RaisePropertyChanged(_xml_element_PathsBuffer);
      }
    }

    private long[] _pathsEndIndex;
    public long[] PathsEndIndex
    {
      get => _pathsEndIndex;
      set
      {
        _pathsEndIndex = value;
        RaisePropertyChanged(_xml_element_PathsEndIndex);
      }
    }
    #endregion
    #region XML

    /// <summary>
    /// Called once per child element; returning true tells the caller the element was consumed,
    /// false that this class and its bases do not recognise it.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // Base elements are tried first, so an inherited element name is handled there and never
      // reaches the checks below.
      if (base.ReadXmlElement(reader))
        return true;
      // Names are compared with exact, case-sensitive equality: an element named "PathsBuffer"
      // fails the first thirteen tests and fills _pathsBuffer, while "pathsBuffer" matches none
      // and falls through to return false.
      if (reader.Name == _xml_element_EntitiesUIDs)
      {
        // Assigns the field directly, bypassing the setter, so no change notification fires while
        // loading.
        _entitiesUIDs = reader.ReadAnyTypeArrayElement();
        return true;
      }
      if (reader.Name == _xml_element_EntityTypes)
      {
        _entityTypes = reader.ReadCIMSimpleArrayElement<long>();
        return true;
      }
      if (reader.Name == _xml_element_IndexedEntityTypes)
      {
        _indexedEntityTypes = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_RelationshipsGroupsUIDsBuffer)
      {
        _relationshipsGroupsUIDsBuffer = reader.ReadAnyTypeArrayElement();
        return true;
      }
      if (reader.Name == _xml_element_RelationshipTypes)
      {
        _relationshipTypes = reader.ReadCIMSimpleArrayElement<long>();
        return true;
      }
      if (reader.Name == _xml_element_IndexedRelationshipTypes)
      {
        _indexedRelationshipTypes = reader.ReadCIMSimpleArrayElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_RelationshipsGroupsUIDsEndIndex)
      {
        _relationshipsGroupsUIDsEndIndex = reader.ReadCIMSimpleArrayElement<long>();
        return true;
      }
      if (reader.Name == _xml_element_RelationshipsCosts)
      {
        _relationshipsCosts = reader.ReadCIMSimpleArrayElement<double>();
        return true;
      }
      if (reader.Name == _xml_element_RelationshipsGroupsFrom)
      {
        _relationshipsGroupsFrom = reader.ReadCIMSimpleArrayElement<long>();
        return true;
      }
      if (reader.Name == _xml_element_RelationshipsGroupsTo)
      {
        _relationshipsGroupsTo = reader.ReadCIMSimpleArrayElement<long>();
        return true;
      }
      if (reader.Name == _xml_element_RelationshipsFrom)
      {
        _relationshipsFrom = reader.ReadCIMSimpleArrayElement<long>();
        return true;
      }
      if (reader.Name == _xml_element_RelationshipsTo)
      {
        _relationshipsTo = reader.ReadCIMSimpleArrayElement<long>();
        return true;
      }
      if (reader.Name == _xml_element_PathsBuffer)
      {
        _pathsBuffer = reader.ReadCIMSimpleArrayElement<long>();
        return true;
      }
      if (reader.Name == _xml_element_PathsEndIndex)
      {
        _pathsEndIndex = reader.ReadCIMSimpleArrayElement<long>();
        return true;
      }

      // Reached only when no known name matched, leaving the element to the caller.
      return false;
    }

    /// <summary>
    /// Base elements are written before this class's own, and the fourteen arrays follow in the
    /// same order as the binary format.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      // Every array is passed with isRequired: false, so none of the fourteen is marked as a
      // mandatory element.
      writer.WriteArrayElement(_xml_element_EntitiesUIDs, _entitiesUIDs, isRequired: false);
      writer.WriteArrayElement(_xml_element_EntityTypes, _entityTypes, isRequired: false);
      writer.WriteArrayElement(_xml_element_IndexedEntityTypes, _indexedEntityTypes, isRequired: false);
      writer.WriteArrayElement(_xml_element_RelationshipsGroupsUIDsBuffer, _relationshipsGroupsUIDsBuffer, isRequired: false);
      writer.WriteArrayElement(_xml_element_RelationshipTypes, _relationshipTypes, isRequired: false);
      writer.WriteArrayElement(_xml_element_IndexedRelationshipTypes, _indexedRelationshipTypes, isRequired: false);
      writer.WriteArrayElement(_xml_element_RelationshipsGroupsUIDsEndIndex, _relationshipsGroupsUIDsEndIndex, isRequired: false);
      writer.WriteArrayElement(_xml_element_RelationshipsCosts, _relationshipsCosts, isRequired: false);
      writer.WriteArrayElement(_xml_element_RelationshipsGroupsFrom, _relationshipsGroupsFrom, isRequired: false);
      writer.WriteArrayElement(_xml_element_RelationshipsGroupsTo, _relationshipsGroupsTo, isRequired: false);
      writer.WriteArrayElement(_xml_element_RelationshipsFrom, _relationshipsFrom, isRequired: false);
      writer.WriteArrayElement(_xml_element_RelationshipsTo, _relationshipsTo, isRequired: false);
      writer.WriteArrayElement(_xml_element_PathsBuffer, _pathsBuffer, isRequired: false);
      writer.WriteArrayElement(_xml_element_PathsEndIndex, _pathsEndIndex, isRequired: false);
    }
    #endregion
    #region JSON

    #region SerializeAndDeserialize

    /// <summary>
    /// Writes the inherited properties first, then one array property per field under its
    /// camel-case name.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      // Both object arrays use the same AddSimpleArrayProperty helper as the typed arrays,
      // although reading them back goes through TrySetObjectArrayMember.
      jObject.AddSimpleArrayProperty(_json_property_entitiesUIDs, _entitiesUIDs);
      jObject.AddSimpleArrayProperty(_json_property_entityTypes, _entityTypes);
      jObject.AddSimpleArrayProperty(_json_property_indexedEntityTypes, _indexedEntityTypes);
      jObject.AddSimpleArrayProperty(_json_property_relationshipsGroupsUIDsBuffer, _relationshipsGroupsUIDsBuffer);
      jObject.AddSimpleArrayProperty(_json_property_relationshipTypes, _relationshipTypes);
      jObject.AddSimpleArrayProperty(_json_property_indexedRelationshipTypes, _indexedRelationshipTypes);
      jObject.AddSimpleArrayProperty(_json_property_relationshipsGroupsUIDsEndIndex, _relationshipsGroupsUIDsEndIndex);
      jObject.AddSimpleArrayProperty(_json_property_relationshipsCosts, _relationshipsCosts);
      jObject.AddSimpleArrayProperty(_json_property_relationshipsGroupsFrom, _relationshipsGroupsFrom);
      jObject.AddSimpleArrayProperty(_json_property_relationshipsGroupsTo, _relationshipsGroupsTo);
      jObject.AddSimpleArrayProperty(_json_property_relationshipsFrom, _relationshipsFrom);
      jObject.AddSimpleArrayProperty(_json_property_relationshipsTo, _relationshipsTo);
      jObject.AddSimpleArrayProperty(_json_property_pathsBuffer, _pathsBuffer);
      jObject.AddSimpleArrayProperty(_json_property_pathsEndIndex, _pathsEndIndex);
    }

    /// <summary>
    /// Each line is a try-set keyed by one JSON name, so the order here does not matter for JSON
    /// input, unlike the binary reader.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // The two object arrays are the only members given the settings, so how their untyped
      // elements are rebuilt follows the deserialization settings; the typed arrays ignore them.
      jObject.TrySetObjectArrayMember(_json_property_entitiesUIDs, ref _entitiesUIDs, settings);
      jObject.TrySetSimpleArrayMember(_json_property_entityTypes, ref _entityTypes);
      jObject.TrySetSimpleArrayMember(_json_property_indexedEntityTypes, ref _indexedEntityTypes);
      jObject.TrySetObjectArrayMember(_json_property_relationshipsGroupsUIDsBuffer, ref _relationshipsGroupsUIDsBuffer, settings);
      jObject.TrySetSimpleArrayMember(_json_property_relationshipTypes, ref _relationshipTypes);
      jObject.TrySetSimpleArrayMember(_json_property_indexedRelationshipTypes, ref _indexedRelationshipTypes);
      jObject.TrySetSimpleArrayMember(_json_property_relationshipsGroupsUIDsEndIndex, ref _relationshipsGroupsUIDsEndIndex);
      jObject.TrySetSimpleArrayMember(_json_property_relationshipsCosts, ref _relationshipsCosts);
      jObject.TrySetSimpleArrayMember(_json_property_relationshipsGroupsFrom, ref _relationshipsGroupsFrom);
      jObject.TrySetSimpleArrayMember(_json_property_relationshipsGroupsTo, ref _relationshipsGroupsTo);
      jObject.TrySetSimpleArrayMember(_json_property_relationshipsFrom, ref _relationshipsFrom);
      jObject.TrySetSimpleArrayMember(_json_property_relationshipsTo, ref _relationshipsTo);
      jObject.TrySetSimpleArrayMember(_json_property_pathsBuffer, ref _pathsBuffer);
      jObject.TrySetSimpleArrayMember(_json_property_pathsEndIndex, ref _pathsEndIndex);
    }
    #endregion
    #region Methods
    /// <summary>
    /// Builds a new instance from JSON text through the generic FromJson extension; settings may be
    /// left null.
    /// </summary>
    public static CIMKGPaths FromJson(string json, JsonDeserializationSettings settings = null) =>
      json.FromJson<CIMKGPaths>(settings);

    public override string ToJson(JsonSerializationSettings settings = null) =>
      JsonUtils.ToJson(this, settings);

    /// <summary>
    /// Delegates to ProJsonUtils.Clone with the concrete type, so the result is typed as CIMKGPaths
    /// with no cast needed.
    /// </summary>
    public CIMKGPaths Clone() => ProJsonUtils.Clone<CIMKGPaths>(this);
    #endregion
    #endregion
    #region Binary

    /// <summary>
    /// Identifies this type in the binary format; it is written ahead of the data, so changing it
    /// would stop previously stored data from mapping back to this class.
    /// </summary>
    internal static Guid CLSID { get; } = new Guid("A876B57D-797A-47D9-A654-F586DBA3A584");

    /// <summary>
    /// Reads no CLSID, so the stream must already be positioned after it; base fields come first,
    /// then the fourteen arrays.
    /// </summary>
    internal override void Deserialize(BinaryReader reader)
    {
      base.Deserialize(reader);

      // Binary fields carry no names, so this read order must match the write order below exactly;
      // if EntityTypes were read first, it would consume the bytes written for EntitiesUIDs and
      // every later field would be misread.
      _entitiesUIDs = BinaryUtil.ReadVariantArray(reader);
      _entityTypes = BinaryUtil.ReadLongArray(reader);
      _indexedEntityTypes = BinaryUtil.ReadStringArray(reader);
      _relationshipsGroupsUIDsBuffer = BinaryUtil.ReadVariantArray(reader);
      _relationshipTypes = BinaryUtil.ReadLongArray(reader);
      _indexedRelationshipTypes = BinaryUtil.ReadStringArray(reader);
      _relationshipsGroupsUIDsEndIndex = BinaryUtil.ReadLongArray(reader);
      _relationshipsCosts = BinaryUtil.ReadDoubleArray(reader);
      _relationshipsGroupsFrom = BinaryUtil.ReadLongArray(reader);
      _relationshipsGroupsTo = BinaryUtil.ReadLongArray(reader);
      _relationshipsFrom = BinaryUtil.ReadLongArray(reader);
      _relationshipsTo = BinaryUtil.ReadLongArray(reader);
      _pathsBuffer = BinaryUtil.ReadLongArray(reader);
      _pathsEndIndex = BinaryUtil.ReadLongArray(reader);
    }

    /// <summary>
    /// With writeCLSID true the output is this type's CLSID, then base fields, then the fourteen
    /// arrays in the order Deserialize reads them.
    /// </summary>
    internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      // Passes false so the base class does not write its own identifier, leaving only this type's
      // CLSID in front of the data.
      base.Serialize(writer, false);

      // The object array goes through the same WriteSimpleArray call as the typed arrays, while
      // Deserialize reads it back with ReadVariantArray.
      BinaryUtil.WriteSimpleArray(_entitiesUIDs, writer);
      BinaryUtil.WriteSimpleArray(_entityTypes, writer);
      BinaryUtil.WriteSimpleArray(_indexedEntityTypes, writer);
      BinaryUtil.WriteSimpleArray(_relationshipsGroupsUIDsBuffer, writer);
      BinaryUtil.WriteSimpleArray(_relationshipTypes, writer);
      BinaryUtil.WriteSimpleArray(_indexedRelationshipTypes, writer);
      BinaryUtil.WriteSimpleArray(_relationshipsGroupsUIDsEndIndex, writer);
      BinaryUtil.WriteSimpleArray(_relationshipsCosts, writer);
      BinaryUtil.WriteSimpleArray(_relationshipsGroupsFrom, writer);
      BinaryUtil.WriteSimpleArray(_relationshipsGroupsTo, writer);
      BinaryUtil.WriteSimpleArray(_relationshipsFrom, writer);
      BinaryUtil.WriteSimpleArray(_relationshipsTo, writer);
      BinaryUtil.WriteSimpleArray(_pathsBuffer, writer);
      BinaryUtil.WriteSimpleArray(_pathsEndIndex, writer);
    }
    #endregion
  }
}
