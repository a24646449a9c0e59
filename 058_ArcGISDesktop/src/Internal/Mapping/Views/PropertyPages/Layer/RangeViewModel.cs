using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>
  /// The layer property sheet's range page: the ranges of the layers the sheet shows, kept by its
  /// RangeViewModelBase, which tells the page when it is initialized, modified or valid.
  /// </summary>
  internal class RangeViewModel : LayerPropertyPage
  {
    public RangeViewModelBase Base { get; } = new RangeViewModelBase();

    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      await Base.InitializeAsync(LayerPropertiesManager, IsSingleLayer,
        initialized => IsInitialized = initialized, modified => IsModified = modified, valid => IsValid = valid);
    }

    protected override Task CommitAsync() => Base.CommitAsyncInternal();

    protected override void Uninitialize()
    {
      Base.Uninitialize();
      base.Uninitialize();
    }
  }
}
