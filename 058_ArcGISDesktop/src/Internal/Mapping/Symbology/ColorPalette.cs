using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The color menu's palette: the first item of a page's color menu, holding the color picked in it.</summary>
  public class ColorPalette : Control
  {
    public static readonly DependencyProperty SelectedColorProperty =
      DependencyProperty.Register(nameof(SelectedColor), typeof(CIMColor), typeof(ColorPalette),
        new PropertyMetadata(null, (d, e) => ((ColorPalette)d).RaiseEvent(new RoutedEventArgs(SelectedColorChangedEvent))));

    public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(
      nameof(SelectedColorChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ColorPalette));

    /// <summary>Raised when SelectedColor changes (also to null).</summary>
    public event RoutedEventHandler SelectedColorChanged
    {
      add => AddHandler(SelectedColorChangedEvent, value);
      remove => RemoveHandler(SelectedColorChangedEvent, value);
    }

    public CIMColor SelectedColor
    {
      get => (CIMColor)GetValue(SelectedColorProperty);
      set => SetValue(SelectedColorProperty, value);
    }

    /// <summary>Whether the palette offers "no color", and whether that entry shows.</summary>
    public bool IsNoColorAllowed { get; set; }

    public bool IsNoColorVisible { get; set; }

    /// <summary>Whether the palette's eyedropper is hidden.</summary>
    public bool ForceEyeDropperToHide { get; set; }

    /// <summary>The color model and profiles the palette's colors are read with.</summary>
    public ColorManagementSettings ColorSettings { get; set; }

    /// <summary>The colors of the styles, as last loaded.</summary>
    public IReadOnlyList<CIMColor> Colors { get; private set; } = new List<CIMColor>();

    private bool _needToReloadColors = true;

    /// <summary>Marks the colors to be read again (the color settings changed) at the next load.</summary>
    public void ResetNeedtoReloadColors(bool needToReload) => _needToReloadColors = needToReload;

    /// <summary>Reads the color items of the system styles, once, or again after a reset.</summary>
    public async Task LoadColors()
    {
      if (!_needToReloadColors)
        return;
      _needToReloadColors = false;
      var settings = ColorSettings;
      Colors = await QueuedTask.Run(() => StyleHelper.SearchItems(null, StyleItemType.Color, "", settings)
        .Select(item => item.GetObject() as CIMColor).Where(color => color != null).ToList());
    }
  }
}
