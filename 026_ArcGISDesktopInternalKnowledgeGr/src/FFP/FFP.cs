/*
 * Plain data classes with public fields and no methods, describing a portal's credentials, a
 * knowledge graph's URL and data model, and sets of instances, types or type-and-filter pairs that
 * PathFilter pairs up for entities and relationships.
 */
using ArcGIS.Core.Internal.CIM;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.FFP
{
  public class Portal
  {
    /// <summary>
    /// Portal and KnowledgeGraph strings start empty rather than null.
    /// </summary>
    public string url = "";
    public string username = "";
    public string password = "";
  }
  public class Property
  {
    public string name;
    public string type;
    public Property() { }
  }
  public class DataModel
  {
    public List<string> entity_types;
    public List<string> relationship_types;
    public Dictionary<string, List<Property>> properties;
  }
  public class KnowledgeGraph
  {
    public string url = "";
    public DataModel datamodel;

  }
  public class Instance
  {
    public string type;
    public string id;
    public Instance() { }
  }
  public class TypeAndPropertyFilter
  {
    public string type;
    public string property_filter;
    public TypeAndPropertyFilter() { }
  }
  public class ItemSet
  {
    /// <summary>
    /// All three lists start null rather than empty, so readers must null-check each one.
    /// </summary>
    public List<Instance> instances = null;
    public List<string> types = null;
    public List<TypeAndPropertyFilter> types_with_property_filters = null;
  }
  public class PathFilter
  {
    public ItemSet entities;
    public ItemSet relationships;
  }
  public class RelationshipTraversal
  {
    public TraversalDirectionType default_traversal;
    /// <summary>
    /// This dictionary also starts null and must be checked before lookup.
    /// </summary>
    public Dictionary<string, TraversalDirectionType> traversal_by_type = null;
  }
  public class ShortestPaths
  {
    public List<string> entities = null;
    public List<string> relationships = null;
  }
}
