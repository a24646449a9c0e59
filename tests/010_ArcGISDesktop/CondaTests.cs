using System.IO;
using ArcGIS.Desktop.Internal.Core.Conda;
using Xunit;
using Environment = ArcGIS.Desktop.Internal.Core.Conda.Environment;

namespace Tests.ArcGISDesktopCore
{
  public class CondaTests
  {
    // The package manager shows an environment's packages as its conda-meta folder records them; a record that
    // names no package, or is no JSON, is passed over.
    [Fact]
    public void Environment_ReadsThePackagesItsMetaFolderRecords()
    {
      string folder = Path.Combine(Path.GetTempPath(), "conda-env-" + System.Guid.NewGuid().ToString("N"));
      string meta = Path.Combine(folder, "conda-meta");
      Directory.CreateDirectory(meta);
      try
      {
        File.WriteAllText(Path.Combine(meta, "numpy-1.26.4-py311_0.json"),
          "{\"name\":\"numpy\",\"version\":\"1.26.4\",\"build\":\"py311_0\",\"channel\":\"https://conda.example/main\",\"files\":[]}");
        File.WriteAllText(Path.Combine(meta, "history.json"), "{\"files\":[]}");
        File.WriteAllText(Path.Combine(meta, "broken.json"), "not json");
        var environment = new Environment(folder + Path.DirectorySeparatorChar);

        environment.ReadPackages();

        Assert.Equal(folder, environment.EnvironmentLocation);
        Package numpy = Assert.Single(environment.Packages.Values);
        Assert.Equal(("numpy", "1.26.4", "py311_0"), (numpy.Name, numpy.Version, numpy.Build));
        Assert.True(environment.EqualLocation(folder + Path.DirectorySeparatorChar));
      }
      finally
      {
        Directory.Delete(folder, true);
      }
    }

    // Versions order as Python's do: a pre-release below its release, a post release above it, an epoch first.
    [Fact]
    public void PyVersions_OrderPreAndPostReleasesAndEpochs()
    {
      Assert.True(CondaHelper.ToPyVersion("1.0a1").CompareTo(CondaHelper.ToPyVersion("1.0")) < 0);
      Assert.True(CondaHelper.ToPyVersion("1.0.post1").CompareTo(CondaHelper.ToPyVersion("1.0")) > 0);
      Assert.True(CondaHelper.ToPyVersion("1!0.5").CompareTo(CondaHelper.ToPyVersion("2.0")) > 0);
      Assert.True(CondaHelper.ToPyVersion("1.10").CompareTo(CondaHelper.ToPyVersion("1.9")) > 0);
      Assert.Equal(0, CondaHelper.ToPyVersion("1.0").CompareTo(CondaHelper.ToPyVersion("1.0.0")));
    }

    // An environment folder lies inside the conda root only below a separator: a sibling whose name starts with the
    // root's name lies outside it.
    [Fact]
    public void IsSubDir_TellsASiblingWithTheSamePrefixFromAChild()
    {
      string root = Path.Combine(Path.GetTempPath(), "conda-root");

      Assert.True(CondaHelper.isSubDir(root, Path.Combine(root, "envs", "clone")));
      Assert.False(CondaHelper.isSubDir(root, root + "2"));
    }

    // A package's dependency conditions are matched against a version: a one-character or empty condition, as a
    // trailing separator leaves, gives a result rather than an exception.
    [Fact]
    public void DependencyMatch_TakesShortAndEmptyConditions()
    {
      var version = CondaHelper.ToPyVersion("3.11.8");

      Assert.True(CondaHelper.DependencyMatch(version, ">=3.9,<3.12,"));
      Assert.False(CondaHelper.DependencyMatch(version, ">=3.12"));
      Assert.Null(Record.Exception(() => CondaHelper.DependencyMatch(version, ">")));
    }
  }
}
