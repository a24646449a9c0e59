using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  internal partial class PaperDescriptor
  {
    /// <summary>A paper size outside the gallery's groups (a custom or printer size): in no group unless one is given, without a thumbnail.</summary>
    public PaperDescriptor(string caption, string description, PaperSizes paperID,
                           double width, double height,
                           bool bLandscape,
                           LinearUnit units,
                           string group = "")
      : this(caption, description, paperID, width, height, bLandscape, units, group, false)
    {
    }
  }
}
