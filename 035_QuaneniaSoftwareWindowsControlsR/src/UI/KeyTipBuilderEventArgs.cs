using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.UI
{
    /// <summary>
    /// Represents a callback method for custom key tip placement.
    /// </summary>
    /// <param name="keyTipSize">The size of the key tip.</param>
    /// <param name="ownerElement">A <see cref="UIElement"/> that owns the key tips being shown.</param>
    /// <param name="defaultLocation">The default location that would be used if the key tip wasn't overridden.</param>
    /// <returns>The location where the key tip should be displayed.</returns>
    public delegate Point CustomKeyTipPlacementCallback(Size keyTipSize, UIElement ownerElement, Point defaultLocation);
}
