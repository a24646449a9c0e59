/*
 * WPF user control that builds its visual tree from its XAML markup when constructed.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>
  /// Interaction logic for LocatorPlaceNameAliasTableView.xaml
  /// </summary>
  internal partial class LocatorPlaceNameAliasTableView : UserControl
  {
    /// <summary>
    /// Being internal, this constructor is reachable only from inside the same assembly.
    /// </summary>
    internal LocatorPlaceNameAliasTableView()
    {
      InitializeComponent();
    }
  }
}
