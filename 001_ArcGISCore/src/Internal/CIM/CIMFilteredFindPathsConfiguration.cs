/*
 * Holds the settings of a filtered find-paths request: origin and destination entities, path
 * filters, a default traversal direction with per-relationship overrides, entity usage, path mode,
 * path length bounds and a cap on the path count. It also moves these settings to and from XML and
 * JSON. Each property setter stores its value and raises a change notification under the same name
 * used as its XML element. ReadXmlElement and WriteXmlElements let the base class handle its own
 * elements first, then map each element name to one field; Serialize and Deserialize do the same
 * with camel-case JSON keys. The nested arrays hold CIMObject subclasses, so each item carries its
 * own read and write code.
 */
using ArcGIS.Shared.Internal.CIM;
using JsonUtils = ArcGIS.Core.CIM.JsonUtils;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
  public class CIMFilteredFindPathsConfiguration : CIMObject
  {
    #region Private fields
    /// <summary>
    /// The XML element names are also the names passed to RaisePropertyChanged, so each must stay
    /// equal to its public property's name for change listeners to see the right property.
    /// </summary>
    private const string _xml_element_Name = "Name";
    private const string _xml_element_OriginEntities = "OriginEntities";
    private const string _xml_element_DestinationEntities = "DestinationEntities";
    private const string _xml_element_PathFilters = "PathFilters";
    private const string _xml_element_DefaultTraversalDirectionType = "DefaultTraversalDirectionType";
    private const string _xml_element_TraversalDirections = "TraversalDirections";
    private const string _xml_element_EntityUsage = "EntityUsage";
    private const string _xml_element_PathMode = "PathMode";
    private const string _xml_element_MinPathLength = "MinPathLength";
    private const string _xml_element_MaxPathLength = "MaxPathLength";
    private const string _xml_element_MaxCountPaths = "MaxCountPaths";
    /// <summary>
    /// Each JSON key is the camel-case form of its XML element name; Serialize and Deserialize must
    /// use the same key for a field, or a round trip drops it.
    /// </summary>
    private const string _json_property_name = "name";
    private const string _json_property_originEntities = "originEntities";
    private const string _json_property_destinationEntities = "destinationEntities";
    private const string _json_property_pathFilters = "pathFilters";
    private const string _json_property_defaultTraversalDirectionType = "defaultTraversalDirectionType";
    private const string _json_property_traversalDirections = "traversalDirections";
    private const string _json_property_entityUsage = "entityUsage";
    private const string _json_property_pathMode = "pathMode";
    private const string _json_property_minPathLength = "minPathLength";
    private const string _json_property_maxPathLength = "maxPathLength";
    private const string _json_property_maxCountPaths = "maxCountPaths";

    private string _name;
    private CIMFilteredFindPathsEntity[] _originEntities;
    private CIMFilteredFindPathsEntity[] _destinationEntities;
    private CIMFilteredFindPathsPathFilter[] _pathFilters;
    /// <summary>
    /// The three enum fields have no initializer, so they start at their type's zero value.
    /// </summary>
    private KGTraversalDirectionType _defaultTraversalDirectionType;
    private CIMKGTraversalDirection[] _traversalDirections;
    private FilteredFindPathsEntityUsage _entityUsage;
    private KGPathMode _pathMode;
    /// <summary>
    /// Starts at 1 rather than 0; Serialize passes this same 1 to AddValueProperty, so a change
    /// here must be mirrored there.
    /// </summary>
    private int _minPathLength = 1;
    /// <summary>
    /// Left at 0, the same figure Serialize passes with it.
    /// </summary>
    private int _maxPathLength;
    /// <summary>
    /// Starts at 100000, the figure also passed to AddValueProperty in Serialize; the two must
    /// agree.
    /// </summary>
    private int _maxCountPaths = 100000;
    #endregion

    #region Public properties
    /// <summary>
    /// Every setter assigns without comparing against the old value, so setting an equal value
    /// still raises a change notification.
    /// </summary>
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
        RaisePropertyChanged(_xml_element_Name);
      }
    }

    /// <summary>
    /// The setter keeps the caller's array reference, so later edits to that array's items show
    /// through this object without any notification.
    /// </summary>
    public CIMFilteredFindPathsEntity[] OriginEntities
    {
      get
      {
        return _originEntities;
      }
      set
      {
        _originEntities = value;
        RaisePropertyChanged(_xml_element_OriginEntities);
      }
    }

    public CIMFilteredFindPathsEntity[] DestinationEntities
    {
      get
      {
        return _destinationEntities;
      }
      set
      {
        _destinationEntities = value;
        RaisePropertyChanged(_xml_element_DestinationEntities);
      }
    }

    public CIMFilteredFindPathsPathFilter[] PathFilters
    {
      get
      {
        return _pathFilters;
      }
      set
      {
        _pathFilters = value;
        RaisePropertyChanged(_xml_element_PathFilters);
      }
    }

    public KGTraversalDirectionType DefaultTraversalDirectionType
    {
      get
      {
        return _defaultTraversalDirectionType;
      }
      set
      {
        _defaultTraversalDirectionType = value;
        RaisePropertyChanged(_xml_element_DefaultTraversalDirectionType);
      }
    }

    public CIMKGTraversalDirection[] TraversalDirections
    {
      get
      {
        return _traversalDirections;
      }
      set
      {
        _traversalDirections = value;
        RaisePropertyChanged(_xml_element_TraversalDirections);
      }
    }

    public FilteredFindPathsEntityUsage EntityUsage
    {
      get
      {
        return _entityUsage;
      }
      set
      {
        _entityUsage = value;
        RaisePropertyChanged(_xml_element_EntityUsage);
      }
    }

    public KGPathMode PathMode
    {
      get
      {
        return _pathMode;
      }
      set
      {
        _pathMode = value;
        RaisePropertyChanged(_xml_element_PathMode);
      }
    }

    public int MinPathLength
    {
      get
      {
        return _minPathLength;
      }
      set
      {
        _minPathLength = value;
        RaisePropertyChanged(_xml_element_MinPathLength);
      }
    }

    public int MaxPathLength
    {
      get
      {
        return _maxPathLength;
      }
      set
      {
        _maxPathLength = value;
        RaisePropertyChanged(_xml_element_MaxPathLength);
      }
    }

    public int MaxCountPaths
    {
      get
      {
        return _maxCountPaths;
      }
      set
      {
        _maxCountPaths = value;
        RaisePropertyChanged(_xml_element_MaxCountPaths);
      }
    }
    #endregion

    #region XML
    /// <summary>
    /// Returns true when the current element belongs to this class or its base, telling the caller
    /// it was consumed. The base looks first, so its elements are never claimed here. Matching is
    /// by name, so element order in the input does not matter to this method. Fields are set
    /// directly, not through the properties, so reading raises no change notifications.
    /// </summary>
    protected override bool ReadXmlElement(XmlReader reader)
    {
      if (base.ReadXmlElement(reader))
        return true;

      if (reader.Name == _xml_element_Name)
      {
        _name = reader.ReadBasicElement<string>();
        return true;
      }

      if (reader.Name == _xml_element_OriginEntities)
      {
        // Entity arrays are read by ReadCIMArrayElement with the item type as type argument, so
        // each item's parsing is done by that item's own class.
        _originEntities = reader.ReadCIMArrayElement<CIMFilteredFindPathsEntity>();
        return true;
      }

      if (reader.Name == _xml_element_DestinationEntities)
      {
        _destinationEntities = reader.ReadCIMArrayElement<CIMFilteredFindPathsEntity>();
        return true;
      }

      if (reader.Name == _xml_element_PathFilters)
      {
        _pathFilters = reader.ReadCIMArrayElement<CIMFilteredFindPathsPathFilter>();
        return true;
      }

      if (reader.Name == _xml_element_DefaultTraversalDirectionType)
      {
        // Enums go through the same generic ReadBasicElement as strings and ints; the type
        // argument picks the target type.
        _defaultTraversalDirectionType = reader.ReadBasicElement<KGTraversalDirectionType>();
        return true;
      }

      if (reader.Name == _xml_element_TraversalDirections)
      {
        _traversalDirections = reader.ReadCIMArrayElement<CIMKGTraversalDirection>();
        return true;
      }

      if (reader.Name == _xml_element_EntityUsage)
      {
        _entityUsage = reader.ReadBasicElement<FilteredFindPathsEntityUsage>();
        return true;
      }

      if (reader.Name == _xml_element_PathMode)
      {
        _pathMode = reader.ReadBasicElement<KGPathMode>();
        return true;
      }

      if (reader.Name == _xml_element_MinPathLength)
      {
        // If an element is absent from the input, no branch runs for it and its field keeps its
        // earlier value, such as the initial 1 for MinPathLength or 100000 for MaxCountPaths.
        _minPathLength = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_MaxPathLength)
      {
        _maxPathLength = reader.ReadBasicElement<int>();
        return true;
      }

      if (reader.Name == _xml_element_MaxCountPaths)
      {
        _maxCountPaths = reader.ReadBasicElement<int>();
        return true;
      }

      // False tells the caller that neither this class nor its base knows the element.
      return false;
    }

    /// <summary>
    /// Writes the base class's elements first, then every field of this class in a fixed order,
    /// each under the same name ReadXmlElement matches.
    /// </summary>
    protected override void WriteXmlElements(XmlWriter writer)
    {
      base.WriteXmlElements(writer);
      writer.WriteElement(_xml_element_Name, _name);
      writer.WriteArrayElement(_xml_element_OriginEntities, _originEntities);
      writer.WriteArrayElement(_xml_element_DestinationEntities, _destinationEntities);
      writer.WriteArrayElement(_xml_element_PathFilters, _pathFilters);
      writer.WriteElement(_xml_element_DefaultTraversalDirectionType, _defaultTraversalDirectionType);
      writer.WriteArrayElement(_xml_element_TraversalDirections, _traversalDirections);
      writer.WriteElement(_xml_element_EntityUsage, _entityUsage);
      writer.WriteElement(_xml_element_PathMode, _pathMode);
      writer.WriteElement(_xml_element_MinPathLength, _minPathLength);
      writer.WriteElement(_xml_element_MaxPathLength, _maxPathLength);
      writer.WriteElement(_xml_element_MaxCountPaths, _maxCountPaths);
    }
    #endregion

    #region JSON
    /// <summary>
    /// Builds the JSON form after the base class adds its own keys; arrays go through
    /// AddCIMObjectArrayProperty with the same settings so each nested item writes its own JSON.
    /// </summary>
    internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
    {
      base.Serialize(jObject, settings);
      jObject.AddValueProperty(_json_property_name, _name, true);
      jObject.AddCIMObjectArrayProperty(_json_property_originEntities, _originEntities, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_destinationEntities, _destinationEntities, settings);
      jObject.AddCIMObjectArrayProperty(_json_property_pathFilters, _pathFilters, settings);
      // Enum fields are written as member names through ToString, not as numbers; Deserialize
      // reads them back with TrySetEnumMember of the matching enum type.
      jObject[_json_property_defaultTraversalDirectionType] = _defaultTraversalDirectionType.ToString();
      jObject.AddCIMObjectArrayProperty(_json_property_traversalDirections, _traversalDirections, settings);
      jObject[_json_property_entityUsage] = _entityUsage.ToString();
      jObject[_json_property_pathMode] = _pathMode.ToString();
      // The last argument of each of these three calls equals the field's initial value: 1, 0 and
      // 100000.
      jObject.AddValueProperty(_json_property_minPathLength, _minPathLength, 1);
      jObject.AddValueProperty(_json_property_maxPathLength, _maxPathLength, 0);
      jObject.AddValueProperty(_json_property_maxCountPaths, _maxCountPaths, 100000);
    }

    /// <summary>
    /// Each TrySet helper receives its field by ref so it can assign it in place; the base class is
    /// handled first, mirroring Serialize.
    /// </summary>
    internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
    {
      base.Deserialize(jObject, settings);
      jObject.TrySetSimpleMember(_json_property_name, ref _name);
      jObject.TrySetCIMObjectArrayMember(_json_property_originEntities, ref _originEntities, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_destinationEntities, ref _destinationEntities, settings);
      jObject.TrySetCIMObjectArrayMember(_json_property_pathFilters, ref _pathFilters, settings);
      jObject.TrySetEnumMember<KGTraversalDirectionType>(_json_property_defaultTraversalDirectionType,
        ref _defaultTraversalDirectionType);
      jObject.TrySetCIMObjectArrayMember(_json_property_traversalDirections, ref _traversalDirections, settings);
      jObject.TrySetEnumMember<FilteredFindPathsEntityUsage>(_json_property_entityUsage, ref _entityUsage);
      jObject.TrySetEnumMember<KGPathMode>(_json_property_pathMode, ref _pathMode);
      jObject.TrySetSimpleMember(_json_property_minPathLength, ref _minPathLength);
      jObject.TrySetSimpleMember(_json_property_maxPathLength, ref _maxPathLength);
      jObject.TrySetSimpleMember(_json_property_maxCountPaths, ref _maxCountPaths);
    }

    /// <summary>
    /// Static entry point that turns a JSON string into a new instance; settings may be left null.
    /// </summary>
    public static CIMFilteredFindPathsConfiguration FromJson(
      string json, JsonDeserializationSettings settings = null)
    {
      return JsonUtils.FromJson<CIMFilteredFindPathsConfiguration>(json, settings);
    }

    public override string ToJson(JsonSerializationSettings settings = null)
    {
      return JsonUtils.ToJson(this, settings);
    }
    #endregion

    /// <summary>
    /// The result is typed as this class, so callers need no cast.
    /// </summary>
    public CIMFilteredFindPathsConfiguration Clone()
    {
      return JsonUtils.Clone(this);
    }
  }
}
