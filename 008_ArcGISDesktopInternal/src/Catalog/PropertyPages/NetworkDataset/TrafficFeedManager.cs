/*
 * Keeps one candidate traffic feed location for each update type (a directory, a GP service
 * authorized by a portal, a GP service authorized by credentials) for a network dataset's traffic
 * data, and tracks which type is persisted and which is active. The constructor reads the stored
 * feed through QueryFeedModel, classifies it, and seeds the lookup with it.
 * LoadAuthorizationPortals must then be awaited to fetch portal information; it passes that
 * information to PostInitializeFeedProps, which adds default candidates for the types that were
 * not persisted. Static helpers read and write the portal URL in a GP service's connection
 * properties and check whether a feed location is complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using CIM = ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset {

	public sealed class TrafficFeedManager {

		internal TrafficFeedManager (	CIM.TrafficData  trafficData, 
																	string           taskNameHint
																) {
			// Only the stored feed is examined here; portal candidates and the credentials status
			// stay unset until LoadAuthorizationPortals runs.
			PreInitializeFeedProps (trafficData, taskNameHint);
		}

		internal void PreInitializeFeedProps (CIM.TrafficData  trafficData, 
																					string           taskNameHint
																				) {
			// A missing feed, or one whose runtime type is exactly the base
			// CIM.TrafficFeedLocation, comes back as null, so it classifies as None and nothing is
			// stored.
			var trafficFeedLocation = QueryFeedModel (trafficData);
			TaskNameHint = taskNameHint;
			PersistedTrafficFeedUpdateType = GetFeedPropsUpdateTypeEnumValue (trafficFeedLocation);
			PreviousTrafficFeedUpdateType = PersistedTrafficFeedUpdateType;
			if (PersistedTrafficFeedUpdateType != TrafficFeedUpdateType.None) {
				SetFeedProps (PersistedTrafficFeedUpdateType, trafficFeedLocation);
			}
			// Active is assigned after the lookup is seeded. When it is None, ActiveFeedProps
			// returns null because SetFeedProps never stores a None entry.
			ActiveFeedUpdateType = PersistedTrafficFeedUpdateType;
		}

		internal void PostInitializeFeedProps (	NDTrafficFeedGPServiceAuthorizationPortal []  ndTrafficFeedGPServiceAuthorizationPortalArray,
																						string                                trafficFeedAuthorizedByCredentialsFeedUrl,
																						string                                trafficFeedAuthorizedByCredentialsErrorMessage
																					) {
			AuthorizationPortalArray                       = ndTrafficFeedGPServiceAuthorizationPortalArray;
			TrafficFeedAuthorizedByCredentialsFeedUrl      = trafficFeedAuthorizedByCredentialsFeedUrl;
			TrafficFeedAuthorizedByCredentialsErrorMessage = trafficFeedAuthorizedByCredentialsErrorMessage;
			// A persisted directory is kept as it is; otherwise an empty-path directory is added
			// so that the user can switch to Directory. Calling this again replaces any directory
			// candidate set in between.
			if (PersistedTrafficFeedUpdateType != TrafficFeedUpdateType.Directory) {
				var trafficFeedDirectory = TrafficFeedDirectoryFactory ();
				SetFeedProps (TrafficFeedUpdateType.Directory, trafficFeedDirectory);
			}
			// A persisted portal-authorized service is left untouched, and with an empty portal
			// array no portal candidate is built. LoadAuthorizationPortals turns a null result
			// into an empty array before calling this, because Any on a null array would throw.
			if ((PersistedTrafficFeedUpdateType != TrafficFeedUpdateType.GPServiceAuthorizedByPortal) && ndTrafficFeedGPServiceAuthorizationPortalArray.Any ()) {
				NDTrafficFeedGPServiceAuthorizationPortal authorizationPortal;
				// Portals with a traffic feed URL are preferred, falling back to all portals;
				// within that set, the first active one wins, else the first. Example: A (no feed
				// URL, active), B (feed URL, inactive), C (feed URL, active) gives candidateArray1
				// = [B, C], candidateArray2 = [C], and C is picked.
				var candidateArray1 = ndTrafficFeedGPServiceAuthorizationPortalArray.Where ( p => !String.IsNullOrWhiteSpace (p.TrafficFeedUrl)).ToArray ();
				if (!candidateArray1.Any ())
					candidateArray1 = ndTrafficFeedGPServiceAuthorizationPortalArray;
				var candidateArray2 = candidateArray1.Where ( p => p.IsActive).ToArray ();
				if (candidateArray2.Any ())
					authorizationPortal = candidateArray2.First ();
				else
					authorizationPortal = candidateArray1.First ();
				// The new service takes the chosen portal's DefaultTaskName and PortalUrl.
				var trafficFeedGPServiceAuthorizedByPortal = TrafficFeedGPServiceAuthorizedByPortalFactory (authorizationPortal);
				SetFeedProps (TrafficFeedUpdateType.GPServiceAuthorizedByPortal, trafficFeedGPServiceAuthorizedByPortal);
			}
		}

		internal TrafficFeedUpdateType ActiveFeedUpdateType {
			get; set;
		}

		internal TrafficFeedUpdateType PersistedTrafficFeedUpdateType {
			get; set;
		}

		internal TrafficFeedUpdateType PreviousTrafficFeedUpdateType {
			get; set;
		}

		/// <summary>
		/// Null when the active type has no entry in the lookup, including None.
		/// </summary>
		internal CIM.TrafficFeedLocation ActiveFeedProps {
			get {
				return GetFeedProps (ActiveFeedUpdateType);
			}
		}

		/// <summary>
		/// Holds at most one location per update type. Each value's exact runtime type equals
		/// GetTypeOfFeedProps of its key, because SetFeedProps enforces that.
		/// </summary>
		private Dictionary<TrafficFeedUpdateType, CIM.TrafficFeedLocation> feedPropsLookup { get; } = new Dictionary<TrafficFeedUpdateType, CIM.TrafficFeedLocation> ();

		internal string  TaskNameHint { 
			get; set; 
		}

		internal NDTrafficFeedGPServiceAuthorizationPortal [] AuthorizationPortalArray {
			get; set;
		}

		internal string TrafficFeedAuthorizedByCredentialsFeedUrl {
			get; set;
		}

		internal string TrafficFeedAuthorizedByCredentialsErrorMessage {
			get; set;
		}

		/// <summary>
		/// For a portal-authorized active feed, the stored portal URL is reported as used, together
		/// with its task name only if that URL is non-blank. For a credentials-authorized active
		/// feed, its feed URL and error message are fetched instead. The portals are then queried
		/// with the hint task name, converted, and handed to PostInitializeFeedProps.
		/// </summary>
		internal async	Task	LoadAuthorizationPortals () {
			try {
				var  usedPortalUrl                                  = String.Empty;
				var  usedTaskName                                   = String.Empty;
				var  hintTaskName                                   = TaskNameHint;
				var  trafficFeedAuthorizedByCredentialsFeedUrl      = String.Empty;
				var  trafficFeedAuthorizedByCredentialsErrorMessage = String.Empty;
				if (ActiveFeedProps is CIM.TrafficFeedGPService activeTrafficFeedGPService) {
					if (ActiveFeedUpdateType == TrafficFeedUpdateType.GPServiceAuthorizedByPortal) {
						usedPortalUrl = GetAuthorizationPortal (activeTrafficFeedGPService);
						if (!String.IsNullOrWhiteSpace (usedPortalUrl)) {
							usedTaskName  =  activeTrafficFeedGPService.TaskName;
						}
					} else if (ActiveFeedUpdateType == TrafficFeedUpdateType.GPServiceAuthorizedByCredentials) {
						if (ActiveFeedProps is CIM.TrafficFeedGPService trafficFeedGPServiceAuthorizedByCredentials) {
							(trafficFeedAuthorizedByCredentialsFeedUrl, trafficFeedAuthorizedByCredentialsErrorMessage) = await ItemInfoHelper.GetNDCandidateTrafficFeedGPServiceAuthorizedByCredentialsStatusInfoAsync (trafficFeedGPServiceAuthorizedByCredentials);
						}
					}
				}
				var  authorizationPortalArray = await ItemInfoHelper.GetNDTrafficFeedGPServiceAuthorizationPortalsAsync (usedPortalUrl, usedTaskName, hintTaskName);
				// A null portal result becomes an empty array, so PostInitializeFeedProps always
				// receives a non-null array from here.
				PostInitializeFeedProps (authorizationPortalArray?.Select (interop => NDStructFactory.NDTrafficFeedGPServiceAuthorizationPortalFactory (interop)).ToArray () ?? [], trafficFeedAuthorizedByCredentialsFeedUrl, trafficFeedAuthorizedByCredentialsErrorMessage);
			} catch (Exception ex) {
				// Exceptions are logged and swallowed, so an awaiting caller cannot tell whether
				// PostInitializeFeedProps ran.
				ExceptionLogger.Log (ex);
			}
		}

		internal CIM.TrafficFeedLocation  GetFeedProps (TrafficFeedUpdateType  enumValue) {
			if (feedPropsLookup.TryGetValue (enumValue, out var  feedProps)) {
				return feedProps;
			} else {
				return null;
			}
		}

		/// <summary>
		/// A non-null location is stored only when its exact runtime type matches the type mapped
		/// for the update type, so subclasses are rejected. A mismatch, or the update type None, is
		/// ignored silently. Example: SetFeedProps (Directory, a TrafficFeedGPService) changes
		/// nothing.
		/// </summary>
		internal void  SetFeedProps (TrafficFeedUpdateType enumValue, CIM.TrafficFeedLocation feedProps) {
			bool  isFeedPropsNotNull = (feedProps != null);
			bool  isFeedPropsNull    = !isFeedPropsNotNull;
			if (isFeedPropsNotNull) {
				var  feedPropsType    = feedProps.GetType ();
				var  enumValueMapType = GetTypeOfFeedProps (enumValue);
				if ((enumValueMapType != null) && (enumValueMapType == feedPropsType)) {
					feedPropsLookup [enumValue] = feedProps;
					return;
				}
			} else if (isFeedPropsNull) {
				// If we are here, then the business flow wanted "feedProps" to be null.
				//
				// This effectively means the designer has told us we need to remove the enum "enumValue" and its corresponding "CIM.TrafficFeedLocation".
				// If it exists.
				if (feedPropsLookup.ContainsKey (enumValue)) {
					// Resetting Active keeps ActiveFeedUpdateType from naming an entry that no
					// longer exists.
					if (enumValue == ActiveFeedUpdateType) {
						ActiveFeedUpdateType  =  TrafficFeedUpdateType.None;
					}
					feedPropsLookup.Remove (enumValue);
				}
			}
		}

		/// <summary>
		/// Connection property key used by SetAuthorizationPortal and GetAuthorizationPortal.
		/// </summary>
		static private string  PropKey_PortalUrl = "portalUrl";

		/// <summary>
		/// Connection property key read by GetCredentialsUrl.
		/// </summary>
		static private string  PropKey_CredentialsUrl = "URL";

		/// <summary>
		/// Fixed service name given to every service built by
		/// TrafficFeedGPServiceAuthorizedByPortalFactory, so such services always pass the
		/// ServiceName test in IsValidFeed.
		/// </summary>
		static internal string ServiceNameOfTrafficFeedGPServiceAuthorizedByPortal  { get; }  =  "[TrafficFeedGPServiceNameConfiguredForPortal]";

		/// <summary>
		/// Returns false for a null service; otherwise creates the property set if absent and
		/// returns whatever SetStringPropValue reports when writing or creating the portal key.
		/// </summary>
		static internal bool SetAuthorizationPortal (CIM.TrafficFeedGPService  trafficfeedGPServiceAuthorizedByPortal, string portalUrl) {
			if (trafficfeedGPServiceAuthorizedByPortal == null) {
				return false;
			} else {
				var  connectionProperties = trafficfeedGPServiceAuthorizedByPortal.ConnectionProperties;
				if (connectionProperties == null) {
					connectionProperties = new ();
					trafficfeedGPServiceAuthorizedByPortal.ConnectionProperties  =  connectionProperties;
				}
				return connectionProperties.SetStringPropValue (PropKey_PortalUrl, portalUrl, bCreateIfDoesntExist : true);
			}
		}

		/// <summary>
		/// Every string is empty, the task name array is empty and every flag is false, so callers
		/// can test PortalUrl with IsNullOrEmpty.
		/// </summary>
		static internal NDTrafficFeedGPServiceAuthorizationPortal TrafficFeedGPServiceAuthorizationPortalStructFactory () {
			return new NDTrafficFeedGPServiceAuthorizationPortal {
				PortalUrl                      = string.Empty,
				TrafficDataServiceUrl          = string.Empty,
				TrafficFeedUrl                 = string.Empty,
				AuthorizedTaskNames            = new string [0],
				DefaultTaskName                = string.Empty,
				IsUsedAuthorizationPortal      = false,
				IsManaged                      = false,
				IsActive                       = false,
				IsSignedOn                     = false,
				OrganizationName               = string.Empty,
				ErrorCode                      = 0,
				ErrorSubCode                   = 0,
				ErrorMessage                   = string.Empty
			};
		}

		/// <summary>
		/// Queries the default portal from the "AuthorizationPortalArray" or a "dummy" portal info if the array is empty
		/// </summary>
		/// <returns>The default portal from the "AuthorizationPortalArray" or a "dummy" portal info if the array is empty</returns>
		internal NDTrafficFeedGPServiceAuthorizationPortal QueryDefaultAuthorizationPortal () {
			// This empty portal is returned unchanged when the array is empty.
			var  defaultAuthorizationPortal = TrafficFeedGPServiceAuthorizationPortalStructFactory ();
			var  authorizationPortalArray = this.AuthorizationPortalArray;
			if (authorizationPortalArray.Any ()) {
				// A portal marked IsUsedAuthorizationPortal but having an empty PortalUrl is
				// treated the same as no match and falls through to the tiers below.
				defaultAuthorizationPortal = authorizationPortalArray.FirstOrDefault ( p => p.IsUsedAuthorizationPortal);
				if (String.IsNullOrEmpty (defaultAuthorizationPortal.PortalUrl)) {
					// If we are here, then "IsUsedAuthorizationPortal" is false for all portals of "AuthorizationPortalArray".
					//
					// However, "call tryout" in the order of humane priority.
					var  aaArrayCandidateArray = authorizationPortalArray.Where ( p => !String.IsNullOrWhiteSpace (p.TrafficFeedUrl) ).ToArray ();
					if (!aaArrayCandidateArray.Any ()) {
						aaArrayCandidateArray = authorizationPortalArray.Where ( p => !String.IsNullOrWhiteSpace (p.TrafficDataServiceUrl) ).ToArray ();
						if (!aaArrayCandidateArray.Any ()) {
							aaArrayCandidateArray = authorizationPortalArray.Where ( p => p.IsSignedOn ).ToArray ();
							if (!aaArrayCandidateArray.Any ()) {
								aaArrayCandidateArray = authorizationPortalArray;
							}
						}
					}
					if (aaArrayCandidateArray.Any ()) {
						// Within the tier, the first active portal is preferred; if none is
						// active, or the active one has an empty PortalUrl, the first portal of
						// the tier is used. The tier cannot be empty here, because the last
						// fallback is the whole non-empty array.
						defaultAuthorizationPortal = aaArrayCandidateArray.FirstOrDefault ( p => p.IsActive);
					}
					if (String.IsNullOrEmpty (defaultAuthorizationPortal.PortalUrl)) {
						defaultAuthorizationPortal = aaArrayCandidateArray.FirstOrDefault ();
					}
				}
			}
			return defaultAuthorizationPortal;
		}

		static internal string GetAuthorizationPortal (CIM.TrafficFeedGPService trafficfeedGPServiceAuthorizedByPortal) {
			// Null-tolerant overload; yields an empty string when the service is null.
			return GetAuthorizationPortal (trafficfeedGPServiceAuthorizedByPortal?.ConnectionProperties);
		}

		static internal string GetAuthorizationPortal (CIM.PropertySet connectionProperties) {
			var  portalUrl = connectionProperties?.GetStringPropValue (PropKey_PortalUrl);
			// Yields an empty string, not null, when the property set or the key is missing,
			// whereas GetCredentialsUrl passes null through.
			return (portalUrl == null) ? String.Empty : portalUrl;
		}

		static internal string GetCredentialsUrl (CIM.TrafficFeedGPService  trafficfeedGPServiceAuthorizedByCredentials) {
			return GetCredentialsUrl (trafficfeedGPServiceAuthorizedByCredentials?.ConnectionProperties);
		}

		static internal string GetCredentialsUrl (CIM.PropertySet connectionProperties) {
			return connectionProperties?.GetStringPropValue (PropKey_CredentialsUrl);
		}

		/// <summary>
		/// A null path becomes empty; the default empty path gives a directory that IsValidFeed
		/// rejects until a path is set.
		/// </summary>
		static internal CIM.TrafficFeedDirectory  TrafficFeedDirectoryFactory (string folderPath = "") {
			return new CIM.TrafficFeedDirectory {
				TrafficDirectory = folderPath ?? String.Empty
			};
		}

		internal CIM.TrafficFeedGPService TrafficFeedGPServiceAuthorizedByPortalFactory (NDTrafficFeedGPServiceAuthorizationPortal authorizationPortal) {
			var trafficFeedGPService = new CIM.TrafficFeedGPService {
				ServiceName = TrafficFeedManager.ServiceNameOfTrafficFeedGPServiceAuthorizedByPortal,
				TaskName    = authorizationPortal.DefaultTaskName
			};
			// The boolean from SetAuthorizationPortal is not checked; the service is returned
			// whether or not the portal URL was written.
			TrafficFeedManager.SetAuthorizationPortal (trafficFeedGPService, authorizationPortal.PortalUrl);
			return trafficFeedGPService;
		}

		internal CIM.TrafficFeedGPService TrafficFeedGPServiceAuthorizedByCredentialsFactory () {
			throw new NotSupportedException ();
		}

		/// <summary>
		/// Only derived location types are returned; a null or base-typed location yields null,
		/// which the callers treat as no feed.
		/// </summary>
		static internal CIM.TrafficFeedLocation QueryFeedModel (CIM.TrafficData  trafficData) {
			var  trafficFeedLocation = trafficData?.TrafficFeedLocation;
			if (trafficFeedLocation == null) {
				// Case AA
				return null;
			} else if (trafficFeedLocation.GetType () == typeof (CIM.TrafficFeedLocation)) {
				// Case BB
				return null;
			} else {
				// Case CC
				return trafficFeedLocation;
			}
		}

		/// <summary>
		/// A directory always classifies as Directory, whatever its path. A GP service is
		/// classified by the number of its connection properties: 0 gives None, 1 gives
		/// portal-authorized only if the portal URL is non-blank, and 2 or more gives
		/// credentials-authorized whatever the keys are. Example: {portalUrl, URL} counts 2 and
		/// yields GPServiceAuthorizedByCredentials.
		/// </summary>
		static private TrafficFeedUpdateType GetFeedPropsUpdateTypeEnumValue (CIM.TrafficFeedLocation  feedProps) {
			if (feedProps is CIM.TrafficFeedDirectory) {
				return TrafficFeedUpdateType.Directory;
			} else if (feedProps is CIM.TrafficFeedGPService trafficFeedGPService) {
				var  connectionProperties = trafficFeedGPService.ConnectionProperties;
				var  connectionPropertiesLength = connectionProperties?.GetLength () ?? 0;
				if (connectionPropertiesLength == 0) {
					// This is an odd situation that should not occur for normal business flow.
					// Are we merely reading a malformed dataset ?
					return TrafficFeedUpdateType.None;
				} else if (connectionPropertiesLength == 1) {
					// The only allowed property is the portalUrl. If there is a portal, then this is the case.
					var portalUrl = GetAuthorizationPortal (connectionProperties);
					if (!String.IsNullOrWhiteSpace (portalUrl)) {
						return TrafficFeedUpdateType.GPServiceAuthorizedByPortal;
					} else {
						// Similar to what happened before.
						return TrafficFeedUpdateType.None;
					}
				} else {
					// This means that we have more than one property key. (Given that this one has at least one property key wrt the above xy tests)
					// Assume that we have a CIM.TrafficFeedGPService that uses credentials.
					return TrafficFeedUpdateType.GPServiceAuthorizedByCredentials;
				}
			} else {
				return TrafficFeedUpdateType.None;
			}
		}

		/// <summary>
		/// Supplies the exact type that SetFeedProps compares against; the null returned for None
		/// means a None entry is never stored.
		/// </summary>
		static private Type GetTypeOfFeedProps (TrafficFeedUpdateType enumValue) {
			switch (enumValue) {
				case TrafficFeedUpdateType.Directory:
					return typeof (CIM.TrafficFeedDirectory);
				case TrafficFeedUpdateType.GPServiceAuthorizedByPortal:
				case TrafficFeedUpdateType.GPServiceAuthorizedByCredentials:
					return typeof (CIM.TrafficFeedGPService);
				case TrafficFeedUpdateType.None:
				default:
					return null;
			}
		}

		/// <summary>
		/// A directory needs a non-blank path. A GP service needs at least one connection property
		/// and a non-blank ServiceName and TaskName, so a portal-built service depends on its
		/// portal's DefaultTaskName. Null or any other type yields false.
		/// </summary>
		static internal bool IsValidFeed (CIM.TrafficFeedLocation  feedLocation) {
			if (feedLocation is CIM.TrafficFeedDirectory trafficFeedDirector) {
				return !String.IsNullOrWhiteSpace (trafficFeedDirector.TrafficDirectory);
			} else if (feedLocation is CIM.TrafficFeedGPService trafficFeedGPService) {
				var  connectionProperties = trafficFeedGPService.ConnectionProperties;
				var  connectionPropertiesLength = connectionProperties?.GetLength () ?? 0;
				return ( connectionPropertiesLength > 0 ) && 
							 !String.IsNullOrWhiteSpace (trafficFeedGPService.ServiceName) &&
						   !String.IsNullOrWhiteSpace (trafficFeedGPService.TaskName);
			} else {
				return false;
			}
		}
	}
}
