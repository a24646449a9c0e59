/*
 * Code-behind for a dock pane view, plus a generic observable collection that can tell bound views
 * to re-read all of its items at once without adding or removing any.
 */
using System.Windows.Controls;

using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageInfo
{
  internal partial class ImageInformationDockPaneView : UserControl
  {
    public ImageInformationDockPaneView()
    {
      InitializeComponent();      
    }
  }

  public class RefreshableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
  {
    /// <summary>
    /// Raises a single Reset change notification, so any bound control rebuilds from the current
    /// contents. This is useful after items were changed in place, where no add or remove event
    /// would fire.
    /// </summary>
    public void Refresh()
    {
      System.Collections.Specialized.NotifyCollectionChangedEventArgs resetArgs = 
        new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
        System.Collections.Specialized.NotifyCollectionChangedAction.Reset);
      OnCollectionChanged(resetArgs);
    }
  }
}
