/*
 * Code-behind for the upgrade dialog window, which only loads its XAML layout.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Drone2Map.Project.Upgrader
{
  internal partial class UpgradeProjectView : MetroWindow
  {
    public UpgradeProjectView()
    {
      InitializeComponent();
    }
  }
}
