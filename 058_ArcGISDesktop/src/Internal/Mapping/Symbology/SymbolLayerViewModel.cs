/*
 * View models that connect a marker placement object to bindable properties for editing. The
 * inside-polygon view model keeps its own copy of randomness, whose lower limit is 0 for a fixed
 * grid and 1 for any other grid type, and enables grid-only or random-only properties through
 * IsFixed and IsRandom. It listens to the placement's PropertyChanged. Its handler brackets the
 * work with UpdateParent(false) and UpdateParent(true), and it ignores changes that the Randomness
 * setter writes back itself. The view model for other placement types only calls
 * UpdateParent(true) on every placement change.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public class MarkerPlacementInsidePolygonViewModel : MarkerPlacementViewModel
  {
    /// <summary>
    /// Set only while the Randomness minimum is being changed, so the Randomness setter drops the
    /// value pushed in by that change.
    /// </summary>
    private bool _updatingMinValue = false;
    /// <summary>
    /// Set while Randomness writes to the placement, so the placement handler returns before it
    /// updates the parent a second time.
    /// </summary>
    private bool _ignorePropertyChange = false;
    /// <summary>
    /// Local copy of the placement's randomness, used as the backing field of Randomness.
    /// </summary>
    private double _randomness = 0;

    #region Constructor
    public MarkerPlacementInsidePolygonViewModel(CIMMarkerPlacementInsidePolygon placement, SymbolLayerViewModel parentLayerVM, SymbolOverrideHelper symbolOverrideHelper)
      : base(placement, parentLayerVM, symbolOverrideHelper)
    {
      _randomness = placement.Randomness;
      if (Placement != null)
        Placement.PropertyChanged += PlacementPropertyChanged;
      // A fixed grid allows randomness down to 0, and any other grid type needs at least 1, the
      // same rule the handler applies when the grid type changes.
      var min = ((placement.GridType == PlacementGridType.Fixed) ? 0.0 : 1.0);
      (GenericProperty<double>.GetProperty(Properties, this, nameof(Randomness)) as GenericProperty<double>).MinValue = min;

      // Randomness and Seed are enabled only for non-fixed grids, while GridAngle, ShiftOddRows
      // and the offsets are enabled only for a fixed grid.
      GenericProperty<double>.GetProperty(Properties, this, nameof(Randomness)).SetIsEnabledProperty(this, nameof(IsRandom), null);
      GenericProperty<double>.GetProperty(Properties, Placement, nameof(CIMMarkerPlacementInsidePolygon.GridAngle)).SetIsEnabledProperty(this, nameof(IsFixed), null);
      GenericProperty<bool>.GetProperty(Properties, Placement, nameof(CIMMarkerPlacementInsidePolygon.ShiftOddRows)).SetIsEnabledProperty(this, nameof(IsFixed), null);
      GenericProperty<int>.GetProperty(Properties, Placement, nameof(CIMMarkerPlacementInsidePolygon.Seed)).SetIsEnabledProperty(this, nameof(IsRandom), null);
      GenericProperty<double>.GetProperty(Properties, Placement, nameof(CIMMarkerPlacementInsidePolygon.OffsetX)).SetIsEnabledProperty(this, nameof(IsFixed), null);
      GenericProperty<double>.GetProperty(Properties, Placement, nameof(CIMMarkerPlacementInsidePolygon.OffsetY)).SetIsEnabledProperty(this, nameof(IsFixed), null);
    }
    #endregion

    #region Overrides
    protected void PlacementPropertyChanged(object obj, PropertyChangedEventArgs args)
    {
      if (_ignorePropertyChange)
        return;

      // Called with false before the work and with true at the end, so each placement change is
      // bracketed by both calls.
      UpdateParent(false);

      var placement = Placement as CIMMarkerPlacementInsidePolygon;
      if (args.PropertyName == nameof(CIMMarkerPlacementInsidePolygon.GridType))
      {//the minimum randomness depends on GridType.
        if (placement.GridType == PlacementGridType.Fixed)//min will be 0, and Placement is fixed
        {
          _updatingMinValue = true;//Updating min to 0 will change the currnt value. Hence flag it.
          (GenericProperty<double>.GetProperty(Properties, this, nameof(Randomness)) as GenericProperty<double>).MinValue = 0.0;
          _updatingMinValue = false;
        }
        else//min will be 1; IsRandom
        {
          _updatingMinValue = true;//Updating min to 1 will change the currnt value. Hence flag it.
          (GenericProperty<double>.GetProperty(Properties, this, nameof(Randomness)) as GenericProperty<double>).MinValue = 1.0;
          _updatingMinValue = false;
          // Raising the minimum does not change the stored value, so a value below 1 left from a
          // fixed grid is raised here. For example, 0.3 becomes 1 in the field and in the
          // placement.
          if (_randomness < 1)
          {
            _randomness = 1;
            placement.Randomness = _randomness;
          }
        }
        // Tells bindings to re-read randomness and the flags that enable or disable properties.
        NotifyPropertyChanged(nameof(Randomness));
        NotifyPropertyChanged(nameof(IsRandom));
        NotifyPropertyChanged(nameof(IsFixed));
      }
      UpdateParent(true);
    }
    #endregion

    #region Properties
    /// <summary>
    /// If the placement is not fixed
    /// This can be used for visibility binding.
    /// </summary>
    public bool IsRandom
    {
      get { return (Placement as CIMMarkerPlacementInsidePolygon).GridType != PlacementGridType.Fixed; }
    }
    /// <summary>
    /// If Placement is fixed
    /// This can be used for visibility binding.
    /// </summary>
    public bool IsFixed
    {
      get { return (Placement as CIMMarkerPlacementInsidePolygon).GridType == PlacementGridType.Fixed; }
    }
    /// <summary>
    /// Specifies the randomness.
    /// </summary>
    public double Randomness
    {
      get { return _randomness; }
      set
      {
        if (_updatingMinValue)
          return;
        
        // SetProperty returns false for an unchanged value, so the placement is written to and the
        // parent updated only on a real change.
        if (SetProperty(ref _randomness, value, () => Randomness))
        {
          var placement = Placement as CIMMarkerPlacementInsidePolygon;
          // The flag stops this write from passing through PlacementPropertyChanged, because
          // UpdateParent(true) follows directly.
          _ignorePropertyChange = true;
          placement.Randomness = _randomness;
          _ignorePropertyChange = false;
          UpdateParent(true);          
        }
      }
    }
    /// <summary>
    /// Gridtype is among PlacementGridType.Fixed or PlacementGridType.Random.
    /// GridType based observable property.
    /// Use this insetad of CIMMarkerPlacementInsidePolygon.GridType property.
    /// </summary>
    public int GridType
    {
      // Maps the enum to 0 or 1 for radio buttons. Fixed gives 0, and every other grid type gives
      // 1.
      get { return (Placement as CIMMarkerPlacementInsidePolygon).GridType == PlacementGridType.Fixed ? 0 /* this is to support radio buttons*/ : 1; }
      set// This is GridType
      {
        CIMMarkerPlacementInsidePolygon placement = Placement as CIMMarkerPlacementInsidePolygon;
        // Any value other than 0 selects Random. Setting the placement's GridType then runs the
        // placement handler, which adjusts the randomness minimum.
        if (value == 0) placement.GridType = PlacementGridType.Fixed; else placement.GridType = PlacementGridType.Random;
        NotifyPropertyChanged(nameof(GridType));//For compatibility with radio buttons
      }
    }
    #endregion
  }

  /// <summary>
  /// MarkerPlacementViewModel for the remaining placement types.
  /// </summary>
  public class OtherPlacementViewModel : MarkerPlacementViewModel
  {
    #region Constructor
    public OtherPlacementViewModel(CIMMarkerPlacement placement, SymbolLayerViewModel parentLayerVM, SymbolOverrideHelper symbolOverrideHelper)
      : base(placement, parentLayerVM, symbolOverrideHelper)
    {
      if (Placement != null)
        Placement.PropertyChanged += PlacementPropertyChanged;
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Any property change, whatever its name, updates the parent.
    /// </summary>
    protected void PlacementPropertyChanged(object obj, PropertyChangedEventArgs args)
    {
      UpdateParent(true);
    }
    #endregion
  }
}
