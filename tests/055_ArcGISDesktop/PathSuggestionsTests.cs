/*
 * Builds a temporary folder of three subfolders and one file, then asks for suggestions for the
 * folder path followed by "m". The expected answers show matching by prefix of the last path part
 * without regard to case, with "Other" left out. They also show that the folder filter drops the
 * file, that folders are listed before files, and that a folder that doesn't exist yields an empty
 * result.
 */
using System.IO;
using ArcGIS.Desktop.Internal.Framework.Controls.FileSuggestions;
using Xunit;

namespace Tests.ArcGISDesktop
{
  public class PathSuggestionsTests
  {
    [Fact]
    public void TypedPathOffersTheMatchingEntriesOfItsFolder()
    {
      string root = Directory.CreateTempSubdirectory("sugg").FullName;
      try
      {
        Directory.CreateDirectory(Path.Combine(root, "Maps"));
        Directory.CreateDirectory(Path.Combine(root, "media"));
        Directory.CreateDirectory(Path.Combine(root, "Other"));
        File.WriteAllText(Path.Combine(root, "map.aprx"), "");
        string typed = root + Path.DirectorySeparatorChar + "m";

        Assert.Equal(new[] { Path.Combine(root, "Maps"), Path.Combine(root, "media") },
          PathSuggestions.Get(typed, FilterResults.FilterForFolders));
        Assert.Equal(new[] { Path.Combine(root, "Maps"), Path.Combine(root, "media"), Path.Combine(root, "map.aprx") },
          PathSuggestions.Get(typed, FilterResults.None));
        // A trailing separator asks for everything in a folder that isn't there; the expected
        // answer is an empty list rather than an exception.
        Assert.Empty(PathSuggestions.Get(Path.Combine(root, "missing") + Path.DirectorySeparatorChar, FilterResults.None));
      }
      finally
      {
        // The recursive delete sits in finally, so the tree is removed even when an assertion
        // fails.
        Directory.Delete(root, true);
      }
    }
  }
}
