using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Workflow;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Workflow
{
    public static class WorkflowManagerProjectItemContainerExtensions
    {        
        /// <summary>
        /// Returns null when there is no project or when the container is missing or of another
        /// type.
        /// </summary>
        public static WorkflowConnectionContainer GetWorkflowConnections(this Project project)
        {
            if (project == null)
                return null;

            var container = (project as IInternalProject).GetProjectItemContainer("WorkflowConnection") as WorkflowConnectionContainer;
            return container;
        }
    }

    public sealed class WorkflowConnectionContainer : ProjectItemContainer<WorkflowConnectionItem>, IProjectItemImage
    {
        internal WorkflowConnectionContainer() : base("WorkflowConnection") { }

        // The project makes this container from Config.daml before it reads its saved items back, so the item cache makes them as connection items.
        static WorkflowConnectionContainer() => ItemCacheFactory.RegisterItemClass("WorkflowConnection", iiv => new WorkflowConnectionItem(iiv));

        protected override string ContextMenuID
        {
            get
            {
                return "esri_workflow_workflowFolderContextMenu";
            }
            set
            {
                base.ContextMenuID = value;
            }
        }

        /// <summary>
        /// Only WorkflowConnectionItem instances go into this container; other items are returned
        /// without being added.
        /// </summary>
        public override Item CreateItem(string name, string path, string type, string data)
        {
            Item item = CreateItemPrototype(name, path, type, data);

            if (item is WorkflowConnectionItem)
                Add((WorkflowConnectionItem)item);

            return item;
        }

        /// <summary>
        /// Create an <see cref="WorkflowConnectionItem"/> based on the parameters specified. 
        /// </summary>
        /// <param name="name">name of the connection</param>
        /// <param name="path">path of the connection</param>
        /// <param name="type">"WorkflowConnection"</param>
        /// <param name="data">some data you can encode and use to pass information around</param>
        /// <returns>an <see cref="ArcGIS.Desktop.Core.Item"/></returns>
        /// <remarks>This method just creates the item, it does NOT persist the data (as an embedded item)
        /// or add the item to the project (for non-embedded types)</remarks>
        public override Item CreateItemPrototype(string name, string path, string type, string data)
        {
            ItemInfoValue iiv = new ItemInfoValue()
            {
                guid = System.Guid.NewGuid().ToString(),
                name = name,
                typeID = "WorkflowConnection",
                type = "WorkflowConnection",
                catalogPath = path,
                isContainer = "false"
            };

            // Builds the item only; per the remarks it is neither persisted nor added to the
            // project.
            Item item = ItemCacheFactory.Current.CreateCachedProjectItem(iiv, false);

            var consolidatedItem = item as IProjectItemConsolidation;
            // Local file connections are saved relative to the project so they move with it, while
            // server paths are kept as they are.
            consolidatedItem?.SetPathSaveRelative(!WorkflowModule.IsServerPath(path));

            (item as IItemInternal).PropertiesXml = data;
            
            return item;
        }

        #region IProjectItemImage 

        private ImageSource _imageSmall;
        private ImageSource _imageLarge;
        
        ImageSource IProjectItemImage.LargeImage
        {
            get
            {
                if (_imageLarge == null)
                {
                    _imageLarge = Application.Current.Resources["WorkflowConnectionFolder32"] as ImageSource;
                }
                return _imageLarge;
            }
        }

        Task<ImageSource> IProjectItemImage.SmallImage
        {
            get
            {
                if (_imageSmall == null)
                {
                    _imageSmall = Application.Current.Resources["WorkflowConnectionFolder16"] as ImageSource;
                }
                return Task.FromResult(_imageSmall);
            }
        }
        #endregion
    }
}
