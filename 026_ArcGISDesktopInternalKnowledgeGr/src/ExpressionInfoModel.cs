using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// An expression that gives a property its value: its title, name, text and the type it returns.
  /// </summary>
  public class ExpressionInfoModel
  {
    public ExpressionInfoModel(string title, string name, string expression, ExpressionReturnType returnType)
    {
      Title = title;
      Name = name;
      Expression = expression;
      ReturnType = returnType;
    }

    public string Title { get; }

    public string Name { get; }

    public string Expression { get; }

    public ExpressionReturnType ReturnType { get; }

    public ExpressionInfoModel Clone()
    {
      return new ExpressionInfoModel(Title, Name, Expression, ReturnType);
    }
  }
}
