/*
 * Supplies the source settings page's texts. Every static property hands its own name, as a string
 * literal, to GetResourceString, which reads it through one ResourceManager built on first use for
 * this class's embedded resources. The lookup takes the calling thread's current UI culture each
 * time, so the same property can return different text after that culture changes. Nothing but the
 * manager itself is kept between reads.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res
{
    using System.Globalization;
    using System.Resources;
    using System.Threading;

    /// <summary>
    /// The texts of the network dataset's source settings property page, read from the assembly's resources
    /// for the current UI culture on every read.
    /// </summary>
    internal class SourceSettingsPropertyPageViewRes
    {
        /// <summary>
        /// Shared by all reads in the process; left null until a property is first read, then
        /// reused by later reads.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// Example: the base name here is
        /// ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.SourceSettingsPropertyPageViewRes,
        /// so the neutral strings are looked for in this assembly under that name plus .resources,
        /// and culture-specific ones in its satellite assemblies.
        /// </summary>
        private static ResourceManager ResourceManager =>
            resourceMan ??= new ResourceManager(typeof(SourceSettingsPropertyPageViewRes).FullName, typeof(SourceSettingsPropertyPageViewRes).Assembly);

        /// <summary>
        /// Returns null when no culture in the fallback chain has the key, and throws
        /// MissingManifestResourceException when not even neutral resources can be found for the
        /// base name.
        /// </summary>
        private static string GetResourceString(string key)
        {
            // Read from the current thread, not the application: a call from a worker thread uses
            // that thread's UI culture, which may differ from the UI thread's.
            CultureInfo cultureInfo = Thread.CurrentThread.CurrentUICulture;
            // Fallback example: with UI culture de-CH the manager tries de-CH, then de, then the
            // neutral resources, and returns the first entry found.
            return ResourceManager.GetString(key, cultureInfo);
        }

        /// <summary>
        /// Each getter's literal must equal the resource key exactly, including case, since
        /// IgnoreCase is left false; a renamed property keeps reading its old key.
        /// </summary>
        public static string AnyVertexEdgeSourceGroupConnectivityPolicy => GetResourceString("AnyVertexEdgeSourceGroupConnectivityPolicy");
        public static string EndVertexEdgeSourceGroupConnectivityPolicy => GetResourceString("EndVertexEdgeSourceGroupConnectivityPolicy");
        /// <summary>
        /// Text is returned as stored; no placeholders are filled here, so any arguments are
        /// supplied by whoever formats the result.
        /// </summary>
        public static string GroupConnectivitySourceGroupPosFlagAutomationName1Arg => GetResourceString("GroupConnectivitySourceGroupPosFlagAutomationName1Arg");
        public static string GroupConnectivitySubPageHeaderWithAccessKey => GetResourceString("GroupConnectivitySubPageHeaderWithAccessKey");
        public static string GroupConnectivity_Error_EdgeSourceNotInExactlyOneGroup => GetResourceString("GroupConnectivity_Error_EdgeSourceNotInExactlyOneGroup");
        public static string GroupConnectivity_Error_JunctionSourceNotInAnyGroups => GetResourceString("GroupConnectivity_Error_JunctionSourceNotInAnyGroups");
        /// <summary>
        /// A null result passed as the format to string.Format throws ArgumentNullException, so a
        /// missing entry fails at the formatting caller, not here.
        /// </summary>
        public static string GroupConnectivity_Warning_DisconnectedGroupsDetectedFormat1Arg => GetResourceString("GroupConnectivity_Warning_DisconnectedGroupsDetectedFormat1Arg");
        public static string GroupConnectivity_Warning_GroupsHavingJunctionButNoEdgeFormat1Arg => GetResourceString("GroupConnectivity_Warning_GroupsHavingJunctionButNoEdgeFormat1Arg");
        public static string GroupConnectivity_Warning_NoJunctionOrEdgeSourceInAnyGroup => GetResourceString("GroupConnectivity_Warning_NoJunctionOrEdgeSourceInAnyGroup");
        public static string HonorJunctionSourceGroupConnectivityPolicy => GetResourceString("HonorJunctionSourceGroupConnectivityPolicy");
        public static string IndicatorOfUnsetStateSourceBaseFieldAlias => GetResourceString("IndicatorOfUnsetStateSourceBaseFieldAlias");
        /// <summary>
        /// Every read repeats the lookup; binding the same property twice does two lookups, each
        /// against the manager's cached resource sets.
        /// </summary>
        public static string NetworkDatasetError_NoActiveEdgeSources => GetResourceString("NetworkDatasetError_NoActiveEdgeSources");
        public static string NetworkDatasetError_VerticalConnectivityPolicyNoCandidateActiveEdgeSources => GetResourceString("NetworkDatasetError_VerticalConnectivityPolicyNoCandidateActiveEdgeSources");
        public static string NetworkDatasetError_VerticalConnectivityPolicyUseZsButTargetFDSHasNoneVCS => GetResourceString("NetworkDatasetError_VerticalConnectivityPolicyUseZsButTargetFDSHasNoneVCS");
        public static string NetworkDatasetInformation_NoGroupConnectivitySources => GetResourceString("NetworkDatasetInformation_NoGroupConnectivitySources");
        public static string NetworkDatasetInformation_NoSources => GetResourceString("NetworkDatasetInformation_NoSources");
        public static string NetworkDatasetInformation_NoVerticalConnectivityPolicyFieldsSources => GetResourceString("NetworkDatasetInformation_NoVerticalConnectivityPolicyFieldsSources");
        public static string NetworkDatasetInformation_VerticalConnectivityPolicyCanEditNoActiveSources => GetResourceString("NetworkDatasetInformation_VerticalConnectivityPolicyCanEditNoActiveSources");
        public static string NetworkDatasetInformation_VerticalConnectivityPolicyCanEditYesActiveSources => GetResourceString("NetworkDatasetInformation_VerticalConnectivityPolicyCanEditYesActiveSources");
        public static string NetworkDatasetWarning_VerticalConnectivityPolicyAutoRemovedSourcesFormat1Arg => GetResourceString("NetworkDatasetWarning_VerticalConnectivityPolicyAutoRemovedSourcesFormat1Arg");
        /// <summary>
        /// The singular and plural keys below are read independently; neither getter derives one
        /// from the other.
        /// </summary>
        public static string NetworkElementTypeEdge => GetResourceString("NetworkElementTypeEdge");
        public static string NetworkElementTypeEdgePlural => GetResourceString("NetworkElementTypeEdgePlural");
        public static string NetworkElementTypeJunction => GetResourceString("NetworkElementTypeJunction");
        public static string NetworkElementTypeJunctionPlural => GetResourceString("NetworkElementTypeJunctionPlural");
        public static string NetworkElementTypeTurn => GetResourceString("NetworkElementTypeTurn");
        public static string NetworkElementTypeTurnPlural => GetResourceString("NetworkElementTypeTurnPlural");
        public static string OverrideJunctionSourceGroupConnectivityPolicy => GetResourceString("OverrideJunctionSourceGroupConnectivityPolicy");
        public static string RequiredSourceReasonExclusiveEdgeSource => GetResourceString("RequiredSourceReasonExclusiveEdgeSource");
        public static string RequiredSourceReasonSystemJunction => GetResourceString("RequiredSourceReasonSystemJunction");
        public static string SourcesSubPageHeaderWithAccessKey => GetResourceString("SourcesSubPageHeaderWithAccessKey");
        /// <summary>
        /// These getters take no arguments and have no setter, so the texts can only change through
        /// the resources or the UI culture.
        /// </summary>
        public static string UnadornedDescriptionOfUnsetMapping => GetResourceString("UnadornedDescriptionOfUnsetMapping");
        public static string UnsupportedCandidateSourceReasonClassHasSchemaOfSignpostLineFeatures => GetResourceString("UnsupportedCandidateSourceReasonClassHasSchemaOfSignpostLineFeatures");
        public static string UnsupportedCandidateSourceReasonGeneric => GetResourceString("UnsupportedCandidateSourceReasonGeneric");
        public static string UnsupportedCandidateSourceReasonNetworkElementTypeFormat1Arg => GetResourceString("UnsupportedCandidateSourceReasonNetworkElementTypeFormat1Arg");
        public static string UnsupportedCandidateSourceReasonNotClassOfExclusiveEdgeSource => GetResourceString("UnsupportedCandidateSourceReasonNotClassOfExclusiveEdgeSource");
        public static string UnsupportedCandidateSourceReasonNotSimpleFeatureClass => GetResourceString("UnsupportedCandidateSourceReasonNotSimpleFeatureClass");
        public static string UnsupportedCandidateSourceReasonNotZAware => GetResourceString("UnsupportedCandidateSourceReasonNotZAware");
        public static string UnsupportedCandidateSourceReasonOIDFieldLength => GetResourceString("UnsupportedCandidateSourceReasonOIDFieldLength");
        /// <summary>
        /// Long key names are used verbatim; the literal must match the resource entry's name
        /// character for character.
        /// </summary>
        public static string UnsupportedCandidateSourceReasonParticantInOtherControllerNetworkFormat2ArgOtherTypeNameAndName => GetResourceString("UnsupportedCandidateSourceReasonParticantInOtherControllerNetworkFormat2ArgOtherTypeNameAndName");
        public static string VerticalConnectivityFieldsModeSourceFromNode => GetResourceString("VerticalConnectivityFieldsModeSourceFromNode");
        public static string VerticalConnectivityFieldsModeSourceNameFormat2Arg => GetResourceString("VerticalConnectivityFieldsModeSourceNameFormat2Arg");
        public static string VerticalConnectivityFieldsModeSourceToNode => GetResourceString("VerticalConnectivityFieldsModeSourceToNode");
        public static string VerticalConnectivityPolicyFieldsDescription => GetResourceString("VerticalConnectivityPolicyFieldsDescription");
        public static string VerticalConnectivityPolicyFieldsElevationFieldsHeader => GetResourceString("VerticalConnectivityPolicyFieldsElevationFieldsHeader");
        public static string VerticalConnectivityPolicyNoneDescription => GetResourceString("VerticalConnectivityPolicyNoneDescription");
        public static string VerticalConnectivityPolicyNoneHeader => GetResourceString("VerticalConnectivityPolicyNoneHeader");
        public static string VerticalConnectivityPolicyZCoordinatesDescription => GetResourceString("VerticalConnectivityPolicyZCoordinatesDescription");
        /// <summary>
        /// Last key; a new text needs both an entry in the resources and a getter whose literal
        /// matches it.
        /// </summary>
        public static string VerticalConnectivityPolicyZCoordinatesHeader => GetResourceString("VerticalConnectivityPolicyZCoordinatesHeader");
    }
}
