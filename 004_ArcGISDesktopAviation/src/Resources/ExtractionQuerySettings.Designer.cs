namespace ArcGIS.Desktop.Aviation.Resources {
    using System;
    
    
    /// <summary>
    ///   Strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ExtractionQuerySettings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Aviation.Resources.ExtractionQuerySettings", typeof(ExtractionQuerySettings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            string val = ResourceManager.GetString(key, System.Threading.Thread.CurrentThread.CurrentUICulture);
            for (int par = 0; par < tokens.Length; par += 2)
                val = val.Replace(tokens[par], tokens[par+1]);
            return val;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recognized GDB field(s): {0}.
        /// </summary>
        public static string AdvancedFromInvalid {
            get {
                return GetResourceString("AdvancedFromInvalid");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Applicable schema field name(s) that have been recognized from the input geodatabase. These values will be automatically included in the query..
        /// </summary>
        public static string AdvancedFromToolTip {
            get {
                return GetResourceString("AdvancedFromToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No issues detected.
        /// </summary>
        public static string AdvancedFromValid {
            get {
                return GetResourceString("AdvancedFromValid");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply.
        /// </summary>
        public static string Apply {
            get {
                return GetResourceString("Apply");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy.
        /// </summary>
        public static string Copy {
            get {
                return GetResourceString("Copy");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cut.
        /// </summary>
        public static string Cut {
            get {
                return GetResourceString("Cut");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string Delete {
            get {
                return GetResourceString("Delete");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string Description {
            get {
                return GetResourceString("Description");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Human readable description of this extraction query..
        /// </summary>
        public static string DescriptionToolTip {
            get {
                return GetResourceString("DescriptionToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string Error {
            get {
                return GetResourceString("Error");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extraction Queries.
        /// </summary>
        public static string ExtractionQueries {
            get {
                return GetResourceString("ExtractionQueries");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extraction Query Properties.
        /// </summary>
        public static string ExtractionQueryProperties {
            get {
                return GetResourceString("ExtractionQueryProperties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From.
        /// </summary>
        public static string From {
            get {
                return GetResourceString("From");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Applicable Schema Field Name(s) or Recommended Values.
        /// </summary>
        public static string FromToolTip {
            get {
                return GetResourceString("FromToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The input GDB does not contain the expected Aviation Obstacle Schema. You may not see accurate results..
        /// </summary>
        public static string GDBNotAviation {
            get {
                return GetResourceString("GDBNotAviation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No input feature class or SQL Query for Extraction has been defined.
        ///
        ///Unless you want to run this extraction query based off of the entire contents of the input geodatabase, an SQL Query must be supplied..
        /// </summary>
        public static string IncompleteQuery {
            get {
                return GetResourceString("IncompleteQuery");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input Feature Class or SQL Query.
        /// </summary>
        public static string InputFeatureClass {
            get {
                return GetResourceString("InputFeatureClass");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Query used to select input for this extraction. This may be a simple feature class name: e.g. &quot;OBSTACLE&quot;, or a complex SQL clause, such as: SELECT * FROM OBSTACLE LEFT JOIN ROADWAY ON OBSTACLE.ROADWAY = ROADWAY.GISID;.
        /// </summary>
        public static string InputFeatureClassToolTip {
            get {
                return GetResourceString("InputFeatureClassToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load.
        /// </summary>
        public static string Load {
            get {
                return GetResourceString("Load");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some feature classes are missing the &apos;NAME&apos; field {0}. Please add the &apos;NAME&apos; field to the feature class(es) before saving.
        /// </summary>
        public static string MissingFields {
            get {
                return GetResourceString("MissingFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (none).
        /// </summary>
        public static string None {
            get {
                return GetResourceString("None");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No workspaces in project.
        /// </summary>
        public static string NoWorkspaces {
            get {
                return GetResourceString("NoWorkspaces");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please save after renaming the Extraction Query..
        /// </summary>
        public static string QualNamePrompt {
            get {
                return GetResourceString("QualNamePrompt");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Qualified Name Changed.
        /// </summary>
        public static string QualNamePromptHeading {
            get {
                return GetResourceString("QualNamePromptHeading");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Query Builder is initializing, please wait..
        /// </summary>
        public static string QueryBuilderInitialization {
            get {
                return GetResourceString("QueryBuilderInitialization");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string Remove {
            get {
                return GetResourceString("Remove");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string Save {
            get {
                return GetResourceString("Save");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Changes.
        /// </summary>
        public static string SaveChanges {
            get {
                return GetResourceString("SaveChanges");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table Name.
        /// </summary>
        public static string TableName {
            get {
                return GetResourceString("TableName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tag.
        /// </summary>
        public static string Tag {
            get {
                return GetResourceString("Tag");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tags.
        /// </summary>
        public static string Tags {
            get {
                return GetResourceString("Tags");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more tags, used to logically organize Extraction Queries..
        /// </summary>
        public static string TagToolTip {
            get {
                return GetResourceString("TagToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Undo Changes.
        /// </summary>
        public static string UndoChanges {
            get {
                return GetResourceString("UndoChanges");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Undo Delete.
        /// </summary>
        public static string UndoDelete {
            get {
                return GetResourceString("UndoDelete");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unexpected.
        /// </summary>
        public static string UnexpectedError {
            get {
                return GetResourceString("UnexpectedError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsaved Changes.
        /// </summary>
        public static string Unsaved {
            get {
                return GetResourceString("Unsaved");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        public static string Warning {
            get {
                return GetResourceString("Warning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Where.
        /// </summary>
        public static string Where {
            get {
                return GetResourceString("Where");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Where Clause.
        /// </summary>
        public static string WhereClause {
            get {
                return GetResourceString("WhereClause");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SQL &apos;Where&apos; clause used to filter input..
        /// </summary>
        public static string WhereToolTip {
            get {
                return GetResourceString("WhereToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Workspace.
        /// </summary>
        public static string Workspace {
            get {
                return GetResourceString("Workspace");
            }
        }
    }
}
