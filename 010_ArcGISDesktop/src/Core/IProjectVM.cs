using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.DragDrop;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// This is the public-facing interface we expose for the Project contents
  /// </summary>
  /// <remarks>
  /// Its only implementor is ProjectVM. The view model status of 
  /// Catalog Window and TOC Window points to this interface
  /// </remarks>
  /// <example>
  /// Example 1 - gets the current project vm interface
  /// <code>
  ///  CatalogWindow cw = Utilities.GetCatalogWindow();
  ///  IProjectVM _ipvm = (cw.VM.CurrentProject as IProjectVM);
  /// </code>
  /// </example>
  /// <example>
  /// Example 2 - checks the project contents state
  /// <code>
  ///  if (_ipvm != null)
  ///  { 
  ///	   if (_ipvm.Status != ProjectContentStatus.Loaded)...
  /// </code>
  /// </example>
  internal interface IProjectVM
  {
    ItemBaseVM CurrentRoot { get; set; }
    /// <summary>
    /// Another way to change CurrentRoot besides the setter; it returns a Task to await.
    /// </summary>
    System.Threading.Tasks.Task SetCurrentRootAsync(ItemBaseVM root, bool skipReset = false);
    void OnItemsRemoved(GraphItem[] children);
    bool IsBlacklisted(GraphItem graphItem);

    /// <summary>
    /// Calling without an argument passes false.
    /// </summary>
    void CancelTasks(bool force = false);

    void OnItemsAdded();
    void OnItemsLoaded();
    void OnItemsPartiallyLoaded();
    void OnItemsRefreshed();

    void RegisterCatalogView(ICatalogView viewSort);
    void UpdatePasteStatusFromMenu(bool IsOpening);
    void ClearSelection();
    ProjectPaneDropHandler ProjectPaneDropHandler { get; }
    /// <summary>
    /// Takes the same clipboard list shape that PasteAsync takes, so callers can check before
    /// pasting; dragTooltip may be left null.
    /// </summary>
    bool CanPasteFromDrag(List<ClipboardItem> clipboardItems, DragDropTooltip dragTooltip = null);
    Task PasteAsync(List<ClipboardItem> clipboardItems);

    void Activate();

    ICommand DoubleClickCmd { get; }

    ItemBaseVM SelectedItem { get; }

    /// <summary>
    /// Get-only here, so selection can't be set through this property.
    /// </summary>
    bool AreMultipleItemsSelected { get;  }

    ContextMenu CreateMultiSelectContextMenu();

    ContextMenu DefaultMenu { get; }

    bool IsLivingAtlasInitialized { get; set; }
  }
}
