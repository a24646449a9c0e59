using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>
  /// Interaction logic for LocatorOutputsView.xaml
  /// </summary>
  internal partial class LocatorOutputsView : UserControl
  {
    /// <summary>
    /// Constructor
    /// </summary>
    internal LocatorOutputsView()
    {
      // InitializeComponent loads the XAML layout; named elements are null until it runs, so keep
      // it first.
      InitializeComponent();
    }
  }
}
