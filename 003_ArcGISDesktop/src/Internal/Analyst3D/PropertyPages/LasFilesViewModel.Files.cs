using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
  internal sealed partial class LasFilesViewModel
  {
    /// <summary>The LAS dataset item the page shows (set when the page initializes), which a file's details page is opened on.</summary>
    internal Item ProjectItem => _projectItem;
  }
}
