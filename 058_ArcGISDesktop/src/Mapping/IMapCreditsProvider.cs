using System.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{

  /// <summary>
  /// Implement this interface to allow a plugdatasource to interact, with respect to map credits, in
  /// the built in app integration framework.
  /// 
  /// When imlemented, the plugdatasoure will enable support for some map credits features, including
  /// the ability to show/hide the entire map credits control, and support for the active map credits
  /// preview window to relay updated map credits attribution (for applicable geoprocessing export or print
  /// workflows which render credits to image/pdf).
  /// </summary>
  public interface IMapCreditsProvider
  {
    /// <summary>
    /// Returns the current contents of this plugdatasource's portion of the map credits control. 
    /// 
    /// e.g. "Copyright OSM"
    /// </summary>
    /// <returns></returns>
    Task<string> GetActiveCredits();

    /// <summary>
    /// Use this method to instruct inheritors of this interface to return an instance of the 
    /// UI Control referenced in OnMapCreditsChanged, which allows downstream classes to bind
    /// to visibility settings.
    /// </summary>
    System.Windows.UIElement FindMapCreditsControl();

    /// <summary>
    /// Invokes a refresh on map credit visibility.
    /// </summary>
    void UpdateMapCreditsVisibility();
  }
}
