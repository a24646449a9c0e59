using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The screen graphic of the animation that the overlay stands for, and its state in the
  /// animation's edit pane.
  /// </summary>
  internal partial class ScreenOverlayGraphic
  {
    /// <summary>The animation's screen graphic: its graphic, alias and keyframes.</summary>
    public CIMAnimationScreenGraphic ScreenGraphic { get; set; }

    /// <summary>The graphic drawn; null when there is none.</summary>
    public CIMGraphic Graphic => ScreenGraphic?.Graphic;

    /// <summary>Told when the overlay's alias changes (ScreenOverlayHelpers.CreateScreenOverlay sets it).</summary>
    internal Action<ScreenOverlayGraphic> AliasChanged { get; set; }

    /// <summary>The name the pane lists the overlay by.</summary>
    public string Alias
    {
      get => ScreenGraphic?.Alias;
      set
      {
        if (ScreenGraphic == null || ScreenGraphic.Alias == value)
          return;
        ScreenGraphic.Alias = value;
        AliasChanged?.Invoke(this);
      }
    }

    /// <summary>The keyframes of the overlay on the animation's timeline.</summary>
    public CIMAnimationScreenGraphicKeyframe[] Keyframes => ScreenGraphic?.Keyframes;

    public bool IsPictureGraphic => Graphic is CIMPictureGraphic;

    /// <summary>The overlay groups others (see ScreenOverlayGraphicGroup).</summary>
    public virtual bool IsGroup => false;

    /// <summary>The overlay is shown at the current time.</summary>
    public bool IsDisplaying { get; set; }

    /// <summary>The overlay's text is being edited.</summary>
    public bool IsEditingText { get; set; }

    /// <summary>The overlay's text is being edited in place on the view.</summary>
    public bool IsEditingTextInline { get; set; }
  }

  /// <summary>An overlay that groups other overlays.</summary>
  internal class ScreenOverlayGraphicGroup : ScreenOverlayGraphic
  {
    public List<ScreenOverlayGraphic> Children { get; } = new List<ScreenOverlayGraphic>();

    public override bool IsGroup => true;
  }
}
