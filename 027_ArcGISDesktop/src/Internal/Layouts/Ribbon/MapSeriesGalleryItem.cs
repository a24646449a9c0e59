using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Layouts;
using System;
using System.Windows.Media;
namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  /// <summary>
  /// Gallery item for map series galleries.
  /// </summary>
  public class MapSeriesGalleryItem : ViewModelBase
  {
    private string _heading;
    /// <summary>
    /// Heading to show.
    /// </summary>
    public string Heading
    {
      get
      {
        return _heading;
      }
      set
      {
        SetProperty(ref _heading, value, () => Heading);
      }
    }

    public override string ToString()
    {
      return Heading;
    }

    private string _description;

    /// <summary>
    /// Label to show.
    /// </summary>
    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        SetProperty(ref _description, value, () => Description);
      }
    }

    private System.Windows.Media.ImageSource _image;

    /// <summary>
    /// Image to show.
    /// </summary>
    public System.Windows.Media.ImageSource Image
    {
      get { return _image; }
      set { SetProperty(ref _image, value, () => Image); }
    }

    private MapSeriesType _type;
    internal MapSeriesType Type
    {
      get { return _type; }
      set { SetProperty(ref _type, value, () => Type); }
    }

    private bool _isSelected;
    /// <summary>
    /// Gets or sets whether the gallery item is selected.
    /// </summary>
    public bool IsSelected
    {
      get { return _isSelected; }
      set { SetProperty(ref _isSelected, value, () => IsSelected); }
    }


    private bool _isEnabled;
    /// <summary>
    /// Gets or sets whether the map series item is enabled.
    /// </summary>
    public bool IsEnabled
    {
      get { return _isEnabled; }
      set { SetProperty(ref _isEnabled, value, () => IsEnabled); }
    }

    /// <summary>
    /// Gets the tooltip for the gallery item.
    /// </summary>
    public string Tooltip
    {
      // This is computed on each read from Type and IsEnabled.
      get
      {
        return global::ArcGIS.Desktop.Layouts.MapSeries.GetTooltip(Type, IsEnabled);
      }
    }


    /// <summary>
    /// IsEnabled is left false here and stays false until Refresh runs.
    /// </summary>
    internal MapSeriesGalleryItem(string description, System.Windows.Media.ImageSource image, string heading, MapSeriesType type)
    {
      Description = description;
      Heading = heading;
      Image = image;
      Type = type;
    }

    ~MapSeriesGalleryItem()
    {
    }

    internal void Refresh()
    {
      // Refresh must run on the user-interface thread, because the property change notices it
      // raises reach bound controls.
      Interop.ThrowOnWrongThread();
      IsEnabled = global::ArcGIS.Desktop.Layouts.MapSeries.IsEnabled(Type, null);
      // Tooltip has no backing field and no setter, so nothing else raises its change notice. It
      // is raised after IsEnabled is updated so that bindings read the new enabled state.
      NotifyPropertyChanged("Tooltip");
    }
  }
}
