/*
 * Each test writes a small JSON container to a uniquely named temp file and runs the utilities
 * against it. It then reads the file back with Json.NET to check what was stored, and deletes the
 * file in finally. The second test covers renaming a suitability model inside a .sam.
 */
using System.IO;
using ArcGIS.Desktop.GeoProcessing.SAModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessingSAModels
{
  // A container file's models as the catalog lists them (a .sac's comparisons, a .sam's suitability models), and a
  // comparison deleted from its container: gone from the list and from the file, its type with it.
  public class ContainerTests
  {
    [Fact]
    public void ComparisonContainer_ListsItsModels_AndLosesADeletedOne()
    {
      string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sac");
      // The container holds one root key, the parallel ModelNames and ModelTypes arrays under
      // Info, and one object per model named in ModelNames.
      File.WriteAllText(path,
        "{\"SAComparisonModels\":{\"Info\":{\"ModelNames\":[\"A\",\"B\"],\"ModelTypes\":[\"Grouped\",\"Paired\"]}," +
        "\"A\":{\"General\":{}},\"B\":{\"General\":{}}}}");
      try
      {
        var util = new SAModelsUtil();
        Assert.Equal(new[] { "A", "B" }, util.GetModelNamesFromContainer(path, true));
        // The flag has to fit the container kind: true lists this comparison file, and false gives
        // null for it.
        Assert.Null(util.GetModelNamesFromContainer(path, false));

        Assert.True(new SACompareUtil().DeleteSAComparisonModel(path, "A"));
        // Deleting the same name again reports false, because A is already gone.
        Assert.False(new SACompareUtil().DeleteSAComparisonModel(path, "A"));

        Assert.Equal(new[] { "B" }, util.GetModelNamesFromContainer(path, true));
        var info = JObject.Parse(File.ReadAllText(path))["SAComparisonModels"]["Info"];
        // ModelTypes is kept parallel to ModelNames, so removing A also drops its "Grouped" entry.
        Assert.Equal(new[] { "Paired" }, info["ModelTypes"].ToObject<string[]>());
      }
      finally
      {
        File.Delete(path);
      }
    }

    [Fact]
    public void SuitabilityModel_RenamedInItsContainer_KeepsItsPlaceAndRefusesATakenName()
    {
      string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sam");
      File.WriteAllText(path,
        "{\"SAModels\":{\"Info\":{\"ModelNames\":[\"A\",\"B\"],\"ModelTypes\":[\"S\",\"S\"]}," +
        "\"A\":{\"General\":{\"x\":1}},\"B\":{\"General\":{}}}}");
      try
      {
        var util = new SAModelsUtil();
        // .Result blocks on the Task. Renaming A to B fails because B is already a model name.
        Assert.False(util.UpdateSAModelName(path, "A", "B", false).Result);
        // With the flag set to true, renaming in this .sam fails, just as listing a .sac fails
        // with the mismatched flag.
        Assert.False(util.UpdateSAModelName(path, "A", "C", true).Result);
        Assert.True(util.UpdateSAModelName(path, "A", "C", false).Result);

        // The renamed model keeps A's first place in ModelNames.
        Assert.Equal(new[] { "C", "B" }, util.GetModelNamesFromContainer(path, false));
        var models = JObject.Parse(File.ReadAllText(path))["SAModels"];
        Assert.Null(models["A"]);
        // The model's body moves under the new key unchanged.
        Assert.Equal(1, (int)models["C"]["General"]["x"]);
      }
      finally
      {
        File.Delete(path);
      }
    }
  }
}
