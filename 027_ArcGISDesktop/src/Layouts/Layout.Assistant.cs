using ArcGIS.Core.CIM;
using ServiceContracts;

namespace ArcGIS.Desktop.Layouts
{
  public partial class Layout
  {
    /// <summary>The page set with the update hint, the elements left as they are.</summary>
    internal void SetPage(CIMPage page, PageUpdateHint hint) => SetPage(page, hint, false);
  }
}
