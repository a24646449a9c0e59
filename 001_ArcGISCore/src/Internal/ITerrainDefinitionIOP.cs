/*
 * Declares a COM interface for querying a terrain dataset definition through native handles.
 * Extent and spatial reference come back as further handles, and pyramid settings come back as
 * ints and doubles. Feature class names come back as a string array, for which the call also takes
 * a workspace handle.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("4D610BEA-6778-4A1A-A1C0-08C27A333E9A")]
  internal interface ITerrainDefinitionIOP
  {
    IntPtr TerrainDefinition_GetExtent(IntPtr datasetDefinitionHandle);
    IntPtr TerrainDefinition_GetSpatialReference(IntPtr datasetDefinitionHandle);
    int TerrainDefinition_GetPyramidType(IntPtr terrainDefinitionHandle);
    void TerrainDefinition_GetPyramidWindowSizeProps(IntPtr terrainDefinitionHandle, out int method, out double zThreshold,
       out int zThresholdStrategy);
    double TerrainDefinition_GetTileSize(IntPtr terrainDefinitionHandle);
    string[] TerrainDefinition_GetFeatureClassNames(IntPtr terrainDefinitionHandle, IntPtr workspaceHandle);
  }
}
