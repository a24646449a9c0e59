using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Resources = ArcGIS.Desktop.Internal.Layouts.Properties.Resources;
using Settings = ArcGIS.Desktop.Internal.Layouts.Properties.Settings;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// The layouts module as the core sees it (the user's layout settings and the engine's default
  /// symbols, layout items' metadata) and as the element commands use it (the element clipboard,
  /// the layouts by path).
  /// </summary>
  public sealed partial class LayoutsModule
  {
    /// <summary>The element in the active view whose text is being edited in place, or null.</summary>
    internal static Element InlineEditElement { get; set; }

    private static LayoutInsertDefaults _insertDefaults;

    /// <summary>
    /// What new elements take (the project's default text, symbols and styles, the map of the next
    /// map frame); null until the engine's default symbol service is found.
    /// </summary>
    internal static LayoutInsertDefaults InsertDefaults
    {
      get
      {
        if (_insertDefaults == null && DefaultSymbolService != null)
          _insertDefaults = new LayoutInsertDefaults(DefaultSymbolService);
        return _insertDefaults;
      }
    }

    /// <summary>Finds the project's insert defaults (on the CIM thread, where the service is found).</summary>
    internal Task LoadProjectSettingsAsync() => QueuedTask.Run(() => InsertDefaults);

    /// <summary>Shows the element pane (the properties of the selected elements and their parts).</summary>
    internal static void ShowElementDockPane() =>
      ArcGIS.Desktop.Framework.FrameworkApplication.DockPaneManager.Find(Constants.ElementDockPane)?.Activate();

    /// <summary>The select tool's double click on the selection shows the element pane for it; with nothing selected it does nothing.</summary>
    internal static void DoubleClickElement()
    {
      if ((ActiveElementView?.ElementContainerInternal?.SelectedElementNames?.Length ?? 0) > 0)
        ShowElementDockPane();
    }

    #region ILayoutSettingsInternal

    bool ILayoutSettingsInternal.LastToolActive
    {
      get => Settings.Default.LastToolActive;
      set => Settings.Default.LastToolActive = value;
    }

    bool ILayoutSettingsInternal.WarnAboutAssociatedSurrounds
    {
      get => Settings.Default.WarnAboutAssociatedSurrounds;
      set => Settings.Default.WarnAboutAssociatedSurrounds = value;
    }

    string ILayoutSettingsInternal.ReportCustomTemplatePath
    {
      get => Settings.Default.ReportCustomTemplatePath;
      set => Settings.Default.ReportCustomTemplatePath = value;
    }

    string ILayoutSettingsInternal.GuideColorXml => Settings.Default.GuideColorXml;

    void ILayoutSettingsInternal.SetGuideColor(string guideColorXml) => Settings.Default.GuideColorXml = guideColorXml;

    /// <summary>The color of new guides, as the user's guide color setting holds it.</summary>
    CIMColor ILayoutSettingsInternal.DefaultGuideColor
    {
      get
      {
        var xml = Settings.Default.GuideColorXml;
        return string.IsNullOrEmpty(xml) ? null : ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(xml) as CIMColor;
      }
    }

    // Kept for the session: where new layouts' templates are looked for, where the user's export
    // presets are kept, and whether elements are scaled with the page when its size changes.
    private string _layoutTemplatePath;
    private string _exportPresetsPath;
    private bool _resizeElements;

    string ILayoutSettingsInternal.LayoutTemplatePath
    {
      get => _layoutTemplatePath;
      set => _layoutTemplatePath = value;
    }

    string ILayoutSettingsInternal.ExportPresetsPath
    {
      get => _exportPresetsPath;
      set => _exportPresetsPath = value;
    }

    bool ILayoutSettingsInternal.ResizeElements
    {
      get => _resizeElements;
      set => _resizeElements = value;
    }

    // The default symbols of new elements are the engine's: read from and written to its default symbol service.

    string ILayoutSettingsInternal.DefaultPointSymbolXml
    {
      get => DefaultSymbolService?.GetDefaultPointSymbol();
      set => DefaultSymbolService?.SetDefaultPointSymbol(value);
    }

    string ILayoutSettingsInternal.DefaultLineSymbolXml
    {
      get => DefaultSymbolService?.GetDefaultLineSymbol();
      set => DefaultSymbolService?.SetDefaultLineSymbol(value);
    }

    string ILayoutSettingsInternal.DefaultPolygonSymbolXml
    {
      get => DefaultSymbolService?.GetDefaultPolygonSymbol();
      set => DefaultSymbolService?.SetDefaultPolygonSymbol(value);
    }

    string ILayoutSettingsInternal.DefaultTextSymbolXml
    {
      get => DefaultSymbolService?.GetDefaultTextSymbol();
      set => DefaultSymbolService?.SetDefaultTextSymbol(value);
    }

    /// <summary>The numbers of report pages that a preview may show.</summary>
    List<int> ILayoutSettingsInternal.ValidListofOfNumPreviewPages => new List<int> { 1, 5, 10, 25, 50 };

    int ILayoutSettingsInternal.NumPreviewPages
    {
      get => Settings.Default.ReportPreviewPageNumber;
      set => Settings.Default.ReportPreviewPageNumber = value;
    }

    void ILayoutSettingsInternal.Commit() => Settings.Default.Save();

    #endregion

    #region IArcGISModuleMetadata

    /// <summary>The active layout view's layout has metadata to view.</summary>
    bool IArcGISModuleMetadata.GetCanViewMetadata() => LayoutView.Active?.Layout != null;

    /// <summary>The active layout's project item alone (a layout has no container item above it).</summary>
    IList IArcGISModuleMetadata.GetSelectedItemAndAncestors()
    {
      var items = new List<Item>();
      var item = ((IArcGISModuleMetadata)this).GetSelectedItem();
      if (item != null)
        items.Add(item);
      return items;
    }

    /// <summary>The project item of the active layout view's layout, or null.</summary>
    Item IArcGISModuleMetadata.GetSelectedItem()
    {
      var uri = LayoutView.Active?.Layout?.URI;
      return uri == null ? null : Project.Current?.FindItem(uri);
    }

    #endregion

    #region IInternalLayoutsModule

    Task<Layout> IInternalLayoutsModule.GetLayoutAsync(string layoutPath, Progressor progressor) =>
      QueuedTask.Run(() => GetLayout(layoutPath), progressor ?? Progressor.None);

    Task IInternalLayoutsModule.RemoveLayoutAsync(string layoutPath, Progressor progressor) =>
      LayoutUtil.MakeBasicServiceCall(() => LayoutService.RemoveLayout(InternalProjectExtensions.GetID(Project.Current), layoutPath, false), progressor ?? Progressor.None);

    LayoutViewInternal IInternalLayoutsModule.GetInternalLayoutView(LayoutView layoutView) => layoutView?.LayoutViewInternal;

    #endregion

    #region Element clipboard

    /// <summary>The definitions of the copied elements, with the container they were copied from.</summary>
    private static (string ContainerURI, CIMElement[] Elements) _clipboard;

    /// <summary>
    /// Copies the elements of those names of the container (the selected elements of the active
    /// element view by default): their definitions as the engine holds them.
    /// </summary>
    internal static Task CopyElementsAsync(IElementContainer container = null, string[] elementNames = null) =>
      QueuedTask.Run(() =>
      {
        container ??= ActiveElementView?.ElementContainer;
        elementNames ??= (container as IElementContainerInternal)?.SelectedElementNames;
        if (container == null || elementNames == null || elementNames.Length == 0)
          return;
        var definitions = Element.GetDefinitions(container, elementNames)?.Where(e => e != null).ToArray();
        if (definitions?.Any() == true)
          _clipboard = ((container as IElementContainerInternal)?.URI, definitions);
      });

    /// <summary>Pastes the copied elements into the active element view's container, as one undoable insert.</summary>
    internal static Task PasteElementsAsync() =>
      QueuedTask.Run(() =>
      {
        var container = ActiveElementView?.ElementContainer;
        var elements = _clipboard.Elements;
        if (container == null || elements == null || elements.Length == 0)
          return;
        // Each paste inserts copies, so the copied definitions stay for the next one.
        var copies = elements.Select(e => ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(e)) as CIMElement).ToArray();
        var name = copies.Length == 1 ? Resources.OperationPasteElementName : Resources.OperationPasteElementsName;
        (container as IElementContainerInternal)?.OperationManager.Do(new InsertElementsOperation(container, copies, null, name));
      });

    private static Task DeleteSelectedElementsAsync() =>
      QueuedTask.Run(() =>
      {
        var container = ActiveElementView?.ElementContainer;
        var selected = container?.GetSelectedElements()?.OfType<Element>().ToArray();
        if (selected == null || selected.Length == 0)
          return;
        (container as IElementContainerInternal)?.OperationManager.Do(new DeleteElementsOperation(selected));
      });

    private static bool HasSelectedElements => ActiveElementView?.ElementContainer?.GetSelectedElements()?.Any() == true;

    Task<bool> IElementClipboard.CanCopyAsync() => Task.FromResult(HasSelectedElements);

    Task IElementClipboard.CopyAsync() => CopyElementsAsync();

    Task<bool> IElementClipboard.CanCutAsync() => Task.FromResult(HasSelectedElements);

    async Task IElementClipboard.CutAsync()
    {
      await CopyElementsAsync();
      await DeleteSelectedElementsAsync();
    }

    Task<bool> IElementClipboard.CanPasteAsync() => Task.FromResult(_clipboard.Elements?.Any() == true && ActiveElementView?.ElementContainer != null);

    Task IElementClipboard.PasteAsync() => PasteElementsAsync();

    Task<bool> IElementClipboard.CanPasteSpecialAsync() => Task.FromResult(_clipboard.Elements?.Any() == true && ActiveElementView?.ElementContainer != null);

    Task IElementClipboard.PasteSpecialAsync() => PasteElementsAsync();

    Task<bool> IElementClipboard.CanDeleteAsync() => Task.FromResult(HasSelectedElements);

    Task IElementClipboard.DeleteAsync() => DeleteSelectedElementsAsync();

    #endregion
  }
}
