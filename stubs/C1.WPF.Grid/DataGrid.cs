// Stand-in for the C1.WPF.DataGrid namespace of the WPF grid control library (not served by the package
// registry): a plain WPF data grid with the members that the program's files call.
using System.Windows.Controls;

namespace C1.WPF.DataGrid
{
    /// <summary>The data grid that the framework's table grid derives from.</summary>
    public class C1DataGrid : System.Windows.Controls.DataGrid
    {
    }
}
