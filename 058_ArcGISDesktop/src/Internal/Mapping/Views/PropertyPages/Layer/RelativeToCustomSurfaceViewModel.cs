/*
 * Elevation-mode view model that places layers relative to a chosen custom surface. It combines
 * surface selection with the base class's vertical exaggeration and its Z-value, field and
 * expression options. Initialize either clears all that state on reset or runs base setup. It then
 * lists surfaces from the first layer info and selects one by the same rules as the on-surface
 * mode. With several layers only geometry Z values can be offered; a single layer goes through
 * InitExpressionsAndFieldOptions.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  class RelativeToCustomSurfaceViewModel : LayerElevationModeViewModel
  {
    private MapElevationCustomSurface _selectedCustomSurface;
    private ObservableCollection<MapElevationCustomSurface> _allCustomSurfaces = new ObservableCollection<MapElevationCustomSurface>();
    private bool _customSurfacesNotAvailable;

    #region Constructor

    public RelativeToCustomSurfaceViewModel() : base(ElevationViewRes.RelativeCustomElevation, ElevationViewRes.RelativeCustomElevationLong, "ElevationRelativeCustom32")
    { }

    #endregion

    #region Properties

    public MapElevationCustomSurface SelectedCustomSurface
    {
      get => _selectedCustomSurface;
      set
      {
        // Only changes made after setup mark the page modified.
        if (SetProperty(ref _selectedCustomSurface, value, () => SelectedCustomSurface) && _initialized)
        {
          _layerElevationInfos.First().elevationViewModel.SetPageModified();
        }
      }
    }
    public ObservableCollection<MapElevationCustomSurface> AllCustomSurfaces => _allCustomSurfaces;

    public bool CustomSurfacesNotAvailable
    {
      get => _customSurfacesNotAvailable;
      set => SetProperty(ref _customSurfacesNotAvailable, value, () => CustomSurfacesNotAvailable);
    }

    #endregion

    public override async Task Initialize(List<LayerElevationInfo> infos, bool reset)
    {
      // Cleared so the resets and selections below do not flag the page as modified.
      _initialized = false;

      // The null check below tests the stored _layerElevationInfos, not the infos argument, so on
      // reset it depends on the list kept from earlier setup.
      if (reset)
      {
        //Reset the triggers
        CustomSurfacesNotAvailable = false;
        _numericFieldsCollection.Clear();
        _allCustomSurfaces.Clear();
        CanUseGeometryZValues = false;
        CanUseFieldOption = false;
        CheckedGeometryZValues = false;
        CheckedFieldOption = false;
        //Values
        SelectedNumericField = null;
        DisplayExpression = string.Empty;
        SelectedCustomSurface = null;
        VerticalExaggeration = 0;
      }
      else
        await base.Initialize(infos, reset);

      //If the initialize list is null, we must leave
      if (_layerElevationInfos is null)
        return;

      // Vertical exaggeration is set before the surface and option logic, on both the reset and
      // non-reset paths.
      SetVerticalExaggeration(); //Init Vertical Exaggeration

      foreach (var kvp in _layerElevationInfos.First().ElevationSurfaceURI2Name)
      {
        MapElevationCustomSurface customSurface = new MapElevationCustomSurface(kvp.Key, kvp.Value);
        _allCustomSurfaces.Add(customSurface);
      }

      if (_allCustomSurfaces.Count == 0)
        CustomSurfacesNotAvailable = true;

      //All layers have the same custom surface
      if (_layerElevationInfos.Select(x => x.ElevationSurfaceLayerURI).Distinct().Count() == 1)
        SelectedCustomSurface = _allCustomSurfaces.Where(x => x.ElevationSurfaceURI == _layerElevationInfos.First().ElevationSurfaceLayerURI).FirstOrDefault();

      //Take the first in the list
      else if (infos.Any(x => x.IsReferencingGround))
        SelectedCustomSurface = _allCustomSurfaces.FirstOrDefault();

      //Multiple values. We must displaye the "Different values" string
      else
      {
        MapElevationCustomSurface differentValue = new MapElevationCustomSurface("multipleValues", _differentValuesStr);
        // Unlike the on-surface mode, the placeholder is added only when none with that name is
        // listed, yet a new instance is selected either way.
        if (_allCustomSurfaces.All(x => x.SurfaceName != _differentValuesStr))
          _allCustomSurfaces.Add(differentValue);
        SelectedCustomSurface = differentValue;
      }

      // Falls back to the first surface when no listed entry matched the shared URI.
      if (SelectedCustomSurface is null && !CustomSurfacesNotAvailable)
        SelectedCustomSurface = _allCustomSurfaces.FirstOrDefault();

      //If there are more than one layer, we disable some features 
      if (_layerElevationInfos.Count > 1)
      {
        // Z values are offered only if every layer's feature class has Z. For example, two layers
        // where one lacks Z leave the option disabled and unchecked.
        CanUseGeometryZValues = _layerElevationInfos.All(x => x.FeatureClassHasZ) ? true : false;
        CheckedGeometryZValues = CanUseGeometryZValues ? true : false;
        CanUseFieldOption = false;
        foreach (var info in _layerElevationInfos)
        {
          // Each layer's elevation expressions are reset, with the flag saying whether geometry Z
          // values apply.
          ResetFeatureElevationExpressions(info, CanUseGeometryZValues);
        }
         // Set before the early return, because the single-layer path below is skipped.
         _initialized = true;
        return;
      }

      // Exactly one layer remains here, so the field and expression options can be filled in.
      await InitExpressionsAndFieldOptions(reset);
      _initialized = true;
    }

    internal override LayerElevationType ElevationType => LayerElevationType.RelativeToCustomSurface;
  }
}
