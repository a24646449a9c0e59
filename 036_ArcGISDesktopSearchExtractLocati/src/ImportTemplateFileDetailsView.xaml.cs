/*
 * Restores the window's size from saved user settings once its source is initialized, and stores
 * the current size back into those settings when the window closes, so each opening reuses the
 * last size.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  internal partial class ImportTemplateFileDetailsView : MetroWindow
  {
    public ImportTemplateFileDetailsView()
    {
      InitializeComponent();
    }

    protected override void OnSourceInitialized(EventArgs e)
    {
      base.OnSourceInitialized(e);
      var width = Properties.Settings.Default.LXT_ImportTemplateFileDetails_Width;
      // A stored width of zero or less, such as when nothing has been saved yet, keeps the width
      // the window already has.
      Width = width > 0 ? width : Width;
      var height = Properties.Settings.Default.LXT_ImportTemplateFileDetails_Height;
      Height = height > 0 ? height : Height;
    }

    private void MetroWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      Properties.Settings.Default.LXT_ImportTemplateFileDetails_Width = Width;
      Properties.Settings.Default.LXT_ImportTemplateFileDetails_Height = Height;
      // Save persists the assigned values; without it they would not carry over to the next run.
      Properties.Settings.Default.Save();
    }
  }
}
