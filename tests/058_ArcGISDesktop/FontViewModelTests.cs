/*
 * Checks FontViewModel's update command. A family item applies that family with a style, a style
 * item applies itself with its family, and each application reaches the callback given to the
 * constructor. The callback records the first name, style and type of each call, so the list shows
 * the applications in order.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class FontViewModelTests
  {
    [Fact]
    public void PickingAFamilyKeepsTheStyleItHasAndAStyleAppliesWithItsFamily()
    {
      var picked = new List<(string name, string style, FontType type)>();
      var vm = new FontViewModel((names, styles, types, variations) => picked.Add((names[0], styles[0], types[0])));
      var arial = new FontFamilyViewModel(new FontFamilyInfo { FamilyName = "Arial", FontType = FontType.TrueType, FontStyles = { "Regular", "Bold" } });
      var tahoma = new FontFamilyViewModel(new FontFamilyInfo { FamilyName = "Tahoma", FontType = FontType.TrueType, FontStyles = { "Regular", "Bold" } });
      var symbol = new FontFamilyViewModel(new FontFamilyInfo { FamilyName = "Symbol", FontType = FontType.Type1, FontStyles = { "Italic" } });

      vm.UpdateCommand.Execute(arial);
      vm.UpdateCommand.Execute(arial.Children[1]);
      // Tahoma comes out Bold because picking a family keeps the style already chosen for Arial,
      // which Tahoma also offers.
      vm.UpdateCommand.Execute(tahoma);
      // Symbol has no Bold, so its only style, Italic, is applied.
      vm.UpdateCommand.Execute(symbol);

      Assert.Equal(new[] { ("Arial", "Regular", FontType.TrueType), ("Arial", "Bold", FontType.TrueType),
        ("Tahoma", "Bold", FontType.TrueType), ("Symbol", "Italic", FontType.Type1) }, picked);
      Assert.Equal(symbol, vm.SelectedFont);
    }
  }
}
