/*
 * Defines lowercase identifiers for layout, map and style project item kinds.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Dialogs
{
    internal enum ProjectItemType
    {
        layout,
        map,
        style
    }
}
