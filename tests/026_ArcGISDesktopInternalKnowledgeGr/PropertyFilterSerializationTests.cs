/*
 * Checks that serializing a date-only equality filter writes a Gregorian year-month-day date()
 * literal even under the Thai culture, whose default calendar is the Thai Buddhist one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;
using Xunit;

namespace Tests.ArcGISDesktopKnowledgeGraph
{
  public class PropertyFilterSerializationTests
  {
    // Job: a date-only property filter is written as an openCypher date in the Gregorian calendar,
    // whatever calendar the user's culture uses.
    [Fact]
    public void DateOnlyFilterIsWrittenInTheGregorianCalendarUnderAThaiCulture()
    {
      var properties = new List<Tuple<string, esriFieldType>> { new("born", esriFieldType.esriFieldTypeDateOnly) };
      var filter = new PropertyFilterInfoModel(properties)
      {
        PropertyName = "born",
        DataType = esriFieldType.esriFieldTypeDateOnly,
        Filter = PropertyFilterCompareType.Equal,
        Value = new DateTime(2024, 5, 1),
      };
      // The current culture is saved and restored in finally, so the Thai setting cannot leak into
      // later tests on this thread even when the assert fails.
      var culture = CultureInfo.CurrentCulture;
      try
      {
        CultureInfo.CurrentCulture = new CultureInfo("th-TH");
        var text = KnowledgeGraphModule.SerializePropertyFilter(filter, true);
        // Under the Buddhist calendar, a culture-formatted 2024 would read as 2567, so seeing 2024
        // shows the date is written without the user's calendar.
        Assert.EndsWith("= date('2024-05-01')", text);
      }
      finally
      {
        CultureInfo.CurrentCulture = culture;
      }
    }
  }
}
