/*
 * Reads the given or active portal's credit state over its REST API and condenses it into a
 * credits_info value that callers check before running credit-consuming work. QueryCredits posts
 * to the self/cost endpoint and then to the self endpoint, each on a QueuedTask with its own
 * EsriHttpClient. It deserializes the JSON into the private records and turns creditAssignments,
 * showCreditsOnProfile and assignedCredits into credits_flags bits. credits_info holds the
 * balances and bits, and its predicates compare a planned withdrawal against them.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
    static class PortalCreditUtil
    {
        /// <summary>
        /// Record property names match the JSON keys exactly. When a key is absent,
        /// System.Text.Json fills the parameter from its default, so a missing balance reads as
        /// negative infinity.
        /// </summary>
        private sealed record portalProperties(bool showCreditsOnProfile = false);
        private sealed record subscriptionInfo(string type = "", string state = "", double availableCredits = double.NegativeInfinity);
        private sealed record user(double availableCredits = double.NegativeInfinity, double assignedCredits = double.NegativeInfinity);
        private sealed record self_responce(portalProperties portalProperties, subscriptionInfo subscriptionInfo, user user,
                                    double availableCredits = double.NegativeInfinity, string creditAssignments = "disabled");
        private sealed record cost_responce(double availableCredits = double.NegativeInfinity);

        [Flags]
        public enum credits_flags
        {
            NA = 0,
            organization_has_credits_budget = 1,
            show_credits_on_profile = 2,
            user_has_credits_budget = 4
        }

        public record struct credits_info
        {
            double _organization = double.PositiveInfinity;
            double _user = double.PositiveInfinity;
            string _subscription_state = string.Empty;
            credits_flags _flags = credits_flags.NA;

            public credits_info(double o, double u, credits_flags f, string state)
            {
                _organization = o;
                _user = u;
                _flags = f;
                _subscription_state = state;
            }

            public readonly double user_credits => _user;
            public readonly double organization_credits => _organization;
            public readonly string subscription_state => _subscription_state;

            /// <summary>
            /// HasFlag with a combined mask needs both bits set: flags 1 gives false, and flags 3
            /// gives true.
            /// </summary>
            public readonly bool can_display_credits => _flags.HasFlag(credits_flags.organization_has_credits_budget | credits_flags.show_credits_on_profile);
            public readonly bool is_user_has_credits_budget => _flags.HasFlag(credits_flags.user_has_credits_budget);

            /// <summary>
            /// This predicate and check_workflow_warning test the same shortfall and split on
            /// whether the user has an assigned budget. With user credits 5 and a withdrawal of 10,
            /// a budgeted user is blocked, while an unbudgeted one only gets a warning.
            /// </summary>
            public readonly bool can_block_workflow(double withdraw_credits)
            {
                return _user < withdraw_credits && is_user_has_credits_budget;
            }
            public readonly bool check_workflow_warning(double withdraw_credits)
            {
                return _user < withdraw_credits && !is_user_has_credits_budget;
            }
            /// <summary>
            /// With the default withdrawal of zero, this reports an organization whose budget is
            /// tracked and whose balance is negative.
            /// </summary>
            public readonly bool is_organization_in_restricted_state(double withdraw_credits = 0.0)
            {
                return _organization < withdraw_credits && _flags.HasFlag(credits_flags.organization_has_credits_budget);
            }
        }

        public static async Task<credits_info> QueryCredits(string? portal_url = null)
        {
            // The URL is appended to directly, so a passed or active portal URI must end with a
            // slash.
            if (String.IsNullOrEmpty(portal_url))
                portal_url = ArcGISPortalManager.Current.GetActivePortal()?.PortalUri.AbsoluteUri;
            string queryString = portal_url + "sharing/rest/portals/self";
            string queryStringCost = portal_url + "sharing/rest/portals/self/cost";
            Dictionary<string, string> callParams = new Dictionary<string, string>()
            {
                {"culture", "en-US"},
                {"f", "json"}
            };
            try
            {
                // The cost request runs first, and both requests must return success. Otherwise
                // EnsureSuccessStatusCode throws and the fallback below is returned.
                EsriHttpResponseMessage cost_response = await QueuedTask.Run(() =>
                {
                    EsriHttpClient adapter = new EsriHttpClient();

                    return adapter.Post(queryStringCost, new FormUrlEncodedContent(callParams));
                });
                cost_response.EnsureSuccessStatusCode();
                string cost_json = await cost_response.Content.ReadAsStringAsync();
                var cost = JsonSerializer.Deserialize<cost_responce>(cost_json);

                EsriHttpResponseMessage self_response = await QueuedTask.Run(() =>
                {
                    EsriHttpClient adapter = new EsriHttpClient();

                    return adapter.Post(queryString, new FormUrlEncodedContent(callParams));
                });
                self_response.EnsureSuccessStatusCode();
                string responseJson = await self_response.Content.ReadAsStringAsync();
                var self = JsonSerializer.Deserialize<self_responce>(responseJson);
                // The organization balance comes from the self response, and the user's balance
                // comes from the cost response.
                double o = self.availableCredits;
                double u = cost.availableCredits;

                credits_flags flags = credits_flags.NA;

                // Only "enabled" and "validated" count as an organization budget; the record
                // default "disabled" leaves the bit clear.
                if (self.creditAssignments == "enabled" || self.creditAssignments == "validated")
                {
                    flags |= credits_flags.organization_has_credits_budget;
                }

                if (self.portalProperties.showCreditsOnProfile)
                {
                    flags |= credits_flags.show_credits_on_profile;
                }

                if (self.user.assignedCredits > 0)
                {
                    flags |= credits_flags.user_has_credits_budget;
                }

                return new credits_info(o, u, flags, self.subscriptionInfo.state);
            }
            catch
            {

            }

            // With no flags set, can_block_workflow and is_organization_in_restricted_state are
            // false. check_workflow_warning is true for any finite withdrawal, such as 1, because
            // negative infinity is below it.
            return new credits_info(double.NegativeInfinity, double.NegativeInfinity, credits_flags.NA, "");
        }
    }
}
