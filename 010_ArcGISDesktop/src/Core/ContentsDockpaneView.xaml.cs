using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Groups a view, its data context and the OperationManager used for undo and redo.
  /// </summary>
  public class Contents
  { 
    /// <summary>
    /// The FrameworkElement representing the UI to be used when this page is displayed.
    /// </summary>
    public FrameworkElement ContentsView { get; set; }

    /// <summary>
    /// DataContext for the Page.
    /// </summary>
    public object ContentsViewModel { get; set; }

    /// <summary>
    /// The <see cref="OperationManager"/> owned by the application. This is used to support undo/redo operations.
    /// </summary>
    public OperationManager OperationManager { get; set; }
  }
}
