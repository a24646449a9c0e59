namespace ServiceContracts
{
    // The territory design engine's layer types, moved down from 041 (ServiceContracts/Enums.cs): this part's
    // territory design service contract takes them too.
    /// <summary>
    /// Values are positional; insert new layer types only at the end.
    /// </summary>
    public enum ETDTerritoryLayerType
    {
        esriTDUnknownLayer,
        esriTDSolutionLayer,
        esriTDLevelGroupLayer,
        esriTDTerritoryLevelPrimary,
        esriTDTerritoryCentersLayer,
        esriTDTerritoryBoundariesLayer,
        esriTDTerritoryPointClusterLayer,
        esriTDTerritoryPolygonClusterLayer,
        esriTDLevelLineBarriersLayer,
        esriTDLevelPolygonalBarriersLayer,
        esriTDLevelRestrictedAreasLayer,
        esriTDLevelsLayer,
        esriTDLevelSeedPointsLayer,
    }
}
