/*
 * Checks target marketing pieces one at a time: placing a segment in a quadrant, the search extent
 * menu's selection, the wizard's mapping page validity, and target group file name validation. The
 * mapping test builds the wizard from its model and an array of pages, then reaches the mapping
 * page through the wizard to change it. Validation results are compared against the localized
 * resource messages.
 */
using ArcGIS.Desktop.BusinessAnalyst.BusinessListings.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.TargetMarketing;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels.Common;
using ArcGIS.Desktop.Framework.Contracts;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class TargetMarketingTests
  {
    /// <summary>
    /// The thresholds are 100 for index and 10 for composition. Worked cases: 90 and 5 are both
    /// below, giving Monitor; 90 and 20 give Developmental; 120 and 5 give Niche; 100 and 10 give
    /// Core, so values equal to a threshold count as meeting it.
    /// </summary>
    [Theory]
    [InlineData(90, 5, FourQuadrantType.Monitor)]
    [InlineData(90, 20, FourQuadrantType.Developmental)]
    [InlineData(120, 5, FourQuadrantType.Niche)]
    [InlineData(100, 10, FourQuadrantType.Core)]
    public void SegmentFallsInTheQuadrantOfItsIndexAndComposition(double index, double composition, FourQuadrantType expected)
    {
      var segment = new Segment { Index = index, Composition = composition };
      // The first argument is compared with Index and the second with Composition, as the cases
      // above require.
      segment.DefineType(100, 10);
      Assert.Equal(expected, segment.Type);
    }

    [Fact]
    public void SearchExtentMenuKeepsItsExtentWhenTheSelectionIsCleared()
    {
      var menu = new SearchExtentMenuViewModel();
      menu.SelectedExtent = SearchExtentItem.NotLimitedExtent;
      // Setting null does not clear the selection, and the previous extent stays selected.
      menu.SelectedExtent = null;
      Assert.Same(SearchExtentItem.NotLimitedExtent, menu.SelectedExtent);
    }
  

    [Fact]
    public void MappingPageIsValidOnlyOnceAKindOfMapIsChecked()
    {
      var mapping = new MappingPageViewModel();
      // The mapping page instance is handed to the wizard, so a change made through the wizard
      // shows on this same object.
      var wizard = new TargetMarketingViewModel(new TargetMarketingWizardModel(),
        new WizardPage[] { new CreateTargetsPageViewModel(), mapping });

      Assert.False(mapping.IsValid);
      // Checking the second mapping item alone is enough to make the page valid.
      wizard.MappingAndReportingPageViewModel.MappingItems[1].RunMapping = true;
      Assert.True(mapping.IsValid);
    }

    [Fact]
    public void TargetGroupFileNameMustBeGivenAndAFileName()
    {
      var model = new CreateTargetsPageModel();
      // Whitespace-only input counts as empty, and a name containing "/" is invalid; each yields
      // exactly one message.
      Assert.Equal(new[] { TargetMarketingRes.TargetGroupName_Empty }, model.ValidateTargetGroupFileName(" "));
      Assert.Equal(new[] { TargetMarketingRes.TargetGroupName_Invalid }, model.ValidateTargetGroupFileName("a/b"));
    }
  }
}
