/*
 * Elevation-mode view model that places layers on a chosen custom elevation surface. Initialize
 * fills the surface list from the first layer info's URI-to-name map and picks a selection: the
 * shared surface when all layers agree, the first surface when any layer references ground, or
 * else an added different-values placeholder. The _initialized flag gates the
 * SelectedCustomSurface setter, so selections made during setup do not mark the page modified.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  internal class OnCustomSurfaceViewModel : LayerElevationModeViewModel
  {
    private ObservableCollection<MapElevationCustomSurface> _allCustomSurfaces = new ObservableCollection<MapElevationCustomSurface>();
    private bool _customSurfacesNotAvailable;
    private MapElevationCustomSurface _selectedCustomSurface;
    private bool _isBannerMessageShown;

    #region Constructor

    public OnCustomSurfaceViewModel() : base(ElevationViewRes.CustomElevation, ElevationViewRes.CustomElevationLong, "ElevationOnCustom32")
    { }

    #endregion

    #region Properties

    public bool CustomSurfacesNotAvailable
    {
      get => _customSurfacesNotAvailable;
      set => SetProperty(ref _customSurfacesNotAvailable, value, () => CustomSurfacesNotAvailable);
    }

    public MapElevationCustomSurface SelectedCustomSurface
    {
      get => _selectedCustomSurface;
      set
      {
        if (SetProperty(ref _selectedCustomSurface, value, () => SelectedCustomSurface) && _initialized)
        {
          // When no placeholder is listed, FirstOrDefault yields null and Remove changes nothing.
          this._allCustomSurfaces.Remove(this._allCustomSurfaces
            .Where(x => x.SurfaceName == this._differentValuesStr).FirstOrDefault());

          // The banner shows when any selected layer's map member URI equals the chosen surface's
          // URI.
          IsBannerMessageShown = _layerElevationInfos.Any(x => x.SelectedMapMember.URI == SelectedCustomSurface.ElevationSurfaceURI);

          // The page-modified notice goes through the first info's elevationViewModel, so the info
          // list must be non-empty here.
          _layerElevationInfos.First().elevationViewModel.SetPageModified();
        }
      }
    }

    public ObservableCollection<MapElevationCustomSurface> AllCustomSurfaces => _allCustomSurfaces;

    public bool IsBannerMessageShown
    {
      get => _isBannerMessageShown;
      set => SetProperty(ref _isBannerMessageShown, value, () => IsBannerMessageShown);
    }

    #endregion

    public override async Task Initialize(List<LayerElevationInfo> infos, bool reset)
    {
      // This is cleared first so the setter calls below neither drop the placeholder nor mark the
      // page modified.
      _initialized = false;

      // On reset the base Initialize is skipped and the list and selection are emptied; otherwise
      // the base setup runs.
      if (reset)
      {
        CustomSurfacesNotAvailable = false;
        _allCustomSurfaces.Clear();
        SelectedCustomSurface = null;
      }
      else
        await base.Initialize(infos, reset);

      // A null list ends setup with _initialized still false.
      if (infos is null)
        return;

      foreach (var kvp in infos.First().ElevationSurfaceURI2Name)
      {
        MapElevationCustomSurface customSurface = new MapElevationCustomSurface(kvp.Key, kvp.Value);
        _allCustomSurfaces.Add(customSurface);
      }

      if (_allCustomSurfaces.Count == 0)
        CustomSurfacesNotAvailable = true;

      //All layers have the same custom surface
      if (infos.Select(x => x.ElevationSurfaceLayerURI).Distinct().Count() == 1)
        SelectedCustomSurface = _allCustomSurfaces.Where(x => x.ElevationSurfaceURI == infos.First().ElevationSurfaceLayerURI).FirstOrDefault();

      //Take the first in the list
      else if (infos.Any(x => x.IsReferencingGround))
        SelectedCustomSurface = _allCustomSurfaces.FirstOrDefault();

      //Multiple values. We must displaye the "Different values" string
      else
      {
        // The placeholder takes the different-values string as its name, which lets the setter
        // find and remove it once a real surface is picked.
        MapElevationCustomSurface differentValue = new MapElevationCustomSurface("multipleValues", _differentValuesStr);
        _allCustomSurfaces.Add(differentValue);
        SelectedCustomSurface = differentValue;
      }

      // This fallback covers layers that share a URI missing from the list. For example, two
      // layers on surface URI X, where X is not listed, leave null here, so the first surface is
      // chosen.
      if (SelectedCustomSurface is null && !CustomSurfacesNotAvailable)
        SelectedCustomSurface = _allCustomSurfaces.FirstOrDefault();

      //Show the banner!
      IsBannerMessageShown = SelectedCustomSurface != null && _layerElevationInfos.Any(x => x.SelectedMapMember.URI == SelectedCustomSurface.ElevationSurfaceURI);
      // Set last, so only later user selections count as page edits.
      _initialized = true;
    }

    internal override LayerElevationType ElevationType => LayerElevationType.OnCustomSurface;
  }
}
