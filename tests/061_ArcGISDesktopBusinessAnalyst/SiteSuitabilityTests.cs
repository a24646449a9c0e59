/*
 * Tests the site suitability view model against an in-memory suitability model holding weighted
 * criteria and a final score filter range. The model signals through a task completion source when
 * criteria are pushed back and counts range writes. That lets tests wait for asynchronous weight
 * resets and confirm that loading a range writes nothing. Weight tests use three criteria with one
 * locked; range tests feed stored ranges through the output filter view model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Interfaces;
using ArcGIS.Desktop.BusinessAnalyst.Suitability.ViewModels;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class SiteSuitabilityTests
  {
    private class Criterion : ICriterionModel
    {
      public string Name { get; set; }
      public double Weight { get; set; }
      public bool IsLocked { get; set; }
    }

    private class Model : ISuitabilityModel
    {
      public List<Criterion> Items = new List<Criterion>();
      /// <summary>
      /// Completed by UpdateCriteria; TrySetResult ignores later calls, so repeated updates do not
      /// throw.
      /// </summary>
      public TaskCompletionSource<bool> Updated = new TaskCompletionSource<bool>();
      public FinalScoreFilterRange Range = new FinalScoreFilterRange();
      /// <summary>
      /// Counts SetFinalScoreFilterRange calls; those calls never change the stored Range.
      /// </summary>
      public int RangeWrites;

      public IReadOnlyList<ICriterionModel> Criteria => Items;
      public void UpdateCriteria() => Updated.TrySetResult(true);
      public void SetFinalScoreFilterRange(FinalScoreFilterRange range) => RangeWrites++;
      public Task<FinalScoreFilterRange> GetFinalScoreFilterRangeAsync() => Task.FromResult(Range);
      public Task<bool> IsScoreFieldsExistAsync() => Task.FromResult(true);
    }

    // Job: resetting the weights shares the unlocked criteria's weight evenly, keeps the locked one and writes them to the layer.
    [Fact]
    public async Task ResetWeightsAveragesTheUnlockedWeights()
    {
      var model = new Model();
      model.Items.Add(new Criterion { Name = "a", Weight = 10, IsLocked = true });
      model.Items.Add(new Criterion { Name = "b", Weight = 20 });
      model.Items.Add(new Criterion { Name = "c", Weight = 70 });
      var viewModel = new SiteSuitabilityViewModel(null, model);

      viewModel.ResetWeightsCommand.Execute(null);
      // The reset completes asynchronously, so the test waits for the model update and fails after
      // ten seconds instead of hanging.
      await model.Updated.Task.WaitAsync(System.TimeSpan.FromSeconds(10));

      // Locked a keeps 10, and the remaining 90 split evenly gives 45 each to b and c.
      Assert.Equal(new double[] { 10, 45, 45 }, viewModel.Criteria.Select(c => c.Weight).ToArray());
    }

    // Job: a changed weight makes the other unlocked criteria share the rest of 100 percent.
    [Fact]
    public void ChangedWeightRebalancesTheOthers()
    {
      var model = new Model();
      model.Items.Add(new Criterion { Name = "a", Weight = 50 });
      model.Items.Add(new Criterion { Name = "b", Weight = 30 });
      model.Items.Add(new Criterion { Name = "c", Weight = 20, IsLocked = true });
      var viewModel = new SiteSuitabilityViewModel(null, model);

      // The weight is set through the view model's criterion, while the assertion reads the
      // model's own items, so the change must reach the model.
      viewModel.Criteria[0].Weight = 70;

      // Locked c keeps 20 and a takes 70, which leaves 100 - 70 - 20 = 10 for b.
      Assert.Equal(new double[] { 70, 10, 20 }, model.Items.Select(c => c.Weight).ToArray());
    }

    // Job: the output filter loads the layer's score range clamped to 0..1 without writing it back.
    [Fact]
    public async Task OutputFilterLoadsTheClampedRange()
    {
      // Max 1.5 lies above 1, so it is clamped to 1.0; Min 0.2 is already inside the range.
      var model = new Model { Range = new FinalScoreFilterRange { Min = 0.2, Max = 1.5 } };
      var viewModel = new SiteSuitabilityViewModel(null, model);

      await viewModel.OutputFilterViewModel.UpdateScoreFilterRangeAsync();

      Assert.Equal(1.0, viewModel.OutputFilterViewModel.ScoreMax);
      Assert.Equal(0.2, viewModel.OutputFilterViewModel.ScoreMin);
      Assert.True(viewModel.OutputFilterViewModel.IsFinalScoreFieldExist);
      // No writes, because loading a range only displays it.
      Assert.Equal(0, model.RangeWrites);
    }

    // Job: loading a range that lies wholly below the one shown (e.g. after switching layers) shows the stored bounds.
    [Fact]
    public async Task OutputFilterLoadsARangeBelowTheShownOne()
    {
      var model = new Model { Range = new FinalScoreFilterRange { Min = 0.6, Max = 0.9 } };
      var viewModel = new SiteSuitabilityViewModel(null, model);
      await viewModel.OutputFilterViewModel.UpdateScoreFilterRangeAsync();

      // 0.1..0.3 lies wholly below the earlier 0.6..0.9: even the new maximum is below the old
      // minimum.
      model.Range = new FinalScoreFilterRange { Min = 0.1, Max = 0.3 };
      await viewModel.OutputFilterViewModel.UpdateScoreFilterRangeAsync();

      // Both bounds are shown as stored, with no clamping against the range shown before.
      Assert.Equal(0.3, viewModel.OutputFilterViewModel.ScoreMax);
      Assert.Equal(0.1, viewModel.OutputFilterViewModel.ScoreMin);
    }
  }
}
