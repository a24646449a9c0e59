using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Configuration;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Schema;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class InspectionFieldsTests
  {
    // Job: a configuration's fields become the inspection's schema and a new entry's fields; a required
    // field's entry blocks creation until it has a value, and a date field's icon fills in the current time.
    [Fact]
    public void RequiredEntriesNeedAValueAndDateIconsFillInNow()
    {
      var date = new InspectionFeatureAttribute { Name = "Seen", FieldType = InspectionSchemaUtil.FieldTypeDate, IsRequired = true };
      var configuration = new InspectionViewerConfiguration();
      configuration.AddField(date);
      Assert.True(InspectionController.Instance.CreateNewInspectionSchemaAsync(configuration).Result);

      Assert.Same(date, InspectionController.Instance.GetCurrentInspectionSchema().InspectionFields.Single());

      var entry = CurrentInspectionState.Instance.EntryFields.Single();
      Assert.Same(date, entry.Field);
      entry.PauseEvents();
      Assert.True(entry.IsInvalid);
      Assert.True(entry.FieldIconIsButton);
      entry.HandleIconClickCommand.Execute(null);
      Assert.False(entry.IsInvalid);
      Assert.IsType<DateTime>(entry.FieldValue.Value);
    }
  }
}
