using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// A collection of properties that define a join for a relationship class.
  /// </summary>
  public sealed class JoinDescription
  {
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly RelationshipClass _relationshipClass;

    /// <summary>
    /// Initializes a new instance of the <see cref="JoinDescription"/> class.
    /// </summary>
    /// <param name="relationshipClass">The relationship class.</param>
    public JoinDescription(RelationshipClass relationshipClass)
    {
      // The relationship class is required and fixed; every other setting has a default or may
      // stay null.
      GeodatabaseUtil.ThrowIfArgumentIsNull(relationshipClass, "relationshipClass");

      _relationshipClass = relationshipClass;
      // Set default values.
      JoinType = ArcGIS.Core.Data.JoinType.InnerJoin;
      JoinDirection = ArcGIS.Core.Data.JoinDirection.Forward;
    }

    /// <summary>
    /// Gets the relationship class to join on.
    /// </summary>
    public RelationshipClass RelationshipClass
    {
      get
      {
        return _relationshipClass;
      }
    }

    /// <summary>
    /// Gets or sets the query filter. Note that only the where clause, and subfields is applied, and order by clauses are disregarded on the features in the table returned from <see cref="Join.GetJoinedTable"/>. This is to say that the WhereClause should reference the attribute names, as found in the joined table, and it can work with inner joins, in addition to full outer joins.
    /// </summary>
    /// <value>
    /// The query filter specifying a restriction on the origin table.
    /// </value>
    /// <remarks>
    /// For backward compatibility with version 1.2, the WhereClause must not specify the relationship class name when specifying <see cref="JoinDescription.QueryFilter"/> parameter.
    /// <i>Incorrect</i> code to set a query filter: where.QueryFilter = new QueryFilter() { WhereClause = rel.Fields.COMPUTED_AREA + " > 2";
    /// <i>Correct</i> code to set a query filter: where.QueryFilter = new QueryFilter() { WhereClause = "COMPUTED_AREA > 2";
    /// </remarks>
    public QueryFilter QueryFilter { get; set; }

    /// <summary>
    /// Gets or sets the selection of origin row to use for the join.
    /// </summary>
    /// <value>
    /// The selection of origin rows to use for the join.
    /// </value>
    public Selection Selection { get; set; }

    /// <summary>
    /// Gets or sets the fields to be returned from the destination table.
    /// </summary>
    /// <value>
    /// The fields to be returned.
    /// </value>
    public IReadOnlyList<Field> TargetFields { get; set; }

    /// <summary>
    /// Gets or sets the join direction. Allows you to join from the origin to destination or the destination to origin. 
    /// </summary>
    /// <value>
    /// The direction of the join.
    /// </value>
    public JoinDirection JoinDirection { get; set; }

    /// <summary>
    /// Gets or sets the join type. Allows for left outer and inner join support. Use this for optimal performance.
    /// </summary>
    /// <value>
    /// The type of the join.
    /// </value>
    public JoinType JoinType { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether an exception is raised when the this join cannot be processed on the server.
    /// </summary>
    /// <value>
    /// <c>true</c> if error raised; otherwise, <c>false</c>. The default is <c>false</c>.
    /// </value>
    public bool ErrorOnFailureToProcessJoinOnServerSide { get; set; }
  }
}
