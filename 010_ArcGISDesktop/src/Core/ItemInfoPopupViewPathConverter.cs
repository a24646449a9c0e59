/*
 * Picks the path text for an item info popup. A RecentProject with a browsable URL shows its
 * portal URL; other recent projects and any BackstageProject show ItemInfo.Path; any other value,
 * including null, yields an empty string.
 */
using System;
using System.Windows.Data;


namespace ArcGIS.Desktop.Core
{
  internal class ItemInfoPopupViewPathConverter : IValueConverter
  {

    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      var strItemDescription = string.Empty;
      // RecentProject is tested first, and BackstageProject only if that cast fails.
      var recentProject = value as RecentProject;
        if(recentProject != null)
        {
        if (recentProject.HasBrowsableUrl)
        {
          strItemDescription = recentProject.PortalProjectBrowsableUrl;
        }
        else
        {
          strItemDescription = recentProject.ItemInfo.Path;
        }        
      }
        else
        {
        var project = value as BackstageProject;
          if(project != null)
          {
          strItemDescription = project.ItemInfo.Path;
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
