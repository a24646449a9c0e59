/*
 * A view model for one row of a transformation table: a source and a target, each with a
 * horizontal (XY) and a vertical (Z) coordinate system, the datum transformations available
 * between them and the one selected. A row can be built empty, restored from a serialized property
 * set, or built from four coordinate systems; every constructor runs CommonInit, which wires the
 * commands and seeds the list with Transform.None. Changing either endpoint first passes a
 * candidate path to the owning table through RaiseCoordinateSystemsChanging, then stores the new
 * systems, requeries the transform choices on the queued task thread and refreshes the error text.
 * A DuplicateTransformPathException from that step is caught by the picker-driven methods and
 * shown as a message box.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Map
{
  using CommonControls = ArcGIS.Desktop.Internal.Mapping.LocalResources.CommonControls;
  public class TransformPath : ViewModelBase
  {
    #region Member variables

    private CoordinateSystem _xyCoordinateSystem;
    private CoordinateSystem _zCoordinateSystem;
    private Transform _selectedTransformation;
    private CoordinateSystem _targetXYCoordinateSystem;
    private CoordinateSystem _targetZCoordinateSystem;
    private string _transformationError;

    /// <summary>
    /// Owning table, used for deletion, the changing notification, editability and the map path
    /// sent to the transform query. DeleteCmd checks it for null, but the endpoint-change methods,
    /// the refresh and FullyEditable use it without a check, so they need a table.
    /// </summary>
    private readonly TransformTableViewModel _table;
    /// <summary>
    /// Backing list behind AvailableTransformations; CommonInit and each refresh put Transform.None
    /// at index 0, and later entries are appended or inserted after it.
    /// </summary>
    private readonly ObservableCollection<Transform> _availableTransforms = new ObservableCollection<Transform>();

    #endregion Member variables

    /// <summary>
    /// Builds a row with no coordinate systems, where only Transform.None is listed and selected.
    /// </summary>
    public TransformPath(TransformTableViewModel table)
    {
      this._table = table;

      CommonInit();
    }

    /// <summary>
    /// Restores a row from a saved property set, reading the source systems, the targets, the saved
    /// transform choices and the saved selection in that order.
    /// </summary>
    public TransformPath(TransformTableViewModel table, INativePropertySet transformPathProps, 
      CoordinateSystem targetXY = null, CoordinateSystem targetZ = null)
    {
      this._table = table;

      CommonInit();

      //Restore the serialized state.

      (_xyCoordinateSystem, _zCoordinateSystem) =
        TransformationViewModel.InitializeCoordinateSystems(transformPathProps.GetValue(PropertyNames.SOURCE_CS) as INativePropertySet);

      _targetXYCoordinateSystem = targetXY;
      _targetZCoordinateSystem = targetZ;

      // Saved targets are read only when the caller passed neither target; passing only a Z target
      // leaves the XY target null.
      if (_targetXYCoordinateSystem == null && _targetZCoordinateSystem == null)
      {
        (_targetXYCoordinateSystem, _targetZCoordinateSystem) =
          TransformationViewModel.InitializeCoordinateSystems(transformPathProps.GetValue(PropertyNames.TARGET_CS) as INativePropertySet);
      }

      // Saved choices go after Transform.None. The foreach casts each element to
      // INativePropertySet, so an element of another type throws InvalidCastException.
      var availableTransforms = transformPathProps.GetValue(PropertyNames.AVAILABLE_TRANSFORMS) as object[];

      if (availableTransforms != null)
      {
        foreach (INativePropertySet availableTransform in availableTransforms)
          _availableTransforms.Add(new Transform(availableTransform));
      }

      var transformation = transformPathProps.GetValue(PropertyNames.SELECTED_TRANSFORM) as INativePropertySet;

      if (transformation != null)
      {
        var selectedTransform = new Transform(transformation);

        // Equals lets a saved selection match an equal entry rather than the same instance. With
        // no match it is inserted at index 1, just after Transform.None, which CommonInit has
        // already added, and then selected.
        var existingTransform = _availableTransforms.FirstOrDefault(transform => Equals(transform, selectedTransform));
        if (existingTransform != null)
          this.SelectedTransformation = existingTransform;
        else
        {
          _availableTransforms.Insert(1, selectedTransform);
          this.SelectedTransformation = selectedTransform;
        }
      }

      // Runs after the list is complete, because a list holding only Transform.None produces the
      // not-found error.
      UpdateTransformationError();
    }

    /// <summary>
    /// Builds a row from explicit endpoints without querying transforms, so only Transform.None is
    /// listed. The endpoint-change methods use this constructor to describe the proposed row.
    /// </summary>
    public TransformPath(TransformTableViewModel table, CoordinateSystem sourceXY, CoordinateSystem sourceZ, CoordinateSystem targetXY, CoordinateSystem targetZ)
    {
      this._table = table;

      CommonInit();

      this.XYCoordinateSystem = sourceXY;
      this.ZCoordinateSystem = sourceZ;
      this.TargetXYCoordinateSystem = targetXY;
      this.TargetZCoordinateSystem = targetZ;
    }

    /// <summary>
    /// Shared by every constructor. It must run before any choices are added, because it adds
    /// Transform.None first and selects it.
    /// </summary>
    private void CommonInit()
    {
      this.AvailableTransformations = new ReadOnlyObservableCollection<Transform>(_availableTransforms);

      // Delete is enabled only when a table exists, and it removes this row from that table.
      this.DeleteCmd = new RelayCommand(
        () =>
        {
          _table.RemovePath(this);
        },
        () => { return _table != null; },
        true);

      this.ChangeSourceCoordinateSystemCmd = new RelayCommand(
        () => { return ChangeSourceCoordinateSystem(); },
        true);

      this.ChangeTargetCoordinateSystemCmd = new RelayCommand(
        () => { return ChangeTargetCoordinateSystem(); },
        true);

      // Details are enabled only when the selected transform carries datum transformation XML;
      // ShowTransformDetails repeats the same check.
      this.TransformDetailsCmd = new RelayCommand(
        async () => { await ShowTransformDetails(); },
        () => { return SelectedTransformation != null && !string.IsNullOrEmpty(SelectedTransformation.DatumTransformationXml); },
        true);

      _availableTransforms.Add(Transform.None);
      this.SelectedTransformation = _availableTransforms[0];
    }

    #region Overrides

    /// <summary>
    /// Two paths count as equal when their endpoints match directly or with source and target
    /// swapped; for example, A→B equals B→A. The selected transformation is not compared.
    /// </summary>
    public bool EqualEndpoints(TransformPath other)
    {
      if (other == null)
        return false;

      if (_xyCoordinateSystem == other.XYCoordinateSystem && _zCoordinateSystem == other.ZCoordinateSystem &&
          _targetXYCoordinateSystem == other.TargetXYCoordinateSystem && _targetZCoordinateSystem == other.TargetZCoordinateSystem)
      {
        return true;
      }

      return _xyCoordinateSystem == other.TargetXYCoordinateSystem && _zCoordinateSystem == other.TargetZCoordinateSystem &&
              _targetXYCoordinateSystem == other.XYCoordinateSystem && _targetZCoordinateSystem == other.ZCoordinateSystem;
    }

    #endregion Overrides

    #region Properties

    public CoordinateSystem XYCoordinateSystem
    {
      get => _xyCoordinateSystem;
      private set => SetProperty(ref _xyCoordinateSystem, value, () => XYCoordinateSystem);
    }

    public CoordinateSystem ZCoordinateSystem
    {
      get => _zCoordinateSystem;
      private set => SetProperty(ref _zCoordinateSystem, value, () => ZCoordinateSystem);
    }

    /// <summary>
    /// The name properties are computed from the fields and raise no change notice of their own, so
    /// the change methods notify them explicitly.
    /// </summary>
    public string XYCoordinateSystemName => GetXYCoordinateSystemName(_xyCoordinateSystem);

    public string ZCoordinateSystemName => GetZCoordinateSystemName(_zCoordinateSystem, _xyCoordinateSystem);

    public ReadOnlyObservableCollection<Transform> AvailableTransformations { get; private set; }

    public Transform SelectedTransformation
    {
      get => _selectedTransformation;
      set => SetProperty(ref _selectedTransformation, value, () => SelectedTransformation);
    }

    public CoordinateSystem TargetXYCoordinateSystem
    {
      get => _targetXYCoordinateSystem;
      private set => SetProperty(ref _targetXYCoordinateSystem, value, () => TargetXYCoordinateSystem);
    }

    public string TargetXYCoordinateSystemName => GetXYCoordinateSystemName(_targetXYCoordinateSystem);

    public CoordinateSystem TargetZCoordinateSystem
    {
      get => _targetZCoordinateSystem;
      private set => SetProperty(ref _targetZCoordinateSystem, value, () => TargetZCoordinateSystem);
    }

    public string TargetZCoordinateSystemName => GetZCoordinateSystemName(_targetZCoordinateSystem, _targetXYCoordinateSystem);

    /// <summary>
    /// Derived from _transformationError; UpdateTransformationError raises its change notice after
    /// setting the text.
    /// </summary>
    public bool HasTransformationError => !string.IsNullOrEmpty(_transformationError);

    public string TransformationError
    {
      get => _transformationError;
      private set => SetProperty(ref _transformationError, value, () => TransformationError);
    }

    public bool FullyEditable => _table.IsEditable;

    #endregion Properties

    #region Commands

    public System.Windows.Input.ICommand DeleteCmd { get; private set; }

    public System.Windows.Input.ICommand ChangeSourceCoordinateSystemCmd { get; private set; }

    public System.Windows.Input.ICommand ChangeTargetCoordinateSystemCmd { get; private set; }

    public System.Windows.Input.ICommand TransformDetailsCmd { get; private set; }

    #endregion Commands

    #region Command implementation helper methods

    /// <summary>
    /// Returns an empty string, so anything that displays the row through ToString shows no text.
    /// </summary>
    public override string ToString()
    {
      return string.Empty;
    }

    /// <summary>
    /// Chooses the first case that applies: a list holding only Transform.None means no
    /// transformation was found; otherwise the selected transform's own error plus a hint to
    /// install coordinate system data is shown; otherwise the error is cleared. It reads the list
    /// count, so it must run after the list is filled.
    /// </summary>
    private void UpdateTransformationError()
    {
      if (AvailableTransformations.Count == 1)
        TransformationError = ExceptionAndWarningRes.TransformationNotFound;
      else if (SelectedTransformation != null && !string.IsNullOrEmpty(SelectedTransformation.Error))
        TransformationError = $"{SelectedTransformation.Error}\n{ExceptionAndWarningRes.InstallProCoordinateSystemData}";
      else
        TransformationError = null;

      this.NotifyPropertyChanged(() => HasTransformationError);
    }

    /// <summary>
    /// Picker-driven source change. A cancelled picker (null XY) changes nothing, and a duplicate
    /// rejection is shown as an error message box instead of propagating.
    /// </summary>
    private async Task ChangeSourceCoordinateSystem()
    {
      (CoordinateSystem newXY, CoordinateSystem newZ) =
        await InvokeCoordinateSystemPicker(TransformationViewModelRes.SetCoordinateSystem, _xyCoordinateSystem, _zCoordinateSystem, this);

      if (newXY == null)
        return;

      try
      {
        await ChangeSourceCoordinateSystem(newXY, newZ);
      }
      catch (DuplicateTransformPathException)
      {
        DialogManager.ShowMessageBox(TransformationViewModelRes.DuplicateErrorMessage,
          TransformationViewModelRes.DuplicateErrorCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
      }
    }

    /// <summary>
    /// The candidate path is announced before any field is stored, so an exception thrown from
    /// RaiseCoordinateSystemsChanging leaves this row unchanged. Transforms are requeried only when
    /// something changed and a target XY exists, because the query needs both XY systems. Name
    /// notices come after the refresh.
    /// </summary>
    public async Task ChangeSourceCoordinateSystem(CoordinateSystem newXY, CoordinateSystem newZ)
    {
      if (newXY == null)
        throw new ArgumentException(@"A horizontal coordinate system is required.");

      var newTransformPath = new TransformPath(_table, newXY, newZ, _targetXYCoordinateSystem, _targetZCoordinateSystem);
      _table.RaiseCoordinateSystemsChanging(newTransformPath);

      // SetProperty reports whether each value changed, so only the affected name is notified
      // again below.
      var xyChanged = SetProperty(ref _xyCoordinateSystem, newXY, () => XYCoordinateSystem);
      var zChanged = SetProperty(ref _zCoordinateSystem, newZ, () => ZCoordinateSystem);

      if ((xyChanged || zChanged) && TargetXYCoordinateSystem != null)
        await RefreshAvailableTransformationsAsync();

      if (xyChanged)
        this.NotifyPropertyChanged(() => XYCoordinateSystemName);

      if (zChanged)
        this.NotifyPropertyChanged(() => ZCoordinateSystemName);
    }

    /// <summary>
    /// Loads the selected transform's XML into a details view model, shows it as a dialog with this
    /// view model as parent, and disposes it once ShowDialog returns.
    /// </summary>
    private async Task ShowTransformDetails()
    {
      if (SelectedTransformation == null || string.IsNullOrEmpty(SelectedTransformation.DatumTransformationXml))
        return;

      var detailsVM = new DatumTransformationDetailsViewModel();
      await detailsVM.InitializeAsync(SelectedTransformation.DatumTransformationXml);
      DialogManager.ShowDialog(detailsVM, this);
      detailsVM.Dispose(false);
    }

    /// <summary>
    /// Same flow as the source change, preset to and applied to the target systems.
    /// </summary>
    private async Task ChangeTargetCoordinateSystem()
    {
      // pick the new coordinate system
      (CoordinateSystem newXY, CoordinateSystem newZ) =
        await InvokeCoordinateSystemPicker(TransformationViewModelRes.SetCoordinateSystem, _targetXYCoordinateSystem, _targetZCoordinateSystem, this);

      if (newXY == null)
        return;

      try
      {
        await ChangeTargetCoordinateSystem(newXY, newZ);
      }
      catch (DuplicateTransformPathException)
      {
        DialogManager.ShowMessageBox(TransformationViewModelRes.DuplicateErrorMessage,
          TransformationViewModelRes.DuplicateErrorCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
      }
    }

    /// <summary>
    /// Target counterpart of the source change: the candidate path keeps the current source and
    /// takes the new target, and the refresh runs only when something changed and a source XY
    /// exists.
    /// </summary>
    public async Task ChangeTargetCoordinateSystem(CoordinateSystem newXY, CoordinateSystem newZ)
    {
      var newTransformPath = new TransformPath(_table, _xyCoordinateSystem, _zCoordinateSystem, newXY, newZ);
      _table.RaiseCoordinateSystemsChanging(newTransformPath);

      var xyChanged = SetProperty(ref _targetXYCoordinateSystem, newXY, () => TargetXYCoordinateSystem);
      var zChanged = SetProperty(ref _targetZCoordinateSystem, newZ, () => TargetZCoordinateSystem);

      if ((xyChanged || zChanged) && XYCoordinateSystem != null)
        await RefreshAvailableTransformationsAsync();

      if (xyChanged)
        this.NotifyPropertyChanged(() => TargetXYCoordinateSystemName);

      if (zChanged)
        this.NotifyPropertyChanged(() => TargetZCoordinateSystemName);
    }

    /// <summary>
    /// Opens the spatial reference picker preset to the current systems, with geographic and
    /// vertical lists shown and projected ones hidden. It returns (null, null) on cancel.
    /// </summary>
    private static async Task<(CoordinateSystem newXY, CoordinateSystem newZ)> InvokeCoordinateSystemPicker
    (string title, CoordinateSystem currentXY, CoordinateSystem currentZ, ViewModelBase parentVM)
    {
      var props = new CoordinateSystemPickerProperties();
      props.IsEnabled = true;
      props.IsImportEnabled = true;
      props.IsVcsEnabled = true;
      props.ShowGcs = true;
      props.ShowVcs = true;
      props.ShowPcs = false;

      if (currentXY != null)
      {
        props.SelectedFactoryCode = currentXY.Wkid;
        props.SelectedWkt = currentXY.Wkt;
      }

      props.SelectedVcsFactoryCode = currentZ != null ? currentZ.Wkid : 0;
      props.SelectedVcsWkt = currentZ != null ? currentZ.Wkt : string.Empty;

      var newSR = await CoreUtil.PickSpatialReference(title, props, parentVM, 510d, 310d);
      if (newSR == null)
        return (null, null);

      // A non-geographic pick is reduced to its geographic system when it has one; for example, a
      // projected pick yields its GCS. A pick whose Gcs is null is kept as it is.
      if (!newSR.IsGeographic && newSR.Gcs != null)
        newSR = newSR.Gcs;

      CoordinateSystem newXYCoordinateSystem = null;
      CoordinateSystem newZCoordinateSystem = null;
      // Display-name and vertical-system lookups run on the queued task thread, and the results
      // leave through the captured locals.
      await QueuedTask.Run(() =>
      {
        var spatialReferenceService = SpatialReferenceServiceUtil.Instance.SpatialReferenceService;

        var projectedCsDisplayName = newSR.Name;
        // A positive WKID gets its display name from the factory code; otherwise the spatial
        // reference's own name is used for both name and display name.
        if (newSR.Wkid > 0)
          projectedCsDisplayName = spatialReferenceService.QueryDisplayNameFromFactoryCode(newSR.Wkid);

        newXYCoordinateSystem = new CoordinateSystem(name: newSR.Name, displayName: projectedCsDisplayName, wkid: newSR.Wkid, wkt: newSR.Wkt);

        // A Z system is built only when the pick has a VCS, so newZ can be null while newXY is
        // set.
        if (newSR.HasVcs)
        {
          var vcsInterop = spatialReferenceService.QueryVerticalCoordinateSystemInfo(newSR.VcsWkid, newSR.VcsWkt);
          newZCoordinateSystem = new CoordinateSystem(vcsInterop.GetName(), vcsInterop.GetDisplayName(), vcsInterop.GetWkid(), vcsInterop.GetWkt());
        }
      });

      return (newXYCoordinateSystem, newZCoordinateSystem);
    }

    /// <summary>
    /// Clears the list, re-adds Transform.None and selects it before querying, so no earlier choice
    /// stays selected while the query runs. Results are appended after None. Both XY endpoints must
    /// be set, because their WKID and WKT are read without null checks.
    /// </summary>
    private async Task RefreshAvailableTransformationsAsync()
    {
      _availableTransforms.Clear();
      _availableTransforms.Add(Transform.None);
      this.SelectedTransformation = _availableTransforms[0];

      var availableTransforms = await QueuedTask.Run(() =>
      {
        // A missing Z system is sent as code 0 with empty WKT, on both the source and the target
        // side.
        int sourceVerticalWkid = ZCoordinateSystem != null ? ZCoordinateSystem.Wkid : 0;
        string sourceVerticalWkt = ZCoordinateSystem != null ? ZCoordinateSystem.Wkt : string.Empty;
        int targetVerticalWkid = TargetZCoordinateSystem != null ? TargetZCoordinateSystem.Wkid : 0;
        string targetVerticalWkt = TargetZCoordinateSystem != null ? TargetZCoordinateSystem.Wkt : string.Empty;
        return MappingModule.Current.MapAuthoringService.QueryDatumTransformationChoices(
          Project.Current.GetID(), _table.TargetMapPath,
          XYCoordinateSystem.Wkid, XYCoordinateSystem.Wkt,
          sourceVerticalWkid, sourceVerticalWkt,
          TargetXYCoordinateSystem.Wkid, TargetXYCoordinateSystem.Wkt,
          targetVerticalWkid, targetVerticalWkt);
      });

      // A null result leaves only Transform.None. The error text is refreshed in either case.
      if (availableTransforms == null)
      {
        UpdateTransformationError();
        return;
      }

      foreach (var availableTransform in availableTransforms)
        _availableTransforms.Add(new Transform(availableTransform));

      UpdateTransformationError();
    }

    /// <summary>
    /// Falls back to the shared None text when no system is set.
    /// </summary>
    private string GetXYCoordinateSystemName(CoordinateSystem xyCoordinateSystem)
    {
      if (xyCoordinateSystem != null)
        return xyCoordinateSystem.DisplayName;

      return CommonControls.None;
    }

    /// <summary>
    /// With no Z system this shows the no-vertical-CS text when an XY system exists, and None when
    /// neither does; for example, XY set with Z null gives NoVerticalCS.
    /// </summary>
    private string GetZCoordinateSystemName(CoordinateSystem zCoordinateSystem, CoordinateSystem xyCoordinateSystem)
    {
      if (zCoordinateSystem == null)
      {
        if (xyCoordinateSystem != null)
          return TransformationViewModelRes.NoVerticalCS;

        return CommonControls.None;
      }

      return zCoordinateSystem.DisplayName;
    }

    #endregion Command implementation helper methods
  }

  internal class CoordinateSystemsChangingEventArgs : EventArgs
  {
    public CoordinateSystemsChangingEventArgs(TransformPath transformPath)
    {
      this.TransformPath = transformPath;
    }

    public TransformPath TransformPath { get; }
  }

  /// <summary>
  /// Carries no data; the picker-driven change methods catch it and show the duplicate error
  /// message.
  /// </summary>
  internal class DuplicateTransformPathException : Exception
  {
    public DuplicateTransformPathException()
    { }
  }
}
