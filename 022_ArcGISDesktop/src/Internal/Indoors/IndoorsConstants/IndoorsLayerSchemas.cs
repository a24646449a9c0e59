using System.Collections.Generic;

#nullable enable
namespace ArcGIS.Desktop.Internal.Indoors.IndoorsConstants
{
    /// <summary>
    /// Fields each Indoors layer and table must carry for the readiness checks. Names are
    /// matched case-sensitively against the field descriptions, so they are given in upper case.
    /// </summary>
    internal static class IndoorsLayerSchemas
    {
        internal static HashSet<string> SitesRequiredFields { get; } = ["SITE_ID", "NAME"];

        internal static HashSet<string> FacilitiesRequiredFields { get; } = ["FACILITY_ID", "NAME", "SITE_ID"];

        internal static HashSet<string> LevelsRequiredFields { get; } = ["LEVEL_ID", "NAME", "NAME_SHORT", "LEVEL_NUMBER", "VERTICAL_ORDER", "FACILITY_ID"];

        internal static HashSet<string> UnitsRequiredFields { get; } = ["UNIT_ID", "NAME", "USE_TYPE", "LEVEL_ID"];

        internal static HashSet<string> DetailsRequiredFields { get; } = ["DETAIL_ID", "USE_TYPE", "LEVEL_ID"];

        internal static HashSet<string> OccupantsRequiredFields { get; } = ["KNOWNAS", "EMAIL", "UNIT_ID", "LEVEL_ID"];

        internal static HashSet<string> ReservationsRequiredFields { get; } = ["UNIT_ID", "START_TIME", "END_TIME"];

        internal static HashSet<string> AreasRequiredFields { get; } = ["AREA_ID", "AREA_NAME"];

        internal static HashSet<string> AreaRolesRequiredFields { get; } = ["AREA_ID", "EMAIL"];
    }
}
