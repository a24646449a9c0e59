/*
 * Enumerations for collection display as cards or a list, project category sorting by name or
 * modified date, and a pane's loading state.
 */
namespace ArcGIS.Desktop.Intelligence.Configuration.Enums
{
    internal enum ListViewViewOption
    {
        None,
        CardView,
        ListView
    }

    public enum ProjectCategorySort
    {
        AlphaAsc,
        AlphaDesc,
        DateModifiedAsc,
        DateModifiedDesc
    }

    public enum PaneStateType
    {
        None,
        NoLayers,
        Loading,
        Loaded
    }
}
