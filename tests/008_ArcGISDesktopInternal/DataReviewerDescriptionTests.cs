using System.Linq;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.DatabaseVisualReview;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Catalog
{
  public class DataReviewerDescriptionTests
  {
    // Job: a visual review rule keeps its error descriptions as JSON (text, error type, enabled, default) and the
    // database page reads them back; the page's own state (category, selection, validation) is not written.
    [Fact]
    public void DescriptionsRoundTripThroughTheRulesJson()
    {
      var description = new ReviewerDescriptionItemViewModel(null, "Wrong owner", esriVisualReviewErrorType.esriCustomError,
        esriVisualReviewRuleCategory.esriVisualReviewBrowseFeatures, true, false) { IsSelected = true };

      string json = JsonConvert.SerializeObject(new[] { description });
      var fields = ((JObject)JArray.Parse(json)[0]).Properties().Select(p => p.Name).OrderBy(n => n);
      Assert.Equal(new[] { "DescriptionString", "ErrorType", "IsDefault", "IsEnabled" }, fields);

      var read = JsonConvert.DeserializeObject<ReviewerDescriptionItemViewModel[]>(json).Single();
      Assert.Equal(("Wrong owner", esriVisualReviewErrorType.esriCustomError, true, false), (read.DescriptionString, read.ErrorType, read.IsEnabled, read.IsDefault));
    }
  }
}
