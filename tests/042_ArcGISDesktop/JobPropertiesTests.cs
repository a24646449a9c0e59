/*
 * Checks the multi-level list field of a job's extended properties. A picked key-name pair is
 * stored as the key's text. Clearing the pick empties the stored value, puts a required field in
 * error and raises a DisplayValue change notice.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using Xunit;

namespace Tests.Workflow
{
  public class JobPropertiesTests
  {
    [Fact]
    public void AMultiLevelListPropertyStoresThePickedKeyAndARequiredOneWithoutAValueHasAnError()
    {
      var field = new AuxRecordFieldMLT { IsRequired = true, DataType = ArcGIS.Core.Data.FieldType.Integer };
      field.SetFields(new[] { "REGION" });

      // PropValue holds the pair's key 12 as the text "12", not the name North.
      field.DisplayValue = new KeyValuePair<object, string>(12, "North");
      Assert.Equal("12", field.PropValue);
      Assert.False(field.HasError);

      // Null clears the pick, and because IsRequired is set, HasError turns true.
      field.DisplayValue = null;
      Assert.Null(field.PropValue);
      Assert.True(field.HasError);
      // The level still to be picked carries the field's error.
      Assert.NotNull(((System.ComponentModel.IDataErrorInfo)field.DisplayFields[0])[nameof(MLTFieldViewModel.SelectedField)]);
    }

    // Clearing the value of a one-level list property tells the views, so they stop showing the old value.
    [Fact]
    public void ClearingAOneLevelListPropertyNotifiesItsDisplayValue()
    {
      var field = new AuxRecordFieldMLT { DataType = ArcGIS.Core.Data.FieldType.Integer };
      field.SetFields(new[] { "REGION" });
      field.DisplayValue = new KeyValuePair<object, string>(12, "North");
      var changed = new List<string>();
      // The handler is attached after the first value is set, so only notices raised by the
      // clearing are recorded.
      field.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

      field.DisplayValue = null;

      Assert.Contains(nameof(AuxRecordFieldMLT.DisplayValue), changed);
    }
  }
}
