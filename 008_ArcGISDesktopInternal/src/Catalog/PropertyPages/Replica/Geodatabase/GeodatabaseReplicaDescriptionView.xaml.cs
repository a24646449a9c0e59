/*
 * Lists what a geodatabase replica replicates on its description page. InitializeAsync resolves
 * the replica through the base class when needed, then fetches key and value pairs from the parent
 * item info and sorts them. One key sets the text saying whether related data is replicated,
 * another sets the spatial relation text, and every other key becomes a replicated data row. An
 * exception ends in a message box and leaves the page disabled.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ESRI.ArcGIS.ItemIndex;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas.Geodatabase;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica.Geodatabase
{
  /// <summary>
  /// Interaction logic for GeodatabaseReplicaDescriptionView.xaml
  /// </summary>
  public partial class GeodatabaseReplicaDescriptionView : UserControl
  {
    public GeodatabaseReplicaDescriptionView()
    {
      InitializeComponent();
    }
  }

  internal class GeodatabaseReplicaDescriptionViewModel : DescriptionViewModel
  {
    #region Constructor

    public GeodatabaseReplicaDescriptionViewModel()
      : base()
    {
    }

    public GeodatabaseReplicaDescriptionViewModel(IReplicaDescriptionExternalDependencyModel externalDependencyModel = null)
      : base(externalDependencyModel)
    {
    }
    #endregion

    /// <summary>
    /// IsEnabled is set true only after all pairs are handled, so a missing replica or an exception
    /// leaves it false.
    /// </summary>
    protected async override Task InitializeAsync()
    {
      try
      {
        IsEnabled = false;

        IsModified = false;

        _replicatedDataList = new ObservableCollection<ReplicatedDataItemViewModel>();

        if (_replicaVM == null)
          await base.InitializeAsync();

        if (_replicaVM == null)
          return;

        var replicatedDatasProperties = await ExternalDependencyModel.FetchReplicatedDatasFromItemInfoAsync(_replicaVM?.ParentItemInfo, _replicaVM?.Guid);

        if (replicatedDatasProperties != null)
        {
          for (int i = 0; i < replicatedDatasProperties.Count(); i++)
          {
            string key;
            object promptValue;
            // Keys are compared exactly and case-sensitively, and the two reserved keys never
            // become rows. A HAS_REPLICATED_FEATURES value that Convert.ToBoolean cannot parse,
            // such as the string "yes", throws FormatException and is handled by the catch below.
            replicatedDatasProperties.GetKeyValue(i, out key, out promptValue);
            // get either the list of replicated feature classes/tables or if the related/attributed data is replicated
            if (key == "HAS_REPLICATED_FEATURES")
            {
              // set replicated features
              if (Convert.ToBoolean(promptValue))
                ReplicatedFeatures = LocalResources.DistributedGeodatabase.RelatedAreReplicated;
              else
                ReplicatedFeatures = LocalResources.DistributedGeodatabase.RelatedAreNotReplicated;
            }
            else if (key == "SPATIAL_RELATION")
              // set spatial relation
            {
              // we get the results as programming IDs so call them out with real names
              var spatialRelation = Convert.ToString(promptValue);
              // Maps the relation keyword to its localized name. For example, "ENVELOPE INTERSECT"
              // yields the EnvelopeIntersect resource, while an unlisted keyword such as "WITHIN"
              // falls to the empty default. A null value also ends there, because Convert.ToString
              // returns an empty string for it.
              string spatialRelationFriendlyName = spatialRelation switch
              {
                "INTERSECT" => LocalResources.DistributedGeodatabase.Intersect,
                "ENVELOPE INTERSECT" => LocalResources.DistributedGeodatabase.EnvelopeIntersect,
                "INDEX INTERSECT" => LocalResources.DistributedGeodatabase.IndexIntersect,
                "TOUCH" => LocalResources.DistributedGeodatabase.Touch,
                "OVERLAP" => LocalResources.DistributedGeodatabase.Overlap,
                "CROSS" => LocalResources.DistributedGeodatabase.Cross,
                "BE WITHIN" => LocalResources.DistributedGeodatabase.BeWithin,
                "CONTAIN" => LocalResources.DistributedGeodatabase.Contain,
                "RELATE" => LocalResources.DistributedGeodatabase.Relate,
                _ => ""
              };

              // An empty result leaves ReplicatedUseGeometry unchanged instead of formatting an
              // empty name into the text.
              if (spatialRelationFriendlyName != "")
                ReplicatedUseGeometry = string.Format(LocalResources.DistributedGeodatabase.SpatialRelation, spatialRelationFriendlyName);
            }
            else
            {
              // A value that is not a property set reaches the row as null, and the row's removal
              // notice is handled by RemoveReplicatedDataItem.
              var replicatedDataItem = new ReplicatedDataItemViewModel(_replicaVM, key, promptValue as INativePropertySet);
              _replicatedDataList.Add(replicatedDataItem);
              replicatedDataItem.NotifyRemoved += RemoveReplicatedDataItem;
            }
          }
        }
        IsEnabled = true;
      }
      catch (Exception ex)
      {
        // The exception message is appended to the localized error text after a blank line.
        DialogManager.ShowMessageBox($"{LocalResources.DistributedGeodatabase.Error_GetReplicaDatasets}\n\n{ex.Message}", LocalResources.DistributedGeodatabase.Error, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }
  }
}
