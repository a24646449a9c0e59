/*
 * Bit flags telling which backstage settings changed; the values combine, so 3 means both changed.
 */
using System;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation
{
    [Flags]
    public enum BackStageEventArgFlags
    {
        None                                       = 0,
        DefaultNetworkDataSourcePathChanged        = 1,
        LoxploreSymbologyChanged                   = 2,
    }
}
