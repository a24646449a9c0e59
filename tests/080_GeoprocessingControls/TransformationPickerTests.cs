using System.Linq;
using ArcGIS.Desktop.Mapping.Controls;
using Geoprocessing.Controls;
using Xunit;

namespace Tests.GeoprocessingControls
{
  // The transformation value control opens the picker with its rows and, when the picker is closed with OK, takes the
  // names last chosen in it.
  public class TransformationPickerTests
  {
    [Fact]
    public void Picker_ClosedWithOk_HandsBackTheLastChosenNames()
    {
      var props = new TransformationsControlProperties { TransformationsInfo = { new TransformationInfo { TransformationName = "WGS_1984_(ITRF00)_To_NAD_1983" } } };
      var vm = new TransformationViewModel(props);

      vm.SetSelectedTransformationNamesCmd.Execute(new SelectedTransformationNamesChangedEventArgs(new[] { "A_To_B", "B_To_C" }));
      // Something other than the picker's selection event leaves the choice as it was.
      vm.SetSelectedTransformationNamesCmd.Execute("not a selection");
      vm.OnOK();

      Assert.Same(props, vm.TransformationsControlProps);
      Assert.True(vm.DialogResult);
      Assert.Equal(new[] { "A_To_B", "B_To_C" }, vm.TransformationNames.ToArray());
    }
  }
}
