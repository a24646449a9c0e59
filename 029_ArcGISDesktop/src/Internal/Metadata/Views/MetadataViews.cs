/*
 * Supplies localized user-interface strings for the metadata views through static read-only
 * properties. Each property passes its own key to one shared lookup, which reads the string for
 * the current thread's UI culture from a resource manager created on first use. The lookup then
 * applies any token pairs it is given. When the running application reports a name other than the
 * fixed one in its pattern, it also rewrites that name inside the text. No result is cached, so
 * every property read repeats the lookup and the rewrite.
 */
namespace ArcGIS.Desktop.Internal.Metadata.Views {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class MetadataViews {
        
        /// <summary>
        /// Backing field for the resource manager; it stays null until the first string is
        /// requested.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is created only on the first call, and later calls reuse the stored
                // instance.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // Strings are looked up under this base name in the assembly that defines this
                    // class, so the resource entries must be embedded there under that name.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Metadata.Views.MetadataViews", typeof(MetadataViews).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Gets the localized string for the given key, replacing each pair of
        ///   tokens and substituting the application name.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // The culture is read on every call, so a change to the thread's UI culture takes
            // effect on the next property read. ResourceManager falls back to parent and neutral
            // cultures when a specific culture has no entry.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // GetString yields null when no culture has the key. With no tokens and the default
            // application name, that null is returned unchanged.
            string resourceString = ResourceManager.GetString(key, culture);
            // Tokens come as search and replacement pairs, hence the step of two; an odd count
            // makes tokens[i+1] run past the end and throw. Example: the tokens ("{0}", "Layer")
            // turn "Delete {0}?" into "Delete Layer?".
            for (int i = 0; i < tokens.Length; i += 2)
            {
                // Pairs are applied in order, so a later pair also searches text inserted by an
                // earlier one.
                resourceString = resourceString.Replace(tokens[i], tokens[i+1]);
            }

            // The rewrite is skipped when the application name equals the fixed name, so in that
            // case the text stays exactly as the token step left it.
            if (Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    // The \b boundaries match the name only as whole words. With an application
                    // name of "Viewer", "Open in ArcGIS Pro." becomes "Open in Viewer.", while
                    // "ArcGIS Professional" is left alone because a letter follows "Pro".
                    // Regex.Replace reads any "$" in the application name as a substitution
                    // sequence. Exceptions, such as the one thrown for a null resource string, are
                    // swallowed, and the text from the token step is returned.
                    resourceString = System.Text.RegularExpressions.Regex.Replace(resourceString, @"\bArcGIS Pro\b", Framework.FrameworkApplication.AppName);
                }
                catch
                { }
            }

            return resourceString;
        }


        /// <summary>
        /// None of the properties pass tokens, so their text only gets the application-name
        /// rewrite. Each key string must match its resource entry name exactly, or the lookup
        /// yields null.
        /// </summary>
        public static string MetadataEditorHeader {
            get {
                return GetResourceString("MetadataEditorHeader");
            }
        }
        
        public static string MetadataEditorClassic {
            get {
                return GetResourceString("MetadataEditorClassic");
            }
        }
        
        public static string MetadataEditorJS {
            get {
                return GetResourceString("MetadataEditorJS");
            }
        }

        public static string MetadataStyleHeader {
            get {
                return GetResourceString("MetadataStyleHeader");
            }
        }
        
        public static string MetaDataOptionsPageTitle {
            get {
                return GetResourceString("MetaDataOptionsPageTitle");
            }
        }
        
        public static string MetadataOptionsHelp {
            get {
                return GetResourceString("MetadataOptionsHelp");
            }
        }
        
        public static string BrowseSourceTooltip {
            get {
                return GetResourceString("BrowseSourceTooltip");
            }
        }

        /// <summary>
        /// Shared dialog button text, resolved afresh on each read like every other property here.
        /// </summary>
        public static string CancelText {
            get {
                return GetResourceString("CancelText");
            }
        }
        
        public static string ImportMetadataDialogTitle {
            get {
                return GetResourceString("ImportMetadataDialogTitle");
            }
        }
        
        public static string ImportMetadataSourceLabel {
            get {
                return GetResourceString("ImportMetadataSourceLabel");
            }
        }
        
        public static string ImportMetadataTypeLabel {
            get {
                return GetResourceString("ImportMetadataTypeLabel");
            }
        }
        
        public static string OKText {
            get {
                return GetResourceString("OKText");
            }
        }
        
        public static string BrowseDestinationTooltip {
            get {
                return GetResourceString("BrowseDestinationTooltip");
            }
        }
        
        public static string ExportDestinationLabel {
            get {
                return GetResourceString("ExportDestinationLabel");
            }
        }
        
        public static string ExportMetadataContentLabel {
            get {
                return GetResourceString("ExportMetadataContentLabel");
            }
        }
        
        public static string ExportMetadataDialogTitle {
            get {
                return GetResourceString("ExportMetadataDialogTitle");
            }
        }
        
        public static string ExportMetadataTypeLabel {
            get {
                return GetResourceString("ExportMetadataTypeLabel");
            }
        }

        public static string AllContentOption {
            get {
                return GetResourceString("AllContentOption");
            }
        }
        
        public static string BrowseSourceDialogTitle {
            get {
                return GetResourceString("BrowseSourceDialogTitle");
            }
        }
        
        public static string ExportContentAllHintText {
            get {
                return GetResourceString("ExportContentAllHintText");
            }
        }
        
        public static string ExportContentNameHintText {
            get {
                return GetResourceString("ExportContentNameHintText");
            }
        }
        
        /// <summary>
        /// The key is used as spelled here, so the resource entry must carry the same spelling for
        /// the lookup to find it.
        /// </summary>
        public static string ExportContentSenstiveHintText {
            get {
                return GetResourceString("ExportContentSenstiveHintText");
            }
        }
        
        public static string ExportTypeHintText {
            get {
                return GetResourceString("ExportTypeHintText");
            }
        }
        
        public static string FGDCOption {
            get {
                return GetResourceString("FGDCOption");
            }
        }
        
        public static string ImportExportOptionArcGISMetadata {
            get {
                return GetResourceString("ImportExportOptionArcGISMetadata");
            }
        }
        
        public static string ImportExportOptionCurrentStyle {
            get {
                return GetResourceString("ImportExportOptionCurrentStyle");
            }
        }
        
        public static string ImportExportOptionDiscoverForMe {
            get {
                return GetResourceString("ImportExportOptionDiscoverForMe");
            }
        }
        
        public static string ImportExportOptionFGDC {
            get {
                return GetResourceString("ImportExportOptionFGDC");
            }
        }
        
        public static string ImportExportOptionISO19139 {
            get {
                return GetResourceString("ImportExportOptionISO19139");
            }
        }
        
        public static string ImportTypeHintText {
            get {
                return GetResourceString("ImportTypeHintText");
            }
        }
        
        public static string ImportTypePathExistsHintText {
            get {
                return GetResourceString("ImportTypePathExistsHintText");
            }
        }
        
        public static string WithoutNamesOption {
            get {
                return GetResourceString("WithoutNamesOption");
            }
        }
        
        public static string WithoutSensitiveInfoOption {
            get {
                return GetResourceString("WithoutSensitiveInfoOption");
            }
        }
        
        public static string BrowseDestinationTitle {
            get {
                return GetResourceString("BrowseDestinationTitle");
            }
        }
        
        /// <summary>
        /// The underscore is part of the key, since resource entry names are matched character for
        /// character.
        /// </summary>
        public static string ImportExportOptionISO19115_3 {
            get {
                return GetResourceString("ImportExportOptionISO19115_3");
            }
        }

        public static string ImportExportOptionDublinCorePlus {
            get {
                return GetResourceString("ImportExportOptionDublinCorePlus");
            }
        }

        public static string AllowGPHistoryToBeDeleted {
            get {
                return GetResourceString("AllowGPHistoryToBeDeleted");
            }
        }

        /// <summary>
        /// Same pattern as the properties above: a fresh lookup in the current UI culture, followed
        /// by the name rewrite, on every read.
        /// </summary>
        public static string DeleteMetadataContentHeader {
            get {
                return GetResourceString("DeleteMetadataContentHeader");
            }
        }
    }
}
