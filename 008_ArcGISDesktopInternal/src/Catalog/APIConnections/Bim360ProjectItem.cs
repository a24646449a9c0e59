/*
 * Catalog item that can be kept in a project: the constructor runs Init, then fixes the context
 * menu ID and container type, which IProjectItem reports back.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.BimCloudConnections;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
    #region Item

    public sealed class Bim360ProjectItem : Bim360FileItem, IProjectItem
    {
        public Bim360ProjectItem(ItemInfoValue iiv) : base(iiv)
        {
            Init(iiv);
            ContextMenuID = "bimCloud_itemMenu";
            base.ContainerType = "BimCloudContainer";
        }

        #region IProjectItem Members

        /// <summary>
        /// Type is the ContainerType set in the constructor; Data is always empty, and the add and
        /// remove hooks do nothing.
        /// </summary>
        ProjectItemInfo IProjectItem.GetInfo()
        {
            ProjectItemInfo info = new ProjectItemInfo()
            {
                Name = this.Name,
                Path = this.Path
            };
            info.Type = this.ContainerType;
            info.Data = string.Empty;

            return info;
        }

        void IProjectItem.OnAddToProject()
        { }

        void IProjectItem.OnRemoveFromProject()
        { }
        #endregion
    }
    #endregion
}
