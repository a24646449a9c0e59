/*
 * Code-behind for a user control whose constructor only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;
using System.CodeDom.Compiler;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>
  /// Interaction logic for OgcAPIMaptilesParametersView
  /// </summary>
  internal partial class OgcAPIMaptilesParametersView : UserControl
  {
    internal OgcAPIMaptilesParametersView()
    {
      InitializeComponent();
    }
  }
}
