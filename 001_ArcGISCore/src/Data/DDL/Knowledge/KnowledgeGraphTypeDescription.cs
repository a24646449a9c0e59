/*
 * Holds the state shared by entity and relationship type descriptions: a name, an optional alias,
 * a list of property descriptions, an optional shape description and the named-type kind that
 * subclasses assign. Constructors fill this state in one of two ways. Some take supplied
 * properties directly. Others go through InitializeFrom, which copies fields from a table
 * definition or properties from an existing knowledge graph type. Every path that takes a caller's
 * shape runs it through ValidateShapeDescription, which rejects multipatch geometry. GetOperation
 * joins an action prefix, the kind and either Table or FeatureClass into an operation name, and
 * the public getters hand out copies instead of the stored objects.
 */
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Core.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Core.Data.DDL.Knowledge
{
  /// <summary>Define a base type for <see cref="KnowledgeGraphEntityTypeDescription"/> and <see cref="KnowledgeGraphRelationshipTypeDescription"/></summary>
  /// <remarks>
  /// <para>Instances of this class encapsulate the information needed to construct an entity or relationship type.</para>
  /// </remarks>
  /// <seealso cref="Geodatabase.ExecuteDDL"/>
  public abstract class KnowledgeGraphTypeDescription : Description
  {
    /// <summary>
    /// Null means the type is non-spatial; HasShapeDescription, the ShapeDescription getter and
    /// GetOperation all branch on this.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected ShapeDescription? _shapeDescription;

    /// <summary>
    /// Base constructors never set this, so it holds the enum's default until a derived constructor
    /// body assigns it after the base constructor returns.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal KnowledgeGraphNamedType _namedType;

    /// <summary>
    /// Created at declaration so every constructor can append to it straight away.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected List<KnowledgeGraphPropertyDescription> _propertyDescriptions = new List<KnowledgeGraphPropertyDescription>();

    #region Constructors

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal KnowledgeGraphTypeDescription() { }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal KnowledgeGraphTypeDescription(string? name) => SetName(name);

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal KnowledgeGraphTypeDescription(string? name,
                                                     IEnumerable<KnowledgeGraphPropertyDescription>? propertyDescriptions,
                                                     ShapeDescription? shapeDescription)
    {
      // A null property sequence leaves the list empty instead of failing.
      SetName(name);
      if (propertyDescriptions != null)
      {
        _propertyDescriptions.AddRange(propertyDescriptions);
      }
      // Validation runs before assignment, so a multipatch shape throws ArgumentException and is
      // never stored.
      ValidateShapeDescription(shapeDescription);
      _shapeDescription = shapeDescription;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal KnowledgeGraphTypeDescription(string? name, TableDefinition tableDefinition, ShapeDescription? shapeDescription)
      => InitializeFrom(name, tableDefinition, null, shapeDescription);

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal KnowledgeGraphTypeDescription(string? name, KnowledgeGraphNamedObjectType knowledgeGraphNamedObjectType, ShapeDescription? shapeDescription)
      => InitializeFrom(name, null, knowledgeGraphNamedObjectType, shapeDescription);

    #endregion Constructors

    /// <summary>
    /// For example, a prefix of "Create" on an entity type with a shape gives "Create" +
    /// "EntityType" + "FeatureClass"; without a shape the last part is "Table".
    /// </summary>
    internal virtual string GetOperation(string action_prefix)
    {
      var typeName = _namedType.ToString();
      var objectTypeName = HasShapeDescription ? "FeatureClass" : "Table";
      return action_prefix + typeName + objectTypeName;
    }

    internal KnowledgeGraphNamedType KnowledgeGraphNamedType => _namedType;

    public string? AliasName { get; set; }

    public bool HasShapeDescription => _shapeDescription != null;

    /// <summary>
    /// Returns a new ShapeDescription, so edits by the caller do not reach the stored shape.
    /// </summary>
    public ShapeDescription? ShapeDescription => HasShapeDescription ? new ShapeDescription(_shapeDescription!) : null;

    internal void InitializeFrom(string? name,
                                 TableDefinition? tableDefinition,
                                 KnowledgeGraphNamedObjectType? knowledgeGraphNamedObjectType,
                                 ShapeDescription? shapeDescription)
    {
      // At least one source is required; when both are given, the table definition branch wins and
      // the type is ignored.
      if (tableDefinition == null && knowledgeGraphNamedObjectType == null)
      {
        throw new ArgumentNullException("table definition and/or knowledge graph type cannot be null");
      }

      SetName(name);
      if (tableDefinition != null)
      {
        tableDefinition.ValidateCall();
        // Update/initialize the properties.
        AliasName = tableDefinition.GetAliasName();
        // The alias is taken from the source before the properties are copied; a later set of
        // AliasName replaces it.
        GetPropDescriptionsFromDefinition(tableDefinition, shapeDescription);
      }
      else
      {
        knowledgeGraphNamedObjectType!.ValidateCall();
        // Update/initialize the properties.
        AliasName = knowledgeGraphNamedObjectType.GetAliasName();
        GetPropDescriptionsFromType(knowledgeGraphNamedObjectType, shapeDescription);
      }
    }

    #region Table Definition Methods

    protected internal void GetPropDescriptionsFromDefinition(TableDefinition tableDefinition,
                                                              ShapeDescription? shapeDescription)
    {
      if (_propertyDescriptions == null)
      {
        _propertyDescriptions = new List<KnowledgeGraphPropertyDescription>();
      }

      // Fields pass through a TableDescription built from the definition, and each of its field
      // descriptions becomes one property description, appended after any already in the list.
      var tableDescription = new TableDescription(tableDefinition);
      foreach (var fieldDescription in tableDescription.FieldDescriptions)
      {
        _propertyDescriptions.Add(new KnowledgeGraphPropertyDescription(fieldDescription));
      }

      // If the shapeDescription is not null, then it should be used to initialize the shape.
      // Otherwise, we initialize it from the information from the table definition.
      if (shapeDescription != null)
      {
        // An explicit shape takes priority over whatever the definition carries, and it is copied
        // so that later edits by the caller have no effect.
        ValidateShapeDescription(shapeDescription);
        _shapeDescription = new ShapeDescription(shapeDescription);
      }
      else if (tableDefinition is FeatureClassDefinition fcDefinition)
      {
        // Only a feature class definition yields a shape; a plain table stays non-spatial unless a
        // shape was passed in.
        var sd = new ShapeDescription(fcDefinition);
        ValidateShapeDescription(sd);

        _shapeDescription = sd;
      }
    }
    #endregion

    #region KnowledgeGraphType methods

    protected internal void GetPropDescriptionsFromType(KnowledgeGraphNamedObjectType knowledgeGraphNamedObjectType,
                                                        ShapeDescription? shapeDescription)
    {
      if (_propertyDescriptions == null)
      {
        _propertyDescriptions = new List<KnowledgeGraphPropertyDescription>();
      }

      // Exclude spatial props.
      foreach (var prop in knowledgeGraphNamedObjectType.GetProperties().Where(prop => prop.FieldType != FieldType.Geometry))
      {
        // Geometry properties are filtered out above because the shape is carried by
        // _shapeDescription rather than as a property.
        _propertyDescriptions.Add(new KnowledgeGraphPropertyDescription(prop));
      }

      // If the shapeDescription is not null, then it should be used to initialize the shape.
      // Otherwise, we initialize it from the information from the knowledge graph type.
      if (shapeDescription != null)
      {
        // An explicit shape again overrides the one from the source type.
        ValidateShapeDescription(shapeDescription);
        _shapeDescription = new ShapeDescription(shapeDescription);
      }
      else if (knowledgeGraphNamedObjectType.GetIsSpatial())
      {
        // A spatial type has its shape rebuilt from its shape field name, geometry type and
        // spatial reference.
        var shapeFieldName = knowledgeGraphNamedObjectType.GetShapeField();
        var (gType, sRef) = knowledgeGraphNamedObjectType.GetShapeDefinition();
        _shapeDescription = new ShapeDescription(shapeFieldName, gType, sRef);
      }
    }

    #endregion KnowledgeGraphType methods

    #region Properties

    public IReadOnlyList<KnowledgeGraphPropertyDescription> PropertyDescriptions
    {
      get
      {
        List<KnowledgeGraphPropertyDescription> copy = new List<KnowledgeGraphPropertyDescription>();
#pragma warning disable CS8601
        // Copy constructor vs. clone. Field desription is the base class of the KnowledgeGraphPropertyDescription.
        foreach (var description in _propertyDescriptions)
        {
          // Each element is rebuilt through the FieldDescription-based constructor, so callers get
          // fresh objects and cannot change the stored descriptions.
          copy.Add(new KnowledgeGraphPropertyDescription((FieldDescription)description));
        }
#pragma warning restore CS8601

        return copy.AsReadOnly();
      }
    }

    #endregion Properties

    #region Toolbox

    private void ValidateShapeDescription(ShapeDescription? shapeDescription)
    {
      // Only multipatch is rejected; a null shape passes and simply means non-spatial.
      if (shapeDescription != null && shapeDescription.GeometryType == GeometryType.Multipatch)
      {
        throw new ArgumentException($"The {nameof(GeometryType)} of the ShapeDescription is invalid or unsupported for this operation");
      }
    }

    #endregion Toolbox

  }
}
