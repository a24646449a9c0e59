namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  //consumers of Querybuilder components responsible for keeping track of others items she/he has created
  //must implement this interface to track
  internal interface IQueryBuilderExpressionItem
  {
    /// <summary>
    /// The operator that joins this item to the clause before it.
    /// </summary>
    QueryClauseBooleanOperator BooleanOperator { get; set; }
  }
}
