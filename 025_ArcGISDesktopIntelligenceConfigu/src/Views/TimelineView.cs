using System.Windows.Controls;

namespace ArcGIS.Desktop.Intelligence.Configuration.Views
{
    /// <summary>
    /// The timeline pane's view. Its markup stands in no file of any part; the timeline service
    /// only looks for it as the source of a mouse event, to measure positions against the
    /// TimelineBorder inside it.
    /// </summary>
    internal class TimelineView : UserControl
    {
    }
}
