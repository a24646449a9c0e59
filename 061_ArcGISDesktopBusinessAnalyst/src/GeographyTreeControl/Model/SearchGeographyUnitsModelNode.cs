/*
 * Models a tree entry that answers a text search below one geography unit instead of listing a
 * fixed child level. The query, start level and unit ID go to the standard geographies service,
 * and every match becomes a leaf, since the level index given to the factory is always past the
 * branch's last level.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl.Model;
internal class SearchGeographyUnitsModelNode : GeographyUnitsModelNode
    {
    /// <summary>
    /// Passed to the service as the unit the search runs under.
    /// </summary>
    private readonly string _geographyUnitID;
    private readonly string _text;
    private readonly string _fromLevel;

    public SearchGeographyUnitsModelNode(string text, IGeographyBranch branch, string fromLevel, long levelIndex, string geographyUnitID, string displayName)
        : base(branch, levelIndex, geographyUnitID, displayName)
        {
        _geographyUnitID = geographyUnitID;
        _text = text;
        _fromLevel = fromLevel;
        }

    public string Query
        {
        get { return _text; }
        }

    public IEnumerable<GeographyUnitsModelBase> GetSearchGeographyUnitsModels(DataSourceInfo _dsInfo)
        {
        // The branch's source layer is passed as null when there is no branch.
        IGeographyUnits branches = BAServicesManager.Instance.StandardGeographiesService.FindSubGeographies(_dsInfo, _fromLevel,
                                                                                                            _geographyUnitID,
                                                                                                            Branch?.SourceLayer,
                                                                                                            _text);

        // Example: with four levels the index is 5, and with no branch it is 1, which the factory
        // also maps to a leaf because the branch is null.
        return EnumerableTools.MakeSequence(branches.Count, index => branches.GetUnit(index), null)
                              .Select(geographyUnit =>
                                              GeographyUnitsTreeModelFactory.CreateGeographyUnitsModel(Branch,
                                                                                                       (Branch?.Levels?.Length ?? 0) +
                                                                                                       1, geographyUnit));
        }
    }
