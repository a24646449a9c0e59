using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder
{
  /// <summary>The expression dialog: OK gives the view model its result (true); Cancel leaves it without one.</summary>
  public partial class ExpressionBuilderPopupView : Window
  {
    public ExpressionBuilderPopupView()
    {
      InitializeComponent();
    }

    private void OnOK(object sender, RoutedEventArgs e)
    {
      if (DataContext is ExpressionBuilderPopupViewModel viewModel)
        viewModel.DialogResult = true;
      DialogResult = true;
    }

    private void OnCancel(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
    }
  }
}
