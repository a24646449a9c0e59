using System.Windows.Controls;

namespace ArcGIS.Desktop.Indoors
{
  /// <summary>
  /// Interaction logic for CreateCategoryExpressionView.xaml
  /// </summary>
  internal partial class CreateCategoryExpressionView : UserControl
  {
    /// <summary>
    /// Code-behind only builds the XAML; the expression logic sits in the bound view model.
    /// </summary>
    public CreateCategoryExpressionView()
    {
      InitializeComponent();
    }
  }
}
