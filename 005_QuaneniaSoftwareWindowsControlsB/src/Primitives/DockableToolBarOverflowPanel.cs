namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  /// Represents a panel used within a <see cref="DockableToolBar"/>'s overflow menu.
  /// </summary>
  [System.ComponentModel.ToolboxItem(false)]
  public class DockableToolBarOverflowPanel : OverflowingItemsControlOverflowPanel {

    /// <summary>
    /// Initializes a new instance of the <see cref="DockableToolBarOverflowPanel"/> class.
    /// </summary>
    public DockableToolBarOverflowPanel()
      : base() {
    }
  }
}
