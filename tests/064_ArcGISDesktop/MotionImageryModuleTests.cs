using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.MotionImagery;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.MotionImagery
{
  // The motion imagery module as the part's code finds it: by its configuration's id.
  [Collection("Framework model")]
  public class MotionImageryModuleTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    [Fact]
    public void ConfigurationDeclaresTheModuleUnderTheIdTheCodeFindsItBy()
    {
      Model.Reset();
      var config = XDocument.Load(Path.Combine(RepositoryFolder(), "064_ArcGISDesktop", "src", "Config.daml"));
      Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, "ArcGIS.Desktop.MotionImagery.dll"));
      Assert.IsType<MotionImageryModule>(Model.FindModule("esri_motionimagery"));
    }

    // Job: clearing the video cache (the cache options page) deletes the cache's files; its subfolders go only
    // when asked.
    [Fact]
    public async System.Threading.Tasks.Task ClearingTheVideoCacheKeepsSubfoldersUnlessRecursive()
    {
      var cache = Directory.CreateTempSubdirectory("p064_cache").FullName;
      File.WriteAllText(Path.Combine(cache, "a.frame"), "x");
      Directory.CreateDirectory(Path.Combine(cache, "sub"));

      await MotionImageryModule.ClearVideoCacheAsync(cache, false);
      Assert.Empty(Directory.GetFiles(cache));
      Assert.Single(Directory.GetDirectories(cache));

      await MotionImageryModule.ClearVideoCacheAsync(cache, true);
      Assert.Empty(Directory.GetDirectories(cache));
      Directory.Delete(cache);
    }
  }
}
