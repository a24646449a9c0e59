/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Wizards.CreateSceneLayerPackage
{
  /// <summary>
  /// Interaction logic for CreateSceneLayerPackageDockPaneView.xaml
  /// </summary>
  internal partial class CreateSceneLayerPackageDockPaneView : UserControl
  {
    public CreateSceneLayerPackageDockPaneView()
    {
      InitializeComponent();
    }
  }
}
