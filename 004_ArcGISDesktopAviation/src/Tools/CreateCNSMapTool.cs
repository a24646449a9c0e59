/*
 * Provides a map sketch tool that collects one or two points in a multipoint sketch, asks the
 * airport service to build a CNS polygon around them and stores it as a new feature in the current
 * editing template's layer. HandleMouseUpAsync watches the point count after each left click,
 * writes formatted locations into the embedded CreateCNSVM and calls FinishSketchAsync once enough
 * points exist. OnSketchCompleteAsync then checks the spatial references, calls GenerateCNS and
 * passes the result to OnFinishForIrregularPolygons, which projects it and runs an EditOperation.
 * The _IsOmni flag, which decides whether one or two points are needed, is kept in step with the
 * view model's OptionEnum through a PropertyChanged subscription held between activation and
 * deactivation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Aviation.ViewModels;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Aviation.Tools
{
  internal sealed class CreateCNSMapTool : MapTool
  {
    private static CreateCNSMapTool _this;
    //Sets the active MapViewInternal
    public MapViewInternal ActiveMapViewInternal { get; private set; }
    /// <summary>
    /// True means a single point completes the sketch; false means two points are needed, the
    /// facility first and the threshold second.
    /// </summary>
    private bool _IsOmni = true;
    /// <summary>
    /// XML of the spatial reference of the first sketch point, captured only when that reference
    /// has a vertical coordinate system; it stays empty until such a point is placed.
    /// </summary>
    private string _spatRefXML = string.Empty;
    public CreateCNSMapTool()
    {
      _this = this;
      // Initialize also runs on every activation, so the license check and sketch settings are
      // applied again each time the tool is picked.
      Initialize();
    }

    /// <summary>
    /// Tool initialization
    /// </summary>
    private void Initialize()
    {
      // Without the Airports license the tool gets no embedded control and does not sketch;
      // OnUpdate also keeps it disabled in that case.
      if (AviationModule.IsAirportsLicensed)
      {
        //Sets the ID of the embeddable control shown for this tool.
        ControlID = "esri_Aviation_createcnsembeddablecontrol";
        //States whether the tool is a sketch tool. For most types of sketch tools, OnSketchCompleteAsync must also be overridden.
        IsSketchTool = true;
      }
      else
      {
        ControlID = null;
        IsSketchTool = false;
      }

      //Sets the type of sketch to create. For POINT and MULTIPOINT sketches no rubberband graphics are drawn whereas for LINE, POLYLINE and POLYGON sketches rubberband graphics are drawn. 
      SketchType = SketchGeometryType.Multipoint;
      //Sets the type of sketch used for a sketch tool.
      SketchOutputMode = SketchOutputMode.Map;
      //Sets whether or not the tool uses the editing template selected by the user in the UI. When True the CurrentSketchFeatureLayer property will be set to editing template selected by the user. 
      UsesCurrentTemplate = true;
      // Sets whether or not this maptool has the capability to snap. This property should be set to true in a tools constructor; it must not be set elsewhere.
      UseSnapping = true;
      // This default is replaced in OnToolActivateAsync by the view model's OptionEnum when a view
      // model is present.
      _IsOmni = true;
    }

    /// <summary>
    /// Get the current CNS settings.
    /// </summary>
    public CreateCNSModel CurrentCNSInfo
    {
      get
      {
        // With no CreateCNSVM attached, a new default model is returned on each call, so changes
        // made to it are not kept.
        if (EmbeddableControl is CreateCNSVM vm)
        {
          return vm.CreateCNSModel;
        } 
        else
        {
          return (new CreateCNSModel());
        }
      }
    }
    /// <summary>
    /// Get whether the formatting option is for omni.
    /// </summary>
    public bool IsOmni
    {
      get
      {
        // False when no CreateCNSVM is attached, and the same holds for IsUni.
        return EmbeddableControl is CreateCNSVM vm && vm.IsOmniDirectional;
      }
    }
    /// <summary>
    /// Get whether the formatting option is for Uni.
    /// </summary>
    public bool IsUni
    {
      get
      {
        return EmbeddableControl is CreateCNSVM vm && vm.IsUniDirectional;
      }
    }
    protected override async Task OnToolActivateAsync(bool hasMapViewChanged)
    {
      Initialize();

      // The subscription lets a change of method in the control clear the current sketch; it is
      // removed again in OnToolDeactivateAsync.
      if (EmbeddableControl != null)
      {
        ((EmbeddableControl as CreateCNSVM) as PropertyChangedBase).PropertyChanged += CreateCNSMapTool_PropertyChanged; ;
        if (EmbeddableControl is CreateCNSVM activeVm)
        {
          // _IsOmni is derived from OptionEnum, not from the IsOmniDirectional property that
          // IsOmni reads.
          _IsOmni = activeVm.OptionEnum == esriCNSMethod.OmniDirectional;
        }
      }
      //Calls the base class after performing additional work. Identical to OnToolActivate except this method may be awaited. 
      await base.OnToolActivateAsync(hasMapViewChanged);
    }
    private void CreateCNSMapTool_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Only OptionEnum changes react; ClearSketchAsync is not awaited, so _IsOmni is updated
      // without waiting for the sketch to clear.
      if ((EmbeddableControl as CreateCNSVM) is CreateCNSVM vm && e.PropertyName == "OptionEnum")
      {
        ClearSketchAsync();
        _IsOmni = vm.OptionEnum == esriCNSMethod.OmniDirectional;
      }
    }

    protected override Task OnToolDeactivateAsync(bool hasMapViewChanged)
    {
      // Detaching the handler stops a control from an earlier activation from clearing sketches
      // after the tool is left.
      if (EmbeddableControl != null)
      {
        ((EmbeddableControl as CreateCNSVM) as PropertyChangedBase).PropertyChanged -= CreateCNSMapTool_PropertyChanged; ;
      }
      return base.OnToolDeactivateAsync(hasMapViewChanged);
    }

    protected override void OnUpdate()
    {
      //Sets whether or not this Tool should be enabled and updates the tooltip if it is disabled. 
      base.OnUpdate();

      // When unlicensed, the tool is disabled and given the license tooltip before any template
      // check.
      if (!AviationModule.IsAirportsLicensed)
      {
        Enabled = false;
        Utils.SetUnlicensedTooltip(ID, AviationRes.AirportsLicenseRequired, true);
        return;
      }

      // The tool starts disabled and is enabled only when the current template is a row template
      // whose DefaultToolID is one of the two IDs below.
      Enabled = false;
      var currentTemplate = EditingTemplate.Current as EditingRowTemplate;
      if (currentTemplate == null)
      {
        Enabled = false;
        return;
      }

      if (currentTemplate.DefaultToolID == "esri_Aviation_createcns" ||
          currentTemplate.DefaultToolID == "esri_editing_PushPullTool")
      {
        Enabled = true;
      }
    }

    /// <summary>
    /// Marking a left button release as handled makes the framework call HandleMouseUpAsync for
    /// that click.
    /// </summary>
    protected override void OnToolMouseUp(MapViewMouseButtonEventArgs e)
    {
      if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
      {
        e.Handled = true;
      }
    }

    //Handle the mouse up event in here and use the task to do anything CIM or Knowledge related - note this occurs after the sketch is complete
    protected override async Task HandleMouseUpAsync(MapViewMouseButtonEventArgs e)
    {
      if (e.ChangedButton != System.Windows.Input.MouseButton.Left) return;

      if (EmbeddableControl == null) return;
      var geom = await GetCurrentSketchAsync();

      if (geom != null && geom is Multipoint)
      {
        var multipt = (geom as Multipoint);
        // The first point's spatial reference is captured on every click, whatever the mode.
        if (multipt.PointCount >= 1)
        {
          var pt = multipt.Points.ElementAt(0);
          if (pt.SpatialReference != null && pt.SpatialReference.HasVcs)
          {
            _spatRefXML = pt.SpatialReference.ToXml();
          }
        }
        // In omni mode exactly one point finishes the sketch; any other count clears it so the
        // next click starts a new sketch.
        if (_IsOmni)
        {
          if (multipt.PointCount == 1)
          {
            var pt = multipt.Points.ElementAt(0);
            if (pt.SpatialReference != null && pt.SpatialReference.HasVcs)
            {
              _spatRefXML = pt.SpatialReference.ToXml();
            }
            await FinishSketchAsync();
          }
          else
          {
            await ClearSketchAsync();
          }
        }
        else
        {
          // In uni mode one point fills FacilityLocation, two points fill ThresholdLocation from
          // the second point and finish the sketch, and more clears the sketch.
          var internalModule = AviationModule.MappingInternal;
          if (multipt.PointCount == 1)
          {
            var pt = multipt.Points.ElementAt(0);
            var pPoint = new WKSPoint() { X = pt.X, Y = pt.Y };
            // When there is no active map view with a map URI and spatial reference, the location
            // unit comes from the display unit environment instead of the map.
            if (internalModule == null || internalModule.ActiveMapView?.Map?.URI == null || internalModule.ActiveMapView.SpatialReference == null)
            {
              var unit = GeodesyUtilities.FormatLocation(pPoint, pt.SpatialReference.ToXml(), await ArcGIS.Desktop.Internal.Core.DisplayUnitEnvironment.GetEnvironment.FindLocationUnit(909003, true), false);
              (EmbeddableControl as CreateCNSVM).FacilityLocation = unit;
            }
            else
            {
              var unit = GeodesyUtilities.FormatLocation(pPoint, pt.SpatialReference.ToXml(), await AviationModule.MappingInternal.QueryMapLocationDisplayUnit(internalModule.ActiveMapView.Map.URI, Progressor.None), false);
              (EmbeddableControl as CreateCNSVM).FacilityLocation = unit;
            }
          }
          else if (multipt.PointCount == 2)
          {
            var pt = multipt.Points.ElementAt(1);
            var pPoint = new WKSPoint() { X = pt.X, Y = pt.Y };
            var unit = GeodesyUtilities.FormatLocation(pPoint, pt.SpatialReference.ToXml(), await AviationModule.MappingInternal.QueryMapLocationDisplayUnit(internalModule.ActiveMapView.Map.URI, Progressor.None), false);
            (EmbeddableControl as CreateCNSVM).ThresholdLocation = unit;
            await FinishSketchAsync();
          }
          else
          {
            await ClearSketchAsync();
          }
        }
      }
    }
    /// <summary>
    /// Returns true without editing when there is no current template or layer; otherwise the
    /// result is the outcome of the edit operation.
    /// </summary>
    private async Task<bool> OnFinishForIrregularPolygons(Geometry geometry)
    {
      if (CurrentTemplate != null && CurrentTemplate.Layer != null)
      {
        var targetSpatRef = CurrentTemplate.Layer.GetSpatialReference();
        // The generated polygon is projected into the target layer's spatial reference before it
        // is stored.
        var projectedGeom = GeometryEngine.Instance.Project(geometry, targetSpatRef);

        var currentTemplate = EditingTemplate.Current as EditingRowTemplate;
        Dictionary<string, object> attributes = new Dictionary<string, object>();
        var op = new EditOperation();
        op.Name = @"create Aviation CNS feature";
        var layer = (((currentTemplate as EditingTemplate).MapMember) as ArcGIS.Desktop.Mapping.FeatureLayer);
        var fcDef = layer.GetFeatureClass().GetDefinition();
        var shapeField = fcDef.GetShapeField();

        attributes.Add(shapeField, projectedGeom);

        var cnsInfo = CurrentCNSInfo.CNSMeasurement;

        var layerAttributes = fcDef.GetFields();

        // Field names are upper-cased before they are compared with the constants; CNS_DESCRIP is
        // preferred, and CNS_DESCRIPTION is used only when CNS_DESCRIP is absent. With
        // specification "A" and classification "B" the stored text is "A - B".
        if (layerAttributes.Count(a => a.Name.ToUpper() == CNSSurfaceConstants.CNS_DESCRIP) > 0)
        {
          attributes.Add(CNSSurfaceConstants.CNS_DESCRIP, cnsInfo.Specification + " - " + cnsInfo.Classification);
        }
        else if (layerAttributes.Count(a => a.Name.ToUpper() == CNSSurfaceConstants.CNS_DESCRIPTION) > 0)
        {
          attributes.Add(CNSSurfaceConstants.CNS_DESCRIPTION, cnsInfo.Specification + " - " + cnsInfo.Classification);
        }


        op.Create(currentTemplate.Layer, attributes);
        // The edit is executed on the QueuedTask, and its boolean result is returned to the
        // caller.
        return await QueuedTask.Run(async () => await op.ExecuteAsync());
      }
      return true;
    }
    /// <summary>
    /// Resets the status flags, checks the spatial references, builds the polygon from one or two
    /// points and reports success or failure through the view model; it returns true in every case,
    /// including when an ArgumentException is caught.
    /// </summary>
    protected override async Task<bool> OnSketchCompleteAsync(Geometry geometry)
    {
      try
      {
        bool valid;
        if (geometry != null && geometry is Multipoint)
        {
          (EmbeddableControl as CreateCNSVM).HasFailed = false;
          (EmbeddableControl as CreateCNSVM).HasWarning = false;
          (EmbeddableControl as CreateCNSVM).HasCompleted = false;
          (EmbeddableControl as CreateCNSVM).ShowMissingVCS = false;
          (EmbeddableControl as CreateCNSVM).ShowMapFrameNotPCS = false;
          (EmbeddableControl as CreateCNSVM).ShowLayerNotPCS = false;
          (EmbeddableControl as CreateCNSVM).ShowDifferentCoordinateSystem = false;

          var multipt = geometry as Multipoint;
          var cnsInfo = CurrentCNSInfo.CNSMeasurement;

          // NaN coordinates mark an unset point; in omni mode secondPoint is passed to GenerateCNS
          // still holding NaN values.
          WKSPointZ firstPoint = new WKSPointZ() { X = double.NaN, Y = double.NaN, Z = double.NaN };
          WKSPointZ secondPoint = new WKSPointZ() { X = double.NaN, Y = double.NaN, Z = double.NaN };
          bool createFeature = false;



          valid = true;
          // The sketch is output in map coordinates, so this is the map's spatial reference,
          // compared below with the template layer's.
          var MapSR = geometry.SpatialReference;
          var targetSR = await QueuedTask.Run(() =>
          {
            return CurrentTemplate.Layer.GetSpatialReference();
          });
          // The checks run in order, and only the first failing one raises its flag: both
          // references must have a vertical system, neither may be geographic without being
          // projected, and their names must match.
          if (!MapSR.HasVcs || !targetSR.HasVcs)
          {
            valid = false;
            (EmbeddableControl as CreateCNSVM).ShowMissingVCS = true;
            (EmbeddableControl as CreateCNSVM).HasCompleted = false;
          }
          else if (MapSR.IsGeographic && !MapSR.IsProjected)
          {
            valid = false;
            (EmbeddableControl as CreateCNSVM).ShowMapFrameNotPCS = true;
            (EmbeddableControl as CreateCNSVM).HasCompleted = false;
          }
          else if (targetSR.IsGeographic && !targetSR.IsProjected)
          {
            valid = false;
            (EmbeddableControl as CreateCNSVM).ShowLayerNotPCS = true;
            (EmbeddableControl as CreateCNSVM).HasCompleted = false;
          }
          else if (MapSR.Name != targetSR.Name)
          {
            (EmbeddableControl as CreateCNSVM).ShowDifferentCoordinateSystem = true;
            valid = false;
            (EmbeddableControl as CreateCNSVM).HasCompleted = false;
          }
          else
          {
            valid = true;
          }

          if (valid)
          {
            // Omni mode uses only the first point; uni mode needs at least two points, and with
            // fewer no feature is created.
            if (_IsOmni)
            {
              var pt = multipt.Points.ElementAt(0);
              firstPoint.X = pt.X;
              firstPoint.Y = pt.Y;
              firstPoint.Z = pt.Z;
              createFeature = true;
            }
            else if (!_IsOmni && multipt.PointCount > 1)
            {
              var pt1 = multipt.Points.ElementAt(0);
              firstPoint.X = pt1.X;
              firstPoint.Y = pt1.Y;
              firstPoint.Z = pt1.Z;
              var pt2 = multipt.Points.ElementAt(1);
              secondPoint.X = pt2.X;
              secondPoint.Y = pt2.Y;
              secondPoint.Z = pt2.Z;
              (EmbeddableControl as CreateCNSVM).ShowFacilityLocationWarning = true;

              (EmbeddableControl as CreateCNSVM).ShowThresholdLocationWarning = true;

              createFeature = true;
            }
            if (createFeature)
            {
              string spatRefXML = geometry.SpatialReference.ToXml();
              if (!string.IsNullOrEmpty(_spatRefXML) && !geometry.SpatialReference.HasVcs)
              {
                spatRefXML = _spatRefXML;
              }
              var handlePolygon = await QueuedTask.Run(() =>
              {
                // cnsInfo is passed by reference, so the service can change the measurement
                // values; the returned native handle is zero on failure.
                return AviationModule.AirportService.GenerateCNS(firstPoint, secondPoint, ref cnsInfo, spatRefXML);
              });

              // A zero handle gives a null geometry and sets HasFailed; otherwise the handle is
              // wrapped as a managed Geometry.
              var createGeom = handlePolygon == IntPtr.Zero ? null : ArcGIS.Core.Internal.Interop.CreateGeometryWrapperOnHandle(handlePolygon, true);
              (EmbeddableControl as CreateCNSVM).HasFailed = handlePolygon == IntPtr.Zero ? true : false;
              // HasCompleted reflects whether the edit operation succeeded.
              var editResult =
                await QueuedTask.Run(async () => await OnFinishForIrregularPolygons(createGeom));
              (EmbeddableControl as CreateCNSVM).HasCompleted = editResult;
            }
          }
        }
      }
      catch (ArgumentException)
      {
        //do nothing
      }
      return true;
    }

    /// <summary>
    /// Cancelling clears both location texts so the control shows no stale coordinates.
    /// </summary>
    protected override Task<bool> OnSketchCanceledAsync()
    {
      if (EmbeddableControl is CreateCNSVM)
      {
        (EmbeddableControl as CreateCNSVM).FacilityLocation = "";
        (EmbeddableControl as CreateCNSVM).ThresholdLocation = "";
      }
      return base.OnSketchCanceledAsync();
    }
    protected override void OnToolMouseDown(MapViewMouseButtonEventArgs e)
    {
    }
  }
}
