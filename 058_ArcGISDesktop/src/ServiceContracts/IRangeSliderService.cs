/*
 * Declares a COM interface based on IUnknown for range definitions under a repository id.
 * QueryRangeDefinitions and SetActiveRangeName take several layer paths at once. Default ranges
 * and default slider settings are written as XML, and the slider settings can also be read back as
 * XML.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("F764B820-0C07-4DC1-B5C2-6ECDC88FBE9D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IRangeSliderService
    {
        object[,] QueryRangeDefinitions(int repositoryID, string[] paths);

        void SetActiveRangeName(int repositoryID, string rangeName, string[] paths);

        void SetDefaultRanges(int repositoryID, string layerPath, string rangesXML);

        void SetDefaultSliderSettings(int repositoryID, string mapPath, string sliderSettingsXML);

        string GetDefaultSliderSettings(int repositoryID, string mapPath);
    }
}
