/*
 * Lists the data sets replicated by a feature service replica on a description page.
 * InitializeAsync lets the base class resolve the replica when none is set yet, then fetches the
 * replicated layers from the replica's parent item info. Each key and property-set pair becomes a
 * row, and each row's removal notice is routed to RemoveReplicatedDataItem.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ESRI.ArcGIS.ItemIndex;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica.FeatureService
{
  /// <summary>
  /// Interaction logic for FeatureServiceReplicaDescriptionView.xaml
  /// </summary>
  public partial class FeatureServiceReplicaDescriptionView : UserControl
  {
    public FeatureServiceReplicaDescriptionView()
    {
      InitializeComponent();
    }
  }

  internal class FeatureServiceReplicaDescriptionViewModel : DescriptionViewModel
  {
    #region Constructor

    public FeatureServiceReplicaDescriptionViewModel()
      : base()
    {
    }

    public FeatureServiceReplicaDescriptionViewModel(IReplicaDescriptionExternalDependencyModel externalDependencyModel = null)
      : base(externalDependencyModel)
    {
    }
    #endregion

    /// <summary>
    /// IsEnabled is set false first and true only at the end, so an early return with no replica,
    /// or any exception, leaves the page disabled. Exceptions are shown in a message box, not
    /// rethrown.
    /// </summary>
    protected async override Task InitializeAsync()
    {
      try
      {
        IsEnabled = false;

        IsModified = false;

        // Each call replaces the list with a new one, so running initialization again does not
        // duplicate rows.
        _replicatedDataList = new ObservableCollection<ReplicatedDataItemViewModel>();

        if (_replicaVM == null)
          await base.InitializeAsync();

        if (_replicaVM == null)
          return;

        var replicatedLayersProperties = await ExternalDependencyModel.FetchReplicatedLayersFromItemInfoAsync(_replicaVM?.ParentItemInfo, _replicaVM?.Guid);

        if (replicatedLayersProperties != null)
        {
          for (int i = 0; i < replicatedLayersProperties.Count(); i++)
          {
            string key;
            object promptValue;
            replicatedLayersProperties.GetKeyValue(i, out key, out promptValue);
            // A value that is not an INativePropertySet reaches the row as null.
            var replicatedDataitem = new ReplicatedDataItemViewModel(_replicaVM, key, promptValue as INativePropertySet);
            _replicatedDataList.Add(replicatedDataitem);
            replicatedDataitem.NotifyRemoved += RemoveReplicatedDataItem;
          }
        }
        IsEnabled = true;
      }
      catch (Exception ex)
      {
        DialogManager.ShowMessageBox($"{LocalResources.DistributedGeodatabase.Error_GetReplicaDatasets}\n\n{ex.Message}", LocalResources.DistributedGeodatabase.Error, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }
  }
}
