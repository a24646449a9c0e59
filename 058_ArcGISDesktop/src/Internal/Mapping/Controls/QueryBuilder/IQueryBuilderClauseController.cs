/*
 * Operations a query builder offers its clause view models: removing a clause, starting and
 * finishing or cancelling an edit, reporting selection, and cancelling unique-value requests.
 * Removal and editing each have a Can query, and two flags report the editing state and whether
 * fields can be used.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  // clause controller checks state of query builder
  internal interface IQueryBuilderClauseController
  {
    void RemoveClause(QueryBuilderExpressionClauseViewModel clauseVm);
    bool CanRemoveClause(QueryBuilderExpressionClauseViewModel clauseVm);
    void StartEditingClause(QueryBuilderExpressionClauseViewModel clauseVm);
    bool CanStartEditngClause(QueryBuilderExpressionClauseViewModel clauseVm);
    void OnEditingComplete(QueryBuilderExpressionClauseViewModel clauseVm, bool cancelled);
    void OnClauseSelected(QueryBuilderExpressionClauseViewModel clauseVm, bool isSelected);
    void CancelCurrentUniqueValueRequests(QueryBuilderField ignoreField);
    bool IsEditingClause { get; set; }
    bool CanUseFields { get; }
  }
}
