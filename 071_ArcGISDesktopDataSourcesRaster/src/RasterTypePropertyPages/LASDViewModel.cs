/*
 * Page model for the LAS dataset raster type. InitializeAsync reads the raster type's property set
 * into the page's properties, and CommitAsync writes them back. The class and return check lists
 * are built in the same order as the static _classes and _returns tables, so list index i always
 * means table entry i, and the filter, loading and commit code all depend on that. Option choices
 * are stored as indexes into their option lists. Every setter routes through SetModified, so
 * loading has to clear IsModified once it finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
  /// <summary>
  /// The LAS dataset raster type's page: the cell size and data type of the rasters made from the
  /// points, the classes and returns used (a predefined filter checks them, a manual check makes
  /// the filter custom), binning or triangulation, the z factor and the surface cache.
  /// </summary>
  internal class LASDViewModel : RasterTypePropertyPageBase
  {
    /// <summary>The LAS class codes in the order of the class list.</summary>
    private static readonly (int Code, string Label)[] _classes =
    {
      (0, RasterResources.RTLASDClassTypeNeverClassified), (1, RasterResources.RTLASDClassTypeUnclassified),
      (2, RasterResources.RTLASDClassTypeGround), (3, RasterResources.RTLASDClassTypeLowVegetation),
      (4, RasterResources.RTLASDClassTypeMediumVegetation), (5, RasterResources.RTLASDClassTypeHighVegetation),
      (6, RasterResources.RTLASDClassTypeBuilding), (7, RasterResources.RTLASDClassTypeNoisyLowPoint),
      (8, RasterResources.RTLASDClassTypeModelKeyPoint), (9, RasterResources.RTLASDClassTypeWater),
      (10, RasterResources.RTLASDClassTypeRail), (11, RasterResources.RTLASDClassTypeRoadSurface),
      (12, RasterResources.RTLASDClassTypeOverlapReserved), (13, RasterResources.RTLASDClassTypeWireGuard),
      (14, RasterResources.RTLASDClassTypeWireConductor), (15, RasterResources.RTLASDClassTypeTransmissionTower),
      (16, RasterResources.RTLASDClassTypeWireStructure), (17, RasterResources.RTLASDClassTypeBridgeDeck),
      (18, RasterResources.RTLASDClassTypeHighNoise), (19, RasterResources.RTLASDClassTypeOverheadStructure),
      (20, RasterResources.RTLASDClassTypeIgnoredGround), (21, RasterResources.RTLASDClassTypeSnow),
      (22, RasterResources.RTLASDClassTypeTemporalExclusion)
    };

    /// <summary>
    /// Ground classes (2 and 8) are the only classes the DEM filter keeps, and the non-ground
    /// filter leaves them out. Noise classes (7 and 18) are left out by both the DSM and non-ground
    /// filters.
    /// </summary>
    private static readonly int[] _groundClasses = { 2, 8 };
    private static readonly int[] _noiseClasses = { 7, 18 };

    /// <summary>The return numbers 1 to 15 and the last return (0).</summary>
    private static readonly (int Code, string Label)[] _returns =
    {
      (1, RasterResources.RTLASDReturnType1), (2, RasterResources.RTLASDReturnType2), (3, RasterResources.RTLASDReturnType3),
      (4, RasterResources.RTLASDReturnType4), (5, RasterResources.RTLASDReturnType5), (6, RasterResources.RTLASDReturnType6),
      (7, RasterResources.RTLASDReturnType7), (8, RasterResources.RTLASDReturnType8), (9, RasterResources.RTLASDReturnType9),
      (10, RasterResources.RTLASDReturnType10), (11, RasterResources.RTLASDReturnType11), (12, RasterResources.RTLASDReturnType12),
      (13, RasterResources.RTLASDReturnType13), (14, RasterResources.RTLASDReturnType14), (15, RasterResources.RTLASDReturnType15),
      (0, RasterResources.RTLASDReturnTypeLast)
    };

    /// <summary>
    /// These are the page's defaults until InitializeAsync loads stored values. Each string default
    /// must be an entry of its matching option list, because CommitAsync stores its index there.
    /// </summary>
    private double _pixelSize;
    private string _dataType = RasterResources.RTLASDDataTypeElevation;
    private string _activePredefinedFilter = RasterResources.RTLASDFilterALL;
    private string _cellAssignmentType = RasterResources.RTLASDCellAssignmentMeanWeighted;
    private string _fillVoids = RasterResources.RTLASDVoidFillingLinear;
    private double _maxCellWidth;
    private bool _isTriangulation;
    private string _interpolationType = RasterResources.RTInterpolateLinear;
    private bool _applyConstraints;
    private double _zScale = 1.0d;
    private string _cacheFolder = string.Empty;
    private int _maxCachedSurfaces;

    public LASDViewModel()
    {
      // Each item's index matches its entry in _classes or _returns. For example, CheckedItems[9]
      // is class code 9 and ReturnItems[15] is the last return (code 0).
      CheckedItems = new ReadOnlyCollection<CheckListboxItem>(_classes.Select(c => new CheckListboxItem { Host = this, Label = c.Label }).ToList());
      ReturnItems = new ReadOnlyCollection<CheckListboxItem>(_returns.Select(r => new CheckListboxItem { Host = this, Label = r.Label }).ToList());
    }

    ~LASDViewModel()
    {
      // The command exists only once InitializeAsync has run, hence the null check.
      BrowseCacheFolderCommand?.Disconnect();
    }

    public IReadOnlyList<string> DataTypes { get; } = new[] { RasterResources.RTLASDDataTypeElevation, RasterResources.RTLASDDataTypeIntensity };

    public IReadOnlyList<string> PredefinedFilters { get; } = new[]
    {
      RasterResources.RTLASDFilterALL, RasterResources.RTLASDFilterDEM, RasterResources.RTLASDFilterDSM,
      RasterResources.RTLASDFilterNonGround, RasterResources.RTLASDFilterCustom
    };

    public IReadOnlyList<string> CellAssignmentTypes { get; } = new[] { RasterResources.RTLASDCellAssignmentMeanWeighted, RasterResources.RTLASDCellAssignmentSum };

    public IReadOnlyList<string> VoidFillMethods { get; } = new[]
    {
      RasterResources.RTLASDVoidFillingNone, RasterResources.RTLASDVoidFillingSimple, RasterResources.RTLASDVoidFillingLinear,
      RasterResources.RTLASDVoidFillingNaturalNeighbor, RasterResources.RTLASDVoidFillingPlaneFitting
    };

    public IReadOnlyList<string> InterpolationTypes { get; } = new[] { RasterResources.RTInterpolateLinear, RasterResources.RTInterpolateNaturalNeighbor };

    /// <summary>The classes, in the order of their codes.</summary>
    public ReadOnlyCollection<CheckListboxItem> CheckedItems { get; }

    /// <summary>The returns 1 to 15, then the last return.</summary>
    public ReadOnlyCollection<CheckListboxItem> ReturnItems { get; }

    /// <summary>
    /// Created in InitializeAsync, not in the constructor.
    /// </summary>
    public RelayCommand BrowseCacheFolderCommand { get; private set; }

    /// <summary>The cell size; not more than zero is refused (the view shows the error).</summary>
    public double PixelSize
    {
      get => _pixelSize;
      set
      {
        // Throwing leaves the field unchanged, so a binding that validates on exceptions can show
        // the error.
        if (value <= 0)
          throw new ArgumentOutOfRangeException(nameof(PixelSize));
        SetModified(ref _pixelSize, value, nameof(PixelSize));
      }
    }

    public string DataType { get => _dataType; set => SetModified(ref _dataType, value, nameof(DataType)); }

    /// <summary>
    /// A predefined filter checks its classes and returns: all of them; ground (DEM); all but noise,
    /// first returns (DSM); all but ground and noise (non-ground). The custom filter keeps the checks.
    /// </summary>
    public string ActivePredefinedFilter
    {
      get => _activePredefinedFilter;
      set
      {
        // The page is marked modified before the checks are rewritten, and this holds for the
        // custom filter too.
        SetModified(ref _activePredefinedFilter, value, nameof(ActivePredefinedFilter));
        // For the custom filter or any unlisted text, classOn stays null and the method returns
        // with the current checks untouched. Example: DSM unchecks classes 7 and 18 and checks
        // only return 1, which also unchecks the last return (code 0).
        Func<int, bool> classOn = null, returnOn = null;
        if (value == RasterResources.RTLASDFilterALL)
          (classOn, returnOn) = (c => true, r => true);
        else if (value == RasterResources.RTLASDFilterDEM)
          (classOn, returnOn) = (c => _groundClasses.Contains(c), r => true);
        else if (value == RasterResources.RTLASDFilterDSM)
          (classOn, returnOn) = (c => !_noiseClasses.Contains(c), r => r == 1);
        else if (value == RasterResources.RTLASDFilterNonGround)
          (classOn, returnOn) = (c => !_groundClasses.Contains(c) && !_noiseClasses.Contains(c), r => true);
        if (classOn == null)
          return;
        // Table entry i drives list item i, so the filter tests codes rather than list positions.
        for (int i = 0; i < _classes.Length; i++)
          CheckedItems[i].IsChecked = classOn(_classes[i].Code);
        for (int i = 0; i < _returns.Length; i++)
          ReturnItems[i].IsChecked = returnOn(_returns[i].Code);
      }
    }

    public string CellAssignmentType { get => _cellAssignmentType; set => SetModified(ref _cellAssignmentType, value, nameof(CellAssignmentType)); }

    public string FillVoids { get => _fillVoids; set => SetModified(ref _fillVoids, value, nameof(FillVoids)); }

    /// <summary>The widest void that is filled.</summary>
    public double MaxCellWidth { get => _maxCellWidth; set => SetModified(ref _maxCellWidth, value, nameof(MaxCellWidth)); }

    /// <summary>True for triangulation, false for binning.</summary>
    public bool IsTriangulation { get => _isTriangulation; set => SetModified(ref _isTriangulation, value, nameof(IsTriangulation)); }

    public string InterpolationType { get => _interpolationType; set => SetModified(ref _interpolationType, value, nameof(InterpolationType)); }

    public bool ApplyConstraints { get => _applyConstraints; set => SetModified(ref _applyConstraints, value, nameof(ApplyConstraints)); }

    public double ZScale { get => _zScale; set => SetModified(ref _zScale, value, nameof(ZScale)); }

    public string CacheFolder { get => _cacheFolder; set => SetModified(ref _cacheFolder, value, nameof(CacheFolder)); }

    /// <summary>The number of surfaces kept in the cache; a negative number is refused (the view shows the error).</summary>
    public int MaxCachedSurfaces
    {
      get => _maxCachedSurfaces;
      set
      {
        if (value < 0)
          throw new ArgumentOutOfRangeException(nameof(MaxCachedSurfaces));
        SetModified(ref _maxCachedSurfaces, value, nameof(MaxCachedSurfaces));
      }
    }

    /// <summary>
    /// IsModified is set even when SetProperty finds the value unchanged, so any assignment counts
    /// as a change.
    /// </summary>
    private void SetModified<T>(ref T field, T value, string propertyName)
    {
      SetProperty(ref field, value, propertyName);
      IsModified = true;
    }

    /// <summary>Loads the raster type's properties; a property the set lacks keeps the page's default.</summary>
    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      // The ??= keeps one command across repeated InitializeAsync calls.
      BrowseCacheFolderCommand ??= new RelayCommand(() => SelectCacheFolder(), true);
      var pset = RasterTypePropertiesManager?.GetRasterTypeProperties();
      if (pset == null)
        return;

      // Only a positive double is taken, so the PixelSize setter never throws while loading.
      if (pset.GetValue("CellWidth") is double cellWidth && cellWidth > 0)
        PixelSize = cellWidth;
      // A stored 1 means the second data type; any other integer, such as 5, falls back to the
      // first.
      if (pset.GetValue("DataType") is int dataType)
        DataType = DataTypes[dataType == 1 ? 1 : 0];
      // A class is checked only when its code is listed. Listed codes outside 0 to 22 are ignored,
      // and the check lists are untouched when no int array is stored.
      if (pset.GetValue("ClassCodes") is int[] classCodes)
        for (int i = 0; i < _classes.Length; i++)
          CheckedItems[i].IsChecked = classCodes.Contains(_classes[i].Code);
      if (pset.GetValue("ReturnValues") is int[] returnValues)
        for (int i = 0; i < _returns.Length; i++)
          ReturnItems[i].IsChecked = returnValues.Contains(_returns[i].Code);
      // The field is written directly, without the setter. Going through the setter would re-check
      // the lists from the filter, overwriting the class and return checks just loaded above.
      if (pset.GetValue("PredefinedFilter") is string filter && PredefinedFilters.Contains(filter))
        _activePredefinedFilter = filter;
      if (pset.GetValue("CellAssignmentType") is int cellAssignment)
        CellAssignmentType = CellAssignmentTypes[cellAssignment == 1 ? 1 : 0];
      // The range check keeps the index inside VoidFillMethods. Example: 4 gives the last method,
      // and 5 keeps the default.
      if (pset.GetValue("VoidFillMethod") is int voidFill && voidFill >= 0 && voidFill < VoidFillMethods.Count)
        FillVoids = VoidFillMethods[voidFill];
      if (pset.GetValue("MaxFillWidth") is double maxFillWidth)
        MaxCellWidth = maxFillWidth;
      if (pset.GetValue("UseTriangulation") is bool useTriangulation)
        IsTriangulation = useTriangulation;
      if (pset.GetValue("TinToRasterInterpolationType") is int interpolation)
        InterpolationType = InterpolationTypes[interpolation == 1 ? 1 : 0];
      if (pset.GetValue("UseConstraints") is bool useConstraints)
        ApplyConstraints = useConstraints;
      if (pset.GetValue("ZFactor") is double zFactor)
        ZScale = zFactor;
      if (pset.GetValue("CacheFolder") is string cacheFolder)
        CacheFolder = cacheFolder;
      // Negative counts are skipped, so the setter's range check never throws here.
      if (pset.GetValue("CacheMaxNumSurfaces") is int maxSurfaces && maxSurfaces >= 0)
        MaxCachedSurfaces = maxSurfaces;
      // The setters above all set IsModified, so it is cleared here to show the page as unchanged
      // after loading.
      IsModified = false;
    }

    /// <summary>Writes the page's choices into the raster type's properties and tells the manager they changed.</summary>
    protected override Task CommitAsync()
    {
      var pset = RasterTypePropertiesManager?.GetRasterTypeProperties();
      // An unmodified page writes nothing and leaves the manager's flag alone.
      if (!IsModified || pset == null)
        return Task.CompletedTask;

      pset.SetValue("CellWidth", PixelSize);
      // Choices are stored as list positions, so the second data type is saved as 1, matching how
      // InitializeAsync reads it.
      pset.SetValue("DataType", DataTypes.ToList().IndexOf(DataType));
      // The indexed Where pairs table entry i with list item i. Example: after the DEM filter this
      // stores {2, 8}, and the next line stores all 16 return codes.
      pset.SetValue("ClassCodes", _classes.Where((c, i) => CheckedItems[i].IsChecked).Select(c => c.Code).ToArray());
      pset.SetValue("ReturnValues", _returns.Where((r, i) => ReturnItems[i].IsChecked).Select(r => r.Code).ToArray());
      pset.SetValue("PredefinedFilter", ActivePredefinedFilter);
      pset.SetValue("CellAssignmentType", CellAssignmentTypes.ToList().IndexOf(CellAssignmentType));
      pset.SetValue("VoidFillMethod", VoidFillMethods.ToList().IndexOf(FillVoids));
      pset.SetValue("MaxFillWidth", MaxCellWidth);
      pset.SetValue("UseTriangulation", IsTriangulation);
      pset.SetValue("TinToRasterInterpolationType", InterpolationTypes.ToList().IndexOf(InterpolationType));
      pset.SetValue("UseConstraints", ApplyConstraints);
      pset.SetValue("ZFactor", ZScale);
      pset.SetValue("CacheFolder", CacheFolder);
      pset.SetValue("CacheMaxNumSurfaces", MaxCachedSurfaces);
      // Tells the manager that the properties were rewritten.
      RasterTypePropertiesManager.PropertiesModified = true;
      return Task.CompletedTask;
    }

    /// <summary>The cache folder changes only when the browse dialog gives one.</summary>
    private void SelectCacheFolder()
    {
      // The dialog opens at the current folder. A cancelled dialog returns false and leaves
      // CacheFolder and IsModified unchanged.
      if (BrowseFolder(RasterResources.RTSelectCacheFolder, "esri_browseDialogFilters_folders_withCloudStorage", _cacheFolder, out var selectedFolder))
        CacheFolder = selectedFolder;
    }
  }
}
