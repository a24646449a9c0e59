using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// An analysis layer of a project's map (its category is the solve type), or, with no layer ID
  /// (-1), the layer that a tool is to make for that solve type. Two identifiers are equal when
  /// project, map, solve type and layer ID are.
  /// </summary>
  internal class NALayerIdentifier : NACategory<NASolveType>, IEquatable<NALayerIdentifier>
  {
    internal NALayerIdentifier(int projectID, int mapID, NASolveType solveType)
      : base(projectID, mapID, solveType, NASolveType.None) { }

    internal NALayerIdentifier(NACategory<NASolveType> nacat)
      : this(nacat.ProjectID, nacat.MapID, nacat.CategoryType) { }

    internal NALayerIdentifier(Project project, Map map, NetworkAnalystLayer naLayer, NDDataSourceConnectionData dscd)
      : this(project.GetID(), ((IInternalMap)map).ID, naLayer.SolveType)
    {
      LayerID = ((IInternalMapMember)naLayer).ID;
      QualifiedName = map.FindLayerAncestorsAndSelfPath(LayerID);
      CIMPath = naLayer.URI;
      NetworkConnectionData = dscd;
      var subDataLayers = new Dictionary<NASubDataLayerType, string>();
      foreach (var sublayer in naLayer.GetLayersAsFlattenedList())
        if (Enum.TryParse((sublayer.GetDataConnection() as CIMStandardDataConnection)?.Dataset, out NASubDataLayerType subDataLayerType))
          subDataLayers[subDataLayerType] = map.FindLayerAncestorsAndSelfPath(((IInternalMapMember)sublayer).ID);
      SubDataLayers = subDataLayers;
    }

    internal NASolveType SolveType => CategoryType;

    internal int LayerID { get; } = -1;

    /// <summary>The layer's path through its group ancestors; empty for a layer still to be made.</summary>
    internal string QualifiedName { get; } = string.Empty;

    internal string CIMPath { get; } = string.Empty;

    internal NDDataSourceConnectionData NetworkConnectionData { get; }

    /// <summary>The paths of the layer's sublayers, by the analysis class they read.</summary>
    internal IReadOnlyDictionary<NASubDataLayerType, string> SubDataLayers { get; }

    internal bool DataSourceUsesAGOL => NetworkConnectionData.DataSourceType == (int)NDDataSourceType.AGOL;

    internal bool DataSourceUsesPortal => NetworkConnectionData.DataSourceType == (int)NDDataSourceType.Portal;

    /// <summary>True when the layer's data source charges credits for its solve type.</summary>
    internal bool ConsumesCredits => NetworkConnectionData.AnyAnalysisTypeConsumesCreditsFlag != 0
      && NDDataSourceConnectionModel.IsInSubsetOfCreditConsumingAnalysisTypesEncodedValue(NetworkConnectionData.SubsetOfCreditConsumingAnalysisTypesEncodedValue, SolveType);

    /// <summary>
    /// The network connection that every identifier shares; an undefined connection where there is
    /// none or where two of them differ.
    /// </summary>
    internal static NDDataSourceConnectionData QueryCommonNetworkConnectionData(IEnumerable<NALayerIdentifier> naLayerIdentifiers)
    {
      var dscds = naLayerIdentifiers?.Select(nalid => nalid.NetworkConnectionData).ToArray() ?? [];
      return dscds.Length != 0 && dscds.All(dscd => NDDataSourceConnectionsManager.AreEquivalent(dscd, dscds[0]))
        ? dscds[0] : NAStructFactory.NDDataSourceConnectionDataFactory();
    }

    public override bool Equals(object otherObject) => otherObject is NALayerIdentifier other && Equals(other);

    public bool Equals(NALayerIdentifier other) => base.Equals(other) && LayerID == other.LayerID;

    public override int GetHashCode() => HashCode.Combine(base.GetHashCode(), LayerID);
  }
}
