using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class MultiUnitItemTests
  {
    // The multi-unit input finds its items by equality: items of the same kind and unit are one item whatever their
    // caption, and an item of a kind with no caption and no unit can still be looked up.
    [Fact]
    public void EqualItemsAreFoundInASetWhateverTheirCaption()
    {
      var meters = new LinearDisplayUnit { PECode = 9001 };
      var listed = new MultiUnitItem(UnitType.Unknown, meters, DoubleEditType.LinearUnits) { Caption = "Meters" };
      var chosen = new MultiUnitItem(UnitType.Unknown, meters, DoubleEditType.LinearUnits) { Caption = "Metres" };
      var items = new HashSet<MultiUnitItem> { listed, new MultiUnitItem(UnitType.Unknown, null, DoubleEditType.LinearUnits) };

      Assert.Contains(chosen, items);
      Assert.Contains(new MultiUnitItem(UnitType.Unknown, null, DoubleEditType.LinearUnits), items);
    }
  }
}
