/*
 * Defines a public sort direction enumeration where None, the zero default, precedes Ascending and
 * Descending.
 */
using ESRI.ArcGIS.ItemIndex;

namespace Geoprocessing.Controls
{
    #region Enums
    /// <summary>
    /// Sort Direction
    /// </summary>
    public enum FieldSortDirection
    {
#pragma warning disable 1591
        None,
        Ascending,
        Descending
#pragma warning restore 1591
    }
    #endregion
}
