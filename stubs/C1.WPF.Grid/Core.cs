// Stand-in for the C1.WPF.Core namespace of the WPF grid control library (not served by the package
// registry): the scroll viewer and border that the grids' templates hold, as plain WPF controls.
using System.Windows.Controls;

namespace C1.WPF.Core
{
    /// <summary>The scroll viewer inside a grid's template.</summary>
    public class C1ScrollViewer : ScrollViewer
    {
    }

    /// <summary>A border of a grid's template (the selection marquee among them).</summary>
    public class C1Border : Border
    {
    }
}
