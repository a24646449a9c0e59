using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Workflow.Client;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using System;
using System.Collections.Specialized;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// Keeps the list of link origins the user has allowed downloads from, persisted in user
    /// settings outside test mode.
    /// </summary>
    internal class RoamingSettingsManager : IRoamingSettingsManager
    {

        #region Constructors
        public RoamingSettingsManager()
        {
            #region Initialize Allowed Links
            // Load the allowed links roaming setting
            try
            {
                // In test mode the stored setting is never read, so the defaults below are always
                // used.
                if (!FrameworkApplication.TestMode)
                {
                    AllowedLinkCollection =
                    Properties.Settings.Default.AllowedLinks;
                }
                // An empty stored collection is treated the same as a missing one and replaced
                // with the defaults.
                if (AllowedLinkCollection is null || AllowedLinkCollection.Count < 1)
                {
                    AllowedLinkCollection = new StringCollection
                    {

                        // initialize the collection with a default set of allowed domains
                        "https://www.maker.example",
                        "https://www.arcgis.com",

                    };
                }
                // Save if changed and not test mode.
                // Running background threads with asynchronous tests causes quasi-random failures
                // (unverifiable exceptions and accessviolationexceptions) when they try to save the settings.
                if (!FrameworkApplication.TestMode)
                {
                    // Writes back even when the stored value was unchanged, so defaults reach the
                    // settings file on first run.
                    Properties.Settings.Default.AllowedLinks = AllowedLinkCollection;
                    Properties.Settings.Default.Save();
                }
                // Log any exceptions.
            }
            catch (Exception ex)
            {
                // Any failure reading or saving settings is only logged; the collection may then
                // be null or hold only the defaults.
                Logger.Log(() =>
                {
                    return $"Error occurred when initializing the allowed links collection" +
                           $" with the user.config file: {ex}";
                }, VerbosityLevel.Info, ".ctor");
            }
            #endregion
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The roaming setting collection of allowed urls.
        /// </summary>
        public StringCollection AllowedLinkCollection { get; set; }
        /// <summary>
        /// Save a url to the allowed links collection.
        /// </summary>
        /// <param name="url"> The url to add to the collection.</param>
        public void SaveAllowedLinks(string url)
        {
            // Add the url to the roaming settings
            try
            {
                // Links are stored by origin, so two urls on the same host and port share one
                // entry.
                var originOrUrl = GetOriginOrDefault(url);
                var changed = false;
                // Add the domain to the collection of allowed links,
                // or initialize the collection with this domain if it's null.
                if (!(AllowedLinkCollection is null) && !AllowedLinkCollection.Contains(originOrUrl))
                {
                    AllowedLinkCollection.Add(originOrUrl);
                    changed = true;
                }
                else if (AllowedLinkCollection is null)
                {
                    AllowedLinkCollection = new StringCollection { originOrUrl };
                    changed = true;
                }
                // Save the collection if it changed and not in test mode.
                // Running background threads with asynchronous tests causes
                // quasi-random failures (unverifiable exceptions and accessviolationexceptions)
                // when they try to save the settings.
                if (!FrameworkApplication.TestMode && changed)
                {
                    Properties.Settings.Default.AllowedLinks = AllowedLinkCollection;
                    Properties.Settings.Default.Save();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(() =>
                {
                    return $"Error occurred when saving a link to" +
                           $" the user.config file: {ex}";
                }, VerbosityLevel.Info, nameof(SaveAllowedLinks));
            }
        }

        /// <summary>
        /// Does the url represent a URL that the user has already granted 
        /// permission to download content?
        /// </summary>
        ///<param name="url"> The url to check.</param>
        public bool IsInAllowedLinkCollection(string url)
        {

            // The active portal is always allowed, even when it is not stored in the collection.
            var portalOrigin = GetOriginOrDefault(WorkflowClientModule.WorkflowPane.ItemSelectVM.SelectedPortal); // From the active workflow portal setting (WorkflowClientModule).

            return GetOriginOrDefault(url) == portalOrigin  // Is the url the active workflow portal URL?
                   || (AllowedLinkCollection is not null && AllowedLinkCollection.Contains(GetOriginOrDefault(url)));

        }
        #endregion
        /// <summary>
        /// Gets the origin of the url (scheme, host, and port) or the url if not successful.
        /// </summary>
        /// <param name="url"> The url to find the origin of.</param>
        /// <returns> The origin of the url or the url if not able to be found</returns>
        public string GetOriginOrDefault(string url)
        { 
            // Stays empty when parsing fails, which makes the method fall back to the input.
            var originAsString = string.Empty;
            try
            {
                // Throws for relative, malformed or null input; that case is logged and the raw
                // url is returned, so null in gives null out.
                var uri = new Uri(url);
                originAsString = uri.GetLeftPart(UriPartial.Authority);
            }
            catch (Exception ex)
            {
                Logger.Log(() =>
                {
                    return $"Error occurred when getting the origin of the url: {ex.ToString()}";
                }, VerbosityLevel.Info, nameof(GetOriginOrDefault));
            }
            return !string.IsNullOrEmpty(originAsString) ? originAsString : url;
        }
    }
}
