using System.Windows.Controls;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls.TimelinePanel
{
    /// <summary>
    /// The panel that holds a timeline's lanes and items, placed by their coordinates. The timeline
    /// behaviors stop their walk up the visual tree at it.
    /// </summary>
    internal class TimelinePanel : Canvas
    {
    }
}
