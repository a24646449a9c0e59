/*
 * Tests GetFilteredFields, where the settings' ShowAliases flag decides which name is searched.
 */
using System.Collections.Generic;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Charts;
using Xunit;

namespace Tests.Charts
{
  // A field list's search: the fields whose shown name holds the text.
  public class ChartFieldFilterTests
  {
    [Fact]
    public void TheSearchMatchesTheNameShownAliasOrField()
    {
      var fields = new List<FieldInfo>
      {
        new FieldInfo("POP2020", "Population", FieldType.Integer),
        new FieldInfo("AREA", "Land area", FieldType.Double),
      };
      var settings = new FieldSettingsViewModel { ShowAliases = true };

      // With aliases shown, "popul" matches the alias Population, so POP2020 is returned.
      Assert.Equal(new[] { "POP2020" }, ChartUtils.GetFilteredFields(fields, "popul", settings).ConvertAll(f => f.FieldName));

      settings.ShowAliases = false;
      // With field names shown, neither POP2020 nor AREA contains "popul", so nothing matches.
      Assert.Empty(ChartUtils.GetFilteredFields(fields, "popul", settings));
    }
  }
}
