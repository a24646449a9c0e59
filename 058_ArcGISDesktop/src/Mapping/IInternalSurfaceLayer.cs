using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping.Events;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Interface represents a Surface SymbologyRenderedLayer and the HasGraduatedColorsRenderer 
  /// interface. A layer of Surface data source type will implement this interface.
  /// </summary>
  public interface IInternalSurfaceLayer
  {
    #region Tin Renderers

    /// <summary>
    /// The collection of tin renderers in this surface layer.
    /// </summary>
    IReadOnlyList<CIMTinRenderer> Renderers { get; }

    /// <summary>
    /// Adds or updates tin renderer by target type.
    /// </summary>
    /// <param name="renderer">The tin renderer to add or update.</param>
    /// <param name="shouldRedrawMap">Whether the map should redraw after renderer change</param>
    /// <param name="updateHint">May provide additional rendering information to avoid full layer rendering (e.g. only colors changed)</param>
    /// <remarks>
    /// <para>If a renderer with the same type already exists then it will be replaced</para>
    /// <para>If a renderer with a different type already exists then both will be retained</para>
    /// </remarks>
    void AddOrUpdateRendererByTargetType(CIMTinRenderer renderer, bool shouldRedrawMap = true, eLayerUpdateHint updateHint = eLayerUpdateHint.LayerUpdateHintOther);

    /// <summary>
    /// The array of tin renderers (unmodified CIMTinRenderers in (de)serialized string form).
    /// </summary>
    /// <remarks>This is used to transmit the entire surface layer unmodified as it passes through layersource.</remarks>    
    IReadOnlyList<ICIMPayload> UnmodifiedRenderers { get; }
    #endregion

    /// <summary>
    /// Gets a bool indicating whether the resolution should be shown.
    /// </summary>
    Task<bool> GetShowResolutionAsync();

    /// <summary>
    /// Called by server when layer renderer changes.
    /// </summary>
    void OnLayerRenderersChanged(ICIMPayload[] updatedRenderersSerialized);

    /// <summary>
    /// Computes the intervisibility between the specified observer and target points for the surface layer.
    /// </summary>
    /// <param name="lineOfSightParamsInternal">The parameters for the line-of-sight analysis.</param>
    /// <returns>The results of the line-of-sight analysis.</returns>
    LineOfSightResultInternal GetLineOfSightInternal(LineOfSightParamsInternal lineOfSightParamsInternal);

    /// <summary>
    /// Densify the input geometry with the specified surface interpolation method and step size for the surface layer.
    /// </summary>
    /// <param name="geometry">The geometry to be interpolated.</param>
    /// <param name="interpolationMethod">The interpolation method.</param>
    /// <param name="stepSize">The step size.</param>
    /// <param name="profileWeedTolerance">The length tolerance used when constructing a profile.</param>
    /// <returns>The results from interpolating the geometry based on the specified surface interpolation method and step size.</returns>
    Geometry InterpolateShape(Geometry geometry, SurfaceInterpolationMethod interpolationMethod, double stepSize, double profileWeedTolerance);

    /// <summary>
    /// Densify the multipart vertices with the specified surface interpolation method for the surface layer.
    /// </summary>
    /// <param name="multipart">The multipart to be surface interpolated on the vertices.</param>
    /// <param name="interpolationMethod">The interpolation method.</param>
    /// <returns>The results from interpolating the multipart vertices based on the specified surface interpolation method.</returns>
    Geometry InterpolateShapeVertices(Multipart multipart, SurfaceInterpolationMethod interpolationMethod);

    /// <summary>
    /// Measures the surface length of the native units for the surface layer based on the input multipart, the specified surface interpolation method, and step size.
    /// </summary>
    /// <param name="multipart">The multipart object to compute the length on.</param>
    /// <param name="interpolationMethod">The interpolation method.</param>
    /// <param name="stepSize">The step size.</param>
    /// <param name="profileWeedTolerance">The length tolerance used when constructing a profile.</param>
    /// <returns>The surface length of the multipart based on the specified surface interpolation method and step size.</returns>
    double QuerySurfaceLength(Multipart multipart, SurfaceInterpolationMethod interpolationMethod, double stepSize, double profileWeedTolerance);

    /// <summary>
    /// Query the surface information(Elevation, Slope, Aspect) for surface layer.
    /// </summary>
    /// <param name="point">Input point</param>
    /// <param name="elevation">Output of the elevation value in double type</param>
    /// <param name="slopeRadians">Output of the slope in degrees value in double type</param>
    /// <param name="slopePercent">Output of the slope in percent value in double type</param>
    /// <param name="aspectRadians">Output of the aspect value in radians with double type</param>
    void GetSurfaceValues(MapPoint point, out double elevation, out double slopeRadians, out double slopePercent, out double aspectRadians);
  }

}
