/*
 * Holds the settings for a filtered find-paths query: origin and destination entity arrays, path
 * filters, traversal directions, cost and length limits and a time filter. It converts them to and
 * from XML, JSON and a binary stream. Each property setter stores its value and raises a change
 * notification named after the matching XML element. All three serialization paths call the base
 * class first, then handle the fields in one fixed order. The binary reader depends on that order
 * matching the writer field for field, because the stream carries no names.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Convert = System.Convert;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Adds no behaviour of its own beyond state, change notification and the serialization overrides
  /// of CIMObject, so every new field needs matching edits in all six serialization methods and a
  /// new constant in both name lists.
  /// </summary>
  public class CIMFilteredFindPathsConfiguration : CIMObject
  {
    #region XML and JSON serialization element names
    /// <summary>
    /// These names serve both as XML element names and as the property names passed to
    /// RaisePropertyChanged, so renaming one changes the XML output and the notification that
    /// listeners see.
    /// </summary>
    private const string _xml_element_Name = "Name";
    private const string _xml_element_ClosedPathPolicy = "ClosedPathPolicy";
    private const string _xml_element_OriginEntities = "OriginEntities";
    private const string _xml_element_DestinationEntities = "DestinationEntities";
    private const string _xml_element_PathFilters = "PathFilters";
    private const string _xml_element_DefaultTraversalDirectionType = "DefaultTraversalDirectionType";
    private const string _xml_element_TraversalDirections = "TraversalDirections";
    private const string _xml_element_EntityUsage = "EntityUsage";
    private const string _xml_element_PathMode = "PathMode";
    private const string _xml_element_RelationshipCostProperty = "RelationshipCostProperty";
    private const string _xml_element_DefaultRelationshipCost = "DefaultRelationshipCost";
    private const string _xml_element_NegativeCostBehaviour = "NegativeCostBehaviour";
    private const string _xml_element_MinPathLength = "MinPathLength";
    private const string _xml_element_MaxPathLength = "MaxPathLength";
    private const string _xml_element_MinPathCost = "MinPathCost";
    private const string _xml_element_MaxPathCost = "MaxPathCost";
    private const string _xml_element_MaxCountPaths = "MaxCountPaths";
    private const string _xml_element_TimeFilter = "TimeFilter";

    /// <summary>
    /// The JSON names are the camelCase forms of the XML names, and they are used for both writing
    /// and reading, so changing one stops previously written JSON from filling that field.
    /// </summary>
    private const string _json_property_name = "name";
    private const string _json_property_closedPathPolicy = "closedPathPolicy";
    private const string _json_property_originEntities = "originEntities";
    private const string _json_property_destinationEntities = "destinationEntities";
    private const string _json_property_pathFilters = "pathFilters";
    private const string _json_property_defaultTraversalDirectionType = "defaultTraversalDirectionType";
    private const string _json_property_traversalDirections = "traversalDirections";
    private const string _json_property_entityUsage = "entityUsage";
    private const string _json_property_pathMode = "pathMode";
    private const string _json_property_relationshipCostProperty = "relationshipCostProperty";
    private const string _json_property_defaultRelationshipCost = "defaultRelationshipCost";
    private const string _json_property_negativeCostBehaviour = "negativeCostBehaviour";
    private const string _json_property_minPathLength = "minPathLength";
    private const string _json_property_maxPathLength = "maxPathLength";
    private const string _json_property_minPathCost = "minPathCost";
    private const string _json_property_maxPathCost = "maxPathCost";
    private const string _json_property_maxCountPaths = "maxCountPaths";
    private const string _json_property_timeFilter = "timeFilter";
    #endregion

    // class member declarations with default initializers
    private string _name;
    /// <summary>
    /// Enum fields without an initializer start at the enum's zero value, and that value is what
    /// every serializer writes for a fresh instance.
    /// </summary>
    private KGClosedPathPolicy _closedPathPolicy;
    private CIMFilteredFindPathsEntity[] _originEntities;
    private CIMFilteredFindPathsEntity[] _destinationEntities;
    private CIMFilteredFindPathsPathFilter[] _pathFilters;
    private KGTraversalDirectionType _defaultTraversalDirectionType;
    private CIMKGTraversalDirection[] _traversalDirections;
    private FilteredFindPathsEntityUsage _entityUsage;
    private KGPathMode _pathMode;
    private string _relationshipCostProperty;
    /// <summary>
    /// The initializer 1 is the same value Serialize passes as the default argument for this
    /// property, so the two must be changed together.
    /// </summary>
    private double _defaultRelationshipCost = 1;
    private KGNegativeCostBehaviour _negativeCostBehaviour;
    /// <summary>
    /// Starts at 1, again mirrored by the default argument in the JSON writer.
    /// </summary>
    private int _minPathLength = 1;
    /// <summary>
    /// Has no initializer, so it starts at 0, which is the default value the JSON writer passes for
    /// it.
    /// </summary>
    private int _maxPathLength;
    private double _minPathCost;
    /// <summary>
    /// Starts at -1, and the JSON writer passes -1 as its default, so a changed initializer must be
    /// matched there too.
    /// </summary>
    private double _maxPathCost = -1;
    /// <summary>
    /// Starts at 100000, the same value used as the JSON default for this property.
    /// </summary>
    private int _maxCountPaths = 100000;
    /// <summary>
    /// Stays null until it is set or read, so every serializer must cope with a null time filter on
    /// a new instance.
    /// </summary>
    private CIMKGTimeFilter _timeFilter;

    #region Properties
    /// <summary>
    /// Each setter assigns without validation or an equality check, so assigning the current value
    /// again still raises a notification, and any null is accepted.
    /// </summary>
    public string Name
    {
      get { return this._name; }
      set
      {
        this._name = value;
        this.RaisePropertyChanged(_xml_element_Name);
      }
    }

    public KGClosedPathPolicy ClosedPathPolicy
    {
      get { return this._closedPathPolicy; }
      set
      {
        this._closedPathPolicy = value;
        this.RaisePropertyChanged(_xml_element_ClosedPathPolicy);
      }
    }

    /// <summary>
    /// The getter returns the stored array itself, so changing its elements in place alters this
    /// object without raising any notification; only assigning a new array notifies.
    /// </summary>
    public CIMFilteredFindPathsEntity[] OriginEntities
    {
      get { return this._originEntities; }
      set
      {
        this._originEntities = value;
        this.RaisePropertyChanged(_xml_element_OriginEntities);
      }
    }

    public CIMFilteredFindPathsEntity[] DestinationEntities
    {
      get { return this._destinationEntities; }
      set
      {
        this._destinationEntities = value;
        this.RaisePropertyChanged(_xml_element_DestinationEntities);
      }
    }

    public CIMFilteredFindPathsPathFilter[] PathFilters
    {
      get { return this._pathFilters; }
      set
      {
        this._pathFilters = value;
        this.RaisePropertyChanged(_xml_element_PathFilters);
      }
    }

    public KGTraversalDirectionType DefaultTraversalDirectionType
    {
      get { return this._defaultTraversalDirectionType; }
      set
      {
        this._defaultTraversalDirectionType = value;
        this.RaisePropertyChanged(_xml_element_DefaultTraversalDirectionType);
      }
    }

    public CIMKGTraversalDirection[] TraversalDirections
    {
      get { return this._traversalDirections; }
      set
      {
        this._traversalDirections = value;
        this.RaisePropertyChanged(_xml_element_TraversalDirections);
      }
    }

    public FilteredFindPathsEntityUsage EntityUsage
    {
      get { return this._entityUsage; }
      set
      {
        this._entityUsage = value;
        this.RaisePropertyChanged(_xml_element_EntityUsage);
      }
    }

    public KGPathMode PathMode
    {
      get { return this._pathMode; }
      set
      {
        this._pathMode = value;
        this.RaisePropertyChanged(_xml_element_PathMode);
      }
    }

    public string RelationshipCostProperty
    {
      get { return this._relationshipCostProperty; }
      set
      {
        this._relationshipCostProperty = value;
        this.RaisePropertyChanged(_xml_element_RelationshipCostProperty);
      }
    }

    public double DefaultRelationshipCost
    {
      get { return this._defaultRelationshipCost; }
      set
      {
        this._defaultRelationshipCost = value;
        this.RaisePropertyChanged(_xml_element_DefaultRelationshipCost);
      }
    }

    public KGNegativeCostBehaviour NegativeCostBehaviour
    {
      get { return this._negativeCostBehaviour; }
      set
      {
        this._negativeCostBehaviour = value;
        this.RaisePropertyChanged(_xml_element_NegativeCostBehaviour);
      }
    }

    /// <summary>
    /// No setter checks that the minimum is at most the maximum, or that counts and costs are
    /// non-negative; any int or double is stored as given.
    /// </summary>
    public int MinPathLength
    {
      get { return this._minPathLength; }
      set
      {
        this._minPathLength = value;
        this.RaisePropertyChanged(_xml_element_MinPathLength);
      }
    }

    public int MaxPathLength
    {
      get { return this._maxPathLength; }
      set
      {
        this._maxPathLength = value;
        this.RaisePropertyChanged(_xml_element_MaxPathLength);
      }
    }

    public double MinPathCost
    {
      get { return this._minPathCost; }
      set
      {
        this._minPathCost = value;
        this.RaisePropertyChanged(_xml_element_MinPathCost);
      }
    }

    public double MaxPathCost
    {
      get { return this._maxPathCost; }
      set
      {
        this._maxPathCost = value;
        this.RaisePropertyChanged(_xml_element_MaxPathCost);
      }
    }

    public int MaxCountPaths
    {
      get { return this._maxCountPaths; }
      set
      {
        this._maxCountPaths = value;
        this.RaisePropertyChanged(_xml_element_MaxCountPaths);
      }
    }

    public CIMKGTimeFilter TimeFilter
    {
      get { return this._timeFilter; }
      set
      {
        this._timeFilter = value;
        this.RaisePropertyChanged(_xml_element_TimeFilter);
      }
    }

    #endregion

    #region IXmlSerializable methods
    /// <summary>
    /// The base class gets first claim on the current element; true means the element was consumed.
    /// Each branch compares reader.Name by exact, case-sensitive string equality and writes the
    /// field directly, bypassing the setters, so reading XML raises no change notifications.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Name)
      {
        // Reads the element's content as the requested type; the same generic call is used for
        // strings, numbers and enums alike.
        this._name = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_ClosedPathPolicy)
      {
        this._closedPathPolicy = reader.ReadBasicElement<KGClosedPathPolicy>();
        return true;
      }

      if (reader.Name == _xml_element_OriginEntities)
      {
        // Replaces the whole array with the one read, discarding any array held before.
        this._originEntities = reader.ReadCIMArrayElement<CIMFilteredFindPathsEntity>();
        return true;
      }

      if (reader.Name == _xml_element_DestinationEntities)
      {
        this._destinationEntities = reader.ReadCIMArrayElement<CIMFilteredFindPathsEntity>();
        return true;
      }

      if (reader.Name == _xml_element_PathFilters)
      {
        this._pathFilters = reader.ReadCIMArrayElement<CIMFilteredFindPathsPathFilter>();
        return true;
      }

      if (reader.Name == _xml_element_DefaultTraversalDirectionType)
      {
        this._defaultTraversalDirectionType = reader.ReadBasicElement<KGTraversalDirectionType>();
        return true;
      }

      if (reader.Name == _xml_element_TraversalDirections)
      {
        this._traversalDirections = reader.ReadCIMArrayElement<CIMKGTraversalDirection>();
        return true;
      }

      if (reader.Name == _xml_element_EntityUsage)
      {
        this._entityUsage = reader.ReadBasicElement<FilteredFindPathsEntityUsage>();
        return true;
      }

      if (reader.Name == _xml_element_PathMode)
      {
        this._pathMode = reader.ReadBasicElement<KGPathMode>();
        return true;
      }

      if (reader.Name == _xml_element_RelationshipCostProperty)
      {
        this._relationshipCostProperty = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_DefaultRelationshipCost)
      {
        this._defaultRelationshipCost = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_NegativeCostBehaviour)
      {
        this._negativeCostBehaviour = reader.ReadBasicElement<KGNegativeCostBehaviour>();
        return true;
      }

      if (reader.Name == _xml_element_MinPathLength)
      {
        this._minPathLength = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_MaxPathLength)
      {
        this._maxPathLength = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_MinPathCost)
      {
        this._minPathCost = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_MaxPathCost)
      {
        this._maxPathCost = reader.ReadBasicElement<double>();
        return true;
      }

      if (reader.Name == _xml_element_MaxCountPaths)
      {
        this._maxCountPaths = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_TimeFilter)
      {
        // A single nested object uses ReadCIMElement, unlike the array fields above, which use
        // ReadCIMArrayElement.
        this._timeFilter = reader.ReadCIMElement<CIMKGTimeFilter>();
        return true;
      }

      // Returning false tells the caller the element belongs to neither this class nor its base.
      return false;
    }

    /// <summary>
    /// Base elements are written first, then every field in declaration order, each time, whatever
    /// its value.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Name, this._name);
      writer.WriteElement(_xml_element_ClosedPathPolicy, this._closedPathPolicy);
      writer.WriteArrayElement(_xml_element_OriginEntities, this._originEntities);
      writer.WriteArrayElement(_xml_element_DestinationEntities, this._destinationEntities);
      writer.WriteArrayElement(_xml_element_PathFilters, this._pathFilters);
      writer.WriteElement(_xml_element_DefaultTraversalDirectionType, this._defaultTraversalDirectionType);
      writer.WriteArrayElement(_xml_element_TraversalDirections, this._traversalDirections);
      writer.WriteElement(_xml_element_EntityUsage, this._entityUsage);
      writer.WriteElement(_xml_element_PathMode, this._pathMode);
      writer.WriteElement(_xml_element_RelationshipCostProperty, this._relationshipCostProperty);
      writer.WriteElement(_xml_element_DefaultRelationshipCost, this._defaultRelationshipCost);
      writer.WriteElement(_xml_element_NegativeCostBehaviour, this._negativeCostBehaviour);
      writer.WriteElement(_xml_element_MinPathLength, this._minPathLength);
      writer.WriteElement(_xml_element_MaxPathLength, this._maxPathLength);
      writer.WriteElement(_xml_element_MinPathCost, this._minPathCost);
      writer.WriteElement(_xml_element_MaxPathCost, this._maxPathCost);
      writer.WriteElement(_xml_element_MaxCountPaths, this._maxCountPaths);
      writer.WriteElement(_xml_element_TimeFilter, this._timeFilter);
    }
    #endregion

    #region IJSONSerializable methods
    /// <summary>
    /// Enum fields are written as their member names via ToString, so renaming an enum member
    /// changes the JSON text, and reading it back then depends on the new name. Value fields pass
    /// their initializer value as a default argument.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_name, this._name, true);
      jObject[_json_property_closedPathPolicy] = this._closedPathPolicy.ToString();
      jObject.AddCIMObjectArrayProperty(_json_property_originEntities, this._originEntities, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_destinationEntities, this._destinationEntities, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_pathFilters, this._pathFilters, settings);
      jObject[_json_property_defaultTraversalDirectionType] = this._defaultTraversalDirectionType.ToString();
      jObject.AddCIMObjectArrayProperty(_json_property_traversalDirections, this._traversalDirections, settings);
      jObject[_json_property_entityUsage] = this._entityUsage.ToString();
      jObject[_json_property_pathMode] = this._pathMode.ToString();
      jObject.AddValueProperty(_json_property_relationshipCostProperty, this._relationshipCostProperty, true);
      // The default argument 1d matches the field initializer; the same pairing holds for each
      // numeric field below.
      jObject.AddValueProperty(_json_property_defaultRelationshipCost, this._defaultRelationshipCost, new double?(1d), settings);
      jObject[_json_property_negativeCostBehaviour] = this._negativeCostBehaviour.ToString();
      jObject.AddValueProperty(_json_property_minPathLength, this._minPathLength, new int?(1), settings);
      // The default 0 here corresponds to the field having no initializer.
      jObject.AddValueProperty(_json_property_maxPathLength, this._maxPathLength, new int?(0), settings);
      jObject.AddValueProperty(_json_property_minPathCost, this._minPathCost, new double?(0d), settings);
      jObject.AddValueProperty(_json_property_maxPathCost, this._maxPathCost, new double?(-1d), settings);
      jObject.AddValueProperty(_json_property_maxCountPaths, this._maxCountPaths, new int?(100000), settings);
      // The time filter is passed through even when it is null, leaving its handling to
      // AddCIMObjectProperty.
      jObject.AddCIMObjectProperty(_json_property_timeFilter, this._timeFilter, settings);
    }

    /// <summary>
    /// Each field is passed by ref, so a member the helper does not assign keeps its current value;
    /// on a fresh instance that is the field initializer, for example 100000 for the path count.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_name, ref this._name);
      // Enum members are read back from the name strings that Serialize writes with ToString.
      jObject.TrySetEnumMember(_json_property_closedPathPolicy, ref this._closedPathPolicy);
      jObject.TrySetCIMObjectArrayMember(_json_property_originEntities, ref this._originEntities, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_destinationEntities, ref this._destinationEntities, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_pathFilters, ref this._pathFilters, settings);
      jObject.TrySetEnumMember(_json_property_defaultTraversalDirectionType, ref this._defaultTraversalDirectionType);
      jObject.TrySetCIMObjectArrayMember(_json_property_traversalDirections, ref this._traversalDirections, settings);
      jObject.TrySetEnumMember(_json_property_entityUsage, ref this._entityUsage);
      jObject.TrySetEnumMember(_json_property_pathMode, ref this._pathMode);
      jObject.TrySetSimpleMember(_json_property_relationshipCostProperty, ref this._relationshipCostProperty);
      // Numeric members go through the same simple-member helper as strings, with the target type
      // taken from the ref field.
      jObject.TrySetSimpleMember(_json_property_defaultRelationshipCost, ref this._defaultRelationshipCost);
      jObject.TrySetEnumMember(_json_property_negativeCostBehaviour, ref this._negativeCostBehaviour);
      jObject.TrySetSimpleMember(_json_property_minPathLength, ref this._minPathLength);
      jObject.TrySetSimpleMember(_json_property_maxPathLength, ref this._maxPathLength);
      jObject.TrySetSimpleMember(_json_property_minPathCost, ref this._minPathCost);
      jObject.TrySetSimpleMember(_json_property_maxPathCost, ref this._maxPathCost);
      jObject.TrySetSimpleMember(_json_property_maxCountPaths, ref this._maxCountPaths);
      jObject.TrySetCIMObjectMember(_json_property_timeFilter, ref this._timeFilter, settings);
    } 
    #endregion

    #region JSON Serialization utility methods
    /// <summary>
    /// Deserializes JSON text into an instance of CIMFilteredFindPathsConfiguration.
    /// </summary>
    /// <param name="json">JSON text.</param>
    /// <param name="settings">JSON serialization settings - optional.</param>
    /// <returns>Instance of CIMFilteredFindPathsConfiguration.</returns>
    public static CIMFilteredFindPathsConfiguration FromJson(string json, JsonDeserializationSettings settings = null)
    {
      // Thin wrapper that lets callers build an instance directly from JSON text with optional
      // settings.
      return JsonUtils.FromJson<CIMFilteredFindPathsConfiguration>(json, settings);
    }

    /// <summary>
    /// Serializes this instance of CIMFilteredFindPathsConfiguration to JSON text.
    /// </summary>
    /// <param name="settings">JSON serialization settings - optional.</param>
    /// <returns>JSON text.</returns>
    public override string ToJson(JsonSerializationSettings settings = null)
    {
      // Uses the same JsonUtils helper as FromJson, so text written here is meant to be readable
      // by it.
      return JsonUtils.ToJson(this, settings);
    }

    /// <summary>
    /// Creates a deep copy of this instance of CIMFilteredFindPathsConfiguration.
    /// </summary>
    /// <returns>Deep copy.</returns>
    public CIMFilteredFindPathsConfiguration Clone()
    {
      // The copy is produced through ProJsonUtils rather than through the binary or XML paths.
      return ProJsonUtils.Clone<CIMFilteredFindPathsConfiguration>(this);
    } 
    #endregion

    #region Binary serialization methods
    /// <summary>
    /// Reads fields strictly by position, in the same order Serialize writes them, so inserting,
    /// removing or reordering a field in only one of the two methods shifts every later read.
    /// </summary>
    internal override void Deserialize(System.IO.BinaryReader reader)
    {
      base.Deserialize(reader);
      // Strings are read with a character-count size prefix, matching the size type the writer
      // uses.
      this._name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // The 32-bit integer is cast straight to the enum with no range check, so a number outside
      // the defined members becomes an undefined enum value rather than an error.
      this._closedPathPolicy = (KGClosedPathPolicy)reader.ReadInt32();
      // Arrays are filled through a ref parameter, so BinaryUtil decides whether the existing
      // array is replaced.
      BinaryUtil.ReadCIMObjectArray(ref this._originEntities, reader);
      BinaryUtil.ReadCIMObjectArray(ref this._destinationEntities, reader);
      BinaryUtil.ReadCIMObjectArray(ref this._pathFilters, reader);
      this._defaultTraversalDirectionType = (KGTraversalDirectionType)reader.ReadInt32();
      BinaryUtil.ReadCIMObjectArray(ref this._traversalDirections, reader);
      this._entityUsage = (FilteredFindPathsEntityUsage)reader.ReadInt32();
      this._pathMode = (KGPathMode)reader.ReadInt32();
      this._relationshipCostProperty = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
      // Doubles take 8 bytes and ints take 4, so the byte layout follows the C# field types
      // exactly.
      this._defaultRelationshipCost = reader.ReadDouble();
      this._negativeCostBehaviour = (KGNegativeCostBehaviour)reader.ReadInt32();
      this._minPathLength = reader.ReadInt32();
      this._maxPathLength = reader.ReadInt32();
      this._minPathCost = reader.ReadDouble();
      this._maxPathCost = reader.ReadDouble();
      this._maxCountPaths = reader.ReadInt32();
      // The as cast yields null, not an exception, when the object read is of some other type.
      this._timeFilter = BinaryUtil.ReadCIMObject(reader) as CIMKGTimeFilter;
    }

    /// <summary>
    /// A fixed class identifier that Serialize writes ahead of the data when writeCLSID is true.
    /// </summary>
    static readonly Guid _clsid = new Guid(1361504902, 24894, 18187, 156, 208, 185, 102, 223, 183, 54, 53);
    internal static Guid CLSID => _clsid;

    /// <summary>
    /// Deserialize does not read this identifier, so it expects a stream already positioned past
    /// it. The base is called with false so that only this class's identifier is written, never the
    /// base's as well.
    /// </summary>
    internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
    {
      if (writeCLSID)
        BinaryUtil.WriteGuid(CLSID, writer);
      base.Serialize(writer, false);
      BinaryUtil.WriteString(this._name, writer, BinaryUtil.StringSizeType.CharacterCount);
      // Convert.ToInt32 writes the enum's underlying integer as 4 bytes, which Deserialize reads
      // back with ReadInt32 and casts.
      writer.Write(Convert.ToInt32(this._closedPathPolicy));
      BinaryUtil.WriteCIMObjectArray(this._originEntities, writer);
      BinaryUtil.WriteCIMObjectArray(this._destinationEntities, writer);
      BinaryUtil.WriteCIMObjectArray(this._pathFilters, writer);
      writer.Write(Convert.ToInt32(this._defaultTraversalDirectionType));
      BinaryUtil.WriteCIMObjectArray(this._traversalDirections, writer);
      writer.Write(Convert.ToInt32(this._entityUsage));
      writer.Write(Convert.ToInt32(this._pathMode));
      // Uses the same character-count size type as the read side; mixing size types between the
      // two would misread every later field.
      BinaryUtil.WriteString(this._relationshipCostProperty, writer, BinaryUtil.StringSizeType.CharacterCount);
      writer.Write(this._defaultRelationshipCost);
      writer.Write(Convert.ToInt32(this._negativeCostBehaviour));
      writer.Write(this._minPathLength);
      writer.Write(this._maxPathLength);
      writer.Write(this._minPathCost);
      writer.Write(this._maxPathCost);
      writer.Write(this._maxCountPaths);
      // Written last, matching its place as the final read in Deserialize.
      BinaryUtil.WriteCIMObject(this._timeFilter, writer);
    } 
    #endregion
  }
}
