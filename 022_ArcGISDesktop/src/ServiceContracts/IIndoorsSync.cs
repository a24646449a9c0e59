/*
 * Declares the COM notification interface for changes to groups, categories and launch action
 * items in a map. Its method names pair with the edit calls on IIndoorsService. Most methods carry
 * the project id, the map path and the ids of the affected items. Some changes have both a
 * single-item and a multi-item form, such as NotifyOnRemoveGroup and NotifyOnRemoveGroups. Unlike
 * the other interfaces here it is public, and because it is IUnknown-based, its method order is
 * its vtable layout.
 */
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    /// <summary>
    /// Declaration of the COM interface used by the Indoors application.
    /// </summary>
    [ComImport]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [Guid("575319E1-54D7-4A25-993D-6A3CA8382B5D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IIndoorsSync 
    {
        void NotifyOnAddGroup(int projectID, string mapPath, string groupId);
        void NotifyOnRemoveGroup(int projectID, string mapPath, string groupId);
        void NotifyOnRemoveGroups(int projectId, string mapPath, string[] groupIds);
        /// <summary>
        /// The single-item move notifications carry both the old and the new positions. The plural
        /// forms carry only ids, plus at most a target group id.
        /// </summary>
        void NotifyOnMoveGroup(int projectID, string mapPath, string groupId, int currentIndex, int targetIndex);
        void NotifyOnMoveGroups(int projectID, string mapPath, string[] groupIds);
        void NotifyOnUpdateGroup(int projectID, string mapPath, string groupId);

        void NotifyOnAddDefaultCategories(int projectID, string mapPath, string[] categoryIds, string groupId);
        void NotifyOnAddCategory(int projectID, string mapPath, string parentGroupId, string categoryId);
        void NotifyOnRemoveCategory(int projectID, string mapPath, string parentGroupId, string categoryId);
        void NotifyOnRemoveCategories(int projectId, string mapPath, string[] categoryIds);
        void NotifyOnMoveCategory(int projectID, string mapPath, string categoryId, string oldGroupId, int oldIndex, string newGroupId, int newIndex);
        void NotifyOnMoveCategories(int projectId, string mapPath, string[] categoryIds, string targetGroupId);
        void NotifyOnGroupCategories(int projectId, string mapPath, string[] categoryIds, string targetGroupId);
        void NotifyOnUpdateCategory(int projectID, string mapPath, string parentGroupId, string categoryId);
        void NotifyOnUpdateCategoryExpression (int projectId, string mapPath, string categoryId);
        void NotifyOnUpdateCategoryFieldMappings (int projectId, string mapPath, string categoryId);
        void NotifyOnUpdateCategorySearchFields (int projectId, string mapPath, string categoryId);
        void NotifyOnUpdateCategorySuggestionTemplate (int projectId, string mapPath, string categoryId);
        void NotifyOnRepairedDisconnectedCategories(int projectId, string mapPath);
        void NotifyOnRenameCategory(int projectId, string mapPath, string itemId, string newName);
        /// <summary>
        /// Receives only the group ids to expand, with no list of the items that changed.
        /// </summary>
        void NotifyOnBulkChanges(int projectId, string mapPath, string[] expandGroupIds);
        void NotifyOnUpdateCategoryIcons(int projectId, string mapPath, string itemId);
        void NotifyOnRemoveGroupsAndCategories(int projectId, string mapPath, string[] groupIds, string[] categoryIds);

        /// <summary>
        /// The launch action notifications pass only the item id, with no item data.
        /// </summary>
        void NotifyOnAddLaunchActionItem(int projectID, string mapPath, string actionItemId);
        void NotifyOnRemoveLaunchActionItem(int projectID, string mapPath, string actionItemId);
        void NotifyOnEditLaunchActionItem(int projectID, string mapPath, string actionItemId);
    }
}
