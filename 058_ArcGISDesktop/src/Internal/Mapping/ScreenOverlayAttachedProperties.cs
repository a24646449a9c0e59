using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Values that the screen overlays keep with their graphics (in the graphic's attributes) while
  /// they are edited, under fixed keys.
  /// </summary>
  internal static class ScreenOverlayAttachedProperties
  {
    /// <summary>The size of the view that the overlay was drawn for, when it differs from the track's reference size.</summary>
    internal const string OVERLAY_VIEW_SIZE_OVERRIDE_KEY = "OverlayViewSizeOverride";

    /// <summary>Removes the value of the key from the screen graphic; removeEmpty drops the attributes when none remain.</summary>
    internal static void RemoveEntry(CIMAnimationScreenGraphic screenGraphic, string key, bool removeEmpty)
    {
      var graphic = screenGraphic?.Graphic;
      if (graphic?.Attributes == null)
        return;
      graphic.Attributes.Remove(key);
      if (removeEmpty && graphic.Attributes.Count == 0)
        graphic.Attributes = null;
    }
  }
}
