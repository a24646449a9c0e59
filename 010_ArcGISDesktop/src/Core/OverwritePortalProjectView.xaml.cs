/*
 * Window code-behind that only sets up the content declared in its XAML.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for OverwritePortalProjectView.xaml
  /// </summary>
  internal partial class OverwritePortalProjectView : MetroWindow
  {
    public OverwritePortalProjectView()
    {
      // Instantiates the controls declared in the markup for this window.
      InitializeComponent();
    }
  }
}
