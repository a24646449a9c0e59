using System;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Which fields of the restored territories' TerritoryProperties a restore uses (the
    /// terrPropsToCreateToUse mask of RestoreLevelSolution). One bit a field, in the record's field order.
    /// </summary>
    [Flags]
    internal enum TPParams
    {
        PrefLastName = 0x1,
        ParID = 0x4,
        ErrorMsg = 0x20,
        FeatErrors = 0x40
    }
}
