using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Object3DRenderingFilter;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class Object3DRenderingFilterTests
  {
    // Job: a filter type of a building layer's filter block turns its checked values into the where clause the block's
    // expression is made of; a demolished phase with nothing checked keeps the objects not demolished (or with no phase).
    [Fact]
    public void FilterTypesGiveTheirExpressions()
    {
      var doors = new Object3DRenderingFilterValueViewModel("Doors", "Doors", false);
      var category = new Object3DRenderingFilterTypeViewModel("Category",
        new List<Object3DRenderingFilterValueViewModel> { doors, new Object3DRenderingFilterValueViewModel("Walls", "Walls", true) },
        esriFieldType.String, false, false, true, true);
      Assert.Equal("Category = 'Walls'", category.ToExpression());
      doors.IsChecked = true;
      Assert.Equal("Category = 'Doors' OR Category = 'Walls'", category.ToExpression());

      var demolished = new Object3DRenderingFilterTypeViewModel("Demolished",
        new List<Object3DRenderingFilterValueViewModel> { new("1", "1", false), new("2", "2", false) },
        esriFieldType.Integer, true, false, true, true);
      Assert.Equal("( Demolished IS NULL OR ( Demolished <> 1 AND Demolished <> 2 ))", demolished.ToExpression());
    }
  }
}
