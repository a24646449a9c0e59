/*
 * In-ribbon gallery that logs each item click when usage logging is on, and then hands the click
 * to the base gallery. The log entry records the control's source joined with its DamlID, plus the
 * clicked item's ID. Its width is freed once it holds enough items.
 */
using System;
using System.Collections.Specialized;
using ArcGIS.Desktop.Framework.Wrappers;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  internal class EsriInRibbonGallery : RibbonGallery, IEuei
  {
    #region IEuei

    public string DamlID { get; set; }
    public string Source { get; set; }
    #endregion

    protected override void OnItemClick(ObjectItemRoutedEventArgs e)
    {
      if (UserExperienceImprovementLog.EUEIIsLoggingEnabled())
      {
        if (String.IsNullOrEmpty(this.Source))
          this.Source = LogHelper.FindSource(this, false);

        // The ID stays empty if the item is not a GalleryItem or its data context offers no ID,
        // and the click is still logged.
        string id = string.Empty;

        GalleryItem gi = e.Item as GalleryItem;
        if (gi != null)
        {
          IGalleryItemInfo itemInfo = gi.DataContext as IGalleryItemInfo;
          if (itemInfo != null)
          {
            id = itemInfo.EueiID;
          }
          else
          {
            CommandWrapper wrapper = gi.DataContext as CommandWrapper;
            if (wrapper != null)
              id = wrapper.ID;
          }
        }
        LogHelper.Log(this, this.Source + "|" + this.DamlID, id);
      }

      base.OnItemClick(e);
    }

    protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
    {
      base.OnItemsChanged(e);
      // Once the item count reaches LargeVariantColumnCount, a NaN width lets layout size the
      // gallery to its content.
      if (this.Items.Count >= LargeVariantColumnCount)
        this.Width = double.NaN;
    }
  }
}
