namespace ArcGIS.Desktop.Internal.Indoors {
    internal class ConfigureCategoriesRes {
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Indoors.LocalResources.ConfigureCategoriesRes", typeof(ConfigureCategoriesRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            return value;
        }

        public ConfigureCategoriesRes() {
        }

        public static string Back {
            get {
                return GetResourceString("Back");
            }
        }

        public static string Categories {
            get {
                return GetResourceString("Categories");
            }
        }

        public static string Category {
            get {
                return GetResourceString("Category");
            }
        }

        public static string CategoryIsDisconnected {
            get {
                return GetResourceString("CategoryIsDisconnected");
            }
        }

        public static string CategoryRenameFailed {
            get {
                return GetResourceString("CategoryRenameFailed");
            }
        }

        public static string ContextMenu_CollapseGroups {
            get {
                return GetResourceString("ContextMenu_CollapseGroups");
            }
        }

        public static string ContextMenu_CollapseLayers {
            get {
                return GetResourceString("ContextMenu_CollapseLayers");
            }
        }

        public static string ContextMenu_CopyCategory {
            get {
                return GetResourceString("ContextMenu_CopyCategory");
            }
        }

        public static string ContextMenu_CreateCategoryGroup {
            get {
                return GetResourceString("ContextMenu_CreateCategoryGroup");
            }
        }

        public static string ContextMenu_EditExpression {
            get {
                return GetResourceString("ContextMenu_EditExpression");
            }
        }

        public static string ContextMenu_EditFieldProperties {
            get {
                return GetResourceString("ContextMenu_EditFieldProperties");
            }
        }

        public static string ContextMenu_EditIcons {
            get {
                return GetResourceString("ContextMenu_EditIcons");
            }
        }

        public static string ContextMenu_EditSearchFields {
            get {
                return GetResourceString("ContextMenu_EditSearchFields");
            }
        }

        public static string ContextMenu_EditSuggestionTemplate {
            get {
                return GetResourceString("ContextMenu_EditSuggestionTemplate");
            }
        }

        public static string ContextMenu_MakeGroup {
            get {
                return GetResourceString("ContextMenu_MakeGroup");
            }
        }

        public static string ContextMenu_MakeStandalone {
            get {
                return GetResourceString("ContextMenu_MakeStandalone");
            }
        }

        public static string ContextMenu_MoveToGroup {
            get {
                return GetResourceString("ContextMenu_MoveToGroup");
            }
        }

        public static string ContextMenu_Remove {
            get {
                return GetResourceString("ContextMenu_Remove");
            }
        }

        public static string ContextMenu_RemoveCategories {
            get {
                return GetResourceString("ContextMenu_RemoveCategories");
            }
        }

        public static string ContextMenu_Rename {
            get {
                return GetResourceString("ContextMenu_Rename");
            }
        }

        public static string CreateNewCategoryTooltip {
            get {
                return GetResourceString("CreateNewCategoryTooltip");
            }
        }

        public static string CreateNewGroup {
            get {
                return GetResourceString("CreateNewGroup");
            }
        }

        public static string CreateNewGroupTooltip {
            get {
                return GetResourceString("CreateNewGroupTooltip");
            }
        }

        public static string DisconnectedCategories {
            get {
                return GetResourceString("DisconnectedCategories");
            }
        }

        public static string EditIcons {
            get {
                return GetResourceString("EditIcons");
            }
        }

        public static string EditIconsTooltip {
            get {
                return GetResourceString("EditIconsTooltip");
            }
        }

        public static string ExploreHeader {
            get {
                return GetResourceString("ExploreHeader");
            }
        }

        public static string Feature {
            get {
                return GetResourceString("Feature");
            }
        }

        public static string Field {
            get {
                return GetResourceString("Field");
            }
        }

        public static string Group {
            get {
                return GetResourceString("Group");
            }
        }

        public static string GroupHeaderName {
            get {
                return GetResourceString("GroupHeaderName");
            }
        }

        public static string GroupLayer {
            get {
                return GetResourceString("GroupLayer");
            }
        }

        public static string GroupRenameFailed {
            get {
                return GetResourceString("GroupRenameFailed");
            }
        }

        public static string InvalidCategoryTooltip {
            get {
                return GetResourceString("InvalidCategoryTooltip");
            }
        }

        public static string IsNull {
            get {
                return GetResourceString("IsNull");
            }
        }

        public static string Layer {
            get {
                return GetResourceString("Layer");
            }
        }
        
        public static string Layers {
            get {
                return GetResourceString("Layers");
            }
        }

        public static string NewCategoryGroup {
            get {
                return GetResourceString("NewCategoryGroup");
            }
        }

        public static string NoCategoriesInGroupText {
            get {
                return GetResourceString("NoCategoriesInGroupText");
            }
        }

        public static string NoCategoriesText {
            get {
                return GetResourceString("NoCategoriesText");
            }
        }

        public static string NoFeatureText {
            get {
                return GetResourceString("NoFeatureText");
            }
        }

        public static string RemoveCategoriesLaunchActionTarget {
            get {
                return GetResourceString("RemoveCategoriesLaunchActionTarget");
            }
        }

        public static string RemoveCategoryLaunchActionTarget {
            get {
                return GetResourceString("RemoveCategoryLaunchActionTarget");
            }
        }

        public static string RemoveGroupsWarning {
            get {
                return GetResourceString("RemoveGroupsWarning");
            }
        }

        public static string RemoveGroupsWarningWithLaunchActionTarget {
            get {
                return GetResourceString("RemoveGroupsWarningWithLaunchActionTarget");
            }
        }

        public static string RemoveGroupWarning {
            get {
                return GetResourceString("RemoveGroupWarning");
            }
        }

        public static string RemoveGroupWarningGroupIsLaunchActionTarget {
            get {
                return GetResourceString("RemoveGroupWarningGroupIsLaunchActionTarget");
            }
        }

        public static string RemoveGroupWarningWithLaunchActionTarget {
            get {
                return GetResourceString("RemoveGroupWarningWithLaunchActionTarget");
            }
        }

        public static string RemoveWarningTitle {
            get {
                return GetResourceString("RemoveWarningTitle");
            }
        }

        public static string RenameFailedTitle {
            get {
                return GetResourceString("RenameFailedTitle");
            }
        }

        public static string RepairCategory {
            get {
                return GetResourceString("RepairCategory");
            }
        }

        public static string RunningQuery {
            get {
                return GetResourceString("RunningQuery");
            }
        }

        public static string TitleEditCategoryIcons {
            get {
                return GetResourceString("TitleEditCategoryIcons");
            }
        }

        public static string TitleEditExpression {
            get {
                return GetResourceString("TitleEditExpression");
            }
        }

        public static string TitleEditFieldMappings {
            get {
                return GetResourceString("TitleEditFieldMappings");
            }
        }

        public static string TitleEditGroupIcons {
            get {
                return GetResourceString("TitleEditGroupIcons");
            }
        }

        public static string TitleEditSearchFields {
            get {
                return GetResourceString("TitleEditSearchFields");
            }
        }

        public static string TItleEditSuggestionTemplate {
            get {
                return GetResourceString("TItleEditSuggestionTemplate");
            }
        }

        public static string Tooltip_Apply {
            get {
                return GetResourceString("Tooltip_Apply");
            }
        }

        public static string Tooltip_Back {
            get {
                return GetResourceString("Tooltip_Back");
            }
        }

        public static string UnableToGetFieldInfo {
            get {
                return GetResourceString("UnableToGetFieldInfo");
            }
        }

        public static string UnsavedEdits_Expression {
            get {
                return GetResourceString("UnsavedEdits_Expression");
            }
        }

        public static string UnsavedEdits_FieldMappings {
            get {
                return GetResourceString("UnsavedEdits_FieldMappings");
            }
        }

        public static string UnsavedEdits_Generic {
            get {
                return GetResourceString("UnsavedEdits_Generic");
            }
        }

        public static string UnsavedEdits_Icons {
            get {
                return GetResourceString("UnsavedEdits_Icons");
            }
        }

        public static string UnsavedEdits_SearchFields {
            get {
                return GetResourceString("UnsavedEdits_SearchFields");
            }
        }

        public static string UnsavedEdits_SuggestionTemplate {
            get {
                return GetResourceString("UnsavedEdits_SuggestionTemplate");
            }
        }

        public static string UnsavedEdits_Title {
            get {
                return GetResourceString("UnsavedEdits_Title");
            }
        }

        public static string Value {
            get {
                return GetResourceString("Value");
            }
        }
    }
}
