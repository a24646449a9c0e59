/*
 * Panel sections that show and edit the visibility of grid corners, of tab ticks, and of combined
 * label and tick visibility for the grid components selected in the parent view model, plus a base
 * view model for grid subpanels. Each section runs a cycle: ResetSectionValues decides from the
 * selection whether the section is shown and clears its accumulators, SetComponentValuesAsync is
 * called once per component to fold that component's northing and easting lines into nullable
 * per-side values, and FinalizeSectionValues copies those values into the bound properties. A null
 * per-side value means the selected components disagree. An _initializing flag keeps those loaded
 * values from being written back to the parent, and after loading a property change forwards only
 * its own side.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	#region Core Sections

	/// <summary>
	/// Shown only when the single selected component type is Reference; the actual corner values
	/// are read by CornerVM.Query for each component.
	/// </summary>
	internal class CornerVisibilityPanelSection : PanelSection
  {
    public CornerVisibilityPanelSection(GridPanelVMBase vm) : base(Resources.Visible, vm)
    {
      // Seeds the layout from the current view and keeps it current through the active layout view
      // event; the finalizer removes that subscription.
      _layout = LayoutsModule.ActiveLayoutView?.Layout;
      ActiveLayoutViewChangedEvent.Subscribe(OnActiveLayoutViewChanged, false);
    }

    ~CornerVisibilityPanelSection()
    {
      ActiveLayoutViewChangedEvent.Unsubscribe(OnActiveLayoutViewChanged);
    }

    private Layout _layout;
    /// <summary>
    /// Static, so Query calls from every instance of this section are serialized, not just calls on
    /// one instance.
    /// </summary>
    static private object _cornerLock = new object();

    private void OnActiveLayoutViewChanged(LayoutViewEventArgs args)
    {
      _layout = args.LayoutView?.Layout;
    }

    private readonly GridCornerVisibilityControlVM _cornerVM = new(null);
		public GridCornerVisibilityControlVM CornerVM
    {
      get => _cornerVM;
		}

		protected override void OnVisibleChanged(bool vis)
    {
      base.OnVisibleChanged(vis);
      if (!vis)
      {
        // Clearing the corners on hide makes the next SetComponentValuesAsync call rebuild them
        // through InitCorners.
        CornerVM.ClearCorners();
        return;
      }
    }

		internal override void ResetSectionValues(GridComponentManager mgr)
    {
      // For example, a selection of {Reference} shows the section, while {Reference, Normal} hides
      // it because the type count is 2.
      Visible = mgr.GetSelectedComponentTypes().Contains(GridElementType.Reference) && mgr.GetSelectedComponentTypes().Count == 1;
    }

		internal override void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
    {
      if (!Visible)
        return;
      // Returns only for an empty component list; a null view model or list makes the comparison
      // false, so processing continues.
      if (_vm?.Components?.Count == 0)
      {
        return;
      }
      if (elementType != GridElementType.Reference)
        return;
      if (LayoutsModule.ActiveLayoutView == null)
        return;
      if (CornerVM.Corners == null || CornerVM.Corners.Count == 0)
        CornerVM.InitCorners();
      // Checked again because InitCorners may still leave no corners, and Query needs at least
      // one.
      if (CornerVM.Corners == null || CornerVM.Corners.Count == 0)
        return;
      try
      {
        lock (_cornerLock)
        {
          CornerVM.Query(northing, easting);
        }
      }
      catch (Exception ex)
      {
        // Any exception from Query is traced and swallowed, so one failing component does not stop
        // the rest of the pass.
        System.Diagnostics.Trace.WriteLine(ex.Message);
      }
    }

    internal override void FinalizeSectionValues()
    {
      //Nothing needed
    }
  }

  internal class TabVisibilityPanelSection : PanelSection
  {
    public TabVisibilityPanelSection(GridPanelVMBase vm) : base(Resources.Visible, vm)
    {
    }

    /// <summary>
    /// North and south map to the northing line's ToTick and FromTick, east and west to the easting
    /// line's ToTick and FromTick.
    /// </summary>
    private bool? _tabVisibilityN;
    public bool? TabVisibilityN
    {
      get => _tabVisibilityN;
      set
      {
        // SetProperty reports a change only when the value differs, so reassigning the same value
        // sends nothing to the parent.
        if (SetProperty(ref _tabVisibilityN, value, () => TabVisibilityN))
        {
          if (_initializing)
            return;

          // Only the north argument is filled in; the other three positions are passed as null.
          _vm?.SetTickVisibilityAsync(TabVisibilityN, null, null, null);
        }
      }
    }
    private bool? _tabVisibilityS;
    public bool? TabVisibilityS
    {
      get => _tabVisibilityS;
      set
      {
        if (SetProperty(ref _tabVisibilityS, value, () => TabVisibilityS))
        {
          if (_initializing)
            return;
          _vm?.SetTickVisibilityAsync(null, TabVisibilityS, null, null);
        }
      }
    }
    private bool? _tabVisibilityE;
    public bool? TabVisibilityE
    {
      get => _tabVisibilityE;
      set
      {
        if (SetProperty(ref _tabVisibilityE, value, () => TabVisibilityE))
        {
          if (_initializing)
            return;
          _vm?.SetTickVisibilityAsync(null, null, TabVisibilityE, null);
        }
      }
    }
    private bool? _tabVisibilityW;
    public bool? TabVisibilityW
    {
      get => _tabVisibilityW;
      set
      {
        if (SetProperty(ref _tabVisibilityW, value, () => TabVisibilityW))
        {
          if (_initializing)
            return;
          _vm?.SetTickVisibilityAsync(null, null, null, TabVisibilityW);
        }
      }
    }

    internal override void SetupEvents()
    {
      base.SetupEvents();
    }

    internal override void RemoveEvents()
    {
      base.RemoveEvents();
    }

    internal override void Refresh(CIMMapGrid mapGrid)
    {
    }

    protected override void OnVisibleChanged(bool vis)
    {
      base.OnVisibleChanged(vis);
    }

    internal override void ResetSectionValues(GridComponentManager mgr)
    {
      // Raised first so that the assignments made later in FinalizeSectionValues update the UI
      // without calling back into the parent view model.
      _initializing = true;
      base.ResetSectionValues(mgr);
      Visible = false;
      // Materialized into an array because SelectedGridLines yields indexes into GridLines.
      var gridLines = mgr.GridLines.ToArray();
      foreach (var i in mgr.SelectedGridLines())
      {
        if (gridLines[i] is CIMTabGridLine)
          Visible = true;
      }
      // Even with a tab line selected, the section stays hidden when more than one component type
      // is selected.
      Visible = Visible && mgr.GetSelectedComponentTypes().Count == 1;
      _tabVisibilityNVal = null;
      _tabVisibilitySVal = null;
      _tabVisibilityEVal = null;
      _tabVisibilityWVal = null;
      _firstComponent = true;
    }

    private bool? _tabVisibilityNVal;
    private bool? _tabVisibilitySVal;
    private bool? _tabVisibilityEVal;
    private bool? _tabVisibilityWVal;
    private bool _initializing;
    private bool _firstComponent = true;

    internal override void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
    {
      if (!Visible)
        return;
			// Only tab grid lines take part, which is what makes the casts to CIMTick below
			// expected to succeed.
			if (!(northing is CIMTabGridLine))
				return;

			// The first component, or any component when a single one is selected, seeds all four
			// values instead of being compared.
			if (_firstComponent || (_vm?.SingleComponentSelected ?? false))
      {
        _tabVisibilityNVal = ((CIMTick)northing.ToTick).IsVisible;
        _tabVisibilitySVal = ((CIMTick)northing.FromTick).IsVisible;
        _tabVisibilityEVal = ((CIMTick)easting.ToTick).IsVisible;
        _tabVisibilityWVal = ((CIMTick)easting.FromTick).IsVisible;
        _firstComponent = false;
        return;
      }
      //Check for mixed - if they are mixed then unset
      if (_tabVisibilityNVal != ((CIMTick)northing.ToTick).IsVisible)
        _tabVisibilityNVal = null;
      if (_tabVisibilitySVal != ((CIMTick)northing.FromTick).IsVisible)
        _tabVisibilitySVal = null;
      if (_tabVisibilityEVal != ((CIMTick)easting.ToTick).IsVisible)
        _tabVisibilityEVal = null;
      if (_tabVisibilityWVal != ((CIMTick)easting.FromTick).IsVisible)
        _tabVisibilityWVal = null;
    }

		internal override void FinalizeSectionValues()
    {
      if (!Visible)
        return;
      // Each assignment goes through the property setter, which raises change notification but
      // skips the parent while _initializing is still set.
      TabVisibilityN = _tabVisibilityNVal;
      TabVisibilityS = _tabVisibilitySVal;
      TabVisibilityE = _tabVisibilityEVal;
      TabVisibilityW = _tabVisibilityWVal;
      _initializing = false;
    }
  }

  /// <summary>
  /// Drives label and tick visibility together, per side, for multi-type selections of tab or
  /// division components.
  /// </summary>
  internal class MixedVisibilityPanelSection : PanelSection
  {
    public MixedVisibilityPanelSection(GridPanelVMBase vm) : base(Resources.Visible, vm)
    {
    }

    private bool? _mixedVisibilityN;
    public bool? MixedVisibilityN
    {
      get => _mixedVisibilityN;
      set
      {
        if (SetProperty(ref _mixedVisibilityN, value, () => MixedVisibilityN))
        {
          if (_initializing)
            return;
          // Each side change is sent twice, once for labels and once for ticks, with null in the
          // other three positions.
          _vm?.SetLabelVisibilityAsync(MixedVisibilityN, null, null, null);
					_vm?.SetTickVisibilityAsync(MixedVisibilityN, null, null, null);
        }
      }
    }
    private bool? _mixedVisibilityS;
    public bool? MixedVisibilityS
    {
      get => _mixedVisibilityS;
      set
      {
        if (SetProperty(ref _mixedVisibilityS, value, () => MixedVisibilityS))
        {
          if (_initializing)
            return;
          _vm?.SetLabelVisibilityAsync(null, MixedVisibilityS, null, null);
					_vm?.SetTickVisibilityAsync(null, MixedVisibilityS, null, null);
        }
      }
    }
    private bool? _mixedVisibilityE;
    public bool? MixedVisibilityE
    {
      get => _mixedVisibilityE;
      set
      {
        if (SetProperty(ref _mixedVisibilityE, value, () => MixedVisibilityE))
        {
          if (_initializing)
            return;
          _vm?.SetLabelVisibilityAsync(null, null, MixedVisibilityE, null);
					_vm?.SetTickVisibilityAsync(null, null, MixedVisibilityE, null);
        }
      }
    }
    private bool? _mixedVisibilityW;
    public bool? MixedVisibilityW
    {
      get => _mixedVisibilityW;
      set
      {
        if (SetProperty(ref _mixedVisibilityW, value, () => MixedVisibilityW))
        {
          if (_initializing)
            return;
					_vm?.SetLabelVisibilityAsync(null, null, null, MixedVisibilityW);
					_vm?.SetTickVisibilityAsync(null, null, null, MixedVisibilityW);
				}
      }
    }

    internal override void ResetSectionValues(GridComponentManager mgr)
    {
      _initializing = true;
      // For example, {Normal, MajorDivision} can show the section, but adding Reference or
      // Interior, or any MGRS, ladder or plain non-tab Normal line, hides it.
      Visible = mgr.GetSelectedComponentTypes().Count > 1;
      if (mgr.GetSelectedComponentTypes().Contains(GridElementType.Reference))
        Visible = false;
      if (mgr.GetSelectedComponentTypes().Contains(GridElementType.Interior))
        Visible = false;
      var gridLines = mgr.GridLines.ToArray();
      foreach (var i in mgr.SelectedGridLines())
      {
        if (gridLines[i] is CIMMGRSGridLine || gridLines[i] is CIMLadderGridLine)
          Visible = false;
        else if (!(gridLines[i] is CIMTabGridLine) && gridLines[i].ElementType == GridElementType.Normal)
          Visible = false;
      }
      _mixedVisibilityNVal = null;
      _mixedVisibilitySVal = null;
      _mixedVisibilityEVal = null;
      _mixedVisibilityWVal = null;
      _firstComponent = true;
    }

    private bool? _mixedVisibilityNVal;
    private bool? _mixedVisibilitySVal;
    private bool? _mixedVisibilityEVal;
    private bool? _mixedVisibilityWVal;
    private bool _initializing;
    private bool _firstComponent = true;
    internal override void SetComponentValuesAsync(CIMGridLine northing, CIMGridLine easting, GridElementType elementType)
    {
      if (!Visible)
        return;
      //northing
      if (elementType == GridElementType.MinorDivision || elementType == GridElementType.Normal)
      {
        if (_firstComponent || (_vm?.SingleComponentSelected ?? false))
        {
          _mixedVisibilityNVal = ((CIMExteriorTick)northing.ToTick)?.IsVisible;
          _mixedVisibilitySVal = ((CIMExteriorTick)northing.FromTick)?.IsVisible;
          _mixedVisibilityEVal = ((CIMExteriorTick)easting.ToTick)?.IsVisible;
          _mixedVisibilityWVal = ((CIMExteriorTick)easting.FromTick)?.IsVisible;
          _firstComponent = false;
          return;
        }
        //Check for mixed - if they are mixed then unset
        if (_mixedVisibilityNVal != ((CIMExteriorTick)northing.ToTick)?.IsVisible)
          _mixedVisibilityNVal = null;
        if (_mixedVisibilitySVal != ((CIMExteriorTick)northing.FromTick)?.IsVisible)
          _mixedVisibilitySVal = null;
        if (_mixedVisibilityEVal != ((CIMExteriorTick)easting.ToTick)?.IsVisible)
          _mixedVisibilityEVal = null;
        if (_mixedVisibilityWVal != ((CIMExteriorTick)easting.FromTick)?.IsVisible)
          _mixedVisibilityWVal = null;
      }
      else if (elementType == GridElementType.MajorDivision || elementType == GridElementType.Reference)
      {
        //Popping
        var nto = northing.ToTick?.GridEndpoint?.LineSelection > 0;
        // A side counts as visible when its tick endpoint's LineSelection is above zero; a missing
        // tick or endpoint makes the lifted comparison false, so 0 or absent gives false and 2
        // gives true.
        var nfro = northing.FromTick?.GridEndpoint?.LineSelection > 0;
        var eto = easting.ToTick?.GridEndpoint?.LineSelection > 0;
        var efro = easting.FromTick?.GridEndpoint?.LineSelection > 0;
        // Seeding and mixing follow the same rule as the exterior-tick branch above.
        if (_firstComponent || (_vm?.SingleComponentSelected ?? false))
        {
          _mixedVisibilityNVal = nto;
          _mixedVisibilitySVal = nfro;
          _mixedVisibilityEVal = eto;
          _mixedVisibilityWVal = efro;
          _firstComponent = false;
          return;
        }
        //Check for mixed - if they are mixed then unset
        if (_mixedVisibilityNVal != nto)
          _mixedVisibilityNVal = null;
        if (_mixedVisibilitySVal != nfro)
          _mixedVisibilitySVal = null;
        if (_mixedVisibilityEVal != eto)
          _mixedVisibilityEVal = null;
        if (_mixedVisibilityWVal != efro)
          _mixedVisibilityWVal = null;
      }
    }

		internal override void FinalizeSectionValues()
    {
      // Unlike the tab section, these values are assigned and _initializing is cleared whether or
      // not the section is visible.
      MixedVisibilityN = _mixedVisibilityNVal;
      MixedVisibilityS = _mixedVisibilitySVal;
      MixedVisibilityE = _mixedVisibilityEVal;
      MixedVisibilityW = _mixedVisibilityWVal;
      _initializing = false;
    }
  }

  #endregion

  #region Subpanel Base VM
  /// <summary>
  /// Holds a subpanel's name, icon path and parent panel view model, and gives derived subpanels
  /// hooks for visibility, property loading, events and validation.
  /// </summary>
  internal class GridSubPanelVMBase : ViewModelBase
  {
    private bool _visible = false;
    protected GridPanelVMBase _parent;

    private string _subPanelName = "";
    private string _iconPath = "";

    protected GridSubPanelVMBase(string subPanelName, string iconPath, GridPanelVMBase parent)
    {
      _subPanelName = subPanelName;
      _iconPath = iconPath;
      _parent = parent;
    }

    public Internal.Core.CommonControls.DoubleEditAttributes PageUnitAttributes
    {
      get
      {
        // Falls back to attributes built from the active element view's container when there is no
        // parent.
        if (_parent != null)
          return _parent.PageUnitAttributes;
        return ElementPanelVMBase.GetPageUnitAttributes(LayoutsModule.ActiveElementView?.ElementContainer);
      }
    }

    public string SubPanelName => _subPanelName;

    public string IconPath => _iconPath;

		public bool Visible
    {
      get => _visible;
      set
      {
        SetProperty(ref _visible, value, () => Visible);
        // Called on every assignment, even when SetProperty found the value unchanged.
        OnVisibleChanged();
      }
    }

    protected virtual void OnVisibleChanged()
    {
    }

		public virtual Task SetProperties(CIMMapGrid[] mapGrids)
    {
      // The base only raises change notification for PageUnitAttributes and returns an
      // already-completed task.
      NotifyPropertyChanged(() => PageUnitAttributes);
      return Task.FromResult(0);
    }
    internal virtual void SetupEvents()
    {
    }

    internal virtual void RemoveEvents()
    {
    }

    internal virtual string ValidateProperty(string propertyName)
    {
      // The base returns null for every property name.
      return null;
    }


  }
  #endregion

}
