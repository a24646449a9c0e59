using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// What the sharing engine saves to a file (layer, map, layout, report file): the layers or
    /// element by their paths, and the file's name and folder.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct LayerShareInfo
    {
        public int repositoryID;
        public int layerCount;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool createMAPX;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] layerPaths;
        [MarshalAs(UnmanagedType.BStr)]
        public string activeMapPath;
        [MarshalAs(UnmanagedType.BStr)]
        public string name;
        [MarshalAs(UnmanagedType.BStr)]
        public string onPremisePath;
    }
}
