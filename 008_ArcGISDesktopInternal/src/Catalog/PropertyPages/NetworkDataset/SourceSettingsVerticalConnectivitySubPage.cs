/*
 * Drives the vertical connectivity tab of a parent source settings page. It shows the parent's
 * fields-policy sources in a sorted and grouped view, tracks the active policy, and offers a
 * command that opens the parent's dialog for assigning a policy. InitializeSubPage first runs the
 * base initialization, then reads the policy from the schema properties, then derives the edit
 * permissions from them. UninitializeSubPage disconnects the command. In test mode the view and
 * the command are not created, so the command property returns null there.
 */
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// The vertical connectivity tab of the source settings page: the active policy and, for the
  /// fields policy, the elevation field of each edge end and junction source.
  /// </summary>
  internal sealed class SourceSettingsVerticalConnectivitySubPage : SourceSettingsSubPageOfItemCollectionBase<VerticalConnectivityFieldsModeNetworkSourceViewModel>
  {
    private readonly RelayCommand _assignActiveVerticalConnectivityPolicyCmd;
    private VerticalConnectivityPolicy _verticalConnectivityPolicy;

    public SourceSettingsVerticalConnectivitySubPage(SourceSettingsPropertyPage parentPage) :
      base(SourceSettingsItemType.VerticalConnectivity, parentPage, SourceSettingsPropertyPageViewRes.VerticalConnectivityPolicyFieldsElevationFieldsHeader)
    {
      // As on the other tabs, test mode creates no view and no command.
      if (!FrameworkApplication.TestMode)
      {
        ItemsView = new System.Windows.Data.CollectionViewSource { Source = parentPage.VerticalConnectivityPolicyFieldsSources }.View;
        InitializeItemsViewSortGroupFilterDescriptions();
        // The command can run only while items are editable and the schema properties report
        // support for changing the policy; missing schema properties count as unsupported.
        _assignActiveVerticalConnectivityPolicyCmd = new RelayCommand(() => parentPage.ShowAssignActiveVerticalConnectivityPolicyDialog(),
                                                                     () => CanEditItems && (NetworkDatasetSchemaProps?.SupportsChangeVerticalConnectivityPolicy ?? false));
      }
      NavigateItemRefresh();
    }

    public ICommand AssignActiveVerticalConnectivityPolicyCmd => _assignActiveVerticalConnectivityPolicyCmd;

    /// <summary>
    /// The active policy; the elevation fields are shown only for <see cref="VerticalConnectivityPolicy.Fields"/>.
    /// </summary>
    public VerticalConnectivityPolicy VerticalConnectivityPolicy
    {
      get => _verticalConnectivityPolicy;
      set
      {
        // UsesElevationFields is computed from the policy, so it is announced only when the policy
        // value actually changes.
        if (SetProperty(ref _verticalConnectivityPolicy, value))
          NotifyPropertyChanged(nameof(UsesElevationFields));
      }
    }

    public bool UsesElevationFields => VerticalConnectivityPolicy == VerticalConnectivityPolicy.Fields;

    internal override void ResetSubPageSchemaEditStatus()
    {
      CanEditItems = false;
      CanChangeItemsCollection = false;

      // Items are editable only when schema updates are unrestricted; the collection can change
      // only if items are editable and no opened layer uses the dataset.
      CanEditItems = NetworkDatasetSchemaProps.IsSchemaUpdateUnrestricted;
      CanChangeItemsCollection = CanEditItems && !NetworkDatasetSchemaProps.IsUsedByOpenedLayers;

      ShowMessageLabel = false;
      UpdateStatus();
    }

    internal override void InitializeSubPage()
    {
      base.InitializeSubPage();
      // Read after the base initialization and before the edit status is reset, which in turn
      // calls UpdateStatus.
      VerticalConnectivityPolicy = NetworkDatasetSchemaProps.VerticalConnectivityPolicy;
      ResetSubPageSchemaEditStatus();
    }

    internal override void UninitializeSubPage()
    {
      // The null check covers test mode, where the command is never created.
      _assignActiveVerticalConnectivityPolicyCmd?.Disconnect();
    }

    internal override void InitializeItemsViewSortGroupFilterDescriptions()
    {
      ItemsView.InitializeSortGroupDescriptions(VerticalConnectivityFieldsModeNetworkSourceViewModel.OrderedSortPropertyNames,
                                                VerticalConnectivityFieldsModeNetworkSourceViewModel.OrderedGroupPropertyNames, false);
    }
  }
}
