/*
 * Code-behind for a user control whose constructor only loads its XAML layout via
 * InitializeComponent.
 */
using System.Windows.Controls;
using System.CodeDom.Compiler;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>
  /// Interaction logic for OgcAPIParametersView
  /// </summary>
  internal partial class OgcAPIParametersView : UserControl
  {
    internal OgcAPIParametersView()
    {
      InitializeComponent();
    }
  }
}
