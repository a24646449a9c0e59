/*
 * Ribbon controls that change the text size of selected layout elements. The increment and
 * decrement buttons differ only by the flag passed to their shared base, which sends a fixed
 * TextSize value on click instead of using the query and apply members. The combo box reads the
 * current size from the TextSize substyle, writes a typed size back, and refreshes after selection
 * or element changes, first clearing the cached text-size style of the changed elements.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.Events;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal abstract class LayoutFontSizeButtonBase : FontSizeButtonBase
  {
    public LayoutFontSizeButtonBase(bool increase) : base(increase) { }

    /// <summary>
    /// Query and apply are inert for the buttons: they return no sizes and complete at once,
    /// because the change is made in OnClick.
    /// </summary>
    public override Task<double[]> QueryAsync()
    {
      return Task.FromResult<double[]>(null);
    }

    public override Task ApplyAsync(double[] fontSizes)
    {
      return Task.FromResult(0);
    }

    protected override async void OnClick()
    {
      // Sends "-1" when increasing and "-2" otherwise as the TextSize style value.
      await ArcGIS.Desktop.Layouts.Element.ApplyStyleAsync(_increase ? "-1" : "-2", ServiceContracts.SubStyle.TextSize);
    }

    public override bool IsEnabled()
    {
      return ArcGIS.Desktop.Layouts.Element.IsSubStyleEnabled(ServiceContracts.SubStyle.FontName);
    }
  }

  internal class FontSizeIncrementButton : LayoutFontSizeButtonBase
  {
    public FontSizeIncrementButton() : base(true) { }
  }

  internal class FontSizeDecrementButton : LayoutFontSizeButtonBase
  {
    public FontSizeDecrementButton() : base(false) { }
  }

  internal class FontSizeComboBox : FontSizeComboBoxBase
  {
    public FontSizeComboBox()
    {
      ArcGIS.Desktop.Layouts.Events.ElementEvent.Subscribe(OnElementEvent);
      ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
    }

    /// <summary>
    /// The foreach casts each entry to Layouts.Element, and null entries are skipped. A null array,
    /// as passed on a selection change, refreshes without clearing any cache.
    /// </summary>
    private async void Refresh(ArcGIS.Desktop.Mapping.IElement[] elements)
    {
      if (elements != null)
      {
        foreach (ArcGIS.Desktop.Layouts.Element elem in elements)
        {
          elem?.ClearCachedStyle("text", ServiceContracts.SubStyle.TextSize);
        }
      }

      await RefreshAsync();
    }

    private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
    {
      Refresh(null);
    }

    private void OnElementEvent(ArcGIS.Desktop.Layouts.Events.ElementEventArgs args)
    {
      switch (args?.Hint)
      {
        case ArcGIS.Desktop.Layouts.Events.ElementEventHint.PropertyChanged:
        case ArcGIS.Desktop.Layouts.Events.ElementEventHint.StyleChanged:
        case ArcGIS.Desktop.Layouts.Events.ElementEventHint.PlacementChanged:
          Refresh(args?.Elements);
          break;
      }
    }

    public override void Dispose()
    {
      ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
      ArcGIS.Desktop.Layouts.Events.ElementEvent.Unsubscribe(OnElementEvent);

      base.Dispose();
    }

    /// <summary>
    /// Ignored while initializing and for NaN or values below 1, so 0.5 does nothing. Inside the
    /// queued task the current size is queried again; a null result (disabled or unparsable) never
    /// equals value, so the size is then applied.
    /// </summary>
    public override async Task ApplyAsync(double value)
    {
      if (_initializing || double.IsNaN(value) || value < 1)
        return;

      await QueuedTask.Run(async () =>
      {
        double? queryValue = await QueryAsync();
        //Do not need to apply the same value.
        if (value == queryValue)
          return;

        await ArcGIS.Desktop.Layouts.Element.ApplyStyleAsync(value.ToString(), ServiceContracts.SubStyle.TextSize);
      });
    }

    public override async Task<double?> QueryAsync()
    {
      if (!Enabled)
        return null;

      // The size comes back as text and is parsed with the current culture and any number style; a
      // null or unparsable result gives null.
      string value = await ArcGIS.Desktop.Layouts.Element.QueryStyleAsync(ServiceContracts.SubStyle.TextSize);
      if (value != null && double.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out double fontSize))
        return fontSize;
      
      return null;
    }

    public override bool IsEnabled()
    {
      return ArcGIS.Desktop.Layouts.Element.IsSubStyleEnabled(ServiceContracts.SubStyle.TextSize);
    }
  }
}
