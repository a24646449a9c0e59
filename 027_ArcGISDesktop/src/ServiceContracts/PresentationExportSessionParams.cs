/*
 * Lays out export session settings for native marshaling: the presentation URI and the page ranges
 * as BSTRs, and the page range option as a 4-byte integer.
 */
using System;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Mapping;

namespace ServiceContracts 
{
    public struct PresentationExportSessionParams
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string    PresentationURI;                   
        [MarshalAs(UnmanagedType.I4)]
        public ExportPageOptions                PageRangeOption;
        [MarshalAs(UnmanagedType.BStr)]
        public string    SelectedPageRanges;                

        public PresentationExportSessionParams ()
        {
            PresentationURI               = String.Empty;
            // Both strings start empty rather than null, and the option starts at the enum's zero
            // value.
            PageRangeOption               = 0;
            SelectedPageRanges            = String.Empty;
        }
    };
}
