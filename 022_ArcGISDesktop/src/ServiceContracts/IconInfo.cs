/*
 * Carries icon names and native icon handles for three sizes to UpdateCategoryIcons in sequential
 * layout. The handles cross as raw pointer-sized values.
 */
using System.Runtime.InteropServices;
namespace ServiceContracts
{
    [ComVisible(true)]
    internal struct IconInfo
    {
        [MarshalAs(UnmanagedType.BStr)] public string  smallIconName;
        public nint hSmallIcon;
        [MarshalAs(UnmanagedType.BStr)] public string  mediumIconName;
        public nint hMediumIcon;
        [MarshalAs(UnmanagedType.BStr)] public string  largeIconName;
        public nint hLargeIcon;
    };
}
