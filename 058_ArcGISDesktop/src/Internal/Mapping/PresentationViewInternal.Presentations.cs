namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class PresentationViewInternal
  {
    /// <summary>
    /// The drawings the presentation's view completed since its active page opened: the presentation pane sets it back
    /// to 0 when a page opens and counts its drawings after, and until then follows the map page's sub view. Test
    /// automation waits on it (<see cref="AutomationDraw"/>).
    /// </summary>
    public int DrawCount { get; set; }

    /// <inheritdoc/>
    public override int AutomationDraw => DrawCount;

    /// <summary>A drawing alert banner closed while the pane changes its active view is not taken as closed by the user.</summary>
    public bool IgnoreBannerClose { get; set; }

    /// <summary>The drawing alert banner can't be closed (while presenting).</summary>
    public bool BlockCloseBanner { get; set; }

    /// <summary>The view keeps the mouse layout it was given: the default mouse actions are not set again (while presenting).</summary>
    public bool BlockDefaultMouseActionsReset { get; set; }

    /// <summary>Whether the pause overlay (the paused drawing's text) is shown over the view.</summary>
    public bool IsPauseOverlayVisible { get; set; }

    /// <inheritdoc/>
    public override void SetDefaultMouseActions()
    {
      if (!BlockDefaultMouseActionsReset)
        base.SetDefaultMouseActions();
    }
  }
}
