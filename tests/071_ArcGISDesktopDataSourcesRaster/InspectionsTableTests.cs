using System;
using System.Collections.Generic;
using System.Globalization;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.ContentProviders;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class InspectionsTableTests
  {
    // Job: a row of the inspections table is filled from an inspection feature's values, one text per
    // field: text as it is, numbers in the current culture, dates as short dates, no value as empty.
    [Fact]
    public void RowHoldsEachFieldsValueAsText()
    {
      var seen = new DateTime(2024, 5, 6, 14, 30, 0);
      var feature = new InspectionFeature
      {
        Details = new InspectionFeatureDetails
        {
          Values = new List<InspectionFeatureAttibuteValue>
          {
            new InspectionFeatureAttibuteValue { FieldName = "Note", FieldType = InspectionSchemaUtil.FieldTypeText, Value = "crack" },
            new InspectionFeatureAttibuteValue { FieldName = "Depth", FieldType = InspectionSchemaUtil.FieldTypeFloat, Value = 2.5 },
            new InspectionFeatureAttibuteValue { FieldName = "Seen", FieldType = InspectionSchemaUtil.FieldTypeDate, Value = seen },
            new InspectionFeatureAttibuteValue { FieldName = "Count", FieldType = InspectionSchemaUtil.FieldTypeInteger },
          }
        }
      };

      var row = new InspectionRowEntry(feature);

      Assert.Equal("crack", row.Values["Note"]);
      Assert.Equal(2.5.ToString(CultureInfo.CurrentCulture), row.Values["Depth"]);
      Assert.Equal(seen.ToString("d", CultureInfo.CurrentCulture), row.Values["Seen"]);
      Assert.Equal(string.Empty, row.Values["Count"]);
    }
  }
}
