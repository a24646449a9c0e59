/*
 * Describes one category for the Indoors service. It holds the id and name, the same three-size
 * icon names and handles as IconInfo, and the layer and service URLs the category targets. It also
 * holds filter, search and suggestion settings, and the names of the fields that supply facility,
 * level and work-order attributes. It is passed In-only by ref to AddDefaultCategories,
 * AddCategory and UpdateCategoryFieldMappings. Sequential layout makes field order the native
 * layout, so no field can be reordered or inserted unless the native struct changes too.
 */
using System.Runtime.InteropServices;
namespace ServiceContracts
{
    [ComVisible(true)]
    internal struct IndoorsCategoryInfo
    {
        [MarshalAs(UnmanagedType.BStr)] public string id;
        [MarshalAs(UnmanagedType.BStr)] public string name;
        [MarshalAs(UnmanagedType.BStr)] public string smallIconName;
        public nint hSmallIcon;
        [MarshalAs(UnmanagedType.BStr)] public string mediumIconName;
        public nint hMediumIcon;
        [MarshalAs(UnmanagedType.BStr)] public string largeIconName;
        public nint hLargeIcon;
        [MarshalAs(UnmanagedType.BStr)] public string layerUri;
        [MarshalAs(UnmanagedType.BStr)] public string featureServiceLayerUrl;
        [MarshalAs(UnmanagedType.BStr)] public string mapServiceLayerUrl;
        public int mapServiceLayerId;
        [MarshalAs(UnmanagedType.BStr)] public string filterExpression;
        [MarshalAs(UnmanagedType.BStr)] public string suggestionTemplate;
        /// <summary>
        /// This is the struct's only array field, and it is marshaled as a SAFEARRAY of BSTR.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] public string[] searchFields;
        [MarshalAs(UnmanagedType.BStr)] public string uniqueIdFieldName;
        [MarshalAs(UnmanagedType.BStr)] public string displayFieldName;
        [MarshalAs(UnmanagedType.BStr)] public string subtitleFieldName;
        [MarshalAs(UnmanagedType.BStr)] public string facilityIdFieldName;
        [MarshalAs(UnmanagedType.BStr)] public string facilityNameFieldName;
        [MarshalAs(UnmanagedType.BStr)] public string levelIdFieldName;
        [MarshalAs(UnmanagedType.BStr)] public string levelNameFieldName;
        [MarshalAs(UnmanagedType.BStr)] public string levelNumberFieldName;
        [MarshalAs(UnmanagedType.BStr)] public string verticalOrderFieldName;
        [MarshalAs(UnmanagedType.BStr)] public string workOrderIdFieldName;
        [MarshalAs(UnmanagedType.BStr)] public string workOrderTitleFieldName;
        [MarshalAs(UnmanagedType.BStr)] public string workOrderPriorityFieldName;
        [MarshalAs(UnmanagedType.BStr)] public string workOrderStatusFieldName;
        [MarshalAs(UnmanagedType.BStr)] public string workOrderCreatedOnFieldName;
        [MarshalAs(UnmanagedType.BStr)] public string workOrderCreatedByFieldName;
        [MarshalAs(UnmanagedType.BStr)] public string workOrderAssignedToFieldName;
        /// <summary>
        /// UnmanagedType.Bool makes this a 4-byte Win32 BOOL, not a one-byte value.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)] public bool disconnected;
    };
}
