/*
 * Holds one catalog dataset item as a set of values handed across the interop boundary through
 * ICatalogDatasetItemInterop. The constructor copies all twelve arguments into private fields, and
 * each getter returns one of them unchanged. No shown member alters a field after construction.
 * Nothing here validates or converts input, so null or empty strings and out-of-range numbers pass
 * through exactly as given.
 */
using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Portal;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Interops
{
    class CatalogDatasetItemInterop : ICatalogDatasetItemInterop
    {
        long _objectID;
        string _itemName;
        string _itemSource;
        mitaDorType _itemShapeType;
        CatalogDatasetItemType _itemType;
        D2MOutputItemType _d2mOutputItemType;
        D2MCDShareLocation _d2mCDShareLocation;
        DateTime _itemDate;
        /// <summary>
        /// The extent stays an XML string; it is stored and returned as is, never parsed here.
        /// </summary>
        string _extentXML;
        string _reportPath;
        int _drawOrder;
        PortalAccess _portalAccess;

        /// <summary>
        /// Parameters map one-to-one onto the fields in declaration order, so swapping two
        /// same-typed arguments (such as the name and source strings) compiles but silently
        /// exchanges their values.
        /// </summary>
        public CatalogDatasetItemInterop(long objectID,
                                                string itemName,
                                                string itemSource,
                                                mitaDorType itemShapeType,
                                                CatalogDatasetItemType itemType,
                                                D2MOutputItemType d2mOutputItemType,
                                                D2MCDShareLocation d2MCDShareLocation,
                                                DateTime itemDate,
                                                string extentXML,
                                                string reportPath,
                                                int drawOrder,
                                                PortalAccess portalAccess)
        {
            _objectID = objectID;
            _itemName = itemName;
            _itemSource = itemSource;
            _itemShapeType = itemShapeType;
            _itemType = itemType;
            _d2mOutputItemType = d2mOutputItemType;
            _d2mCDShareLocation = d2MCDShareLocation;
            _itemDate = itemDate;
            _extentXML = extentXML;
            _reportPath = reportPath;
            _drawOrder = drawOrder;
            _portalAccess = portalAccess;
        }

        public long GetObjectID()
        {
            return _objectID;
        }

        /// <summary>
        /// BStr marshals the returned string as a COM BSTR for unmanaged callers; every string
        /// getter in this class carries the same attribute.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetItemName()
        {
            return _itemName;
        }
        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetItemSource()
        {
            return _itemSource;
        }

        /// <summary>
        /// I4 marshals the enum as a 4-byte signed integer, so the unmanaged side receives its
        /// numeric value; each enum getter here uses it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I4)]
        public mitaDorType GetItemShapeType()
        {
            return _itemShapeType;
        }

        [return: MarshalAs(UnmanagedType.I4)]
        public CatalogDatasetItemType GetItemType()
        {
            return _itemType;
        }

        [return: MarshalAs(UnmanagedType.I4)]
        public D2MOutputItemType GetD2MOutputItemType()
        {
            return _d2mOutputItemType;
        }

        [return: MarshalAs(UnmanagedType.I4)]
        public D2MCDShareLocation GetD2MCDShareLocation()
        {
            return _d2mCDShareLocation;
        }

        /// <summary>
        /// No MarshalAs attribute here, so the default interop marshaling for DateTime applies.
        /// </summary>
        public DateTime GetItemDate()
        {
            return _itemDate;
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetItemExtentXML()
        {
            return _extentXML;
        }

        [return: MarshalAs(UnmanagedType.BStr)]
        public string GetItemReportPath()
        {
            return _reportPath;
        }

        /// <summary>
        /// The int and long getters need no attribute because they marshal as 4- and 8-byte
        /// integers by default.
        /// </summary>
        public int GetDrawOrder()
        {
            return _drawOrder;
        }

        [return: MarshalAs(UnmanagedType.I4)]
        public PortalAccess GetPortalAccess()
        {
            return _portalAccess;
        }
    }
}
