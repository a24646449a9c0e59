using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Popups
{
  /// <summary>
  /// An Arcade expression of a pop-up or a report, as text names it: "{expression/name}" in the text,
  /// "Title {expression/name}" in lists.
  /// </summary>
  public class PopupInfoExpression
  {
    public PopupInfoExpression(CIMExpressionInfo expression)
    {
      Name = expression?.Name;
      Title = expression?.Title;
      Expression = expression?.Expression;
      ReturnType = expression?.ReturnType ?? ExpressionReturnType.Default;
    }

    public string Name { get; set; }
    public string Title { get; set; }
    public string Expression { get; set; }
    public ExpressionReturnType ReturnType { get; set; }

    /// <summary>The field name text uses for an expression: "expression/" and its name.</summary>
    public static string ExpandedExpressionName(string name) => "expression/" + name;

    /// <summary>The expression as text inserts it, in braces.</summary>
    public string EncodedName => "{" + ExpandedExpressionName(Name) + "}";

    /// <summary>The name shown in lists: the title and the encoded name.</summary>
    public string DisplayName => ToString();

    public override string ToString() => $"{Title} {EncodedName}";
  }
}
