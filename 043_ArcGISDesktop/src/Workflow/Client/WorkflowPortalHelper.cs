/*
 * Resolves the portal named in a WorkflowConnectionInfo through ArcGISPortalManager and exposes
 * its organisation id, signed-in username and token. Initialize must finish before OrgId is read;
 * until then OrgId is null, and each failure in it ends as an AGOLException. GetCurrentUsername
 * and GetToken check for a background thread and use the active portal when PortalUrl is empty.
 * Initialize and IsValidPortal have no such fallback, so an empty or null PortalUrl makes the Uri
 * constructor throw.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Workflow.Client
{
    /// <summary>
    /// Contains portal info and access.
    /// </summary>
    internal class WorkflowPortalHelper : IWorkflowPortalHelper
    {
        #region Fields

        /// <summary>
        /// Set once by the constructor and never null-checked, so a null argument only fails when a
        /// method first reads PortalUrl or ItemId.
        /// </summary>
        private WorkflowConnectionInfo connInfo;

        #endregion fields

        #region ctor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connInfo"></param>
        internal WorkflowPortalHelper(WorkflowConnectionInfo connInfo)
        {
            this.connInfo = connInfo;
        }

        #endregion ctor

        #region Properties

        /// <summary>
        /// Get the organisation Id.
        /// </summary>
        public string OrgId { get; private set; }

        #endregion Properties

        #region WorkflowClientPortalHelper members

        /// <summary>
        /// Initializes the organisation data by querying the portal.
        /// </summary>
        public async Task Initialize()
        {
            // A portal that is not registered with the manager comes back as null rather than
            // throwing.
            var portal = ArcGISPortalManager.Current.GetPortal(new Uri(connInfo.PortalUrl));
            if (portal == null)
            {
                Logger.Log(() => "Unable to find the specified portal: " + connInfo.PortalUrl, MessageType.Error, nameof(Initialize));
                throw new AGOLException(string.Format(Resources.PortalNotAvailable));
            }
            // IsPortal is true for ArcGIS Enterprise, which selects the fixed org id path in
            // updateOrgId.
            var portalInfo = await portal.GetPortalInfoAsync();

            await updateOrgId(portalInfo.IsPortal);
        }

		/// <summary>
		/// Get the organisation Id through the connection information.
		/// </summary>
		/// <param name="isEnterprise"></param>
		internal async Task updateOrgId(bool isEnterprise)
        {
            try
            {
                // Enterprise uses the literal "workflow" and makes no portal request.
                if (isEnterprise)
                {
					OrgId = "workflow";
                }
				else
                {
					// The null-conditional chain turns a missing item, a missing orgId token or a
					// null token value into a null orgId.
					var itemInfo = await WorkflowClientModule.PortalManager.GetPortalItemInfo(connInfo.PortalUrl, connInfo.ItemId);
					string orgId = itemInfo?.SelectToken("orgId")?.Value<string>();
					if (orgId == null)
					{
						Logger.Log(() => string.Format("Unable to get orgId from the specified portal item info: {0}", connInfo.PortalUrl),
							MessageType.Warning, nameof(updateOrgId));
						// This throw is caught by the catch below, so the caller still gets a new
						// AGOLException with the same message after a second log entry.
						throw new AGOLException(string.Format(Resources.PortalNotAvailable));
					}
					OrgId = orgId;
				}
			}
            catch (Exception ex)
            {
                // Every failure, including one from GetPortalItemInfo, is replaced by a
                // PortalNotAvailable AGOLException; OrgId keeps whatever value it held before.
                Logger.Log(() => $"Unable to update org ID: {ex.Message}", MessageType.Error, nameof(updateOrgId));
                throw new AGOLException(string.Format(Resources.PortalNotAvailable));
            }
        }

		/// <summary>
		/// Get the current username.
		/// </summary>
		public string GetCurrentUsername()
        {
            // The thread check runs before any portal access.
            ThreadUtilities.EnsureBackgroundThread();

            // A null or empty PortalUrl falls back to the active portal.
            ArcGISPortal portal = string.IsNullOrEmpty(connInfo.PortalUrl)
                ? ArcGISPortalManager.Current.GetActivePortal()
                : ArcGISPortalManager.Current.GetPortal(new Uri(connInfo.PortalUrl));

			// Returns null, not an error, when no portal resolves.
			return portal?.GetSignOnUsername();
		}

		/// <summary>
		/// Get the token for the current portal.
		/// </summary>
		/// <returns> token string </returns>
		public string GetToken()
        {
            ThreadUtilities.EnsureBackgroundThread();

            ArcGISPortal portal = string.IsNullOrEmpty(connInfo.PortalUrl)
                ? ArcGISPortalManager.Current.GetActivePortal()
                : ArcGISPortalManager.Current.GetPortal(new Uri(connInfo.PortalUrl));

			string token = portal?.GetToken();
			// A null or empty token counts as failure.
			if (string.IsNullOrEmpty(token))
			{
				Logger.Log(() => "Unable to get token from specified portal: " + connInfo.PortalUrl, MessageType.Error, nameof(GetToken));

				// The module-wide availability flag is cleared before the throw, so it stays false
				// even if the caller catches the exception.
				WorkflowClientModule.SetPortalAvailability(false);
				throw new AGOLException(string.Format(Resources.ErrorGeneratingToken, connInfo.PortalUrl));
			}

            return token;
        }

        /// <summary>
        /// Verify the portal specified exists.
        /// </summary>
        public bool IsValidPortal()
        {
            // Unlike the methods above, there is no thread check here.
            var portal = ArcGISPortalManager.Current.GetPortal(new Uri(connInfo.PortalUrl));

            return portal != null;
        }

        #endregion
    }
}
