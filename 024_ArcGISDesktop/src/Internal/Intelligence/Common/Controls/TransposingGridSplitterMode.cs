using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Utilities;


namespace ArcGIS.Desktop.Internal.Intelligence.Common.Controls
{
    #region Public Enumerations

    /// <summary>
    /// Mode to split the grid
    /// </summary>
    public enum TransposingGridSplitterMode
    {
        /// <summary>
        /// Grid is split vertically
        /// </summary>
        Horizontal,

        /// <summary>
        /// Grid is split horizontally
        /// </summary>
        Vertical
    }

    #endregion
}
