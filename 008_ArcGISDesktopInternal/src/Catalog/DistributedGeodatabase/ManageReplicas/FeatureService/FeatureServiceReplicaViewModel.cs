using System;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas.FeatureService
{
    /// <summary>
    /// This class represents a replica derived from a feature service via PropertySets.
    /// </summary>
    internal class FeatureServiceReplicaViewModel : ReplicaViewModel
    {
        #region Exposed properties

        /// <summary>
        /// Stored as an OLE Automation date: whole days since 1899-12-30 plus a fraction of a day.
        /// For example, 0.5 is noon on that base date.
        /// </summary>
        private double _lastSyncDate;
        /// <summary>
        /// Read-only property of the last sync date.
        /// </summary>
        public double LastSyncDate
        {
            get { return _lastSyncDate; }
            // LastSyncDateDisplay is derived from this field, so it is only re-announced when the
            // value actually changes.
            set { if (SetProperty(ref _lastSyncDate, value)) { NotifyPropertyChanged("LastSyncDateDisplay"); } }
        }

        /// <summary>
        /// Read only display property of the last sync date in a readable format.
        /// </summary>
        public string LastSyncDateDisplay
        {
            // The date is formatted with the current culture's default DateTime pattern.
            get { return DateTime.FromOADate(_lastSyncDate).ToString(); }
        }

        /// <summary>
        /// Replica ID of feature service replica. This is the same replica ID as the underlying .RGD file.
        /// </summary>
        public string ReplicaId
        {
            // Backed by the base class's _guid field, so setting it changes the identifier the
            // base uses too.
            get { return _guid; }
            set { SetProperty(ref _guid, value); }
        }

        private string _serviceUrl = string.Empty;
        /// <summary>
        /// Url of FeatureService for this replica.
        /// </summary>
        public string ServiceUrl
        {
            get { return _serviceUrl; }
            set { SetProperty(ref _serviceUrl, value); }
        }

        /// <summary>
        /// Kept as the raw string from the property set, not parsed to a bool.
        /// </summary>
        private string _isSyncReplica = string.Empty;
        /// <summary>
        /// Property to determine if the replica is either Two Way "1" or Check Out "0".
        /// </summary>
        public string IsSyncReplica
        {
            get { return _isSyncReplica; }
            set { SetProperty(ref _isSyncReplica, value); }
        }

        private string _replicaName = string.Empty;
        /// <summary>
        /// Replica name in Portal.
        /// </summary>
        public string ReplicaName
        {
            get { return _replicaName; }
            set { SetProperty(ref _replicaName, value); }
        }

        #endregion

        #region Setup keys
        //These keys will be used to pull the proper properties from the PropertySet.
        readonly string _lastSyncDateKey = "LASTSYNCDATE";
        /// <summary>
        /// The value under SERVICENAME is stored as ServiceUrl.
        /// </summary>
        readonly string _serviceNameKey = "SERVICENAME";
        readonly string _syncReplicaKey = "SYNCREPLICA";
        readonly string _replicaNameKey = "REPLICANAME";
        #endregion

        public FeatureServiceReplicaViewModel(Item parentItemInfo, string name, bool isCardExpanded, INativePropertySet replicaProperties, IReplicaDependencyModel externalDependencyModel = null)
            : base(parentItemInfo, name, isCardExpanded, replicaProperties, externalDependencyModel)
        {
            // Called after the base constructor, so these subclass fields are filled from the same
            // property set passed to the base.
            PopulatePropertiesFromPropertySet(replicaProperties);
        }

        #region ReplicaViewModel overrides

        /// <summary>
        /// Populates properties of the FeatureService replica through the property set.
        /// </summary>
        /// <param name="replicaProperties">Property set from replica table.</param>
        public override void PopulatePropertiesFromPropertySet(INativePropertySet replicaProperties)
        {
            // With a null set nothing is populated, including the base properties.
            if (replicaProperties == null)
                return;
            // Only keys present in the set overwrite a property. Missing keys keep the current or
            // default values.
            if (replicaProperties.ContainsKey(_lastSyncDateKey))
            {
                LastSyncDate = Convert.ToDouble(replicaProperties.GetValue(_lastSyncDateKey));
            }
            if (replicaProperties.ContainsKey(_serviceNameKey))
            {
                ServiceUrl = Convert.ToString(replicaProperties.GetValue(_serviceNameKey));
            }
            if (replicaProperties.ContainsKey(_syncReplicaKey))
            {
                IsSyncReplica = Convert.ToString(replicaProperties.GetValue(_syncReplicaKey));
            }
            if (replicaProperties.ContainsKey(_replicaNameKey))
            {
                ReplicaName = Convert.ToString(replicaProperties.GetValue(_replicaNameKey));
            }
            // The base populates its own properties after the subclass fields are set.
            base.PopulatePropertiesFromPropertySet(replicaProperties);
        }

        /// <summary>
        /// Launches Properties Page
        /// </summary>
        protected override void OpenPropertiesPage()
        {
            var propertySheetObjects = new object[] { this };

            // The title is two lines: the localized heading, then the replica name.
            string strTitle = string.Format("{0}\n{1}", LocalResources.DistributedGeodatabase.ReplicaProperties, Name);

            // This application state is set to false before the sheet opens, so the sheet sees
            // this replica as not checked out.
            _externalDependencyModel.FrameworkApplicationSet(false, "esri_replica_SelectedIsCheckout");
            // Opening Property Sheet
            bool? result = PropertySheet.ShowDialog("esri_catalog_FeatureServiceReplicaPropertySheet", strTitle, string.Empty, propertySheetObjects);
            // Only an explicit true result triggers a refresh. Cancel (false) and null leave the
            // list as is.
            if (result == true)
            {
                RefreshReplicaCommand.Execute(null);
            }
        }

        #endregion
    }
}
