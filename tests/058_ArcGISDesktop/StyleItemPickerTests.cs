using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  // The style item picker that the aviation and indoors pickers show: a selection enables OK, and
  // the selected item and result stand only once the dialog has closed.
  public class StyleItemPickerTests
  {
    [Fact]
    public void ThePickerHandsOnTheItemSelectedWhenItCloses()
    {
      var picker = new StyleItemPickerViewModel("Text Symbol", StyleItemType.TextSymbol, "{0} found");
      Assert.False(picker.IsOkEnabled);
      var item = new StyleItemInternal(StyleItemType.TextSymbol, "<CIMSymbolReference/>");

      picker.StyleItemSearch.SelectedItem = item;
      Assert.True(picker.IsOkEnabled);
      Assert.Null(picker.SelectedItem);

      picker.OnClosing(true);
      Assert.Same(item, picker.SelectedItem);
      Assert.True(picker.DialogResult);
    }

    [Fact]
    public void ASymbolsSizeReadsWhatSetSizeWrote()
    {
      var line = new CIMLineSymbol { SymbolLayers = new CIMSymbolLayer[] { new CIMSolidStroke { Width = 1 }, new CIMSolidStroke { Width = 2 } } };
      line.SetSize(3.5);
      Assert.Equal(3.5, line.GetSize());
      Assert.Equal(0, new CIMPointSymbol().GetSize());
    }
  }
}
