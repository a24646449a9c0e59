using System.ComponentModel;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// Definition of a 'virtual' relationship that can subsequently be used to open a <see cref="VirtualRelationshipClass"/>.
  /// </summary>
  /// <remarks>
  /// <para>
  ///   A 'virtual' relationship is not saved anywhere, but can be useful to query some information (e.g. related rows that
  ///   could typically be queried only after actually creating a relationship in the data store) that is impossible or impractical
  ///   to obtain from that data store. It also lets you create a relationship on tables that cannot be in the same data store.
  /// </para>
  /// <para>
  ///   Each key must not contain more than one field. The type of the primary key in the origin table and
  ///   the type of the foreign key in the destination table must match (e.g. a primary key of type ObjectID cannot be used
  ///   with a foreign key of type String).
  /// </para>
  /// </remarks>
  public sealed class VirtualRelationshipClassDescription
  {
    /// <summary>
    /// Each key is held as a single field, matching the one-field rule in the remarks.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Field _primaryKeyInOriginTable;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Field _foreignKeyInDestinationTable;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly RelationshipCardinality _cardinality;

    /// <summary>
    /// Construct a new definition of a 'virtual' relationship.
    /// </summary>
    /// <param name="primaryKeyInOriginTable">The primary key of the origin table.</param>
    /// <param name="foreignKeyInDestinationTable">The foreign key in the destination table.</param>
    /// <param name="cardinality">The relationship cardinality. This value must be either <see cref="RelationshipCardinality.OneToOne"/>
    /// or <see cref="RelationshipCardinality.OneToMany"/>.</param>
    public VirtualRelationshipClassDescription(
      Field primaryKeyInOriginTable,
      Field foreignKeyInDestinationTable,
      RelationshipCardinality cardinality)
    {
      // Both key fields are required, and a null in either throws before the cardinality check.
      GeodatabaseUtil.ThrowIfArgumentIsNull(primaryKeyInOriginTable, "primaryKeyInOriginTable");
      GeodatabaseUtil.ThrowIfArgumentIsNull(foreignKeyInDestinationTable, "foreignKeyInDestinationTable");

      // The range test relies on the enum order from OneToOne to OneToMany, so any other
      // cardinality is rejected.
      if (cardinality < RelationshipCardinality.OneToOne || cardinality > RelationshipCardinality.OneToMany)
      {
        throw new System.ArgumentOutOfRangeException(
          "cardinality",
          string.Format(
            "The relationship cardinality must be either {0} or {1}.",
            RelationshipCardinality.OneToOne,
            RelationshipCardinality.OneToMany));
      }
      
      // Keys and cardinality are fixed after construction. The name and path labels below are
      // settable and unvalidated, so they may stay null.
      _primaryKeyInOriginTable = primaryKeyInOriginTable;
      _foreignKeyInDestinationTable = foreignKeyInDestinationTable;
      _cardinality = cardinality;
    }

    /// <summary>
    /// Gets the primary key of the origin table.
    /// </summary>
    public Field PrimaryKeyInOriginTable
    {
      get { return _primaryKeyInOriginTable; }
    }

    /// <summary>
    /// Gets the foreign key in the destination table.
    /// </summary>
    public Field ForeignKeyInDestinationTable
    {
      get { return _foreignKeyInDestinationTable; }
    }

    /// <summary>
    /// Gets the relationship cardinality.
    /// </summary>
    public RelationshipCardinality Cardinality
    {
      get { return _cardinality; }
    }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    public string Name
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the forward path label.
    /// </summary>
    public string ForwardPathLabel
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the backward path label.
    /// </summary>
    public string BackwardPathLabel
    {
      get;
      set;
    }
  }
}
