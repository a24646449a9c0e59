/*
 * Enables a catalog command only when the selected item's cache item is a valid general folder
 * whose parent view model exists, has a GraphItem and is not a project item container. On click,
 * it looks up the selection again and hands the folder's path to
 * GeoDatabaseModule.AddFolderConnection, with false as the second argument.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.Internal.Catalog
{
    internal class AddExistingFolderConnectionCmd : BaseCmd
    {
        protected override void OnUpdate()
        {
            bool bEnabled = false;
            ItemBaseVM itemBaseVm = CoreModule.Current.GetSelectedItem(false, true);
            if ((itemBaseVm != null) && (itemBaseVm.GraphItem != null))
            {
                ItemBaseVM parentItemBaseVm = itemBaseVm.Parent as ItemBaseVM;
                // A null parent or a parent without a GraphItem leaves the command disabled.
                if ((parentItemBaseVm != null) && (parentItemBaseVm.GraphItem != null) && !(parentItemBaseVm.GraphItem.CacheItem is ArcGIS.Desktop.Internal.Core.IProjectItemContainer))
                {
                    ArcGIS.Desktop.Core.Item item = itemBaseVm.GraphItem.CacheItem;
                    // A missing, invalid or non-"folder_general" cache item leaves the command
                    // disabled even when the parent checks pass.
                    if ((item == null) || (item.IsInvalid) || (item.TypeID != "folder_general"))
                    {
                        bEnabled = false;
                    }
                    else
                    {
                        bEnabled = true;
                    }
                }
            }
            Enabled = bEnabled;
        }
        protected override void OnClick()
        {
            ItemBaseVM itemBaseVm = CoreModule.Current.GetSelectedItem(false, true);

            if ((itemBaseVm != null) && (itemBaseVm.GraphItem != null))
            {
                // Add the folder connection
                ArcGIS.Desktop.Core.Item item = itemBaseVm.GraphItem.CacheItem;
                // OnClick re-checks only null and the type id; the parent and IsInvalid tests are
                // made only in OnUpdate.
                if (item != null && item.TypeID == "folder_general")
                {
                    // The connection call goes through Util.NonAwaitCall instead of being awaited
                    // in OnClick.
                    Util.NonAwaitCall(() => {
                        return GeoDatabaseModule.AddFolderConnection(
                            item.Path, false);
                    });
                }
            }
        }
    }
}
