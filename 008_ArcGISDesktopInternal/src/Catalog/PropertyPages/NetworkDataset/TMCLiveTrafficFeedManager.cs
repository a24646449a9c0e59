/*
 * Keeps one traffic feed location for each update type (directory, GP service authorized by
 * portal, GP service authorized by credentials) for a network dataset's traffic data, and tracks
 * which one is active. The constructor reads the persisted location from the TrafficData,
 * classifies it by its type and connection properties, stores it and makes it active.
 * LoadAuthorizationPortals later queries the schema helper for authorization portals and
 * credentials status, then calls PostInitializeFeedProps, which adds default entries for the types
 * that were not persisted. SetFeedProps only keeps a location whose runtime type matches its
 * update type, and clearing the active entry drops the active type back to None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class TMCLiveTrafficFeedManager
    {
        #region Private and Internal Properties

        /// <summary>
        /// At most one location per update type; None never gets an entry, because
        /// GetTypeOfFeedProps gives no expected type for it and SetFeedProps then stores nothing.
        /// </summary>
        private Dictionary<TrafficFeedUpdateType, TrafficFeedLocation> feedPropsLookup { get; } = [];

        /// <summary>
        /// Connection property key holding the portal URL; a portal-authorized service is
        /// recognised by having exactly one property, and that property is this one.
        /// </summary>
        private static string PropKey_PortalUrl = "portalUrl";
        /// <summary>
        /// Connection property key read by GetCredentialsUrl for credentials-authorized services.
        /// </summary>
        private static string PropKey_CredentialsUrl = "URL";

        #endregion

        #region Consructor

        /// <summary>
        /// Only the persisted feed is loaded here; the default directory and portal entries arrive
        /// later through PostInitializeFeedProps.
        /// </summary>
        internal TMCLiveTrafficFeedManager(TrafficData trafficData, string taskNameHint)
        {
            PreInitializeFeedProps(trafficData, taskNameHint);
        }

        internal void PreInitializeFeedProps(TrafficData trafficData, string taskNameHint)
        {
            // Empty content counts as no feed, so a directory with an empty path or a blank GP
            // service is classified as None below.
            var feedProps = QueryTMCFeedLocationToApply(trafficData,  queryEmptyContentAsNull: true);

            TaskNameHint = taskNameHint;

            PersistedTrafficFeedUpdateType = GetFeedPropsUpdateTypeEnumValue(feedProps);
            // Previous starts equal to the persisted type, so nothing looks changed right after
            // loading.
            PreviousTrafficFeedUpdateType = PersistedTrafficFeedUpdateType;

            // None has no matching feed type, so SetFeedProps would ignore it anyway; the guard
            // skips that call.
            if (PersistedTrafficFeedUpdateType != TrafficFeedUpdateType.None)
            {
                SetFeedProps(PersistedTrafficFeedUpdateType, feedProps);
            }

            // Set last; when the persisted type is None no entry exists and ActiveFeedProps
            // returns null.
            ActiveFeedUpdateType = PersistedTrafficFeedUpdateType;
        }

        /// <summary>
        /// Fills defaults only for types not loaded from persisted data, so a persisted entry is
        /// never overwritten; no credentials entry is created here, only its feed URL and error
        /// message are kept.
        /// </summary>
        internal void PostInitializeFeedProps(NDTrafficFeedGPServiceAuthorizationPortal[] ndTrafficFeedGPServiceAuthorizationPortalArray,
                                              string trafficFeedAuthorizedByCredentialsFeedUrl, string trafficFeedAuthorizedByCredentialsErrorMessage)
        {
            AuthorizationPortalArray = ndTrafficFeedGPServiceAuthorizationPortalArray;
            TrafficFeedAuthorizedByCredentialsFeedUrl = trafficFeedAuthorizedByCredentialsFeedUrl;
            TrafficFeedAuthorizedByCredentialsErrorMessage = trafficFeedAuthorizedByCredentialsErrorMessage;

            if (PersistedTrafficFeedUpdateType != TrafficFeedUpdateType.Directory)
            {
                // Default directory entry has an empty folder path.
                var trafficDirectory = TrafficFeedDirectoryFactory();

                SetFeedProps(TrafficFeedUpdateType.Directory, trafficDirectory);
            }

            if (PersistedTrafficFeedUpdateType != TrafficFeedUpdateType.GPServiceAuthorizedByPortal &&
                ndTrafficFeedGPServiceAuthorizationPortalArray.Any())
            {
                // Portals that already have a traffic feed URL are preferred, falling back to the
                // whole array when none has one.
                var candidatePortals = ndTrafficFeedGPServiceAuthorizationPortalArray.Where(p => !string.IsNullOrWhiteSpace(p.TrafficFeedUrl)).ToArray();

                if (!candidatePortals.Any())
                {
                    candidatePortals = ndTrafficFeedGPServiceAuthorizationPortalArray;
                }

                var activePortals = candidatePortals.Where(p => p.IsActive).ToArray();

                // Example: portals A (no feed URL, active) and B (feed URL, inactive) give
                // candidates [B], no active candidate, so B is used; candidates are never empty
                // because the input array was checked with Any().
                var authorizationPortal = activePortals.Any() ? activePortals.First() : candidatePortals.First();
                var trafficFeedGPService = TrafficFeedGPServiceAuthorizedByPortalFactory(authorizationPortal);

                SetFeedProps(TrafficFeedUpdateType.GPServiceAuthorizedByPortal, trafficFeedGPService);
            }
        }

        #endregion

        #region Internal Properties

        internal TrafficFeedUpdateType ActiveFeedUpdateType { get; set; }

        internal TrafficFeedUpdateType PersistedTrafficFeedUpdateType { get; set; }
        internal TrafficFeedUpdateType PreviousTrafficFeedUpdateType { get; set; }

        internal TrafficFeedLocation ActiveFeedProps => GetFeedProps(ActiveFeedUpdateType);

        internal string TaskNameHint { get; set; }

        internal NDTrafficFeedGPServiceAuthorizationPortal[] AuthorizationPortalArray { get; set; }

        internal string TrafficFeedAuthorizedByCredentialsFeedUrl { get; set; }
        internal string TrafficFeedAuthorizedByCredentialsErrorMessage { get; set; }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Collects the portal URL and task name from an active portal-authorized feed, or status
        /// info for an active credentials-authorized feed, queries the portals, then runs
        /// PostInitializeFeedProps; any exception is logged and swallowed, so on failure the
        /// default entries are not added.
        /// </summary>
        internal async Task LoadAuthorizationPortals()
        {
            try
            {
                var usedPortalUrl = string.Empty;
                var usedTaskName = string.Empty;
                var hintTaskName = TaskNameHint;

                var trafficFeedAuthorizedByCredentialsFeedUrl = string.Empty;
                var trafficFeedAuthorizedByCredentialsErrorMessage = string.Empty;

                if (ActiveFeedProps is TrafficFeedGPService activeFeedProps)
                {
                    if (ActiveFeedUpdateType == TrafficFeedUpdateType.GPServiceAuthorizedByPortal)
                    {
                        usedPortalUrl = GetAuthorizationPortal(activeFeedProps);

                        // The task name is only sent along when a portal URL was actually found.
                        if (!string.IsNullOrWhiteSpace(usedPortalUrl))
                        {
                            usedTaskName = activeFeedProps.TaskName;
                        }
                    }
                    else if (ActiveFeedUpdateType == TrafficFeedUpdateType.GPServiceAuthorizedByCredentials)
                    {
                        if (ActiveFeedProps is TrafficFeedGPService gpServiceAuthorizedByCredentials)
                        {
                            (trafficFeedAuthorizedByCredentialsFeedUrl, trafficFeedAuthorizedByCredentialsErrorMessage) =
                                await NetworkDatasetSchemaHelper.GetNDCandidateTrafficFeedGPServiceAuthorizedByCredentialsStatusInfoAsync(gpServiceAuthorizedByCredentials);
                        }
                    }
                }

                // The hint task name given at construction is passed alongside the used task name.
                var array = await NetworkDatasetSchemaHelper.GetNDTrafficFeedGPServiceAuthorizationPortalsAsync(usedPortalUrl, usedTaskName, hintTaskName);

                // A null result becomes an empty array, so PostInitializeFeedProps skips the
                // portal default instead of failing on Any().
                var authorizationPortalArray =
                        array?.Select(interop => NDStructFactory.NDTrafficFeedGPServiceAuthorizationPortalFactory(interop)).ToArray() ??
                        [];

                PostInitializeFeedProps(authorizationPortalArray, trafficFeedAuthorizedByCredentialsFeedUrl, trafficFeedAuthorizedByCredentialsErrorMessage);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(ex);
            }
        }

        internal TrafficFeedLocation GetFeedProps(TrafficFeedUpdateType enumValue)
        {
            // Returns null for a type with no entry, which includes None.
            return (feedPropsLookup.TryGetValue(enumValue, out var feedProps) ? feedProps : null);
        }

        /// <summary>
        /// A non-null location is stored only when its exact runtime type matches the type expected
        /// for the update type; a subclass or mismatch is silently dropped. A null location removes
        /// an existing entry, and removing the active one sets the active type to None; null for an
        /// absent entry does nothing.
        /// </summary>
        internal void SetFeedProps(TrafficFeedUpdateType enumValue, TrafficFeedLocation feedProps)
        {
            var isFeedAssigned = (feedProps is not null);
            var isFeedNull = !isFeedAssigned;

            if (isFeedAssigned)
            {
                var feedPropsType = feedProps.GetType();

                var expectedFeedPropsType = GetTypeOfFeedProps(enumValue);

                if (expectedFeedPropsType != null && expectedFeedPropsType == feedPropsType)
                {
                    feedPropsLookup[enumValue] = feedProps;
                }
            }
            else if (isFeedNull && feedPropsLookup.ContainsKey(enumValue))
            {
                if (enumValue == ActiveFeedUpdateType)
                {
                    ActiveFeedUpdateType = TrafficFeedUpdateType.None;
                }

                feedPropsLookup.Remove(enumValue);
            }
        }

        internal static bool SetAuthorizationPortal(TrafficFeedGPService trafficfeedGPServiceAuthorizedByPortal, string portalUrl)
        {
            if (trafficfeedGPServiceAuthorizedByPortal is null)
            {
                return false;
            }

            var connectionProperties = trafficfeedGPServiceAuthorizedByPortal.ConnectionProperties;

            // Properties are created on demand so the portal URL always has somewhere to be
            // written.
            if (connectionProperties is null)
            {
                connectionProperties = new PropertySet();

                trafficfeedGPServiceAuthorizedByPortal.ConnectionProperties = connectionProperties;
            }

            // Returns false for a null service, otherwise whatever SetStringPropValue reports.
            return connectionProperties.SetStringPropValue(PropKey_PortalUrl, portalUrl, true);
        }

        /// <summary>
        /// Picks the default portal: the one flagged as used; otherwise it narrows the array to
        /// portals with a feed URL, else with a data service URL, else signed on, else all, and
        /// takes the first active one or else the first. An empty PortalUrl is taken as no match at
        /// each step, and an empty array yields the factory's default portal.
        /// </summary>
        internal NDTrafficFeedGPServiceAuthorizationPortal QueryDefaultAuthorizationPortal()
        {
            var ndDefaultAuthorizationPortal = NDStructFactory.NDTrafficFeedGPServiceAuthorizationPortalFactory();

            var arr = (AuthorizationPortalArray ?? []);

            if (arr.Length > 0)
            {
                ndDefaultAuthorizationPortal = arr.FirstOrDefault(p => p.IsUsedAuthorizationPortal);

                if (string.IsNullOrEmpty(ndDefaultAuthorizationPortal.PortalUrl))
                {
                    var filteredArr = arr.Where(p => !string.IsNullOrWhiteSpace(p.TrafficFeedUrl)).ToArray();

                    if (!filteredArr.Any())
                    {
                        filteredArr = arr.Where(p => !string.IsNullOrWhiteSpace(p.TrafficDataServiceUrl)).ToArray();

                        if (!filteredArr.Any())
                        {
                            // Example: P1 signed on and inactive, P2 signed on and active, none
                            // used and no URLs; the signed-on filter keeps both and the active
                            // check picks P2.
                            filteredArr = arr.Where(p => p.IsSignedOn).ToArray();

                            if (!filteredArr.Any())
                            {
                                filteredArr = arr;
                            }
                        }
                    }

                    ndDefaultAuthorizationPortal = filteredArr.FirstOrDefault(p => p.IsActive);

                    if (string.IsNullOrEmpty(ndDefaultAuthorizationPortal.PortalUrl))
                    {
                        ndDefaultAuthorizationPortal = filteredArr.FirstOrDefault();
                    }
                }
            }

            return ndDefaultAuthorizationPortal;
        }

        internal static string GetAuthorizationPortal(TrafficFeedGPService trafficfeedGPServiceAuthorizedByPortal)
        {
            return GetAuthorizationPortal(trafficfeedGPServiceAuthorizedByPortal?.ConnectionProperties);
        }

        internal static string GetAuthorizationPortal(PropertySet connectionProperties)
        {
            // Missing properties or key give an empty string rather than null.
            return connectionProperties?.GetStringPropValue(PropKey_PortalUrl) ?? string.Empty;
        }

        internal static string GetCredentialsUrl(TrafficFeedGPService trafficfeedGPServiceAuthorizedByCredentials)
        {
            return GetCredentialsUrl(trafficfeedGPServiceAuthorizedByCredentials?.ConnectionProperties);
        }

        internal static string GetCredentialsUrl(PropertySet connectionProperties)
        {
            // Unlike GetAuthorizationPortal, null properties give null here, not an empty string.
            if (connectionProperties is null)
            {
                return null;
            }

            return connectionProperties.GetStringPropValue(PropKey_CredentialsUrl);
        }

        #endregion

        #region Internal Static Properties

        /// <summary>
        /// Service name given to each service built by
        /// TrafficFeedGPServiceAuthorizedByPortalFactory.
        /// </summary>
        internal static string ServiceNameOfTrafficFeedGPServiceAuthorizedByPortal { get; } = "[TrafficFeedGPServiceNameConfiguredForPortal]";

        #endregion

        #region Internal Static Methods

        internal static TrafficFeedDirectory TrafficFeedDirectoryFactory(string folderPath = "")
        {
            return new TrafficFeedDirectory
            {
                TrafficDirectory = folderPath ?? string.Empty
            };
        }

        /// <summary>
        /// The built service carries the portal's default task name and one portal URL property, so
        /// GetFeedPropsUpdateTypeEnumValue classifies it as portal-authorized whenever that URL is
        /// not blank.
        /// </summary>
        internal TrafficFeedGPService TrafficFeedGPServiceAuthorizedByPortalFactory(NDTrafficFeedGPServiceAuthorizationPortal authorizationPortal)
        {
            var trafficFeedGPService = new TrafficFeedGPService
            {
                ServiceName = ServiceNameOfTrafficFeedGPServiceAuthorizedByPortal,
                TaskName = authorizationPortal.DefaultTaskName
            };

            SetAuthorizationPortal(trafficFeedGPService, authorizationPortal.PortalUrl);

            return trafficFeedGPService;
        }

        internal TrafficFeedGPService TrafficFeedGPServiceAuthorizedByCredentialsFactory()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// True only when the location is exactly the base TrafficFeedLocation type, not a derived
        /// one; such a location is treated like no location at all.
        /// </summary>
        internal static bool IsUsingLogicalAbstractBaseTMCFeedLocation(TrafficData trafficData)
        {
            return trafficData?.TrafficFeedLocation?.GetType() == typeof(TrafficFeedLocation);
        }

        internal static TrafficFeedLocation QueryTMCFeedLocationToApply(TrafficData trafficData, bool queryEmptyContentAsNull)
        {
            if (IsUsingLogicalAbstractBaseTMCFeedLocation(trafficData))
            {
                return null;
            }

            TrafficFeedLocation feedLocation = trafficData?.TrafficFeedLocation;

            if (feedLocation is null)
            {
                return null;
            }

            if (queryEmptyContentAsNull)
            {
                var isEmptyFeedLocation = false;

                if (feedLocation is TrafficFeedDirectory feedDirectory)
                {
                    isEmptyFeedLocation = string.IsNullOrEmpty(feedDirectory.TrafficDirectory);
                }
                else if (feedLocation is TrafficFeedGPService feedGPService)
                {
                    // Example: a GP service with empty service and task names and no connection
                    // property entries is empty and yields null; any one of those set keeps it.
                    isEmptyFeedLocation = string.IsNullOrEmpty(feedGPService.ServiceName) && string.IsNullOrEmpty(feedGPService.TaskName);

                    if (isEmptyFeedLocation)
                    {
                        isEmptyFeedLocation = !(feedGPService.ConnectionProperties?.QueryDictionary()?.Any() ?? false);
                    }
                }

                if (isEmptyFeedLocation)
                {
                    return null;
                }
            }

            return feedLocation;
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// A directory is Directory whatever its path. A GP service is classified by its connection
        /// property count: 0 gives None, 1 gives portal-authorized only when that property is a
        /// non-blank portal URL (else None), and 2 or more gives credentials-authorized. Anything
        /// else, including null, is None.
        /// </summary>
        private static TrafficFeedUpdateType GetFeedPropsUpdateTypeEnumValue(TrafficFeedLocation feedProps)
        {
            switch (feedProps)
            {
                case TrafficFeedDirectory _:
                    return TrafficFeedUpdateType.Directory;

                case TrafficFeedGPService gpService:
                {
                    var count = gpService.ConnectionProperties?.GetLength() ?? 0;

                    if (count == 0)
                    {
                        return TrafficFeedUpdateType.None;
                    }

                    if (count == 1)
                    {
                        var authorizationPortal = GetAuthorizationPortal(gpService.ConnectionProperties);

                        if (!string.IsNullOrWhiteSpace(authorizationPortal))
                        {
                            return TrafficFeedUpdateType.GPServiceAuthorizedByPortal;
                        }

                        return TrafficFeedUpdateType.None;
                    }

                    return TrafficFeedUpdateType.GPServiceAuthorizedByCredentials;
                }
                default:
                    return TrafficFeedUpdateType.None;
            }
        }

        /// <summary>
        /// None and unknown values give null, which makes SetFeedProps refuse any location for
        /// them.
        /// </summary>
        private static Type GetTypeOfFeedProps(TrafficFeedUpdateType enumValue)
        {
            switch (enumValue)
            {
                case TrafficFeedUpdateType.Directory:
                    return typeof(TrafficFeedDirectory);

                case TrafficFeedUpdateType.GPServiceAuthorizedByPortal:
                case TrafficFeedUpdateType.GPServiceAuthorizedByCredentials:
                    return typeof(TrafficFeedGPService);

                case TrafficFeedUpdateType.None:
                default:
                    return null;
            }
        }

        /// <summary>
        /// A directory is valid when its path is not blank; a GP service needs at least one
        /// connection property plus non-blank service and task names; anything else, including
        /// null, is invalid.
        /// </summary>
        internal static bool IsValidFeed(TrafficFeedLocation feedLocation)
        {
            if (feedLocation is TrafficFeedDirectory feedDirectory)
            {
                return !string.IsNullOrWhiteSpace(feedDirectory.TrafficDirectory);
            }
            else if (feedLocation is TrafficFeedGPService feedGPService)
            {
               var count = feedGPService.ConnectionProperties?.GetLength() ?? 0;

                return count > 0 &&
                       !string.IsNullOrWhiteSpace(feedGPService.ServiceName) &&
                       !string.IsNullOrWhiteSpace(feedGPService.TaskName);
            }

            return false;
        }

        #endregion
    }
}
