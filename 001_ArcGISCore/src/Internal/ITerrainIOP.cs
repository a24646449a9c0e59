/*
 * Declares a COM interface for reading terrain dataset properties through a native terrain handle.
 * Data source and pyramid level details come back as separate out arrays together with a count,
 * while state and tile layout each come back from one call as several out values.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [ComImport, EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("466D23B3-8DA7-491B-8F55-97EDB16CD67F")]
  internal interface ITerrainIOP
  {
    int Terrain_GetDataSourceCount(IntPtr terrainHandle);
    /// <summary>
    /// Each data source property, such as its name, height field, surface type and resolution
    /// bounds, arrives in its own out array. A wrapper therefore assembles one data source from
    /// elements taken across these arrays.
    /// </summary>
    void Terrain_GetDataSourceInfo(IntPtr terrainHandle, out int dataSourceCount, out int[] ids,
       out string[] arrayOfDataSourceNames, out string[] arrayOfHeightFields, out int[] arrayOfGroupIds,
       out int[] arrayOfSurfaceTypes, out bool[] arrayOfIsEmbedded, out bool[] arrayOfIsAnchored,
       out bool[] arrayOfIsOverviews, out double[] arrayOfResolutionLowerBounds, out double[] arrayOfResolutionUpperBounds);
    /// <summary>
    /// The point count is declared as a double rather than an integer type.
    /// </summary>
    double Terrain_GetPointCount(IntPtr terrainhandle);
    int Terrain_GetPyramidLevelCount(IntPtr terrainhandle);
    /// <summary>
    /// Pyramid level ids, resolutions and max scales arrive as three arrays next to
    /// pyramidLevelCount.
    /// </summary>
    void Terrain_GetPyramidLevelInfo(IntPtr terrainHandle, out int pyramidLevelCount, out int[] arrayOfIds,
       out double[] arrayOfResolutions, out int[] arrayOfMaxScales);
    IntPtr Terrain_GetFeatureDataset(IntPtr terrainhandle);
    bool Terrain_UseConstrainedDelaunay(IntPtr terrainhandle);
    void Terrain_GetState(IntPtr terrainhandle, out bool isDirty, out bool isValid);
    void Terrain_QueryTileInfo(IntPtr terrainHandle, out double tileSize, out int rowCount, out int columnCount);
  }
}
