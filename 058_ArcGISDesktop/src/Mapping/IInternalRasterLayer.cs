using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Internal interface for the raster layer.
  /// </summary>
  public interface IInternalRasterLayer : IInternalBasicRasterLayer
  {
    /// <summary>
    /// Test if this raster layer is a function raster layer.
    /// </summary>
    bool IsFunctionRasterLayer { get; }

    /// <summary>
    /// Test if there are function templates.
    /// </summary>
    bool HasFunctionTemplates { get; }

    /// <summary>
    /// Returns the Selection set of the raster layer.
    /// </summary>
    /// <returns>List of selected OIDs</returns>
    Task<long[]> GetRasterAttributeTableSelectionAsync();

    /// <summary>
    /// Sets the Selection set of the raster layer.
    /// </summary>
    /// <param name="oids">The list OID's to be set as the raster layer's selection set.</param>
    /// <returns>Task.</returns>
    Task SetRasterAttributeTableSelectionAsync(long[] oids);

    /// <summary>
    /// Asynchronously queries the raster function information of the raster layer.
    /// </summary>
    /// <returns>The task containing the json string of the raster function information.</returns>
    Task<string> QueryRasterFunctionInfosAsync();

    /// <summary>
    /// Perform a line-of-sight analysis between the specified observer and target points for the raster layer.
    /// </summary>
    /// <param name="lineOfSightParamsInternal">The parameters for the line-of-sight analysis.</param>
    /// <returns>The results of the line-of-sight analysis.</returns>
    LineOfSightResultInternal GetLineOfSightInternal(LineOfSightParamsInternal lineOfSightParamsInternal);

    /// <summary>
    /// Densify the input geometry with the specified step size for the raster layer surface.
    /// </summary>
    /// <param name="geometry">The geometry to be interpolated.</param>
    /// <param name="stepSize">The step size.</param>
    /// <returns>The results from interpolating the geometry based on the specified step size.</returns>
    Geometry InterpolateShape(Geometry geometry, double stepSize);

    /// <summary>
    /// Densify the multipart vertices with the raster surface.
    /// </summary>
    /// <param name="multipart">The multipart to be surface interpolated on the vertices.</param>
    /// <returns>The results from interpolating the multipart vertices.</returns>
    Geometry InterpolateShapeVertices(Multipart multipart);

    /// <summary>
    /// Measures the surface length of the native units for the raster layer based on the input multipart and step size.
    /// </summary>
    /// <param name="multipart">The multipart object to compute the length on.</param>
    /// <param name="stepSize">The step size.</param>
    /// <returns>The surface length of the multipart based on the specified step size.</returns>
    double QuerySurfaceLength(Multipart multipart, double stepSize);

    /// <summary>
    /// Query the surface information(Elevation, Slope, Aspect) for raster layer.
    /// </summary>
    /// <param name="point">Input point</param>
    /// <param name="elevation">Output of the elevation value in double type</param>
    /// <param name="slopeRadians">Output of the slope in degrees value in double type</param>
    /// <param name="slopePercent">Output of the slope in percent value in double type</param>
    /// <param name="aspectRadians">Output of the aspect value in radians with double type</param>
    void GetSurfaceValues(MapPoint point, out double elevation, out double slopeRadians, out double slopePercent, out double aspectRadians);
  }
}
