/*
 * Shows the item picked in a project view in one of three tabs (details, preview or table),
 * selected by primaryNavigator. UpdateSelectedItem stores the item and root view model, drops any
 * old preview and calls Update, which after a delay fills _detailsViewContainer for the current
 * tab. The preview map and the table control are built on demand and kept between updates; the
 * preview is released when the item changes or the view unloads, and the table control only by
 * Unregister. The command classes find this view in the active pane and act on its preview map,
 * and the basemap checkbox switches a framework state that the constructor first turns on.
 */
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for ProjectViewCoreDetailsView.xaml
  /// </summary>
  internal partial class ProjectViewCoreDetailsView : UserControl
  {
    /// <summary>
    /// Static, so all instances share it: the basemap state is turned on only by the first instance
    /// built, and later ones leave the user's choice alone.
    /// </summary>
    static private bool _initShowBasemapState = false;

    private readonly uint _paneId;
    /// <summary>
    /// Created on the first Update with a 500 ms delay and reused for every later call.
    /// </summary>
    private DelayedInvoker m_invokerNavigate;
    private IArcGISMetadata _metadataModule;
    /// <summary>
    /// Created on the first table tab load and reused for later items; cleared only by Unregister.
    /// </summary>
    private FrameworkElement _tableControl;
    private Item _item;
    /// <summary>
    /// Fallback source of details when no item is set.
    /// </summary>
    private ItemBaseVM _rootVM = null;
    /// <summary>
    /// Built lazily by LoadPreviewTabContents and set back to null by DisposePreviewMap, so a null
    /// value means the next preview tab load builds a new one.
    /// </summary>
    IInternalMapPreview _previewMap = null;

    /// <summary>
    /// Gives the table control back to the editing module and clears the field, so the next table
    /// load creates a new control. The editing module must be loaded, since the cast result is used
    /// without a null check.
    /// </summary>
    internal void Unregister()
    {
      if (_tableControl != null)
      {
        (FrameworkApplication.FindModule("esri_editing_EditingModule") as IInternalEditingModule).TableControlAccess.UninitializeTableControlAsync(_tableControl);
        _tableControl = null;
      }
    }

    public Item ItemInfo
    {
      get { return _item; }
    }

    public IInternalMapPreview PreviewMap
    {
      get { return _previewMap; }
    }

    /// <summary>
    /// The headers are added in the order details, preview, table, and Update chooses what to load
    /// by SelectedIndex 0, 1 or 2, so reordering them changes which content each tab gets.
    /// </summary>
    public ProjectViewCoreDetailsView(uint paneId, ItemBaseVM rootVM)
    {
      if (!_initShowBasemapState)
      {
        FrameworkApplication.State.Activate("esri_core_previewShowBasemapState");
        _initShowBasemapState = true;
      }

      InitializeComponent();

      _paneId = paneId;
      _rootVM = rootVM;
      primaryNavigator.Items.Add(new PanelHeader { Text = ArcGIS.Desktop.Internal.Core.Properties.Resources.ItemDetails_Details, ID = "ItemDetails_Details" });
      primaryNavigator.Items.Add(new PanelHeader { Text = ArcGIS.Desktop.Internal.Core.Properties.Resources.ItemDetails_Preview, ID = "ItemDetails_Preview" });
      primaryNavigator.Items.Add(new PanelHeader { Text = ArcGIS.Desktop.Internal.Core.Properties.Resources.ItemDetails_Table, ID = "ItemDetails_Table" });

      this.Unloaded += ProjectViewCoreDetailsView_Unloaded;
      primaryNavigator.SelectedIndex = 0;
    }

    /// <summary>
    /// The old preview is disposed first so the preview tab builds a new map for the new item
    /// instead of showing the previous one.
    /// </summary>
    internal void UpdateSelectedItem(Item item, ItemBaseVM rootVM)
    {
      _item = item;
      _rootVM = rootVM;
      this.DisposePreviewMap();
      this.Update();
    }

    /// <summary>
    /// All the work runs inside the delayed call, so the tab content reflects the fields and
    /// SelectedIndex as they are when the call runs.
    /// </summary>
    private void Update()
    {
      if (m_invokerNavigate == null)
      {
        // gain a bit of time for the pane to expand
        m_invokerNavigate = new DelayedInvoker(500);
      }

      m_invokerNavigate.Invoke(() =>
      {
        if (_item is IProjectItemSelected itemSelected)
          itemSelected.Selected();

        // Cleared first so that a branch which sets nothing, such as details with no open project,
        // leaves an empty pane instead of the previous tab's content.
        _detailsViewContainer.Content = null;

        if (primaryNavigator.SelectedIndex == 0)
        {
          if (this._item != null)
          {

            // With no item, the details come from the root view model; with neither set, the
            // container stays empty.
            LoadMetadataDetails(_item.ItemInfoValue);
          }
          else if (this._rootVM != null)
          {
            ItemInfoValue ipi = new ItemInfoValue();
            // When the root has no cached graph item, a minimal value is built from its name and
            // type ID with the project path as catalog path; otherwise the cached value is used as
            // is.
            if ((this._rootVM.GraphItem == null) || (this._rootVM.GraphItem.CacheItem == null))
            {
              ipi.name = this._rootVM.Name;
              ipi.typeID = this._rootVM.ItemTypeID;
              ipi.catalogPath = CoreModule.CurrentProject.Path;
            }
            else
            {
              ipi = this._rootVM.GraphItem.CacheItem.ItemInfoValue;
            }
            LoadMetadataDetails(ipi);
          }
          // The preview-selected state is turned on only for the preview tab and off for the other
          // two.
          EnablePreviewSelectedState(false);
        }
        else if (primaryNavigator.SelectedIndex == 1)
        {
          LoadPreviewTabContents();
          EnablePreviewSelectedState(true);
        }
        else
        {
          LoadTableContents();
          EnablePreviewSelectedState(false);
        }
      });
    }
    private void OnPrimaryNavigator_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      this.Update();
    }

    /// <summary>
    /// Looked up on first use; if the module is not found the field stays null and the lookup runs
    /// again on the next access.
    /// </summary>
    private IArcGISMetadata MetadataModule
    {
      get
      {
        if (_metadataModule == null)
        {
          _metadataModule = FrameworkApplication.FindModule("esri_metadata_module") as IArcGISMetadata;
        }
        return _metadataModule;
      }
    }

    /// <summary>
    /// Returns without touching the container when no project is open; if the metadata module is
    /// missing, the container is set to null.
    /// </summary>
    internal void LoadMetadataDetails(ItemInfoValue iiv)
    {
      FrameworkElement elem = null;

      var project = Project.Current;
      if (project is null)
        return;

      if (MetadataModule != null)
      {
        var catalogPath = iiv.catalogPath;
        if (string.IsNullOrEmpty(catalogPath))
        {
          // An empty catalog path is replaced by the project path only for this one type ID; other
          // types keep the empty path.
          if (this._item?.TypeID == "elravo_place_project")
            catalogPath = project.Path;
        }

        elem = MetadataModule.GetMetadataDetailsPane(catalogPath, iiv, iiv.type, _paneId);
      }
      _detailsViewContainer.Content = elem;
    }

    internal void NavigationReset()
    {
      if (MetadataModule != null)
        MetadataModule.NavigationReset();
    }

    /// <summary>
    /// Builds the preview at most once per item: a preview is created only when the item type's
    /// traits report preview support. A creation exception becomes the shown error text;
    /// unsupported types leave errorText empty, so the default message appears.
    /// </summary>
    private void LoadPreviewTabContents()
    {
      if (_item == null)
      {
        _detailsViewContainer.Content = GetPreviewErrorTextBlock();
        return;
      }

      var errorText = string.Empty;

      // check the trait : 'Traits[_item].Capabilities.PreviewSupported == false'
      if (_previewMap == null)
      {
        var supports = ItemTraits.GetTraits(_item.TypeID).Capabilities.PreviewSupported;
        if (supports == true)
        {
          var mappingItemInfo = CoreModule.Current.MappingItemInfo;
          try
          {
            _previewMap = mappingItemInfo.CreatePreview(_item);
          }
          catch (Exception ex)
          {
            errorText = ex.Message;
            _previewMap = null;
          }
        }
      }

      if (_previewMap != null)
      {
        _detailsViewContainer.Content = _previewMap;
      }
      else
      {
        // Called even though the field is already null here, which keeps the failure path leaving
        // no preview behind.
        this.DisposePreviewMap();
        _detailsViewContainer.Content = GetPreviewErrorTextBlock(errorText);
      }
    }

    /// <summary>
    /// Turning it on needs both a true argument and a live preview, so a preview tab whose preview
    /// failed still turns the state off.
    /// </summary>
    internal void EnablePreviewSelectedState(bool enable)
    {
      // Activate/Deactivate Preview Selected State only when preview is showing
      if (enable && _previewMap != null)
        FrameworkApplication.State.Activate("esri_core_previewSelectedState");
      else
        FrameworkApplication.State.Deactivate("esri_core_previewSelectedState");
    }

    /// <summary>
    /// Releases the preview and tells the metadata module its details pane closed; the table
    /// control is left for Unregister.
    /// </summary>
    private void ProjectViewCoreDetailsView_Unloaded(object sender, RoutedEventArgs e)
    {
      DisposePreviewMap();
      if (MetadataModule != null)
        MetadataModule.OnDetailsPaneClosed();
    }

    /// <summary>
    /// Dispose is called only when the preview implements IDisposable, but the field is cleared in
    /// every case.
    /// </summary>
    private void DisposePreviewMap()
    {
      if (_previewMap != null && _previewMap is IDisposable drMap)
        drMap.Dispose();
      _previewMap = null;
    }

    /// <summary>
    /// A null or empty errorText shows the default cannot-preview message.
    /// </summary>
    private static TextBlock GetPreviewErrorTextBlock(string errorText = null)
    {
      TextBlock tb = new TextBlock
      {
        FontSize = 13.0,
        Margin = new Thickness(0, 123, 0, 0),
        HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
        Text = string.IsNullOrEmpty(errorText) ? ArcGIS.Desktop.Internal.Core.Properties.Resources.ItemDetails_CannotPreviewItem : errorText
      };
      return tb;
    }
    /// <summary>
    /// Same layout as the preview message, with the table-unsupported text as default.
    /// </summary>
    private static TextBlock GetTableErrorTextBlock(string errorText = null)
    {
      TextBlock tb = new TextBlock
      {
        FontSize = 13.0,
        Margin = new Thickness(0, 123, 0, 0),
        HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
        Text = string.IsNullOrEmpty(errorText) ? ArcGIS.Desktop.Internal.Core.Properties.Resources.ItemDetails_TableUnsupported : errorText
      };
      return tb;
    }

    /// <summary>
    /// Shows the unsupported message when there is no item, no editing module, or the item fails
    /// either the table-support check or the preview-support trait. Otherwise the control is
    /// created once and, on every call, updated asynchronously with the current item without
    /// awaiting the update.
    /// </summary>
    private void LoadTableContents()
    {
      IInternalEditingModule em = FrameworkApplication.FindModule("esri_editing_EditingModule") as IInternalEditingModule;

      if (_item == null || em == null || !em.TableControlAccess.IsTableItemSupported(_item) || !ItemTraits.GetTraits(_item.TypeID).Capabilities.PreviewSupported)
      {
        _detailsViewContainer.Content = GetTableErrorTextBlock();
        return;
      }

      string errorText = string.Empty;

      if (_tableControl == null)
      {
        _tableControl = em.TableControlAccess.CreateTableControl();
        _detailsViewContainer.Content = _tableControl;
      }

      em.TableControlAccess.UpdateTableControlAsync(_tableControl, _item);

      _detailsViewContainer.Content = _tableControl;
    }

    /// <summary>
    /// Forwards a horizontal wheel delta to the table control; the editing module must be loaded.
    /// </summary>
    internal void HScroll(short delta)
    {
      IInternalEditingModule em = FrameworkApplication.FindModule("esri_editing_EditingModule") as IInternalEditingModule;
      em.TableControlAccess.OnHWheel(_tableControl, delta);
    }
  }

  #region PreviewCommands

  /// <summary>
  /// Base class for all preview related commands.
  /// </summary>
  internal class CorePreviewItemCommand : ArcGIS.Desktop.Framework.Contracts.Button
  {
    /// <summary>
    /// Searches the active pane's visual tree and returns the view only when it has both an item
    /// and a preview map, so subclasses can use PreviewMap without null checks.
    /// </summary>
    internal static ProjectViewCoreDetailsView ActivePreview()
    {
      ProjectViewCoreDetailsView view = null;

      var activePane = FrameworkApplication.Panes.ActivePane;
      if (activePane != null)
      {
        view = CoreUtil.FindVisualChild<ProjectViewCoreDetailsView>((DependencyObject)activePane.Content);
      }

      return view is { ItemInfo: not null, PreviewMap: not null } ? view : null;
    }

    /// <summary>
    /// Does nothing when no active preview exists.
    /// </summary>
    protected internal override void OnClick()
    {
      var preview = ActivePreview();
      if (preview != null)
        OnClick(preview);
    }

    protected virtual void OnClick(ProjectViewCoreDetailsView view) { }
  }

  /// <summary>
  /// capture the preview thumbnail
  /// </summary>
  internal class CorePreviewItemCaptureThumbnail : CorePreviewItemCommand
  {
    protected override void OnClick(ProjectViewCoreDetailsView view)
    {
      // Thumbnail generation is started asynchronously and not awaited.
      if (view.PreviewMap != null && view.ItemInfo != null)
        ItemInfoHelper.GenerateThumbnailFromPreviewAsync(view.PreviewMap.GetViewerID(), view.ItemInfo.ItemInfoValue);
    }
  }

  /// <summary>
  /// zoom to selection
  /// </summary>
  internal class CorePreviewItemZoomToSelection : CorePreviewItemCommand
  {
    /// <summary>
    /// Disabled when built, and its click does nothing.
    /// </summary>
    public CorePreviewItemZoomToSelection()
    {
      Enabled = false;
    }

    protected override void OnClick(ProjectViewCoreDetailsView view)
    {
    }
  }

  /// <summary>
  /// zoom to full extent
  /// </summary>
  internal class CorePreviewItemZoomToFull : CorePreviewItemCommand
  {
    protected override void OnClick(ProjectViewCoreDetailsView view)
    {
      view.PreviewMap.ZoomToExtent();
    }
  }

  /// <summary>
  /// fixed zoom in
  /// </summary>
  internal class CorePreviewItemFixedZoomIn : CorePreviewItemCommand
  {
    protected override void OnClick(ProjectViewCoreDetailsView view)
    {
      view.PreviewMap.ZoomIn();
    }
  }
  /// <summary>
  /// fixed zoom out
  /// </summary>
  internal class CorePreviewItemFixedZoomOut : CorePreviewItemCommand
  {
    protected override void OnClick(ProjectViewCoreDetailsView view)
    {
      view.PreviewMap.ZoomOut();
    }
  }

  /// <summary>
  /// Show the previous extent
  /// </summary>
  internal class CorePreviewItemPrevExtent : CorePreviewItemCommand
  {
    protected override void OnClick(ProjectViewCoreDetailsView view)
    {
      view.PreviewMap.ZoomToPrevExtent();
    }
  }

  /// <summary>
  /// Show the next extent
  /// </summary>
  internal class CorePreviewItemNextExtent : CorePreviewItemCommand
  {
    protected override void OnClick(ProjectViewCoreDetailsView view)
    {
      view.PreviewMap.ZoomToNextExtent();
    }
  }

  /// <summary>
  /// Toggle to show the basemap
  /// </summary>
  internal class CorePreviewItemShowBasemapCheckBox : ArcGIS.Desktop.Framework.Contracts.CheckBox
  {
    public CorePreviewItemShowBasemapCheckBox()
    {
      // The initial check reflects the shared state, which the first details view turns on.
      IsChecked = FrameworkApplication.State.Contains("esri_core_previewShowBasemapState");
    }

    protected internal override void OnClick()
    {
      base.OnClick();

      // A null IsChecked counts as unchecked.
      if (IsChecked.HasValue && IsChecked.Value)
        FrameworkApplication.State.Activate("esri_core_previewShowBasemapState");
      else
        FrameworkApplication.State.Deactivate("esri_core_previewShowBasemapState");

      // The state is updated even when no preview is showing; the live map is changed only if one
      // exists.
      var preview = CorePreviewItemCommand.ActivePreview();
      preview?.PreviewMap.ShowBasemap(IsChecked.HasValue && IsChecked.Value);
    }
  }

  #endregion
}
