/*
 * Generic base for sub-pages that list items of type T through an ICollectionView. It holds the
 * flags views bind to (any items, current item, dependencies, edit and collection-change
 * permissions), refreshes them from the view and builds a warning or information message for a
 * locked or empty collection. Derived pages create ItemsView, call NavigateItemRefresh on
 * selection changes and override filtering, sorting and status. All flag setters except
 * HasAnyItems ignore writes in test mode.
 */
using System;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  internal abstract class SourceSettingsSubPageOfItemCollectionBase<T> : SourceSettingsSubPageBase, ISourceSettingsSubPageOfItemCollectionSupport, ISubPageOfItemCollectionSupport where T : ViewModelBase
  {
    #region Variables
    private bool _hasAnyItems;
    private bool _hasCurrentItem;
    private bool _currentItemHasDependencies;

    private bool _canEditItems;
    private bool _canChangeItemsCollection;
    #endregion

    #region Constructor

    protected SourceSettingsSubPageOfItemCollectionBase(SourceSettingsItemType itemType, SourceSettingsPropertyPage parentPage, string caption) : base(itemType, parentPage, caption)
    {
      // In test mode these setters return early, so both flags keep their default false.
      this.CanEditItems = true;
      this.CanChangeItemsCollection = true;
    }
    #endregion

    #region SubPage Functions

    /// <summary>
    /// Set by derived constructors and left null in test mode, hence the null checks below.
    /// </summary>
    public ICollectionView ItemsView { get; set; }

    public bool HasAnyItems
    {
      get { return this._hasAnyItems; }
      set
      {
        // Status is rebuilt only on an actual change, while the collection may change and the
        // parent page is initialized.
        if (this.SetProperty(ref this._hasAnyItems, value) && this.CanChangeItemsCollection && this.ParentPage.IsInitialized)
          this.UpdateStatus();
      }
    }
    public bool HasCurrentItem
    {
      get { return this._hasCurrentItem; }
      set
      {
        if (FrameworkApplication.TestMode)
          return;

        this.SetProperty(ref this._hasCurrentItem, value);
      }
    }
    public bool CurrentItemHasDependencies
    {
      get { return this._currentItemHasDependencies; }
      set
      {
        if (FrameworkApplication.TestMode)
          return;
        this.SetProperty(ref this._currentItemHasDependencies, value);
      }
    }

    public bool CanEditItems
    {
      get { return this._canEditItems; }
      set
      {
        if (FrameworkApplication.TestMode)
          return;
        this.SetProperty(ref this._canEditItems, value);
      }
    }

    public bool CanChangeItemsCollection
    {
      get { return this._canChangeItemsCollection; }
      set
      {
        if (FrameworkApplication.TestMode)
          return;
        this.SetProperty(ref this._canChangeItemsCollection, value);
      }
    }

    internal override void InitializeSubPage()
    {
      base.InitializeSubPage();
      // Runs after the base setup so the any-items flag reflects the view from the start.
      this.RefreshHasAnyItems();
    }
    #endregion

    #region Properties and Public Members
    internal virtual void RefreshHasAnyItems()
    {
      this.ItemsView?.Refresh();
      // A null view counts as empty.
      this.HasAnyItems = !(this.ItemsView?.IsEmpty ?? true);
    }

    protected int GetMatchingItemCount(Predicate<T> pred)
    {
      // Items are gathered through ItemsView as type T. A null predicate counts every item.
      var items = this.ItemsView.ConvertAll<T>().ToArray();
      if (pred != null)
        return items.Count(item => pred(item));
      else
        return items.Count();
    }
    internal virtual bool GetNavigateItemHasDependencies()
    {
      // Derived pages override this to report dependencies; here the current item never has any.
      return false;
    }

    internal virtual void NavigateItemRefresh()
    {
      // True only when the view's current item is a T, so null or another type clears both flags.
      this.HasCurrentItem = this.ItemsView?.CurrentItem is T;
      this.CurrentItemHasDependencies = this.HasCurrentItem && this.GetNavigateItemHasDependencies();
    }

    /// <summary>
    /// Moves the view to its current item again. Exceptions are discarded, but the flags are still
    /// refreshed afterward.
    /// </summary>
    internal virtual void NavigateItemReselect()
    {
      try
      {
        object currentItem = this.ItemsView?.CurrentItem;
        if (currentItem != null)
          this.ItemsView.SafeMoveCurrentToAlt(currentItem);
      }
      catch { }
      this.NavigateItemRefresh();
    }

    internal virtual void InitializeItemsViewSortGroupFilterDescriptions()
    {
      return;
    }
    #endregion

    #region Overrides

    internal override void UpdateStatus()
    {
      base.UpdateStatus();

      if (this.CanEditItems)
      {
        // A dataset used by opened layers, with the collection locked, yields a warning.
        if (!this.CanChangeItemsCollection && this.NetworkDatasetSchemaProps.IsUsedByOpenedLayers)
        {
          this.MessageLabel = Catalog.PropertyPages.NetworkDataset.Res.GeneralNetworkDatasetPropertyPageViewRes.NetworkDatasetWarning_UsedByLayersInOpenedMaps;
          this.MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning;
        }
        else if (this.CanChangeItemsCollection && !this.HasAnyItems && this.NetworkDatasetSchemaProps.IsSchemaUpdateUnrestricted)
        {
          switch (this.ItemType)
          {
            case SourceSettingsItemType.Source:
              this.MessageLabel = Res.SourceSettingsPropertyPageViewRes.NetworkDatasetInformation_NoSources;
              break;
            case SourceSettingsItemType.VerticalConnectivity:
              // For vertical connectivity the message appears only under the Fields policy;
              // otherwise the label is left as it was.
              if (NetworkDatasetSchemaProps.VerticalConnectivityPolicy == VerticalConnectivityPolicy.Fields)
                this.MessageLabel = Res.SourceSettingsPropertyPageViewRes.NetworkDatasetInformation_NoVerticalConnectivityPolicyFieldsSources;
              break;
            case SourceSettingsItemType.GroupConnectivity:
              this.MessageLabel = Res.SourceSettingsPropertyPageViewRes.NetworkDatasetInformation_NoGroupConnectivitySources;
              break;
            default:
              break;
          }

          // The type is set only when some text exists, so an empty label keeps its type.
          if (!string.IsNullOrWhiteSpace(this.MessageLabel))
            this.MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Information;
        }
      }

      // Shown whenever any level of the status produced text.
      this.ShowMessageLabel = !string.IsNullOrWhiteSpace(this.MessageLabel);
    }
    #endregion
  }
}
