/*
 * Toggle for hover highlighting on the active link chart pane's graph control. A click flips the
 * HighlightIndicatorManager's Enabled flag and clears any current highlights. Each update pass
 * reads that flag back and sets the small and large icons and the caption to the on or off
 * variant, so the button reflects the manager's state rather than keeping its own.
 */
using System.Windows.Media;
using ArcGIS.Desktop.Intelligence.LocalResources;

namespace ArcGIS.Desktop.Intelligence.Controls.LinkChart
{
  internal class LinkChartToggleHoverHighlightButton : LinkChartButtonBase
  {
    private ImageSource _smallEnabledBitmapImage;
    private ImageSource _smallDisabledBitmapImage;
    private ImageSource _largeEnabledBitmapImage;
    private ImageSource _largeDisabledBitmapImage;

    protected override void OnClick()
    {
      ToggleHoverHighlight();
    }
    private void ToggleHoverHighlight()
    {
      {
        CurrentLinkChartPane.YWorksGraphControl.HighlightIndicatorManager.Enabled =
        !CurrentLinkChartPane.YWorksGraphControl.HighlightIndicatorManager.Enabled;
        // Clearing after the flip removes highlights already drawn, so none stay visible once
        // highlighting is switched off.
        CurrentLinkChartPane.YWorksGraphControl.HighlightIndicatorManager.ClearHighlights();
      }
    }

    protected override void OnUpdate()
    {
      // With no active pane the button keeps the icons and caption it last had; this override
      // never calls base.OnUpdate.
      if (CurrentLinkChartPane == null)
        return;

      UpdateButtonProperties(CurrentLinkChartPane.YWorksGraphControl.HighlightIndicatorManager.Enabled);
    }

    /// <summary>
    /// Resolved from application resources once. A missing key casts to null and is retried on
    /// later access.
    /// </summary>
    private ImageSource SmallEnabledBitmapImage => _smallEnabledBitmapImage ?? (_smallEnabledBitmapImage =
                                                      System.Windows.Application.Current.Resources[
                                                        "Intel_LinkChartHighlightOn16"] as ImageSource);

    private ImageSource SmallDisabledBitmapImage => _smallDisabledBitmapImage ?? (_smallDisabledBitmapImage =
                                                      System.Windows.Application.Current.Resources[
                                                        "Intel_LinkChartHighlightOff16"] as ImageSource);
    
    private ImageSource LargeEnabledBitmapImage => _largeEnabledBitmapImage ?? (_largeEnabledBitmapImage =
                                                      System.Windows.Application.Current.Resources[
                                                        "Intel_LinkChartHighlightOn32"] as ImageSource);

    private ImageSource LargeDisabledBitmapImage => _largeDisabledBitmapImage ?? (_largeDisabledBitmapImage =
                                                      System.Windows.Application.Current.Resources[
                                                        "Intel_LinkChartHighlightOff32"] as ImageSource);

    /// <summary>
    /// True selects the On16 and On32 images with the HighlightOn caption; false selects the Off
    /// pair with HighlightOff.
    /// </summary>
    private void UpdateButtonProperties(bool highlightManagerEnabled)
    {
      if (highlightManagerEnabled)
      {
        SmallImage = SmallEnabledBitmapImage;
        LargeImage = LargeEnabledBitmapImage;
        Caption = LinkChartRes.HighlightOn;
        return;
      }
      SmallImage = SmallDisabledBitmapImage;
      LargeImage = LargeDisabledBitmapImage;
      Caption = LinkChartRes.HighlightOff;
    }
  }
}
