using System.Windows.Controls;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// The open context menu and what it was opened on: commands of the menu read the element's data
  /// context (and its view model) from here while they run.
  /// </summary>
  public partial class FrameworkApplication
  {
    private object _contextMenuDataContext;
    private object _contextMenuDataContextViewModel;

    /// <summary>The data context of the element whose context menu is open or ran the command; null when none.</summary>
    public static object ContextMenuDataContext => _this?._contextMenuDataContext;

    /// <summary>The view model of the element whose context menu is open or ran the command; null when none.</summary>
    public static object ContextMenuDataContextViewModel => _this?._contextMenuDataContextViewModel;

    /// <summary>The framework's context menu that is open, or null.</summary>
    public static ContextMenu ActiveContextMenu { get; internal set; }

    internal void SetContextItem(object item) => _contextMenuDataContext = item;

    internal void SetContextItemVM(object viewModel) => _contextMenuDataContextViewModel = viewModel;
  }
}
