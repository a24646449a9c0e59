using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;

namespace ArcGIS.Desktop.Core.Geoprocessing
{
    /// <summary>
    /// Weighs a credit estimate against the portal's credits (PortalCreditUtil) and words the
    /// outcome as the estimate banner does.
    /// </summary>
    public static class QueryCreditsUtility
    {
        /// <summary>
        /// A default report has no estimate (negative) and never blocks.
        /// </summary>
        public record struct credits_report
        {
            public credits_report() { }

            public double credits_estimate = -1.0;
            public bool can_block_workflow = false;
            internal double user_credits = double.PositiveInfinity;
            internal bool show_user_credits = false;
            internal bool is_organization_restricted = false;

            /// <summary>
            /// The message and its status: a restricted organization is an error; no estimate is
            /// a warning; an estimate above the user's credits is an error when it blocks and a
            /// warning when not; else the estimate is informative.
            /// </summary>
            public readonly (string, GPMessageType) Report()
            {
                if (is_organization_restricted)
                    return (GpResources.EstimateCreditBanner_org_state_restricted, GPMessageType.Error);

                if (credits_estimate < 0)
                    return (GpResources.toolDialog_EstimateCreditsUnavailable, GPMessageType.Warning);

                var msg = string.Format(GpResources.EstimateCreditBanner_Result, credits_estimate);
                if (show_user_credits && !double.IsInfinity(user_credits))
                    msg += "\n" + string.Format(GpResources.EstimateCreditBanner_Available, user_credits);

                if (!double.IsInfinity(user_credits) && credits_estimate > user_credits)
                    return (GpResources.EstimateCreditBanner_NotCredit + "\n" + msg,
                            can_block_workflow ? GPMessageType.Error : GPMessageType.Warning);

                return (msg, GPMessageType.Informative);
            }
        }

        /// <summary>
        /// Queries the portal's credits (the active portal for an empty URL) and reports the
        /// estimate against them.
        /// </summary>
        public static async Task<credits_report> QueryCreditsReport(double credits_estimate, string portal_url)
        {
            var info = await PortalCreditUtil.QueryCredits(portal_url);
            return new credits_report
            {
                credits_estimate = credits_estimate,
                can_block_workflow = info.can_block_workflow(credits_estimate),
                user_credits = info.user_credits,
                show_user_credits = info.can_display_credits,
                is_organization_restricted = info.subscription_state != "active"
            };
        }
    }
}
