using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Tools;
using ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl.Model;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl.ViewModels
{
  /// <summary>
  /// The geography tree of a data source, opened one node at a time: the branches that lead to the
  /// chosen level first, then the units under the opened node.
  /// </summary>
  internal class GeographyTreeViewModel : DefaultViewModelBase
  {
    private readonly DataSourceInfo _dataSource;
    private readonly Stack<GeographyUnitsModelNode> _opened = new Stack<GeographyUnitsModelNode>();
    private string _level;
    private IReadOnlyList<GeographyUnitsModelBase> _units = new GeographyUnitsModelBase[0];
    private GeographyUnitsModelBase _selectedUnit;

    public GeographyTreeViewModel(DataSourceInfo dataSource, IReadOnlyList<string> levels)
    {
      _dataSource = dataSource;
      Levels = levels;
    }

    public IReadOnlyList<string> Levels { get; }

    public string Level
    {
      get => _level;
      set
      {
        if (SetProperty(ref _level, value, nameof(Level)))
          _ = ShowBranchesAsync();
      }
    }

    public IReadOnlyList<GeographyUnitsModelBase> Units
    {
      get => _units;
      private set => SetProperty(ref _units, value, nameof(Units));
    }

    public GeographyUnitsModelBase SelectedUnit
    {
      get => _selectedUnit;
      set => SetProperty(ref _selectedUnit, value, nameof(SelectedUnit));
    }

    /// <summary>
    /// The branches of the chosen level, as nodes whose children are the units of their first level.
    /// </summary>
    public async Task ShowBranchesAsync()
    {
      _opened.Clear();
      Units = await QueuedTask.Run(() =>
      {
        IGeographyBranches branches = BAServicesManager.Instance.StandardGeographiesService.GetGeographyBranchesByLevelID(_dataSource, Level);
        return EnumerableTools.MakeList(branches.Count, branches.GetGeographyBranch)
          .Select(branch => (GeographyUnitsModelBase)new GeographyUnitsModelNode(branch, 0, (string)null, branch.Name)).ToList();
      });
    }

    /// <summary>
    /// Shows the units under a node; a leaf has none.
    /// </summary>
    public async Task OpenAsync(GeographyUnitsModelBase unit)
    {
      if (!(unit is GeographyUnitsModelNode node) || await QueuedTask.Run(node.IsNextLevelEmpty))
        return;
      _opened.Push(node);
      Units = await QueuedTask.Run(() => node.GetGeographyUnitsModels().ToList());
    }

    public async Task BackAsync()
    {
      if (_opened.Count == 0)
        return;
      _opened.Pop();
      if (_opened.Count == 0)
        await ShowBranchesAsync();
      else
        Units = await QueuedTask.Run(() => _opened.Peek().GetGeographyUnitsModels().ToList());
    }

    /// <summary>
    /// The chosen unit with its level; none where a branch (no unit) or nothing is chosen.
    /// </summary>
    public GeoUnit GetGeoUnit()
    {
      switch (SelectedUnit)
      {
        case GeographyUnitsModelNode node when node.LevelIndex > 0:
          return new GeoUnit(node.GetPreviousLevelId(), node.GeographyID, node.Name);
        case GeographyUnitsModelLeaf leaf when _opened.Count > 0:
          return new GeoUnit(_opened.Peek().GetCurrentLevelId(), leaf.GeographyID, leaf.Name);
      }
      return null;
    }
  }
}
