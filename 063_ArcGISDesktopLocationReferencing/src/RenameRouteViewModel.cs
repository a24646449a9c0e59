/*
 * Renames a route or, when IsLineName is set, a line through the location referencing service.
 * Init fills the network choices and prefills the existing name; ValidateRunnable must pass before
 * ExecuteAsync, which sends both names trimmed and reports the outcome through
 * RouteEditNetworks.Report.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Renames a route (or, on a line network, a line): the existing name and the new one, which
  /// must be given and differ.
  /// </summary>
  internal class RenameRouteViewModel : BaseRouteEditViewModel
  {
    private string _existingName;
    private string _newName;
    private bool _isLineName;

    public string ExistingName { get => _existingName; set => SetProperty(ref _existingName, value, () => ExistingName); }
    public string NewName { get => _newName; set => SetProperty(ref _newName, value, () => NewName); }
    /// <summary>True when a line is renamed rather than a route.</summary>
    public bool IsLineName { get => _isLineName; set => SetProperty(ref _isLineName, value, () => IsLineName); }

    /// <summary>
    /// The route id that Fill returns is not used here; the existing name comes from the
    /// extension's selected route name instead.
    /// </summary>
    public override void Init()
    {
      RouteEditNetworks.Fill(this, LocationReferencingModule.LocationReferencing.LRExtension);
      ExistingName = LocationReferencingModule.LocationReferencing.LRExtension.SelectedRouteName;
    }

    /// <summary>
    /// Checks run in order and only the first failure is kept, each raised against NewName. Names
    /// are compared after trimming and case-sensitively, so "Main St " against "Main St" fails,
    /// while "main st" passes.
    /// </summary>
    public override bool ValidateRunnable()
    {
      string error = null;
      if (string.IsNullOrWhiteSpace(ExistingName))
        error = IsLineName ? EditRouteViewRes.MissingExistingLineName : EditRouteViewRes.MissingExistingRouteName;
      else if (string.IsNullOrWhiteSpace(NewName))
        error = IsLineName ? EditRouteViewRes.MissingNewLineName : EditRouteViewRes.MissingNewRouteName;
      else if (ExistingName.Trim() == NewName.Trim())
        error = IsLineName ? EditRouteViewRes.ExistingAndNewLineNamesAreSame : EditRouteViewRes.ExistingAndNewRouteNamesAreSame;
      RaiseError(() => NewName, error, error == null, true);
      return SelectedNetworkLayer != null && error == null;
    }

    public override async Task<bool> ExecuteAsync()
    {
      bool done = await ServiceMethods.RenameRouteAsync(SelectedNetworkLayer.LayerId, ExistingName.Trim(), NewName.Trim(), IsLineName);
      return RouteEditNetworks.Report(this, done);
    }
  }
}
