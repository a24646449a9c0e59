using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core
{
  internal partial class ProjectPaneVM : IInternalCatalogPane
  {
    private object _activeCatalogStylePlugIn;

    /// <summary>The plug-in that shows the style item open in the catalog view (null while none is); its view binds to it.</summary>
    public object ActiveCatalogStylePlugIn
    {
      get => _activeCatalogStylePlugIn;
      set => SetProperty(ref _activeCatalogStylePlugIn, value, () => ActiveCatalogStylePlugIn);
    }
  }
}
