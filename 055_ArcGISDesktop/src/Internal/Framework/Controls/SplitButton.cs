/*
 * Split button built from a command container representation. When usage logging is on, it logs
 * each click under its source joined with its DamlID, using the first contained command's ID as
 * the item.
 */
using System;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  internal class SplitButton : QuaneniaSoftware.Windows.Controls.Ribbon.Controls.SplitButton, IEuei
  {
    public SplitButton() { }

    public SplitButton(ArcGIS.Desktop.Framework.Representations.CommandRepresentationContainer representation)
    {
      this.Id = representation.ID;
      // The container ID serves as both the control Id and the DamlID used for logging.
      this.DamlID = representation.ID;
      this.Representation = representation;
    }

    public string DamlID { get; set; }
    public string Source { get; set; }
    internal ArcGIS.Desktop.Framework.Representations.CommandRepresentationContainer Representation { get; set; }

    protected override void OnClick(QuaneniaSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
    {
      if (UserExperienceImprovementLog.EUEIIsLoggingEnabled())
      {
        if (String.IsNullOrEmpty(this.Source))
          this.Source = LogHelper.FindSource(this, true);

        string id = "";

        // Without a representation, as after the parameterless constructor, an empty ID is logged.
        if (this.Representation != null)
          id = this.Representation.Items[0].ID;

        LogHelper.Log(this, this.Source + "|" + this.DamlID, id);
      }

      base.OnClick(e);
    }

    protected override bool OnPopupOpening()
    {
      return base.OnPopupOpening();
    }
  }
}
