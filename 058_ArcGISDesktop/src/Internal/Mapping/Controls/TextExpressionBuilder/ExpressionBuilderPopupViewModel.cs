using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  /// <summary>
  /// The dialog in which an expression is written (its view is ExpressionBuilderPopupView):
  /// the expression edited and whether the dialog was closed with OK (true), cancelled (false)
  /// or not closed yet (null).
  /// </summary>
  internal class ExpressionBuilderPopupViewModel : ViewModelBase
  {
    private bool? _dialogResult;

    public ExpressionBuilderPopupViewModel(TextExpressionViewModel expressionViewModel)
    {
      ExpressionViewModel = expressionViewModel;
    }

    public TextExpressionViewModel ExpressionViewModel { get; }

    /// <summary>The expression edited (the expression view model under the name the callers read).</summary>
    public TextExpressionViewModel Properties => ExpressionViewModel;

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }
  }
}
