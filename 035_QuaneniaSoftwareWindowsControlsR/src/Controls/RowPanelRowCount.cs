using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// Specifies how many rows show up in the <see cref="RibbonTabGroupRowPanel"/> control.  This is a dependency property on the <see cref="RibbonTabGroupService"/>
    /// static class.
    /// </summary>
    public enum RowPanelRowCount
    {

        /// <summary>
        /// Shows two rows of one-third height controls inside the tab.
        /// </summary>
        Two,

        /// <summary>
        /// Shows three rows of one-third height controls inside the tab.
        /// </summary>
        Three
    }
}
