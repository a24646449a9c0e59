/*
 * Gives the traffic settings page its texts, one static read-only property per resource key. Each
 * getter passes its own name as a literal to GetResourceString. That helper looks the key up
 * through a ResourceManager created on the first read for this class's embedded resources, using
 * the calling thread's current UI culture. Because only the manager is kept, each read looks the
 * text up again and follows the culture in force at that moment.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res
{
    using System.Globalization;
    using System.Resources;
    using System.Threading;

    /// <summary>
    /// The texts of the network dataset's traffic settings property page, read from the assembly's resources
    /// for the current UI culture on every read.
    /// </summary>
    internal class TrafficSettingsPropertyPageViewRes
    {
        /// <summary>
        /// Null until any of the properties below is first read; after that every read goes through
        /// the same manager.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// The base name comes from the type's full name, so renaming the class or changing its
        /// namespace changes which embedded resources are searched; the .resources names must
        /// follow.
        /// </summary>
        private static ResourceManager ResourceManager =>
            resourceMan ??= new ResourceManager(typeof(TrafficSettingsPropertyPageViewRes).FullName, typeof(TrafficSettingsPropertyPageViewRes).Assembly);

        /// <summary>
        /// Returns the resource value with no formatting. A key that no culture in the fallback
        /// chain holds yields null, while resources missing altogether for the base name throw
        /// MissingManifestResourceException.
        /// </summary>
        private static string GetResourceString(string key)
        {
            // Per-thread value: a read made on a background thread follows that thread's UI
            // culture, which need not match the one the page's thread uses.
            CultureInfo cultureInfo = Thread.CurrentThread.CurrentUICulture;
            // For example, with UI culture pt-BR the lookup tries pt-BR, then pt, then the neutral
            // resources, stopping at the first that holds the key.
            return ResourceManager.GetString(key, cultureInfo);
        }

        /// <summary>
        /// Keys are compared case-sensitively, since IgnoreCase keeps its default of false, so each
        /// literal must match its resource entry exactly.
        /// </summary>
        public static string GeneralTrafficSubPageHeaderWithAccessKey => GetResourceString("GeneralTrafficSubPageHeaderWithAccessKey");
        public static string General_Info_Traffic_Not_IsActive => GetResourceString("General_Info_Traffic_Not_IsActive");
        /// <summary>
        /// Lookups go through the manager's cached resource sets, so repeated reads after the first
        /// in a culture do not reload the resources.
        /// </summary>
        public static string General_ToggleTrafficUsageNotSupported => GetResourceString("General_ToggleTrafficUsageNotSupported");
        public static string General_Warning_SameTableIsAssignedForBothHistoricalAndLiveUsage => GetResourceString("General_Warning_SameTableIsAssignedForBothHistoricalAndLiveUsage");
        public static string HistoricalTrafficSubPageHeaderWithAccessKey => GetResourceString("HistoricalTrafficSubPageHeaderWithAccessKey");
        /// <summary>
        /// The Historical_ getters are independent lookups; reading two of them on either side of a
        /// culture change can give texts in two languages.
        /// </summary>
        public static string Historical_Error_LastTimeSliceEndsPastMidnight => GetResourceString("Historical_Error_LastTimeSliceEndsPastMidnight");
        /// <summary>
        /// Placeholders in this text are not filled here; the getter hands back the stored string,
        /// and the caller formats it.
        /// </summary>
        public static string Historical_Error_MissingComponentsFormat1Arg => GetResourceString("Historical_Error_MissingComponentsFormat1Arg");
        public static string Historical_Error_MissingProperties => GetResourceString("Historical_Error_MissingProperties");
        public static string Historical_Error_RequiredButNotConfigured => GetResourceString("Historical_Error_RequiredButNotConfigured");
        public static string Historical_Error_TotalMinutesOfAllTimeSlicesGreaterThan24Hours => GetResourceString("Historical_Error_TotalMinutesOfAllTimeSlicesGreaterThan24Hours");
        public static string Historical_FirstTimeSliceFieldHeader => GetResourceString("Historical_FirstTimeSliceFieldHeader");
        /// <summary>
        /// Each Historical_Info_ and Historical_Error_ text is a separate entry; a page that shows
        /// several reads each property on its own.
        /// </summary>
        public static string Historical_Info_OnlyOneTimeSliceDefined => GetResourceString("Historical_Info_OnlyOneTimeSliceDefined");
        public static string Historical_Info_OptionalButNotConfigured => GetResourceString("Historical_Info_OptionalButNotConfigured");
        public static string Historical_Info_Traffic_Not_IsActive => GetResourceString("Historical_Info_Traffic_Not_IsActive");
        public static string Historical_LastTimeSliceFieldHeader => GetResourceString("Historical_LastTimeSliceFieldHeader");
        public static string Historical_ProfilesTableHeader => GetResourceString("Historical_ProfilesTableHeader");
        public static string Historical_StreetsProfilesJoinTableHeader => GetResourceString("Historical_StreetsProfilesJoinTableHeader");
        /// <summary>
        /// This and the next three TimeSpan texts are separate keys; nothing here chooses between
        /// them or combines them, which is left to the caller.
        /// </summary>
        public static string Historical_TimeSpanDaysFormat1Arg => GetResourceString("Historical_TimeSpanDaysFormat1Arg");
        public static string Historical_TimeSpanHoursAndMinutesFormat2Arg => GetResourceString("Historical_TimeSpanHoursAndMinutesFormat2Arg");
        public static string Historical_TimeSpanHoursFormat1Arg => GetResourceString("Historical_TimeSpanHoursFormat1Arg");
        public static string Historical_TimeSpanMinutesFormat1Arg => GetResourceString("Historical_TimeSpanMinutesFormat1Arg");
        /// <summary>
        /// A null return used as the format of string.Format would throw ArgumentNullException, so
        /// a missing entry surfaces where the text is formatted.
        /// </summary>
        public static string Historical_TrafficProfileAssignmentDayOfWeekProfileIDFieldsNameFormat1Arg => GetResourceString("Historical_TrafficProfileAssignmentDayOfWeekProfileIDFieldsNameFormat1Arg");
        public static string Historical_TrafficProfileAssignmentDayOfWeekToProfileIDMappingsHeader => GetResourceString("Historical_TrafficProfileAssignmentDayOfWeekToProfileIDMappingsHeader");
        public static string Historical_TrafficProfilesFreeflowGenericFieldHeader => GetResourceString("Historical_TrafficProfilesFreeflowGenericFieldHeader");
        public static string Historical_TrafficProfilesFreeflowSpeedFieldHeader => GetResourceString("Historical_TrafficProfilesFreeflowSpeedFieldHeader");
        public static string Historical_TrafficProfilesFreeflowTimeFieldHeader => GetResourceString("Historical_TrafficProfilesFreeflowTimeFieldHeader");
        /// <summary>
        /// GetResourceString is private, so this class reads no key that lacks a named property
        /// here; there is no lookup by a computed key.
        /// </summary>
        public static string LiveTrafficSetupErrorDisabledTrafficExtension => GetResourceString("LiveTrafficSetupErrorDisabledTrafficExtension");
        public static string LiveTrafficSetupErrorExpiredTrafficExtension1Arg => GetResourceString("LiveTrafficSetupErrorExpiredTrafficExtension1Arg");
        public static string LiveTrafficSetupErrorExtensionExpired => GetResourceString("LiveTrafficSetupErrorExtensionExpired");
        public static string LiveTrafficSetupErrorFolderCreationFailed => GetResourceString("LiveTrafficSetupErrorFolderCreationFailed");
        /// <summary>
        /// When the UI culture is invariant, the lookup goes straight to the neutral resources.
        /// </summary>
        public static string LiveTrafficSetupErrorInsufficientRights => GetResourceString("LiveTrafficSetupErrorInsufficientRights");
        public static string LiveTrafficSetupErrorMissingTrafficExtension => GetResourceString("LiveTrafficSetupErrorMissingTrafficExtension");
        public static string LiveTrafficSetupErrorQueryingData => GetResourceString("LiveTrafficSetupErrorQueryingData");
        public static string LiveTrafficSetupErrorServiceInaccessible => GetResourceString("LiveTrafficSetupErrorServiceInaccessible");
        public static string LiveTrafficSetupErrorServiceNotAuthenticated => GetResourceString("LiveTrafficSetupErrorServiceNotAuthenticated");
        /// <summary>
        /// The literal is the resource key as it stands, character for character; changing either
        /// side alone makes the getter return null.
        /// </summary>
        public static string LiveTrafficSetupErrorServiceNotSetupped => GetResourceString("LiveTrafficSetupErrorServiceNotSetupped");
        public static string LiveTrafficSetupNewFolderAlias => GetResourceString("LiveTrafficSetupNewFolderAlias");
        public static string LiveTrafficSetupNewFolderName => GetResourceString("LiveTrafficSetupNewFolderName");
        /// <summary>
        /// Returned raw; any argument is filled in by the caller's formatting, not here.
        /// </summary>
        public static string LiveTrafficSetupNewFolderNumberedName1Arg => GetResourceString("LiveTrafficSetupNewFolderNumberedName1Arg");
        public static string LiveTrafficSetupResponseErrorFailedItemCreation => GetResourceString("LiveTrafficSetupResponseErrorFailedItemCreation");
        public static string LiveTrafficSetupResponseErrorFailedItemShare => GetResourceString("LiveTrafficSetupResponseErrorFailedItemShare");
        public static string LiveTrafficSetupResponseErrorFailedItemUpdate => GetResourceString("LiveTrafficSetupResponseErrorFailedItemUpdate");
        public static string LiveTrafficSetupResponseErrorFailedServiceConnection => GetResourceString("LiveTrafficSetupResponseErrorFailedServiceConnection");
        public static string LiveTrafficSetupResponseErrorItemNotAccessible => GetResourceString("LiveTrafficSetupResponseErrorItemNotAccessible");
        /// <summary>
        /// No fallback text is built in: if the entry is missing, callers get null from this getter
        /// as from every other.
        /// </summary>
        public static string LiveTrafficSetupResponseErrorNoToken => GetResourceString("LiveTrafficSetupResponseErrorNoToken");
        public static string LiveTrafficSetupRootFolderName1Arg => GetResourceString("LiveTrafficSetupRootFolderName1Arg");
        public static string LiveTrafficSubPageHeaderWithAccessKey => GetResourceString("LiveTrafficSubPageHeaderWithAccessKey");
        /// <summary>
        /// Every property is static and computed, with no setter and no backing field, so callers
        /// cannot swap the text except by changing the resources or the UI culture.
        /// </summary>
        public static string Live_General_Status_RequestedLiveTrafficStandardTypeIsNotConfiguredFormat1Arg => GetResourceString("Live_General_Status_RequestedLiveTrafficStandardTypeIsNotConfiguredFormat1Arg");
        public static string Live_General_Status_TrafficFeed_Generic_LiveTrafficUseRequiresUseTimeZone => GetResourceString("Live_General_Status_TrafficFeed_Generic_LiveTrafficUseRequiresUseTimeZone");
        public static string Live_General_Warning_RequestedLiveTrafficStandardTypeFeedIsNotSetFormat1Arg => GetResourceString("Live_General_Warning_RequestedLiveTrafficStandardTypeFeedIsNotSetFormat1Arg");
        public static string Live_Info_Traffic_Not_IsActive => GetResourceString("Live_Info_Traffic_Not_IsActive");
        public static string Live_OpenLR_Checkbox_TooltipDisabled_MissingClientID => GetResourceString("Live_OpenLR_Checkbox_TooltipDisabled_MissingClientID");
        public static string Live_OpenLR_Error_NotSetAttributeMapping => GetResourceString("Live_OpenLR_Error_NotSetAttributeMapping");
        /// <summary>
        /// Mixed case inside a key, as in the lowercase tail here, must match the resource entry's
        /// name exactly.
        /// </summary>
        public static string Live_OpenLR_PropertyDisplayName_distanceCost => GetResourceString("Live_OpenLR_PropertyDisplayName_distanceCost");
        public static string Live_OpenLR_PropertyDisplayName_fow => GetResourceString("Live_OpenLR_PropertyDisplayName_fow");
        public static string Live_OpenLR_PropertyDisplayName_frc => GetResourceString("Live_OpenLR_PropertyDisplayName_frc");
        public static string Live_OpenLR_PropertyDisplayName_trafficAllowed => GetResourceString("Live_OpenLR_PropertyDisplayName_trafficAllowed");
        public static string Live_OpenLR_Service_DefaultName => GetResourceString("Live_OpenLR_Service_DefaultName");
        public static string Live_OpenLR_Service_FeedContainerName => GetResourceString("Live_OpenLR_Service_FeedContainerName");
        /// <summary>
        /// This returns the stored pattern; passing it to string.Format with fewer arguments than
        /// it references throws FormatException.
        /// </summary>
        public static string Live_OpenLR_Service_FeedUnknownFormat1Arg => GetResourceString("Live_OpenLR_Service_FeedUnknownFormat1Arg");
        public static string Live_OpenLR_Service_NoneName => GetResourceString("Live_OpenLR_Service_NoneName");
        public static string Live_OpenLR_Service_ServiceUnknownFormat1Arg => GetResourceString("Live_OpenLR_Service_ServiceUnknownFormat1Arg");
        public static string Live_OpenLR_Warning_CacheTableEmpty => GetResourceString("Live_OpenLR_Warning_CacheTableEmpty");
        public static string Live_OpenLR_Warning_FeedUsingUnknownFeeds => GetResourceString("Live_OpenLR_Warning_FeedUsingUnknownFeeds");
        public static string Live_OpenLR_Warning_FeedUsingUnknownService => GetResourceString("Live_OpenLR_Warning_FeedUsingUnknownService");
        /// <summary>
        /// The Live_Summary_ texts are looked up one by one on each read; none is cached, so a
        /// summary built from several of them performs one lookup per property read.
        /// </summary>
        public static string Live_Summary_Header_DiffFromNow => GetResourceString("Live_Summary_Header_DiffFromNow");
        public static string Live_Summary_Header_Label_CurrentTime => GetResourceString("Live_Summary_Header_Label_CurrentTime");
        public static string Live_Summary_Header_Label_EndWindow => GetResourceString("Live_Summary_Header_Label_EndWindow");
        public static string Live_Summary_Header_Label_LastUpdated => GetResourceString("Live_Summary_Header_Label_LastUpdated");
        public static string Live_Summary_Header_Label_Messages => GetResourceString("Live_Summary_Header_Label_Messages");
        public static string Live_Summary_Header_Label_RoadClosureDataFlag => GetResourceString("Live_Summary_Header_Label_RoadClosureDataFlag");
        public static string Live_Summary_Header_Label_SpeedDataFlag => GetResourceString("Live_Summary_Header_Label_SpeedDataFlag");
        public static string Live_Summary_Header_Label_StartWindow => GetResourceString("Live_Summary_Header_Label_StartWindow");
        public static string Live_Summary_Header_None => GetResourceString("Live_Summary_Header_None");
        public static string Live_Summary_Label_Warning => GetResourceString("Live_Summary_Label_Warning");
        /// <summary>
        /// Each status label is its own key; choosing which one to show is not done in this class.
        /// </summary>
        public static string Live_Summary_Status_LabelTextError => GetResourceString("Live_Summary_Status_LabelTextError");
        public static string Live_Summary_Status_LabelTextFail => GetResourceString("Live_Summary_Status_LabelTextFail");
        public static string Live_Summary_Status_LabelTextOk => GetResourceString("Live_Summary_Status_LabelTextOk");
        public static string Live_Summary_Text_Disabled => GetResourceString("Live_Summary_Text_Disabled");
        public static string Live_Summary_Text_EmptyCache => GetResourceString("Live_Summary_Text_EmptyCache");
        public static string Live_Summary_Text_TMCSource => GetResourceString("Live_Summary_Text_TMCSource");
        /// <summary>
        /// A key that exists only in the neutral resources is returned for every UI culture,
        /// through the fallback chain described above.
        /// </summary>
        public static string Live_TMC_Error_TrafficFeed_Generic => GetResourceString("Live_TMC_Error_TrafficFeed_Generic");
        public static string Live_TMC_TrafficFeed_Directory_BrowseDialogTitle => GetResourceString("Live_TMC_TrafficFeed_Directory_BrowseDialogTitle");
        public static string Live_TMC_TrafficFeed_Type_Header => GetResourceString("Live_TMC_TrafficFeed_Type_Header");
        public static string Live_TMC_TrafficFieldHeader => GetResourceString("Live_TMC_TrafficFieldHeader");
        public static string Live_TMC_TrafficTableHeader => GetResourceString("Live_TMC_TrafficTableHeader");
        /// <summary>
        /// The two TMC warning keys on this line and the next are independent; nothing ties their
        /// texts together.
        /// </summary>
        public static string Live_TMC_Warning_MissingTrafficFieldName => GetResourceString("Live_TMC_Warning_MissingTrafficFieldName");
        public static string Live_TMC_Warning_MissingTrafficTableName => GetResourceString("Live_TMC_Warning_MissingTrafficTableName");
        public static string Live_TMC_Warning_NoCandidateStreetsTMCTables => GetResourceString("Live_TMC_Warning_NoCandidateStreetsTMCTables");
        public static string Live_TMC_Warning_TrafficFeed_Generic => GetResourceString("Live_TMC_Warning_TrafficFeed_Generic");
        /// <summary>
        /// Both message-and-details keys are returned unformatted; composing the message with its
        /// details is left to the caller.
        /// </summary>
        public static string Message_And_Extra_Details_Format2Arg => GetResourceString("Message_And_Extra_Details_Format2Arg");
        public static string Message_And_Extra_Details_Parethensis_Format2Arg => GetResourceString("Message_And_Extra_Details_Parethensis_Format2Arg");
        /// <summary>
        /// The OpenLRLiveTrafficSubPage_ keys are separate entries from the Live_OpenLR_ ones
        /// above; each getter reads only its own literal.
        /// </summary>
        public static string OpenLRLiveTrafficSubPage_Error_FeedNotSet => GetResourceString("OpenLRLiveTrafficSubPage_Error_FeedNotSet");
        public static string OpenLRLiveTrafficSubPage_Error_NotSetAttributeMapping => GetResourceString("OpenLRLiveTrafficSubPage_Error_NotSetAttributeMapping");
        public static string OpenLRLiveTrafficSubPage_Feeds_CustomName => GetResourceString("OpenLRLiveTrafficSubPage_Feeds_CustomName");
        public static string OpenLRLiveTrafficSubPage_HeaderWithAccessKey => GetResourceString("OpenLRLiveTrafficSubPage_HeaderWithAccessKey");
        /// <summary>
        /// The properties are public on an internal class, so they are visible only within this
        /// assembly and to assemblies it grants internal access.
        /// </summary>
        public static string OpenLRLiveTrafficSubPage_Information_ConfigurationChanged => GetResourceString("OpenLRLiveTrafficSubPage_Information_ConfigurationChanged");
        public static string OpenLRLiveTrafficSubPage_Information_OpenLRNotEnabled => GetResourceString("OpenLRLiveTrafficSubPage_Information_OpenLRNotEnabled");
        public static string OpenLRLiveTrafficSubPage_Warning_SchemaAndConfigFeedsMismatch => GetResourceString("OpenLRLiveTrafficSubPage_Warning_SchemaAndConfigFeedsMismatch");
        /// <summary>
        /// Last key of the class; adding a text means adding the resource entry and a getter here
        /// whose literal is the same key.
        /// </summary>
        public static string TrafficStreetsTablesDuplicateAssignmentUsageWarning => GetResourceString("TrafficStreetsTablesDuplicateAssignmentUsageWarning");
    }
}
