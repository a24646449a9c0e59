using System.Collections.Generic;
using ArcGIS.Desktop.Aviation.Models.Preferences;
using Xunit;

namespace Tests.ArcGISDesktopAviation
{
  public class PreferenceCompletenessTests
  {
    // Job: a preference built from a stored row keeps the row's tags and is complete only with them.
    [Fact]
    public void RowTagsDecideCompleteness()
    {
      var row = new Preference { Name = "P", Description = "d" };
      Assert.False(new PreferenceModel(row).IsComplete);
      row.Tags = new List<string> { "a" };
      Assert.True(new PreferenceModel(row).IsComplete);
    }

    // Job: a preference pasted from the clipboard gets its details view model, complete like its row.
    [Fact]
    public void ClipboardPreferenceBuildsItsViewModel()
    {
      var row = new Preference { Name = "P", Description = "d", Tags = new List<string> { "a" } };
      Assert.True(new ArcGIS.Desktop.Aviation.ViewModels.PreferenceViewModel(row).Complete);
    }

    // Job: a summary table preference read without field map and key fields is not complete.
    [Fact]
    public void SummaryWithoutFieldsIsIncomplete()
    {
      var summary = new SummaryTablePreference
      {
        Name = "Summary", Description = "d", Tags = new List<string> { "a" }, SourceTable = "S", TargetTable = "T"
      };
      Assert.False(summary.IsComplete);
    }
  }
}
