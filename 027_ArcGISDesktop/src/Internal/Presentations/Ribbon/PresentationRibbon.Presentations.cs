using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
    internal partial class FullScreenNavigation
    {
        /// <summary>The cursor the navigation shows (its copies show the same).</summary>
        private Cursor _cursor => Cursor;
    }

    internal partial class MonitorGallery
    {
        /// <summary>Clears the chosen monitor without choosing another (nothing is clicked).</summary>
        private void ClearSelection() => SelectedItem = null;
    }
}
