/*
 * Code-behind for a Metro-styled settings window that only loads its markup-defined layout.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  internal partial class CustomLocationDialogSettingsView : MetroWindow
  {
    public CustomLocationDialogSettingsView()
    {
      InitializeComponent();
    }
  }
}
