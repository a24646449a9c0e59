using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Core.Data.DDL.Knowledge
{
  /// <summary>Define a <see cref="ArcGIS.Core.Data.Knowledge.KnowledgeGraphEntityType"/> description for use with Geodatabase.ExecuteDDL</summary>
  /// <remarks>
  /// <para>Instances of this class encapsulate the information needed to construct a new entity type or alter an existing one.</para>
  /// <para>After configuring this object, a collection <see cref="KnowledgeGraphEntityTypeDescription"/>'s can be passed directly to Geodatabase.ExecuteDDL to create new entity types.</para>
  /// </remarks>
  /// <seealso cref="Geodatabase.ExecuteDDL"/>
  /// <seealso cref="KnowledgeGraphRelationshipTypeDescription"/>
  public sealed class KnowledgeGraphEntityTypeDescription : KnowledgeGraphTypeDescription
  {

    /// <summary>
    /// Every constructor sets _namedType to EntityType, so GetOperation always produces entity-type
    /// operation names.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal KnowledgeGraphEntityTypeDescription() => _namedType = KnowledgeGraphNamedType.EntityType;

    /// <summary>Create a new instance of <see cref="KnowledgeGraphEntityTypeDescription"/>.</summary>
    /// <param name="name">Entity type name</param>
    public KnowledgeGraphEntityTypeDescription(string name) : base(name) => _namedType = KnowledgeGraphNamedType.EntityType;

    /// <summary>Create a new instance of <see cref="KnowledgeGraphEntityTypeDescription"/>.</summary>
    /// <param name="name">Entity type name</param>
    /// <param name="propertyDescriptions">The properties of the entity type.</param>
    public KnowledgeGraphEntityTypeDescription(string? name,
                                               IEnumerable<KnowledgeGraphPropertyDescription>? propertyDescriptions)
      : this(name, propertyDescriptions, null) { }

    /// <summary>Create a new instance of <see cref="KnowledgeGraphEntityTypeDescription"/> with the given name and shape description.</summary>
    /// <param name="name">Entity type name</param>
    /// <param name="shapeDescription">If the KnowledgeGraph object is spatial</param>
    public KnowledgeGraphEntityTypeDescription(string? name,
                                               ShapeDescription? shapeDescription)
      : base(name, new List<KnowledgeGraphPropertyDescription>(), shapeDescription) => _namedType = KnowledgeGraphNamedType.EntityType;

    /// <summary>Create a new instance of <see cref="KnowledgeGraphEntityTypeDescription"/> with the given table name and fields</summary>
    /// <param name="name">Entity type name</param>
    /// <param name="propertyDescriptions">The properties of the entity type.</param>
    /// <param name="shapeDescription">If the KnowledgeGraph object is spatial</param>
    public KnowledgeGraphEntityTypeDescription(string? name,
                                               IEnumerable<KnowledgeGraphPropertyDescription>? propertyDescriptions,
                                               ShapeDescription? shapeDescription)
                                               : base(name, propertyDescriptions, shapeDescription) => _namedType = KnowledgeGraphNamedType.EntityType;

    #region Initialize From Table Defintions

    /// <summary>Create a new instance of <see cref="KnowledgeGraphEntityTypeDescription"/> from the given table/feature class definition .</summary>
    /// <param name="tableDefinition">Defintion of the object class</param>
    /// <exception cref="ArgumentException">Invalid shape field</exception>
    public KnowledgeGraphEntityTypeDescription(TableDefinition tableDefinition) : this(tableDefinition.GetName(), tableDefinition, null) { }

    /// <summary>Create a new instance of <see cref="KnowledgeGraphEntityTypeDescription"/>.</summary>
    /// <param name="name">Entity type name</param>
    /// <param name="tableDefinition">Definition for the given entity type.</param>
    /// <exception cref="ArgumentException">Invalid shape field</exception>
    public KnowledgeGraphEntityTypeDescription(string? name,
                                               TableDefinition tableDefinition)
                                               : this(name, tableDefinition, null) { }

    /// <summary>Create a new instance of <see cref="KnowledgeGraphEntityTypeDescription"/>.</summary>
    /// <param name="name">Entity type name</param>
    /// <param name="tableDefinition">Definition for the given entity type.</param>
    /// <param name="shapeDescription">If the KnowledgeGraph object is spatial</param>
    public KnowledgeGraphEntityTypeDescription(string? name,
                                               TableDefinition tableDefinition,
                                               ShapeDescription? shapeDescription)
                                               : base(name, tableDefinition, shapeDescription) => _namedType = KnowledgeGraphNamedType.EntityType;

    #endregion Initialize From Table Defintions

    #region Initialize From KG Type

    /// <summary>Create a new instance of <see cref="KnowledgeGraphEntityTypeDescription"/> from the given entity type.</summary>
    /// <param name="entityType">Definition of an Entity Type</param>
    public KnowledgeGraphEntityTypeDescription(ArcGIS.Core.Data.Knowledge.KnowledgeGraphEntityType entityType) : this(entityType.GetName(), entityType) { }

    /// <summary>Create a new instance of <see cref="KnowledgeGraphEntityTypeDescription"/>.</summary>
    /// <param name="name">Entity type name</param>
    /// <param name="entityType">Definition of an Entity Type</param>
    public KnowledgeGraphEntityTypeDescription(string? name,
                                               ArcGIS.Core.Data.Knowledge.KnowledgeGraphEntityType entityType)
                                               : this(name, entityType, null) { }

    /// <summary>Create a new instance of <see cref="KnowledgeGraphEntityTypeDescription"/>.</summary>
    /// <param name="name">Entity type name</param>
    /// <param name="entityType">Definition of an Entity Type</param>
    /// <param name="shapeDescription">If the KnowledgeGraph object is spatial</param>
    public KnowledgeGraphEntityTypeDescription(string? name,
                                               ArcGIS.Core.Data.Knowledge.KnowledgeGraphEntityType entityType,
                                               ShapeDescription? shapeDescription)
                                               : base(name, entityType, shapeDescription)=> _namedType = KnowledgeGraphNamedType.EntityType;

    #endregion Initialize From KG Type
  }
}
