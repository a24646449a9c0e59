/*
 * Code-behind for the input mapping view. Its constructor only loads the XAML-defined layout
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>
  /// Interaction logic for CompositeLocatorInputMappingView.xaml
  /// </summary>
  internal partial class CompositeLocatorInputMappingView : UserControl
  {
    internal CompositeLocatorInputMappingView()
    {
      InitializeComponent();
    }
  }
}
