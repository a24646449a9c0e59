/*
 * Code-behind that only loads the XAML layout for the timeline fields and unique values view.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Timeline
{
  /// <summary>
  /// Interaction logic for FieldsAndUniqueValuesView.xaml
  /// </summary>
  public partial class FieldsAndUniqueValuesView : UserControl
  {
    public FieldsAndUniqueValuesView()
    {
      InitializeComponent();
    }
  }
}
