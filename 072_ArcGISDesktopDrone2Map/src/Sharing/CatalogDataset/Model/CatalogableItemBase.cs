/*
 * Supplies the defaults every catalogable item starts from: empty names and paths, the feature
 * class type, no shape, draw order -1, and the current project's extent. ItemDate is fixed to the
 * day of its first read unless a subclass overrides it. ExistsInCatalog can only change through
 * SetExistsInCatalog, which also raises a change notification for bound views.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.IO;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    //Base class for all Catalog Dataset Items, Project Items and Portal items.
    internal class CatalogableItemBase : MultiOutputShareBaseItem, ICatalogableItem
    {
        /// <summary>
        /// Holds the shared-storage status and the pending CRUD action; the reference itself can't
        /// be replaced from outside.
        /// </summary>
        public CatalogDatasetItemStatus Status { get; private set; } = new CatalogDatasetItemStatus();

        public CatalogableItemBase()
        {
        }

        public virtual string ItemName { get { return string.Empty; } }

        public virtual string ItemTitle { get { return string.Empty; } }

        /// <summary>
        /// Path to data on share storage w/o the CatalogGDB root folder
        /// </summary>
        public virtual string ItemSource { get { return string.Empty; } }

        public virtual string ItemPath { get { return string.Empty; } }

        public virtual int DrawOrder { get { return -1; } }

        public virtual mitaDorType ShapeType { get { return mitaDorType.mitaDorNull; } }

        public virtual CatalogDatasetItemType ItemType { get { return CatalogDatasetItemType.FEATURE_CLASS; } }

        /// <summary>
        /// This field is private to this class, so subclasses that declare their own _itemDate
        /// never touch it.
        /// </summary>
        private DateOnly? _itemDate = null;
        public virtual DateOnly ItemDate
        {
            get
            {
                if (!_itemDate.HasValue)
                {
                    // The first read fixes the date, and later reads return that same day even
                    // after midnight.
                    _itemDate = DateOnly.FromDateTime(DateTime.Now);
                }
                return _itemDate.Value;
            }
        }

        public virtual async Task<string> GetExtentAsync()
        {
            Envelope env = null;
            // The module's current project is used, not an item-specific one; if it is not a
            // DroneProject, the extent is an empty string.
            DroneProject project = Drone2MapModule.Instance.D2MService.CurrentD2MProject as DroneProject;
            if (project != null)
                env = await project.GetProjectExtentAsync();
            return env != null ? env.ToXml() : string.Empty;
        }

        public virtual bool ExistsInCatalog { get; private set; }

        /// <summary>
        /// The property setter is private, so this is the only way to change it and notify views.
        /// </summary>
        public void SetExistsInCatalog(bool exists)
        {
            this.ExistsInCatalog = exists;
            NotifyPropertyChanged("ExistsInCatalog");
        }

        /// <summary>
        /// Does nothing by default; subclasses that read a real date override it.
        /// </summary>
        public virtual Task SetDateAsync()
        {
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Per-item sharing state: where the data stands on shared storage and which create, read,
    /// update or delete action applies to it.
    /// </summary>
    internal class CatalogDatasetItemStatus
    {
        public CatalogableItemSharedStorageStatusEnum ShareStorageStatus { get; set; }
        public CatalogableItemCRUDEnum Action { get; set; }
    }


}
