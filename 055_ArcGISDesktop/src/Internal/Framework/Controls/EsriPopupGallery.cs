/*
 * Popup gallery that logs each item click under its source when usage logging is on, and then
 * passes the click to the base gallery. Unlike the in-ribbon gallery, it does not join the DamlID
 * to the logged source.
 */
using System;
using ArcGIS.Desktop.Framework.Wrappers;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  internal class EsriPopupGallery : PopupGallery, IEuei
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

        string id = string.Empty;

        // A clicked item may be a CommandWrapper itself, or a GalleryItem whose data context is
        // either an IGalleryItemInfo or a CommandWrapper. Any other item is logged with an empty
        // ID.
        if (e.Item is CommandWrapper)
        {
          id = (e.Item as CommandWrapper).ID;
        }
        else if (e.Item is GalleryItem) 
        {
         GalleryItem gi = e.Item as GalleryItem;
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
        LogHelper.Log(this, this.Source, id);
      }

      base.OnItemClick(e);
    }
  }
}
