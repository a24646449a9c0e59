/*
 * Drives the options panel for measured map grids: it loads the selected grids' projected
 * coordinate system, unit name, UTM-zone clipping and map-clip-shape settings, and writes user
 * edits back through the parent panel's CommitAsync. SetProperties fills the state and raises the
 * _initializing flag, so the setters only update the UI while loading. Once loading ends, choosing
 * a coordinate system from the list or from the picker dialog goes through UpdateCoordinateSystem.
 * That method checks the new system against any MGRS or grid-zone-designator components, removes
 * them or reverts the choice, then rebuilds the list, refreshes UTM clipping and commits the
 * projection.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Dialogs;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Styles;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.CoordinateSystem;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Collections;
using CoreCIM = ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;


namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class MeasuredGridOptionsPanelVM : GridOptionsPanelVMBase
  {
    /// <summary>
    /// Map coordinate system name with underscores turned into spaces, used as the display name of
    /// the map entry in the list.
    /// </summary>
    private string _mapCSName = "";
    private SpatialReference _mapCS;
    private CoordSysItem _selectedCoordSys;
    private string _gridUnitName = "";
    private string _coordSysName = "";
    private bool _isUTMClippedEnabled = false;
    private ObservableCollection<CoordSysItem> _coordSystems = new ObservableCollection<CoordSysItem>();
    /// <summary>
    /// Nullable so a multi-selection whose grids disagree can show an indeterminate check box.
    /// </summary>
    private bool? _isUTMClipped = false;
    private bool _isUseClipShapeEnabled = false;
    private bool? _useClipShape = false;
    private CoordinateSystemPickerProperties _coordinateSystemPickerProps = new CoordinateSystemPickerProperties();

    public MeasuredGridOptionsPanelVM(GridPanelVMBase parent)
      : base(parent)
    {
      // The command runs SelectCoordSys, which opens the coordinate system picker.
      this.CoordSysCmd = new RelayCommand(() => SelectCoordSys(), true);

    }

    public RelayCommand CoordSysCmd { get; private set; }

    public string GridUnitName
    {
      get { return this._gridUnitName; }
      set
      {
        SetProperty(ref this._gridUnitName, value, () => this.GridUnitName);
        // Format is built from the unit name, so it must be re-notified whenever the unit changes.
        NotifyPropertyChanged("Format");
      }
    }

    public string Format
    {
      // A .NET custom numeric format with the unit as a quoted literal; for unit "Meters" it gives
      // "0.###' Meters'", so 12.5 shows as "12.5 Meters".
      get { return "0.###' " + GridUnitName + "'"; }
    }

    public string CoordSysName
    {
      get { return this._coordSysName; }
      set { SetProperty(ref this._coordSysName, value, () => this.CoordSysName); }
    }

    public ObservableCollection<CoordSysItem> CoordSystems
    {
      get { return this._coordSystems; }
      set { SetProperty(ref this._coordSystems, value, () => this.CoordSystems); }
    }

    public CoordSysItem SelectedCoordSys
    {
      get { return this._selectedCoordSys; }
      set
      {
        // Commits only on a real change made by the user; during SetProperties _initializing
        // suppresses the write, and a null item is ignored.
        if (SetProperty(ref this._selectedCoordSys, value, () => this.SelectedCoordSys) && !_initializing && value != null)
        {
          UpdateCoordinateSystem(value.WKT);
        }
      }
    }

    public bool? IsUTMClipped
    {
      get { return this._isUTMClipped; }
      set
      {
        // An indeterminate (null) value is never committed; only a real true or false reaches the
        // grids.
        if (SetProperty(ref this._isUTMClipped, value, () => this.IsUTMClipped) && !_initializing && value.HasValue)
        {
          UpdateUTMClippedBoundary(value.Value);
        }
      }
    }

    public bool IsUTMClippedEnabled
    {
      get { return this._isUTMClippedEnabled; }
      set
      {
        SetProperty(ref this._isUTMClippedEnabled, value, () => this.IsUTMClippedEnabled);
      }
    }

    public bool? UseClipShape
    {
      get { return this._useClipShape; }
      set
      {
        // Same guard as IsUTMClipped: skipped while loading and when the value is indeterminate.
        if (SetProperty(ref this._useClipShape, value, () => this.UseClipShape) && !_initializing && value.HasValue)
        {
          UpdateUseClipShape(value.Value);
        }
      }
    }

    public bool IsUseClipShapeEnabled
    {
      get { return this._isUseClipShapeEnabled; }
      set
      {
        SetProperty(ref this._isUseClipShapeEnabled, value, () => this.IsUseClipShapeEnabled);
      }
    }

    /// <summary>
    /// The measured grids being edited; UpdateCoordinateSystem and SetUTMZoneClipping read and
    /// change these objects directly.
    /// </summary>
    private CIMMeasuredGrid[] _currentGrids;
    /// <summary>
    /// True only while SetProperties runs, so property setters do not commit values that are being
    /// loaded.
    /// </summary>
    private bool _initializing;

    public override async Task SetProperties(CIMMapGrid[] grids)
    {
      // Any non-measured grid or more than one grid counts as a non-single selection, so the grid
      // name is cleared.
      if (grids.Any(g => !(g is CIMMeasuredGrid)) ||
        grids.Count() > 1)
      {
        this.GridName = "";
        NotifyPropertyChanged("SingleSelection");
      }

      // Must be set before base.SetProperties so that no setter triggered by loading writes back
      // to the grids.
      _initializing = true;

      await base.SetProperties(grids);

      var layout = this._parent.CurrentLayout;

      // Only a map frame as the first selected element supplies the map and its coordinate system;
      // otherwise the map-related fields keep their earlier values.
      var mapFrame = layout?.SelectedElements?.FirstOrDefault() as MapFrame;

      if (mapFrame != null)
      {
        _mapCS = mapFrame.Map?.SpatialReference;
        _mapCSName = mapFrame.Map?.SpatialReference?.Name?.Replace("_", " ");
        this._coordinateSystemPickerProps.UserFilterProvider = new CoordinateSystemFilterProvider(mapFrame.Map?.URI);
      }

      SpatialReference srCS = null;

      int? curVal = null;
      // for a new grid, the value will be null
      // for a style, the value will be null
      // for a read/write multi-selection, the value will be null
      if ((grids == null) && this._parent.IsStyle)
      {
        grids = new CIMMapGrid[] { CatalogStyleManager.ActiveStylePlugIn?.Style as CIMMapGrid };
      }

      // this validates the "ProjectedCoordSys" element part - apply to all grids
      if (grids != null && grids.Count() > 0)
      {
        // A null WKID means the grids have no common projection, as the comments above describe,
        // and the conversion below is skipped.
        curVal = this._parent.InitialValue<int?>("ProjectedCoordinateSystem.WKID", null);
        if (curVal != null)
        {
          var fcsCIM = LayoutUtil.GetValue<CoreCIM.SpatialReference>(grids.FirstOrDefault(), "ProjectedCoordinateSystem");
          if (fcsCIM != null)
          {
            // The CIM-to-geometry conversion runs on the QueuedTask worker thread, and srCS is
            // read after the await.
            await QueuedTask.Run(() =>
            {
              srCS = CoreCIM.CIMGeomertyHelper.ToCoreSpatialReference(fcsCIM);
            });
          }
        }
      }

      if (srCS != null && srCS.Unit != null)
      {
        await this.SetUnitName(srCS);
        this.CoordSysName = srCS.Name?.Replace("_", " ");
        this._coordinateSystemPickerProps.SetSpatialReference(srCS);
      }
      _coordinateSystemPickerProps.ShowGcs = false;
      _coordinateSystemPickerProps.ShowGcsErrorMsg = Resources.MeasuredGridGCSErrorMsg;

      // The list is only built for a style or when both a map frame and a grid projection exist;
      // otherwise it keeps its previous contents.
      if (this._parent.IsStyle || (mapFrame != null && srCS != null))
      {
        await this.SetCoordSysList(mapFrame, srCS);
      }

      // Multiple selection with different coordsys - Switch to Custom
      if (grids.Count() > 1 && curVal == null)
      {
        // Assigns the backing field so the setter does not commit; the empty-named item with the
        // WKID of srCS, or -1 when srCS is null, stands for the mixed selection, and the picker is
        // cleared so it shows nothing as selected.
        this._selectedCoordSys = new CoordSysItem(
          CSItemType.Projection,
          "",
          "",
          srCS?.Wkt,
          srCS == null ? -1 : srCS.Wkid);

        this.NotifyPropertyChanged("SelectedCoordSys");
        this._coordinateSystemPickerProps.SelectedWkt = "";
        this._coordinateSystemPickerProps.SelectedFactoryCode = 0;
      }

      // OfType drops grids that are not measured grids, so the rest of the method and later
      // updates see only measured grids.
      _currentGrids = grids.OfType<CIMMeasuredGrid>().ToArray();
      this.SetUTMZoneClipping(_currentGrids);

      IEnumerable<bool?> shapes = _currentGrids?.Select(g => g?.UseMapClipShape).Distinct();
      // One distinct value becomes the check state; for example true and false together give null,
      // the indeterminate state.
      this._useClipShape = shapes != null && shapes.Count() == 1 ? shapes.FirstOrDefault() : null;
      this.NotifyPropertyChanged("UseClipShape");

      if (mapFrame?.Map == null)
        this._isUseClipShapeEnabled = false;
      else
      {
        var map = mapFrame.Map;
        var cimMap = await QueuedTask.Run(() => map.GetDefinition());

        // Clip shape is offered unless the map's clipping mode is None; when no definition comes
        // back, the option stays enabled.
        this._isUseClipShapeEnabled = cimMap != null ? cimMap.ClippingMode != ClippingMode.None : true;
      }

      this.NotifyPropertyChanged("IsUseClipShapeEnabled");
      _initializing = false;
      // SingleSelection is raised last, after every field has its loaded value.
      this.NotifyPropertyChanged("SingleSelection");
    }

    private void SetUTMZoneClipping(CIMMeasuredGrid[] measuredGrids)
    {
      // Clipping to the UTM zone is offered only when the selected WKT contains a UTM or BLM zone
      // marker; the check depends on _selectedCoordSys, so the list must be rebuilt before this
      // runs.
      this._isUTMClippedEnabled = this._selectedCoordSys?.WKT?.Contains("_UTM_Zone") == true ||
                                  this._selectedCoordSys?.WKT?.Contains("_UTM_zone") == true ||
                                  this._selectedCoordSys?.WKT?.Contains("_BLM_Zone") == true;

      this.NotifyPropertyChanged("IsUTMClippedEnabled");

      IEnumerable<bool> values = measuredGrids.Select(g => g.ClipUTMZone).Distinct();
      // A single distinct ClipUTMZone value sets the check box; mixed values leave it
      // indeterminate.
      this._isUTMClipped = values != null && values.Count() == 1 ? values.FirstOrDefault() : (bool?)null;

      if (!_isUTMClippedEnabled)
      {
        foreach (var mg in measuredGrids)
        {
          // Sets the flag directly on the in-memory grid objects, with no commit; an indeterminate
          // state stays null while a definite one becomes false.
          mg.ClipUTMZone = false;

          if (_isUTMClipped != null)
          {
            _isUTMClipped = false;
          }
        }
      }

      this.NotifyPropertyChanged("IsUTMClipped");
    }

    private Task UpdateUTMClippedBoundary(bool UTMClipped)
    {
      return this._parent.CommitAsync("ClipUTMZone", UTMClipped);
    }

    private async Task SetCoordSysList(MapFrame mapFrame, SpatialReference sr)
    {
      // The list is cleared first, so an early return leaves it empty.
      _coordSystems.Clear();

      if (!this._parent.IsStyle)
      {
        if (mapFrame == null || mapFrame.Map == null || _mapCS == null)
        {
          return;
        }
      }

      //A pcsCIM may have a null SR if it is user defined or custom with no known Wkid                               
      this._selectedCoordSys = new CoordSysItem(
        CSItemType.Projection,
        this.CoordSysName,
        this.CoordSysName,
        sr?.Wkt,
        (sr == null) ? -1 : sr.Wkid);

      this.NotifyPropertyChanged("SelectedCoordSys");

      // The current system is always the first entry; a style gets only this one.
      CoordSystems.Add(this.SelectedCoordSys);

      if (this._parent.IsStyle)
      {
        return;
      }

      // The map's own system is offered only if it is projected, because the grid needs a
      // projected system.
      if (_mapCS.IsProjected)
      {
        this.CoordSystems.Add(new CoordSysItem(
        CSItemType.Map,
        mapFrame.Map.Name,
        _mapCSName,
        _mapCS.Wkt,
        _mapCS.Wkid));
      }

      List<string> layerNames = new List<string>();
      List<SpatialReference> layerSRs = new List<SpatialReference>();
      // Layer spatial references are read on the worker thread into two parallel lists; the
      // observable collection is filled afterwards, outside the worker lambda.
      await QueuedTask.Run(() =>
      {
        foreach (var layer in mapFrame.Map.GetLayersAsFlattenedList())
        {
          try
          {
            SpatialReference layerSR = layer.GetSpatialReference();
            if (layerSR != null)
            {
              if (layerSR.IsProjected)
              {
                layerNames.Add(layer.Name);
                layerSRs.Add(layerSR);
              }
            }
          }
          catch (Exception)
          {
            //now we try/catch this call (there are situations where non-spatial layers
            //will throw and exception when calling Layer.GetSpatialReference())
          }
        }
      });

      for (int i = 0; i < layerNames.Count; i++)
      {
        SpatialReference layerSR = layerSRs[i];
        string name = layerSR.Name.Replace("_", " ");
        this.CoordSystems.Add(new CoordSysItem(
          CSItemType.Layer,
          layerNames[i],
          name,
          layerSR.Wkt,
          layerSR.Wkid));
      }

    }

    private async Task SetUnitName(SpatialReference sr)
    {
      await QueuedTask.Run(() =>
      {
        // The unit's WKID is matched against the PE codes of the linear or angular display units;
        // for other unit types, or when nothing matches, the unit's own name is used instead of
        // the plural display name.
        var cimSR = CoreCIM.CIMGeomertyHelper.ToCIMUnit(sr.Unit);
        var wkid = cimSR.WKID;
        DisplayUnit displayUnit = null;
        if (sr.Unit.UnitType == UnitType.Linear)
        {
          displayUnit = DisplayUnitEnvironment.GetEnvironment.MapLinearUnits.FirstOrDefault(u => ((DisplayUnit)u).PECode == wkid);
        }
        else if (sr.Unit.UnitType == UnitType.Angular)
        {
          displayUnit = DisplayUnitEnvironment.GetEnvironment.MapAngularUnits.FirstOrDefault(u => ((DisplayUnit)u).PECode == wkid);
        }

        GridUnitName = displayUnit == null ? sr.Unit.Name : displayUnit.DisplayNamePlural;
      });
    }

    public CoordinateSystemPickerProperties CoordinateSystemPickerProps { get => _coordinateSystemPickerProps; set => _coordinateSystemPickerProps = value; }

    internal async Task SelectCoordSys()
    {
      var cs = new CoordinateSystemViewModel(_coordinateSystemPickerProps);
      // The dialog is modal; a cancelled or unset DialogResult leaves everything unchanged.
      DialogManager.ShowDialog(cs, this, null);

      if (!cs.DialogResult.GetValueOrDefault())
        return;

      // A custom system or a factory code of 0 has no usable code, so its WKT is used instead.
      if (cs.CoordinateSystemPickerProps.UseCustomSR == true || cs.CoordinateSystemPickerProps.SelectedFactoryCode == 0)
      {
        string wkt = cs.CoordinateSystemPickerProps.SelectedWkt;

        await UpdateCoordinateSystem(wkt);
      }
      else
      {
        int peCode = cs.CoordinateSystemPickerProps.SelectedFactoryCode;
        await UpdateCoordinateSystem(peCode);
      }
    }

    private async Task UpdateCoordinateSystem(string wkt)
    {
      SpatialReference updatedSR = null;
      await QueuedTask.Run(() =>
      {
        updatedSR = SpatialReferenceBuilder.CreateSpatialReference(wkt);
      });

      await UpdateCoordinateSystem(updatedSR);
    }

    private async Task UpdateCoordinateSystem(int peCode)
    {
      SpatialReference updatedSR = null;
      await QueuedTask.Run(() =>
      {
        updatedSR = SpatialReferenceBuilder.CreateSpatialReference(peCode);
      });

      await UpdateCoordinateSystem(updatedSR);
    }

    private async Task UpdateCoordinateSystem(SpatialReference updatedSR)
    {
      // projected
      CoreCIM.ProjectedCoordinateSystem updatedPCS = null;
      await QueuedTask.Run(() =>
      {
        // The as cast gives null for a geographic or other non-projected system, which is rejected
        // below without changing anything.
        updatedPCS = CoreCIM.CIMGeomertyHelper.ToCIMSpatialReference(updatedSR) as CoreCIM.ProjectedCoordinateSystem;
      });

      if (updatedPCS == null)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Resources.MeasuredGridGCSErrorMsg, Resources.Projection);
        return;
      }

      bool isUTM = updatedPCS.WKT.Contains("_UTM_") || updatedPCS.WKT.Contains("_BLM_");
      // MGRS needs UTM or BLM in meters, or a polar UPS system; grid zone designator labels need
      // UTM or BLM.
      bool isMeters = isUTM ? updatedPCS.WKT.Contains("Meter") : false;
      bool isPolarMeters = updatedPCS.WKT.Contains("UPS_North") || updatedPCS.WKT.Contains("UPS_South");
      bool isMGRSSupported = isMeters || isPolarMeters;
      List<int> removeIndexes = new List<int>();
      bool hasMGRS = false;
      bool hasGZD = false;

      foreach (var grid in this._currentGrids)
      {
        int lineCount = (grid.GridLines != null ? grid.GridLines.Length : 0);
        int index = (lineCount / 2) - 1;

        for (int i = 0; i < lineCount; i++)
        {
          if (i % 2 == 1)
          {
            index--;
            continue;
          }

          var gl = grid.GridLines[i];
          if (gl is CIMMGRSGridLine)
          {
            hasMGRS = true;
            if (!isMGRSSupported)
            {
              removeIndexes.Add(index);
            }
          }
          else if (gl is CIMGZDLabelGridLine)
          {
            hasGZD = true;
            if (!isUTM)
            {
              removeIndexes.Add(index);
            }
          }
        }

        if (!isMGRSSupported && hasMGRS || !isUTM && hasGZD)
        {
          MessageBoxResult result = DialogManager.ShowMessageBox(Resources.RemoveMGRSComponent, Resources.RemoveMGRSComponentTitle, MessageBoxButton.YesNo, MessageBoxImage.Question);

          if (result == MessageBoxResult.Yes)
          {
            //
            // This is to remove MGRS label or GZD label components and gridline from GridLineSymbolLayer
            // That creates a new array of CIMGridLine from the current set and needs to be set on the grid
            //
            if (this._parent.ComponentsPanelModel.ComponentManager.Components.Count == 0)
            {
              // An empty component manager is first filled from the grid's own lines so the
              // indices below refer to them.
              this._parent.ComponentsPanelModel.ComponentManager.SetGridLines(grid.GridLines?.ToList(), -1);
            }

            // Indices are removed in descending order so that each removal does not shift the
            // positions still to be removed.
            removeIndexes.Sort((a, b) => b.CompareTo(a));
            foreach (var removeIndex in removeIndexes)
            {
              this._parent.ComponentsPanelModel.ComponentManager.RemoveComponent(removeIndex);
            }

            await this._parent.CommitAsync("GridLines", this._parent.ComponentsPanelModel.ComponentManager.GridLines?.ToArray());
          }
          else
          {
            //Current MGRS(Polar) or GZD is not applicable, so reset the coordinate system back to current
            foreach (var cs in this.CoordSystems)
            {
              // On refusal the selection goes back to the list entry that matches the grid's
              // current projection by WKT or WKID, and the method returns without committing.
              if (cs.WKT == grid.ProjectedCoordinateSystem?.WKT ||
                  grid.ProjectedCoordinateSystem != null && cs.WKID == grid.ProjectedCoordinateSystem.WKID)
              {
                this.CoordSysName = cs.CoordSysName;
                this._selectedCoordSys = cs;
                break;
              }
            }
            this.NotifyPropertyChanged("SelectedCoordSys");
            return;
          }
        }
      }

      this.CoordSysName = updatedSR != null ? updatedSR.Name.Replace("_", " ") : "";
      await SetUnitName(updatedSR);

      var layout = this._parent?.CurrentLayout;
      var mapFrame = layout?.SelectedElements?.FirstOrDefault() as MapFrame;

      // SetCoordSysList must run before SetUTMZoneClipping, because the first replaces
      // _selectedCoordSys and the second reads it.
      if (mapFrame != null || this._parent.IsStyle)
        await this.SetCoordSysList(mapFrame, updatedSR);

      this.SetUTMZoneClipping(_currentGrids);

      // The projection is committed last, after any grid-line changes have already been committed.
      await this._parent.CommitAsync("ProjectedCoordinateSystem", updatedPCS);
    }
  }
}
