using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class DotDensityChartItemContainerTests
  {
    private class Owner : IDotDensityChartItemContainerCallback
    {
      public readonly List<string> Calls = new List<string>();
      public RendererTarget SelectedRendererTarget => RendererTarget.Default;
      public Task FieldAdded(DotDensityChartItemContainer container) { Calls.Add("added " + container.Label); return Task.CompletedTask; }
      public Task SelectedFieldUpdated(DotDensityChartItemContainer container) { Calls.Add("updated " + container.Label); return Task.CompletedTask; }
      public Task PieAggregateThresholdUpdated(DotDensityChartItemContainer container) => Task.CompletedTask;
      public Task ExclusionPatchShapeChanged(DotDensityChartItemContainer container, PatchShapeViewModel oldPatchShapeVM, PatchShapeViewModel updatedPatchShapeVM) => Task.CompletedTask;
      public Task<PatchShapeViewModel> GetExclusionCustomPatchShapeViewModelFromPicker() => Task.FromResult<PatchShapeViewModel>(null);
    }

    // Job: a dot density (or chart) row's value can be an Arcade expression instead of a field: given to
    // the empty row, the row becomes a field row under the expression's title and its page adds it.
    [Fact]
    public async Task AnExpressionOnTheEmptyRowIsAddedUnderItsTitle()
    {
      var owner = new Owner();
      var row = new DotDensityChartItemContainer(null, string.Empty, string.Empty, null, null, null, owner, null, DotDensityChartItemType.EmptyContainer);

      await row.SetExpression("Families", "$feature.OWNERS + $feature.RENTERS");

      Assert.Equal(DotDensityChartItemType.DefaultContainer, row.ContainerType);
      Assert.True(row.HasNonEmptyExpression);
      Assert.Equal(new[] { "added Families" }, owner.Calls);

      // The exclusion row takes no expression.
      var exclusion = new DotDensityChartItemContainer(null, "Other", "Other", null, null, null, owner, null, DotDensityChartItemType.ExclusionContainer);
      await exclusion.SetExpression("Families", "$feature.OWNERS");
      Assert.False(exclusion.HasNonEmptyExpression);
    }
  }
}
