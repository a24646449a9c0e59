using System;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Base
{
    /// <summary>
    /// The parameters of an item published as a service that answers a query with at most a number
    /// of records.
    /// </summary>
    internal abstract class RecordCountShareItemParameters : ShareItemParametersBase
    {
        internal RecordCountShareItemParameters(IShareItem shareItem, Uri portalUri, bool autoAddToCatalog = false) : base(shareItem, portalUri, autoAddToCatalog)
        {
        }

        /// <summary>
        /// The most records the service returns for one query.
        /// </summary>
        public int MaxRecordCount { get; set; } = 2000;
    }
}
