/*
 * Context-menu buttons that move a job type into or out of the favorites group of the create-job
 * gallery. Each one replaces the right-clicked item with a copy of the other kind through
 * SwapItems, then records the change on the connection item for the module's path; when there is
 * no connection item, only the gallery changes.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Workflow;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.Ribbon
{
    internal class AddToFavorites : Button
    {
        protected override void OnClick()
        {
            JobTypeGalleryItem item = FrameworkApplication.ContextMenuDataContext as JobTypeGalleryItem;
            if (item == null)
            {
                return;
            }
            var parent = item.Parent;
            // The current Group, a display caption, is kept as OriginalCategory, and the category
            // "_" puts the new item in the favorites group.
            parent.SwapItems(item, new FavoritedJobTypeGalleryItem(
                    item.ID,
                    item.Text,
                    item.Tooltip,
                    "_",
                    item.Group,
                    item.AutoExecuteOnCreate,
                    parent));

            WorkflowModule.GetConnectionItem(WorkflowModule.Path)?.AddFavorite(item.ID);
        }
    }

    internal class RemoveFromFavorites : Button
    {
        protected override void OnClick()
        {
            FavoritedJobTypeGalleryItem item = FrameworkApplication.ContextMenuDataContext as FavoritedJobTypeGalleryItem;
            if (item == null)
            {
                return;
            }
            var parent = item.Parent;
            // Passing the saved caption back as the category puts the item under its former group
            // name again.
            parent.SwapItems(item, new JobTypeGalleryItem(
                    item.ID,
                    item.Text,
                    item.Tooltip,
                    item.OriginalCategory,
                    item.AutoExecuteOnCreate,
                    parent));
            WorkflowModule.GetConnectionItem(WorkflowModule.Path)?.RemoveFavorite(item.ID);
        }
    }
}
