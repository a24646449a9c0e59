/*
 * Exposes localized text as static read-only properties, each passing a fixed key string to one
 * shared lookup. GetResourceString gets the text for the thread's current UI culture from a
 * ResourceManager created on first use. It then applies optional token replacements in pairs and,
 * when the host application's name is not "ArcGIS Pro", rewrites whole-word occurrences of that
 * name to the host's name. Only the ResourceManager is cached, so every property read repeats the
 * lookup and uses the culture and application name in effect at that moment. Most keys come in
 * pairs with a companion key ending in "_Fix".
 */
namespace ArcGIS.Desktop.Internal.TaskAssistant.LocalResources {
    using global::System;
    using global::ArcGIS.Desktop.Internal.Framework;
    
    
    /// <summary>
    ///   Indicates this class is a resource class.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ResXFileCodeGenerator", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ValidateResultsViewRes {
        
        /// <summary>
        /// Null until the ResourceManager property first runs; after that, this one instance serves
        /// every lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ResXFileCodeGenerator", "18.0.0.0")]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Created only on first use. The base name passed below must match the name of the
                // embedded resources in this class's assembly, or the lookups cannot find the
                // resource set.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.TaskAssistant.LocalResources.ValidateResultsViewRes", typeof(ValidateResultsViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Every property in this class funnels through here, so any change to the culture choice,
        /// the token handling or the name rewrite affects all of the strings at once.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ResXFileCodeGenerator", "18.0.0.0")]
        private static string GetResourceString(string key, params string[] tokens) {
            // Read on every call, so a change to the thread's UI culture affects the next property
            // read. When a culture lacks an entry, ResourceManager falls back through parent
            // cultures to the neutral resources.
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string text = ResourceManager.GetString(key, culture);
            
            // tokens is read as consecutive placeholder and replacement pairs: with tokens
            // {"{name}", "Roads"}, "Layer {name}" becomes "Layer Roads". Each pair works on the
            // result of the previous pair. No property here passes tokens, so for them the loop
            // body never runs.
            for (int i = 0; i < tokens.Length; i += 2)
            {
                text = text.Replace(tokens[i], tokens[i+1]);
            }
            // Skipped when the host reports the name "ArcGIS Pro", so under that name the text
            // comes back exactly as stored and substituted.
            if (FrameworkApplication.AppName != "ArcGIS Pro")
            {
            // Any exception from the rewrite is swallowed, and the text is returned as it stood
            // after the token loop.
            try
                {
                    // The \b anchors make this a whole-word match. With AppName "MyApp", "Open
                    // ArcGIS Pro" becomes "Open MyApp", but a longer word that merely begins with
                    // "ArcGIS Pro" is left alone.
                    text= System.Text.RegularExpressions.Regex.Replace(text, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                }
                catch {}
            }

            return text;
        }
        
        /// <summary>
        /// This key and the next five have no "_Fix" companion, unlike most of the keys that
        /// follow.
        /// </summary>
        public static string DescriptionLabel {
            get {
                // The lookup uses the key literal, not the property name. Renaming the property
                // alone changes nothing, but an edited literal must match a resource entry
                // exactly, because ResourceManager compares names case-sensitively by default.
                return GetResourceString("DescriptionLabel");
            }
        }
        
        public static string ErrorButtonTooltip {
            get {
                return GetResourceString("ErrorButtonTooltip");
            }
        }
        
        /// <summary>
        /// NoErrors and NoErrorWarning are separate entries with near-identical names; each reads
        /// only its own key.
        /// </summary>
        public static string NoErrors {
            get {
                return GetResourceString("NoErrors");
            }
        }
        
        public static string NoErrorWarning {
            get {
                return GetResourceString("NoErrorWarning");
            }
        }
        
        public static string ShowMeButtonLabel {
            get {
                return GetResourceString("ShowMeButtonLabel");
            }
        }
        
        /// <summary>
        /// Paired by name with ShowMeButtonLabel above, but looked up on its own, so the two can
        /// resolve from different cultures if only one is translated.
        /// </summary>
        public static string ShowMeButtonTooltip {
            get {
                return GetResourceString("ShowMeButtonTooltip");
            }
        }
        
        /// <summary>
        /// From here on, each key is followed by a companion that reads the same key with "_Fix"
        /// appended. The only exceptions are WarningButtonTooltip and the three label properties
        /// further down.
        /// </summary>
        public static string StepCommandInvalid {
            get {
                return GetResourceString("StepCommandInvalid");
            }
        }
        
        /// <summary>
        /// Each "_Fix" key resolves through culture fallback on its own, so a message and its
        /// companion may come from different cultures when only one of them is translated.
        /// </summary>
        public static string StepCommandInvalid_Fix {
            get {
                return GetResourceString("StepCommandInvalid_Fix");
            }
        }
        
        public static string StepDefaultName {
            get {
                return GetResourceString("StepDefaultName");
            }
        }
        
        public static string StepDefaultName_Fix {
            get {
                return GetResourceString("StepDefaultName_Fix");
            }
        }
        
        /// <summary>
        /// A distinct key from StepCommandInvalid above, even though the names differ by only two
        /// letters; the two must not be swapped.
        /// </summary>
        public static string StepGPCommandInvalid {
            get {
                return GetResourceString("StepGPCommandInvalid");
            }
        }
        
        public static string StepGPCommandInvalid_Fix {
            get {
                return GetResourceString("StepGPCommandInvalid_Fix");
            }
        }
        
        public static string StepMissingName {
            get {
                return GetResourceString("StepMissingName");
            }
        }
        
        public static string StepMissingName_Fix {
            get {
                return GetResourceString("StepMissingName_Fix");
            }
        }
        
        /// <summary>
        /// The "WithGroup" keys are separate entries from the plain ones (here StepDefaultName
        /// above), so each one needs its own resource text.
        /// </summary>
        public static string StepWithGroupDefaultName {
            get {
                return GetResourceString("StepWithGroupDefaultName");
            }
        }
        
        public static string StepWithGroupDefaultName_Fix {
            get {
                return GetResourceString("StepWithGroupDefaultName_Fix");
            }
        }
        
        public static string TaskDefaultName {
            get {
                return GetResourceString("TaskDefaultName");
            }
        }
        
        public static string TaskDefaultName_Fix {
            get {
                return GetResourceString("TaskDefaultName_Fix");
            }
        }
        
        /// <summary>
        /// The task keys run from here through TaskWithNoSteps. Each "WithGroup" variant has its
        /// own pair of entries next to the plain one.
        /// </summary>
        public static string TaskDuplicateName {
            get {
                return GetResourceString("TaskDuplicateName");
            }
        }
        
        public static string TaskDuplicateName_Fix {
            get {
                return GetResourceString("TaskDuplicateName_Fix");
            }
        }
        
        public static string TaskGroupDefaultName {
            get {
                return GetResourceString("TaskGroupDefaultName");
            }
        }
        
        public static string TaskGroupDefaultName_Fix {
            get {
                return GetResourceString("TaskGroupDefaultName_Fix");
            }
        }
        
        /// <summary>
        /// The TaskGroup keys below follow the same name-and-companion layout as the task keys, and
        /// each one is looked up independently.
        /// </summary>
        public static string TaskGroupDuplicateName {
            get {
                return GetResourceString("TaskGroupDuplicateName");
            }
        }
        
        public static string TaskGroupDuplicateName_Fix {
            get {
                return GetResourceString("TaskGroupDuplicateName_Fix");
            }
        }
        
        public static string TaskGroupMissingName {
            get {
                return GetResourceString("TaskGroupMissingName");
            }
        }
        
        public static string TaskGroupMissingName_Fix {
            get {
                return GetResourceString("TaskGroupMissingName_Fix");
            }
        }
        
        public static string TaskGroupNoVisibleTasks {
            get {
                return GetResourceString("TaskGroupNoVisibleTasks");
            }
        }
        
        public static string TaskGroupNoVisibleTasks_Fix {
            get {
                return GetResourceString("TaskGroupNoVisibleTasks_Fix");
            }
        }
        
        /// <summary>
        /// The TaskItem keys are split: this pair and TaskItemVersionNumber sit here, while the
        /// TaskItemMissingName, Summary and Tags pairs appear near the end of the class.
        /// </summary>
        public static string TaskItemMissingDescription {
            get {
                return GetResourceString("TaskItemMissingDescription");
            }
        }
        
        public static string TaskItemMissingDescription_Fix {
            get {
                return GetResourceString("TaskItemMissingDescription_Fix");
            }
        }
        
        /// <summary>
        /// Read with no tokens, like every property here, so any placeholders in the stored text
        /// come back unreplaced.
        /// </summary>
        public static string TaskItemVersionNumber {
            get {
                return GetResourceString("TaskItemVersionNumber");
            }
        }
        
        public static string TaskItemVersionNumber_Fix {
            get {
                return GetResourceString("TaskItemVersionNumber_Fix");
            }
        }
        
        public static string TaskMissingDescription {
            get {
                return GetResourceString("TaskMissingDescription");
            }
        }
        
        public static string TaskMissingDescription_Fix {
            get {
                return GetResourceString("TaskMissingDescription_Fix");
            }
        }
        
        public static string TaskMissingName {
            get {
                return GetResourceString("TaskMissingName");
            }
        }
        
        public static string TaskMissingName_Fix {
            get {
                return GetResourceString("TaskMissingName_Fix");
            }
        }
        
        /// <summary>
        /// Another "WithGroup" variant, stored under its own key and companion rather than derived
        /// from TaskDefaultName at run time.
        /// </summary>
        public static string TaskWithGroupDefaultName {
            get {
                return GetResourceString("TaskWithGroupDefaultName");
            }
        }
        
        public static string TaskWithGroupDefaultName_Fix {
            get {
                return GetResourceString("TaskWithGroupDefaultName_Fix");
            }
        }
        
        public static string TaskWithGroupDuplicateName {
            get {
                return GetResourceString("TaskWithGroupDuplicateName");
            }
        }
        
        public static string TaskWithGroupDuplicateName_Fix {
            get {
                return GetResourceString("TaskWithGroupDuplicateName_Fix");
            }
        }
        
        public static string TaskWithGroupMissingDescription {
            get {
                return GetResourceString("TaskWithGroupMissingDescription");
            }
        }
        
        public static string TaskWithGroupMissingDescription_Fix {
            get {
                return GetResourceString("TaskWithGroupMissingDescription_Fix");
            }
        }
        
        public static string TaskWithGroupMissingName {
            get {
                return GetResourceString("TaskWithGroupMissingName");
            }
        }
        
        public static string TaskWithGroupMissingName_Fix {
            get {
                return GetResourceString("TaskWithGroupMissingName_Fix");
            }
        }
        
        /// <summary>
        /// The three TaskWithInvalid pairs for layers, maps and layouts are not adjacent: the
        /// layouts pair comes after WarningButtonTooltip.
        /// </summary>
        public static string TaskWithInvalidLayers {
            get {
                return GetResourceString("TaskWithInvalidLayers");
            }
        }
        
        public static string TaskWithInvalidLayers_Fix {
            get {
                return GetResourceString("TaskWithInvalidLayers_Fix");
            }
        }
        
        public static string TaskWithInvalidMaps {
            get {
                return GetResourceString("TaskWithInvalidMaps");
            }
        }
        
        public static string TaskWithInvalidMaps_Fix {
            get {
                return GetResourceString("TaskWithInvalidMaps_Fix");
            }
        }
        
        public static string TaskWithNoSteps {
            get {
                return GetResourceString("TaskWithNoSteps");
            }
        }
        
        public static string TaskWithNoSteps_Fix {
            get {
                return GetResourceString("TaskWithNoSteps_Fix");
            }
        }
        
        /// <summary>
        /// This key breaks the pairing pattern and, like ErrorButtonTooltip near the top, has no
        /// "_Fix" companion.
        /// </summary>
        public static string WarningButtonTooltip {
            get {
                return GetResourceString("WarningButtonTooltip");
            }
        }
        
        public static string TaskWithInvalidLayouts {
            get {
                return GetResourceString("TaskWithInvalidLayouts");
            }
        }
        
        public static string TaskWithInvalidLayouts_Fix {
            get {
                return GetResourceString("TaskWithInvalidLayouts_Fix");
            }
        }
        
        /// <summary>
        /// The StepSelection pairs start here; the StepCopyAttribute, StepCalcAttribute,
        /// StepGetAttribute and StepQA pairs follow the same layout.
        /// </summary>
        public static string StepSelectionWithInvalidExpression {
            get {
                return GetResourceString("StepSelectionWithInvalidExpression");
            }
        }
        
        public static string StepSelectionWithInvalidExpression_Fix {
            get {
                return GetResourceString("StepSelectionWithInvalidExpression_Fix");
            }
        }
        
        public static string StepSelectionWithInvalidLayer {
            get {
                return GetResourceString("StepSelectionWithInvalidLayer");
            }
        }
        
        public static string StepSelectionWithInvalidLayer_Fix {
            get {
                return GetResourceString("StepSelectionWithInvalidLayer_Fix");
            }
        }
        
        public static string StepSelectionWithInvalidName {
            get {
                return GetResourceString("StepSelectionWithInvalidName");
            }
        }
        
        public static string StepSelectionWithInvalidName_Fix {
            get {
                return GetResourceString("StepSelectionWithInvalidName_Fix");
            }
        }
        
        public static string StepSelectionIncomplete {
            get {
                return GetResourceString("StepSelectionIncomplete");
            }
        }
        
        public static string StepSelectionIncomplete_Fix {
            get {
                return GetResourceString("StepSelectionIncomplete_Fix");
            }
        }
        
        /// <summary>
        /// The four History pairs differ only in GDB versus Table and NotAccessible versus
        /// NotDefined, so the key literals must be kept apart exactly as spelled.
        /// </summary>
        public static string HistoryGDBNotAccessible {
            get {
                return GetResourceString("HistoryGDBNotAccessible");
            }
        }
        
        public static string HistoryGDBNotAccessible_Fix {
            get {
                return GetResourceString("HistoryGDBNotAccessible_Fix");
            }
        }
        
        public static string HistoryTableNotAccessible {
            get {
                return GetResourceString("HistoryTableNotAccessible");
            }
        }
        
        public static string HistoryTableNotAccessible_Fix {
            get {
                return GetResourceString("HistoryTableNotAccessible_Fix");
            }
        }
        
        public static string HistoryGDBNotDefined {
            get {
                return GetResourceString("HistoryGDBNotDefined");
            }
        }
        
        public static string HistoryGDBNotDefined_Fix {
            get {
                return GetResourceString("HistoryGDBNotDefined_Fix");
            }
        }
        
        public static string HistoryTableNotDefined {
            get {
                return GetResourceString("HistoryTableNotDefined");
            }
        }
        
        public static string HistoryTableNotDefined_Fix {
            get {
                return GetResourceString("HistoryTableNotDefined_Fix");
            }
        }
        
        /// <summary>
        /// The Incomplete and WithInvalidSelection keys in this group use the plural "Attributes",
        /// while the field and layer keys below use the singular "Attribute". The literals must
        /// keep each spelling to match their entries.
        /// </summary>
        public static string StepCopyAttributesIncomplete {
            get {
                return GetResourceString("StepCopyAttributesIncomplete");
            }
        }
        
        public static string StepCopyAttributesIncomplete_Fix {
            get {
                return GetResourceString("StepCopyAttributesIncomplete_Fix");
            }
        }
        
        public static string StepCopyAttributesWithInvalidSelection {
            get {
                return GetResourceString("StepCopyAttributesWithInvalidSelection");
            }
        }
        
        public static string StepCopyAttributesWithInvalidSelection_Fix {
            get {
                return GetResourceString("StepCopyAttributesWithInvalidSelection_Fix");
            }
        }
        
        public static string StepCopyAttributeWithInvalidField {
            get {
                return GetResourceString("StepCopyAttributeWithInvalidField");
            }
        }
        
        public static string StepCopyAttributeWithInvalidField_Fix {
            get {
                return GetResourceString("StepCopyAttributeWithInvalidField_Fix");
            }
        }
        
        public static string StepCopyAttributeWithInvalidLayer {
            get {
                return GetResourceString("StepCopyAttributeWithInvalidLayer");
            }
        }
        
        public static string StepCopyAttributeWithInvalidLayer_Fix {
            get {
                return GetResourceString("StepCopyAttributeWithInvalidLayer_Fix");
            }
        }
        
        /// <summary>
        /// The plural and singular spelling here matches the StepCopyAttribute group above: plural
        /// for Incomplete and WithInvalidSelection, singular for the expression, field and layer
        /// keys.
        /// </summary>
        public static string StepCalcAttributesIncomplete {
            get {
                return GetResourceString("StepCalcAttributesIncomplete");
            }
        }
        
        public static string StepCalcAttributesIncomplete_Fix {
            get {
                return GetResourceString("StepCalcAttributesIncomplete_Fix");
            }
        }
        
        public static string StepCalcAttributesWithInvalidSelection {
            get {
                return GetResourceString("StepCalcAttributesWithInvalidSelection");
            }
        }
        
        public static string StepCalcAttributesWithInvalidSelection_Fix {
            get {
                return GetResourceString("StepCalcAttributesWithInvalidSelection_Fix");
            }
        }
        
        /// <summary>
        /// Singular "Attribute", unlike the two Calc keys just above; a literal spelled the other
        /// way would not find this entry.
        /// </summary>
        public static string StepCalcAttributeWithInvalidExpression {
            get {
                return GetResourceString("StepCalcAttributeWithInvalidExpression");
            }
        }
        
        public static string StepCalcAttributeWithInvalidExpression_Fix {
            get {
                return GetResourceString("StepCalcAttributeWithInvalidExpression_Fix");
            }
        }
        
        public static string StepCalcAttributeWithInvalidField {
            get {
                return GetResourceString("StepCalcAttributeWithInvalidField");
            }
        }
        
        public static string StepCalcAttributeWithInvalidField_Fix {
            get {
                return GetResourceString("StepCalcAttributeWithInvalidField_Fix");
            }
        }
        
        public static string StepCalcAttributeWithInvalidLayer {
            get {
                return GetResourceString("StepCalcAttributeWithInvalidLayer");
            }
        }
        
        public static string StepCalcAttributeWithInvalidLayer_Fix {
            get {
                return GetResourceString("StepCalcAttributeWithInvalidLayer_Fix");
            }
        }
        
        /// <summary>
        /// A separate entry from StepGetAttributeWithInvalidFieldName at the end of the class,
        /// which differs only by its trailing "Name".
        /// </summary>
        public static string StepGetAttributeWithInvalidField {
            get {
                return GetResourceString("StepGetAttributeWithInvalidField");
            }
        }
        
        public static string StepGetAttributeWithInvalidField_Fix {
            get {
                return GetResourceString("StepGetAttributeWithInvalidField_Fix");
            }
        }
        
        public static string StepGetAttributeWithInvalidLayer {
            get {
                return GetResourceString("StepGetAttributeWithInvalidLayer");
            }
        }
        
        public static string StepGetAttributeWithInvalidLayer_Fix {
            get {
                return GetResourceString("StepGetAttributeWithInvalidLayer_Fix");
            }
        }
        
        /// <summary>
        /// The StepQA keys here use neither "Attribute" spelling; each pair is again a message
        /// followed by its "_Fix" companion.
        /// </summary>
        public static string StepQAIncomplete {
            get {
                return GetResourceString("StepQAIncomplete");
            }
        }
        
        public static string StepQAIncomplete_Fix {
            get {
                return GetResourceString("StepQAIncomplete_Fix");
            }
        }
        
        public static string StepQAWithInvalidLayer {
            get {
                return GetResourceString("StepQAWithInvalidLayer");
            }
        }
        
        public static string StepQAWithInvalidLayer_Fix {
            get {
                return GetResourceString("StepQAWithInvalidLayer_Fix");
            }
        }
        
        public static string StepQAWithInvalidSelection {
            get {
                return GetResourceString("StepQAWithInvalidSelection");
            }
        }
        
        public static string StepQAWithInvalidSelection_Fix {
            get {
                return GetResourceString("StepQAWithInvalidSelection_Fix");
            }
        }
        
        public static string StepQAWithInvalidExpression {
            get {
                return GetResourceString("StepQAWithInvalidExpression");
            }
        }
        
        public static string StepQAWithInvalidExpression_Fix {
            get {
                return GetResourceString("StepQAWithInvalidExpression_Fix");
            }
        }
        
        /// <summary>
        /// The Palette keys mirror the task keys' layout: default name, missing name, "WithGroup"
        /// variant and no steps, followed by two more pairs.
        /// </summary>
        public static string PaletteDefaultName {
            get {
                return GetResourceString("PaletteDefaultName");
            }
        }
        
        public static string PaletteDefaultName_Fix {
            get {
                return GetResourceString("PaletteDefaultName_Fix");
            }
        }
        
        public static string PaletteMissingName {
            get {
                return GetResourceString("PaletteMissingName");
            }
        }
        
        public static string PaletteMissingName_Fix {
            get {
                return GetResourceString("PaletteMissingName_Fix");
            }
        }
        
        public static string PaletteWithGroupDefaultName {
            get {
                return GetResourceString("PaletteWithGroupDefaultName");
            }
        }
        
        public static string PaletteWithGroupDefaultName_Fix {
            get {
                return GetResourceString("PaletteWithGroupDefaultName_Fix");
            }
        }
        
        public static string PaletteWithNoSteps {
            get {
                return GetResourceString("PaletteWithNoSteps");
            }
        }
        
        public static string PaletteWithNoSteps_Fix {
            get {
                return GetResourceString("PaletteWithNoSteps_Fix");
            }
        }
        
        /// <summary>
        /// Looked up like every other key, with no tokens, so the stored text is returned unchanged
        /// apart from any product-name rewrite.
        /// </summary>
        public static string PaletteStepAutomatic {
            get {
                return GetResourceString("PaletteStepAutomatic");
            }
        }
        
        public static string PaletteStepAutomatic_Fix {
            get {
                return GetResourceString("PaletteStepAutomatic_Fix");
            }
        }
        
        public static string PaletteWithOneStep {
            get {
                return GetResourceString("PaletteWithOneStep");
            }
        }
        
        public static string PaletteWithOneStep_Fix {
            get {
                return GetResourceString("PaletteWithOneStep_Fix");
            }
        }
        
        /// <summary>
        /// GroupLabel, PaletteLabel and TaskLabel are the last keys without a "_Fix" companion.
        /// </summary>
        public static string GroupLabel {
            get {
                return GetResourceString("GroupLabel");
            }
        }
        
        public static string PaletteLabel {
            get {
                return GetResourceString("PaletteLabel");
            }
        }
        
        public static string TaskLabel {
            get {
                return GetResourceString("TaskLabel");
            }
        }
        
        /// <summary>
        /// The pairs from here to the end resume the TaskItem keys that began with
        /// TaskItemMissingDescription further up.
        /// </summary>
        public static string TaskItemMissingName {
            get {
                return GetResourceString("TaskItemMissingName");
            }
        }
        
        public static string TaskItemMissingName_Fix {
            get {
                return GetResourceString("TaskItemMissingName_Fix");
            }
        }
        
        public static string TaskItemMissingSummary {
            get {
                return GetResourceString("TaskItemMissingSummary");
            }
        }
        
        public static string TaskItemMissingSummary_Fix {
            get {
                return GetResourceString("TaskItemMissingSummary_Fix");
            }
        }
        
        public static string TaskItemMissingTags {
            get {
                return GetResourceString("TaskItemMissingTags");
            }
        }
        
        public static string TaskItemMissingTags_Fix {
            get {
                return GetResourceString("TaskItemMissingTags_Fix");
            }
        }
        
        /// <summary>
        /// Distinct from StepGetAttributeWithInvalidField; the extra "Name" makes it a separate
        /// resource entry with its own companion below.
        /// </summary>
        public static string StepGetAttributeWithInvalidFieldName {
            get {
                return GetResourceString("StepGetAttributeWithInvalidFieldName");
            }
        }
        
        /// <summary>
        /// Like every getter here, it repeats the lookup on each read instead of caching the
        /// string.
        /// </summary>
        public static string StepGetAttributeWithInvalidFieldName_Fix {
            get {
                return GetResourceString("StepGetAttributeWithInvalidFieldName_Fix");
            }
        }
    }
}
