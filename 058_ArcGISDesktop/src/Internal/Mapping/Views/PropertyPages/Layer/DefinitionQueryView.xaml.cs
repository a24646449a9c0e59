/*
 * Code-behind for the definition query WPF user control; its constructor just loads the
 * XAML-defined content.
 */
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>
  /// Interaction logic for DefinitionQueryView.xaml
  /// </summary>
  internal partial class DefinitionQueryView : UserControl
  {
    internal DefinitionQueryView()
    {
      InitializeComponent();
    }
  }
}
