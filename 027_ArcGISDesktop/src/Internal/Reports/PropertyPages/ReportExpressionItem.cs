using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Popups;

namespace ArcGIS.Desktop.Internal.Reports.PropertyPages
{
  /// <summary>
  /// A row of the report section's expressions page: one Arcade expression, which the row's commands
  /// edit or remove through the page.
  /// </summary>
  internal class ReportExpressionItem
  {
    private readonly ReportExpressionsPropPageViewModel _page;
    private ICommand _editCmd, _removeCmd;

    public ReportExpressionItem(CIMExpressionInfo expression, ReportExpressionsPropPageViewModel page)
    {
      ExpressionDefinition = expression;
      _page = page;
    }

    public CIMExpressionInfo ExpressionDefinition { get; }

    public string Name => ExpressionDefinition?.Name;
    public string Title => ExpressionDefinition?.Title;
    public string Expression => ExpressionDefinition?.Expression;
    public ExpressionReturnType ReturnType => ExpressionDefinition?.ReturnType ?? ExpressionReturnType.String;

    /// <summary>The name shown and written in text that uses the expression (its title and encoded name).</summary>
    public string DisplayName => new PopupInfoExpression(ExpressionDefinition).ToString();

    public ICommand EditCmd => _editCmd ??= new RelayCommand(() => _page.ShowExpressionEditor(this));
    public ICommand RemoveCmd => _removeCmd ??= new RelayCommand(() => _page.RemoveExpression(this));

    public override string ToString() => DisplayName;
  }
}
