using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>
  /// Interaction logic for ParcelRulesView.xaml
  /// </summary>
  internal partial class ParcelRulesView : UserControl
  {
    /// <summary>
    /// The <see cref="ParcelRulesView"/> constructor. 
    /// </summary>
    public ParcelRulesView()
    {
      // Loads the markup layout and connects named elements; they stay null until this runs.
      InitializeComponent();
    }
  }
}
