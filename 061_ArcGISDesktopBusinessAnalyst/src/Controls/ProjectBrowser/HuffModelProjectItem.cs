using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.BusinessAnalyst.Controls.ProjectBrowser
{
  /// <summary>
  /// A Huff model calibration document that the project holds; running it opens the Huff model
  /// tool filled from the document at its path.
  /// </summary>
  internal sealed class HuffModelProjectItem : ProjectItem
  {
    internal HuffModelProjectItem(ItemInfoValue iiv)
      : base(iiv)
    {
    }
  }
}
