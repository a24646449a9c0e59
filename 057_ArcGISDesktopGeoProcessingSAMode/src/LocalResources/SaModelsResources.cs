/*
 * Exposes localized UI text as static read-only properties, each of which passes its own key
 * literal to one shared private lookup helper. The helper fetches the text from a ResourceManager
 * that is created on first use, in the calling thread's current UI culture. It then applies
 * optional pairwise token replacements and, when the host application's name is not "ArcGIS Pro",
 * rewrites whole-word occurrences of that name to the host's name. Only the ResourceManager is
 * cached, so every property read performs a fresh lookup and rebranding. Each getter writes its
 * property name and key string separately, so renaming one does not rename the other.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources {
    internal partial class SaModelsResources {
        /// <summary>
        /// Holds the manager shared by every lookup in this class. It is null until the
        /// ResourceManager getter first runs, and from then on keeps the same instance for the life
        /// of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// EditorBrowsableState.Advanced only hides this member from default IntelliSense listings.
        /// It does not change accessibility, so any code in the assembly can still read this
        /// property and call GetString on it directly, bypassing the rebranding done by the helper
        /// below.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            // Builds the manager on the first read and returns the cached instance on later reads,
            // so callers never receive null from this getter.
            get {
                // ReferenceEquals tests for null without going through any overloaded equality
                // operator, so the check depends only on whether the field has been assigned.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the manifest name of the embedded .resources data,
                    // which is the namespace followed by the class name. If it does not, each
                    // lookup throws MissingManifestResourceException instead of returning text.
                    // Passing this type's assembly ties the neutral resources to the assembly that
                    // contains this class; culture-specific satellite assemblies are then located
                    // relative to it.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources.SaModelsResources", typeof(SaModelsResources).Assembly);
                    // The manager is built in a local first and only then stored, so the shared
                    // field holds either null or a fully constructed manager.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Returns the text stored under key in three steps: a culture-specific lookup, then token
        /// substitution, then host-name rebranding. tokens is read as consecutive pairs of search
        /// text and replacement, so its length must be even. An odd count makes tokens[i + 1] run
        /// past the end and throw IndexOutOfRangeException. Every property in this class passes the
        /// key alone, which gives an empty params array, so the substitution loop does not run for
        /// them.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            // The culture is read on every call rather than stored, so changing the thread's UI
            // culture affects the next property read. Two threads with different UI cultures can
            // read the same property at the same time and get text in different languages.
            global::System.Globalization.CultureInfo c = Thread.CurrentThread.CurrentUICulture;
            // The lookup falls back through parent cultures when the requested culture has no
            // entry for the key. For a fr-CA thread it tries fr-CA, then fr, then the neutral
            // resources embedded in this assembly. Keys are matched case-sensitively because
            // IgnoreCase is never set on this manager.
            string str = ResourceManager.GetString(key, c);

            // The loop steps by two, so tokens[i] is always a search string and tokens[i + 1] is
            // its replacement. With four tokens, i takes the values 0 and 2 and the loop stops at
            // 4.
            for (int i = 0; i < tokens.Length; i = i + 2) {
                // Pairs are applied in order to the already changed text, so a later pair can
                // match characters that an earlier pair inserted. With tokens {"{0}", "{1}",
                // "{1}", "5"}, the text "x {0}" first becomes "x {1}" and then "x 5".
                // String.Replace with two strings compares ordinally and replaces every
                // occurrence, not just the first.
                str = str.Replace(tokens[i], tokens[i + 1]);
            }

            // Rebranding is skipped when the host reports exactly "ArcGIS Pro". The string
            // inequality is an ordinal, case-sensitive comparison, so in that case the localized
            // text is returned as stored, apart from any token substitution.
            if (FrameworkApplication.AppName != "ArcGIS Pro") {
                // An exception from the replacement is swallowed. Because the assignment then
                // never happens, str keeps the token-substituted text and the caller still
                // receives a string.
                try {
                    // The \b anchors require word boundaries at both ends of the match. "ArcGIS
                    // Pro" inside "ArcGIS Project" is left alone, because the j after Pro is a
                    // word character, while "ArcGIS Pro," or "ArcGIS Pro." is replaced. Matching
                    // is case-sensitive, so "arcgis pro" is left as it is. AppName is used as a
                    // replacement pattern, so a $ sequence in it is read as a substitution rather
                    // than as literal text.
                    str = Regex.Replace(str, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                } catch (Exception) { }
            }

            // A string is built on each call; no rendered text is kept, so culture resolution and
            // rebranding are repeated on every property read.
            return str;
        }

        /// <summary>
        /// Like every property that follows, this is a static getter with no backing field and no
        /// setter. The key literal repeats the property name, and the resource data must contain
        /// that exact key, including its lower-case, underscore-separated spelling.
        /// </summary>
        public static string param_help_template {
            get {
                return GetResourceString("param_help_template");

            }
        }
        /// <summary>
        /// SaveModel and SaveSAModel further down use different keys, so each can carry different
        /// text, and editing one entry leaves the other unchanged.
        /// </summary>
        public static string SaveModel {
            get {
                return GetResourceString("SaveModel");
            }
        }
        /// <summary>
        /// OpenSAModelLayersFailed, OpenSAComparisonLayersFailed and OpenSAModelPanelsFailed are
        /// three independent keys; none of them is built from another.
        /// </summary>
        public static string OpenSAModelLayersFailed {
            get {
                return GetResourceString("OpenSAModelLayersFailed");
            }
        }
        public static string OpenSAComparisonLayersFailed {
            get {
                return GetResourceString("OpenSAComparisonLayersFailed");
            }
        }
        public static string OpenSAModelPanelsFailed {
            get {
                return GetResourceString("OpenSAModelPanelsFailed");
            }
        }
        /// <summary>
        /// SAModelExists and ModelExistsError further down are looked up under separate keys, so a
        /// change to one resource entry does not reach the other.
        /// </summary>
        public static string SAModelExists {
            get {
                return GetResourceString("SAModelExists");
            }
        }
        public static string SaveSAModelFailed {
            get {
                return GetResourceString("SaveSAModelFailed");
            }
        }
        public static string SaveSAModel {
            get {
                return GetResourceString("SaveSAModel");
            }
        }
        /// <summary>
        /// Because keys match case-sensitively, "Common_Delete_Confirmation" would not find this
        /// entry; the resource data must keep this exact casing.
        /// </summary>
        public static string common_delete_confirmation {
            get {
                return GetResourceString("common_delete_confirmation");
            }
        }
        /// <summary>
        /// The title and the confirmation text above come from separate lookups, so each read can
        /// reflect a different UI culture if the thread's culture changes between them.
        /// </summary>
        public static string common_delete_title {
            get {
                return GetResourceString("common_delete_title");
            }
        }
        public static string CreateSAModelsFailed {
            get {
                return GetResourceString("CreateSAModelsFailed");
            }
        }
        #region SAModelResourcesStr
        /// <summary>
        /// The region only groups properties for the editor. Properties inside and outside it use
        /// the same helper and the same resource base name, and behave identically.
        /// </summary>
        public static string ModelNewFailed {
            get {
                return GetResourceString("ModelNewFailed");
            }
        }

        public static string ModelSaveAs {
            get {
                return GetResourceString("ModelSaveAs");
            }
        }

        public static string RepairToolboxTitle {
            get {
                return GetResourceString("RepairToolboxTitle");
            }
        }

        /// <summary>
        /// toolDialog_EnvironmentsTab and EnvironmentsTab further down are distinct keys, so the
        /// two can hold different text even though their names overlap.
        /// </summary>
        public static string toolDialog_EnvironmentsTab {
            get {
                return GetResourceString("toolDialog_EnvironmentsTab");
            }
        }

        /// <summary>
        /// Each read resolves the text again, so a caller that stores the returned value keeps the
        /// language in effect at the moment it read it.
        /// </summary>
        public static string CancelButtonText {
            get {
                return GetResourceString("CancelButtonText");
            }
        }

        public static string OkButtonText {
            get {
                return GetResourceString("OkButtonText");
            }
        }

        public static string AddDatasetByName {
            get {
                return GetResourceString("AddDatasetByName");
            }
        }

        public static string AddDatasetsFailed {
            get {
                return GetResourceString("AddDatasetsFailed");
            }
        }

        public static string AddLayersFailed {
            get {
                return GetResourceString("AddLayersFailed");
            }
        }

        /// <summary>
        /// ContinuousXFMFailed, DiscreteXFMFailed and SaveXFMFailed are looked up under their own
        /// keys; this class only supplies their text.
        /// </summary>
        public static string ContinuousXFMFailed {
            get {
                return GetResourceString("ContinuousXFMFailed");
            }
        }

        public static string CreateSMapFailed {
            get {
                return GetResourceString("CreateSMapFailed");
            }
        }

        public static string DeleteSAModelFailed {
            get {
                return GetResourceString("DeleteSAModelFailed");
            }
        }

        public static string DiscreteXFMFailed {
            get {
                return GetResourceString("DiscreteXFMFailed");
            }
        }

        public static string InvalidSMAPName {
            get {
                return GetResourceString("InvalidSMAPName");
            }
        }

        public static string LocateRegionsFailed {
            get {
                return GetResourceString("LocateRegionsFailed");
            }
        }

        public static string MissingFinalSMAP {
            get {
                return GetResourceString("MissingFinalSMAP");
            }
        }

        public static string MissingRegionRaster {
            get {
                return GetResourceString("MissingRegionRaster");
            }
        }

        public static string MissingSAMContainer {
            get {
                return GetResourceString("MissingSAMContainer");
            }
        }

        public static string RasterPropsFailed {
            get {
                return GetResourceString("RasterPropsFailed");
            }
        }

        public static string SAMEnvFailed {
            get {
                return GetResourceString("SAMEnvFailed");
            }
        }

        public static string SaveXFMFailed {
            get {
                return GetResourceString("SaveXFMFailed");
            }
        }

        public static string TransformDefaultsFailed {
            get {
                return GetResourceString("TransformDefaultsFailed");
            }
        }

        /// <summary>
        /// ChartNamePrefix and ChartNamePrefixHistogram are separate entries. This class does not
        /// join either one with any other text; callers combine them as they need.
        /// </summary>
        public static string ChartNamePrefix {
            get {
                return GetResourceString("ChartNamePrefix");
            }
        }

        public static string ChartNamePrefixHistogram {
            get {
                return GetResourceString("ChartNamePrefixHistogram");
            }
        }

        public static string DeleteSAModelContainer {
            get {
                return GetResourceString("DeleteSAModelContainer");
            }
        }

        public static string DeleteSAModelContainerAndModels {
            get {
                return GetResourceString("DeleteSAModelContainerAndModels");
            }
        }

        public static string DeleteSAModels {
            get {
                return GetResourceString("DeleteSAModels");
            }
        }

        public static string SuitabilityTitle {
            get {
                return GetResourceString("SuitabilityTitle");
            }
        }

        /// <summary>
        /// The property name and the key literal use the same spelling, SuitaibilitySeries. The
        /// resource data must use that spelling too, because the lookup is an exact, case-sensitive
        /// match and differs from the Suitability key further down.
        /// </summary>
        public static string SuitaibilitySeries {
            get {
                return GetResourceString("SuitaibilitySeries");
            }
        }

        public static string TransformationCurve {
            get {
                return GetResourceString("TransformationCurve");
            }
        }

        public static string TransformationSeries {
            get {
                return GetResourceString("TransformationSeries");
            }
        }

        public static string TransformationTitle {
            get {
                return GetResourceString("TransformationTitle");
            }
        }

        /// <summary>
        /// Count and Value are plain static string properties. Code outside this class reads them
        /// as SaModelsResources.Count and SaModelsResources.Value, which keeps them apart from
        /// members with the same name on the calling type.
        /// </summary>
        public static string Count {
            get {
                return GetResourceString("Count");
            }
        }

        public static string Value {
            get {
                return GetResourceString("Value");
            }
        }

        public static string Suitability {
            get {
                return GetResourceString("Suitability");
            }
        }

        public static string SuitabilityValue {
            get {
                return GetResourceString("SuitabilityValue");
            }
        }

        /// <summary>
        /// LocateWarningPrefix is returned on its own. Any joining with warning text happens in the
        /// caller, not in this class.
        /// </summary>
        public static string LocateWarningPrefix {
            get {
                return GetResourceString("LocateWarningPrefix");
            }
        }

        public static string LocateInvalidParams {
            get {
                return GetResourceString("LocateInvalidParams");
            }
        }

        /// <summary>
        /// The progress message and status properties from here through ProgressFailedStatus each
        /// perform their own lookup. They hold no progress state and know nothing of whether an
        /// operation was cancelled or has completed.
        /// </summary>
        public static string ProgressCancelMsg {
            get {
                return GetResourceString("ProgressCancelMsg");
            }
        }

        public static string ProgressCancelStatus {
            get {
                return GetResourceString("ProgressCancelStatus");
            }
        }

        public static string ProgressLRCompleteStatus {
            get {
                return GetResourceString("ProgressLRCompleteStatus");
            }
        }

        public static string ProgressSuitCompleteStatus {
            get {
                return GetResourceString("ProgressSuitCompleteStatus");
            }
        }

        public static string ProgressFailedStatus {
            get {
                return GetResourceString("ProgressFailedStatus");
            }
        }

        /// <summary>
        /// If this entry's text contains "ArcGIS Pro" as a whole phrase, a host with a different
        /// AppName receives its own name in that place.
        /// </summary>
        public static string CannotRunSuitFullRes {
            get {
                return GetResourceString("CannotRunSuitFullRes");
            }
        }

        public static string InvalidTransformPath {
            get {
                return GetResourceString("InvalidTransformPath");
            }
        }

        public static string SuitAddCriteriaDatasetTip {
            get {
                return GetResourceString("SuitAddCriteriaDatasetTip");
            }
        }

        public static string SuitAddSubmodelsDatasetTip {
            get {
                return GetResourceString("SuitAddSubmodelsDatasetTip");
            }
        }

        public static string SuitAddCriteriaLayerTip {
            get {
                return GetResourceString("SuitAddCriteriaLayerTip");
            }
        }

        public static string SuitAddSubmodelsLayerTip {
            get {
                return GetResourceString("SuitAddSubmodelsLayerTip");
            }
        }

        public static string AddSelectedLayersTip {
            get {
                return GetResourceString("AddSelectedLayersTip");
            }
        }

        public static string SelectUnselectLyrTip {
            get {
                return GetResourceString("SelectUnselectLyrTip");
            }
        }

        public static string MultiplierTip {
            get {
                return GetResourceString("MultiplierTip");
            }
        }

        public static string PercentTip {
            get {
                return GetResourceString("PercentTip");
            }
        }

        public static string MultiplierWeightTip {
            get {
                return GetResourceString("MultiplierWeightTip");
            }
        }

        public static string PercentWeightTip {
            get {
                return GetResourceString("PercentWeightTip");
            }
        }

        public static string SumPercentTip {
            get {
                return GetResourceString("SumPercentTip");
            }
        }

        public static string QueryColorTip {
            get {
                return GetResourceString("QueryColorTip");
            }
        }

        public static string QueryRemoveClauseTip {
            get {
                return GetResourceString("QueryRemoveClauseTip");
            }
        }

        public static string QueryAddClauseTip {
            get {
                return GetResourceString("QueryAddClauseTip");
            }
        }

        public static string QueryClearClausesTip {
            get {
                return GetResourceString("QueryClearClausesTip");
            }
        }

        public static string QueryApplyClausesTip {
            get {
                return GetResourceString("QueryApplyClausesTip");
            }
        }

        public static string SuitRunFullResTip {
            get {
                return GetResourceString("SuitRunFullResTip");
            }
        }

        /// <summary>
        /// The Func...Tip properties from here through FuncSymmetricLinearTip use keys distinct
        /// from the ContFunc... properties near the end of the class, so tooltip text and display
        /// names can differ for the same function.
        /// </summary>
        public static string FuncExponentialTip {
            get {
                return GetResourceString("FuncExponentialTip");
            }
        }

        public static string FuncGaussianTip {
            get {
                return GetResourceString("FuncGaussianTip");
            }
        }

        public static string FuncLargeTip {
            get {
                return GetResourceString("FuncLargeTip");
            }
        }

        public static string FuncLinearTip {
            get {
                return GetResourceString("FuncLinearTip");
            }
        }

        public static string FuncLogarithmTip {
            get {
                return GetResourceString("FuncLogarithmTip");
            }
        }

        public static string FuncLogisticDecayTip {
            get {
                return GetResourceString("FuncLogisticDecayTip");
            }
        }

        public static string FuncLogisticGrowthTip {
            get {
                return GetResourceString("FuncLogisticGrowthTip");
            }
        }

        public static string FuncMSLargeTip {
            get {
                return GetResourceString("FuncMSLargeTip");
            }
        }

        public static string FuncMSSmallTip {
            get {
                return GetResourceString("FuncMSSmallTip");
            }
        }

        public static string FuncNearTip {
            get {
                return GetResourceString("FuncNearTip");
            }
        }

        public static string FuncPowerTip {
            get {
                return GetResourceString("FuncPowerTip");
            }
        }

        public static string FuncSmallTip {
            get {
                return GetResourceString("FuncSmallTip");
            }
        }

        public static string FuncSymmetricLinearTip {
            get {
                return GetResourceString("FuncSymmetricLinearTip");
            }
        }

        /// <summary>
        /// UniqueTransformTip, RangeTransformTip and ContinuousTransformTip are separate keys from
        /// the UniqueTab, RangeTab and ContinuousTab captions further down.
        /// </summary>
        public static string UniqueTransformTip {
            get {
                return GetResourceString("UniqueTransformTip");
            }
        }

        public static string RangeTransformTip {
            get {
                return GetResourceString("RangeTransformTip");
            }
        }

        public static string ContinuousTransformTip {
            get {
                return GetResourceString("ContinuousTransformTip");
            }
        }

        public static string ReverseValuesTip {
            get {
                return GetResourceString("ReverseValuesTip");
            }
        }

        /// <summary>
        /// This property only supplies message text. No sum of percentages is computed or checked
        /// anywhere in this class.
        /// </summary>
        public static string PercentSumMustEq100 {
            get {
                return GetResourceString("PercentSumMustEq100");
            }
        }

        /// <summary>
        /// The weight header and sum text keys from here through PctSumText come in multiplier and
        /// percent pairs. Each member of a pair is an independent lookup, and this class does not
        /// choose between them.
        /// </summary>
        public static string MultWtHdr {
            get {
                return GetResourceString("MultWtHdr");
            }
        }

        public static string PctWtHdr {
            get {
                return GetResourceString("PctWtHdr");
            }
        }

        public static string MultSumText {
            get {
                return GetResourceString("MultSumText");
            }
        }

        public static string PctSumText {
            get {
                return GetResourceString("PctSumText");
            }
        }

        /// <summary>
        /// InputRastersTip and InputSubmodelsTip are tooltip keys, separate from InputRastersHdr
        /// and InputSubmodelsHdr further down.
        /// </summary>
        public static string InputRastersTip {
            get {
                return GetResourceString("InputRastersTip");
            }
        }

        public static string InputSubmodelsTip {
            get {
                return GetResourceString("InputSubmodelsTip");
            }
        }

        public static string SelectTransformTip {
            get {
                return GetResourceString("SelectTransformTip");
            }
        }

        public static string ModelExistsError {
            get {
                return GetResourceString("ModelExistsError");
            }
        }

        /// <summary>
        /// ProgressTransformMsg, ProgressUniqueMsg, ProgressRangeMsg and ProgressContinuousMsg are
        /// four independent keys. None is assembled from another, and no token replacement is
        /// applied to any of them here.
        /// </summary>
        public static string ProgressTransformMsg {
            get {
                return GetResourceString("ProgressTransformMsg");
            }
        }

        public static string ProgressUniqueMsg {
            get {
                return GetResourceString("ProgressUniqueMsg");
            }
        }

        public static string ProgressRangeMsg {
            get {
                return GetResourceString("ProgressRangeMsg");
            }
        }

        public static string ProgressContinuousMsg {
            get {
                return GetResourceString("ProgressContinuousMsg");
            }
        }

        public static string ProgressSuitFullResMsg {
            get {
                return GetResourceString("ProgressSuitFullResMsg");
            }
        }

        public static string ProgressInitMsg {
            get {
                return GetResourceString("ProgressInitMsg");
            }
        }

        /// <summary>
        /// ProgressSaveTransformsMsg and ProgressSaveTransformSubMsg are separate keys. Any
        /// placeholder in their text stays as stored, because these getters pass no tokens to the
        /// helper.
        /// </summary>
        public static string ProgressSaveTransformsMsg {
            get {
                return GetResourceString("ProgressSaveTransformsMsg");
            }
        }

        public static string ProgressSaveTransformSubMsg {
            get {
                return GetResourceString("ProgressSaveTransformSubMsg");
            }
        }

        public static string ProgressApplyQueryMsg {
            get {
                return GetResourceString("ProgressApplyQueryMsg");
            }
        }

        /// <summary>
        /// The message properties from here through MissingContainerError only return text. None of
        /// them checks an extent, a container or an input, and they share no state beyond the
        /// resource manager.
        /// </summary>
        public static string InvalidExtentMsg {
            get {
                return GetResourceString("InvalidExtentMsg");
            }
        }

        public static string MissingModelContMsg {
            get {
                return GetResourceString("MissingModelContMsg");
            }
        }

        public static string MissingContainerMsg {
            get {
                return GetResourceString("MissingContainerMsg");
            }
        }

        public static string NoValidTransformsMsg {
            get {
                return GetResourceString("NoValidTransformsMsg");
            }
        }

        public static string NoValidInputsMsg {
            get {
                return GetResourceString("NoValidInputsMsg");
            }
        }

        public static string GenSaveAsError {
            get {
                return GetResourceString("GenSaveAsError");
            }
        }

        public static string SaveInContainerError {
            get {
                return GetResourceString("SaveInContainerError");
            }
        }

        public static string InvalidContainerError {
            get {
                return GetResourceString("InvalidContainerError");
            }
        }

        public static string MissingContainerError {
            get {
                return GetResourceString("MissingContainerError");
            }
        }

        public static string SaveAsTitle {
            get {
                return GetResourceString("SaveAsTitle");
            }
        }

        /// <summary>
        /// SaveMessage1 through SaveMessage12 are twelve numbered keys, each read in its own call.
        /// Requesting one never loads or joins the others, so callers fetch and order them
        /// themselves.
        /// </summary>
        public static string SaveMessage1 {
            get {
                return GetResourceString("SaveMessage1");
            }
        }

        public static string SaveMessage2 {
            get {
                return GetResourceString("SaveMessage2");
            }
        }

        public static string SaveMessage3 {
            get {
                return GetResourceString("SaveMessage3");
            }
        }

        public static string SaveMessage4 {
            get {
                return GetResourceString("SaveMessage4");
            }
        }

        public static string SaveMessage5 {
            get {
                return GetResourceString("SaveMessage5");
            }
        }

        public static string SaveMessage6 {
            get {
                return GetResourceString("SaveMessage6");
            }
        }

        public static string SaveMessage7 {
            get {
                return GetResourceString("SaveMessage7");
            }
        }

        public static string SaveMessage8 {
            get {
                return GetResourceString("SaveMessage8");
            }
        }

        public static string SaveMessage9 {
            get {
                return GetResourceString("SaveMessage9");
            }
        }

        public static string SaveMessage10 {
            get {
                return GetResourceString("SaveMessage10");
            }
        }

        public static string SaveMessage11 {
            get {
                return GetResourceString("SaveMessage11");
            }
        }

        public static string SaveMessage12 {
            get {
                return GetResourceString("SaveMessage12");
            }
        }

        /// <summary>
        /// HelpText1 and HelpText2 are separate entries; the number in each property name is part
        /// of its key literal.
        /// </summary>
        public static string HelpText1 {
            get {
                return GetResourceString("HelpText1");
            }
        }

        public static string HelpText2 {
            get {
                return GetResourceString("HelpText2");
            }
        }

        /// <summary>
        /// The tooltip properties from here through SuitShrHelpTip follow the same pattern of one
        /// exact key per property, and each key has to be present in the neutral resources for the
        /// fallback to succeed.
        /// </summary>
        public static string BrowseTip {
            get {
                return GetResourceString("BrowseTip");
            }
        }

        public static string SetEqPctTip {
            get {
                return GetResourceString("SetEqPctTip");
            }
        }

        public static string NewExprTip {
            get {
                return GetResourceString("NewExprTip");
            }
        }

        public static string SuitFullResTip {
            get {
                return GetResourceString("SuitFullResTip");
            }
        }

        public static string CancelTip {
            get {
                return GetResourceString("CancelTip");
            }
        }

        public static string RunLocateTip {
            get {
                return GetResourceString("RunLocateTip");
            }
        }

        public static string SuitFWHelpTip {
            get {
                return GetResourceString("SuitFWHelpTip");
            }
        }

        public static string SuitShrHelpTip {
            get {
                return GetResourceString("SuitShrHelpTip");
            }
        }

        /// <summary>
        /// QueryWhere and the Query... captions that follow are display text only. No expression is
        /// built or parsed here.
        /// </summary>
        public static string QueryWhere {
            get {
                return GetResourceString("QueryWhere");
            }
        }

        public static string SetSuitScale {
            get {
                return GetResourceString("SetSuitScale");
            }
        }

        public static string WeightBy {
            get {
                return GetResourceString("WeightBy");
            }
        }

        public static string OutSuitRas {
            get {
                return GetResourceString("OutSuitRas");
            }
        }

        public static string Criteria {
            get {
                return GetResourceString("Criteria");
            }
        }

        public static string InputRastersHdr {
            get {
                return GetResourceString("InputRastersHdr");
            }
        }

        public static string InputSubmodelsHdr {
            get {
                return GetResourceString("InputSubmodelsHdr");
            }
        }

        public static string QueryNoExp {
            get {
                return GetResourceString("QueryNoExp");
            }
        }

        public static string QueryNewExp {
            get {
                return GetResourceString("QueryNewExp");
            }
        }

        public static string QueryAddClause {
            get {
                return GetResourceString("QueryAddClause");
            }
        }

        public static string QueryAddClauseBld {
            get {
                return GetResourceString("QueryAddClauseBld");
            }
        }

        public static string QueryClear {
            get {
                return GetResourceString("QueryClear");
            }
        }

        public static string QueryApply {
            get {
                return GetResourceString("QueryApply");
            }
        }

        /// <summary>
        /// ModelName, FieldPrompt and FunctionPrompt are read fresh on each access, so prompts
        /// shown after a UI culture change appear in the new language.
        /// </summary>
        public static string ModelName {
            get {
                return GetResourceString("ModelName");
            }
        }

        public static string FieldPrompt {
            get {
                return GetResourceString("FieldPrompt");
            }
        }
        public static string FunctionPrompt {
            get {
                return GetResourceString("FunctionPrompt");
            }
        }

        /// <summary>
        /// The tab captions from here through EnvironmentsTab are independent lookups. A tab
        /// control that reads them once keeps whatever language was current at that time.
        /// </summary>
        public static string SettingsTab {
            get {
                return GetResourceString("SettingsTab");
            }
        }

        public static string SuitabilityTab {
            get {
                return GetResourceString("SuitabilityTab");
            }
        }

        public static string LocateTab {
            get {
                return GetResourceString("LocateTab");
            }
        }

        public static string ParametersTab {
            get {
                return GetResourceString("ParametersTab");
            }
        }
        public static string EnvironmentsTab {
            get {
                return GetResourceString("EnvironmentsTab");
            }
        }
        public static string SelInpRasters {
            get {
                return GetResourceString("SelInpRasters");
            }
        }

        /// <summary>
        /// AddLayersFailed2 is its own key and is not derived from AddLayersFailed above; the two
        /// entries can be edited separately.
        /// </summary>
        public static string AddLayersFailed2 {
            get {
                return GetResourceString("AddLayersFailed2");
            }
        }

        /// <summary>
        /// PanelHelpTip1, PanelHelpTip2 and PanelHelpTip3 are three numbered keys, each looked up
        /// in its own call.
        /// </summary>
        public static string PanelHelpTip1 {
            get {
                return GetResourceString("PanelHelpTip1");
            }
        }

        public static string PanelHelpTip2 {
            get {
                return GetResourceString("PanelHelpTip2");
            }
        }

        public static string PanelHelpTip3 {
            get {
                return GetResourceString("PanelHelpTip3");
            }
        }

        public static string SelOutSaveDS {
            get {
                return GetResourceString("SelOutSaveDS");
            }
        }

        /// <summary>
        /// UniqueTab, RangeTab and ContinuousTab are caption keys separate from the transform
        /// tooltip keys defined earlier.
        /// </summary>
        public static string UniqueTab {
            get {
                return GetResourceString("UniqueTab");
            }
        }

        public static string RangeTab {
            get {
                return GetResourceString("RangeTab");
            }
        }

        public static string ContinuousTab {
            get {
                return GetResourceString("ContinuousTab");
            }
        }

        public static string XFMHeader {
            get {
                return GetResourceString("XFMHeader");
            }
        }

        /// <summary>
        /// Each caption and its Tip companion, such as SuitModel and SuitModelTip or SuitCompare
        /// and SuitCompareTip, is a separate resource entry.
        /// </summary>
        public static string SuitModel {
            get {
                return GetResourceString("SuitModel");
            }
        }

        public static string SuitModelTip {
            get {
                return GetResourceString("SuitModelTip");
            }
        }

        public static string SuitCompare {
            get {
                return GetResourceString("SuitCompare");
            }
        }

        public static string SuitCompareTip {
            get {
                return GetResourceString("SuitCompareTip");
            }
        }

        /// <summary>
        /// ErrorTitle and WarningTitle are returned as plain text; this class shows no dialog and
        /// does not decide between an error and a warning.
        /// </summary>
        public static string ErrorTitle {
            get {
                return GetResourceString("ErrorTitle");
            }
        }

        public static string WarningTitle {
            get {
                return GetResourceString("WarningTitle");
            }
        }

        public static string MultiBandWarning {
            get {
                return GetResourceString("MultiBandWarning");
            }
        }

        public static string QueryExplore {
            get {
                return GetResourceString("QueryExplore");
            }
        }

        /// <summary>
        /// The parameter labels from here through ReverseLabel are fetched under their own keys.
        /// None of them carries a numeric default or limit; any such values belong to the code that
        /// uses the labels.
        /// </summary>
        public static string MidPointLabel {
            get {
                return GetResourceString("MidPointLabel");
            }
        }

        public static string PointSpreadLabel {
            get {
                return GetResourceString("PointSpreadLabel");
            }
        }

        public static string MeanMultiplierLabel {
            get {
                return GetResourceString("MeanMultiplierLabel");
            }
        }

        public static string StdvMultiplierLabel {
            get {
                return GetResourceString("StdvMultiplierLabel");
            }
        }

        public static string MinimumValueLabel {
            get {
                return GetResourceString("MinimumValueLabel");
            }
        }

        public static string MaximumValueLabel {
            get {
                return GetResourceString("MaximumValueLabel");
            }
        }

        public static string InputShiftLabel {
            get {
                return GetResourceString("InputShiftLabel");
            }
        }

        public static string BaseFactorLabel {
            get {
                return GetResourceString("BaseFactorLabel");
            }
        }

        public static string FactorLabel {
            get {
                return GetResourceString("FactorLabel");
            }
        }

        public static string ExponentLabel {
            get {
                return GetResourceString("ExponentLabel");
            }
        }

        public static string YInterceptPctLabel {
            get {
                return GetResourceString("YInterceptPctLabel");
            }
        }

        public static string LowerThresholdLabel {
            get {
                return GetResourceString("LowerThresholdLabel");
            }
        }

        public static string BelowThresholdLabel {
            get {
                return GetResourceString("BelowThresholdLabel");
            }
        }

        public static string UpperThresholdLabel {
            get {
                return GetResourceString("UpperThresholdLabel");
            }
        }

        public static string AboveThresholdLabel {
            get {
                return GetResourceString("AboveThresholdLabel");
            }
        }

        public static string InvertFunctionLabel {
            get {
                return GetResourceString("InvertFunctionLabel");
            }
        }

        public static string ReverseLabel {
            get {
                return GetResourceString("ReverseLabel");
            }
        }

        /// <summary>
        /// SaveTransformPrompt is passed through the same rebranding as every other entry, so a
        /// whole-word "ArcGIS Pro" in its text follows the host's AppName.
        /// </summary>
        public static string SaveTransformPrompt {
            get {
                return GetResourceString("SaveTransformPrompt");
            }
        }

        /// <summary>
        /// The header labels from here through SuitHdrLabel are independent lookups, and this class
        /// fixes no column order among them.
        /// </summary>
        public static string ClassHdrLabel {
            get {
                return GetResourceString("ClassHdrLabel");
            }
        }

        public static string CatHdrLabel {
            get {
                return GetResourceString("CatHdrLabel");
            }
        }

        public static string StartVHdrLabel {
            get {
                return GetResourceString("StartVHdrLabel");
            }
        }

        public static string EndVHdrLabel {
            get {
                return GetResourceString("EndVHdrLabel");
            }
        }

        public static string SuitHdrLabel {
            get {
                return GetResourceString("SuitHdrLabel");
            }
        }

        /// <summary>
        /// RunLabel, WeightMultiplier, WeightPercent and ScaleFromTo each perform their own
        /// culture-aware lookup on every read.
        /// </summary>
        public static string RunLabel {
            get {
                return GetResourceString("RunLabel");
            }
        }

        public static string WeightMultiplier {
            get {
                return GetResourceString("WeightMultiplier");
            }
        }

        public static string WeightPercent {
            get {
                return GetResourceString("WeightPercent");
            }
        }

        public static string ScaleFromTo {
            get {
                return GetResourceString("ScaleFromTo");
            }
        }

        /// <summary>
        /// The ten QueryOp... properties from here through QueryOpNotNull return operator captions
        /// only. None of them encodes or checks a comparison, so the mapping from caption to
        /// operator lives outside this class.
        /// </summary>
        public static string QueryOpEq {
            get {
                return GetResourceString("QueryOpEq");
            }
        }

        public static string QueryOpNotEq {
            get {
                return GetResourceString("QueryOpNotEq");
            }
        }

        public static string QueryOpGrt {
            get {
                return GetResourceString("QueryOpGrt");
            }
        }

        public static string QueryOpGrtEq {
            get {
                return GetResourceString("QueryOpGrtEq");
            }
        }

        public static string QueryOpLess {
            get {
                return GetResourceString("QueryOpLess");
            }
        }

        public static string QueryOpLessEq {
            get {
                return GetResourceString("QueryOpLessEq");
            }
        }

        public static string QueryOpInc {
            get {
                return GetResourceString("QueryOpInc");
            }
        }

        public static string QueryOpNotInc {
            get {
                return GetResourceString("QueryOpNotInc");
            }
        }

        public static string QueryOpNull {
            get {
                return GetResourceString("QueryOpNull");
            }
        }

        public static string QueryOpNotNull {
            get {
                return GetResourceString("QueryOpNotNull");
            }
        }

        /// <summary>
        /// WeightHdr is a separate key from MultWtHdr and PctWtHdr earlier, so all three can hold
        /// different text.
        /// </summary>
        public static string WeightHdr {
            get {
                return GetResourceString("WeightHdr");
            }
        }

        /// <summary>
        /// SelectionDel and SelectionClr only provide text and do not act on any selection.
        /// </summary>
        public static string SelectionDel {
            get {
                return GetResourceString("SelectionDel");
            }
        }

        public static string SelectionClr {
            get {
                return GetResourceString("SelectionClr");
            }
        }

        /// <summary>
        /// ContFuncGaussian and the five ContFunc... properties after it are display names whose
        /// keys differ from the matching Func...Tip tooltip keys.
        /// </summary>
        public static string ContFuncGaussian {
            get {
                return GetResourceString("ContFuncGaussian");
            }
        }

        public static string ContFuncSmall {
            get {
                return GetResourceString("ContFuncSmall");
            }
        }

        public static string ContFuncLarge {
            get {
                return GetResourceString("ContFuncLarge");
            }
        }

        public static string ContFuncNear {
            get {
                return GetResourceString("ContFuncNear");
            }
        }

        public static string ContFuncMSSmall {
            get {
                return GetResourceString("ContFuncMSSmall");
            }
        }

        /// <summary>
        /// As with every property in this class, a missing key here surfaces only when the getter
        /// is read, not when the class is first used.
        /// </summary>
        public static string ContFuncMSLarge {
            get {
                return GetResourceString("ContFuncMSLarge");
            }
        }

        #endregion
    }
}
