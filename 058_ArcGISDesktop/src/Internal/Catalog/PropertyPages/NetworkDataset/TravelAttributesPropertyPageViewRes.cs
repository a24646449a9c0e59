/*
 * Hands out display texts for the travel attributes property page by looking each one up, through
 * a fixed key, in a resource table embedded in the assembly. Each public static property passes
 * its key to GetResourceString, which reads the calling thread's current UI culture, asks the
 * shared ResourceManager for that key in that culture, and applies optional token replacements
 * before returning. The manager is the only state the members share. It is created on the first
 * read of any property, so no setup call is needed beforehand. Texts that carry placeholders come
 * back unfilled, and callers format them.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res
{
    using System;

    /// <summary>
    /// Exposes every text of the travel attributes property page as a static property. Each
    /// property is resolved afresh on every read for the current UI culture, so bindings that
    /// re-read a property pick up a new display language.
    /// </summary>
    internal partial class TravelAttributesPropertyPageViewRes
    {
        /// <summary>
        /// Created on first use by ResourceManager and then shared by every property for the life
        /// of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Hidden from normal editor completion. It is only used inside this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            // GetResourceString reaches this getter on each text read, so the null check runs once
            // per property read, but only the first read pays for construction. The returned
            // manager loads the resources for a culture the first time a string in that culture is
            // requested, and keeps them for later requests. If no stream matching the base name
            // exists for the culture or any of its fallbacks, GetString throws
            // MissingManifestResourceException rather than returning null.
            get {
                // Lazy creation without a lock. Two threads arriving together may each build a
                // manager and one assignment wins. Both instances read the same embedded
                // resources, so callers get the same texts either way.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the name of the embedded .resources stream in this
                    // assembly, and it is matched as this literal string, not taken from the
                    // class's own namespace. Moving or renaming the class leaves the lookup
                    // unchanged. Renaming the resource file needs this string changed too, or
                    // every lookup comes back empty.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Catalog.PropertyPages.NetworkDataset.TravelAttributesPropertyPageViewRes", typeof(TravelAttributesPropertyPageViewRes).Assembly);
                    // The temporary is assigned in one step, so another thread sees either null or
                    // a fully built manager.
                    resourceMan = temp;
                }
                // After the first assignment this returns the same instance for the rest of the
                // process. If two threads raced, one caller may have used the instance that lost
                // the assignment for a single lookup, which costs only the extra construction.
                return resourceMan;
            }
        }

        /// <summary>
        /// Every property below calls this with only a key, so no substitution happens here.
        /// Placeholders in a text reach callers untouched, and they fill them in themselves.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // The culture is read on every call and nothing is cached here. A change of display
            // language therefore shows up on the next property read, and a value read earlier
            // keeps the old language.
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            // ResourceManager falls back through parent cultures to the neutral resources. A key
            // found in none of them gives null. With no tokens that null is returned as is; with
            // tokens, the Replace call below throws NullReferenceException.
            string s = ResourceManager.GetString(key, culture);
            // When no tokens are passed, params supplies an empty array, so the loop is skipped
            // and the looked-up text is returned unchanged.
            for (int i = 0; i < tokens.Length; i += 2)
                s = s.Replace(tokens[i], tokens[i + 1]);
            // Tokens are consumed as old/new pairs in array order, each pair applied to the result
            // of the one before. For example, tokens ("a", "b", "b", "c") turn the text "a" into
            // "b" and then into "c", so a later pair can rewrite what an earlier pair inserted. An
            // odd number of tokens makes the last pass read one element past the end and throw
            // IndexOutOfRangeException.
            return s;
        }

        /// <summary>
        /// The property name and its key string are kept identical, but only the string is used for
        /// lookup. Renaming a property without its key keeps working, while changing the key breaks
        /// the text unless the resource entry is renamed with it.
        /// </summary>
        public static string TravelModesSubPageHeader { get { return GetResourceString("TravelModesSubPageHeader"); } }
        /// <summary>
        /// Resolved separately from the travel modes header above. A culture whose resources lack
        /// this key falls back for this header alone, while the other header may still be
        /// translated.
        /// </summary>
        public static string CostsSubPageHeader { get { return GetResourceString("CostsSubPageHeader"); } }
        /// <summary>
        /// The key must match the resource entry's name including letter case, because the
        /// manager's IgnoreCase is left at its default of false. An entry spelled with other
        /// capitalization is not found.
        /// </summary>
        public static string RestrictionsSubPageHeader { get { return GetResourceString("RestrictionsSubPageHeader"); } }
        /// <summary>
        /// The language comes from the thread doing the read, not from the page. Reads on two
        /// threads whose CurrentUICulture differs can return this text in two languages.
        /// </summary>
        public static string TravelModesHelpLinkDescription { get { return GetResourceString("TravelModesHelpLinkDescription"); } }
        public static string CostsHelpLinkDescription { get { return GetResourceString("CostsHelpLinkDescription"); } }
        public static string RestrictionsHelpLinkDescription { get { return GetResourceString("RestrictionsHelpLinkDescription"); } }
        /// <summary>
        /// Each read of this property repeats the culture read and the manager lookup. Nothing is
        /// memoized per key, so the cost is paid on each access.
        /// </summary>
        public static string AttributePropertiesHeader { get { return GetResourceString("AttributePropertiesHeader"); } }
        public static string TravelModeSelectorHeader { get { return GetResourceString("TravelModeSelectorHeader"); } }
        /// <summary>
        /// Menu headers such as this one are separate entries from one another, so editing one
        /// resource value changes only the property that reads that key.
        /// </summary>
        public static string SetAsDefaultMenuHeader { get { return GetResourceString("SetAsDefaultMenuHeader"); } }
        public static string GoToDefaultMenuHeader { get { return GetResourceString("GoToDefaultMenuHeader"); } }
        /// <summary>
        /// Fallback runs per key. Under a culture such as de-CH the manager tries de-CH, then de,
        /// then the neutral resources, and returns the first match for this key alone.
        /// </summary>
        public static string NewMenuHeader { get { return GetResourceString("NewMenuHeader"); } }
        public static string CopyMenuHeader { get { return GetResourceString("CopyMenuHeader"); } }
        /// <summary>
        /// If no culture in the fallback chain, neutral resources included, holds this key, the
        /// property returns null instead of throwing. A caller that concatenates it then gets
        /// nothing in its place.
        /// </summary>
        public static string DeleteMenuHeader { get { return GetResourceString("DeleteMenuHeader"); } }
        public static string RenameMenuHeader { get { return GetResourceString("RenameMenuHeader"); } }
        /// <summary>
        /// The MessageLabel_ texts are returned raw like the rest. Whether and when they are shown
        /// is decided by the page, not here.
        /// </summary>
        public static string MessageLabel_NetworkDataset_NoTravelModes { get { return GetResourceString("MessageLabel_NetworkDataset_NoTravelModes"); } }
        /// <summary>
        /// Like the messages around it, this text is fetched by its own literal key. Two messages
        /// share nothing, so one may be present in a translation while another falls back.
        /// </summary>
        public static string MessageLabel_NetworkDataset_NoCostAttributes { get { return GetResourceString("MessageLabel_NetworkDataset_NoCostAttributes"); } }
        public static string MessageLabel_NetworkDataset_NoRestrictionAttributes { get { return GetResourceString("MessageLabel_NetworkDataset_NoRestrictionAttributes"); } }
        /// <summary>
        /// The property takes no input and inspects no state. Its value depends only on the key and
        /// the reading thread's UI culture.
        /// </summary>
        public static string MessageLabel_NetworkDataset_ReadOnly { get { return GetResourceString("MessageLabel_NetworkDataset_ReadOnly"); } }
        public static string MessageLabel_NetworkDataset_UnknownSchema { get { return GetResourceString("MessageLabel_NetworkDataset_UnknownSchema"); } }
        /// <summary>
        /// The key is longer than most, but it is compared as a whole string. No part of it is
        /// parsed, so the underscores and word order carry no meaning to the lookup.
        /// </summary>
        public static string MessageLabel_NetworkDataset_TravelModesRequireCostAttributes { get { return GetResourceString("MessageLabel_NetworkDataset_TravelModesRequireCostAttributes"); } }
        /// <summary>
        /// Adding a new text to this class takes two matching pieces: a property passing a key
        /// literal, and a resource entry of that exact name. Without a neutral entry, any culture
        /// lacking the key reads null.
        /// </summary>
        public static string TravelModeDescriptionHeader { get { return GetResourceString("TravelModeDescriptionHeader"); } }
        /// <summary>
        /// Properties whose names end in a count such as 1Arg, 2Arg or 4Arg come back with their
        /// placeholders unfilled. The caller must supply that many arguments when formatting, and a
        /// format call given fewer than the text uses throws FormatException.
        /// </summary>
        public static string FormatCharactersRemaining1Arg { get { return GetResourceString("FormatCharactersRemaining1Arg"); } }
        /// <summary>
        /// The 1Arg, 2Arg and 4Arg suffixes are part of the names only. GetResourceString neither
        /// counts placeholders in the text nor checks the text against the suffix.
        /// </summary>
        public static string TravelModeTypeHeader { get { return GetResourceString("TravelModeTypeHeader"); } }
        /// <summary>
        /// Tooltip texts come in header and body pairs read through two keys. A tooltip built from
        /// both makes two separate lookups, and each can fall back on its own.
        /// </summary>
        public static string TravelModeTypeTooltipHeader { get { return GetResourceString("TravelModeTypeTooltipHeader"); } }
        public static string TravelModeTypeTooltip { get { return GetResourceString("TravelModeTypeTooltip"); } }
        /// <summary>
        /// If this text is used as a string.Format pattern, a literal brace has to be doubled in
        /// the resource value, since a lone { or } that is not a placeholder throws
        /// FormatException. Used as plain text, braces pass through unchanged.
        /// </summary>
        public static string TravelModeTypeAndImpedanceImageTooltipHeader { get { return GetResourceString("TravelModeTypeAndImpedanceImageTooltipHeader"); } }
        public static string CostsExpanderTooltipHeader { get { return GetResourceString("CostsExpanderTooltipHeader"); } }
        public static string CostsExpanderTooltip { get { return GetResourceString("CostsExpanderTooltip"); } }
        /// <summary>
        /// The expander header, its tooltip header and its tooltip body are three keys. Changing
        /// the translation of one leaves the other two as they were.
        /// </summary>
        public static string CostsExpanderHeader { get { return GetResourceString("CostsExpanderHeader"); } }
        public static string ImpedanceCostHeader { get { return GetResourceString("ImpedanceCostHeader"); } }
        public static string ImpedanceCostTooltipHeader { get { return GetResourceString("ImpedanceCostTooltipHeader"); } }
        public static string ImpedanceCostTooltip { get { return GetResourceString("ImpedanceCostTooltip"); } }
        /// <summary>
        /// Time, distance and impedance cost labels each have their own key. Their wording is set
        /// per resource value and is not derived from one shared pattern.
        /// </summary>
        public static string TimeCostHeader { get { return GetResourceString("TimeCostHeader"); } }
        public static string TimeCostTooltipHeader { get { return GetResourceString("TimeCostTooltipHeader"); } }
        public static string TimeCostTooltip { get { return GetResourceString("TimeCostTooltip"); } }
        public static string DistanceCostHeader { get { return GetResourceString("DistanceCostHeader"); } }
        public static string DistanceCostTooltipHeader { get { return GetResourceString("DistanceCostTooltipHeader"); } }
        /// <summary>
        /// The property is a plain read with no setter. Callers cannot change the text at run time,
        /// except by changing the thread's UI culture before reading it.
        /// </summary>
        public static string DistanceCostTooltip { get { return GetResourceString("DistanceCostTooltip"); } }
        /// <summary>
        /// Whatever this header holds is returned as is. GetResourceString is called with no
        /// tokens, so no replacement runs even if the stored text contains placeholder-like
        /// markers.
        /// </summary>
        public static string ActiveCostsWithParametersHeader { get { return GetResourceString("ActiveCostsWithParametersHeader"); } }
        public static string RestrictionsAndParametersExpanderTooltipHeader { get { return GetResourceString("RestrictionsAndParametersExpanderTooltipHeader"); } }
        public static string RestrictionsAndParametersExpanderTooltip { get { return GetResourceString("RestrictionsAndParametersExpanderTooltip"); } }
        public static string RestrictionsAndParametersExpanderHeader { get { return GetResourceString("RestrictionsAndParametersExpanderHeader"); } }
        public static string RestrictionsAndParametersHeader { get { return GetResourceString("RestrictionsAndParametersHeader"); } }
        /// <summary>
        /// A single character differing anywhere in this long key makes the lookup miss and the
        /// property return null. The property name plays no part in finding the entry.
        /// </summary>
        public static string TravelModeAttributesAndOverrideParametersRowDetailsParameterNameColumnHeader { get { return GetResourceString("TravelModeAttributesAndOverrideParametersRowDetailsParameterNameColumnHeader"); } }
        public static string TravelModeAttributesAndOverrideParametersRowDetailsParameterValueColumnHeader { get { return GetResourceString("TravelModeAttributesAndOverrideParametersRowDetailsParameterValueColumnHeader"); } }
        public static string AttributeNameColumnHeader { get { return GetResourceString("AttributeNameColumnHeader"); } }
        public static string AttributeParametersColumnHeader { get { return GetResourceString("AttributeParametersColumnHeader"); } }
        /// <summary>
        /// The tooltip header and body for the U-turn expander are fetched independently. A culture
        /// may translate the body while showing the neutral header if only one of the two entries
        /// exists for it.
        /// </summary>
        public static string UTurnsExpanderTooltipHeader { get { return GetResourceString("UTurnsExpanderTooltipHeader"); } }
        public static string UTurnsExpanderTooltip { get { return GetResourceString("UTurnsExpanderTooltip"); } }
        public static string UTurnsExpanderHeader { get { return GetResourceString("UTurnsExpanderHeader"); } }
        /// <summary>
        /// This setting header and the expander header above are different keys, even where their
        /// texts might be equal. Each is kept and translated on its own.
        /// </summary>
        public static string UTurnsHeader { get { return GetResourceString("UTurnsHeader"); } }
        public static string UTurnsTooltipHeader { get { return GetResourceString("UTurnsTooltipHeader"); } }
        public static string UTurnsTooltip { get { return GetResourceString("UTurnsTooltip"); } }
        public static string AdvancedExpanderTooltipHeader { get { return GetResourceString("AdvancedExpanderTooltipHeader"); } }
        public static string AdvancedExpanderTooltip { get { return GetResourceString("AdvancedExpanderTooltip"); } }
        public static string AdvancedExpanderHeader { get { return GetResourceString("AdvancedExpanderHeader"); } }
        /// <summary>
        /// Nothing links this label to the hierarchy tooltip keys that follow. Each property reads
        /// only its own entry.
        /// </summary>
        public static string UseHierarchyHeader { get { return GetResourceString("UseHierarchyHeader"); } }
        public static string HierarchyTooltipHeader { get { return GetResourceString("HierarchyTooltipHeader"); } }
        public static string HierarchyTooltip { get { return GetResourceString("HierarchyTooltip"); } }
        /// <summary>
        /// Each read asks the manager again. A test or tool that swaps CurrentUICulture between two
        /// reads sees the second culture's text on the second read.
        /// </summary>
        public static string SimplifyOutputGeometryHeader { get { return GetResourceString("SimplifyOutputGeometryHeader"); } }
        public static string SimplifyOutputGeometryTooltipHeader { get { return GetResourceString("SimplifyOutputGeometryTooltipHeader"); } }
        public static string SimplifyOutputGeometryTooltip { get { return GetResourceString("SimplifyOutputGeometryTooltip"); } }
        /// <summary>
        /// These base names come back unchanged. Any numbering needed to keep new names unique is
        /// added by the caller.
        /// </summary>
        public static string NewBaseName { get { return GetResourceString("NewBaseName"); } }
        /// <summary>
        /// Base names for parameters and for each attribute kind are separate keys. Two kinds can
        /// therefore be given different base names without code changes.
        /// </summary>
        public static string NewGeneralParameterBaseName { get { return GetResourceString("NewGeneralParameterBaseName"); } }
        public static string NewTravelModeBaseName { get { return GetResourceString("NewTravelModeBaseName"); } }
        public static string NewCostAttributeBaseName { get { return GetResourceString("NewCostAttributeBaseName"); } }
        public static string NewDescriptorAttributeBaseName { get { return GetResourceString("NewDescriptorAttributeBaseName"); } }
        public static string NewRestrictionAttributeBaseName { get { return GetResourceString("NewRestrictionAttributeBaseName"); } }
        public static string NewHierarchyAttributeBaseName { get { return GetResourceString("NewHierarchyAttributeBaseName"); } }
        public static string NewTimeZoneAttributeBaseName { get { return GetResourceString("NewTimeZoneAttributeBaseName"); } }
        public static string NewRestrictionUsageParameterBaseName { get { return GetResourceString("NewRestrictionUsageParameterBaseName"); } }
        /// <summary>
        /// Category texts are one property per category. Adding a category needs a new property and
        /// a matching resource entry, with the same key string in both.
        /// </summary>
        public static string TravelModeCategoryAutomobile { get { return GetResourceString("TravelModeCategoryAutomobile"); } }
        public static string TravelModeCategoryWalk { get { return GetResourceString("TravelModeCategoryWalk"); } }
        public static string TravelModeCategoryTruck { get { return GetResourceString("TravelModeCategoryTruck"); } }
        /// <summary>
        /// The catch-all category is an ordinary entry like the others. Nothing here substitutes it
        /// when another category's key is missing; that lookup yields null instead.
        /// </summary>
        public static string TravelModeCategoryOther { get { return GetResourceString("TravelModeCategoryOther"); } }
        /// <summary>
        /// Read as four arguments. A translation with placeholders beyond the four the caller
        /// passes makes string.Format throw.
        /// </summary>
        public static string CategoryAndImpedanceCostTooltipFormat4Arg { get { return GetResourceString("CategoryAndImpedanceCostTooltipFormat4Arg"); } }
        /// <summary>
        /// Units domain labels are returned unchanged. Any unit abbreviations or numbers shown next
        /// to them come from the caller, not from this lookup.
        /// </summary>
        public static string UnitsDomainOther { get { return GetResourceString("UnitsDomainOther"); } }
        public static string UnitsDomainTime { get { return GetResourceString("UnitsDomainTime"); } }
        public static string UnitsDomainDistance { get { return GetResourceString("UnitsDomainDistance"); } }
        public static string UnitsDomainSpeed { get { return GetResourceString("UnitsDomainSpeed"); } }
        /// <summary>
        /// As a string.Format pattern this takes two arguments. For a text holding {0} and {1},
        /// passing ("Cost", "Minutes") fills both, while passing only "Cost" throws FormatException
        /// at {1}. Extra arguments beyond those referenced are ignored.
        /// </summary>
        public static string HeaderValueFormat2Arg { get { return GetResourceString("HeaderValueFormat2Arg"); } }
        /// <summary>
        /// string.Format without a provider uses CurrentCulture for numbers and dates. That can
        /// differ from the CurrentUICulture that picked this text, so the words and the number
        /// formatting may come from two cultures.
        /// </summary>
        public static string FormatRestrictionUsageParameterValue2Arg { get { return GetResourceString("FormatRestrictionUsageParameterValue2Arg"); } }
        public static string FormatRestrictionUsageParameterValueCustomLevel2Arg { get { return GetResourceString("FormatRestrictionUsageParameterValueCustomLevel2Arg"); } }
        /// <summary>
        /// The three level texts are independent entries. Nothing in these properties ranks them
        /// low, medium and high; each is just its own key.
        /// </summary>
        public static string RestrictionUsageParameterValueLevelHigh { get { return GetResourceString("RestrictionUsageParameterValueLevelHigh"); } }
        public static string RestrictionUsageParameterValueLevelMedium { get { return GetResourceString("RestrictionUsageParameterValueLevelMedium"); } }
        public static string RestrictionUsageParameterValueLevelLow { get { return GetResourceString("RestrictionUsageParameterValueLevelLow"); } }
        /// <summary>
        /// Avoid, prefer and prohibited are looked up by separate keys. Adding another orientation
        /// needs both a new property and a new resource entry.
        /// </summary>
        public static string RestrictionUsageParameterValueOrientationAvoid { get { return GetResourceString("RestrictionUsageParameterValueOrientationAvoid"); } }
        public static string RestrictionUsageParameterValueOrientationPrefer { get { return GetResourceString("RestrictionUsageParameterValueOrientationPrefer"); } }
        public static string RestrictionUsageParameterValueOrientationProhibited { get { return GetResourceString("RestrictionUsageParameterValueOrientationProhibited"); } }
        /// <summary>
        /// Displayed in place of a value that is null. Only the text comes from here; the null
        /// check is done by the caller.
        /// </summary>
        public static string NullValueDescription { get { return GetResourceString("NullValueDescription"); } }
        /// <summary>
        /// Data type names are one key per type, and the lookup goes by key string only. Nothing in
        /// this class maps a runtime type such as System.DateTime to this property.
        /// </summary>
        public static string DataTypeName_DateTime { get { return GetResourceString("DataTypeName_DateTime"); } }
        public static string DataTypeName_Decimal { get { return GetResourceString("DataTypeName_Decimal"); } }
        public static string DataTypeName_Double { get { return GetResourceString("DataTypeName_Double"); } }
        public static string DataTypeName_Float { get { return GetResourceString("DataTypeName_Float"); } }
        /// <summary>
        /// The Boolean display name is distinct from the True/False and Yes/No value descriptions
        /// further down. Each reads its own entry.
        /// </summary>
        public static string DataTypeName_Boolean { get { return GetResourceString("DataTypeName_Boolean"); } }
        public static string DataTypeName_Short { get { return GetResourceString("DataTypeName_Short"); } }
        public static string DataTypeName_Integer { get { return GetResourceString("DataTypeName_Integer"); } }
        public static string DataTypeName_Text { get { return GetResourceString("DataTypeName_Text"); } }
        /// <summary>
        /// If used as a format pattern with one argument, any placeholder index above 0 in a
        /// translation throws FormatException. Translations must keep to {0}.
        /// </summary>
        public static string AttributeHasNoParametersFormat1Arg { get { return GetResourceString("AttributeHasNoParametersFormat1Arg"); } }
        /// <summary>
        /// Each U-turn choice has a short name and a longer description under two keys. A caller
        /// showing both makes two lookups for one choice.
        /// </summary>
        public static string AllowedUTurnTypeAll { get { return GetResourceString("AllowedUTurnTypeAll"); } }
        public static string AllowedUTurnTypeAllDescription { get { return GetResourceString("AllowedUTurnTypeAllDescription"); } }
        public static string AllowedUTurnTypeDeadEnds { get { return GetResourceString("AllowedUTurnTypeDeadEnds"); } }
        public static string AllowedUTurnTypeDeadEndsDescription { get { return GetResourceString("AllowedUTurnTypeDeadEndsDescription"); } }
        public static string AllowedUTurnTypeIntersectionsAndDeadEnds { get { return GetResourceString("AllowedUTurnTypeIntersectionsAndDeadEnds"); } }
        public static string AllowedUTurnTypeIntersectionsAndDeadEndsDescription { get { return GetResourceString("AllowedUTurnTypeIntersectionsAndDeadEndsDescription"); } }
        /// <summary>
        /// The none choice is an entry like the rest. A missing entry for it gives null, not an
        /// empty string, so a caller that tests only for empty text would not catch it.
        /// </summary>
        public static string AllowedUTurnTypeNone { get { return GetResourceString("AllowedUTurnTypeNone"); } }
        public static string AllowedUTurnTypeNoneDescription { get { return GetResourceString("AllowedUTurnTypeNoneDescription"); } }
        /// <summary>
        /// When this 1Arg pattern is passed to string.Format together with a string array alone,
        /// the array binds as the params argument array, so its first element fills {0}.
        /// </summary>
        public static string DefaultValueTextLabelPairFormat1Arg { get { return GetResourceString("DefaultValueTextLabelPairFormat1Arg"); } }
        /// <summary>
        /// Grid headers for costs and restrictions are separate keys. Equal wording in two grids
        /// still needs two resource entries.
        /// </summary>
        public static string CostsMasterDataGridHeader { get { return GetResourceString("CostsMasterDataGridHeader"); } }
        public static string CostsMasterGridCostHeader { get { return GetResourceString("CostsMasterGridCostHeader"); } }
        public static string CostsMasterGridUnitsHeader { get { return GetResourceString("CostsMasterGridUnitsHeader"); } }
        public static string RestrictionsMasterDataGridHeader { get { return GetResourceString("RestrictionsMasterDataGridHeader"); } }
        public static string RestrictionsMasterGridRestrictionHeader { get { return GetResourceString("RestrictionsMasterGridRestrictionHeader"); } }
        /// <summary>
        /// This usage column header and RestrictionUsageTypeHeader further down are different keys,
        /// so changing one entry does not change the other.
        /// </summary>
        public static string RestrictionsMasterGridUsageHeader { get { return GetResourceString("RestrictionsMasterGridUsageHeader"); } }
        /// <summary>
        /// Fetched by key like any other text. The key string must match its resource entry
        /// exactly.
        /// </summary>
        public static string IsMouseOverAttributesSubPageUpDownSplitter { get { return GetResourceString("IsMouseOverAttributesSubPageUpDownSplitter"); } }
        /// <summary>
        /// Paired with the mouse-over key above. The two differ only in their key string and are
        /// otherwise read identically.
        /// </summary>
        public static string IsFocusedAttributesSubPageUpDownSplitter { get { return GetResourceString("IsFocusedAttributesSubPageUpDownSplitter"); } }
        public static string CostEvaluatorsExpanderTooltipHeader { get { return GetResourceString("CostEvaluatorsExpanderTooltipHeader"); } }
        public static string CostEvaluatorsExpanderTooltip { get { return GetResourceString("CostEvaluatorsExpanderTooltip"); } }
        /// <summary>
        /// The three lookups per expander (header, tooltip header and tooltip body) are
        /// independent. A translation missing only the body shows the neutral body under a
        /// translated header.
        /// </summary>
        public static string CostEvaluatorsExpanderHeader { get { return GetResourceString("CostEvaluatorsExpanderHeader"); } }
        public static string RestrictionEvaluatorsExpanderTooltipHeader { get { return GetResourceString("RestrictionEvaluatorsExpanderTooltipHeader"); } }
        public static string RestrictionEvaluatorsExpanderTooltip { get { return GetResourceString("RestrictionEvaluatorsExpanderTooltip"); } }
        public static string RestrictionEvaluatorsExpanderHeader { get { return GetResourceString("RestrictionEvaluatorsExpanderHeader"); } }
        public static string AssignmentsMasterGridSourceHeader { get { return GetResourceString("AssignmentsMasterGridSourceHeader"); } }
        public static string AssignmentsMasterGridTypeHeader { get { return GetResourceString("AssignmentsMasterGridTypeHeader"); } }
        /// <summary>
        /// Value column headers have one key for costs and one for restrictions. The source and
        /// type header properties above carry no such split.
        /// </summary>
        public static string CostAssignmentsMasterGridValueHeader { get { return GetResourceString("CostAssignmentsMasterGridValueHeader"); } }
        public static string RestrictionAssignmentsMasterGridValueHeader { get { return GetResourceString("RestrictionAssignmentsMasterGridValueHeader"); } }
        /// <summary>
        /// Errors and warnings headers are separate entries. The property gives only the heading
        /// text and holds no count of errors or warnings.
        /// </summary>
        public static string NetworkAttributeEvaluatorErrorsHeader { get { return GetResourceString("NetworkAttributeEvaluatorErrorsHeader"); } }
        public static string NetworkAttributeEvaluatorWarningsHeader { get { return GetResourceString("NetworkAttributeEvaluatorWarningsHeader"); } }
        /// <summary>
        /// The four assignment source texts (default, plus the edge, junction and turn defaults)
        /// are independent keys. No logic here chooses between them.
        /// </summary>
        public static string AssignmentSourceDefault { get { return GetResourceString("AssignmentSourceDefault"); } }
        public static string AssignmentSourceEdgeDefault { get { return GetResourceString("AssignmentSourceEdgeDefault"); } }
        public static string AssignmentSourceJunctionDefault { get { return GetResourceString("AssignmentSourceJunctionDefault"); } }
        public static string AssignmentSourceTurnDefault { get { return GetResourceString("AssignmentSourceTurnDefault"); } }
        /// <summary>
        /// Direction texts come as one pair, along and against. Nothing here derives one from the
        /// other, so both entries must exist in a culture for both to be translated.
        /// </summary>
        public static string DirectionTypeAlongDigitized { get { return GetResourceString("DirectionTypeAlongDigitized"); } }
        public static string DirectionTypeAgainstDigitized { get { return GetResourceString("DirectionTypeAgainstDigitized"); } }
        /// <summary>
        /// Element type names exist in singular and plural forms under separate keys. Choosing
        /// between them for a count is not done here, and a language with more than two plural
        /// forms has only these two entries to draw on.
        /// </summary>
        public static string NetworkElementTypeEdge { get { return GetResourceString("NetworkElementTypeEdge"); } }
        public static string NetworkElementTypeJunction { get { return GetResourceString("NetworkElementTypeJunction"); } }
        public static string NetworkElementTypeTurn { get { return GetResourceString("NetworkElementTypeTurn"); } }
        /// <summary>
        /// The plural keys add a Plural suffix to the singular key, but the lookup does not relate
        /// them. Removing the singular entry leaves the plural one working, and the reverse also
        /// holds.
        /// </summary>
        public static string NetworkElementTypeEdgePlural { get { return GetResourceString("NetworkElementTypeEdgePlural"); } }
        public static string NetworkElementTypeJunctionPlural { get { return GetResourceString("NetworkElementTypeJunctionPlural"); } }
        public static string NetworkElementTypeTurnPlural { get { return GetResourceString("NetworkElementTypeTurnPlural"); } }
        /// <summary>
        /// Evaluator type names are fetched one property per type. A type with no property here
        /// gets no text from this class.
        /// </summary>
        public static string CustomNetworkEvaluatorTypeName { get { return GetResourceString("CustomNetworkEvaluatorTypeName"); } }
        public static string FunctionNetworkEvaluatorTypeName { get { return GetResourceString("FunctionNetworkEvaluatorTypeName"); } }
        public static string ConstantNetworkEvaluatorTypeName { get { return GetResourceString("ConstantNetworkEvaluatorTypeName"); } }
        public static string FieldScriptNetworkEvaluatorTypeName { get { return GetResourceString("FieldScriptNetworkEvaluatorTypeName"); } }
        public static string ElementScriptNetworkEvaluatorTypeName { get { return GetResourceString("ElementScriptNetworkEvaluatorTypeName"); } }
        public static string TurnCategoryPenaltyNetworkEvaluatorTypeName { get { return GetResourceString("TurnCategoryPenaltyNetworkEvaluatorTypeName"); } }
        /// <summary>
        /// The key string, not the returned text, is what the lookup depends on. Translators can
        /// change the returned value without affecting which entry is found.
        /// </summary>
        public static string TrafficNetworkEvaluatorTypeName { get { return GetResourceString("TrafficNetworkEvaluatorTypeName"); } }
        public static string ScriptNetworkEvaluatorAdvancedExpression { get { return GetResourceString("ScriptNetworkEvaluatorAdvancedExpression"); } }
        public static string NetworkAttributeUsedByAttributesHeader { get { return GetResourceString("NetworkAttributeUsedByAttributesHeader"); } }
        public static string NetworkAttributeUsedByTravelModesHeader { get { return GetResourceString("NetworkAttributeUsedByTravelModesHeader"); } }
        /// <summary>
        /// Cost and restriction name headers are parallel keys. A culture needs both entries for
        /// both to be translated.
        /// </summary>
        public static string CostNameHeader { get { return GetResourceString("CostNameHeader"); } }
        public static string RestrictionNameHeader { get { return GetResourceString("RestrictionNameHeader"); } }
        public static string CostUnitsHeader { get { return GetResourceString("CostUnitsHeader"); } }
        public static string CostUnitsTooltipHeader { get { return GetResourceString("CostUnitsTooltipHeader"); } }
        public static string CostUnitsTooltip { get { return GetResourceString("CostUnitsTooltip"); } }
        /// <summary>
        /// The additional tooltip is its own entry, separate from the cost units tooltip before it.
        /// Combining the two into one display is left to the reader of these properties.
        /// </summary>
        public static string CostUnitsAdditionalTooltip { get { return GetResourceString("CostUnitsAdditionalTooltip"); } }
        public static string CostDataTypeHeader { get { return GetResourceString("CostDataTypeHeader"); } }
        public static string CostDataTypeTooltipHeader { get { return GetResourceString("CostDataTypeTooltipHeader"); } }
        public static string CostDataTypeTooltip { get { return GetResourceString("CostDataTypeTooltip"); } }
        public static string RestrictionUsageTypeHeader { get { return GetResourceString("RestrictionUsageTypeHeader"); } }
        public static string RestrictionUsageTypeTooltipHeader { get { return GetResourceString("RestrictionUsageTypeTooltipHeader"); } }
        public static string RestrictionUsageTypeTooltip { get { return GetResourceString("RestrictionUsageTypeTooltip"); } }
        /// <summary>
        /// The along and default reference texts each have a matching Description key further down.
        /// The short and long forms are separate lookups and can fall back independently.
        /// </summary>
        public static string EvaluatorReferencesAlong { get { return GetResourceString("EvaluatorReferencesAlong"); } }
        public static string EvaluatorReferencesDefault { get { return GetResourceString("EvaluatorReferencesDefault"); } }
        /// <summary>
        /// A warning text is returned like any other string. GetResourceString has no notion of
        /// severity, so warning and info texts differ only by key.
        /// </summary>
        public static string MessageWarningEdgeSourceAssignmentReferencesDefault { get { return GetResourceString("MessageWarningEdgeSourceAssignmentReferencesDefault"); } }
        public static string CostParametersExpanderHeader { get { return GetResourceString("CostParametersExpanderHeader"); } }
        public static string CostParametersExpanderTooltipHeader { get { return GetResourceString("CostParametersExpanderTooltipHeader"); } }
        public static string CostParametersExpanderTooltip { get { return GetResourceString("CostParametersExpanderTooltip"); } }
        public static string RestrictionParametersExpanderHeader { get { return GetResourceString("RestrictionParametersExpanderHeader"); } }
        public static string RestrictionParametersExpanderTooltipHeader { get { return GetResourceString("RestrictionParametersExpanderTooltipHeader"); } }
        public static string RestrictionParametersExpanderTooltip { get { return GetResourceString("RestrictionParametersExpanderTooltip"); } }
        /// <summary>
        /// Parameter name, type and default value headers are three lookups. A table using all
        /// three reads three keys each time its headers are built.
        /// </summary>
        public static string AttributeParameterNameHeader { get { return GetResourceString("AttributeParameterNameHeader"); } }
        public static string AttributeParameterTypeHeader { get { return GetResourceString("AttributeParameterTypeHeader"); } }
        public static string AttributeParameterDefaultValueHeader { get { return GetResourceString("AttributeParameterDefaultValueHeader"); } }
        /// <summary>
        /// Read with no tokens, so the description comes back exactly as stored for the culture
        /// that fallback finds.
        /// </summary>
        public static string CostsGroupExpanderDescription { get { return GetResourceString("CostsGroupExpanderDescription"); } }
        /// <summary>
        /// If the resource value spans several lines, its line breaks come through unchanged,
        /// because nothing here trims or reflows the text.
        /// </summary>
        public static string NetworkElementTypeGroupEvaluatorAssignmentsDescription { get { return GetResourceString("NetworkElementTypeGroupEvaluatorAssignmentsDescription"); } }
        /// <summary>
        /// Each of these format texts is looked up in full on every read. A caller formatting many
        /// rows may keep the pattern in a local instead of reading the property each time.
        /// </summary>
        public static string GroupFormat1Arg { get { return GetResourceString("GroupFormat1Arg"); } }
        /// <summary>
        /// This text is returned unconditionally. The property tests no name for null itself; it
        /// only provides the message.
        /// </summary>
        public static string NullNameNotifyMessage { get { return GetResourceString("NullNameNotifyMessage"); } }
        /// <summary>
        /// Unlike the Format-suffixed validation texts below, this one is named with no argument
        /// count. Passed to string.Format with no arguments, any placeholder in it throws
        /// FormatException.
        /// </summary>
        public static string ValidationResult_WhiteSpace { get { return GetResourceString("ValidationResult_WhiteSpace"); } }
        /// <summary>
        /// Two arguments are expected by the caller. Fewer arguments in the format call than
        /// placeholders in the text throws at run time.
        /// </summary>
        public static string DuplicateNamesFormat2Arg { get { return GetResourceString("DuplicateNamesFormat2Arg"); } }
        /// <summary>
        /// With two arguments, a text such as "{0} contains {1}" given ("A b", "space") reads "A b
        /// contains space". A third placeholder {2} in a translation throws FormatException,
        /// because only indexes 0 and 1 have arguments.
        /// </summary>
        public static string ValidationResult_InvalidCharacters_Format2Arg { get { return GetResourceString("ValidationResult_InvalidCharacters_Format2Arg"); } }
        /// <summary>
        /// Read from its own key. Whether a value is numeric is not checked here, since this
        /// property only returns text.
        /// </summary>
        public static string ValidationResult_NumericValueRequired { get { return GetResourceString("ValidationResult_NumericValueRequired"); } }
        /// <summary>
        /// Both bound messages are returned unformatted. The limit values are inserted by the
        /// caller, which also decides how the numbers are rendered for the culture.
        /// </summary>
        public static string ValidationResult_NumericValueAboveMinRequired_Format1Arg { get { return GetResourceString("ValidationResult_NumericValueAboveMinRequired_Format1Arg"); } }
        public static string ValidationResult_NumericValueBelowMaxRequired_Format1Arg { get { return GetResourceString("ValidationResult_NumericValueBelowMaxRequired_Format1Arg"); } }
        /// <summary>
        /// True and false descriptions are two keys. A caller turning a bool into text picks one
        /// property per value, and a missing entry yields null for that value only.
        /// </summary>
        public static string TrueValueDescription { get { return GetResourceString("TrueValueDescription"); } }
        public static string FalseValueDescription { get { return GetResourceString("FalseValueDescription"); } }
        /// <summary>
        /// Yes and no form a second pair beside true and false. Neither pair is derived from the
        /// other, so each needs its own entries in a translation.
        /// </summary>
        public static string YesValueDescription { get { return GetResourceString("YesValueDescription"); } }
        public static string NoValueDescription { get { return GetResourceString("NoValueDescription"); } }
        /// <summary>
        /// The key is looked up exactly as spelled in the string. Correcting the spelling of the
        /// key alone, without renaming the resource entry, would make the lookup return null.
        /// </summary>
        public static string RestricitonUsageEvaluatorValueProhibited { get { return GetResourceString("RestricitonUsageEvaluatorValueProhibited"); } }
        /// <summary>
        /// Shares the key prefix spelled as in the entry above. The literal and the resource entry
        /// name must keep that exact spelling together for the lookup to hit.
        /// </summary>
        public static string RestricitonUsageEvaluatorValueAllowed { get { return GetResourceString("RestricitonUsageEvaluatorValueAllowed"); } }
        public static string TurnCategoriesEvaluatorRightAngleCategoryDescription { get { return GetResourceString("TurnCategoriesEvaluatorRightAngleCategoryDescription"); } }
        public static string TurnCategoriesEvaluatorLeftAngleCategoryDescription { get { return GetResourceString("TurnCategoriesEvaluatorLeftAngleCategoryDescription"); } }
        /// <summary>
        /// Angle category descriptions use one key each for right, left, straight and reverse. A
        /// new angle category needs a new property and a new entry.
        /// </summary>
        public static string TurnCategoriesEvaluatorStraightAngleCategoryDescription { get { return GetResourceString("TurnCategoriesEvaluatorStraightAngleCategoryDescription"); } }
        public static string TurnCategoriesEvaluatorReverseAngleCategoryDescription { get { return GetResourceString("TurnCategoriesEvaluatorReverseAngleCategoryDescription"); } }
        /// <summary>
        /// When formatted, a category name goes into the single placeholder. A name that itself
        /// contains braces is inserted as is, because string.Format does not parse argument values
        /// for placeholders.
        /// </summary>
        public static string TurnCategoriesEvaluatorNoOverridesForCategoryNameFormat1Arg { get { return GetResourceString("TurnCategoriesEvaluatorNoOverridesForCategoryNameFormat1Arg"); } }
        /// <summary>
        /// Unformatted. The caller inserts the angle range into the single placeholder.
        /// </summary>
        public static string TurnCategoriesEvaluatorVerboseAngleRangeFormat1Arg { get { return GetResourceString("TurnCategoriesEvaluatorVerboseAngleRangeFormat1Arg"); } }
        /// <summary>
        /// These verbose 1Arg texts and the short descriptions above are separate keys. A verbose
        /// wording can change without touching the short one.
        /// </summary>
        public static string TurnCategoriesEvaluatorVerboseGeneralAngleCategoryDescriptionFormat1Arg { get { return GetResourceString("TurnCategoriesEvaluatorVerboseGeneralAngleCategoryDescriptionFormat1Arg"); } }
        public static string TurnCategoriesEvaluatorVerboseStraightAheadAngleCategoryDescriptionFormat1Arg { get { return GetResourceString("TurnCategoriesEvaluatorVerboseStraightAheadAngleCategoryDescriptionFormat1Arg"); } }
        public static string TurnCategoriesEvaluatorLocalRoadCategoryDescription { get { return GetResourceString("TurnCategoriesEvaluatorLocalRoadCategoryDescription"); } }
        public static string TurnCategoriesEvaluatorSecondaryRoadCategoryDescription { get { return GetResourceString("TurnCategoriesEvaluatorSecondaryRoadCategoryDescription"); } }
        public static string TurnCategoriesEvaluatorPrimaryRoadCategoryDescription { get { return GetResourceString("TurnCategoriesEvaluatorPrimaryRoadCategoryDescription"); } }
        public static string TurnCategoriesEvaluatorMajorRoadCategoryDescription { get { return GetResourceString("TurnCategoriesEvaluatorMajorRoadCategoryDescription"); } }
        public static string TurnCategoriesEvaluatorNoneRoadCategoryDescription { get { return GetResourceString("TurnCategoriesEvaluatorNoneRoadCategoryDescription"); } }
        public static string TurnCategoriesEvaluatorAnyRoadCategoryDescription { get { return GetResourceString("TurnCategoriesEvaluatorAnyRoadCategoryDescription"); } }
        /// <summary>
        /// Two arguments fill this from-and-to pattern, and their order matters. {0} takes the
        /// first argument and {1} the second, so swapping them swaps the two values in the output.
        /// </summary>
        public static string TurnCategoriesEvaluatorRoadCategoryFromAndToDescriptionFormat2Arg { get { return GetResourceString("TurnCategoriesEvaluatorRoadCategoryFromAndToDescriptionFormat2Arg"); } }
        public static string TurnCategoriesEvaluatorRoadCategoryCrossNoneDescription { get { return GetResourceString("TurnCategoriesEvaluatorRoadCategoryCrossNoneDescription"); } }
        public static string TurnCategoriesEvaluatorRoadCategoryAcrossDescriptionFormat1Arg { get { return GetResourceString("TurnCategoriesEvaluatorRoadCategoryAcrossDescriptionFormat1Arg"); } }
        /// <summary>
        /// Seconds and value descriptions are different keys. Which one is read for a given penalty
        /// is not decided in this property.
        /// </summary>
        public static string TurnCategoryPenaltyNetworkEvaluatorSecondsDescriptionFormat1Arg { get { return GetResourceString("TurnCategoryPenaltyNetworkEvaluatorSecondsDescriptionFormat1Arg"); } }
        /// <summary>
        /// Formatting a number into this pattern with string.Format uses CurrentCulture for the
        /// decimal separator. For example, 1.5 prints as 1,5 when CurrentCulture is de-DE.
        /// </summary>
        public static string TurnCategoryPenaltyNetworkEvaluatorValueDescriptionFormat1Arg { get { return GetResourceString("TurnCategoryPenaltyNetworkEvaluatorValueDescriptionFormat1Arg"); } }
        /// <summary>
        /// Paired with the multi-line header part below. Both are plain patterns and the choice
        /// between them is made by the caller.
        /// </summary>
        public static string SingleLineHeaderValuePairFormat2Arg { get { return GetResourceString("SingleLineHeaderValuePairFormat2Arg"); } }
        /// <summary>
        /// The single-line pattern takes two arguments and the multi-line header part takes one.
        /// Mixing them up in a format call leaves a value unused, or throws FormatException on the
        /// missing one.
        /// </summary>
        public static string MultiLineHeaderValuePairHeaderPartFormat1Arg { get { return GetResourceString("MultiLineHeaderValuePairHeaderPartFormat1Arg"); } }
        /// <summary>
        /// Header parts such as this are read with no arguments. If one is later used as a format
        /// argument, it is inserted as is, braces included.
        /// </summary>
        public static string ConstantNetworkEvaluatorConstantValueHeaderPart { get { return GetResourceString("ConstantNetworkEvaluatorConstantValueHeaderPart"); } }
        public static string ScriptNetworkEvaluatorLanguageHeaderPart { get { return GetResourceString("ScriptNetworkEvaluatorLanguageHeaderPart"); } }
        public static string ScriptNetworkEvaluatorValueExpressionHeaderPart { get { return GetResourceString("ScriptNetworkEvaluatorValueExpressionHeaderPart"); } }
        public static string ScriptNetworkEvaluatorCodeBlockHeaderPart { get { return GetResourceString("ScriptNetworkEvaluatorCodeBlockHeaderPart"); } }
        /// <summary>
        /// Dialog headers for element script and field script are separate keys, even where their
        /// wording could match. Each property reads only its own entry.
        /// </summary>
        public static string EvaluatorDialog_ElementScript_CodeBlockHeader { get { return GetResourceString("EvaluatorDialog_ElementScript_CodeBlockHeader"); } }
        public static string EvaluatorDialog_ElementScript_ResultHeader { get { return GetResourceString("EvaluatorDialog_ElementScript_ResultHeader"); } }
        public static string EvaluatorDialog_ElementScript_LanguageHeader { get { return GetResourceString("EvaluatorDialog_ElementScript_LanguageHeader"); } }
        public static string EvaluatorDialog_FieldScript_CodeBlockHeader { get { return GetResourceString("EvaluatorDialog_FieldScript_CodeBlockHeader"); } }
        public static string EvaluatorDialog_FieldScript_LanguageHeader { get { return GetResourceString("EvaluatorDialog_FieldScript_LanguageHeader"); } }
        public static string EvaluatorDialog_FieldScript_ResultHeader { get { return GetResourceString("EvaluatorDialog_FieldScript_ResultHeader"); } }
        /// <summary>
        /// The Arg1 inside this key is part of the key string only. GetResourceString treats it
        /// like any other character, and no formatting happens on read.
        /// </summary>
        public static string EvaluatorDialog_Function_Arg1AttributeNameOrConstantHeader { get { return GetResourceString("EvaluatorDialog_Function_Arg1AttributeNameOrConstantHeader"); } }
        public static string EvaluatorDialog_Function_Arg2ParameterNameOrConstantHeader { get { return GetResourceString("EvaluatorDialog_Function_Arg2ParameterNameOrConstantHeader"); } }
        public static string EvaluatorDialog_Function_OperatorHeader { get { return GetResourceString("EvaluatorDialog_Function_OperatorHeader"); } }
        /// <summary>
        /// Evaluator error texts are plain entries. This property only returns the text; it raises
        /// and shows nothing.
        /// </summary>
        public static string Evaluator_Constant_Error_NotNumeric { get { return GetResourceString("Evaluator_Constant_Error_NotNumeric"); } }
        public static string Evaluator_Function_Error_MissingRequiredArguments { get { return GetResourceString("Evaluator_Function_Error_MissingRequiredArguments"); } }
        public static string Evaluator_Function_Warning_ConstantExpression { get { return GetResourceString("Evaluator_Function_Warning_ConstantExpression"); } }
        public static string Evaluator_Script_Error_MissingExpressionArgument { get { return GetResourceString("Evaluator_Script_Error_MissingExpressionArgument"); } }
        /// <summary>
        /// Placeholder texts for empty inputs follow the current UI culture like labels. They are
        /// not tied to the date format of CurrentCulture.
        /// </summary>
        public static string ParameterValueDateTimePlaceHolderText { get { return GetResourceString("ParameterValueDateTimePlaceHolderText"); } }
        /// <summary>
        /// This placeholder is one key shared by whatever reads the property. Changing its resource
        /// value changes the text everywhere it is read.
        /// </summary>
        public static string NewGenericRowPlaceHolderText { get { return GetResourceString("NewGenericRowPlaceHolderText"); } }
        /// <summary>
        /// One argument is expected by the caller when the tip is formatted.
        /// </summary>
        public static string SettingsTipFormat1Arg { get { return GetResourceString("SettingsTipFormat1Arg"); } }

        /// <summary>
        /// Returned as plain text. No time zone data is read, so the value depends only on the key
        /// and the culture.
        /// </summary>
        public static string AssumedUTCTimeZoneDisplayValue { get { return GetResourceString("AssumedUTCTimeZoneDisplayValue"); } }
        /// <summary>
        /// Automation names are fetched the same way as visible labels, so they follow
        /// CurrentUICulture too. A missing entry hands null to whatever sets the automation name.
        /// </summary>
        public static string AutomationName_NetworkAttributeInformationMessage2Arg { get { return GetResourceString("AutomationName_NetworkAttributeInformationMessage2Arg"); } }
        public static string AutomationName_NetworkAttributeInformationMessageNone1Arg { get { return GetResourceString("AutomationName_NetworkAttributeInformationMessageNone1Arg"); } }
        /// <summary>
        /// The longest key in the class. Its property name and key match character for character,
        /// and any change to the resource pairing must be made on both sides.
        /// </summary>
        public static string AutomationName_OverrideParameterValues_NDSTravelAttributesPropertyPage_TravelModesSubPage_SharedRowDetailsDataGridForTravelModeOverrideParameterValues { get { return GetResourceString("AutomationName_OverrideParameterValues_NDSTravelAttributesPropertyPage_TravelModesSubPage_SharedRowDetailsDataGridForTravelModeOverrideParameterValues"); } }
        public static string AutomationName_SourceEvaluatorInformationMessage2Arg { get { return GetResourceString("AutomationName_SourceEvaluatorInformationMessage2Arg"); } }
        public static string AutomationName_SourceEvaluatorInformationMessageNone1Arg { get { return GetResourceString("AutomationName_SourceEvaluatorInformationMessageNone1Arg"); } }
        /// <summary>
        /// The WithAccessKey variants are separate entries from plain headers such as
        /// CostsSubPageHeader. Both must be kept in step by hand when the wording changes.
        /// </summary>
        public static string CostsSubPageHeaderWithAccessKey { get { return GetResourceString("CostsSubPageHeaderWithAccessKey"); } }
        public static string DescriptorsSubPageHeaderWithAccessKey { get { return GetResourceString("DescriptorsSubPageHeaderWithAccessKey"); } }
        public static string EvaluatorReferencesAlongDescription { get { return GetResourceString("EvaluatorReferencesAlongDescription"); } }
        public static string EvaluatorReferencesDefaultDescription { get { return GetResourceString("EvaluatorReferencesDefaultDescription"); } }
        public static string Evaluator_Constant_TypeDescription { get { return GetResourceString("Evaluator_Constant_TypeDescription"); } }
        public static string Evaluator_Constant_TypeName { get { return GetResourceString("Evaluator_Constant_TypeName"); } }
        /// <summary>
        /// A custom evaluator's description takes one argument when formatted. Its type name is the
        /// separate plain entry that follows.
        /// </summary>
        public static string Evaluator_Custom_TypeDescriptionFormat1Arg { get { return GetResourceString("Evaluator_Custom_TypeDescriptionFormat1Arg"); } }
        public static string Evaluator_Custom_TypeName { get { return GetResourceString("Evaluator_Custom_TypeName"); } }
        public static string Evaluator_ElementScript_TypeDescription { get { return GetResourceString("Evaluator_ElementScript_TypeDescription"); } }
        public static string Evaluator_ElementScript_TypeName { get { return GetResourceString("Evaluator_ElementScript_TypeName"); } }
        public static string Evaluator_FieldScript_TypeDescription { get { return GetResourceString("Evaluator_FieldScript_TypeDescription"); } }
        public static string Evaluator_FieldScript_TypeName { get { return GetResourceString("Evaluator_FieldScript_TypeName"); } }
        public static string Evaluator_Function_TypeDescription { get { return GetResourceString("Evaluator_Function_TypeDescription"); } }
        public static string Evaluator_Function_TypeName { get { return GetResourceString("Evaluator_Function_TypeName"); } }
        /// <summary>
        /// A message this long is still a single entry. GetResourceString returns it whole, with no
        /// truncation or wrapping.
        /// </summary>
        public static string Evaluator_ScriptBuilder_AdvancedShapeQuerySyntaxNotSupportedByFieldEvaluator { get { return GetResourceString("Evaluator_ScriptBuilder_AdvancedShapeQuerySyntaxNotSupportedByFieldEvaluator"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_All { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_All"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Edge { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Edge"); } }
        /// <summary>
        /// Category names come in singular and plural pairs under separate keys, such as Edge and
        /// Edges. Whoever reads them chooses between the two.
        /// </summary>
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Edges { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Edges"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Enum { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Enum"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Enums { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Enums"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_GlobalFunction { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_GlobalFunction"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_GlobalFunctions { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_GlobalFunctions"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Junction { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Junction"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Junctions { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Junctions"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Numeric { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Numeric"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Numerics { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Numerics"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Other { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Other"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Others { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Others"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Snippet { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Snippet"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Snippets { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Snippets"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Solution { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Solution"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Solutions { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Solutions"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Text { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Text"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Texts { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Texts"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Turn { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Turn"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterCategory_Turns { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterCategory_Turns"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterFn_Relative_Default { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterFn_Relative_Default"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterFn_Relative_Default_Description { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterFn_Relative_Default_Description"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterFn_Relative_Opposite { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterFn_Relative_Opposite"); } }
        public static string Evaluator_ScriptBuilder_CodeInserterFn_Relative_Opposite_Description { get { return GetResourceString("Evaluator_ScriptBuilder_CodeInserterFn_Relative_Opposite_Description"); } }
        /// <summary>
        /// With two arguments, a translation must keep to {0} and {1}. The names passed in are
        /// inserted as given, because string.Format applies no escaping to them.
        /// </summary>
        public static string Evaluator_ScriptBuilder_InvalidQueryableItemNamesUsedInCodeFormat2Arg { get { return GetResourceString("Evaluator_ScriptBuilder_InvalidQueryableItemNamesUsedInCodeFormat2Arg"); } }
        /// <summary>
        /// The All data type entry is an ordinary key. Nothing in the lookup treats it as a
        /// wildcard.
        /// </summary>
        public static string Evaluator_ScriptBuilder_QueryableItemDataType_All { get { return GetResourceString("Evaluator_ScriptBuilder_QueryableItemDataType_All"); } }
        public static string Evaluator_ScriptBuilder_QueryableItemDataType_Boolean { get { return GetResourceString("Evaluator_ScriptBuilder_QueryableItemDataType_Boolean"); } }
        public static string Evaluator_ScriptBuilder_QueryableItemDataType_Date { get { return GetResourceString("Evaluator_ScriptBuilder_QueryableItemDataType_Date"); } }
        public static string Evaluator_ScriptBuilder_QueryableItemDataType_Numeric { get { return GetResourceString("Evaluator_ScriptBuilder_QueryableItemDataType_Numeric"); } }
        public static string Evaluator_ScriptBuilder_QueryableItemDataType_Other { get { return GetResourceString("Evaluator_ScriptBuilder_QueryableItemDataType_Other"); } }
        public static string Evaluator_ScriptBuilder_QueryableItemDataType_Shape { get { return GetResourceString("Evaluator_ScriptBuilder_QueryableItemDataType_Shape"); } }
        public static string Evaluator_ScriptBuilder_QueryableItemDataType_Text { get { return GetResourceString("Evaluator_ScriptBuilder_QueryableItemDataType_Text"); } }
        public static string Evaluator_ScriptBuilder_QueryableItemType_Attribute { get { return GetResourceString("Evaluator_ScriptBuilder_QueryableItemType_Attribute"); } }
        public static string Evaluator_ScriptBuilder_QueryableItemType_Attributes { get { return GetResourceString("Evaluator_ScriptBuilder_QueryableItemType_Attributes"); } }
        public static string Evaluator_ScriptBuilder_QueryableItemType_Field { get { return GetResourceString("Evaluator_ScriptBuilder_QueryableItemType_Field"); } }
        public static string Evaluator_ScriptBuilder_QueryableItemType_Fields { get { return GetResourceString("Evaluator_ScriptBuilder_QueryableItemType_Fields"); } }
        public static string Evaluator_ScriptBuilder_QueryableItemType_Parameter { get { return GetResourceString("Evaluator_ScriptBuilder_QueryableItemType_Parameter"); } }
        /// <summary>
        /// Item type names pair singular and plural keys, like the code inserter categories above.
        /// Each of these six is read on its own.
        /// </summary>
        public static string Evaluator_ScriptBuilder_QueryableItemType_Parameters { get { return GetResourceString("Evaluator_ScriptBuilder_QueryableItemType_Parameters"); } }
        public static string Evaluator_Traffic_TypeDescription { get { return GetResourceString("Evaluator_Traffic_TypeDescription"); } }
        public static string Evaluator_Traffic_TypeName { get { return GetResourceString("Evaluator_Traffic_TypeName"); } }
        /// <summary>
        /// Type name and description for each evaluator kind are separate keys. A culture lacking
        /// only the description falls back for it while the name stays translated.
        /// </summary>
        public static string Evaluator_Transit_TypeDescription { get { return GetResourceString("Evaluator_Transit_TypeDescription"); } }
        public static string Evaluator_Transit_TypeName { get { return GetResourceString("Evaluator_Transit_TypeName"); } }
        public static string Evaluator_TurnCategoryPenalty_AzimuthRangeAuxiliaryDescription { get { return GetResourceString("Evaluator_TurnCategoryPenalty_AzimuthRangeAuxiliaryDescription"); } }
        public static string Evaluator_TurnCategoryPenalty_AzimuthRangeBaseDescription { get { return GetResourceString("Evaluator_TurnCategoryPenalty_AzimuthRangeBaseDescription"); } }
        /// <summary>
        /// The four browse-related texts (message, filter part, load title and save title) each
        /// have their own key. None is built from another.
        /// </summary>
        public static string Evaluator_TurnCategoryPenalty_BrowsePath_CannotOverwriteDefaultDataFilePath { get { return GetResourceString("Evaluator_TurnCategoryPenalty_BrowsePath_CannotOverwriteDefaultDataFilePath"); } }
        public static string Evaluator_TurnCategoryPenalty_BrowsePath_Filter_HeaderPart { get { return GetResourceString("Evaluator_TurnCategoryPenalty_BrowsePath_Filter_HeaderPart"); } }
        public static string Evaluator_TurnCategoryPenalty_BrowsePath_Title_Load { get { return GetResourceString("Evaluator_TurnCategoryPenalty_BrowsePath_Title_Load"); } }
        public static string Evaluator_TurnCategoryPenalty_BrowsePath_Title_Save { get { return GetResourceString("Evaluator_TurnCategoryPenalty_BrowsePath_Title_Save"); } }
        /// <summary>
        /// Fills one placeholder when formatted. string.Format writes a null argument as an empty
        /// string, so the output keeps the surrounding words.
        /// </summary>
        public static string Evaluator_TurnCategoryPenalty_CategoryItems_NoneDescriptionFormat1Arg { get { return GetResourceString("Evaluator_TurnCategoryPenalty_CategoryItems_NoneDescriptionFormat1Arg"); } }
        public static string Evaluator_TurnCategoryPenalty_RoadClassAnyDescription { get { return GetResourceString("Evaluator_TurnCategoryPenalty_RoadClassAnyDescription"); } }
        public static string Evaluator_TurnCategoryPenalty_RoadClassLocalDescription { get { return GetResourceString("Evaluator_TurnCategoryPenalty_RoadClassLocalDescription"); } }
        public static string Evaluator_TurnCategoryPenalty_RoadClassMajorDescription { get { return GetResourceString("Evaluator_TurnCategoryPenalty_RoadClassMajorDescription"); } }
        public static string Evaluator_TurnCategoryPenalty_RoadClassNoneDescription { get { return GetResourceString("Evaluator_TurnCategoryPenalty_RoadClassNoneDescription"); } }
        public static string Evaluator_TurnCategoryPenalty_RoadClassPrimaryDescription { get { return GetResourceString("Evaluator_TurnCategoryPenalty_RoadClassPrimaryDescription"); } }
        public static string Evaluator_TurnCategoryPenalty_RoadClassSecondaryDescription { get { return GetResourceString("Evaluator_TurnCategoryPenalty_RoadClassSecondaryDescription"); } }
        public static string Evaluator_TurnCategoryPenalty_RoadClass_AcrossDescriptionFormat1Arg { get { return GetResourceString("Evaluator_TurnCategoryPenalty_RoadClass_AcrossDescriptionFormat1Arg"); } }
        /// <summary>
        /// From-and-to wording takes two arguments in order. The similarly named
        /// TurnCategoriesEvaluatorRoadCategoryFromAndToDescriptionFormat2Arg above is a different
        /// key and is unaffected by edits to this one.
        /// </summary>
        public static string Evaluator_TurnCategoryPenalty_RoadClass_General_FromAndToDescriptionFormat2Arg { get { return GetResourceString("Evaluator_TurnCategoryPenalty_RoadClass_General_FromAndToDescriptionFormat2Arg"); } }
        public static string Evaluator_TurnCategoryPenalty_RoadClass_None_AcrossDescription { get { return GetResourceString("Evaluator_TurnCategoryPenalty_RoadClass_None_AcrossDescription"); } }
        public static string Evaluator_TurnCategoryPenalty_Seconds_DescriptionFormat1Arg { get { return GetResourceString("Evaluator_TurnCategoryPenalty_Seconds_DescriptionFormat1Arg"); } }
        public static string Evaluator_TurnCategoryPenalty_TurnTypeLeftDescription { get { return GetResourceString("Evaluator_TurnCategoryPenalty_TurnTypeLeftDescription"); } }
        public static string Evaluator_TurnCategoryPenalty_TurnTypeReverseDescription { get { return GetResourceString("Evaluator_TurnCategoryPenalty_TurnTypeReverseDescription"); } }
        /// <summary>
        /// The NoCrossStreet variants are separate keys beside their base turn type texts. Reading
        /// one never falls back to the other.
        /// </summary>
        public static string Evaluator_TurnCategoryPenalty_TurnTypeReverseNoCrossStreetDescription { get { return GetResourceString("Evaluator_TurnCategoryPenalty_TurnTypeReverseNoCrossStreetDescription"); } }
        public static string Evaluator_TurnCategoryPenalty_TurnTypeRightDescription { get { return GetResourceString("Evaluator_TurnCategoryPenalty_TurnTypeRightDescription"); } }
        public static string Evaluator_TurnCategoryPenalty_TurnTypeStraightAheadDescription { get { return GetResourceString("Evaluator_TurnCategoryPenalty_TurnTypeStraightAheadDescription"); } }
        public static string Evaluator_TurnCategoryPenalty_TurnTypeStraightAheadNoCrossStreetDescription { get { return GetResourceString("Evaluator_TurnCategoryPenalty_TurnTypeStraightAheadNoCrossStreetDescription"); } }
        public static string Evaluator_TurnCategoryPenalty_TypeDescription { get { return GetResourceString("Evaluator_TurnCategoryPenalty_TypeDescription"); } }
        public static string Evaluator_TurnCategoryPenalty_TypeName { get { return GetResourceString("Evaluator_TurnCategoryPenalty_TypeName"); } }
        /// <summary>
        /// Takes two arguments when formatted. Numeric arguments are rendered with CurrentCulture
        /// unless the caller passes a format provider.
        /// </summary>
        public static string Evaluator_TurnCategoryPenalty_ValueHeader_DefaultSecondsAndCategoryItemCountFormat2Arg { get { return GetResourceString("Evaluator_TurnCategoryPenalty_ValueHeader_DefaultSecondsAndCategoryItemCountFormat2Arg"); } }
        public static string Evaluator_TurnCategoryPenalty_Warning_NoHierarchy { get { return GetResourceString("Evaluator_TurnCategoryPenalty_Warning_NoHierarchy"); } }
        public static string Evaluator_TurnCategoryPenalty_Warning_RefDefault { get { return GetResourceString("Evaluator_TurnCategoryPenalty_Warning_RefDefault"); } }
        /// <summary>
        /// Texts for an unsupported evaluator are looked up like the others. Reading them checks
        /// support for nothing.
        /// </summary>
        public static string Evaluator_Unsupported_TypeDescription { get { return GetResourceString("Evaluator_Unsupported_TypeDescription"); } }
        public static string Evaluator_Unsupported_TypeName { get { return GetResourceString("Evaluator_Unsupported_TypeName"); } }
        public static string Evaluator_Unsupported_Warning_NotSupported { get { return GetResourceString("Evaluator_Unsupported_Warning_NotSupported"); } }
        public static string HierarchySubPageHeaderWithAccessKey { get { return GetResourceString("HierarchySubPageHeaderWithAccessKey"); } }
        /// <summary>
        /// The short key Max is matched exactly and with case, so an entry named MAX or max would
        /// not be found.
        /// </summary>
        public static string Max { get { return GetResourceString("Max"); } }
        /// <summary>
        /// When formatted, the value goes into the one placeholder. string.Format converts it to
        /// text using CurrentCulture.
        /// </summary>
        public static string MessageInfoTrafficEvaluatorAssignmentUsagesFormat1Arg { get { return GetResourceString("MessageInfoTrafficEvaluatorAssignmentUsagesFormat1Arg"); } }
        public static string MessageWarningScriptEvaluatorLanguageUnsupportedBuildTimeOnlyUsage { get { return GetResourceString("MessageWarningScriptEvaluatorLanguageUnsupportedBuildTimeOnlyUsage"); } }
        public static string MessageWarningScriptEvaluatorLanguageUnsupportedRunAndBuildTimeUsage { get { return GetResourceString("MessageWarningScriptEvaluatorLanguageUnsupportedRunAndBuildTimeUsage"); } }
        public static string MessageWarningScriptEvaluatorLanguageUnsupportedRunTimeOnlyUsage { get { return GetResourceString("MessageWarningScriptEvaluatorLanguageUnsupportedRunTimeOnlyUsage"); } }
        /// <summary>
        /// Min is read the same way as Max. The two are independent entries with no relation in
        /// code.
        /// </summary>
        public static string Min { get { return GetResourceString("Min"); } }
        public static string NetworkDatasetInformation_NoCostAttributes { get { return GetResourceString("NetworkDatasetInformation_NoCostAttributes"); } }
        /// <summary>
        /// The WithAddNewInstructions variants are separate keys from the plain texts before them.
        /// Which of a pair is read is not decided here.
        /// </summary>
        public static string NetworkDatasetInformation_NoCostAttributes_WithAddNewInstructions { get { return GetResourceString("NetworkDatasetInformation_NoCostAttributes_WithAddNewInstructions"); } }
        public static string NetworkDatasetInformation_NoDescriptorAttributes { get { return GetResourceString("NetworkDatasetInformation_NoDescriptorAttributes"); } }
        public static string NetworkDatasetInformation_NoDescriptorAttributes_WithAddNewInstructions { get { return GetResourceString("NetworkDatasetInformation_NoDescriptorAttributes_WithAddNewInstructions"); } }
        public static string NetworkDatasetInformation_NoRestrictionAttributes { get { return GetResourceString("NetworkDatasetInformation_NoRestrictionAttributes"); } }
        public static string NetworkDatasetInformation_NoRestrictionAttributes_WithAddNewInstructions { get { return GetResourceString("NetworkDatasetInformation_NoRestrictionAttributes_WithAddNewInstructions"); } }
        /// <summary>
        /// Key length changes nothing about the lookup rules: exact match, case-sensitive, with
        /// culture fallback down to the neutral resources.
        /// </summary>
        public static string NetworkDatasetInformation_NoRestrictionAttributes_ThusNoAbilityToUseTravelModeRestrictions { get { return GetResourceString("NetworkDatasetInformation_NoRestrictionAttributes_ThusNoAbilityToUseTravelModeRestrictions"); } }
        public static string NetworkDatasetWarning_NoCostAttributes_ButRequiredForTravelModes { get { return GetResourceString("NetworkDatasetWarning_NoCostAttributes_ButRequiredForTravelModes"); } }
        public static string NetworkDatasetWarning_NoTravelModes { get { return GetResourceString("NetworkDatasetWarning_NoTravelModes"); } }
        public static string NetworkDatasetWarning_NoTravelModes_WithAddNewInstructions { get { return GetResourceString("NetworkDatasetWarning_NoTravelModes_WithAddNewInstructions"); } }
        public static string RestrictionsSubPageHeaderWithAccessKey { get { return GetResourceString("RestrictionsSubPageHeaderWithAccessKey"); } }
        public static string TimeZoneSubPageHeaderWithAccessKey { get { return GetResourceString("TimeZoneSubPageHeaderWithAccessKey"); } }
        /// <summary>
        /// Assignment type texts use one key per type. A new type needs its own property and
        /// resource entry, both using the same key string.
        /// </summary>
        public static string TravelModeAttributeAssignmentType_DistanceCost { get { return GetResourceString("TravelModeAttributeAssignmentType_DistanceCost"); } }
        public static string TravelModeAttributeAssignmentType_Hierarchy { get { return GetResourceString("TravelModeAttributeAssignmentType_Hierarchy"); } }
        public static string TravelModeAttributeAssignmentType_Impedance { get { return GetResourceString("TravelModeAttributeAssignmentType_Impedance"); } }
        public static string TravelModeAttributeAssignmentType_Restriction { get { return GetResourceString("TravelModeAttributeAssignmentType_Restriction"); } }
        public static string TravelModeAttributeAssignmentType_TimeCost { get { return GetResourceString("TravelModeAttributeAssignmentType_TimeCost"); } }
        /// <summary>
        /// Shares the 4Arg shape of CategoryAndImpedanceCostTooltipFormat4Arg but uses its own key.
        /// A translation of each must fit four arguments, indexes 0 through 3.
        /// </summary>
        public static string TravelModeCategoryAndImpedanceTooltipFormat4Arg { get { return GetResourceString("TravelModeCategoryAndImpedanceTooltipFormat4Arg"); } }
        public static string TravelModeHeaderWithAccessKey { get { return GetResourceString("TravelModeHeaderWithAccessKey"); } }
        /// <summary>
        /// The last of the text properties. After it, only the constructor remains, which reads no
        /// resources and creates no manager.
        /// </summary>
        public static string TravelModesSubPageHeaderWithAccessKey { get { return GetResourceString("TravelModesSubPageHeaderWithAccessKey"); } }

        /// <summary>
        /// Public instance constructor on a class whose members are all static. Making an instance
        /// gives no access to anything beyond what the static properties already offer.
        /// </summary>
        public TravelAttributesPropertyPageViewRes() { }
    }
}
