using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Core.Internal.CIM;
using ServiceContracts;
using PresentationUtils = ArcGIS.Desktop.Internal.Presentations.PresentationUtils;
using ArcGIS.Desktop.Mapping.Events;
using CIMPresentationPage = ArcGIS.Core.CIM.CIMPresentationPage;

namespace ArcGIS.Desktop.Presentations
{
  /// <summary>
  /// Represents a single page inside a <see cref="Presentation"/> that contains a map (<see cref="ArcGIS.Desktop.Mapping.Map "/> or <see cref="ArcGIS.Desktop.Mapping.Scene "/>).
  /// </summary>
  /// <remarks>
  /// When a <see cref="Presentation"/> is present, the <see cref="MapProjectItem"/> are no longer seen whether in the Project pane or in the <see cref="Project"/> object.
  /// Only <see cref="MapPresentationPage"/> instances are visible.
  /// </remarks>
  public sealed partial class MapPresentationPage : PresentationPage
  {
    private class LayerVisInfo
    {
        public string LayerURI { get; set; }
        public int LayerID { get; set; }
        /// <summary>
        /// the visibility of layer will be affected by its parent layer too
        /// </summary>
        public bool VisibilityOverride { get; set; } = true;
    }
    /// <summary>
    /// Gets a boolean indicating whether the map view is showing the page layout or whether it is showing the map content.
    /// </summary>
    /// <remarks>
    ///  A value of True means the page layout is shown and changes to the page layout are allowed.
    ///  A value of False means the map content is shown and map navigation changes are allowed.
    ///  This property only reflects the selected page.
    ///  Use the <see cref="SetIsActivated"/> method to set the activated state asynchronously.
    /// </remarks>
    public bool IsActivated
    {
        get
        {
            var vm = PresentationsModule.ActiveVM;
            // The value is false unless this page is the active, initialized map page of the
            // active view model.
            if (vm?.ActivePage != this || !vm.IsInitialized || !vm.IsMapPage)
                return false;
            return !vm.IsPageNavigationMode;
        }
    }

    /// <summary>
    /// Asynchronously sets whether the map view is showing the page layout or whether it is showing the map content.
    /// </summary>
    /// <param name="isActivated">True to show the layout, False to show the map content</param>
    /// <remarks>
    ///  Passing True for <paramref name="isActivated"/> will show the page layout and allow changes to the page layout.
    ///  Passing False for <paramref name="isActivated"/> will show the map content and allow map navigation changes.
    ///  This method only has an effect when this page is the active page of the active presentation.
    ///  This method is asynchronous because the map navigation mode is controlled by the active window.
    /// </remarks>
    public Task SetIsActivated(bool isActivated)
    {
        var vm = PresentationsModule.ActiveVM;
        if (vm?.ActivePage != this || !vm.IsMapPage)
            return Task.CompletedTask;

        // IsActivated is the inverse of page navigation mode, so an unchanged state returns
        // without a call.
        if (isActivated == !vm.IsPageNavigationMode)
            return Task.CompletedTask;
        return vm.SetPageNavigationMode(!isActivated);
    }
    /// <summary>
    /// Gets the path to the map source for this page.
    /// </summary>
    /// <remarks>
    /// This property is the packaged source as in a .mapx file or an existing Map/Scene project item URI.
    /// </remarks>
    public string MapURI
    {
        get
        {
            return (Definition as CIMMapPresentationPage)?.MapView?.MapView?.ViewableObjectPath;
        }
    }

    /// <summary>
    /// Gets the details of the map source for this page.
    /// </summary>
    /// <remarks>
    /// This property is read-only. Use the <see cref="SetCIMMapView"/> to modify the map details directly. Use the higher level
    /// method <see cref="SetMapSource"/> to replace the source of the map itself.
    /// </remarks>
    public CIMMapView MapViewDefinition
    {
        get
        {
            return (Definition as CIMMapPresentationPage)?.MapView?.MapView?.Clone();
        }
    }

    /// <summary>
    /// Sets the details of the map between presentation pages (keeps the current map source).
    /// </summary>
    /// <param name="cimMapView">A <see cref="CIMMapView"/> that captures the details of the map source.</param>
    /// <remarks>
    /// This operation updates the <see cref="MapViewDefinition"/> and related properties. It will not change the Map or Scene
    /// source in the page - use <see cref="SetMapSource"/> for that.
    /// </remarks>
    public void SetCIMMapView(CIMMapView cimMapView)
    {
      if (cimMapView == null)
        return;
      if (Definition is not CIMMapPresentationPage presPage)
        return;
      var mapViewDef = presPage.MapView;
      // A page with no presentation map view gets a new wrapper, so the view can still be set.
      mapViewDef ??= new CIMPresentationMapView()
        ;
      mapViewDef.MapView = cimMapView;

      SetDefinitionProperty("MapView", mapViewDef);
    }

    /// <summary>
    /// Sets the source for the map packaged in the page.
    /// </summary>
    /// <param name="map">The replacement map source of the page - a <see cref="Map"/> or <see cref="Scene"/>.</param>
    /// <remarks>
    /// Set the packaged page source to be a map packaged in the Project Database. If that map is distributed as a
    /// .mapx file that .mapx file will be loaded into the project database. Subsequently using of this page
    /// will no longer require the ability to access the file path for the map.
    /// 
    /// This method will transfer the camera settings from the previous map source onto the new map source. It is assumed the extent
    /// of the old map is a reasonable extent for the new map source. Setting the extent and any other updates will be needed after
    /// this operation.
    /// 
    /// This operation does not modify the <see cref="MapViewDefinition"/>. Use the <see cref="SetCIMMapView"/> method if needed.
    /// </remarks>
    public void SetMapSource(Map map)
    {
      if (map == null || Definition is not CIMMapPresentationPage)
        return;

      // The map definition is read and the previous map is looked up on the worker thread, so this
      // must not be called from the UI thread.
      PresentationUtils.EnsureWorkerThread();

      var mapDef = map.GetDefinition();

      if (map == null)
        return;

      var mapURI = MapURI;

      // The clone is changed and then set as a whole, so the page never shows a half-changed
      // source.
      var newPageDef = Definition.Clone() as CIMMapPresentationPage;

      Map previousMap = null;
      if (!string.IsNullOrEmpty(mapURI))
      {
        try
        {
          // A failed lookup leaves previousMap null; ChangeMapSource is then called without an old
          // map to transfer the camera from.
          previousMap = PresentationsModule.Mapping.GetMap(mapURI);
        }
        catch
        {
          // below code handles null
        }
      }
      PresentationUtils.ChangeMapSource(newPageDef, previousMap, map, mapDef);
      SetDefinition(newPageDef);
    }

    /// <summary>
    /// Sets a camera as the view into the map in this page.
    /// </summary>
    /// <param name="camera">The new map view for this page.</param>
    /// <remarks>
    /// Changes to the camera for this page are not cached/saved until PresentationDocument.Save() is called.
    /// This operation only changes the .CameraViewpoint property of <see cref="MapViewDefinition"/>
    /// 
    /// To change any other aspect of the <see cref="MapViewDefinition"/>, use the <see cref="SetCIMMapView"/> method.
    /// </remarks>
    public void SetCamera(Camera camera)
    {
      PresentationUtils.EnsureWorkerThread();
      if (camera == null || (Definition is not CIMMapPresentationPage) || (MapView == null))
        return;

      var camInfo = new CameraInfo();
      // The eye point is reprojected only when both spatial references are known and their WKIDs
      // differ; if projection returns null the eye stays at its default values.
      if ((MapView.SpatialReference != null) && (camera.SpatialReference !=null) && (MapView.SpatialReference.Wkid != camera.SpatialReference.Wkid))
      {
        var pt = MapPointBuilder.CreateMapPoint(camera.X, camera.Y, camera.Z, camera.SpatialReference);
        pt = GeometryEngine.Instance.Project(pt, MapView.SpatialReference) as MapPoint;
        if (pt != null)
        {
          camInfo.EyeXYZ.X = pt.X;
          camInfo.EyeXYZ.Y = pt.Y;
          camInfo.EyeXYZ.Z = pt.Z;
        }
      }
      else
      {
        camInfo.EyeXYZ.X = camera.X;
        camInfo.EyeXYZ.Y = camera.Y;
        camInfo.EyeXYZ.Z = camera.Z;
      }
      camInfo.Scale = camera.Scale;
      camInfo.Roll = camera.Roll;
      camInfo.Pitch = camera.Pitch;
      camInfo.Heading = camera.Heading;
      camInfo.Viewpoint = camera.Viewpoint;
      camInfo.ViewportHeight = camera.ViewportHeight;
      camInfo.ViewportWidth = camera.ViewportWidth;

      // Every camera setter edits a clone and hands it to SetDefinition, so the live definition is
      // swapped whole rather than mutated.
      if (Definition.Clone() is not CIMMapPresentationPage newPageDef)
        return;
      if (newPageDef.MapView == null)
        newPageDef.MapView = new CIMPresentationMapView();
      if (newPageDef.MapView.MapView == null)
        newPageDef.MapView.MapView = new CIMMapView();
      newPageDef.MapView.MapView.Camera = camInfo.AsCIMViewCamera();
      SetDefinition(newPageDef);
    }

    /// <summary>
    /// Sets a camera as the view into the map in this page.
    /// </summary>
    /// <param name="bookmark">The bookmark to use to set the new map view for this page.</param>
    /// <remarks>
    /// Changes to the camera for this page are not cached/saved until PresentationDocument.Save() is called.
    /// This operation only changes the .CameraViewpoint property of <see cref="MapViewDefinition"/>
    /// 
    /// To change any other aspect of the <see cref="MapViewDefinition"/>, use the <see cref="SetCIMMapView"/> method.
    /// </remarks>
    public void SetCamera(Bookmark bookmark)
    {
      PresentationUtils.EnsureWorkerThread();
      if (bookmark == null || (Definition is not CIMMapPresentationPage) || (MapView == null))
        return;

      var camera = bookmark.GetDefinition()?.Camera;
      if (camera == null)
        return;

      if (Definition.Clone() is not CIMMapPresentationPage newPageDef)
        return;
      if (newPageDef.MapView == null)
        newPageDef.MapView = new CIMPresentationMapView();
      if (newPageDef.MapView.MapView == null)
        newPageDef.MapView.MapView = new CIMMapView();
      newPageDef.MapView.MapView.Camera = camera;
      SetDefinition(newPageDef);
    }

    /// <summary>
    /// Sets the extent (as a camera into the map) for the map in this page.
    /// </summary>
    /// <param name="extent">The new extent for the map in this page.</param>
    /// <remarks>
    /// Changes to the camera for this page are not cached/saved until PresentationDocument.Save() is called.
    /// This operation only changes the .CameraViewpoint property of <see cref="MapViewDefinition"/>
    /// 
    /// To change any other aspect of the <see cref="MapViewDefinition"/>, use the <see cref="SetCIMMapView"/> method.
    /// Setting the extent does not change the dimensions of the map packaged in the page.
    /// </remarks>
    public void SetCamera(Envelope extent)
    {
      PresentationUtils.EnsureWorkerThread();
      if (extent == null || (Definition is not CIMMapPresentationPage) || (MapView?.Map == null) || (Presentation == null))
        return;

      // We do not need to wrap longitudes when converting from extent to camera
      // because the input extent should have already been wrapped to the view
      // We also avoid doing so in order to match the engine behavior.
      WKSEnvelope env = new WKSEnvelope
      {
        XMin = extent.XMin,
        YMin = extent.YMin,
        XMax = extent.XMax,
        YMax = extent.YMax
      };

      // At the point of this writing the dimensions of the map frame
      // are in inches so they must be converted to centimeters
      const double C_INCH_TO_CENT = 2.54;
      // Worked example: a page 10 by 7.5 inches gives a frame of 25.4 by 19.05 cm to
      // ExtentToCamera.
      var pageExtent = this.Presentation.PageExtent;
      CameraInfo cam = PresentationUtils.ExtentToCamera(MapView.Map, env, (pageExtent.XMax - pageExtent.XMin) * C_INCH_TO_CENT, (pageExtent.YMax - pageExtent.YMin) * C_INCH_TO_CENT, 0.0);

      if (Definition.Clone() is not CIMMapPresentationPage newPageDef)
        return;

      if (newPageDef.MapView == null)
        newPageDef.MapView = new CIMPresentationMapView();
      if (newPageDef.MapView.MapView == null)
        newPageDef.MapView.MapView = new CIMMapView();
      newPageDef.MapView.MapView.Camera = cam.AsCIMViewCamera();
      SetDefinition(newPageDef);
    }

    /// <summary>
    /// Sets the extent to include all the specified layers (as a camera into the map) for the map in this page.
    /// </summary>
    /// <param name="layers">A collection of layers that are in this map.</param>
    /// <remarks>
    /// Changes to the camera for this page are not cached/saved until PresentationDocument.Save() is called.
    /// This operation only changes the .CameraViewpoint property of <see cref="MapViewDefinition"/>. The specified
    /// layers must be part of the map source of this page otherwise this method will do nothing.
    /// 
    /// To change any other aspect of the <see cref="MapViewDefinition"/>, use the <see cref="SetCIMMapView"/> method.
    /// Setting the extent does not change the dimensions of the map packaged in the page.
    /// </remarks>
    public void SetCamera(IEnumerable<Layer> layers)
    {
      PresentationUtils.EnsureWorkerThread();
      if (!(layers?.Any() == true) || (Definition is not CIMMapPresentationPage) || (MapView?.Map == null) || (Presentation == null))
        return;
      try
      {
        if (layers == null)
          return;
        if (!layers.Any())
          return;

        // All extents are assumed to share the first layer's spatial reference; they are merged as
        // raw numbers before a single projection.
        var layerSR = layers.First().GetSpatialReference();
        
        WKSEnvelope env = new WKSEnvelope();
        var bAny = false;
        foreach (var layer in layers)
        {
          // Layers that report no extent are skipped; if none report one, the camera is left
          // unchanged.
          var extent = layer.QueryExtent(false);
          if (extent != null)
          {
            if (!bAny)
            {
              env.XMin = extent.XMin;
              env.XMax = extent.XMax;
              env.YMin = extent.YMin;
              env.YMax = extent.YMax;
              bAny = true;
            }
            else
            {
              env.XMin = Math.Min(env.XMin, extent.XMin);
              env.YMin = Math.Min(env.YMin, extent.YMin);
              env.XMax = Math.Max(env.XMax, extent.XMax);
              env.YMax = Math.Max(env.YMax, extent.YMax);
            }
          }
        }
        if (!bAny)
          return;

        if (layerSR != null && MapView.SpatialReference != null && layerSR.Wkid != MapView.SpatialReference.Wkid)
        {
          var ext = EnvelopeBuilder.CreateEnvelope(env.XMin, env.YMin, env.XMax, env.YMax, layerSR);

          ext = GeometryEngine.Instance.Project(ext, MapView.SpatialReference) as Envelope;

          if (ext == null)
            return;

          env.XMin = ext.XMin;
          env.YMin = ext.YMin;
          env.XMax = ext.XMax;
          env.YMax = ext.YMax;
        }

        const double C_INCH_TO_CENT = 2.54;
        var pageExtent = this.Presentation.PageExtent;
        CameraInfo cam = PresentationUtils.ExtentToCamera(MapView.Map, env, (pageExtent.XMax - pageExtent.XMin) * C_INCH_TO_CENT, (pageExtent.YMax - pageExtent.YMin) * C_INCH_TO_CENT, 0.0);

        if (Definition.Clone() is not CIMMapPresentationPage newPageDef)
          return;
        if (newPageDef.MapView == null)
          newPageDef.MapView = new CIMPresentationMapView();
        if (newPageDef.MapView.MapView == null)
          newPageDef.MapView.MapView = new CIMMapView();
        newPageDef.MapView.MapView.Camera = cam.AsCIMViewCamera();
        SetDefinition(newPageDef);
      }
      catch (Exception)
      {
        //do nothing
      }
    }

    /// <summary>
    /// Sets the extent to include the specified layer (as a camera into the map) for the map in this page.
    /// </summary>
    /// <param name="layer">A layer that is in this map.</param>
    /// <remarks>
    /// Changes to the camera for this page are not cached/saved until PresentationDocument.Save() is called.
    /// This operation only changes the .CameraViewpoint property of <see cref="MapViewDefinition"/>. The specified
    /// layer must be part of the map source of this page otherwise this method will do nothing.
    /// 
    /// To change any other aspect of the <see cref="MapViewDefinition"/>, use the <see cref="SetCIMMapView"/> method.
    /// Setting the extent does not change the dimensions of the map packaged in the page.
    /// </remarks>
    public void SetCamera(Layer layer)
    {
      // A null layer yields a one-element array, so it passes the empty check; layer.QueryExtent
      // then throws and the failure is swallowed below.
      SetCamera(new Layer[] { layer });
    }

    #region Internal
    internal CIMViewCamera Camera
    {
      get
      {
        return (Definition as CIMMapPresentationPage)?.MapView?.MapView?.Camera;
      }
      set
      {
        var mapView = (Definition as CIMMapPresentationPage)?.MapView?.MapView;
        if (mapView != null)
          mapView.Camera = value;
      }
    }

    internal CIMMapView CIMMapView
    {
      get { return (Definition as CIMMapPresentationPage)?.MapView?.MapView; }
    }

    internal MapViewingMode? ViewingMode
    {
      get { return (Definition as CIMMapPresentationPage)?.MapView?.MapView?.ViewingMode; }
    }

    internal bool Is2D
    {
      get
      {
        var vm = ViewingMode;
        return (vm == MapViewingMode.Map || vm == MapViewingMode.Map3D);
      }
    }

    internal bool IsMarginDirty { get; set; } = false;

    internal bool CanCommit { get; set; } = false;

    internal PresentationSubView MapView { get; private set; }

    internal bool HasTime { get; private set; }

    internal bool HasRange { get; private set; }

    internal string MapKey
    {
      get
      {
        var uri = MapURI;
        // Both a map URI and a viewing mode are needed to build the key; without either the key is
        // empty.
        if (string.IsNullOrEmpty(uri) || !ViewingMode.HasValue)
          return string.Empty;

        return PresentationUtils.CreateMapViewKey(uri, ViewingMode.Value);
      }
    }

    internal bool HasVisibleDataLayers { get; private set; } = true;

    internal MapPresentationPage(Presentation presentation, string uri, CIMPresentationPage definition)
      : base(presentation, uri, definition)
    {
      // A map page definition without a map view has neither time nor range.
      HasTime = (CIMMapView?.TimeDisplay?.TimeValue != null);
      HasRange = (CIMMapView?.LayerRanges?.Length > 0);
    }

    internal void ConnectMapView(PresentationSubView mapView)
    {
      this.MapView = mapView;
    }

    internal UpdatePresentationPageOperation CreateMapViewUpdateOperation(MapViewInternal mapView, double dpi, string message)
    {
      // Returns null when commits are turned off, when the page is not a map page, or when nothing
      // differs; callers must handle a null operation.
      if (!CanCommit)
        return null;

      var mapPageDef = Definition as CIMMapPresentationPage;
      if (mapPageDef == null)
        return null;

      // The view's current state is read into a fresh CIMMapView so it can be compared with the
      // stored one without changing either.
      var viewDef = new CIMMapView();
      mapView.QueryDefinition(viewDef);

      var bIsUpdateCamera = false;
      var oldView = mapPageDef?.MapView?.MapView;
      var sr = mapView.SpatialReference;
      var oldCam = oldView?.Camera;
      var newCam = viewDef.Camera;
      // The 2D and 3D camera comparisons differ; Is2D treats both Map and Map3D viewing modes as
      // 2D.
      if (Is2D)
      {
        if (!PresentationUtils.IsEqual2DCamera(oldCam, newCam, sr))
          bIsUpdateCamera = true;
        else
        {
          //when comparing the camera, vp size diff less or equal to 4 pixels is same
          var vpWidthDiff = Convert.ToInt32(Math.Abs((oldCam.ViewportWidth - newCam.ViewportWidth) * 100 / newCam.Scale / 2.54 * 96));
          if (Math.Abs(vpWidthDiff) > 4)
            bIsUpdateCamera = true;
        }
      }
      else
      {
        if (!PresentationUtils.IsEqual3DCamera(oldCam, newCam, sr))
          bIsUpdateCamera = true;
      }

      // When only the camera is unchanged, both cameras are cleared so that the JSON comparison
      // below sees every other view property; the cameras must be put back on every path that
      // leaves this block.
      if (!bIsUpdateCamera)
      {
        //set both cameras to no camera
        viewDef.Camera = null;
        // This writes into the live page definition, so the restore below has to run before the
        // method returns.
        oldView.Camera = null;
        //test if everything else is equal - if yes - don't create op
        string sNewView = viewDef.ToJson();
        string sOldView = oldView?.ToJson();
        if (sNewView == sOldView)
        {
          //restore camera
          if (oldView != null)
            oldView.Camera = oldCam;
          viewDef.Camera = newCam;
          return null;
        }
      }

      //restore old camera
      if (oldView != null)
        oldView.Camera = oldCam;
      // If the camera did not move beyond tolerance, the stored camera is kept, so small viewport
      // jitter does not drift the saved view.
      viewDef.Camera = bIsUpdateCamera ? newCam : oldCam;

      // Serializing and then deserializing twice gives two independent copies, so the undo and
      // redo states share no objects with each other or with the live definition.
      string sOld = XmlUtil.SerializeCartoXObject(mapPageDef);

      var oldPageDef = PresentationUtils.DeserializeCIMObject(sOld) as CIMMapPresentationPage;
      if (oldPageDef == null)
        return null;
      var newPageDef = PresentationUtils.DeserializeCIMObject(sOld) as CIMMapPresentationPage;
      if (newPageDef.MapView == null)
        newPageDef.MapView = new CIMPresentationMapView();
      newPageDef.MapView.MapView = viewDef.Clone();

      (Definition as CIMMapPresentationPage).MapView = newPageDef.MapView;

      // The MapExtent hint is passed regardless of which view property changed.
      return new UpdatePresentationPageOperation(message, PresentationURI, URI, oldPageDef, newPageDef,
            new ServiceContracts.PresentationPageUpdateHints[] { ServiceContracts.PresentationPageUpdateHints.MapExtent },
            null, false)
      { NotifyFirstDo = false };
    }

    /// <summary>
    /// The override sets are cloned, so changes to the lookup never reach the page definition; when
    /// a URI repeats, the later entry wins.
    /// </summary>
    internal Dictionary<string, CIMPresentationLayerOverrideSet> GetLayerOverrideLookup()
    {
      Dictionary<string, CIMPresentationLayerOverrideSet> lookup = new Dictionary<string, CIMPresentationLayerOverrideSet>();
      var layerOverrides = (Definition as CIMMapPresentationPage)?.MapView?.LayerOverrides;
      if (layerOverrides == null || layerOverrides.Length == 0)
        return lookup;
      foreach (var overrideSet in layerOverrides)
      {
        if (string.IsNullOrEmpty(overrideSet?.LayerURI))
          continue;
        lookup[overrideSet.LayerURI] = overrideSet.Clone();
      }
      return lookup;
    }

    //it is recursive, make it a generic method for the people who are in need
    static void TraverseMapLayers(IEnumerable<Layer> layers, Dictionary<string, LayerVisInfo> layerOverrideLookup, bool parentOverride, Action<Layer, bool> action)
    {
      foreach(var layer in layers)
      {
        //parent layers will cancel out the visibility of sub layers
        var vis = parentOverride;
        if(vis)
        {
          if (layerOverrideLookup.ContainsKey(layer.URI))
            vis = layerOverrideLookup[layer.URI].VisibilityOverride;
          else //the layer may be a layer that is not part of the page layer overrides
            vis = layer.IsVisible;
        }

        //custom action for visibility like HasVisibleDataLayers 
        action?.Invoke(layer, vis);

        if (layer is ILayerContainer lyrContainer)
        {
          TraverseMapLayers(lyrContainer.Layers,layerOverrideLookup, vis, action);
        }
      }
    }

    // Returns an array of update overrides, and a dictionary from layer uri to LayerVisInfo that contains a
    // LayerVisInfo for every layer defined in the map, which includes layers that do not already have
    // an update in the updates param
    (CIMPresentationLayerOverrideSet[], Dictionary<string, LayerVisInfo>) GetUpdatedLayerOverrides(
        Map map,
        // Optional set of layer visibility overrides to use.  If null then use the layer visibility overrides currently defined in the page layout.
        CIMPresentationLayerOverrideSet[] newOverrideSet = null)
    {
        var page = Definition as CIMMapPresentationPage;
        if (page?.MapView is null || map is null)
            return (null, null);

        Dictionary<string, Layer> currentLayers = new();

        if (map.Layers.Any())
        {
            // ToDictionary throws on duplicate layer URIs, so the flattened list is expected to
            // hold each URI once.
            currentLayers = map.GetLayersAsFlattenedList().ToDictionary(
                layer => layer.URI
            );
        }

        var updatedOverrides = newOverrideSet ?? page.MapView.LayerOverrides;

        // Stores all layer vis info of the whole map, which keeps originale layer vis info as much as possbile
        Dictionary<string, LayerVisInfo> allResult = new();
        Dictionary<string, bool> overrideStatus = new Dictionary<string, bool>();
        var layerOverrides = new List<CIMPresentationLayerOverrideSet>();

        if (updatedOverrides != null && updatedOverrides.Length > 0)
        {
          foreach (var overrideSet in updatedOverrides)
          {
              var layerURI = overrideSet.LayerURI;
              if (!string.IsNullOrEmpty(layerURI) && currentLayers.ContainsKey(layerURI))
              {
                //update allResult
                var curMapMemeber = currentLayers[layerURI];
                allResult[layerURI] = new LayerVisInfo
                {
                    LayerURI = layerURI,
                    LayerID = ((IInternalMapMember)curMapMemeber).ID,
                    VisibilityOverride = overrideSet.Visibility
                };

                layerOverrides.Add(overrideSet);
                overrideStatus[layerURI] = overrideSet.Visibility;
              }
          }
        }

        // This second pass covers layers that had no override set, so the result describes every
        // layer in the map.
        foreach (var (layerURI, curMapMemeber) in currentLayers)
        {
          if(!overrideStatus.ContainsKey(layerURI))
          {
            //update operaditons
            var addedOverrideSet = new CIMPresentationLayerOverrideSet();
            addedOverrideSet.LayerURI = layerURI;
            addedOverrideSet.Visibility = curMapMemeber.IsVisible;
            layerOverrides.Add(addedOverrideSet);
            overrideStatus[layerURI] = addedOverrideSet.Visibility;

            //allResult
            allResult[layerURI] = new LayerVisInfo
            {
                LayerURI = layerURI,
                LayerID = ((IInternalMapMember)curMapMemeber).ID,
                VisibilityOverride = addedOverrideSet.Visibility
            };
          }
          
        }

        return (layerOverrides.ToArray(), allResult);
    }

    void UpdateLayerOverrides(CIMPresentationLayerOverrideSet[] updatedLayerOverrides,
      OperationManager operationManager, bool createUndoOperation = false)
    {
      if (Definition is not CIMMapPresentationPage mapPageDef || updatedLayerOverrides == null)
        return;
      var presURI = PresentationURI;
      var pageURI = this.URI;
      var service = PresentationsModule.PresentationService;
      var projectId = Project.Current?.GetID() ?? -1;
      // Nothing is sent when there is no service or no current project; the early return leaves
      // the definition unchanged.
      if ((service == null) || (projectId < 0))
        return;
      var oldLayerOverrides = mapPageDef.MapView.LayerOverrides;
      // The in-memory definition is updated right away; the service update or undo operation below
      // runs later on the worker thread.
      mapPageDef.MapView.LayerOverrides = updatedLayerOverrides;

      // The array is compared by reference element by element, so equal but newly built override
      // sets still count as a change and are sent on.
      if (oldLayerOverrides != null && oldLayerOverrides.Length == updatedLayerOverrides.Length)
      {
        var bIdentical = true;
        for (int i = 0; i < oldLayerOverrides.Length; i++)
        {
          if (oldLayerOverrides[i] != updatedLayerOverrides[i])
          {
            bIdentical= false;
            break;
          }
        }
        if (bIdentical)
          return;
      }
      Util.NonAwaitCall(() =>
      {
        return QueuedTask.Run(() =>
        {
          if (Project.Current == null)
            return;
          try
          {
            // Without an undo operation the page is pushed straight to the service; with one, the
            // OperationManager applies it and records old and new overrides.
            if (createUndoOperation == false)
            {
              var serializedPageDef = XmlUtil.SerializeCartoXObject(mapPageDef);
              if (string.IsNullOrEmpty(serializedPageDef))
                return;
              service.UpdatePresentationPages(projectId, presURI, new string[] { pageURI }, new string[] { serializedPageDef },
              new int[] { (int)ServiceContracts.PresentationPageUpdateHints.LayerOverrides }, true);
            }
            else
            {
              var oldCIMdef = mapPageDef.Clone();
              var newCIMDef = mapPageDef.Clone();
              // The old overrides are captured before the assignment above, so the undo state
              // really holds the previous visibility.
              oldCIMdef.MapView.LayerOverrides = oldLayerOverrides;
              newCIMDef.MapView.LayerOverrides = updatedLayerOverrides.ToArray();
              var op = new UpdatePresentationPageOperation(ArcGIS.Desktop.Internal.Presentations.
                PresentationRes.UpdateMapLayerVis, presURI, pageURI, oldCIMdef, newCIMDef,
                new ServiceContracts.PresentationPageUpdateHints[] { ServiceContracts.PresentationPageUpdateHints.MapLayerVisibility },
                null, false);
              operationManager.Do(op);
            }
          }
          catch (Exception)
          {
            //do nothing
          }
        });
      }, nameof(UpdateLayerOverrides));
    }

    internal void SetLayerOverridesToView(MapViewInternal mapView, CIMPresentationLayerOverrideSet[] newOverrideSet = null,
          OperationManager operationManager = null, bool updatePageDefinition = false, bool createUndoOperation = false)
    {
      var curMap = mapView?.Map;
      if ((Definition as CIMMapPresentationPage)?.MapView == null || curMap == null || IsDisposed)
        return;

      CIMPresentationLayerOverrideSet[] updatedLayerOverrides = null;
      Dictionary<string, LayerVisInfo> layerInfoLookup = null;
      (updatedLayerOverrides, layerInfoLookup) = GetUpdatedLayerOverrides(curMap, newOverrideSet);
      if (updatedLayerOverrides == null || layerInfoLookup == null)
        return;

      List<int> layerIDs = new List<int>();
      List<bool> layerVisOverrides = new List<bool>();
      var hasVisibleDataLayers = false;
      // The traversal follows map order, so layerIDs and layerVisOverrides stay index-aligned, one
      // entry per layer.
      TraverseMapLayers(curMap.Layers, layerInfoLookup, true, (layer, vis)=> {
        layerIDs.Add(((IInternalMapMember)layer).ID);
        layerVisOverrides.Add(vis);
        if(vis && ArcGIS.Desktop.Internal.Mapping.PresentationUtils.IsDataLayer(layer))
          hasVisibleDataLayers = true;
      });

      // HasVisibleDataLayers is refreshed even when the page definition is not updated.
      HasVisibleDataLayers = hasVisibleDataLayers;
      // Persisting needs both an operation manager and updatePageDefinition; otherwise only the
      // computed state above changes.
      if (operationManager == null || updatePageDefinition == false)
        return;
      UpdateLayerOverrides(updatedLayerOverrides, operationManager, createUndoOperation);
    }

    protected override System.Reflection.PropertyInfo GetDefinitionProperty(string propName)
    {
      return typeof(CIMMapPresentationPage).GetProperty(propName);
    }

    internal override void CheckUpdateHints(CIMPresentationPage newDefinition, ref List<ServiceContracts.PresentationPageUpdateHints> hints)
    {
      var oldPageDef = Definition as CIMMapPresentationPage;
      if (oldPageDef == null)
        return;
      var newPageDef = newDefinition as CIMMapPresentationPage;
      if (newPageDef == null)
        return;

      if (string.IsNullOrEmpty(oldPageDef.MapView?.MapView?.ViewableObjectPath))  //new page definition - nothing to compare against...
        return;

      // Any change to the source path, including to null, adds the Source hint; an empty old path
      // means a new page and no hint.
      if (oldPageDef.MapView.MapView.ViewableObjectPath != newPageDef.MapView?.MapView?.ViewableObjectPath)
        hints.Add(ServiceContracts.PresentationPageUpdateHints.Source);

    }
    #endregion
  }
}
