namespace ArcGIS.Desktop.TerritoryDesign
{
    internal partial class Territory
    {
        /// <summary>
        /// A territory of the reassign pane's list: read from the level's territory infos, with no
        /// territory list view model behind it.
        /// </summary>
        public Territory(TerritoryInfo territoryInfo)
        {
            Name = territoryInfo.Name;
            ID = territoryInfo.ID;
            ParentID = territoryInfo.ParentID;
            PrimaryOID = territoryInfo.PrimaryOID;
            IsLocked = (territoryInfo.TerritoryLockedStates & (int)seldaRex.ETDTerritoryLocks.esriTDTL_Locked) != 0;
            IsCenterLocked = (territoryInfo.TerritoryLockedStates & (int)seldaRex.ETDTerritoryLocks.esriTDTL_CenterLocked) != 0;
        }
    }
}
