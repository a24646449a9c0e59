/*
 * Serves localized strings for the FMV properties resources. Every public static property hands
 * its own name, as a literal key, to GetResourceString. That method looks the text up through one
 * lazily built ResourceManager under the calling thread's current UI culture and substitutes any
 * find/replace token pairs. When the running application's name differs from ArcGIS Pro, it also
 * renames whole-word occurrences of that phrase. Only the ResourceManager instance persists
 * between calls, and each property read repeats the full lookup and rewrite.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.FullMotionVideo.LocalResources {
    /// <summary>
    /// No property here passes tokens, so for all of them the result is the stored text with at
    /// most the app-name rewrite applied.
    /// </summary>
    internal class FMVPropertiesResources {
        /// <summary>
        /// Shared by every property of this class; it is built on first use and then reused,
        /// although racing first calls can each assign an instance.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                // ReferenceEquals tests only whether an instance exists yet. With no locking, two
                // threads arriving together can both build one, and later reads see the last
                // assignment.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The string must equal the manifest name of this class's embedded resources;
                    // a mismatch surfaces as MissingManifestResourceException at the first
                    // GetString call rather than here.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.FullMotionVideo.LocalResources.FMVPropertiesResources", typeof(FMVPropertiesResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {

            // Because CurrentUICulture is read per call, a thread whose UI culture differs from
            // another's gets that culture's text for the same key.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            // Lookup falls back from the specific culture to its parent and then to the neutral
            // resources, for example fr-CA to fr to neutral; a key found in none of them yields
            // null.
            string value = ResourceManager.GetString(key, culture);

            // Each step uses two entries, find then replace: with tokens {"{0}", "12", "{1}",
            // "s"}, the text "{0}{1}" becomes "12s" after two passes. An empty array skips the
            // loop, and an odd-length array throws on the unmatched final entry. An empty find
            // string makes Replace throw ArgumentException, and a null value throws
            // NullReferenceException on the first Replace.
            for (int i = 0; i < tokens.Length; i += 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }

            // Hosts with the default name skip the regex entirely, so their strings keep ArcGIS
            // Pro verbatim.
            if (FrameworkApplication.AppName != "ArcGIS Pro") {
                // Every exception from the rewrite is swallowed, including the one a null value
                // causes in Regex.Replace, so the caller gets the un-renamed text instead of an
                // error.
                try {
                    // AppName is used as a regex replacement pattern, so a $ sequence in it is
                    // read as a substitution rather than copied literally; the match is
                    // case-sensitive, so "arcgis pro" is not rewritten.
                    value = Regex.Replace(value, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                }
                catch { }
            }

            return value;
        }

        /// <summary>
        /// The three BrowseDialogTitle keys are independent entries, so each translation can
        /// differ; none takes tokens.
        /// </summary>
        public static string BrowseDialogTitle_Folder {
            get {
                return GetResourceString("BrowseDialogTitle_Folder");
            }
        }

        public static string BrowseDialogTitle_Geodatabase {
            get {
                return GetResourceString("BrowseDialogTitle_Geodatabase");
            }
        }

        public static string BrowseDialogTitle_MosaicDataset {
            get {
                return GetResourceString("BrowseDialogTitle_MosaicDataset");
            }
        }

        public static string BufferLength {
            get {
                return GetResourceString("BufferLength");
            }
        }

        /// <summary>
        /// The DefaultLocation_Global keys and the DefaultLocation_Workspace keys below are
        /// separate entries: there are eight Global properties and seven Workspace ones, with no
        /// Workspace counterpart to VideoSearchGeodatabase.
        /// </summary>
        public static string DefaultLocation_Global_ImageryFolder {
            get {
                return GetResourceString("DefaultLocation_Global_ImageryFolder");
            }
        }

        public static string DefaultLocation_Global_ImageryMosaicDataset {
            get {
                return GetResourceString("DefaultLocation_Global_ImageryMosaicDataset");
            }
        }

        public static string DefaultLocation_Global_MISBFolder {
            get {
                return GetResourceString("DefaultLocation_Global_MISBFolder");
            }
        }

        public static string DefaultLocation_Global_MISBGeodatabase {
            get {
                return GetResourceString("DefaultLocation_Global_MISBGeodatabase");
            }
        }

        public static string DefaultLocation_Global_PowerPointFolder {
            get {
                return GetResourceString("DefaultLocation_Global_PowerPointFolder");
            }
        }

        public static string DefaultLocation_Global_VideoFolder {
            get {
                return GetResourceString("DefaultLocation_Global_VideoFolder");
            }
        }

        public static string DefaultLocation_Global_VideoSearchGeodatabase {
            get {
                return GetResourceString("DefaultLocation_Global_VideoSearchGeodatabase");
            }
        }

        public static string DefaultLocation_Global_VMTIGeodatabase {
            get {
                return GetResourceString("DefaultLocation_Global_VMTIGeodatabase");
            }
        }

        public static string DefaultLocation_Workspace_ImageryFolder {
            get {
                return GetResourceString("DefaultLocation_Workspace_ImageryFolder");
            }
        }

        public static string DefaultLocation_Workspace_ImageryMosaicDataset {
            get {
                return GetResourceString("DefaultLocation_Workspace_ImageryMosaicDataset");
            }
        }

        public static string DefaultLocation_Workspace_MISBFolder {
            get {
                return GetResourceString("DefaultLocation_Workspace_MISBFolder");
            }
        }

        public static string DefaultLocation_Workspace_MISBGeodatabase {
            get {
                return GetResourceString("DefaultLocation_Workspace_MISBGeodatabase");
            }
        }

        public static string DefaultLocation_Workspace_PowerPointFolder {
            get {
                return GetResourceString("DefaultLocation_Workspace_PowerPointFolder");
            }
        }

        public static string DefaultLocation_Workspace_VideoFolder {
            get {
                return GetResourceString("DefaultLocation_Workspace_VideoFolder");
            }
        }

        public static string DefaultLocation_Workspace_VMTIGeodatabase {
            get {
                return GetResourceString("DefaultLocation_Workspace_VMTIGeodatabase");
            }
        }

        /// <summary>
        /// Error messages come back without token substitution, so any placeholder in the stored
        /// text is returned as stored, apart from the app-name rewrite.
        /// </summary>
        public static string ErrorMessage_DefaultFolder {
            get {
                return GetResourceString("ErrorMessage_DefaultFolder");
            }
        }

        public static string ErrorMessage_DefaultGeodatabase {
            get {
                return GetResourceString("ErrorMessage_DefaultGeodatabase");
            }
        }

        public static string ErrorMessage_DefaultMosaicDataset {
            get {
                return GetResourceString("ErrorMessage_DefaultMosaicDataset");
            }
        }

        /// <summary>
        /// Header keys are plain lookups recomputed on each read; a caller that holds the returned
        /// string keeps the culture that was current when it was read.
        /// </summary>
        public static string Header_General {
            get {
                return GetResourceString("Header_General");
            }
        }

        public static string Header_General_DateTimeFormat {
            get {
                return GetResourceString("Header_General_DateTimeFormat");
            }
        }

        public static string Header_General_FrameDropping {
            get {
                return GetResourceString("Header_General_FrameDropping");
            }
        }

        public static string Header_General_NorthArrow {
            get {
                return GetResourceString("Header_General_NorthArrow");
            }
        }

        public static string Header_General_SensorLabel {
            get {
                return GetResourceString("Header_General_SensorLabel");
            }
        }

        public static string Header_General_VideoStepping {
            get {
                return GetResourceString("Header_General_VideoStepping");
            }
        }

        public static string Header_ImageryExports {
            get {
                return GetResourceString("Header_ImageryExports");
            }
        }

        public static string Header_MISBMetadata {
            get {
                return GetResourceString("Header_MISBMetadata");
            }
        }

        public static string Header_PowerPointExports {
            get {
                return GetResourceString("Header_PowerPointExports");
            }
        }

        public static string Header_QLTConfiguration {
            get {
                return GetResourceString("Header_QLTConfiguration");
            }
        }

        public static string Header_VideoExports {
            get {
                return GetResourceString("Header_VideoExports");
            }
        }

        public static string Header_VideoSearch {
            get {
                return GetResourceString("Header_VideoSearch");
            }
        }

        public static string Header_VMTIData {
            get {
                return GetResourceString("Header_VMTIData");
            }
        }

        /// <summary>
        /// HelpLink goes through the same whole-word rename as the other keys, so if its stored
        /// value contains ArcGIS Pro as separate words, a differently named host gets that part
        /// rewritten too.
        /// </summary>
        public static string HelpLink {
            get {
                return GetResourceString("HelpLink");
            }
        }

        public static string Infotip_Global_Folder {
            get {
                return GetResourceString("Infotip_Global_Folder");
            }
        }

        public static string Infotip_Global_Geodatabase {
            get {
                return GetResourceString("Infotip_Global_Geodatabase");
            }
        }

        public static string Infotip_Global_MosaicDataset {
            get {
                return GetResourceString("Infotip_Global_MosaicDataset");
            }
        }

        public static string Infotip_Global_VideoSearchGeodatabase {
            get {
                return GetResourceString("Infotip_Global_VideoSearchGeodatabase");
            }
        }

        /// <summary>
        /// Infotip_Workspace is a single key, whereas the Global info tips are split into four
        /// entries.
        /// </summary>
        public static string Infotip_Workspace {
            get {
                return GetResourceString("Infotip_Workspace");
            }
        }

        public static string Label_DateTimeFormat_ISO8601 {
            get {
                return GetResourceString("Label_DateTimeFormat_ISO8601");
            }
        }

        public static string Label_DateTimeFormat_Locale {
            get {
                return GetResourceString("Label_DateTimeFormat_Locale");
            }
        }

        public static string Label_FrameDropping_IsEnabled {
            get {
                return GetResourceString("Label_FrameDropping_IsEnabled");
            }
        }

        public static string Label_Imagery_AddMultipleToMD {
            get {
                return GetResourceString("Label_Imagery_AddMultipleToMD");
            }
        }

        public static string Label_Imagery_AddSingleToMap {
            get {
                return GetResourceString("Label_Imagery_AddSingleToMap");
            }
        }

        public static string Label_Imagery_AddSingleToMD {
            get {
                return GetResourceString("Label_Imagery_AddSingleToMD");
            }
        }

        public static string Label_Imagery_Format {
            get {
                return GetResourceString("Label_Imagery_Format");
            }
        }

        /// <summary>
        /// Each format label is its own key, so the JPG, NITF and PNG strings are translated
        /// separately and none is derived from another.
        /// </summary>
        public static string Label_Imagery_Format_JPG {
            get {
                return GetResourceString("Label_Imagery_Format_JPG");
            }
        }

        public static string Label_Imagery_Format_NITF {
            get {
                return GetResourceString("Label_Imagery_Format_NITF");
            }
        }

        public static string Label_Imagery_Format_PNG {
            get {
                return GetResourceString("Label_Imagery_Format_PNG");
            }
        }

        public static string Label_NorthArrow_IsOverride {
            get {
                return GetResourceString("Label_NorthArrow_IsOverride");
            }
        }

        public static string Label_NorthArrow_IsRelative {
            get {
                return GetResourceString("Label_NorthArrow_IsRelative");
            }
        }

        public static string Label_QLTConfiguration_Add {
            get {
                return GetResourceString("Label_QLTConfiguration_Add");
            }
        }

        public static string Label_QLTConfiguration_Remove {
            get {
                return GetResourceString("Label_QLTConfiguration_Remove");
            }
        }

        public static string Label_QLTConfiguration_Reset {
            get {
                return GetResourceString("Label_QLTConfiguration_Reset");
            }
        }

        public static string Label_SensorLabel_IsDisplayed {
            get {
                return GetResourceString("Label_SensorLabel_IsDisplayed");
            }
        }

        public static string Label_VideoStepping_Backward {
            get {
                return GetResourceString("Label_VideoStepping_Backward");
            }
        }

        public static string Label_VideoStepping_Forward {
            get {
                return GetResourceString("Label_VideoStepping_Forward");
            }
        }

        public static string Label_VideoStepping_StepUnit {
            get {
                return GetResourceString("Label_VideoStepping_StepUnit");
            }
        }

        public static string Label_VideoStepping_StepUnit_Frames {
            get {
                return GetResourceString("Label_VideoStepping_StepUnit_Frames");
            }
        }

        public static string Label_VideoStepping_StepUnit_Seconds {
            get {
                return GetResourceString("Label_VideoStepping_StepUnit_Seconds");
            }
        }

        public static string Label_VMTI_DisplayedAttribute {
            get {
                return GetResourceString("Label_VMTI_DisplayedAttribute");
            }
        }

        /// <summary>
        /// The four DisplayedAttribute option keys (Confidence, Location, None, ObjectID) resolve
        /// independently; a missing one yields null rather than an empty string.
        /// </summary>
        public static string Label_VMTI_DisplayedAttribute_Confidence {
            get {
                return GetResourceString("Label_VMTI_DisplayedAttribute_Confidence");
            }
        }

        public static string Label_VMTI_DisplayedAttribute_Location {
            get {
                return GetResourceString("Label_VMTI_DisplayedAttribute_Location");
            }
        }

        public static string Label_VMTI_DisplayedAttribute_None {
            get {
                return GetResourceString("Label_VMTI_DisplayedAttribute_None");
            }
        }

        public static string Label_VMTI_DisplayedAttribute_ObjectID {
            get {
                return GetResourceString("Label_VMTI_DisplayedAttribute_ObjectID");
            }
        }

        public static string Label_VMTI_IsOverride {
            get {
                return GetResourceString("Label_VMTI_IsOverride");
            }
        }

        public static string Label_VMTI_MinimumConfidence {
            get {
                return GetResourceString("Label_VMTI_MinimumConfidence");
            }
        }

        public static string Title_Global {
            get {
                return GetResourceString("Title_Global");
            }
        }

        /// <summary>
        /// As with every key in this class, the literal string rather than the property name
        /// reaches the resources, so renaming the property alone leaves the lookup unchanged.
        /// </summary>
        public static string Title_Workspace {
            get {
                return GetResourceString("Title_Workspace");
            }
        }
    }
}
