using System.Windows.Controls;

namespace ArcGIS.Desktop.Indoors
{
  /// <summary>
  /// Interaction logic for CreateCategoryFieldMappingsView.xaml
  /// </summary>
  internal partial class CreateCategoryFieldMappingsView : UserControl
  {
    /// <summary>
    /// Code-behind only builds the XAML; the field mapping logic sits in the bound view model.
    /// </summary>
    public CreateCategoryFieldMappingsView()
    {
      InitializeComponent();
    }
  }

}
