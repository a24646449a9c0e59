/*
 * Describes one group in the sequential layout read by AddGroup, AddDefaultCategories and
 * GroupCategories: its id, its name, and three icon names with their native handles.
 */
using System.Runtime.InteropServices;
namespace ServiceContracts
{
    [ComVisible(true)]
    internal struct IndoorsGroupInfo
    {
        [MarshalAs(UnmanagedType.BStr)] public string id;
        [MarshalAs(UnmanagedType.BStr)] public string name;
        [MarshalAs(UnmanagedType.BStr)] public string smallIconName;
        public nint hSmallIcon;
        [MarshalAs(UnmanagedType.BStr)] public string mediumIconName;
        public nint hMediumIcon;
        [MarshalAs(UnmanagedType.BStr)] public string largeIconName;
        public nint hLargeIcon;
    };
}
