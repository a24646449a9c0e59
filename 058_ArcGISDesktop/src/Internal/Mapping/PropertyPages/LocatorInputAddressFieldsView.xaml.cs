/*
 * WPF user control whose constructor only loads the layout declared in its XAML markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>
  /// Interaction logic for LocatorInputAddressFieldsView.xaml
  /// </summary>
  internal partial class LocatorInputAddressFieldsView : UserControl
  {
    /// <summary>
    /// Internal, so only code in this assembly can create the control.
    /// </summary>
    internal LocatorInputAddressFieldsView()
    {
      InitializeComponent();
    }
  }
}
