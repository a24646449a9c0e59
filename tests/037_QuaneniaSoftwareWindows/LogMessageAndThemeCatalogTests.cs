using System.Collections.Generic;
using System.Linq;
using QuaneniaSoftware.Products.Logging;
using QuaneniaSoftware.Windows.Themes;
using Xunit;

namespace Tests.QuaneniaSoftwareWindows
{
  public class LogMessageTests
  {
    // A logged path keeps its backslashes apart from the escaped control characters.
    [Fact]
    public void NamedValues_EscapesBackslashes_SoTheyDifferFromEscapedNewlines()
    {
      Assert.Equal("path: \"C:\\\\new\"", LogMessage.NamedValues("path", "C:\\new"));
      Assert.Equal("path: \"C:\\new\"", LogMessage.NamedValues("path", "C:\new"));
    }
  }

  public class ThemeCatalogTests
  {
    private sealed class Catalog : ThemeCatalogBase
    {
      public List<ThemedResourceDictionaryReference> References { get; } = new List<ThemedResourceDictionaryReference>();

      public override IEnumerable<ThemedResourceDictionaryReference> DictionaryReferences => References;
    }

    // The theme manager merges a catalog's references for the current theme; an empty Themes list is common to all themes.
    [Fact]
    public void GetDictionaryReferencesForTheme_YieldsEmptyThemesForEveryTheme_AndFiltersListedOnes()
    {
      var common = new ThemedResourceDictionaryReference { Themes = new string[0] };
      var dark = new ThemedResourceDictionaryReference { Themes = new[] { "Dark" } };
      var notDark = new ThemedResourceDictionaryReference { Themes = new[] { "Dark" }, AreThemesExclusive = true };
      var catalog = new Catalog();
      catalog.References.AddRange(new[] { common, dark, notDark });

      Assert.Equal(new[] { common, dark }, catalog.GetDictionaryReferencesForTheme("dark").ToArray());
      Assert.Equal(new[] { common, notDark }, catalog.GetDictionaryReferencesForTheme("Light").ToArray());
    }
  }
}
