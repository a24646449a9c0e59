/*
 * Two fake view models stand in for the application side. Gallery answers QueryAsync from a field
 * and records each ApplyAsync call, while Picker keeps its color in a field. Each test refreshes
 * to pull the current value, then sets a selection and checks that it went back through the apply
 * override. Refreshing must read without applying.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class RibbonStyleGalleryTests
  {
    private sealed class Gallery : StyleGalleryBase
    {
      public string Current;
      public readonly List<StyleItemInternal> Applied = new List<StyleItemInternal>();

      public Gallery() : base(StyleItemType.PolygonSymbol) => _staticImage = true;

      /// <summary>
      /// Returns the XML of the style the current selection uses; null stands for nothing matching.
      /// </summary>
      public override Task<string> QueryAsync() => Task.FromResult(Current);

      public override Task ApplyAsync(StyleItemInternal item)
      {
        Applied.Add(item);
        return Task.CompletedTask;
      }

      /// <summary>
      /// Exposes the protected IsSymbol check to the test.
      /// </summary>
      public bool Holds<T>(string xml) => IsSymbol<T>(xml);
    }

    [Fact]
    public async Task TheGalleryShowsTheSelectionsStyleWithoutApplyingItAndAppliesAChosenItem()
    {
      var red = new StyleItemInternal(StyleItemType.PolygonSymbol, "<CIMPolygonSymbol><Name>red</Name></CIMPolygonSymbol>");
      var blue = new StyleItemInternal(StyleItemType.PolygonSymbol, "<CIMPolygonSymbol><Name>blue</Name></CIMPolygonSymbol>");
      // Current holds blue's XML, so the refresh has to find blue by matching its XML.
      var gallery = new Gallery { Current = blue.ItemXml };
      gallery.Add(red);
      gallery.Add(blue);

      await gallery.RefreshAsync();
      Assert.Same(blue, gallery.SelectedItem);
      // A selection made by a refresh must not reach ApplyAsync.
      Assert.Empty(gallery.Applied);

      // A selection made by the user reaches ApplyAsync with the chosen item before the setter
      // returns, because the next assert runs without awaiting.
      gallery.SelectedItem = red;
      Assert.Equal(new[] { red }, gallery.Applied);

      gallery.Current = null;
      await gallery.RefreshAsync();
      // A null query clears the selection rather than keeping red.
      Assert.Null(gallery.SelectedItem);
      // IsSymbol tells symbol types apart from the XML alone: the polygon XML counts as a
      // CIMPolygonSymbol but not as a CIMLineSymbol.
      Assert.True(gallery.Holds<CIMPolygonSymbol>(red.ItemXml));
      Assert.False(gallery.Holds<CIMLineSymbol>(red.ItemXml));
    }

    private sealed class Picker : ColorPickerViewModel
    {
      public CIMColor Held;

      public override Task QueryColor()
      {
        // Writes the protected fields the way a query would: a null color gives NoColor, and any
        // color gives Single.
        _selectedColor = Held;
        _status = Held == null ? ColorStatus.NoColor : ColorStatus.Single;
        return Task.CompletedTask;
      }

      public override Task ApplyColor(CIMColor color)
      {
        Held = color;
        return Task.CompletedTask;
      }
    }

    [Fact]
    public async Task AColorChosenIsAppliedAndReadBack()
    {
      var picker = new Picker();
      await picker.RefreshAsync();
      Assert.Equal(ColorPickerViewModel.ColorStatus.NoColor, picker.Status);

      var green = CIMColor.CreateRGBColor(0, 255, 0);
      picker.SelectedColor = green;
      // The apply runs asynchronously, so the test yields once before checking. Status turns
      // Single as well, even though ApplyColor here only stores the color.
      await Task.Yield();
      Assert.Same(green, picker.Held);
      Assert.Equal(ColorPickerViewModel.ColorStatus.Single, picker.Status);
    }
  }
}
