/*
 * Tests variable editor value view models over several collection fields at once. A field selector
 * reads each field's value; when the fields disagree, the shown value is the default. Saving
 * writes the chosen value to every field. A validation rule marks a set value as an error.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable;
using ArcGIS.Desktop.BusinessAnalyst.ViewModels.VariablesEditor.Variable.Base;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class VariablesEditorValueTests
  {
    /// <summary>
    /// Minimal concrete value set: reads Precision, offers 0, 1 and 2, is named "Precision" and
    /// uses -1 as the default for mixed fields.
    /// </summary>
    private class PrecisionValue : ValueSetViewModelBase<int>
    {
      public PrecisionValue(CIMStatisticalDataCollectionField[] fields)
        : base(fields, f => f.Precision, new[] { 0, 1, 2 }, "Precision", -1) { }
      /// <summary>
      /// No column ever reports an error in this subclass.
      /// </summary>
      public override string this[string columnName] => null;
    }

    [Fact]
    public void FieldsThatDisagreeShowTheDefaultAndSavingWritesTheChoiceToEach()
    {
      var fields = new[] { new CIMStatisticalDataCollectionField { Precision = 1 }, new CIMStatisticalDataCollectionField { Precision = 2 } };
      var value = new PrecisionValue(fields);
      // Precisions 1 and 2 disagree, so the default -1 is shown.
      Assert.Equal(-1, value.SelectedValue);

      value.SelectedValue = 2;
      value.SaveToSource();
      Assert.All(fields, f => Assert.Equal(2, f.Precision));
    }

    [Fact]
    public void AValueThatTheRuleRefusesIsAnErrorButTheDefaultNever()
    {
      var fields = new[] { new CIMStatisticalDataCollectionField { Precision = 1 }, new CIMStatisticalDataCollectionField { Precision = 2 } };
      var value = new IntegerValueViewModel(fields, f => f.Precision, "Precision");
      value.AddValidateFunc(v => v >= 0);
      // The starting value comes from disagreeing fields, and the rule does not flag it.
      Assert.False(value.HasError);

      value.Value = -5;
      Assert.True(value.HasError);
      // The error text is the name given to the constructor.
      Assert.Equal("Precision", value.Error);
    }
  }
}
