using System;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Which fields of the base level's TerritoryProperties a restore writes back (the basePropsToSet
    /// mask of RestoreLevelSolution). One bit a field, in the record's field order.
    /// </summary>
    [Flags]
    internal enum SPParams
    {
        TerrID = 0x2,
        ParID = 0x4,
        FeatErrors = 0x40
    }
}
