/*
 * Turns a ServiceContracts.SubnetworkInfo record into a view model with one property per field and
 * derives status flags from the numeric Status. GetSubnetworkInfo builds a new record from the
 * current property values. Round-tripping an unedited item therefore gives back the same field
 * values. The properties are plain auto-properties, so changing them raises no change
 * notifications.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    internal class SubnetworkItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Each field of the record is copied into its matching property, so later edits to either
        /// object do not affect the other.
        /// </summary>
        public SubnetworkItemViewModel(ServiceContracts.SubnetworkInfo subnetworkInfo)
        {
            GlobalID  = subnetworkInfo.globalID;
            OID = subnetworkInfo.OID;
            SubnetworkName = subnetworkInfo.subnetworkName;
            TierName = subnetworkInfo.tierName;
            TierID = subnetworkInfo.tierID;
            Status = subnetworkInfo.status;
            DomainNetworkName = subnetworkInfo.domainNetworkName;
            LayerID = subnetworkInfo.layerID;
            TierRank = subnetworkInfo.tierRank;
            LastUpdate = subnetworkInfo.lastUpdate;
            LastExportAcknowledged = subnetworkInfo.lastExportAcknowledged;
            Deleted = subnetworkInfo.deleted;
        }

        public Guid GlobalID { get; set; }
        public Int64 OID { get; set; }
        public string SubnetworkName { get; set; }

        public string TierName { get; set; }

        public Int32 TierID { get; set; }

        public string DomainNetworkName { get; set; }
        public int Status { get; set; }
        public int LayerID { get; set; }
        public int TierRank { get; set; }
        public string LastUpdate { get; set; }

        public string LastExportAcknowledged { get; set; }

        public Int32 Deleted { get; set; }

        /// <summary>
        /// Each flag compares Status with one SubnetworkStatus member cast to Int16, which is then
        /// widened to int. A Status value that matches none of these members leaves all three flags
        /// false.
        /// </summary>
        public bool IsDirty
        {
            get { return (Status == (Int16)ServiceContracts.SubnetworkStatus.Dirty); }
        }
        public bool IsInvalid
        {
            get { return (Status == (Int16)ServiceContracts.SubnetworkStatus.Invalid); }
        }
        public bool IsClean
        {
            get { return (Status == (Int16)ServiceContracts.SubnetworkStatus.Clean); }
        }

        /// <summary>
        /// A new instance is returned on every call, so callers can modify the result without
        /// changing this item.
        /// </summary>
        public ServiceContracts.SubnetworkInfo GetSubnetworkInfo()
        {
            ServiceContracts.SubnetworkInfo subnetwork = new ServiceContracts.SubnetworkInfo();
            subnetwork.globalID = GlobalID; 
            subnetwork.OID = OID;
            subnetwork.status = Status;
            subnetwork.layerID = LayerID;
            subnetwork.subnetworkName = SubnetworkName;
            subnetwork.tierName = TierName;
            subnetwork.tierID = TierID;
            subnetwork.domainNetworkName = DomainNetworkName;
            subnetwork.tierRank = TierRank;
            subnetwork.lastUpdate = LastUpdate;
            subnetwork.lastExportAcknowledged = LastExportAcknowledged;
            subnetwork.deleted = Deleted;
            return subnetwork;
        }
    }
}
