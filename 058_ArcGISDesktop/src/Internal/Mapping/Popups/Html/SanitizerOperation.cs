/*
 * Sanitizer actions on a tag or attribute; DoNothing is 0 and the default.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Popups.Html;

public enum SanitizerOperation
{
    DoNothing,
    FlattenTag,
    RemoveTag,
    RemoveAttribute
}
