namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class JoinRelateRes {

        private static global::System.Resources.ResourceManager resourceMan;
      
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.JoinRelateRes", typeof(JoinRelateRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
    
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var cultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, cultureInfo);

            for (int i = 0; i < tokens.Length; i += 2)
                val = val.Replace(tokens[i], tokens[i + 1]);

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    val = System.Text.RegularExpressions.Regex.Replace(val, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                    // Ignore
                    // Just leave the original string as is
                }
            }

            return val;
        }

        public static string Cardinality {
            get {
				return GetResourceString("Cardinality" );
            }
        }
        
        public static string CardinalityManyToMany {
            get {
				return GetResourceString("CardinalityManyToMany" );
            }
        }
        
        public static string CardinalityOneToMany {
            get {
				return GetResourceString("CardinalityOneToMany" );
            }
        }
        
        public static string CardinalityOneToOne {
            get {
				return GetResourceString("CardinalityOneToOne" );
            }
        }
        
        public static string DestinationTable {
            get {
				return GetResourceString("DestinationTable" );
            }
        }
        
        public static string ForeignKey {
            get {
				return GetResourceString("ForeignKey" );
            }
        }
        
        public static string ForwardJoin {
            get {
				return GetResourceString("ForwardJoin" );
            }
        }
        
        public static string GdbRelateColon {
            get {
				return GetResourceString("GdbRelateColon" );
            }
        }
        
        public static string JoinColon {
            get {
				return GetResourceString("JoinColon" );
            }
        }
        
        public static string JoinType {
            get {
				return GetResourceString("JoinType" );
            }
        }
        
        public static string LayerJoinsNA {
            get {
				return GetResourceString("LayerJoinsNA" );
            }
        }
        
        public static string LayerNoJoins {
            get {
				return GetResourceString("LayerNoJoins" );
            }
        }
        
        public static string LayerNoRelates {
            get {
				return GetResourceString("LayerNoRelates" );
            }
        }
        
        public static string LayerRelatesNA {
            get {
				return GetResourceString("LayerRelatesNA" );
            }
        }
        
        public static string LeftInnerJoin {
            get {
				return GetResourceString("LeftInnerJoin" );
            }
        }
        
        public static string LeftOuterJoin {
            get {
				return GetResourceString("LeftOuterJoin" );
            }
        }
        
        public static string MapRelateColon {
            get {
				return GetResourceString("MapRelateColon" );
            }
        }
        
        public static string MoreProperties {
            get {
				return GetResourceString("MoreProperties" );
            }
        }
        
        public static string No {
            get {
				return GetResourceString("No" );
            }
        }
        
        public static string PrimaryKey {
            get {
				return GetResourceString("PrimaryKey" );
            }
        }
        
        public static string Relate {
            get {
				return GetResourceString("Relate" );
            }
        }
        
        public static string RelatedTable {
            get {
				return GetResourceString("RelatedTable" );
            }
        }
        
        public static string RelatedTo {
            get {
				return GetResourceString("RelatedTo" );
            }
        }
        
        public static string RelatedWorkspace {
            get {
				return GetResourceString("RelatedWorkspace" );
            }
        }
        
        public static string RelateIDHeading {
            get {
				return GetResourceString("RelateIDHeading" );
            }
        }
        
        public static string RelationshipClass {
            get {
				return GetResourceString("RelationshipClass" );
            }
        }
        
        public static string RelationshipID {
            get {
				return GetResourceString("RelationshipID" );
            }
        }
        
        public static string Role {
            get {
				return GetResourceString("Role" );
            }
        }
        
        public static string SourceTable {
            get {
				return GetResourceString("SourceTable" );
            }
        }
        
        public static string StandaloneTableJoinsNA {
            get {
				return GetResourceString("StandaloneTableJoinsNA" );
            }
        }
        
        public static string StandaloneTableNoJoins {
            get {
				return GetResourceString("StandaloneTableNoJoins" );
            }
        }
        
        public static string StandaloneTableNoRelates {
            get {
				return GetResourceString("StandaloneTableNoRelates" );
            }
        }
        
        public static string StandaloneTableRelatesNA {
            get {
				return GetResourceString("StandaloneTableRelatesNA" );
            }
        }
        
        public static string Type {
            get {
				return GetResourceString("Type" );
            }
        }
        
        public static string Yes {
            get {
				return GetResourceString("Yes" );
            }
        }
    }
}
