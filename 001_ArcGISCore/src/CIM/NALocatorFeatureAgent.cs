/*
 * Describes a network-analysis locator agent tied to one feature source: a name, a where clause, a
 * subtype flag with its subtype code, and a snap type. The same five values round-trip through
 * XML, JSON and binary serialization. The XML and JSON paths each let the NALocatorAgent base
 * handle its own members first and then add this class's members. The binary path is handed whole
 * to BinaryUtil together with the class identifier. Reading writes the backing fields directly, so
 * deserializing raises no property-change notifications.
 */
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
  public sealed class NALocatorFeatureAgent : NALocatorAgent
  {
    #region consts
    /// <summary>
    /// XML element names in PascalCase; the property setters also pass these same strings to
    /// RaisePropertyChanged as the changed-property names.
    /// </summary>
    private const string XmlElementNameName = "Name";
    private const string XmlElementNameUsesSubtype = "UsesSubtype";
    private const string XmlElementNameSubtypeCode = "SubtypeCode";
    private const string XmlElementNameSnapType = "SnapType";
    private const string XmlElementNameWhereClause = "WhereClause";

    /// <summary>
    /// camelCase JSON counterparts of the XML names, kept separate because the two formats spell
    /// keys differently.
    /// </summary>
    private const string JsonElementNameName = "name";
    private const string JsonElementNameUsesSubtype = "usesSubtype";
    private const string JsonElementNameSubtypeCode = "subtypeCode";
    private const string JsonElementNameSnapType = "snapType";
    private const string JsonElementNameWhereClause = "whereClause";
    #endregion

    #region construtors
    /// <summary>
    /// Leaves Name and WhereClause null, UsesSubtype false, and SubtypeCode and SnapType 0.
    /// </summary>
    public NALocatorFeatureAgent()
    {}

    /// <summary>
    /// For example, new NALocatorFeatureAgent("Streets") yields WhereClause "", UsesSubtype false,
    /// SubtypeCode 0 and SnapType 0, so WhereClause starts empty rather than null, unlike with the
    /// parameterless constructor.
    /// </summary>
    public NALocatorFeatureAgent(string name, string whereClause = "", bool usesSubType = false, int subTypeCode = 0, int snapType = 0)
    {
      _name = name;
      _whereClause = whereClause;
      _isUsesSubtypeMode = usesSubType;
      _subtypeCode = subTypeCode;
      _snapType = snapType;
    }

    #endregion

    #region Member Variables

    private string _name;
    private bool _isUsesSubtypeMode;
    private int _subtypeCode;
    private int _snapType;
    private string _whereClause;
    #endregion

    #region Properties

    /// <summary>
    /// Only WhereClause has a public setter; the other four values can change only through the
    /// constructor or deserialization.
    /// </summary>
    public string Name
    {
      get { return _name; }
      private set
      {
        _name = value;
        RaisePropertyChanged(XmlElementNameName);
      }
    }

    public bool UsesSubtype
    {
      get { return _isUsesSubtypeMode; }
      private set
      {
        _isUsesSubtypeMode = value;
        RaisePropertyChanged(XmlElementNameUsesSubtype);
      }
    }

    public int SubtypeCode
    {
      get { return _subtypeCode; }
      private set
      {
        _subtypeCode = value;
        RaisePropertyChanged(XmlElementNameSubtypeCode);
      }
    }

    public int SnapType
    {
      get { return _snapType; }
      private set
      {
        _snapType = value;
        RaisePropertyChanged(XmlElementNameSnapType);
      }
    }

    public string WhereClause
    {
      get { return _whereClause; }
      set
      {
        _whereClause = value;
        RaisePropertyChanged(XmlElementNameWhereClause);
      }
    }
   #endregion

    #region CIM Serialization

    /// <summary>
    /// Read Xml element values.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      // The base class gets the first look at each element; if it consumes one, the checks below
      // are skipped even when a name matches.
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == XmlElementNameName)
      {
        // The field is assigned rather than the property, so no change notification is raised
        // while loading.
        _name = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == XmlElementNameUsesSubtype)
      {
        _isUsesSubtypeMode = reader.ReadBasicElement<bool>();
        return true;
      }

      if (reader.Name == XmlElementNameSubtypeCode)
      {
        _subtypeCode = reader.ReadBasicElement<int>();
        return true;
      }
      
      if (reader.Name == XmlElementNameSnapType)
      {
        _snapType = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == XmlElementNameWhereClause)
      {
        _whereClause = reader.ReadBasicElement<string>();
        return true;
      }

      // Returning false for an unrecognised element leaves the decision about it to the caller.
      return false;
    }

    /// <summary>
    /// Write Xml element values.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      // Base members are written before this class's members, and the order below fixes the
      // element order in the output.
      base.WriteXmlElements(writer);

      writer.WriteElement(XmlElementNameName, _name, false);
      writer.WriteElement(XmlElementNameUsesSubtype, _isUsesSubtypeMode, false);
      writer.WriteElement(XmlElementNameSubtypeCode, _subtypeCode, false);
      writer.WriteElement(XmlElementNameSnapType, _snapType, false);
      writer.WriteElement(XmlElementNameWhereClause, _whereClause, false);
    }
    #endregion

    #region JSON Seserialization

    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);

      jObject.AddValueProperty(JsonElementNameName, _name, false);
      // Only the bool and int members are given the settings; the two strings use the overload
      // without them.
      jObject.AddValueProperty(JsonElementNameUsesSubtype, _isUsesSubtypeMode, null, settings);
      jObject.AddValueProperty(JsonElementNameSubtypeCode, _subtypeCode, null, settings);
      jObject.AddValueProperty(JsonElementNameSnapType, _snapType, null, settings);
      jObject.AddValueProperty(JsonElementNameWhereClause, _whereClause, false);
    }

    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);

      // Each field is passed by ref, so the helper writes the backing field directly, with no
      // setter and no notification involved.
      jObject.TrySetSimpleMember(JsonElementNameName, ref _name);
      jObject.TrySetSimpleMember(JsonElementNameUsesSubtype, ref _isUsesSubtypeMode);
      jObject.TrySetSimpleMember(JsonElementNameSubtypeCode, ref _subtypeCode);
      jObject.TrySetSimpleMember(JsonElementNameSnapType, ref _snapType);
      jObject.TrySetSimpleMember(JsonElementNameWhereClause, ref _whereClause);
    }
    #endregion

    #region JSON Serialization

    /// <summary>
    /// Create an instance from the json string.
    /// </summary>
    public static NALocatorFeatureAgent FromJson(string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<NALocatorFeatureAgent>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    #region Binary Serialization

    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      // Binary reading and writing are done entirely by BinaryUtil; this class adds no per-field
      // binary logic.
      Core.Internal.CIM.BinaryUtil.DeserializeExternalCIMObjectImpl(this, reader);
    }

    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      Core.Internal.CIM.BinaryUtil.SerializeExternalCIMObjectImpl(this, writer, CLSID);
    }

    /// <summary>
    /// Fixed type identifier shared by all instances and handed to the binary serializer through
    /// CLSID.
    /// </summary>
    private static System.Guid kCLSID = new System.Guid(582273451, 13050, 18054, 143, 94, 138, 42, 55, 11, 51, 80);

    internal static System.Guid CLSID
    {
      get { return kCLSID; }
    }

    #endregion
  }
}
