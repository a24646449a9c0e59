using System;
using System.IO;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary>
    /// An ortho mapping workspace of the project (its path is the workspace's file); its data is the
    /// URI of the workflow map that the workspace opens in, kept with the project.
    /// </summary>
    internal class OrthoMappingProjectItem : ProjectItem
    {
        // The item types and container keys that OrthoMapper's c_OrthoWksItemTypeID, c_RealityWksItemTypeID,
        // c_OrthoWksContainerTypeID and c_RealityWksContainerTypeID name.
        internal const string OrthoWksItemTypeID = "orthomapping_workspace";
        internal const string RealityWksItemTypeID = "realitymapping_workspace";
        internal const string OrthoWksContainerTypeID = "OrthoMappingWorkspace";
        internal const string RealityWksContainerTypeID = "RealityMappingWorkspace";

        public OrthoMappingProjectItem(string name, string path, string data)
            : this(name, path, data, OrthoWksItemTypeID, OrthoWksContainerTypeID)
        {
        }

        protected OrthoMappingProjectItem(string name, string path, string data, string typeID, string containerType)
            : base(new ItemInfoValue { name = name, title = name, catalogPath = path, type = typeID, typeID = typeID })
        {
            Data = data ?? string.Empty;
            ContainerType = containerType;
        }

        /// <summary>The workflow map's URI; empty until the workspace has opened in one.</summary>
        public string Data { get; private set; }

        internal void SetData(string mapURI) => Data = mapURI ?? string.Empty;

        public override ProjectItemInfo GetInfo() => new ProjectItemInfo { Name = Name, Type = ContainerType, Path = Path, Data = Data };
    }

    /// <summary>A reality mapping workspace of the project.</summary>
    internal class RealityMappingProjectItem : OrthoMappingProjectItem
    {
        public RealityMappingProjectItem(string name, string path, string data)
            : base(name, path, data, RealityWksItemTypeID, RealityWksContainerTypeID)
        {
        }
    }

    /// <summary>
    /// The project's ortho mapping workspaces (key OrthoMappingWorkspace); the core makes it from the
    /// configuration's project containers.
    /// </summary>
    internal class OrthoMappingProjectItemContainer : ProjectItemContainer<OrthoMappingProjectItem>
    {
        public OrthoMappingProjectItemContainer()
            : this(OrthoMappingProjectItem.OrthoWksContainerTypeID)
        {
        }

        protected OrthoMappingProjectItemContainer(string containerType)
            : base(containerType)
        {
        }

        /// <summary>The workspace item of the path, added to the container; null when no path is given.</summary>
        public override Item CreateItem(string name, string path, string containerType, string data)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            var item = (OrthoMappingProjectItem)CreateItemPrototype(name, path, containerType, data);
            Add(item);
            return item;
        }

        /// <summary>The workspace item of the path (named after its file where no name is given), not yet added.</summary>
        public override Item CreateItemPrototype(string name, string path, string containerType, string data)
        {
            if (string.IsNullOrEmpty(name))
                name = System.IO.Path.GetFileNameWithoutExtension(path?.TrimEnd('\\', '/') ?? string.Empty);
            return NewItem(name, path, data);
        }

        protected virtual OrthoMappingProjectItem NewItem(string name, string path, string data) => new OrthoMappingProjectItem(name, path, data);
    }

    /// <summary>The project's reality mapping workspaces (key RealityMappingWorkspace).</summary>
    internal class RealityMappingProjectItemContainer : OrthoMappingProjectItemContainer
    {
        public RealityMappingProjectItemContainer()
            : base(OrthoMappingProjectItem.RealityWksContainerTypeID)
        {
        }

        protected override OrthoMappingProjectItem NewItem(string name, string path, string data) => new RealityMappingProjectItem(name, path, data);
    }

    /// <summary>A raster product (DEM or orthomosaic) kept in a workspace's products folder.</summary>
    internal class OrthoMappingProductRasterItem : Item, IProductItem
    {
        public OrthoMappingProductRasterItem(string name, string path, string workspacePath, esriOrthoWksItemType wksItemType, IOrthoWksItemInfoInterop wksItemInfo)
            : base(name, path, "RasterDataset")
        {
            WorkspacePath = workspacePath;
            WksItemType = wksItemType;
            WksItemInfo = wksItemInfo;
        }

        public string WorkspacePath { get; }

        public esriOrthoWksItemType WksItemType { get; }

        public IOrthoWksItemInfoInterop WksItemInfo { get; }
    }
}
