/*
 * Describes a relationship query between two data connections: a source and a destination table,
 * primary and foreign key field names, a name, the cardinality, the join type and two flags. These
 * nine values travel through XML, JSON and binary. Each format handles the base-class data first,
 * then these fields in declaration order. Setters raise change notifications named after the XML
 * elements, while the readers set the fields directly. The two enums are stored as names in JSON
 * and as integers in binary, and only the cardinality goes through a translation step there.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public class CIMRelQueryTableDataConnection : CIMDataConnection
  {
    private const string _xml_element_SourceTable = "SourceTable";
    private const string _xml_element_DestinationTable = "DestinationTable";
    private const string _xml_element_PrimaryKey = "PrimaryKey";
    private const string _xml_element_ForeignKey = "ForeignKey";
    private const string _xml_element_Name = "Name";
    private const string _xml_element_Cardinality = "Cardinality";
    private const string _xml_element_JoinType = "JoinType";
    private const string _xml_element_JoinForward = "JoinForward";
    private const string _xml_element_OneToFirst = "OneToFirst";

    private const string _json_property_sourceTable = "sourceTable";
    private const string _json_property_destinationTable = "destinationTable";
    private const string _json_property_primaryKey = "primaryKey";
    private const string _json_property_foreignKey = "foreignKey";
    private const string _json_property_name = "name";
    private const string _json_property_cardinality = "cardinality";
    private const string _json_property_joinType = "joinType";
    private const string _json_property_joinForward = "joinForward";
    private const string _json_property_oneToFirst = "oneToFirst";

    /// <summary>
    /// Both ends are typed as CIMDataConnection, and this class derives from it, so either end can
    /// itself be another relationship query.
    /// </summary>
    private CIMDataConnection _sourceTable;
    private CIMDataConnection _destinationTable;
    private string _primaryKey;
    private string _foreignKey;
    private string _name;
    /// <summary>
    /// Cardinality starts as many-to-many and JoinForward as true. The other fields start at their
    /// type defaults: null, the zero enum value or false.
    /// </summary>
    private esriRelCardinality _cardinality = esriRelCardinality.esriRelCardinalityManyToMany;
    private esriJoinType _joinType;
    private bool _joinForward = true;
    private bool _oneToFirst;

    public CIMDataConnection SourceTable
    {
      get => _sourceTable;
      set
      {
        _sourceTable = value;
        RaisePropertyChanged(_xml_element_SourceTable);
      }
    }

    public CIMDataConnection DestinationTable
    {
      get => _destinationTable;
      set
      {
        _destinationTable = value;
        RaisePropertyChanged(_xml_element_DestinationTable);
      }
    }

    public string PrimaryKey
    {
      get => _primaryKey;
      set
      {
        _primaryKey = value;
        RaisePropertyChanged(_xml_element_PrimaryKey);
      }
    }

    public string ForeignKey
    {
      get => _foreignKey;
      set
      {
        _foreignKey = value;
        RaisePropertyChanged(_xml_element_ForeignKey);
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

    public esriRelCardinality Cardinality
    {
      get => _cardinality;
      set
      {
        _cardinality = value;
        RaisePropertyChanged(_xml_element_Cardinality);
      }
    }

    public esriJoinType JoinType
    {
      get => _joinType;
      set
      {
        _joinType = value;
        RaisePropertyChanged(_xml_element_JoinType);
      }
    }

    public bool JoinForward
    {
      get => _joinForward;
      set
      {
        _joinForward = value;
        RaisePropertyChanged(_xml_element_JoinForward);
      }
    }

    public bool OneToFirst
    {
      get => _oneToFirst;
      set
      {
        _oneToFirst = value;
        RaisePropertyChanged(_xml_element_OneToFirst);
      }
    }

    /// <summary>
    /// Tries the base elements first, then matches the nine names. The enum elements are read with
    /// the enum type as the type argument of ReadBasicElement.
    /// </summary>
    protected override bool ReadXmlElement(System.Xml.XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_SourceTable)
      {
        _sourceTable = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      if (reader.Name == _xml_element_DestinationTable)
      {
        _destinationTable = reader.ReadCIMElement<CIMDataConnection>();
        return true;
      }
      if (reader.Name == _xml_element_PrimaryKey)
      {
        _primaryKey = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_ForeignKey)
      {
        _foreignKey = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }
      if (reader.Name == _xml_element_Cardinality)
      {
        _cardinality = reader.ReadBasicElement<esriRelCardinality>();
        return true;
      }
      if (reader.Name == _xml_element_JoinType)
      {
        _joinType = reader.ReadBasicElement<esriJoinType>();
        return true;
      }
      if (reader.Name == _xml_element_JoinForward)
      {
        _joinForward = reader.ReadBasicElement<bool>();
        return true;
      }
      if (reader.Name == _xml_element_OneToFirst)
      {
        _oneToFirst = reader.ReadBasicElement<bool>();
        return true;
      }

      return false;
    }

    protected override void WriteXmlElements(System.Xml.XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_SourceTable, _sourceTable, false);
      writer.WriteElement(_xml_element_DestinationTable, _destinationTable, false);
      writer.WriteElement(_xml_element_PrimaryKey, _primaryKey, false);
      writer.WriteElement(_xml_element_ForeignKey, _foreignKey, false);
      writer.WriteElement(_xml_element_Name, _name, false);
      writer.WriteElement(_xml_element_Cardinality, _cardinality, false);
      writer.WriteElement(_xml_element_JoinType, _joinType, false);
      writer.WriteElement(_xml_element_JoinForward, _joinForward, false);
      writer.WriteElement(_xml_element_OneToFirst, _oneToFirst, false);
    }

    internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddCIMObjectProperty(_json_property_sourceTable, _sourceTable, settings);
      jObject.AddCIMObjectProperty(_json_property_destinationTable, _destinationTable, settings);
      jObject.AddValueProperty(_json_property_primaryKey, _primaryKey, true);
      jObject.AddValueProperty(_json_property_foreignKey, _foreignKey, true);
      jObject.AddValueProperty(_json_property_name, _name, true);
      // The enums are written as the names ToString gives, for example
      // "esriRelCardinalityManyToMany", rather than as numbers. Deserialize reads them back by
      // name with TrySetEnumMember.
      jObject[_json_property_cardinality] = _cardinality.ToString();
      jObject[_json_property_joinType] = _joinType.ToString();
      jObject.AddValueProperty(_json_property_joinForward, _joinForward, true, settings);
      jObject.AddValueProperty(_json_property_oneToFirst, _oneToFirst, false, settings);
    }

    /// <summary>
    /// Reads back the keys Serialize writes. The nested connections are rebuilt through
    /// TrySetCIMObjectMember with the settings, and the two enums from their stored names.
    /// </summary>
    internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetCIMObjectMember(_json_property_sourceTable, ref _sourceTable, settings);
      jObject.TrySetCIMObjectMember(_json_property_destinationTable, ref _destinationTable, settings);
      jObject.TrySetSimpleMember(_json_property_primaryKey, ref _primaryKey);
      jObject.TrySetSimpleMember(_json_property_foreignKey, ref _foreignKey);
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetEnumMember(_json_property_cardinality, ref _cardinality);
      jObject.TrySetEnumMember(_json_property_joinType, ref _joinType);
      jObject.TrySetSimpleMember(_json_property_joinForward, ref _joinForward);
      jObject.TrySetSimpleMember(_json_property_oneToFirst, ref _oneToFirst);
    }

    public static CIMRelQueryTableDataConnection FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMRelQueryTableDataConnection>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }

    public CIMRelQueryTableDataConnection Clone()
    {
      return ProJsonUtils.Clone<CIMRelQueryTableDataConnection>(this);
    }

    /// <summary>
    /// Reads in exactly the order Serialize writes: base data, two CIM objects, three strings, two
    /// 32-bit enum values, two variant booleans. Any change here must be mirrored in Serialize.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // A stored object that is not a CIMDataConnection becomes null through the as cast instead
      // of raising an exception.
      _sourceTable = (BinaryUtil.ReadCIMObject(reader) as CIMDataConnection);
      _destinationTable = (BinaryUtil.ReadCIMObject(reader) as CIMDataConnection);
      _primaryKey = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _foreignKey = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The stored cardinality integer passes through TranslateNativeEnumValue before the cast.
      // The join type on the next line is cast directly from the raw integer.
      _cardinality = (esriRelCardinality)BinaryUtil.TranslateNativeEnumValue(reader.ReadInt32(), typeof(esriRelCardinality));
      _joinType = (esriJoinType)reader.ReadInt32();
      _joinForward = BinaryUtil.ReadVariantBool(reader, true);
      _oneToFirst = BinaryUtil.ReadVariantBool(reader, true);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      // The GUID is written only when writeCLSID is true. The base is told not to add its own.
      if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteCIMObject(_sourceTable, writer);
      BinaryUtil.WriteCIMObject(_destinationTable, writer);
      BinaryUtil.WriteString(_primaryKey, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_foreignKey, writer, BinaryUtil.StringSizeType.CharacterCount);
      BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Mirrors the read. The cardinality is converted with TranslateManagedEnumValue before it is
      // written, and the join type is written as its plain integer.
      writer.Write(BinaryUtil.TranslateManagedEnumValue(System.Convert.ToInt32(_cardinality), typeof(esriRelCardinality)));
      writer.Write(System.Convert.ToInt32(_joinType));
      BinaryUtil.WriteVariantBool(_joinForward, writer);
      BinaryUtil.WriteVariantBool(_oneToFirst, writer);
    }

    /// <summary>
    /// Type GUID written ahead of the binary data when writeCLSID is true.
    /// </summary>
    internal static System.Guid CLSID { get; } = new System.Guid(1745865788, (short)24169, (short)17811, (byte)188, (byte)234, (byte)141, (byte)183, (byte)14, (byte)235, (byte)67, (byte)219);
  }
}
