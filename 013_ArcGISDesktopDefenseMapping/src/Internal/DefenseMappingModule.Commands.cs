namespace ArcGIS.Desktop.DefenseMapping.Internal
{
    public partial class DefenseMappingModule
    {
        // The replace-colors buttons of the configuration call the module's ReplaceColors methods; as every button of
        // the part (DefenseButton), they are enabled only while the part is licensed.
        internal static bool CanReplaceColors => IsLicensed;

        internal static bool CanReplaceColorsLayout => IsLicensed;

        internal static bool CanReplaceColorsMap => IsLicensed;

        internal static bool CanReplaceColorsStyle => IsLicensed;
    }
}
