/*
 * Holds the state that the terrain wizard's four pages share and checks it. The constructor builds
 * the pyramid level model, names the output after the feature dataset and starts loading the
 * dataset's feature classes in the background. Every setter or call that changes the selection,
 * the name, the spacing or the pyramid levels ends in UpdateValidation, which sets each page's
 * validity and the tooltips of pages 1 and 4. BuildParameters then turns the state into the input
 * of the creation pipeline, which RunWizard runs.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using Res = ArcGIS.Desktop.Internal.Analyst3D.LocalResources.TerrainWizard;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard
{
  /// <summary>
  /// The data the terrain wizard's pages share: the feature dataset's classes, the ones taking part, the terrain
  /// settings and pyramid levels, the validity of each page, and the run of the creation tools.
  /// </summary>
  internal class TerrainWizardViewModel : PropertyChangedBase
  {
    /// <summary>
    /// SetSelectedClasses replaces this list as a whole and raises the notifications.
    /// </summary>
    private List<TerrainFeatureClassVM> _selectedClasses = [];
    /// <summary>
    /// With no feature dataset the name stays empty, which page 1 reports as no selection before it
    /// checks the name.
    /// </summary>
    private string _terrainDatasetName = "";
    private double? _averagePointSpacing;
    private TerrainPyramidType _selectedTerrainPyramidType = TerrainPyramidType.WindowSize;
    private bool _isPage1Valid, _isPage2Valid, _isPage3Valid, _isPage4Valid;
    private string _page1ValidationTooltip, _page4ValidationTooltip;

    /// <summary>
    /// PyramidVM has to exist before UpdateValidation runs, because UpdateValidation returns early
    /// while PyramidVM is null.
    /// </summary>
    public TerrainWizardViewModel(Item featureDataset)
    {
      FeatureDataset = featureDataset;
      PyramidVM = new PyramidLevelsDefinitionVM(this);
      if (featureDataset != null)
      {
        // A dataset named "Roads" gives "Roads_Terrain".
        _terrainDatasetName = featureDataset.Name + "_Terrain";
        // The load is not awaited, so the constructor returns before FeatureClasses is filled.
        _ = LoadFeatureClassesAsync();
      }
      UpdateValidation();
    }

    public Item FeatureDataset { get; }
    public ObservableCollection<TerrainFeatureClassVM> FeatureClasses { get; } = [];
    public PyramidLevelsDefinitionVM PyramidVM { get; private set; }
    public List<TerrainFeatureClassVM> SelectedClasses => _selectedClasses;
    /// <summary>
    /// With no classes loaded this is false, even though the selection is then empty too.
    /// </summary>
    public bool AreAllFeatureClassesSelected => FeatureClasses.Count > 0 && _selectedClasses.Count == FeatureClasses.Count;
    public List<TerrainFeatureClassVM> SelectedResolutionBoundRows { get; set; } = [];

    public string TerrainDatasetName
    {
      get => _terrainDatasetName;
      set { if (SetProperty(ref _terrainDatasetName, value)) UpdateValidation(); }
    }

    public double? AveragePointSpacing
    {
      get => _averagePointSpacing;
      set
      {
        // SetProperty returns false when the value is unchanged, and the pyramid reset and the
        // validation are then skipped.
        if (!SetProperty(ref _averagePointSpacing, value)) return;
        // The pyramid levels are handled before validation, so page 4 is checked against the
        // levels that follow the new spacing.
        PyramidVM.ResetIfNotEditedByUser();
        UpdateValidation();
      }
    }

    public long? MaxOverviewSize { get; set; }
    public TerrainWindowSizeMethod WindowSizeMethod { get; set; }
    public TerrainZThresholdStrategy? SecondaryThinningMethod { get; set; }
    public double? SecondaryThinningThreshold { get; set; }
    public TriangulationMethod TriangulationMethod { get; set; }
    public bool ShouldOpenBuildTool { get; set; } = true;

    /// <summary>The levels of one type mean nothing to the other, so a new type starts a new set of levels.</summary>
    public TerrainPyramidType SelectedTerrainPyramidType
    {
      get => _selectedTerrainPyramidType;
      set
      {
        // The order matters: the new PyramidVM is published first, then each class view model is
        // told of the change (given null rather than a list of removed levels) and validation
        // runs, and only then is the new model filled by ResetPyramidLevels.
        if (!SetProperty(ref _selectedTerrainPyramidType, value)) return;
        PyramidVM = new PyramidLevelsDefinitionVM(this);
        NotifyPropertyChanged(nameof(PyramidVM));
        OnPyramidLevelVMsRemoved(null);
        OnPyramidLevelVMsAddedOrRemoved();
        PyramidVM.ResetPyramidLevels();
      }
    }

    public bool IsPage1Valid { get => _isPage1Valid; private set => SetProperty(ref _isPage1Valid, value); }
    public bool IsPage2Valid { get => _isPage2Valid; private set => SetProperty(ref _isPage2Valid, value); }
    public bool IsPage3Valid { get => _isPage3Valid; private set => SetProperty(ref _isPage3Valid, value); }
    public bool IsPage4Valid { get => _isPage4Valid; private set => SetProperty(ref _isPage4Valid, value); }
    public string Page1ValidationTooltip { get => _page1ValidationTooltip; private set => SetProperty(ref _page1ValidationTooltip, value); }
    public string Page4ValidationTooltip { get => _page4ValidationTooltip; private set => SetProperty(ref _page4ValidationTooltip, value); }

    public void SetSelectedClasses(IEnumerable<TerrainFeatureClassVM> classes)
    {
      _selectedClasses = classes.ToList();
      NotifyPropertyChanged(nameof(SelectedClasses));
      NotifyPropertyChanged(nameof(AreAllFeatureClassesSelected));
      PyramidVM.ResetIfNotEditedByUser();
      UpdateValidation();
    }

    /// <summary>
    /// A group is valid when at most one distinct value occurs, so an empty group is valid. Two
    /// classes where only one has a height source give two values and fail.
    /// </summary>
    public static bool IsGroupHeightSourceValid(IList<TerrainFeatureClassVM> group) => group.Select(c => c.HasHeightSource).Distinct().Count() <= 1;
    public static bool IsGroupDataTypeValid(IList<TerrainFeatureClassVM> group) => group.Select(c => c.SelectedSurfaceFeatureType).Distinct().Count() <= 1;
    public static bool IsValidFeatureClassGroup(IList<TerrainFeatureClassVM> group) => IsGroupHeightSourceValid(group) && IsGroupDataTypeValid(group);

    /// <summary>A geodatabase name: a letter first, then letters, digits or underscores.</summary>
    internal static bool IsValidDatasetName(string name) =>
      !string.IsNullOrWhiteSpace(name) && char.IsLetter(name[0]) && name.All(c => char.IsLetterOrDigit(c) || c == '_');

    public void UpdateValidation()
    {
      if (PyramidVM == null)
        return;
      // The checks run in this order: a missing dataset or an empty selection, then the output
      // name. "Roads Terrain" fails the name check because of its space.
      Page1ValidationTooltip = FeatureDataset == null || _selectedClasses.Count == 0 ? Res.Validation_NoFCSelected
        : !IsValidDatasetName(TerrainDatasetName) ? Res.Validation_OutputNameInvalid : null;
      IsPage1Valid = Page1ValidationTooltip == null;
      IsPage2Valid = _selectedClasses.All(c => !c.HasGroupError);
      // A null spacing compares as false, so an empty field leaves page 3 invalid.
      IsPage3Valid = AveragePointSpacing > 0;
      // Only classes whose resolution bounds can be edited are checked for page 4.
      var bounded = _selectedClasses.Where(c => c.IsResolutionBoundsEditable).ToList();
      // Only the first failing check sets the tooltip. The overlap check runs only after every
      // bounded class is known to have both levels, which lets it read LevelNumber without null
      // checks. A grouped class fails when another bounded class with the same group number has
      // bounds that disqualify its minimum or maximum level.
      Page4ValidationTooltip = PyramidVM.HasSmallWindowSizeError() ? Res.Validation_Page_WindowSizeTooSmall
        : PyramidVM.HasLargeWindowSizeError() ? Res.Validation_Page_WindowSizeTooLarge
        : bounded.Any(c => c.MinResolutionPyramidLevelVM == null || c.MaxResolutionPyramidLevelVM == null) ? Res.Validation_ResolutionBoundsMissing
        : bounded.Any(c => c.IsGrouped && bounded.Any(o => o != c && o.GroupNumber == c.GroupNumber
            && (TerrainFeatureClassVM.IsBoundDisqualified((o.MinResolutionPyramidLevelVM, o.MaxResolutionPyramidLevelVM), c.MinResolutionPyramidLevelVM.LevelNumber)
             || TerrainFeatureClassVM.IsBoundDisqualified((o.MinResolutionPyramidLevelVM, o.MaxResolutionPyramidLevelVM), c.MaxResolutionPyramidLevelVM.LevelNumber))))
          ? Res.Validation_OverlappingGroupBounds : null;
      IsPage4Valid = Page4ValidationTooltip == null;
    }

    /// <summary>
    /// Each class view model receives the same list; the pyramid type change passes null.
    /// </summary>
    internal void OnPyramidLevelVMsRemoved(IList<PyramidLevelVM> removedItems)
    {
      foreach (var classVM in FeatureClasses)
        classVM.OnPyramidLevelVMsRemoved(removedItems);
    }

    /// <summary>
    /// Every class is notified first, then validation runs once.
    /// </summary>
    internal void OnPyramidLevelVMsAddedOrRemoved()
    {
      foreach (var classVM in FeatureClasses)
      {
        classVM.NotifyPyramidOptionsChanged();
        classVM.NotifySelectedLevelsChanged();
      }
      UpdateValidation();
    }

    /// <summary>
    /// The rows of the run: ungrouped classes each get a group of their own after the numbers in use, a class whose
    /// bounds reach the overview (or cannot be edited) takes part in it.
    /// </summary>
    internal TerrainWizardParameters BuildParameters()
    {
      // Max skips null group numbers and gives null when all are null, which becomes 0. With
      // groups 2, null, 5, null, nextGroup starts at 5.
      int nextGroup = _selectedClasses.Max(c => c.GroupNumber) ?? 0;
      // The increment runs only for a null GroupNumber, so in the example the two ungrouped
      // classes get groups 6 and 7 in selection order. A null resolution becomes 0.
      // ToImmutableList runs the query once, so the numbers are handed out only once.
      var rows = _selectedClasses.Select(c => new TerrainFeatureRow(c.FeatureClassItem.Path, c.HeightSourceFieldName,
        c.SelectedSurfaceFeatureType, c.GroupNumber ?? ++nextGroup, c.GetMinResolutionForGPTool() ?? 0, c.GetMaxResolutionForGPTool() ?? 0,
        !c.IsResolutionBoundsEditable || c.MaxResolutionPyramidLevelVM?.IsOverview == true, c.ShouldEmbedFeatures, c.EmbedName,
        string.Join(",", c.FieldsToEmbed), c.IsAnchor)).ToImmutableList();
      var levels = PyramidVM.PyramidLevels.Select(l => new TerrainPyramidLevelDefinition(l.WindowSizeOrZTolerance, (ulong)l.ScaleDenominator)).ToImmutableList();
      // A null spacing becomes 0; page 3 treats that state as invalid.
      var properties = new CreateTerrainParameters(AveragePointSpacing ?? 0, MaxOverviewSize, SelectedTerrainPyramidType, WindowSizeMethod,
        SecondaryThinningMethod, SecondaryThinningThreshold, TriangulationMethod);
      // With no feature dataset the path passed on is null.
      return new TerrainWizardParameters(TerrainDatasetName, FeatureDataset?.Path, properties, levels, rows);
    }

    /// <summary>Runs the creation tools; false (with the failed step shown) keeps the wizard open.</summary>
    public async Task<bool> RunWizard()
    {
      // The third element of the result is not used.
      var (wasSuccessful, stepOfFailure, _, terrainPath) = await TerrainGPUtils.ExecuteTerrainCreationPipeline(BuildParameters());
      if (!wasSuccessful)
      {
        // The failing step is put into the message, and returning false keeps the wizard open.
        MessageBox.Show(string.Format(Res.ToolErrorMessage, stepOfFailure), Res.WizardErrorTitle);
        return false;
      }
      // The build tool is opened only after a successful run.
      if (ShouldOpenBuildTool)
        await TerrainGPUtils.OpenBuildTerrainTool(terrainPath);
      return true;
    }

    /// <summary>The point, multipoint, line and polygon feature classes of the dataset, with their fields.</summary>
    private async Task LoadFeatureClassesAsync()
    {
      // The geodatabase is read inside QueuedTask.Run. FeatureClasses is filled only after the
      // await, outside that block.
      var found = await QueuedTask.Run(() =>
      {
        var list = new List<(Item Item, GeometryType Type, FeatureClassFieldInfo Info)>();
        // A null result from GetItems is treated as no children.
        foreach (Item child in ((IItemInternal)FeatureDataset).GetItems(null) ?? [])
        {
          // Children that are not feature classes, or whose dataset does not open as a
          // FeatureClass, are skipped.
          if (!ItemInfoHelper.IsFeatureClass(child) || ItemFactory.Instance.GetDataset(child) is not FeatureClass fc)
            continue;
          // Each feature class is disposed once its definition and fields have been read.
          using (fc)
          {
            var def = fc.GetDefinition();
            var type = def.GetShapeType();
            // Other shape types, such as multipatch, are left out of the list.
            if (type is GeometryType.Point or GeometryType.Multipoint or GeometryType.Polyline or GeometryType.Polygon)
              list.Add((child, type, new FeatureClassFieldInfo(def.GetFields().Select(f => (f.Name, f.FieldType)).ToList(),
                def.HasZ(), def.GetShapeField(), def.GetExtent())));
          }
        }
        return list;
      });
      // The classes are added in the order they were found.
      foreach ((Item item, GeometryType type, FeatureClassFieldInfo info) in found)
        FeatureClasses.Add(new TerrainFeatureClassVM(item, type, info, this));
      // AreAllFeatureClassesSelected depends on FeatureClasses.Count, so it is raised again once
      // the load ends.
      NotifyPropertyChanged(nameof(AreAllFeatureClassesSelected));
    }
  }
}
