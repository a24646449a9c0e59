/*
 * Runs the sources sub-page. It shows the parent page's network sources through a sorted, grouped
 * and filtered view, tracks the current source and offers a command that opens the parent's
 * add/remove sources dialog. InitializeSubPage resets edit permissions, rebuilds the status and
 * selects the first source. UninitializeSubPage detaches the view handler and the command. In test
 * mode neither the view nor the command is created.
 */
using System;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  internal sealed class SourceSettingsSourcesSubPage : SourceSettingsSubPageOfItemCollectionBase<NetworkSourceViewModel>
  {
    #region Variables

    /// <summary>
    /// Null in test mode, where the constructor does not create it.
    /// </summary>
    private readonly RelayCommand _addRemoveNetworkSourcesCmd;
    #endregion

    #region Constructor

    public SourceSettingsSourcesSubPage(SourceSettingsPropertyPage parentPage) : base(SourceSettingsItemType.Source, parentPage, SourceSettingsPropertyPageViewRes.SourcesSubPageHeaderWithAccessKey)
    {
      if (!FrameworkApplication.TestMode)
      {
        // Wraps the parent's NetworkSources collection; the filter and sort here leave the
        // collection unchanged.
        this.ItemsView = new System.Windows.Data.CollectionViewSource { Source = parentPage.NetworkSources }.View;
        this.ItemsView.CurrentChanged += NetworkSources_ItemsView_CurrentChanged;
        this.InitializeItemsViewSortGroupFilterDescriptions();

        this._addRemoveNetworkSourcesCmd = new RelayCommand(() =>
        {
          parentPage.ShowAddRemoveNetworkSourcesDialog();
        }, () =>
        {
          // Adding or removing sources is offered only when the collection may change.
          return CanChangeItemsCollection;
        });
      }
      // Runs in test mode too; with no view, the current item counts as absent.
      NavigateItemRefresh();
    }
    #endregion

    #region SubPage Functions
    internal override void ResetSubPageSchemaEditStatus()
    {
      this.CanEditItems = false;
      this.CanChangeItemsCollection = false;

      // Items are editable only when schema updates are unrestricted. The collection may change
      // only when items are editable and no layer in an opened map uses the dataset.
      this.CanEditItems = this.NetworkDatasetSchemaProps.IsSchemaUpdateUnrestricted;
      this.CanChangeItemsCollection = this.CanEditItems && !this.NetworkDatasetSchemaProps.IsUsedByOpenedLayers;

      // Reset status message
      this.ShowMessageLabel = false;

      // Rebuilds the status under the new permissions after the label was hidden.
      this.UpdateStatus();
    }

    internal override void InitializeSubPage()
    {
      base.InitializeSubPage();
      this.ResetSubPageSchemaEditStatus();
      // Runs last so the first source is selected with permissions and status already in place.
      this.NavigateInitialize();
    }

    internal override void UninitializeSubPage()
    {
      if (!FrameworkApplication.TestMode)
      {
        this.ItemsView.CurrentChanged -= NetworkSources_ItemsView_CurrentChanged;
        this._addRemoveNetworkSourcesCmd.Disconnect();
      }
    }

    #endregion

    #region Properties and Public Members

    public ICommand AddRemoveNetworkSourcesCmd { get { return this._addRemoveNetworkSourcesCmd; } }

    /// <summary>
    /// Selects the given source, or the first one when none is given. Any exception skips the
    /// refresh.
    /// </summary>
    internal void NavigateInitialize(NetworkSourceViewModel navigateItem = null)
    {
      try
      {
        if (!FrameworkApplication.TestMode)
        {
          if (navigateItem == null)
            this.ItemsView?.MoveCurrentToFirst();
          else
            this.ItemsView.SafeMoveCurrentTo(navigateItem);
          this.NavigateItemRefresh();
        }
      }
      catch { }
    }

    internal void NavigateTo(NetworkSourceViewModel navigateItem = null)
    {
      try
      {
        if (!FrameworkApplication.TestMode)
        {
          // Unlike NavigateInitialize, a null item is passed on as is rather than selecting the
          // first source.
          this.ItemsView.SafeMoveCurrentTo(navigateItem, true);
          this.NavigateItemRefresh();
        }
      }
      catch { }
    }
    #endregion

    #region Private Functions

    private void NetworkSources_ItemsView_CurrentChanged(object sender, EventArgs eargs)
    {
      this.NavigateItemRefresh();
    }
    #endregion

    #region Overrides

    internal override bool Item_Filter(object item)
    {
      if (!base.Item_Filter(item))
        return false;

      // Only network source view models pass, on top of the base check that drops inactive
      // sources.
      if (!(item is NetworkSourceViewModel))
        return false;

      return true;
    }

    internal override void UpdateStatus()
    {
      base.UpdateStatus();

      // The field-mapping error replaces a numerically equal or higher message from the base, but
      // not a lower one.
      if ((int)this.MessageType >= (int)ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning)
      {
        string fieldMapsMessage = this.NetworkDatasetSchemaProps.DirectionsValidationData.DirectionsFieldMappingsSourceValidationData.ErrorMessage;
        if (!string.IsNullOrWhiteSpace(fieldMapsMessage))
        {
          this.MessageLabel = fieldMapsMessage;
          // Raised to Error even when the base had set a warning.
          this.MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error;
        }
      }

      // Shown whenever any level of the status produced text.
      this.ShowMessageLabel = !string.IsNullOrWhiteSpace(this.MessageLabel);
    }

    internal override void InitializeItemsViewSortGroupFilterDescriptions()
    {
      if (FrameworkApplication.TestMode)
        return;

      var orderedSortPropertyNames = NetworkSourceViewModel.OrderedSortPropertyNames;
      var orderedGroupPropertyNames = NetworkSourceViewModel.OrderedGroupPropertyNames;
      // Sorting and grouping are set up in one call, then the filter is attached with its property
      // names.
      this.ItemsView.InitializeSortGroupDescriptions(orderedSortPropertyNames, orderedGroupPropertyNames, true);

      Predicate<object> filterPred = this.Item_Filter;
      string[] orderedFilterPropertyNames = NetworkSourceViewModel.OrderedFilterPropertyNames;
      this.ItemsView.InitializeFilterDescriptions(filterPred, orderedFilterPropertyNames);
    }

    #endregion
  }
}
