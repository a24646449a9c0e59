using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>
  /// Base of the layer property sheet's pages: they edit the layers through the sheet's one
  /// <see cref="Views.PropertyPage.LayerPropertiesManager"/>, which the sheet's data holds.
  /// </summary>
  public partial class LayerPropertyPage : Page
  {
    public LayerPropertyPage()
    {
      IsEnabled = false;
    }

    public LayerPropertiesManager LayerPropertiesManager { get; protected set; }

    public bool IsSingleLayer => LayerPropertiesManager?.Layers?.Count == 1;

    /// <summary>Takes the sheet's manager from its data (the first one) and loads it.</summary>
    protected override async Task InitializeAsync()
    {
      if (LayerPropertiesManager == null)
        LayerPropertiesManager = Data?.OfType<LayerPropertiesManager>().FirstOrDefault();
      if (LayerPropertiesManager != null)
        await LayerPropertiesManager.InitializeAsync();
      IsEnabled = true;
      IsInitialized = true;
    }

    protected override void Uninitialize()
    {
      base.Uninitialize();
      if (IsSelected && LayerPropertiesManager != null)
        LayerPropertiesManager.LastSelectedPageId = ID;
    }
  }
}
