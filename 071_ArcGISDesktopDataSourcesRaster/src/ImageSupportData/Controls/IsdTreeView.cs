/*
 * WPF control for the image support data tree. Each instance merges the tree's XAML resource
 * dictionary into its own resources when it is constructed. It also exposes a property-changed
 * event that is raised through a private helper.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageSupportData.Controls
{
  internal class IsdTreeView : Control, INotifyPropertyChanged, IDisposable
  {
    private void OnNotifyPropertyChanged(string propName)
    {
      // The handler is checked for null so that raising the event with no subscribers does not
      // throw.
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propName));
    }

    public event PropertyChangedEventHandler PropertyChanged;

    static IsdTreeView()
    {
    }

    public IsdTreeView()
    {
      // add resources on interface usage - only once is needed
      this.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/ArcGIS.Desktop.DataSourcesRaster;component/RasterDatasetPropertyPages/ImageSupportData/IsdTreeView.xaml") });
    }

    public void Dispose()
    {
    }
  }
}
