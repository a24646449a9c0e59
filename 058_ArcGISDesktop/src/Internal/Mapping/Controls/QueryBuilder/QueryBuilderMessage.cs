namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  /// <summary>
  /// A warning or error that checking a query builder expression gave.
  /// </summary>
  public class QueryBuilderMessage
  {
    public QueryBuilderMessage(string text, QueryBuilderMessageType messageType,
      QueryBuilderMessageCategory category = QueryBuilderMessageCategory.ExpressionClause)
    {
      Text = text;
      MessageType = messageType;
      Category = category;
    }

    public string Text { get; }

    public QueryBuilderMessageType MessageType { get; }

    public QueryBuilderMessageCategory Category { get; }

    public override string ToString()
    {
      return Text;
    }
  }
}
