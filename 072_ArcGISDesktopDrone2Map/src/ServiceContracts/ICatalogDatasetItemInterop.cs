using System;
using System.Runtime.InteropServices;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Portal;

namespace ServiceContracts
{
    /// <summary>
    /// This object represents what the Catalog Dataset interface can use - it is a data
    /// model, an object that the catalog dashboard can display and manage. The fields are fairly common
    /// things that most users would want to see, like a title, type, size, date, attributes, etc.
    /// </summary>
    [ComImport]
    [Guid("B15AFFBB-001E-4020-BFA4-0AF5B5BBDF14")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    internal interface ICatalogDatasetItemInterop
    {
        /// <summary>
        /// The current object ID... this allows the catalog dashboard to identify each
        /// item uniquely on the datagrid.
        /// </summary>
        /// <returns></returns>
        Int64 GetObjectID();

        /// <summary>
        /// Application independent name of the dataset.
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetItemName();

        /// <summary>
        /// Source of this item: Project, Shared Data, Portal, etc
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetItemSource();

        /// <summary>
        /// The shape type, which could be used to generate extents, an esri enum
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.I4)]
        mitaDorType GetItemShapeType();

        /// <summary>
        /// Our own generic system of categorizing the types, see the enum
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.I4)]
        CatalogDatasetItemType GetItemType();

        /// <summary>
        /// Will return an enum that defines this item as an item within our workload
        /// definition of what an item can be: such as a Control (GCP) or MapNotes..
        /// </summary>
        /// <returns></returns>
        [return : MarshalAs(UnmanagedType.I4)]
        D2MOutputItemType GetD2MOutputItemType();

        /// <summary>
        /// For D2M items, we can identify the location of the item using this property.
        /// If the item is not a D2M output type, then this will return NotKnown
        /// </summary>
        /// <returns></returns>
        [return : MarshalAs(UnmanagedType.I4)]
        D2MCDShareLocation GetD2MCDShareLocation();

        /// <summary>
        /// Return date/time of the item.
        /// </summary>
        /// <returns></returns>
        DateTime GetItemDate();
        
        /// <summary>
        /// Return the extent of this item as a well-known-text (WKT) string.
        /// Note: WKT strings are in parenthesis with matching parenthesis to 
        /// properly separate extent coordinates from subsequent fields/data.
        /// </summary>
        /// <returns></returns>
        [return:MarshalAs(UnmanagedType.BStr)]
        string GetItemExtentXML();


        /// <summary>
        /// Return the path of compliance report items that should be associated with this particular item
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetItemReportPath();

        /// <summary>
        /// Return the draw order for this item (-1 is invalid)
        /// </summary>
        /// <returns></returns>
        int GetDrawOrder();

        /// <summary>
        /// Returns the portal Access for a portal item, or public if private item... .. use
        /// item.PortalItemID to check to type PortalItemTypeEnum.PortalItem
        /// </summary>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.I4)]
        PortalAccess GetPortalAccess();
    }
}
