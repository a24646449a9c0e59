using System.Windows.Input;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  internal partial class TextExpressionBuilderViewModel
  {
    private bool _hasErrors;
    /// <summary>Whether the last verification found the expression invalid (there being no expression counts so).</summary>
    public bool HasErrors
    {
      get => _hasErrors;
      private set => SetProperty(ref _hasErrors, value, () => HasErrors);
    }

    private ICommand _verifyExpressionCmd;
    /// <summary>Verifies the expression of TextExpressionVM through its engine; HasErrors tells the outcome.</summary>
    public ICommand VerifyExpressionCmd => _verifyExpressionCmd ??= new RelayCommand(async () =>
    {
      var vm = _textExpressionVM;
      HasErrors = vm == null || !await vm.VerifyExpression();
    }, () => true);
  }
}
