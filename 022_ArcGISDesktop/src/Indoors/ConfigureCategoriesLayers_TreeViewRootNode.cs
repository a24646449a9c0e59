/*
 * View models for the categories and layers tree. A root node adapter passes the tree view model's
 * ItemSelection to the multi-select tree infrastructure. An abstract base item stores Root,
 * Parent, Id and Header, and checks name uniqueness against CategoriesFlatList. Layer and category
 * items derive from it and build their context menus, tooltips and narrator text each time they
 * are read. Category items send repair and rename requests to CategoryManager and log any
 * exception instead of rethrowing it.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
    /// <summary>
    /// Root node used for generating ContextMenu since multi-select tree is used.
    /// </summary>
    internal class ConfigureCategoriesLayers_TreeViewRootNode : ITreeViewRootNode, IMultiSelectTreeViewModel
    {
        #region initialization
        private ConfigureCategoriesLayers_TreeViewModel _root;

        private ConfigureCategoriesLayers_TreeViewRootNode(ConfigureCategoriesLayers_TreeViewModel root)
        {
            _root = root;
        }

        /// <summary>
        /// Each call creates a new wrapper. Items share one wrapper only by copying their parent's
        /// Root in getRoot.
        /// </summary>
        internal static ITreeViewRootNode RootNode(ConfigureCategoriesLayers_TreeViewModel root)
        {
            return new ConfigureCategoriesLayers_TreeViewRootNode(root);
        }
        #endregion initialization

        public bool HasSeperateFocus => true;
        public bool ExpandAncestors => true;

        /// <summary>
        /// An explicit interface member that forwards to the tree view model. Selection state lives
        /// there, not in this node.
        /// </summary>
        TreeViewSelection IMultiSelectTreeViewModel.ItemSelection => _root.ItemSelection;

        /// <summary>
        /// State activation and deactivation do nothing for this tree.
        /// </summary>
        public void ActivateState(string state)
        {
        }

        public void DeactivateState(string state)
        {
        }
    }

    internal abstract class ConfigureCategoriesLayers_TreeViewItemViewModel : TreeViewItemViewModel
    {
        private string _Id = string.Empty;
        private string _header = string.Empty;

        /// <summary>
        /// The base receives the parent's root node when a parent exists, otherwise a new root node
        /// for rootVM. A subtree therefore shares the node created for its top item. Every item is
        /// selectable and starts with an empty Children collection.
        /// </summary>
        protected ConfigureCategoriesLayers_TreeViewItemViewModel(ConfigureCategoriesLayers_TreeViewModel rootVM, ConfigureCategoriesLayers_TreeViewItemViewModel parentVM) :
             base(getRoot(rootVM, parentVM), null)
        {
            Root = rootVM;
            Parent = parentVM;
            CanSelect = true;
            Children = new System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel>();
        }

        private static ITreeViewRootNode getRoot(ConfigureCategoriesLayers_TreeViewModel treeView, TreeViewItemViewModel item)
        {
            if (item != null)
                return item.Root;
           return ConfigureCategoriesLayers_TreeViewRootNode.RootNode(treeView);
        }

        protected override void ItemSelected()
        {
            base.ItemSelected();
        }

        /// <summary>
        /// Validate the new name is not already used by another category.
        /// </summary>
        internal bool IsNameUnique(string newName, string selectedItemId)
        {
            bool validationResult = true;
            // selectedItemId must be a GUID string, or Guid.Parse throws. Category items meet this
            // because their Id is their category Guid's ToString().
            Guid selectedCategoryId = Guid.Parse(selectedItemId);
            foreach (System.Collections.Generic.KeyValuePair<Guid, string> c in Root.CategoriesFlatList)
            {
                // The comparison ignores case under the current culture and skips the entry with
                // the item's own id. For example, with Rooms stored under id A, renaming item B to
                // "rooms" fails, while renaming A to "ROOMS" passes.
                if (newName.Equals(c.Value, StringComparison.CurrentCultureIgnoreCase) &&
                    !selectedCategoryId.Equals(c.Key))
                {
                    validationResult = false;
                    break;
                }
            }
            return validationResult;
        }

        public ConfigureCategoriesLayers_TreeViewModel Root { get; private set; }
        public string Id { get => _Id; set => SetProperty(ref _Id, value, () => Id); }
        public string Header { get => _header; set => SetProperty(ref _header, value, () => Header); }
        /// <summary>
        /// The position within a layer parent, found with IndexOf. Items with no parent, or whose
        /// parent is not a layer item, give -1.
        /// </summary>
        public int Index => (Parent as ConfigureCategoriesLayers_LayerItemViewModel)?.IndexOf(this) ?? -1;
    }

    internal class ConfigureCategoriesLayers_LayerItemViewModel : ConfigureCategoriesLayers_TreeViewItemViewModel
    {
        /// <summary>
        /// A non-empty group name is placed before the layer name, so group "Floors" and layer
        /// "Units" give the Header "Floors : Units". Id holds the layer URI, not a GUID, and layer
        /// items start expanded.
        /// </summary>
        public ConfigureCategoriesLayers_LayerItemViewModel(ConfigureCategoriesLayers_TreeViewModel treeVM, ConfigureCategoriesLayers_LayerItemViewModel parentVM,
            string layerName, string layerUri, string groupLayerName = "") : base(treeVM, parentVM)
        {
            if (!string.IsNullOrEmpty(groupLayerName))
            {
                Header = groupLayerName + " : " + layerName;
            }
            else
            {
                Header = layerName;
            }
            Id = layerUri;
            IsExpanded = true;

        }

        /// <summary>
        /// Used in the view to determine visibility of the ContextMenu created during the ContextMenu Property call.
        /// </summary>
        public bool IsRootItem => Header == ConfigureCategoriesRes.Layers;

        /// <summary>
        /// Used in view model so that ContextMenu can be created on the fly since a static model is not available for tree view.
        /// </summary>
        public System.Windows.Controls.ContextMenu ContextMenu
        {
            get
            {
                // The root or feature layer menu is taken from Root, and its DataContext is set to
                // Root each time it is read, so the menu's bindings point at the tree view model.
                var contextMenu = default(System.Windows.Controls.ContextMenu);

                if (IsRootItem)
                    contextMenu = Root?.RootContextMenu;
                else
                    contextMenu = Root?.FeatureLayerContextMenu;

                if (contextMenu != null)
                    contextMenu.DataContext = Root;
                return contextMenu;
            }
        }
        public string NarratorText => ConfigureCategoriesRes.Layer + ": " + Header;

        /// <summary>
        /// The root layer item always reports 0. Other layers are looked up in Children. For
        /// categories, Cast requires every child to be a category item.
        /// </summary>
        public int IndexOf(ConfigureCategoriesLayers_TreeViewItemViewModel item)
        {
            if (item is ConfigureCategoriesLayers_LayerItemViewModel)
            {
                if (((ConfigureCategoriesLayers_LayerItemViewModel)item).IsRootItem)
                    return 0;
                else
                    return this.Children.Cast<ConfigureCategoriesLayers_TreeViewItemViewModel>().ToList().IndexOf(item);
            }
            else if (item is ConfigureCategoriesLayers_CategoryItemViewModel)
            {
                return this.Children.Cast<ConfigureCategoriesLayers_CategoryItemViewModel>().ToList().IndexOf((ConfigureCategoriesLayers_CategoryItemViewModel)item);
            }
            return -1;
        }
    }

    internal class ConfigureCategoriesLayers_CategoryItemViewModel : ConfigureCategoriesLayers_TreeViewItemViewModel
    {
        #region initialization

        private bool _isInvalid = false;
        private string _groupID = string.Empty;
        private string _groupName = string.Empty;

        /// <summary>
        /// Id comes from the category's Guid, so it can be passed to IsNameUnique and
        /// RenameCategoryTask. IsInvalid copies Disconnected once, at construction.
        /// </summary>
        public ConfigureCategoriesLayers_CategoryItemViewModel(ConfigureCategoriesLayers_TreeViewModel treeVM, ConfigureCategoriesLayers_LayerItemViewModel parentVM,
            IndoorsCategory indoorCategory, string groupId, string groupName) : base(treeVM, parentVM)
        {
            Category = indoorCategory;
            GroupID = groupId;
            GroupName = groupName;
            Header = indoorCategory.Name;
            Id = indoorCategory.Id.ToString();
            IsInvalid = indoorCategory.Disconnected;
            Children = new System.Collections.ObjectModel.ObservableCollection<TreeViewItemViewModel>();
        }
        #endregion initialization

        internal IndoorsCategory Category { get; private set; }
        public string GroupID { get => _groupID; set => SetProperty(ref _groupID, value, () => GroupID); }
        public string GroupName { get => _groupName; set => SetProperty(ref _groupName, value, () => GroupName); }
        public bool IsInvalid { get => _isInvalid; set => SetProperty(ref _isInvalid, value, () => IsInvalid); }

        /// <summary>
        /// Used in view model so that ContextMenu can be created on the fly since a static model is not available for tree view.
        /// </summary>
        public System.Windows.Controls.ContextMenu ContextMenu
        {
            get
            {
                // The menu follows the category's current Disconnected value, not the IsInvalid
                // copy taken in the constructor.
                System.Windows.Controls.ContextMenu contextMenu = Category.Disconnected ? Root?.DisconnectedCategoryContextMenu : Root?.CategoryContextMenu;
                if (contextMenu != null) contextMenu.DataContext = Root;
                return contextMenu;
            }
        }
        public string ToolTipText
        {
            get
            {
                // The category line is always present. The group line is added on a new line only
                // when GroupName is not empty.
                string toolTipText = ConfigureCategoriesRes.Category + ":  " + Category.Name;
                if (!string.IsNullOrEmpty(GroupName))
                {
                    toolTipText += "\n";
                    toolTipText += ConfigureCategoriesRes.Group + ":  " + GroupName;
                }
                return toolTipText;
            }
        }
        public string NarratorText
        {
            get
            {
                // Parts are joined with a period and spaces so screen readers pause between them.
                // The disconnected notice follows IsInvalid.
                string narratorText = ConfigureCategoriesRes.Category + ": " + Category.Name;
                if (!string.IsNullOrEmpty(GroupName))
                {
                    narratorText += ".  ";
                    narratorText += ConfigureCategoriesRes.Group + ":  " + GroupName;
                }
                if (IsInvalid)
                {
                    narratorText += ".  ";
                    narratorText += ConfigureCategoriesRes.CategoryIsDisconnected;
                }
                return narratorText;
            }
        }

        /// <summary>
        /// Both catch blocks only log, so a failed repair never reaches the caller's async void
        /// handler.
        /// </summary>
        internal async System.Threading.Tasks.Task RepairDisconnectedCategories(Guid categoryId, string originalLayerUri)
        {
            try
            {
                await CategoryManager.GetCategoryManager().RepairDisconnectedCategories(categoryId, originalLayerUri);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                Logger.Error(ex);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        internal async System.Threading.Tasks.Task RenameCategoryTask(string text, string categoryID)
        {
            try
            {
                // Guid.Parse is inside the try, so a malformed id is logged along with any failure
                // from the manager.
                await CategoryManager.GetCategoryManager().RenameCategoryAsync(System.Guid.Parse(categoryID), text);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                Logger.Error(ex);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
