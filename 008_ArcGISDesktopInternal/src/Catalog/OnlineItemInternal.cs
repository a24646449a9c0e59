/*
 * Base catalog item for portal content held in an ItemInfoValue. The constructor sets the default
 * group sort order and picks a display type string from the type ID. Deletion first checks that
 * the item belongs to the user's own content and that the browse service allows deleting it, then
 * deletes it through the service and tells the item cache. Equality and hashing use the item's
 * Guid, and removal from the project runs on the QueuedTask worker.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.Core.Portal;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
	public class OnlineItemInternal : PortalItem, IItemManagement
	{
		internal const int SORT_FOLDER = 1000;
		internal const int SORT_DEFAULT = 0;

		protected string _mapPath = string.Empty;
		internal OnlineItemInternal(ItemInfoValue iiv) : base(iiv)
		{
			base.GroupSortOrder = SORT_DEFAULT;
			this.InitDisplayType();
		}

		/// <summary>
		/// Returns true only for items in the "myContent" domain that the browse service also
		/// allows deleting. Any exception, including one from reading the property, yields false.
		/// </summary>
		bool IItemManagement.CanDelete()
		{
			bool canDel = false;
			try
			{
				var iiv = this.ItemInfoValue;
				var domain = ItemInfoHelper.GetPropertyValue(ref iiv, "domain");
				if (domain != "myContent")
					return false;
				canDel = GeoDatabaseModule.AGOBrowseService.CanDeletePortalService(ref iiv);
			}
			catch (Exception) { return false; }
			return canDel;
		}

		/// <summary>
		/// The service delete comes before the cache notification, so a failed delete leaves the
		/// cache unchanged and the exception message is shown in an error box instead.
		/// </summary>
		public virtual void Delete()
		{
			if (((IItemManagement)this).CanDelete() == false)
				return;

			try
			{
				GeoDatabaseModule.AGOBrowseService.DeleteItem(this.FolderID, this.Guid);
				ItemCacheFactory.Current.ItemDeleted(this);
			}
			catch (Exception ex)
			{
				DialogManager.ShowMessageBox(ex.Message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Hashes the Guid's string form, which stays consistent with Equals because both depend
		/// only on Guid.
		/// </summary>
		public override int GetHashCode()
		{
			return this.Guid.ToString().GetHashCode();
		}
		/// <summary>
		/// Any Item with the same Guid counts as equal, even if it is a different Item subclass.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			Item item = obj as Item;
			if (item == null)
				return false;

			if (this.Guid == item.Guid)
				return true;

			return false;
		}
		public override string ToString()
		{
			return String.Format(@"<{0} ""{1}"" ""{2}"">", this.GetType().Name, _itemInfoValue.name, _itemInfoValue.title);
		}

    /// <summary>
    /// Only the listed type IDs, including their hosted variants, replace the display type; every
    /// other type keeps whatever the base class set.
    /// </summary>
    private void InitDisplayType()
    {
      if (this.TypeID == "portal_url_vectortileservice" || this.TypeID == "portal_url_vectortileservice_hosted")
        this.DisplayType = Catalog.Properties.Resources.ProjectItem_DisplayType_portal_vtpk;
      else if (this.TypeID == "portal_url_elevationservice")
        this.DisplayType = Catalog.Properties.Resources.ProjectItem_DisplayType_portal_url_elevationservice;
      else if (this.TypeID == "portal_url_tilesonlyimageservice" || this.TypeID == "portal_url_tilesonlyimageservice_hosted")
        this.DisplayType = Catalog.Properties.Resources.ProjectItem_DisplayType_portal_url_tilesonlyimageservice;
      else if (this.TypeID == "portal_spk")
        this.DisplayType = Catalog.Properties.Resources.ProjectItem_DisplayType_portal_spk;
      else if (this.TypeID == "portal_tpk")
        this.DisplayType = Catalog.Properties.Resources.ProjectItem_DisplayType_portal_tpk;
      else if (this.TypeID == "portal_tpkx")
        this.DisplayType = Catalog.Properties.Resources.ProjectItem_DisplayType_portal_tpkx;
      else if (this.TypeID == "portal_url_geocodingservice")
        this.DisplayType = Catalog.Properties.Resources.ProjectItem_DisplayType_portal_url_geocodingservice;
      else if (this.TypeID == "portal_knowledge_graph_service" || this.TypeID == "portal_knowledge_graph_service_hosted")
        this.DisplayType = Catalog.Properties.Resources.ProjectItem_DisplayType_portal_kgs;
      else if (this.TypeID == "portal_knowledge_graph_layer")
        this.DisplayType = Catalog.Properties.Resources.ProjectItem_DisplayType_portal_kgl;
    }

    /// <summary>
    /// Removes the project item matching this item's Type and Path, queued on the QueuedTask
    /// worker.
    /// </summary>
    public Task RemoveFromProjectAsync()
		{
			return QueuedTask.Run(() =>
			{
				return Project.Current.RemoveProjectItem(Type, Path);
			});
		}
	}
}
