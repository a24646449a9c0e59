/*
 * Kinds of feature edit operation, with None meaning no operation.
 */
namespace ArcGIS.Desktop.Indoors.PopulateFloorAwareProperties
{
    internal enum EditOperations
    {
        None,
        Split,
        CreateFeatures,
        MoveFeatures,
        PasteFeatures,
        DuplicateVertical,
        Delete,
    }
}
