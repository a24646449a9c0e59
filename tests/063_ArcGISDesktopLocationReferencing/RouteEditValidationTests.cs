using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.LocationReferencing;
using Xunit;

namespace Tests.ArcGISDesktopLocationReferencing
{
  // A route edit's checks: a field error reaches the view through IDataErrorInfo (its binding is
  // told) until the value is valid again.
  public class RouteEditValidationTests
  {
    private sealed class MeasureEdit : BaseRouteEditViewModel
    {
      public string FromMeasureStr { get; set; }

      public override bool ValidateRunnable()
      {
        bool isValid = double.TryParse(FromMeasureStr, out _);
        RaiseError(() => FromMeasureStr, "InvalidFromMeasure", isValid, true);
        return isValid;
      }

      public override Task<bool> ExecuteAsync() => Task.FromResult(true);
    }

    [Fact]
    public void FieldErrorStandsUntilTheValueIsValid()
    {
      var edit = new MeasureEdit { FromMeasureStr = "abc" };
      var errors = (IDataErrorInfo)edit;
      int told = 0;
      edit.PropertyChanged += (s, e) => told += e.PropertyName == "FromMeasureStr" ? 1 : 0;

      Assert.False(edit.ValidateRunnable());
      Assert.Equal("InvalidFromMeasure", errors["FromMeasureStr"]);
      Assert.False(edit.ValidateRunnable());
      Assert.Equal(1, told);

      edit.FromMeasureStr = "12.5";
      Assert.True(edit.ValidateRunnable());
      Assert.Null(errors["FromMeasureStr"]);
      Assert.Equal(2, told);
    }
  }
}
