using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.DataSourcesRaster
{
    internal interface IActivePortalInfo
    {
        // This will be null if the portalinfo doesn't have these properties (they were added at 10.9)
        // Otherwise the value will indicate if the user is currently connected to AGOL or not.
        bool? IsAGOL { get; }
        /// <summary>
        /// Reading this before checking IsAGOL for null gives a value whose meaning is not defined
        /// by this contract.
        /// </summary>
        Version Version { get; }
        string OrgName { get; }
        string OrgID { get; }
        string Region { get; }
        string PortalURL { get; }
        string PortalMode { get; }
        bool IsBetaOrgForImagery { get; }

        /// <summary>
        /// Raw portal and user self responses as key/value maps, so callers can read keys that have
        /// no typed property here.
        /// </summary>
        IDictionary<string, object> PortalSelf { get; }
        IDictionary<string, object> UserSelf { get; }

        string UserName { get; }
        bool UserHasImageHostingLic { get; }
        bool UserHasImageAnalysisLic { get; }
        bool UserCanDoOrthoMapping { get; }
        bool UserCanDoRealityMapping { get; }
        bool UserCanDoRasterAnalysis { get; }
        bool UserCanCreateTiledImageryLayer { get; }
        bool UserCanCreateDynamicImageryLayer { get; }

        /// <summary>
        /// Methods rather than flags, so an implementation can combine several of the user and
        /// portal properties in one check.
        /// </summary>
        bool CanDoRemoteOrthomapping();
        bool CanDoRemoteRealityMapping();
    }
}
