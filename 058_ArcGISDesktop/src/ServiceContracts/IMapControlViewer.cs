/*
 * Declares a COM interface based on IUnknown for a map control viewer. LoadContent takes an
 * IMapControlContentInterop describing what to load, and a target project id can be set and read.
 * The loaded map can be saved to a path or read back as XML.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("32BCAB3A-8ACB-4965-9909-A363D7F800B1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IMapControlViewer
    {
        void LoadContent(IMapControlContentInterop viewProperties);

        void SetTargetProject(int targetProjectId);

        int GetTargetProject();

        void SaveMapAsMapXFile(string mapXPath);

        int[] GetLoadedMapAndLayers(int projectId, string mapUri, out string mapXml, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] layersXml);

        void SetViewersBeingDestroyed();
    }
}
