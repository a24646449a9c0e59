using ArcGIS.Desktop.Internal.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Events;
using System.Windows.Interop;
using ArcGIS.Desktop.Core.Events;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Core.Metadata;
using System.Security.AccessControl;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Internal.CIM;
using System.Windows;

namespace ArcGIS.Desktop.Core
{
  internal class ContentsDockPaneViewModel : DockPane, IContentsHost
  {
    #region Private Fields

    /// <summary>
    /// Null when the active pane is not a contents provider or is not ready; assign it through the
    /// Contents property so the caption handler stays balanced.
    /// </summary>
    private Contents _contents;
    /// <summary>
    /// Restored whenever the contents change or the hosted view model clears its CaptionOverride.
    /// </summary>
    private readonly string _defaultCaption;
    /// <summary>
    /// Looked up lazily on activation; if the module is not found it stays null and the lookup is
    /// retried on the next activation.
    /// </summary>
    private IArcGISMetadata _metadataModule;
    /// <summary>
    /// Tracks the paste target taken from SelectedItem and serves paste when the hosted view model
    /// offers no clipboard operations of its own.
    /// </summary>
    private CopyPasteHelper _copyPasteHelper = new CopyPasteHelper();
    #endregion

    internal ContentsDockPaneViewModel()
    {
      // Every active pane change re-evaluates which contents this pane shows.
      ActivePaneChangedEvent.Subscribe(ActivePaneChanged, false);
      // Read before SetContent runs, because the Contents setter overwrites Caption.
      _defaultCaption = this.Caption;

      //set initial content
      SetContent(FrameworkApplication.Panes.ActivePane as IContentsProvider);
    }

    /// <summary>
    /// Assigning the same instance does nothing. Otherwise the caption is reset, the handler is
    /// detached from the old view model before one is attached to the new one, so only the current
    /// view model drives the caption, and a non-empty CaptionOverride on the new view model takes
    /// effect at once.
    /// </summary>
    public Contents Contents
    {
      get { return _contents; }
      set
      {
        // ReSharper disable once ArrangeThisQualifier
        if (_contents == value)
          return;

        this.Caption = _defaultCaption;
        if (_contents != null)
        {
          if (((_contents.ContentsViewModel as INotifyPropertyChanged) is INotifyPropertyChanged nc))
            nc.PropertyChanged -= ContentsControlPropertyChanged;
        }
        _contents = value;
        NotifyPropertyChanged(() => Contents);
        if(_contents != null)
        {
          if ((_contents.ContentsViewModel as IContentsControl is IContentsControl content) && !string.IsNullOrEmpty(content.CaptionOverride))
          {
            this.Caption = content.CaptionOverride;
          }
          if (((_contents.ContentsViewModel as INotifyPropertyChanged) is INotifyPropertyChanged nc))
            nc.PropertyChanged += ContentsControlPropertyChanged;
        }
      }
    }
    /// <summary>
    /// Only CaptionOverride changes matter; a null or empty override restores the default caption.
    /// </summary>
    private void ContentsControlPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (sender is IContentsControl cc && e.PropertyName == nameof(cc.CaptionOverride))
      {
        this.Caption = string.IsNullOrEmpty(cc.CaptionOverride) ? _defaultCaption : cc.CaptionOverride;
      }
    }
    private void ActivePaneChanged(PaneEventArgs obj)
    {
      SetContent(FrameworkApplication.Panes.ActivePane as IContentsProvider);
    }

    /// <summary>
    /// Used by UpdateCopyPasteStatus as the source of the paste target.
    /// </summary>
    internal ItemBaseVM SelectedItem { get; set; }

    /// <summary>
    /// One-shot retry: it unsubscribes itself after calling SetContent, which subscribes again if
    /// the provider is still not ready.
    /// </summary>
    private void ActivePaneInitialized(ActivePaneInitializedEventArgs obj)
    {
      SetContent(FrameworkApplication.Panes.ActivePane as IContentsProvider);
      ActivePaneInitializedEvent.Unsubscribe(ActivePaneInitialized);
    }

    /// <summary>
    /// Notifications for panes other than the active one are ignored, and the handler stays
    /// subscribed until the active pane reports ready.
    /// </summary>
    private void PaneContentsReady(PaneContentsReadyEventArgs obj)
    {
      if (obj.Pane != FrameworkApplication.Panes.ActivePane)
        return;
      SetContent(obj.Pane as IContentsProvider);
      PaneContentsReadyEvent.Unsubscribe(PaneContentsReady);
    }

    /// <summary>
    /// Exposes the current contents' operation manager, or null when there are no contents.
    /// </summary>
    public override OperationManager OperationManager
    {
      get
      {
        return _contents == null ? null : _contents.OperationManager;
      }
    }

    /// <summary>
    /// Filled by AddSelectedItem and emptied by ClearSelection; duplicates are not filtered.
    /// </summary>
    private IList<Item> _selectItems = new List<Item>();
    public IEnumerable<Item> SelectedItems => _selectItems;
    public int SelectionCount => _selectItems.Count;

    /// <summary>
    /// Activation re-syncs the contents with the active pane and refreshes the paste target. The
    /// metadata notification runs on both activation and deactivation, but only while that
    /// framework state is set.
    /// </summary>
    protected override internal void OnActivate(bool active)
    {
      //make sure the right contents is there
      if (active)
      {
        SetContent(FrameworkApplication.Panes.ActivePane as IContentsProvider);
        UpdateCopyPasteStatus();
      }

      //notify the metadata module that an items metadata might be needed
      if (FrameworkApplication.State.Contains("esri_core_resourcesPane"))
      {
        if (_metadataModule == null)
          _metadataModule = FrameworkApplication.FindModule("esri_metadata_module") as IArcGISMetadata;
        _metadataModule?.OnActiveViewChanged();
      }
    }

    /// <summary>
    /// Does nothing when no item is selected, so the helper keeps its previous paste target.
    /// </summary>
    internal void UpdateCopyPasteStatus()
    {
      if (SelectedItem != null)
      {
        _copyPasteHelper.UpdatePasteTarget(SelectedItem.GraphItem);
      }
    }

    protected override internal void OnUpdate()
    {
      base.OnUpdate();

      // True while a modal dialog is running on this thread.
      bool inThreadModalDialog = ComponentDispatcher.IsThreadModal;

      // The contents are made read-only while the application is busy, except while a modal dialog
      // is open. Because this runs on every update, the read-only flag follows the busy state.
      if (FrameworkApplication.IsBusy && !inThreadModalDialog)
      {
        if ((_contents != null) && (_contents.ContentsViewModel is IContentsControl))
        {
          (_contents.ContentsViewModel as IContentsControl).ReadOnly = true;
        }
      }
      else
      {
        if ((_contents != null) && (_contents.ContentsViewModel is IContentsControl))
        {
          (_contents.ContentsViewModel as IContentsControl).ReadOnly = false;
        }
      }
    }


    /// <summary>
    /// A null provider clears the contents. A provider that is not ready, or has no contents, also
    /// clears them and subscribes both retry handlers; each handler removes only its own
    /// subscription.
    /// </summary>
    private void SetContent(IContentsProvider provider)
    {
      if (provider == null)
      {
        this.Contents = null;
        return;
      }

      if (!provider.ContentsReady ||
          provider.Contents == null)
      {
        this.Contents = null;
        PaneContentsReadyEvent.Subscribe(PaneContentsReady, false);
        ActivePaneInitializedEvent.Subscribe(ActivePaneInitialized, false);
        return;
      }

      this.Contents = provider.Contents;
    }

    /// <summary>
    /// True only when the view's DataContext is a ProjectTOCVM, which the command methods rely on
    /// when they cast it without a null check.
    /// </summary>
    private bool IsProjectTOC()
    {
      if (this.Contents != null)
      {
        if (this.Contents.ContentsView != null && 
            this.Contents.ContentsView.DataContext is ProjectPaneVM.ProjectTOCVM)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Order here is TOC, then ProjectPaneVM, then IContentsPaneClipboardOps2, then base;
    /// ProjectPaneVM is checked before the interface, unlike the other methods.
    /// </summary>
    protected override internal Task<bool> CanCopyPathAsync()
    {
      if (this.Contents != null)
      {
        if (this.IsProjectTOC())
        {
          return Task.FromResult((this.Contents.ContentsView.DataContext as ProjectPaneVM.ProjectTOCVM).CanCopyPath());
        }

        if (this.Contents.ContentsViewModel is ProjectPaneVM)
        {
          return (this.Contents.ContentsViewModel as ProjectPaneVM).CanCopyPathAsync();
        }

        if (this.Contents.ContentsViewModel is IContentsPaneClipboardOps2 ops2)
        {
          return ops2.CanCopyPathAsync();
        }

      }
      return base.CanCopyPathAsync();
    }

    /// <summary>
    /// Order is TOC, then IContentsPaneClipboardOps, then ProjectPaneVM, then base; the interface
    /// takes precedence over ProjectPaneVM.
    /// </summary>
    protected override internal Task<bool> CanCopyAsync()
    {
      if (this.Contents != null)
      {
        if (this.IsProjectTOC())
        {
          return Task.FromResult((this.Contents.ContentsView.DataContext as ProjectPaneVM.ProjectTOCVM).CanCopy());
        }
        else
        {
          var ops = this.Contents.ContentsViewModel as IContentsPaneClipboardOps;
          if(ops != null)
            return ops.CanCopyAsync();

          if (this.Contents.ContentsViewModel is ProjectPaneVM)
          {
            return (this.Contents.ContentsViewModel as ProjectPaneVM).CanCopyAsync();
          }
        }
      }
      return base.CanCopyAsync();
    }

    protected override internal Task<bool> CanCutAsync()
    {
      if (this.Contents != null)
      {
        if (this.IsProjectTOC())
        {
          return Task.FromResult((this.Contents.ContentsView.DataContext as ProjectPaneVM.ProjectTOCVM).CanCut());
        }
        else
        {
          var ops = this.Contents.ContentsViewModel as IContentsPaneClipboardOps;
          if (ops != null)
            return ops.CanCutAsync();
          if (this.Contents.ContentsViewModel is ProjectPaneVM)
          {
            return (this.Contents.ContentsViewModel as ProjectPaneVM).CanCutAsync();
          }
        }
      }
      return base.CanCutAsync();
    }
    protected override internal Task<bool> CanDeleteAsync()
    {
      if (this.Contents != null)
      {
        if (this.IsProjectTOC())
        {
          return Task.FromResult((this.Contents.ContentsView.DataContext as ProjectPaneVM.ProjectTOCVM).CanDelete());
        }
        else
        {
          var ops = this.Contents.ContentsViewModel as IContentsPaneClipboardOps;
          if (ops != null)
            return ops.CanDeleteAsync();
          if (this.Contents.ContentsViewModel is ProjectPaneVM)
          {
            return (this.Contents.ContentsViewModel as ProjectPaneVM).CanDeleteAsync();
          }
        }
      }
      return base.CanDeleteAsync();
    }

    /// <summary>
    /// When neither the interface nor ProjectPaneVM applies, the answer comes from the helper's
    /// CanPasteItem, so base is used only when there are no contents.
    /// </summary>
    protected override internal Task<bool> CanPasteAsync()
    {
      if (this.Contents != null)
      {
        if (this.IsProjectTOC())
        {
          return Task.FromResult((this.Contents.ContentsView.DataContext as ProjectPaneVM.ProjectTOCVM).CanPaste());
        }
        else
        {
          var ops = this.Contents.ContentsViewModel as IContentsPaneClipboardOps;
          if (ops != null)
            return ops.CanPasteAsync();
          if (this.Contents.ContentsViewModel is ProjectPaneVM)
          {
            return (this.Contents.ContentsViewModel as ProjectPaneVM).CanPasteAsync();
          }
          return Task.FromResult(_copyPasteHelper.CanPasteItem);
        }
      }
      return base.CanPasteAsync();
    }

    /// <summary>
    /// There is no ProjectPaneVM branch here; any view model without the interface falls back to
    /// base.
    /// </summary>
    protected override internal Task<bool> CanPasteSpecialAsync()
    {
      if (this.Contents != null)
      {
        if (this.IsProjectTOC())
        {
          return Task.FromResult((this.Contents.ContentsView.DataContext as ProjectPaneVM.ProjectTOCVM).CanPasteSpecial());
        }
        else
        {
          var ops = this.Contents.ContentsViewModel as IContentsPaneClipboardOps;
          if (ops != null)
            return ops.CanPasteSpecialAsync();
        }
      }
      return base.CanPasteSpecialAsync();
    }


    protected override internal Task<bool> CanDuplicateAsync()
    {
      if (this.Contents != null)
      {
        if (this.IsProjectTOC())
        {
          return Task.FromResult((this.Contents.ContentsView.DataContext as ProjectPaneVM.ProjectTOCVM).CanDuplicate());
        }
        else
        {
          var ops = this.Contents.ContentsViewModel as IContentsPaneClipboardOps;
          if (ops != null)
            return ops.CanDuplicateAsync();
          if (this.Contents.ContentsViewModel is ProjectPaneVM)
          {
            return (this.Contents.ContentsViewModel as ProjectPaneVM).CanDuplicateAsync();
          }
        }
      }
      return base.CanDuplicateAsync();
    }


    /// <summary>
    /// IContentsPaneClipboardOps2 is checked before ProjectPaneVM, the reverse of the order in
    /// CanCopyPathAsync.
    /// </summary>
    protected override internal Task<string> CopyPathAsync()
    {
      if (this.Contents != null)
      {
        if (this.IsProjectTOC())
        {
          return ((Contents.ContentsView.DataContext as ProjectPaneVM.ProjectTOCVM).CopyPathAsync());
        }
        else
        {
          var ops = this.Contents.ContentsViewModel as IContentsPaneClipboardOps2;
          if (ops != null)
            return ops.CopyPathAsync();

          if (this.Contents.ContentsViewModel is ProjectPaneVM)
          {
            return ((Contents.ContentsViewModel as ProjectPaneVM).CopyPathAsync());
          }
        }
      }
      return base.CopyPathAsync();
    }

    protected override internal Task CopyAsync()
    {
      if (this.Contents != null)
      {
        if (this.IsProjectTOC())
        {
          return ((Contents.ContentsView.DataContext as ProjectPaneVM.ProjectTOCVM).CopyAsync());
        }
        else
        {
          var ops = this.Contents.ContentsViewModel as IContentsPaneClipboardOps;
          if (ops != null)
            return ops.CopyAsync();

          if (this.Contents.ContentsViewModel is ProjectPaneVM)
          {
            return ((Contents.ContentsViewModel as ProjectPaneVM).CopyAsync());
          }
        }
      }
      return base.CopyAsync();
    }

    protected override internal Task CutAsync()
    {
      if (this.Contents != null)
      {
        if (this.IsProjectTOC())
        {
          return (Contents.ContentsView.DataContext as ProjectPaneVM.ProjectTOCVM)?.CutAsync();
        }
        else
        {
          var ops = this.Contents.ContentsViewModel as IContentsPaneClipboardOps;
          if (ops != null)
            return ops.CutAsync();

          if (this.Contents.ContentsViewModel is ProjectPaneVM)
          {
            return ((Contents.ContentsViewModel as ProjectPaneVM).CutAsync());
          }
        }
      }
      return base.CutAsync();
    }
    protected override internal Task DeleteAsync()
    {
      if (this.Contents != null)
      {
        if (this.IsProjectTOC())
        {
          return ((Contents.ContentsView.DataContext as ProjectPaneVM.ProjectTOCVM).DeleteAsync());
        }
        else
        {
          var ops = this.Contents.ContentsViewModel as IContentsPaneClipboardOps;
          if (ops != null)
            return ops.DeleteAsync();

          if (this.Contents.ContentsViewModel is ProjectPaneVM)
          {
            return ((Contents.ContentsViewModel as ProjectPaneVM).DeleteAsync());
          }
        }
      }
      return base.DeleteAsync();
    }

    /// <summary>
    /// Same order as the other commands, except that the final fallback pastes the ProxyClipboard
    /// items through the helper instead of calling base.
    /// </summary>
    protected override internal Task PasteAsync()
    {
      if (this.Contents != null)
      {
        if (this.IsProjectTOC())
        {
          return ((Contents.ContentsView.DataContext as ProjectPaneVM.ProjectTOCVM).PasteAsync());
        }
        else
        {
          var ops = this.Contents.ContentsViewModel as IContentsPaneClipboardOps;
          if (ops != null)
            return ops.PasteAsync();

          if (this.Contents.ContentsViewModel is ProjectPaneVM)
          {
            return ((Contents.ContentsViewModel as ProjectPaneVM).PasteAsync());
          }

          //check the proxy clipboard first
          var items = ProxyClipboard.Get();
          return _copyPasteHelper.PasteAsync(items);
        }
      }
      return base.PasteAsync();
    }

    protected override internal Task DuplicateAsync()
    {
      if (this.Contents != null)
      {
        if (this.IsProjectTOC())
        {
          return ((Contents.ContentsView.DataContext as ProjectPaneVM.ProjectTOCVM).DuplicateAsync());
        }
        else
        {
          var ops = this.Contents.ContentsViewModel as IContentsPaneClipboardOps;
          if (ops != null)
            return ops.DuplicateAsync();

          if (this.Contents.ContentsViewModel is ProjectPaneVM)
          {
            return ((Contents.ContentsViewModel as ProjectPaneVM).DuplicateAsync());
          }
        }
      }
      return base.DuplicateAsync();
    }
    /// <summary>
    /// Only the clipboard-ops interface is consulted; there are no TOC or ProjectPaneVM branches.
    /// </summary>
    protected override internal Task PasteSpecialAsync()
    {
      if (this.Contents != null)
      {
        var ops = this.Contents.ContentsViewModel as IContentsPaneClipboardOps;
        if (ops != null)
          return ops.PasteSpecialAsync();
      }
      return base.PasteSpecialAsync();
    }

    /// <summary>
    /// The item is skipped if the view model, its graph item or its cached item is null.
    /// </summary>
    internal void AddSelectedItem(ItemBaseVM itemVM)
    {
      var item = itemVM?.GraphItem?.CacheItem;
      if (item != null)
        _selectItems.Add(item);
    }

    /// <summary>
    /// Ignores its arguments and returns a completed task without changing the selection list.
    /// </summary>
    public Task SelectItemAsync(Item item, bool select, bool expand, Item container)
    {
      return Task.FromResult(0);
    }

    public void ClearSelection()
    {
      _selectItems.Clear();
    }

    /// <summary>
    /// Horizontal wheel input is forwarded only when the view is a ProjectTOC; otherwise it is
    /// ignored.
    /// </summary>
    public override void OnMouseHWheel(short xPos, short yPos, short keyState, short wheelDelta)
    {
      if (this.Contents?.ContentsView is ProjectTOC toc)
      {
        toc.OnMouseHWheel(xPos, yPos, keyState, wheelDelta);
      }
    }
  }
}
