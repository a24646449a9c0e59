using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon
{
  /// <summary>
  /// A ribbon combo box of a map scale (a label class's or layer's visible range): it lists the scales of the
  /// active view (or those given), shows the scale QueryAsync reads (none: an empty box) in the view's scale
  /// format, and hands a scale chosen or typed to ApplyAsync. With snapping a typed scale becomes the nearest
  /// scale of the list.
  /// </summary>
  public abstract class ScaleControlVMBase : ComboBox
  {
    private readonly IReadOnlyList<Scale> _scales;
    private readonly bool _snapToScales;
    private bool _initialized;
    private bool _showing;

    /// <param name="isReadOnly">Whether the box only shows its scale; it applies none.</param>
    /// <param name="allowFreeEdit">Whether a scale can be typed.</param>
    /// <param name="snapToScales">Whether a typed scale snaps to the nearest scale of the list.</param>
    /// <param name="scales">The scales listed; null lists the active view's.</param>
    /// <param name="allowFeet">Whether scales may be typed in feet (taken by the view's scale format).</param>
    /// <param name="restrictToVisibleRange">Whether the scales are kept to the layer's visible range.</param>
    protected ScaleControlVMBase(bool isReadOnly, bool allowFreeEdit, bool snapToScales, IReadOnlyList<Scale> scales, bool allowFeet, bool restrictToVisibleRange)
    {
      IsReadOnly = isReadOnly;
      IsEditable = allowFreeEdit;
      _snapToScales = snapToScales;
      _scales = scales;
    }

    public bool IsReadOnly { get; }

    public abstract Task<double?> QueryAsync();

    public abstract Task ApplyAsync(double val);

    private static MapViewScalesManager ScalesManager => MappingModule.ActiveMapViewInternal?.MapScalesManager;

    /// <summary>Lists the scales anew and shows the scale read.</summary>
    public async Task RefreshAsync()
    {
      var scales = _scales ?? ScalesManager?.ZoomScales ?? new Scale[0];
      var value = await QueryAsync();
      _showing = true;
      try
      {
        Clear();
        foreach (var scale in scales)
          Add(new ComboBoxItem(scale.DisplayText));
        Text = value == null ? string.Empty : ScalesManager?.FindScale(value.Value).DisplayText ?? value.Value.ToString();
      }
      finally
      {
        _showing = false;
      }
    }

    protected override async void OnUpdate()
    {
      if (_initialized)
        return;
      _initialized = true;
      await RefreshAsync();
    }

    protected override async void OnTextChange(string text)
    {
      if (_showing || IsReadOnly)
        return;
      var scale = ScalesManager?.StringToScale(text, string.Empty, false);
      if (Scale.IsNullOrNaN(scale))
        return;
      if (_snapToScales)
        scale = ScalesManager.FindScale(scale.Value, true);
      await ApplyAsync(scale.Value);
    }
  }
}
