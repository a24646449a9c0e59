using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// A page that collects training samples on its operational layer through the engine's training samples manager:
  /// the image collection it steps through, the samples manager panel (the samples on the current image), the
  /// training data export's parameters and the multiclick interactive segmentation's state.
  /// </summary>
  internal class TrainingSamplesManagerViewModel : ImageClassificationContentsProviderBase
  {
    private ITrainingSampleManager _trainingSampleManager;
    private bool _isInteractiveSegmentationInMulticlickMode;
    private bool _isMulticlickModeNewFeature;
    /// <summary>The view's pixels a multiclick session reads; the engine keeps the buffer until the session stops.</summary>
    private IntPtr _multiclickBuffer;

    protected TrainingSamplesManagerViewModel(IContentsProviderHost host, string uid, string title) : base(host, uid, title)
    {
      SamplesManagerVM = new SamplesManagerViewModel();
      SamplesManagerVM.SampleIDs.CollectionChanged += (s, e) => NotifyPropertyChanged(nameof(HasSamples));
      ExportDataParams = new ExportTrainingDataParams();
    }

    public ImageCollectionViewModel ImageCollectionVM { get; protected set; }

    public SamplesManagerViewModel SamplesManagerVM { get; }

    public ExportTrainingDataParams ExportDataParams { get; }

    public bool HasSamples => SamplesManagerVM.SampleIDs.Count > 0;

    public bool IsInteractiveSegmentationInMulticlickMode
    {
      get => _isInteractiveSegmentationInMulticlickMode;
      set => SetProperty(ref _isInteractiveSegmentationInMulticlickMode, value, () => IsInteractiveSegmentationInMulticlickMode);
    }

    /// <summary>The next multiclick segment starts a new feature (rather than adding to the last one).</summary>
    public bool IsMulticlickModeNewFeature
    {
      get => _isMulticlickModeNewFeature;
      set => SetProperty(ref _isMulticlickModeNewFeature, value, () => IsMulticlickModeNewFeature);
    }

    /// <summary>The engine's training samples manager, made on first use.</summary>
    protected ITrainingSampleManager TrainingSampleManager =>
      _trainingSampleManager ??= DataSourcesRasterModule.ImageClassificationService.CreateTrainingSampleManager();

    public override void OnWizardDataChanged()
    {
    }

    /// <summary>
    /// Saves the collected samples as a new dataset in the folder (or geodatabase); its path, or null when the engine
    /// could not save them.
    /// </summary>
    protected Task<string> GetCollectedSamplesDatasetAsync(string outputFolder)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          var wksInfo = ItemInfoHelper.GetItemInfoValue(outputFolder);
          if (wksInfo == null)
            return null;
          var name = Path.GetFileName(ImageClassificationUtils.GetUniqueFilePath(outputFolder, "LabeledObjects", ImageClassificationUtils.IsGDBPath(outputFolder) ? "" : "shp"));
          if (!TrainingSampleManager.Save(wksInfo.Value, Path.GetFileNameWithoutExtension(name), true))
            return null;
          return Path.Combine(outputFolder, name);
        }
        catch (Exception ex)
        {
          DataSourcesRasterUtils.ProcessException(nameof(TrainingSamplesManagerViewModel), nameof(GetCollectedSamplesDatasetAsync), ex);
        }
        return null;
      });
    }

    /// <summary>
    /// Starts the engine's multiclick interactive segmentation on the active view's picture (32 bits a pixel); false
    /// when there is no view or the engine does not start it.
    /// </summary>
    protected Task<bool> StartMulticlickInteractiveSegmentationAsync()
    {
      var mapView = DataSourcesRasterModule.MappingInternal?.ActiveMapView;
      if (mapView == null)
        return Task.FromResult(false);
      var size = mapView.GetViewSize();
      return QueuedTask.Run(() =>
      {
        try
        {
          var bitmap = mapView.CaptureThumbnail((int)size.Width, (int)size.Height, false);
          if (bitmap == null)
            return false;
          int stride = bitmap.PixelWidth * 4;
          if (_multiclickBuffer != IntPtr.Zero)
            Marshal.FreeHGlobal(_multiclickBuffer);
          _multiclickBuffer = Marshal.AllocHGlobal(stride * bitmap.PixelHeight);
          bitmap.CopyPixels(System.Windows.Int32Rect.Empty, _multiclickBuffer, stride * bitmap.PixelHeight, stride);
          return DataSourcesRasterModule.ImageClassificationService.StartMulticlick(_multiclickBuffer, 32, bitmap.PixelWidth, bitmap.PixelHeight);
        }
        catch (COMException)
        {
        }
        return false;
      });
    }
  }
}
