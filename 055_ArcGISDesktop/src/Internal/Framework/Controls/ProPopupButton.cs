/*
 * Ribbon popup button that logs each click under its source and DamlID when usage logging is on,
 * before the base click runs. The source is looked up on the first logged click and then reused.
 */
using System;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  internal class ProPopupButton : QuaneniaSoftware.Windows.Controls.Ribbon.Controls.PopupButton, IEuei
  {
    public ProPopupButton() { }

    /// <summary>
    /// The DamlID given here is the ID that gets logged on click.
    /// </summary>
    public ProPopupButton(string ID)
    {
      DamlID = ID;
    }

    internal bool IsGallery { get; set; }
    public string DamlID { get; set; }
    public string Source { get; set; }

    protected override void OnClick(QuaneniaSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
    {
      if (UserExperienceImprovementLog.EUEIIsLoggingEnabled())
      {
        if (String.IsNullOrEmpty(this.Source))
          this.Source = LogHelper.FindSource(this, true);

        LogHelper.Log(this, this.Source, this.DamlID);
      }

      base.OnClick(e);
    }

    protected override bool OnPopupOpening()
    {
      return base.OnPopupOpening();
    }
  }
}
