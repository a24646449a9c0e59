/*
 * Declares a COM interface that reads summary information from a LAS dataset definition handle.
 * Extent and spatial reference come back as native handles. Point, file and surface-constraint
 * counts come back as ints, along with a relative-path flag and two statistics flags.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal;

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("A6575D03-2BC0-4FC0-9A35-4BCF1DB3D0CB")]
internal interface ILasDatasetDefinitionIOP
{

    IntPtr LasDatasetDefinition_GetExtent(IntPtr datasetDefinitionHandle);
    IntPtr LasDatasetDefinition_GetSpatialReference(IntPtr datasetDefinitionHandle);
    int LasDatasetDefinition_GetPointCount(IntPtr lasDatasetDefinitionHandle);
    int LasDatasetDefinition_GetFileCount(IntPtr lasDatasetDefinitionHandle);
    int LasDatasetDefinition_GetSurfaceConstraintCount(IntPtr lasDatasetDefinitionHandle);
    bool LasDatasetDefinition_UsesRelativePath(IntPtr lasDatasetDefinitionHandle);
    void LasDatasetDefinition_GetStatistics(IntPtr lasDatasetDefinitionHandle,
        out bool pHasStatistics,
        out bool pNeedsUpdateStatistics);
}
