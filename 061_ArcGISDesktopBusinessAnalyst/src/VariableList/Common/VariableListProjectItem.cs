using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.BusinessAnalyst
{
  /// <summary>
  /// A variable list file that the project holds.
  /// </summary>
  internal sealed class VariableListProjectItem : ProjectItem
  {
    internal VariableListProjectItem(ItemInfoValue iiv)
      : base(iiv)
    {
    }
  }
}
