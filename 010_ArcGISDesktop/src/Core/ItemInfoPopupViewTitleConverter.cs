/*
 * Picks the title text for an item info popup. A RecentProject with a browsable URL shows its
 * Name, otherwise its ItemInfo.Title; a BackstageProject shows ItemInfo.Title; any other value,
 * including null, gives an empty string.
 */
using System;
using System.Windows.Data;


namespace ArcGIS.Desktop.Core
{
  internal class ItemInfoPopupViewTitleConverter : IValueConverter
  {
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      var strItemDescription = string.Empty;
      var recentProject = value as RecentProject;
      if (recentProject != null)
        {
        if (recentProject.HasBrowsableUrl)
        {
          strItemDescription = recentProject.Name;
        }
        else
        {
          strItemDescription = recentProject.ItemInfo.Title;
        }        
      }
      else
        {
        var project = value as BackstageProject;
        if (project != null)
          {
          strItemDescription = project.ItemInfo.Title;
        }
      } 
      return strItemDescription;
    }

    /// <summary>
    /// One-way converter; converting back throws.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }
    #endregion
  }
}
