namespace ArcGIS.Desktop.Internal.Indoors {
    internal class CategoryOperationsRes {
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Indoors.LocalResources.CategoryOperationsRes", typeof(CategoryOperationsRes).Assembly);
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

        public CategoryOperationsRes() {
        }

        public static string IndoorsCategories {
            get {
                return GetResourceString("IndoorsCategories");
            }
        }

        public static string OperationAddCategory {
            get {
                return GetResourceString("OperationAddCategory");
            }
        }

        public static string OperationAddDefaultCategories {
            get {
                return GetResourceString("OperationAddDefaultCategories");
            }
        }

        public static string OperationAddGroup {
            get {
                return GetResourceString("OperationAddGroup");
            }
        }

        public static string OperationGroupCategories {
            get {
                return GetResourceString("OperationGroupCategories");
            }
        }

        public static string OperationMoveCategories {
            get {
                return GetResourceString("OperationMoveCategories");
            }
        }

        public static string OperationMoveCategory {
            get {
                return GetResourceString("OperationMoveCategory");
            }
        }

        public static string OperationMoveGroup {
            get {
                return GetResourceString("OperationMoveGroup");
            }
        }

        public static string OperationRemoveCategories {
            get {
                return GetResourceString("OperationRemoveCategories");
            }
        }

        public static string OperationRemoveCategory {
            get {
                return GetResourceString("OperationRemoveCategory");
            }
        }

        public static string OperationRemoveGroup {
            get {
                return GetResourceString("OperationRemoveGroup");
            }
        }

        public static string OperationRemoveGroups {
            get {
                return GetResourceString("OperationRemoveGroups");
            }
        }

        public static string OperationRemoveGroupsAndCategories {
            get {
                return GetResourceString("OperationRemoveGroupsAndCategories");
            }
        }

        public static string OperationRenameCategory {
            get {
                return GetResourceString("OperationRenameCategory");
            }
        }

        public static string OperationRenameGroup {
            get {
                return GetResourceString("OperationRenameGroup");
            }
        }

        public static string OperationUpdateCategory {
            get {
                return GetResourceString("OperationUpdateCategory");
            }
        }

        public static string OperationUpdateExpression {
            get {
                return GetResourceString("OperationUpdateExpression");
            }
        }

        public static string OperationUpdateFieldMappings {
            get {
                return GetResourceString("OperationUpdateFieldMappings");
            }
        }

        public static string OperationUpdateGroup {
            get {
                return GetResourceString("OperationUpdateGroup");
            }
        }

        public static string OperationUpdateIcons {
            get {
                return GetResourceString("OperationUpdateIcons");
            }
        }

        public static string OperationUpdateSearchFields {
            get {
                return GetResourceString("OperationUpdateSearchFields");
            }
        }

        public static string OperationUpdateSuggestionTemplate {
            get {
                return GetResourceString("OperationUpdateSuggestionTemplate");
            }
        }

        public static string RepairDisconnectedCategoryInstructions {
            get {
                return GetResourceString("RepairDisconnectedCategoryInstructions");
            }
        }

        public static string RepairDisconnectedCategoryTitle {
            get {
                return GetResourceString("RepairDisconnectedCategoryTitle");
            }
        }

        public static string RepairDisconnectedLayerInstructions {
            get {
                return GetResourceString("RepairDisconnectedLayerInstructions");
            }
        }

        public static string RepairDisconnectedLayerTitle {
            get {
                return GetResourceString("RepairDisconnectedLayerTitle");
            }
        }
    }
}
