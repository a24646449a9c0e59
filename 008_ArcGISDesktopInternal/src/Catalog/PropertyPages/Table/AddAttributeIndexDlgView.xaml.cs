using System.Windows;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Table
{
  /// <summary>The add attribute index dialog; the dialog manager finds it by its view model's name.</summary>
  internal partial class AddAttributeIndexDlgView : Window
  {
    public AddAttributeIndexDlgView()
    {
      InitializeComponent();
    }
  }
}
