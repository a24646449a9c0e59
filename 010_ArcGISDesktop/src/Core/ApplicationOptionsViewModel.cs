using Page = ArcGIS.Desktop.Framework.Contracts.Page;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The options sheet's application page (esri_core_ApplicationOptionsPropertyPage). The sheet hands the
  /// page the properties it was opened with in Data; the view reads them (the repair prompt's
  /// ExpandRepairSettings opens the repair section). The view's fields bind nothing, so the page has no
  /// values of its own to load or commit.
  /// </summary>
  internal class ApplicationOptionsViewModel : Page
  {
  }
}
