/*
 * Wraps one layer of a multilayer symbol as a selectable list entry with a display name and a
 * 48×24 preview image. The preview is built on the first read of PreviewImage. The getter starts
 * BuildPreviewImage once. The setter, reached when the image arrives, clears the building flag and
 * raises the change so the binding reads the finished image.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal class SymbolLayerOption : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
  {
    /// <summary>
    /// New options start selected; the list view model relies on this to select every layer on
    /// load.
    /// </summary>
    private bool _isSelected = true;

    private CIMSymbolLayer _symbolLayer;
    private CIMMultiLayerSymbol _symbol;

    private const int _previewImageHeight = 24;
    private const int _previewImageWidth = 48;

    public SymbolLayerOption(CIMMultiLayerSymbol symbol, CIMSymbolLayer symbolLayer, string name)
    {
      _name = name;
      _symbolLayer = symbolLayer;
      _symbol = symbol;
    }

    #region IsSelected

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value, () => IsSelected);
    }

    /// <summary>
    /// Raises the change without altering the value. Exclusive select uses it when its target is
    /// already selected.
    /// </summary>
    public void NotifyIsSelectedValueChanged() => NotifyPropertyChanged("IsSelected");
    #endregion IsSelected

    #region Name

    private string _name;
    public string Name => _name;

    #endregion Name

    #region Preview Image

    private object _imageLock = new object();
    bool _buildingImage = false;
    private ImageSource _previewImage;
    public ImageSource PreviewImage
    {
      get
      {
        lock (_imageLock)
        {
          // The lock and flag stop repeated reads from starting a second build; reads return null
          // until the image is set.
          if (_previewImage == null && !_buildingImage)
          {
            _buildingImage = true;
            // BuildPreviewImage is async void, so this returns before the image exists. If the
            // layer is null, no image is ever set and the flag stays raised.
            BuildPreviewImage();
          }
          return _previewImage;
        }
      }
      set
      {
        lock (_imageLock)
        {
          // A null result also clears the flag, so the next read starts a new build.
          _buildingImage = false;
          SetProperty(ref _previewImage, value, () => PreviewImage);
        }
      }
    }

    public async void BuildPreviewImage()
    {
      if (_symbolLayer == null)
        return;

      // Procedural layers show a shared application resource instead of a rendered preview.
      if (_symbolLayer is CIMProceduralSymbolLayer)
      {
        ImageSource imageSource = Application.Current.Resources["ProceduralSymbolLayer24"] as ImageSource;
        imageSource.Freeze();
        PreviewImage = imageSource;
      }
      else
      {
        // Rendering runs on QueuedTask, and any exception or null buffer yields a null image.
        PreviewImage = await QueuedTask.Run(() =>
        {
          try
          {
            IPreviewBufferInterop previewBufferInterop = SymbolUtil.GenerateLayerPreviewBuffer(_symbol, _symbolLayer, _previewImageWidth, _previewImageHeight, 0.0);

            if (previewBufferInterop == null)
              return null;

            // Takes height before width, the reverse of the preview call above.
            return BitmapUtil.CreateBitmapFromBuffer(previewBufferInterop.GetBuffer(),
              previewBufferInterop.GetSize(), _previewImageHeight, _previewImageWidth);
          }
          catch
          {
            return null;
          }
        });
      }
    }

    public double PreviewImageHeight => _previewImageHeight;
    public double PreviewImageWidth => _previewImageWidth;
    public string PreviewImageToolTip => SymbolUtil.GetSymbolLayerPreviewImageToolTip(SymbolLayer);
    #endregion Preview Image

    public CIMSymbolLayer SymbolLayer => _symbolLayer;
    public override string ToString() => Name;
  }
}
