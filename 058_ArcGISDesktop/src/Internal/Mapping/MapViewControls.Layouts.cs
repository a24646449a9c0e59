/*
 * Records the exploratory analysis settings handed to the view so that a layout can read them back
 * through GetExploratoryAnalysisProps. Each Record method writes its arguments into the one shared
 * _analysisProps value and returns MapViewer. Colors pass through Put, which turns CIM colors into
 * the engine's float channels. Values only accumulate: a later call overwrites just the channels
 * it sets, and nothing here resets the whole set. RangePlaying is a constant false.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewControls
  {
    /// <summary>
    /// Whether the view's range slider is playing through its range (the layout holds back a map frame's update
    /// meanwhile, as during time playback). The range slider here steps its range by hand and has no playback, so
    /// it never plays.
    /// </summary>
    public bool RangePlaying => false;

    /// <summary>
    /// Shared by every Record method below; each call updates only its own fields, so values from
    /// earlier calls stay until they are overwritten.
    /// </summary>
    private esriBGLExploratoryAnalysisProps _analysisProps;

    /// <summary>
    /// The exploratory analysis colors and line of sight options the view was given (a layout's export and print draw
    /// a map frame's analyses with them). No engine call reads them back, so the view keeps what its setters handed on
    /// (colors as fractions of one, as the engine's float colors).
    /// </summary>
    public esriBGLExploratoryAnalysisProps GetExploratoryAnalysisProps() => _analysisProps;

    /// <summary>
    /// Converts one CIM color into four channels from 0 to 1: R, G and B are divided by 255 and
    /// Alpha (a percentage) by 100, so R 255, G 128, B 0 and Alpha 50 give 1, about 0.502, 0 and
    /// 0.5.
    /// </summary>
    private static void Put(CIMColor color, ref float r, ref float g, ref float b, ref float a)
    {
      // A null color leaves the four targets untouched, keeping whatever an earlier call stored.
      if (color == null)
        return;
      // An RGB color supplies its R, G and B; any other kind of color supplies its first three
      // Values, with a missing value counting as 0.
      var rgb = color as CIMRGBColor;
      var values = color.Values ?? new double[0];
      r = (float)((rgb?.R ?? (values.Length > 0 ? values[0] : 0)) / 255.0);
      g = (float)((rgb?.G ?? (values.Length > 1 ? values[1] : 0)) / 255.0);
      b = (float)((rgb?.B ?? (values.Length > 2 ? values[2] : 0)) / 255.0);
      a = (float)(color.Alpha / 100.0);
    }

    private IMapViewer RecordColors(ExploratoryAnalysisType type, CIMColor visible, CIMColor notVisible, CIMColor outOfRange, CIMColor multipleCoverage, CIMColor wireframe)
    {
      // p refers to the field itself, so every Put through it lands in the stored props.
      ref var p = ref _analysisProps;
      // Each kind takes only the colors it has fields for: viewshed ignores outOfRange, line of
      // sight ignores multipleCoverage, threat dome ignores both, and any other type records
      // nothing.
      switch (type)
      {
        case ExploratoryAnalysisType.Viewshed:
          Put(visible, ref p.viewshedVisColorR, ref p.viewshedVisColorG, ref p.viewshedVisColorB, ref p.viewshedVisColorA);
          Put(notVisible, ref p.viewshedNotVisColorR, ref p.viewshedNotVisColorG, ref p.viewshedNotVisColorB, ref p.viewshedNotVisColorA);
          Put(multipleCoverage, ref p.viewshedMultiCovColorR, ref p.viewshedMultiCovColorG, ref p.viewshedMultiCovColorB, ref p.viewshedMultiCovColorA);
          Put(wireframe, ref p.viewshedWireframeColorR, ref p.viewshedWireframeColorG, ref p.viewshedWireframeColorB, ref p.viewshedWireframeColorA);
          break;
        case ExploratoryAnalysisType.LineOfSight:
          Put(visible, ref p.lineOfSightVisColorR, ref p.lineOfSightVisColorG, ref p.lineOfSightVisColorB, ref p.lineOfSightVisColorA);
          Put(notVisible, ref p.lineOfSightNotVisColorR, ref p.lineOfSightNotVisColorG, ref p.lineOfSightNotVisColorB, ref p.lineOfSightNotVisColorA);
          Put(outOfRange, ref p.lineOfSightOutOfRangeColorR, ref p.lineOfSightOutOfRangeColorG, ref p.lineOfSightOutOfRangeColorB, ref p.lineOfSightOutOfRangeColorA);
          Put(wireframe, ref p.lineOfSightWireframeColorR, ref p.lineOfSightWireframeColorG, ref p.lineOfSightWireframeColorB, ref p.lineOfSightWireframeColorA);
          break;
        case ExploratoryAnalysisType.ThreatDome:
          Put(visible, ref p.threatDomeVisColorR, ref p.threatDomeVisColorG, ref p.threatDomeVisColorB, ref p.threatDomeVisColorA);
          Put(notVisible, ref p.threatDomeNotVisColorR, ref p.threatDomeNotVisColorG, ref p.threatDomeNotVisColorB, ref p.threatDomeNotVisColorA);
          Put(wireframe, ref p.threatDomeWireframeColorR, ref p.threatDomeWireframeColorG, ref p.threatDomeWireframeColorB, ref p.threatDomeWireframeColorA);
          break;
      }
      // Returning the viewer lets the caller carry on with it after recording; it may be null when
      // no viewer is set.
      return MapViewer;
    }

    private IMapViewer RecordLineOfSight(double width, bool forceMaxDistance)
    {
      // The width and the max distance flag are stored as given, with no range check.
      _analysisProps.dLineOfSightLineWidth = width;
      _analysisProps.bLineOfSightMaxDistance = forceMaxDistance;
      return MapViewer;
    }

    private IMapViewer RecordLineOfSightMarkers(bool enable, esriUnits unit)
    {
      _analysisProps.bLineOfSightInViewDistance = enable;
      _analysisProps.eLineOfSightInViewDistanceUnit = unit;
      return MapViewer;
    }

    /// <summary>
    /// Put skips null arguments, so either of the two slice colors can be updated alone.
    /// </summary>
    private IMapViewer RecordSliceColors(CIMColor wireframe, CIMColor construction)
    {
      ref var p = ref _analysisProps;
      Put(wireframe, ref p.sliceWireframeColorR, ref p.sliceWireframeColorG, ref p.sliceWireframeColorB, ref p.sliceWireframeColorA);
      Put(construction, ref p.sliceConstructionColorR, ref p.sliceConstructionColorG, ref p.sliceConstructionColorB, ref p.sliceConstructionColorA);
      return MapViewer;
    }

    private IMapViewer RecordSliceCutColor(CIMColor color)
    {
      ref var p = ref _analysisProps;
      Put(color, ref p.sliceCutOutlineColorR, ref p.sliceCutOutlineColorG, ref p.sliceCutOutlineColorB, ref p.sliceCutOutlineColorA);
      return MapViewer;
    }

    private IMapViewer RecordCutAndFillColors(CIMColor wireframe, CIMColor wireframeFill)
    {
      ref var p = ref _analysisProps;
      Put(wireframe, ref p.cutFillWireframeColorR, ref p.cutFillWireframeColorG, ref p.cutFillWireframeColorB, ref p.cutFillWireframeColorA);
      Put(wireframeFill, ref p.cutFillWireframeFillColorR, ref p.cutFillWireframeFillColorG, ref p.cutFillWireframeFillColorB, ref p.cutFillWireframeFillColorA);
      return MapViewer;
    }

    /// <summary>
    /// The cut and fill volume colors are kept in their own fields, apart from the wireframe colors
    /// recorded above.
    /// </summary>
    private IMapViewer RecordCutAndFillVolumeColors(CIMColor cut, CIMColor fill)
    {
      ref var p = ref _analysisProps;
      Put(cut, ref p.cutFillCutColorR, ref p.cutFillCutColorG, ref p.cutFillCutColorB, ref p.cutFillCutColorA);
      Put(fill, ref p.cutFillFillColorR, ref p.cutFillFillColorG, ref p.cutFillFillColorB, ref p.cutFillFillColorA);
      return MapViewer;
    }
  }
}
