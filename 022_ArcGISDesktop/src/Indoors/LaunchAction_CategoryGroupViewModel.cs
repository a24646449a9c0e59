/*
 * A concrete node of the launch action target tree, used for both groups and categories.
 * GetCategoryListAsync builds groups with isGroup true and adds their categories as children. The
 * constructor sets Header and Id from its arguments, links the parent and starts the node
 * expanded. IsCategorySelected holds the check state that LaunchActionViewModel reads to collect
 * selected categories, restore checks after a rebuild and validate targets.
 */
using ArcGIS.Desktop.Internal.Indoors;
namespace ArcGIS.Desktop.Indoors
{
    internal class LaunchAction_CategoryGroupViewModel : LaunchActionCategory_TreeViewItemViewModel
    {
        private LaunchActionViewModel _parentVM;
        private bool isCategorySelected;
        private bool isGroup;

        #region Constructor
        public LaunchAction_CategoryGroupViewModel(LaunchActionViewModel treeVM, string categoryName, string groupId, LaunchAction_CategoryGroupViewModel parent, bool isGroup = false) :
           base(treeVM, parent)
        {
            Header = categoryName;
            Id = groupId;
            _parentVM = treeVM;
            Parent = parent;
            // Nodes start expanded, so a group's categories are visible as soon as the tree is
            // shown.
            IsExpanded = true;
            IsGroup = isGroup;
        }
        #endregion
        /// <summary>
        /// Represents if category is selected in target tree
        /// </summary>
        public bool IsCategorySelected
        {
            get
            {
                return isCategorySelected;
            }
            set
            {
                SetProperty(ref isCategorySelected, value, () => IsCategorySelected);
            }
        }
        /// <summary>
        /// Represents if membe is a category or group
        /// </summary>
        public bool IsGroup
        {
            get
            {
                return isGroup;
            }
            set
            {
                SetProperty(ref isGroup, value, () => IsGroup);
            }
        }
    }
}
