using System.Linq;
using ArcGIS.Desktop.Search.ExtractLocations;
using Xunit;

namespace Tests.ArcGISDesktopSearchExtractLocations
{
  public class CustomizableSettingsTests
  {
    // The quick changes page merges a language's preset terms into the settings being edited: the
    // terms of both are kept, each once, and a date numeral switch that was on stays on.
    [Fact]
    public void MergingALanguagePresetKeepsTheTermsOfBothOnceAndTheNumeralsThatWereOn()
    {
      var settings = new CustomizableSettings(CustomizableSettings.FrenchSettings);
      settings.UseDateNumeralsChinese = true;

      settings.mergeWith(CustomizableSettings.EnglishSettings);

      var north = settings.North_TermsColl.Select(term => term.Name).ToList();
      Assert.Equal(new[] { "N", "N.", "nord", "North" }, north);
      Assert.True(settings.UseDateNumeralsChinese);
      Assert.True(settings.IsDirty);
    }
  }
}
