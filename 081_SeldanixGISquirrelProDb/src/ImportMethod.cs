/*
 * Chooses whether an import takes all features or only the selected ones.
 */
namespace Seldanix.GISquirrel.Pro.Db
{
    public enum ImportMethod
    {
        AllFeatures = 0,
        SelectedFeatures = 1
    }
}
