/*
 * Serves the localized text for the network elements explore dock pane. Each public static
 * property passes one fixed key to GetResourceString, which looks the key up through a lazily
 * created ResourceManager using the calling thread's UI culture. Before returning, the text can be
 * rewritten in two ways: by optional find/replace token pairs, and by swapping the whole phrase
 * "ArcGIS Pro" for the running application's name when the two differ. Every property passes its
 * key alone, so the token loop does no work for any of them. Only the ResourceManager is cached,
 * so a change of culture or application name shows on the next property read.
 */
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Text.RegularExpressions;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class NetworkElementsExploreDockPaneViewRes {
        
        /// <summary>
        /// Shared ResourceManager for every lookup in this class. It stays null until the first
        /// property read, then the ResourceManager getter fills it and every later lookup reuses
        /// that instance.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Lazily builds the ResourceManager bound to this class's assembly. The base name is a
        /// literal string, not one derived from this class's namespace, and it differs from that
        /// namespace by the Internal segment. Renaming or moving the embedded resources therefore
        /// means editing that literal as well. If the literal no longer matches, GetString throws
        /// MissingManifestResourceException on the first lookup.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                // ReferenceEquals bypasses any overloaded equality and only tests whether the
                // field has been filled yet. Once an instance exists, this branch is skipped and
                // the stored manager is returned as is.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name is split over two literals only to keep the line short. C#
                    // joins constant strings into a single value, so the break inside the word has
                    // no effect on the name that is looked up.
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Transportation.LocalResources.NetworkElementsEx" +
                            "ploreDockPaneViewRes", typeof(NetworkElementsExploreDockPaneViewRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Resolves one key and then rewrites the text in two ordered passes: first each token
        /// pair, then the application-name swap. Because the swap runs last, a token replacement
        /// that introduces the phrase "ArcGIS Pro" is itself renamed. The method is private, so the
        /// properties below are its only callers.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // The culture is read from the calling thread on every call rather than stored. Two
            // threads with different UI cultures can get different text for the same key, and a
            // culture switch takes effect on the next read without resetting anything.
            CultureInfo clientCulture = Thread.CurrentThread.CurrentUICulture;
            // GetString falls back through parent cultures to the neutral resources. A key found
            // in none of them yields null. With no tokens, that null reaches the name-swap step;
            // there Regex.Replace rejects the null input, the empty catch keeps the null, and the
            // caller receives null rather than an exception.
            string resourceString = ResourceManager.GetString(key, clientCulture);
            // Tokens are read as consecutive pairs: tokens[i] is the text to find and tokens[i +
            // 1] is its replacement, so callers pass an even count. For example, tokens {"{a}",
            // "1", "{b}", "2"} turn "{a}-{b}" into "1-2" in two iterations. With the empty array
            // that every property here passes, the loop body never runs.
            for (int i = 0; i < tokens.Length; i += 2)
            {
                // string.Replace compares ordinally and replaces every occurrence in one call.
                // Each later pair works on the output of the earlier pairs. So if an earlier
                // replacement contains a later pair's search text, that text is replaced again.
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);
            }
            // If the client's product name is not "ArcGIS Pro" then perform a
            // string replacement of "ArcGIS Pro" with the client's product name
            // in the resource string prior to returning it
            if (FrameworkApplication.AppName != "ArcGIS Pro")
            {
                // Replace a word with full boundaries (not case sensitive)
                try
                {
                    // With AppName "Demo", "Open ArcGIS Pro options" becomes "Open Demo options".
                    // "ArcGIS Professional" stays unchanged, because the closing \b needs a
                    // non-word character or the end of the text right after "Pro". AppName is
                    // passed as a regex replacement pattern, so any $ sequence in it is read as a
                    // substitution rather than as literal text.
                    resourceString = Regex.Replace(resourceString, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                }
                catch { } // Intentionally empty catch - resourceString defaults to original value if Regex fails
            }
            // The text is rebuilt on every call, so a string a caller keeps does not follow later
            // culture or application-name changes; read the property again to get current text.
            return resourceString;
        }

        /// <summary>
        /// Adjacency type labels. Like every property below, each getter performs a full resource
        /// lookup plus the name swap on every read, so a binding that reads it repeatedly pays that
        /// cost each time.
        /// </summary>
        public static string AdjacencyType_End {
            get {
                return GetResourceString("AdjacencyType_End");
            }
        }
        
        public static string AdjacencyType_Interior {
            get {
                return GetResourceString("AdjacencyType_Interior");
            }
        }
        
        public static string AdjacencyType_Start {
            get {
                return GetResourceString("AdjacencyType_Start");
            }
        }
        
        public static string AdjacencyType_BothStartAndEnd {
            get {
                return GetResourceString("AdjacencyType_BothStartAndEnd");
            }
        }
        
        public static string AdjacencyType_At {
            get {
                return GetResourceString("AdjacencyType_At");
            }
        }
        
        /// <summary>
        /// Base dock pane title, looked up and renamed exactly like every other key.
        /// </summary>
        public static string DockPaneBaseTitle {
            get {
                return GetResourceString("DockPaneBaseTitle");
            }
        }
        
        /// <summary>
        /// Keys whose names end in a FormatNArg suffix come back as raw templates. No tokens are
        /// passed, so any placeholders in the stored text reach the caller untouched, and the
        /// caller must fill them in itself.
        /// </summary>
        public static string DockPaneExpandedTitleFormat2Arg {
            get {
                return GetResourceString("DockPaneExpandedTitleFormat2Arg");
            }
        }
        
        /// <summary>
        /// Tab header texts are returned exactly as stored apart from the name swap. Any access-key
        /// marker in the text is left for the consuming control to interpret.
        /// </summary>
        public static string ElementDetails_Adjacencies_TabHeaderWithAccessKey {
            get {
                return GetResourceString("ElementDetails_Adjacencies_TabHeaderWithAccessKey");
            }
        }
        
        public static string ElementDetails_TravelAttributes_TabHeaderWithAccessKey {
            get {
                return GetResourceString("ElementDetails_TravelAttributes_TabHeaderWithAccessKey");
            }
        }
        
        /// <summary>
        /// Connectivity mode labels for element type groups. The Adjacent and Component entries are
        /// separate keys, each missing independently if absent from a culture's resources.
        /// </summary>
        public static string ElementTypeGroup_ConnectivityMode_Adjacent {
            get {
                return GetResourceString("ElementTypeGroup_ConnectivityMode_Adjacent");
            }
        }
        
        public static string ElementTypeGroup_ConnectivityMode_Component {
            get {
                return GetResourceString("ElementTypeGroup_ConnectivityMode_Component");
            }
        }
        
        /// <summary>
        /// Two-argument templates for the network elements tree. Like the other templates here,
        /// nothing checks that the stored text actually contains the number of placeholders its
        /// name announces.
        /// </summary>
        public static string NetworkElementsTree_GenericHeaderLabelAndValuePairFormat2Arg {
            get {
                return GetResourceString("NetworkElementsTree_GenericHeaderLabelAndValuePairFormat2Arg");
            }
        }
        
        public static string NetworkElementsTree_GenericItemAndSecondaryItemFormat2Arg {
            get {
                return GetResourceString("NetworkElementsTree_GenericItemAndSecondaryItemFormat2Arg");
            }
        }
        
        /// <summary>
        /// Label fragments for tree item headers. Each fragment is fetched on its own, so a header
        /// built from several of them performs one lookup per fragment.
        /// </summary>
        public static string NetworkElementsTree_HeaderPartLabel_EID {
            get {
                return GetResourceString("NetworkElementsTree_HeaderPartLabel_EID");
            }
        }
        
        public static string NetworkElementsTree_HeaderPartLabel_DirectedEIDs {
            get {
                return GetResourceString("NetworkElementsTree_HeaderPartLabel_DirectedEIDs");
            }
        }
        
        public static string NetworkElementsTree_HeaderPartLabel_DirectedEIDs_Along {
            get {
                return GetResourceString("NetworkElementsTree_HeaderPartLabel_DirectedEIDs_Along");
            }
        }
        
        public static string NetworkElementsTree_HeaderPartLabel_DirectedEIDs_Against {
            get {
                return GetResourceString("NetworkElementsTree_HeaderPartLabel_DirectedEIDs_Against");
            }
        }
        
        public static string NetworkElementsTree_HeaderPartLabel_Elev {
            get {
                return GetResourceString("NetworkElementsTree_HeaderPartLabel_Elev");
            }
        }
        
        public static string NetworkElementsTree_HeaderPartLabel_OID {
            get {
                return GetResourceString("NetworkElementsTree_HeaderPartLabel_OID");
            }
        }
        
        /// <summary>
        /// Item header texts for the element type branches of the tree; the Edges, Junctions and
        /// Turns keys are looked up independently.
        /// </summary>
        public static string NetworkElementsTree_ItemHeader_ElementType_Edges {
            get {
                return GetResourceString("NetworkElementsTree_ItemHeader_ElementType_Edges");
            }
        }
        
        public static string NetworkElementsTree_ItemHeader_ElementType_Junctions {
            get {
                return GetResourceString("NetworkElementsTree_ItemHeader_ElementType_Junctions");
            }
        }
        
        public static string NetworkElementsTree_ItemHeader_ElementType_Turns {
            get {
                return GetResourceString("NetworkElementsTree_ItemHeader_ElementType_Turns");
            }
        }
        
        /// <summary>
        /// Header text for the tree's root item, resolved like the others.
        /// </summary>
        public static string NetworkElementsTree_ItemHeader_RootItem {
            get {
                return GetResourceString("NetworkElementsTree_ItemHeader_RootItem");
            }
        }
        
        /// <summary>
        /// Templates that adorn a name with a count or a class descriptor. They are returned
        /// unformatted, and the caller supplies both values.
        /// </summary>
        public static string NetworkElementsTree_NameAdornedWithItemCountFormat2Arg {
            get {
                return GetResourceString("NetworkElementsTree_NameAdornedWithItemCountFormat2Arg");
            }
        }
        
        public static string NetworkElementsTree_NameAdornedWithSystemManagedClassDescriptorFormat2Arg {
            get {
                return GetResourceString("NetworkElementsTree_NameAdornedWithSystemManagedClassDescriptorFormat2Arg");
            }
        }
        
        /// <summary>
        /// Tree caption text, fetched on each read like every other property.
        /// </summary>
        public static string NetworkElementsTree_NetworkElements {
            get {
                return GetResourceString("NetworkElementsTree_NetworkElements");
            }
        }
        
        /// <summary>
        /// Looked up like any other key. The 3Arg suffix is only part of the key string, and
        /// nothing here inspects how many placeholders the text holds.
        /// </summary>
        public static string OrderedPairFormat3Arg {
            get {
                return GetResourceString("OrderedPairFormat3Arg");
            }
        }
        
        /// <summary>
        /// Status messages for the two ContextNetworkDatasource cases, None and Service. The name
        /// swap also applies here, so any mention of "ArcGIS Pro" shows the running application's
        /// name.
        /// </summary>
        public static string StatusMessage_ExploreNetworkNotSupported_ContextNetworkDatasource_None {
            get {
                return GetResourceString("StatusMessage_ExploreNetworkNotSupported_ContextNetworkDatasource_None");
            }
        }
        
        public static string StatusMessage_ExploreNetworkNotSupported_ContextNetworkDatasource_Service {
            get {
                return GetResourceString("StatusMessage_ExploreNetworkNotSupported_ContextNetworkDatasource_Service");
            }
        }
        
        /// <summary>
        /// Status message for the case named by the key; a culture that lacks the key yields null
        /// through the path described in GetResourceString.
        /// </summary>
        public static string StatusMessage_ExploreNetworkHasNoIdentifiedNetworkDatasetElements {
            get {
                return GetResourceString("StatusMessage_ExploreNetworkHasNoIdentifiedNetworkDatasetElements");
            }
        }
        
        /// <summary>
        /// Travel mode attribute labels; Impedance, TimeCost, DistanceCost and Restrictions are
        /// four separate keys.
        /// </summary>
        public static string TravelAttributes_TravelModes_Impedance {
            get {
                return GetResourceString("TravelAttributes_TravelModes_Impedance");
            }
        }
        
        public static string TravelAttributes_TravelModes_TimeCost {
            get {
                return GetResourceString("TravelAttributes_TravelModes_TimeCost");
            }
        }
        
        public static string TravelAttributes_TravelModes_DistanceCost {
            get {
                return GetResourceString("TravelAttributes_TravelModes_DistanceCost");
            }
        }
        
        public static string TravelAttributes_TravelModes_Restrictions {
            get {
                return GetResourceString("TravelAttributes_TravelModes_Restrictions");
            }
        }
        
        /// <summary>
        /// Time zone label for travel attributes.
        /// </summary>
        public static string TravelAttributes_TimeZone {
            get {
                return GetResourceString("TravelAttributes_TimeZone");
            }
        }
        
        /// <summary>
        /// Hierarchy label for travel attributes.
        /// </summary>
        public static string TravelAttributes_Hierarchy {
            get {
                return GetResourceString("TravelAttributes_Hierarchy");
            }
        }
        
        /// <summary>
        /// Column header texts for the travel attributes grid; the Against, Name, Value and Along
        /// headers are each fetched on their own.
        /// </summary>
        public static string ElementDetails_TravelAttributes_AgainstValueColHeader {
            get {
                return GetResourceString("ElementDetails_TravelAttributes_AgainstValueColHeader");
            }
        }
        
        public static string ElementDetails_TravelAttributes_NameColHeader {
            get {
                return GetResourceString("ElementDetails_TravelAttributes_NameColHeader");
            }
        }
        
        public static string ElementDetails_TravelAttributes_ValueColHeader {
            get {
                return GetResourceString("ElementDetails_TravelAttributes_ValueColHeader");
            }
        }
        
        public static string ElementDetails_TravelAttributes_AlongValueColHeader {
            get {
                return GetResourceString("ElementDetails_TravelAttributes_AlongValueColHeader");
            }
        }
        
        /// <summary>
        /// Automation names used for accessibility. They go through the same lookup and name swap
        /// as visible text, so an accessibility name can also change when the application name
        /// differs.
        /// </summary>
        public static string AutomationName_ActiveNetworkElementIndicatorText {
            get {
                return GetResourceString("AutomationName_ActiveNetworkElementIndicatorText");
            }
        }
        
        public static string AutomationName_AdjacenciesNetworkElementsTree {
            get {
                return GetResourceString("AutomationName_AdjacenciesNetworkElementsTree");
            }
        }
        
        public static string AutomationName_AdjacenciesTab {
            get {
                return GetResourceString("AutomationName_AdjacenciesTab");
            }
        }
        
        /// <summary>
        /// Automation names for the message areas of the explore view and of the travel attributes
        /// view.
        /// </summary>
        public static string AutomationName_ExploreNetworkMessage {
            get {
                return GetResourceString("AutomationName_ExploreNetworkMessage");
            }
        }
        
        public static string AutomationName_TravelAttributes_Message {
            get {
                return GetResourceString("AutomationName_TravelAttributes_Message");
            }
        }
        
        /// <summary>
        /// Automation names for the primary tree and for the element details tab controls.
        /// </summary>
        public static string AutomationName_PrimaryNetworkElementsTree {
            get {
                return GetResourceString("AutomationName_PrimaryNetworkElementsTree");
            }
        }
        
        public static string AutomationName_ElementDetailsPrimaryTabControl {
            get {
                return GetResourceString("AutomationName_ElementDetailsPrimaryTabControl");
            }
        }
        
        public static string AutomationName_ElementDetailsTravelAttributesSubTabControl {
            get {
                return GetResourceString("AutomationName_ElementDetailsTravelAttributesSubTabControl");
            }
        }
        
        /// <summary>
        /// Automation names for the travel attributes sub-tab items and data grid.
        /// </summary>
        public static string AutomationName_TravelAttributesValuesSubTabItem {
            get {
                return GetResourceString("AutomationName_TravelAttributesValuesSubTabItem");
            }
        }
        
        public static string AutomationName_TravelAttributesSettingsSubTabItem {
            get {
                return GetResourceString("AutomationName_TravelAttributesSettingsSubTabItem");
            }
        }
        
        public static string AutomationName_TravelAttributesDataGrid {
            get {
                return GetResourceString("AutomationName_TravelAttributesDataGrid");
            }
        }
        
        public static string AutomationName_TravelAttributesTab {
            get {
                return GetResourceString("AutomationName_TravelAttributesTab");
            }
        }
        
        /// <summary>
        /// These splitter keys have no AutomationName prefix, but the lookup treats them no
        /// differently from the other keys.
        /// </summary>
        public static string IsFocusedNetworkQueryUpDownSplitter {
            get {
                return GetResourceString("IsFocusedNetworkQueryUpDownSplitter");
            }
        }
        
        public static string IsMouseOverNetworkQueryUpDownSplitter {
            get {
                return GetResourceString("IsMouseOverNetworkQueryUpDownSplitter");
            }
        }
        
        public static string NetworkQueryUpDownSplitter {
            get {
                return GetResourceString("NetworkQueryUpDownSplitter");
            }
        }
        
        /// <summary>
        /// Automation name for the up/down splitter of the network query area.
        /// </summary>
        public static string AutomationName_NetworkQuery_UpDownSplitter {
            get {
                return GetResourceString("AutomationName_NetworkQuery_UpDownSplitter");
            }
        }
        
        /// <summary>
        /// Sub-tab headers carrying an access key, kept as stored apart from the name swap.
        /// </summary>
        public static string ElementDetails_TravelAttributes_NetworkQueryProps_SubTabHeaderWithAccessKey {
            get {
                return GetResourceString("ElementDetails_TravelAttributes_NetworkQueryProps_SubTabHeaderWithAccessKey");
            }
        }
        
        public static string ElementDetails_TravelAttributes_QueryValues_SubTabHeaderWithAccessKey {
            get {
                return GetResourceString("ElementDetails_TravelAttributes_QueryValues_SubTabHeaderWithAccessKey");
            }
        }
        
        /// <summary>
        /// Section headers for the network query properties: travel mode, restriction status and
        /// time settings.
        /// </summary>
        public static string NetworkQueryProps_TravelMode_Header {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_Header");
            }
        }
        
        public static string NetworkQueryProps_RestrictionStatus_Header {
            get {
                return GetResourceString("NetworkQueryProps_RestrictionStatus_Header");
            }
        }
        
        public static string NetworkQueryProps_TimeSettings_Header {
            get {
                return GetResourceString("NetworkQueryProps_TimeSettings_Header");
            }
        }
        
        /// <summary>
        /// Headers and tooltip for the travel mode details area. The refresh header and its tooltip
        /// are separate keys, so each can be localized on its own.
        /// </summary>
        public static string NetworkQueryProps_TravelMode_Details_Layer_Header {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_Details_Layer_Header");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_Details_Refresh_Header {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_Details_Refresh_Header");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_Details_Refresh_ToolTip {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_Details_Refresh_ToolTip");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_Details_Name_Header {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_Details_Name_Header");
            }
        }
        
        /// <summary>
        /// Headers for the travel mode source choices, named Custom, NetworkAnalystLayer,
        /// NetworkDataset and None, each with an access key. Every choice is fetched independently.
        /// </summary>
        public static string NetworkQueryProps_TravelMode_SourceType_Custom_HeaderWithAccessKey {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_SourceType_Custom_HeaderWithAccessKey");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_SourceType_NetworkAnalystLayer_HeaderWithAccessKey {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_SourceType_NetworkAnalystLayer_HeaderWithAccessKey");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_SourceType_NetworkDataset_HeaderWithAccessKey {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_SourceType_NetworkDataset_HeaderWithAccessKey");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_SourceType_None_HeaderWithAccessKey {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_SourceType_None_HeaderWithAccessKey");
            }
        }
        
        /// <summary>
        /// Time setting labels. Each is resolved against the current UI culture at the moment it is
        /// read.
        /// </summary>
        public static string NetworkQueryProps_TimeSettings_UseFromLayer {
            get {
                return GetResourceString("NetworkQueryProps_TimeSettings_UseFromLayer");
            }
        }
        
        public static string NetworkQueryProps_TimeSettings_Date {
            get {
                return GetResourceString("NetworkQueryProps_TimeSettings_Date");
            }
        }
        
        public static string NetworkQueryProps_TimeSettings_DayOfWeek {
            get {
                return GetResourceString("NetworkQueryProps_TimeSettings_DayOfWeek");
            }
        }
        
        public static string NetworkQueryProps_TimeSettings_ReferenceTimeZone {
            get {
                return GetResourceString("NetworkQueryProps_TimeSettings_ReferenceTimeZone");
            }
        }
        
        public static string NetworkQueryProps_TimeOfDay {
            get {
                return GetResourceString("NetworkQueryProps_TimeOfDay");
            }
        }
        
        public static string NetworkQueryProps_TimeSettings_TimeUsage {
            get {
                return GetResourceString("NetworkQueryProps_TimeSettings_TimeUsage");
            }
        }

        /// <summary>
        /// Placeholder texts for the date and time-of-day inputs, returned as stored apart from the
        /// name swap.
        /// </summary>
        public static string NetworkQueryProps_TimeSettings_DatePlaceHolderText {
            get {
                return GetResourceString("NetworkQueryProps_TimeSettings_DatePlaceHolderText");
            }
        }

        public static string NetworkQueryProps_TimeSettings_TimeOfDayPlaceHolderText {
            get {
                return GetResourceString("NetworkQueryProps_TimeSettings_TimeOfDayPlaceHolderText");
            }
        }
        
        /// <summary>
        /// Automation names for the time setting controls, one key per control.
        /// </summary>
        public static string AutomationName_NetworkQueryProps_TimeSettings_UseFromLayer_CheckBox {
            get {
                return GetResourceString("AutomationName_NetworkQueryProps_TimeSettings_UseFromLayer_CheckBox");
            }
        }
        
        public static string AutomationName_NetworkQueryProps_TimeSettings_TimeUsage_Combo {
            get {
                return GetResourceString("AutomationName_NetworkQueryProps_TimeSettings_TimeUsage_Combo");
            }
        }
        
        public static string AutomationName_NetworkQueryProps_TimeSettings_TimeReferenceUsage_Combo {
            get {
                return GetResourceString("AutomationName_NetworkQueryProps_TimeSettings_TimeReferenceUsage_Combo");
            }
        }
        
        public static string AutomationName_NetworkQueryProps_TimeSettings_DayOfWeek_Combo {
            get {
                return GetResourceString("AutomationName_NetworkQueryProps_TimeSettings_DayOfWeek_Combo");
            }
        }
        
        public static string AutomationName_NetworkQueryProps_TimeSettings_CalendarDate_EditBox {
            get {
                return GetResourceString("AutomationName_NetworkQueryProps_TimeSettings_CalendarDate_EditBox");
            }
        }
        
        public static string AutomationName_NetworkQueryProps_TimeSettings_TimeOfDay_EditBox {
            get {
                return GetResourceString("AutomationName_NetworkQueryProps_TimeSettings_TimeOfDay_EditBox");
            }
        }
        
        /// <summary>
        /// Generic travel mode names for the none, not-using, from-layer and from-custom cases.
        /// </summary>
        public static string NetworkQueryProps_TravelMode_None_GenericName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_None_GenericName");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_NotUsing {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_NotUsing");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_FromLayer_GenericName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromLayer_GenericName");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_FromCustom_GenericName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromCustom_GenericName");
            }
        }
        
        /// <summary>
        /// One-argument template carrying a travel mode name slot for the NetworkDataset source;
        /// the caller inserts the name.
        /// </summary>
        public static string NetworkQueryProps_TravelMode_FromNetworkDataset_Format1ArgTMName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromNetworkDataset_Format1ArgTMName");
            }
        }
        
        /// <summary>
        /// Verbose and abbreviated variants are separate keys. Choosing between them is left
        /// entirely to the caller.
        /// </summary>
        public static string NetworkQueryProps_TravelMode_FromNetworkDataset_Verbose_Defaults {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromNetworkDataset_Verbose_Defaults");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_FromNetworkDataset_Abbreviated_Defaults {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromNetworkDataset_Abbreviated_Defaults");
            }
        }
        
        /// <summary>
        /// Layer-sourced travel mode texts in abbreviated and verbose forms. Some take two values
        /// (a travel mode name and a context name), some one, and some none.
        /// </summary>
        public static string NetworkQueryProps_TravelMode_FromLayer_Abbreviated_Format2ArgTMNameAndContextName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromLayer_Abbreviated_Format2ArgTMNameAndContextName");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_FromLayer_Verbose_Format2ArgTMNameAndContextName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromLayer_Verbose_Format2ArgTMNameAndContextName");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_FromLayer_Verbose_Format1ArgTMName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromLayer_Verbose_Format1ArgTMName");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_FromLayer_Verbose_Format1ArgCtxtName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromLayer_Verbose_Format1ArgCtxtName");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_FromLayer_Verbose_GenericName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromLayer_Verbose_GenericName");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_FromLayer_Abbreviated_GenericName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromLayer_Abbreviated_GenericName");
            }
        }
        
        /// <summary>
        /// Custom-sourced counterparts of the layer texts, with the same verbose/abbreviated split
        /// and the same one- and two-argument variants.
        /// </summary>
        public static string NetworkQueryProps_TravelMode_FromCustom_Verbose_Format2ArgTMNameAndContextName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromCustom_Verbose_Format2ArgTMNameAndContextName");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_FromCustom_Abbreviated_Format2ArgTMNameAndContextName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromCustom_Abbreviated_Format2ArgTMNameAndContextName");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_FromCustom_Verbose_Format1ArgTMName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromCustom_Verbose_Format1ArgTMName");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_FromCustom_Abbreviated_Format1ArgTMName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromCustom_Abbreviated_Format1ArgTMName");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_FromCustom_Verbose_Format1ArgCtxtName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromCustom_Verbose_Format1ArgCtxtName");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_FromCustom_Abbreviated_Format1ArgCtxtName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromCustom_Abbreviated_Format1ArgCtxtName");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_FromCustom_Verbose_GenericName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromCustom_Verbose_GenericName");
            }
        }
        
        public static string NetworkQueryProps_TravelMode_FromCustom_Abbreviated_GenericName {
            get {
                return GetResourceString("NetworkQueryProps_TravelMode_FromCustom_Abbreviated_GenericName");
            }
        }
        
        /// <summary>
        /// Singular and plural element type names are stored as separate keys. No pluralization
        /// logic exists here, so each culture's resources must supply both forms.
        /// </summary>
        public static string NetworkElementTypeEdge {
            get {
                return GetResourceString("NetworkElementTypeEdge");
            }
        }
        
        public static string NetworkElementTypeEdgePlural {
            get {
                return GetResourceString("NetworkElementTypeEdgePlural");
            }
        }
        
        public static string NetworkElementTypeJunction {
            get {
                return GetResourceString("NetworkElementTypeJunction");
            }
        }
        
        public static string NetworkElementTypeJunctionPlural {
            get {
                return GetResourceString("NetworkElementTypeJunctionPlural");
            }
        }
        
        public static string NetworkElementTypeTurn {
            get {
                return GetResourceString("NetworkElementTypeTurn");
            }
        }
        
        public static string NetworkElementTypeTurnPlural {
            get {
                return GetResourceString("NetworkElementTypeTurnPlural");
            }
        }
        
        /// <summary>
        /// Refresh header plus enabled and disabled tooltips for the travel attribute values.
        /// </summary>
        public static string ElementDetails_TravelAttributes_Values_Refresh_Header {
            get {
                return GetResourceString("ElementDetails_TravelAttributes_Values_Refresh_Header");
            }
        }
        
        public static string ElementDetails_TravelAttributes_Values_Refresh_ToolTip {
            get {
                return GetResourceString("ElementDetails_TravelAttributes_Values_Refresh_ToolTip");
            }
        }
        
        public static string ElementDetails_TravelAttributes_Values_Refresh_DisabledToolTip {
            get {
                return GetResourceString("ElementDetails_TravelAttributes_Values_Refresh_DisabledToolTip");
            }
        }
        
        /// <summary>
        /// Filter header plus enabled and disabled tooltips, laid out the same way as the refresh
        /// group above.
        /// </summary>
        public static string ElementDetails_TravelAttributes_Values_Filter_Header {
            get {
                return GetResourceString("ElementDetails_TravelAttributes_Values_Filter_Header");
            }
        }
        
        public static string ElementDetails_TravelAttributes_Values_Filter_ToolTip {
            get {
                return GetResourceString("ElementDetails_TravelAttributes_Values_Filter_ToolTip");
            }
        }
        
        public static string ElementDetails_TravelAttributes_Values_Filter_DisabledToolTip {
            get {
                return GetResourceString("ElementDetails_TravelAttributes_Values_Filter_DisabledToolTip");
            }
        }
        
        /// <summary>
        /// One-argument automation name template for a network attribute; the units value is
        /// inserted by the caller.
        /// </summary>
        public static string AutomationName_NetworkAttribute_Format1ArgsUnits {
            get {
                return GetResourceString("AutomationName_NetworkAttribute_Format1ArgsUnits");
            }
        }
        
        /// <summary>
        /// One-argument header-and-message template for the temporal results settings, followed by
        /// the text for the None case.
        /// </summary>
        public static string QueryTemporalResultsSettings_HeaderAndMessageFormat1Args {
            get {
                return GetResourceString("QueryTemporalResultsSettings_HeaderAndMessageFormat1Args");
            }
        }
        
        public static string QueryTemporalResultsSettings_None {
            get {
                return GetResourceString("QueryTemporalResultsSettings_None");
            }
        }

        /// <summary>
        /// Uses brace-on-new-line layout, but the behaviour is identical to the properties above: a
        /// single key lookup followed by the name swap.
        /// </summary>
        public static string DatePart_Today
        {
            get
            {
                return GetResourceString("DatePart_Today");
            }
        }

        /// <summary>
        /// Date part text for the Now case, resolved like DatePart_Today.
        /// </summary>
        public static string DatePart_Now
        {
            get
            {
                return GetResourceString("DatePart_Now");
            }
        }

        /// <summary>
        /// Suffix text for UTC time parts; it is fetched on its own, so callers append it
        /// separately.
        /// </summary>
        public static string TimePart_Suffix_UTC
        {
            get
            {
                return GetResourceString("TimePart_Suffix_UTC");
            }
        }

        /// <summary>
        /// One-argument template for travel mode radio button automation names, returned
        /// unformatted for the caller to fill in.
        /// </summary>
        public static string NetworkQueryProps_TravelMode_RadioButtonAutomationNameStringFormat1Arg
        {
            get
            {
                return GetResourceString("NetworkQueryProps_TravelMode_RadioButtonAutomationNameStringFormat1Arg");
            }
        }
    }
}
