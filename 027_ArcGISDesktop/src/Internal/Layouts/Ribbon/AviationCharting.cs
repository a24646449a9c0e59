/*
 * Supplies the ribbon tools that insert topographic, aviation and airport surround elements (meter
 * reference guides, elevation guide bar, slope guide, product feature guide, terrain obstacle
 * profile, cruising altitude diagrams and the aviation vertical scale bar) into the active layout.
 * Several tools override MapSurroundInfo to scan the map frames and layers of the active layout
 * and choose the frame and polygon feature layer the new element should point at. The slope guide
 * and product feature guide compare frames by a weighted score, and the profile frame builds its
 * defaults through a chain of calls to the aviation layout service. The cruising altitude and
 * scale bar tools rewrite the shared default style XML in LayoutsModule.InsertDefaults on
 * activation, so the next inserted element uses that style.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  /// <summary>
  /// Meter reference guide tool for the JOG product specification, drawn as a rectangle and
  /// available under the topographic mapping or defense license codes.
  /// </summary>
  internal class NewJOGMeterReferenceGuideTool : NewMeterReferenceGuideToolBase
  {
    public NewJOGMeterReferenceGuideTool() 
      : base(Resources.JOGMeterReferenceGuide,
             MapProductSpecType.JOG,
             SketchGeometryType.Rectangle, 
             LayoutElementType.MeterReferenceGuide, 
             "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur", 
             new[] { LicenseCode.TopographicMapping, LicenseCode.Defense }) { }
  }

  /// <summary>
  /// Meter reference guide tool for the USTOPO product specification, pairing the topographic
  /// mapping license code with production mapping instead of defense.
  /// </summary>
  internal class NewUSNGMeterReferenceGuideTool : NewMeterReferenceGuideToolBase
  {
    public NewUSNGMeterReferenceGuideTool() 
      : base(Topographic.LocalResources.TopographicRes.USNationalGridReferenceGuide,
             MapProductSpecType.USTOPO,
             SketchGeometryType.Rectangle,
             LayoutElementType.MeterReferenceGuide,
             "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur", 
             new[] { LicenseCode.TopographicMapping, LicenseCode.ProductionMapping }) { }
  }

  internal class NewElevationGuideBarTool : NewProductionToolBase
  {
    public NewElevationGuideBarTool() 
      : base(SketchGeometryType.Rectangle, LayoutElementType.ElevationGuideBar, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur", new[] { LicenseCode.TopographicMapping, LicenseCode.Defense }) { }

    /// <summary>
    /// Picks the frame and layer for a new elevation guide bar from the active layout. A layer
    /// qualifies only if it is a connected polygon FeatureLayer with a URI and all three band
    /// fields. The first qualifying layer named EGB_BANDS_A (any case) ends both loops. If none has
    /// that name, the fallback uses the last qualifying layer seen in any frame, because each match
    /// overwrites undefinedMFName and undefinedURI. With no layout or no match, both values stay
    /// null.
    /// </summary>
    internal override MapSurroundInfo MapSurroundInfo
    {
      get
      {
        // DEFAULT VALUES
        var _expectedFieldNames = new List<string>()
        {
          "total_bands", "high_value", "band_value"
        };

        // NESTED FUNCTION
        bool isEgbAsBandsLayer(MapMember layer)
        {
          // Only BasicFeatureLayer instances have field descriptions here, so any other map member
          // returns false.
          if (layer is BasicFeatureLayer featureLayer)
          {
            // Field descriptions are read inside QueuedTask.Run, and the caller blocks on Result
            // until the check completes.
            return QueuedTask.Run(() =>
            {
              var fields = featureLayer.GetFieldDescriptions();
              // Every expected name must match some field, compared case-insensitively. A layer
              // with total_bands and high_value but no band_value fails, and a null field list
              // also fails.
              return fields != null && _expectedFieldNames.All(item => fields.Any(myField => string.Compare(item, myField.Name, true) == 0));

            }).Result;
          }
          return false;
        }

        // VARIABLES
        var egbInfo = new ElevationGuideBarInfo(null, null);
        var undefinedMFName = (string)null;
        var undefinedURI = (string)null;

        // LOOK FOR EGB_BANDS_A
        var layout = LayoutsModule.ActiveLayoutView?.Layout;
        if (layout != null)
        {
          var mapFrames = layout.Elements.Where(elem => elem is MapFrame).OfType<MapFrame>();
          foreach (var mapFrame in mapFrames)
          {
            if (mapFrame?.Map?.Layers != null)
            {
              foreach (var layer in mapFrame.Map.Layers)
              {
                if (layer is FeatureLayer featureLayer)
                {
                  if (featureLayer.ConnectionStatus == ConnectionStatus.Connected && !string.IsNullOrEmpty(featureLayer.URI) && !featureLayer.URI.Equals("X") && featureLayer.ShapeType == mitaDorType.mitaDorPolygon)
                  {
                    if (isEgbAsBandsLayer(layer))
                    {
                      undefinedMFName = mapFrame.Name;
                      undefinedURI = layer.URI;
                      if (featureLayer.Name.Equals("EGB_BANDS_A", System.StringComparison.OrdinalIgnoreCase))
                      {
                        egbInfo.MapFrameName = mapFrame.Name;
                        egbInfo.MapMemberUri = layer.URI;
                        break;
                      }
                    }
                  }
                }
              }
            }
            // Stops scanning frames once an EGB_BANDS_A layer has been recorded, so earlier frames
            // take priority.
            if (!string.IsNullOrEmpty(egbInfo.MapFrameName))
              break;
          }
        }

        // FALLBACK DEFAULTS
        if (string.IsNullOrEmpty(egbInfo.MapFrameName))
          egbInfo = new ElevationGuideBarInfo(undefinedMFName, undefinedURI);

        // RETURN
        return egbInfo;
      }
    }
  }

  internal class NewSlopeGuideTool : NewProductionToolBase
  {
    public NewSlopeGuideTool() 
      : base(SketchGeometryType.Rectangle, LayoutElementType.SlopeGuide, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur", new[] { LicenseCode.TopographicMapping, LicenseCode.Defense }) { }

    /// <summary>
    /// Chooses the frame and index layer for a new slope guide. Each frame becomes a candidate
    /// holding its name and camera scale. Inside it, the first connected polygon layer whose name
    /// is in the TLM or TM index list and that has a contour interval field sets the URI and field.
    /// Without such a field, the first name-matching layer still supplies the URI. The candidate
    /// with the highest score wins.
    /// </summary>
    internal override MapSurroundInfo MapSurroundInfo
    {
      get
      {
        // DEFAULT VALUES
        var _expectedLayerNames = new List<string>()
        {
          //INFO  Current name of TLM layers includes the layer name collection (S-100 Standard)
          "TLM10_Index", "TLM25_Index", "TLM50_Index", "TLM100_Index", "TLM250_Index",
          //DEPRECATED  Old Name of TLM layers. Improperly accepted older "TM##_Index" name from legacy versions in 200K and 50K. (S-200 Standard).
          "TM10_Index", "TM25_Index", "TM50_Index", "TM100_Index", "TM250_Index"
        };
        // The contour interval field may use either spelling. Names compare case-insensitively,
        // and the field must also have one of the numeric or string types listed next.
        var _expectedFieldNames = new List<string>()
        {
          "contour_interval", "ContourInterval"
        };
        var _expectedFieldTypes = new List<FieldType>()
        {
          FieldType.Double, FieldType.SmallInteger, FieldType.Integer, FieldType.Single, FieldType.String
        };
        
        // NESTED FUNCTION;
        string hasContParams(MapMember layer)
        {
          // Returns the name of the first field matching both the type and name lists. It returns
          // an empty string when fields exist but none match, and null when the list is null or
          // the member is not a BasicFeatureLayer. Callers treat both results as no match.
          if (layer is BasicFeatureLayer featureLayer)
          {
            return QueuedTask.Run(() =>
            {
              var fields = featureLayer.GetFieldDescriptions();
              if (fields == null)
                return null;
              var newValue = "";
              foreach (var _myField in fields)
              {
                if (_expectedFieldTypes.Contains(_myField.Type) && _expectedFieldNames.Contains(_myField.Name, System.StringComparer.OrdinalIgnoreCase))
                {
                  newValue = _myField.Name;
                  break;
                }
              }
              return newValue;

            }).Result;
          }
          return null;
        };
        
        // NESTED FUNCTION
        double scoreLayoutMapFrameCandidate(SlopeGuideInfo scoreInfo)
        {
          //Weighted sum: w0*[]+w1*[]+w2*[]+w3*[]
          return
          (0.54 * (!string.IsNullOrEmpty(scoreInfo.MapFrameName) ? 1 : 0))// w0
          + (0.27 * (!string.IsNullOrEmpty(scoreInfo.MapMemberUri) ? 1 : 0))// w1
          + (0.14 * (!string.IsNullOrEmpty(scoreInfo.ContourIntervalField) ? 1 : 0))// w2
          + (0.05 * (scoreInfo.MapScale < 100 || scoreInfo.MapScale > 250000 ? 0 : 1))// w3
          ;
        };

        // VARIABLES
        var slopeInfo = new SlopeGuideInfo(null, null, null, 0, 0);

        // LOOK FOR _expectedLayerNames
        var layout = LayoutsModule.ActiveLayoutView?.Layout;
        if (layout != null)
        {
          var mapFrames = layout.Elements.Where(elem => elem is MapFrame).OfType<MapFrame>();
          foreach (var mapFrame in mapFrames)
          {
            // A missing frame or camera gives scale 0, which the scorer counts as out of range.
            var tempSlopeInfo = new SlopeGuideInfo(mapFrame?.Name, null, null, 0, (int)(mapFrame?.Camera?.Scale ?? 0));
            if (mapFrame?.Map?.Layers != null)
            {
              foreach (var layer in mapFrame.Map.Layers)
              {
                if (layer is FeatureLayer featureLayer)
                {
                  if (featureLayer.ConnectionStatus == ConnectionStatus.Connected && !string.IsNullOrEmpty(featureLayer.URI) && !featureLayer.URI.Equals("X"))
                  {
                    if (featureLayer.ShapeType == mitaDorType.mitaDorPolygon)
                    {
                      if (_expectedLayerNames.Contains(layer.Name, System.StringComparer.OrdinalIgnoreCase))
                      { 
                        var _fieldName = hasContParams(layer);

                        // A layer with a usable field ends this frame's layer scan. The else
                        // branch only fills the URI when it is still empty, so the first
                        // name-matching layer is kept.
                        if (!string.IsNullOrEmpty(_fieldName)) {
                          tempSlopeInfo.MapMemberUri = layer.URI;
                          tempSlopeInfo.ContourIntervalField = _fieldName;
                          break;
                        } else if (string.IsNullOrEmpty(tempSlopeInfo.MapMemberUri)) {//default keep at least a uri
                          tempSlopeInfo.MapMemberUri = layer.URI;
                        }
                      }
                    }
                  }
                }
              }
            }

            //keep the best fit
            if (scoreLayoutMapFrameCandidate(slopeInfo) < scoreLayoutMapFrameCandidate(tempSlopeInfo))
            {
              // The strict less-than keeps the earlier frame when two candidates score the same.
              slopeInfo = tempSlopeInfo;
            }
          }
        }

        // FALLBACK DEFAULTS
        var mapScale = slopeInfo.MapScale <= 0 ? 50000 : slopeInfo.MapScale;
        // The contour interval is scaled linearly from 20 at 1:50000. Scale 25000 gives
        // (25000/50000)*20 = 10, scale 100000 gives 40, and a scale of 0 (no frame chosen) falls
        // back to 50000 and gives 20. The int cast truncates, so scale 1000 gives 0.
        slopeInfo.ContourInterval = (int)(((double)mapScale / 50000) * 20);
        
        // RETURN
        return slopeInfo;
      }
    }
  }

  internal class NewProductFeatureGuideTool : NewProductionToolBase
  {
    public NewProductFeatureGuideTool() 
      : base(SketchGeometryType.Rectangle, LayoutElementType.ProductFeatureGuide, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur", new[] { LicenseCode.TopographicMapping, LicenseCode.Defense }) { }

    /// <summary>
    /// Chooses the frame and ComplexOutline_A layer for a new product feature guide. It uses the
    /// same candidate-per-frame and highest-score method as the slope guide. A layer having any one
    /// of the IDN, NAM, CAT or MGRSValue fields, of integer, small integer or string type, ends the
    /// layer scan for that frame.
    /// </summary>
    internal override MapSurroundInfo MapSurroundInfo
    {
      get
      {
        // DEFAULT VALUES
        var _expectedLayerNames = new List<string>()
        {
          "ComplexOutline_A"
        };
        var _expectedFieldNames = new List<string>()
        {
          "IDN", "NAM", "CAT", "MGRSValue"
        };
      
        // A field must match one of these types and one of the expected names; the name match
        // ignores case.
        var _expectedFieldTypes = new List<FieldType>()
        {
          FieldType.Integer, FieldType.String, FieldType.SmallInteger
        };

        // NESTED FUNCTION;
        string hasContParams(MapMember layer)
        {
          if (layer is BasicFeatureLayer featureLayer)
          {
            return QueuedTask.Run(() =>
            {
              var fields = featureLayer.GetFieldDescriptions();
              if (fields == null)
                return null;
              var newValue = "";
              foreach (var _myField in fields)
              {
                if (_expectedFieldTypes.Contains(_myField.Type) && _expectedFieldNames.Contains(_myField.Name, System.StringComparer.OrdinalIgnoreCase))
                {
                  newValue = _myField.Name;
                  break;
                }
              }
              return newValue;

            }).Result;
          }
          return null;
        };

        // NESTED FUNCTION
        double scoreLayoutMapFrameCandidate(ProductFeatureGuideInfo scoreInfo)
        {
          //Weighted sum: w0*[]+w1*[]+w2*[]+w3*[]+w4*[]
          return
            (0.4 * (!string.IsNullOrEmpty(scoreInfo.MapFrameName) ? 1 : 0))// w0
            + (0.3 * (!string.IsNullOrEmpty(scoreInfo.MapMemberUri) ? 1 : 0))// w1
            + (0.1 * (!string.IsNullOrEmpty(scoreInfo.MGRSValueField) ? 1 : 0))// w2
            + (0.1 * (!string.IsNullOrEmpty(scoreInfo.IDNField) ? 1 : 0))// w3
            + (0.1 * (!string.IsNullOrEmpty(scoreInfo.NameField) ? 1 : 0))// w4
            ;//= 0.4 + 0.3 + 0.1 + 0.1 + 0.1  =  1.0  
        };


        // VARIABLES
        ProductFeatureGuideInfo fgInfo = new ProductFeatureGuideInfo(null, null, null, null, null);
        
        // LOOK FOR _expectedLayerNames
        var layout = LayoutsModule.ActiveLayoutView?.Layout;
        if (layout != null)
        {
          var mapFrames = layout.Elements.Where(elem => elem is MapFrame).OfType<MapFrame>();
          foreach (var mapFrame in mapFrames)
          {
            //Create temp tested obj 
            var tempInfo = new ProductFeatureGuideInfo(mapFrame?.Name, null, null, null, null);
            if (mapFrame?.Map?.Layers != null)
            {
              foreach (var layer in mapFrame.Map.Layers) 
              {
                if (layer is FeatureLayer featureLayer)
                {
                  if (featureLayer.ConnectionStatus == ConnectionStatus.Connected && !string.IsNullOrEmpty(featureLayer.URI) && !featureLayer.URI.Equals("X"))
                  {
                    if (featureLayer.ShapeType == mitaDorType.mitaDorPolygon)
                    {
                      if (_expectedLayerNames.Contains(layer.Name, System.StringComparer.OrdinalIgnoreCase))
                      {
                        var _fieldName = hasContParams(layer);

                        if (!string.IsNullOrEmpty(_fieldName))
                        {
                          tempInfo.MapMemberUri = layer.URI;
                          // Leaving the layer loop here keeps this layer's URI. Otherwise the
                          // first name-matching layer's URI remains, even when it has none of the
                          // expected fields.
                          break;
                        } else if (string.IsNullOrEmpty(tempInfo.MapMemberUri)) {//default keep at least a uri
                          tempInfo.MapMemberUri = layer.URI;
                        }
                      }
                    }
                  }
                }
              }
            }

            //keep the best fit
            if (scoreLayoutMapFrameCandidate(fgInfo) < scoreLayoutMapFrameCandidate(tempInfo))
            {
              // With equal scores the earlier frame is kept, and if no frame beats the empty
              // starting info, all five values stay null.
              fgInfo = tempInfo;
            }
          }
        }

        // RETURN
        return fgInfo;
      }
    }
  }

  /// <summary>
  /// Tool for the terrain obstacle profile element, enabled only while a usable source layer has
  /// been picked from the table of contents.
  /// </summary>
  internal class NewProfileFrameTool : NewProductionToolBase
  {
    // OVERRIDDEN PROPERTIES

    internal static MapMember Source { get; set; }

    /// <summary>
    /// Builds profile frame defaults from the active layout's default map frame and the retained
    /// source. It first checks that the source has the runway ID, specification name and profile
    /// height fields. It then takes the first runway centerline ID, then the first specification
    /// for that runway, then the point and polygon obstacle sources for both. Any empty step
    /// returns only the frame name and URI. Exceptions are caught and the info is returned with
    /// whatever it holds.
    /// </summary>
    internal override MapSurroundInfo MapSurroundInfo
    {
      get
      {
        // DEBUG
        LayoutUtil.EnsureCIMThread();

        // WORK VARIABLES
        var lvi = LayoutsModule.ActiveLayoutView;
        // Defaults come from the default map frame and the retained source layer.
        // Every early return hands back these defaults.
        var info = new ProfileFrameInfo(lvi?.DefaultMapFrame?.Name, Source?.URI);

        // SANITY CHECKS
        if (lvi == null)
          return info;

        // Because the runway, specification and obstacle values are assigned only after every
        // lookup has succeeded, an exception in a service call leaves the defaults unchanged.
        try
        {
          // SANITY CHECKS
          if (string.IsNullOrEmpty(info.MapMemberUri))
            return info;

          // CHECK CIM_PolyObstacle DATASET EXISTING FIELDS FOR:
          //    RUNWAY ID
          //    SPECIFICATION NAME 
          //    POLYOBSTACLE PROFILE HEIGHT
          var fieldResults = ProfileFrame.CheckFields(lvi, lvi.DefaultMapFrame?.Name, info.MapMemberUri).Result;
          // Item1 reports whether the field check succeeded. Items 2 to 5 are the runway ID, name
          // and profile height field names and the projected-data flag passed to every later call.
          if (!fieldResults.Item1)//whole function fails?
            return info;

          var runwayIdField = fieldResults.Item2;
          var nameField = fieldResults.Item3;
          var profileHeightField = fieldResults.Item4;
          var usingProjectedData = fieldResults.Item5;

          // LOOK FOR ALL AVAILABLE SPECIFICATIONS IN RW_CENTERLINE
          //    RETRIEVES FIRST RWID FROM REUTRNED ARRAY AND PUSH IT TO  
          //    cimProfileFrame.RunwayCenterlineID
          var rwidValues = LayoutsModule.AviationLayoutService.GetRunwayCenterlineValues(Project.Current.GetID(), lvi.Layout.URI, lvi.DefaultMapFrame?.Name, info.MapMemberUri, runwayIdField, profileHeightField, usingProjectedData, false);
          // Only the first runway centerline ID is used. A null or empty result stops here.
          var selectedRunwayID = rwidValues?.FirstOrDefault();

          if (string.IsNullOrEmpty(selectedRunwayID))
            return info;

          // GET LIST OF SPECIFications
          var specificationValues = LayoutsModule.AviationLayoutService.GetSpecificationValues(Project.Current.GetID(), lvi.Layout.URI, lvi.DefaultMapFrame?.Name, info.MapMemberUri, selectedRunwayID, runwayIdField, nameField, profileHeightField, usingProjectedData, false);
          var firstSpec = specificationValues?.FirstOrDefault();

          // GET First Specification in List if there are one or more available 
          //    RETURN DEFAULT ONLY IF THE WHOLE ATTEMPTED PROCESS RETURNED NULL VALUE, OTHERWISE RETURN LITERAL STRING
          //    BE CAREFUL
          if (string.IsNullOrEmpty(firstSpec))
            return info;


          // GET HIGHT OBS
          var fHO = LayoutsModule.AviationLayoutService.GetPointObstacleSources(Project.Current.GetID(), lvi.Layout.URI, lvi.DefaultMapFrame?.Name, info.MapMemberUri, selectedRunwayID, firstSpec, null, null, runwayIdField, nameField, true, usingProjectedData, false);

          // GET POLYOBS
          var fPO = LayoutsModule.AviationLayoutService.GetPointObstacleSources(Project.Current.GetID(), lvi.Layout.URI, lvi.DefaultMapFrame?.Name, info.MapMemberUri, selectedRunwayID, firstSpec, null, null, runwayIdField, nameField, false, usingProjectedData, false);


          // PASS CALCULATED VALUES TO DYNAMIC OBJECT 
          info.PointObstacles = fHO?.Distinct().ToArray();
          // Distinct removes repeated entries, and a null service result leaves the property null
          // instead of an empty array.
          info.PolyObstacles = fPO?.Distinct().ToArray();
          info.RunwayCenterlineID = selectedRunwayID;
          info.Specification = firstSpec;
          info.Specifications = specificationValues?.Distinct().ToArray();

        }
        catch (System.Exception)
        {
        }
        
        // RETURN
        return info;
      }
    }


    // OVERRIDE

    protected override void OnUpdate()
    {
      // Validation runs before Enabled is set, so a source whose layer or frame has gone away
      // disables the tool in the same update.
      ValidateSource();
      Enabled = Source != null;
      base.OnUpdate();
    }


    // EVENT HANDLERS

    private void OnTOCSelectionChanged(System.EventArgs e)
    {
      // An empty selection keeps the previous Source, so the tool stays bound to the last layer
      // picked.
      var source = TableFrame.SelectedLayer;

      if (source != null)
        Source = source;
    }


    // HELPERS

    private void ValidateSource()
    {
      // WORK VARIABLES
      var source = Source;

      // SANITY CHECKS
      if (source == null)
        return;

      // The source must belong to a map shown in a frame of the active layout. If there is no
      // active layout or the map is not framed, the source is dropped.
      var mapFrame = MapFrame.FindMapFrame(LayoutsModule.ActiveLayoutView?.Layout, source.Map);
      if (mapFrame == null)
      {
        Source = null;
        return;
      }

      // The URI is looked up again, with the Boolean argument set to true, to confirm the layer
      // still exists in its map. A removed layer clears Source.
      var layer = source.Map.FindLayer(source.URI, true);
      if (layer == null)
      {
        Source = null;
        return;
      }
    }


    // HELPING CONSTRUCTORS

    public NewProfileFrameTool()
      : base(SketchGeometryType.Rectangle, LayoutElementType.TerrainObstacleProfile, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur", new[] { LicenseCode.airport })
    {
      // Subscribing and then calling the handler directly seeds Source from whatever is already
      // selected when the tool is created.
      TOCSelectionChangedEvent.Subscribe(OnTOCSelectionChanged);
      OnTOCSelectionChanged(null);
    }

    ~NewProfileFrameTool()
    {
      // The finalizer removes the selection subscription that the constructor added.
      TOCSelectionChangedEvent.Unsubscribe(OnTOCSelectionChanged);
    }

  }

  /// <summary>
  /// Shared base for the three cruising altitude diagram tools, which differ only in the diagram
  /// type passed in.
  /// </summary>
  internal class NewCruisingAltitudeDiagramToolBase : NewProductionToolBase
  {
    /// <summary>
    /// Set once by the constructor. It is used both for the surround info and for the default style
    /// written on activation.
    /// </summary>
    private CruisingAltitudeDiagramType _diagramType;

    internal override MapSurroundInfo MapSurroundInfo
    {
      // Only the diagram type and the active layout's default map frame name are supplied. There
      // is no layer search, so the name is null without an active layout view.
      get { return new ElementFactoryInternal.CruisingAltitudeDiagramInfo(_diagramType) { MapFrameName = LayoutsModule.ActiveLayoutView?.DefaultMapFrame?.Name }; }
    }

    public NewCruisingAltitudeDiagramToolBase(string name, CruisingAltitudeDiagramType diagramType, SketchGeometryType sketchType, LayoutElementType elementType, string cursorUri, LicenseCode[] licenseCodes)
      : base(sketchType, elementType, cursorUri, licenseCodes, name)
    {
      _diagramType = diagramType;
    }

    /// <summary>
    /// On activation the shared default diagram style is deserialized, given this tool's type and
    /// written back. Because all three variants share one style XML, the most recently activated
    /// tool decides the type of the next inserted diagram.
    /// </summary>
    protected override async Task OnActivateAsync(bool isActive)
    {
      await base.OnActivateAsync(isActive);

      // The CIM deserialize and serialize calls run on the queued task, and activation waits for
      // the style to be stored.
      await QueuedTask.Run(() =>
      {
        var style = (CIMCruisingAltitudeDiagram)ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(LayoutsModule.InsertDefaults.DefaultCruisingAltitudeDiagramStyleXml);
        style.DiagramType = _diagramType;
        LayoutsModule.InsertDefaults.DefaultCruisingAltitudeDiagramStyleXml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(style);
      });
    }
  }

  /// <summary>
  /// Cruising altitude diagram tool drawing vertical arrow blocks.
  /// </summary>
  internal class NewVerticalCruisingAltitudeDiagramTool : NewCruisingAltitudeDiagramToolBase
  {
    public NewVerticalCruisingAltitudeDiagramTool()
      : base(Resources.CruisingAltitudeDiagram, CruisingAltitudeDiagramType.VerticalArrowBlocks, SketchGeometryType.Rectangle, LayoutElementType.CruisingAltitudeDiagram, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur", new[] { LicenseCode.aviationcharting }) { }
  }

  /// <summary>
  /// Cruising altitude diagram tool drawing horizontal arrows.
  /// </summary>
  internal class NewHorizontalCruisingAltitudeDiagramTool : NewCruisingAltitudeDiagramToolBase
  {
    public NewHorizontalCruisingAltitudeDiagramTool()
      : base(Resources.CruisingAltitudeDiagram, CruisingAltitudeDiagramType.HorizontalArrows, SketchGeometryType.Rectangle, LayoutElementType.CruisingAltitudeDiagram, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur", new[] { LicenseCode.aviationcharting }) { }
  }

  /// <summary>
  /// Cruising altitude diagram tool drawing quadrantal blocks.
  /// </summary>
  internal class NewQuadrantalCruisingAltitudeDiagramTool : NewCruisingAltitudeDiagramToolBase
  {
    public NewQuadrantalCruisingAltitudeDiagramTool()
      : base(Resources.CruisingAltitudeDiagram, CruisingAltitudeDiagramType.QuadrantalBlocks, SketchGeometryType.Rectangle, LayoutElementType.CruisingAltitudeDiagram, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur", new[] { LicenseCode.aviationcharting }) { }
  }

  /// <summary>
  /// Tool for the aviation vertical scale bar element, requiring the aviation charting license
  /// code.
  /// </summary>
  internal class NewAviationVerticalScaleBarTool : NewProductionToolBase
  {
    public NewAviationVerticalScaleBarTool()
      : base(SketchGeometryType.Rectangle, LayoutElementType.AviationVerticalScaleBar, "/ArcGIS.Desktop.Resources;component/Images/crosshair.cur", new[] { LicenseCode.aviationcharting }) { }

    ~NewAviationVerticalScaleBarTool() { }

    /// <summary>
    /// After the base activation, the default aviation vertical scale bar style is deserialized and
    /// serialized back into LayoutsModule.InsertDefaults on the queued task. The style's properties
    /// are not changed in between.
    /// </summary>
    protected override async Task OnActivateAsync(bool isActive)
    {
      await base.OnActivateAsync(isActive);

      await QueuedTask.Run(() =>
      {
        var style = (CIMAviationVerticalScaleBar)ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(LayoutsModule.InsertDefaults.DefaultAviationVerticalScaleBarStyleXml);
        LayoutsModule.InsertDefaults.DefaultAviationVerticalScaleBarStyleXml = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(style);
      });
    }
  }
}
