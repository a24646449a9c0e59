using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.DefenseMapping.Internal.Resources;
using ArcGIS.Desktop.DefenseMapping.Internal.Utilities;
using ArcGIS.Desktop.DefenseMapping.Internal.ViewModels;
using ArcGIS.Desktop.DefenseMapping.ViewModels;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using CodedValueDomain = ArcGIS.Core.Data.CodedValueDomain;

namespace ArcGIS.Desktop.DefenseMapping.Internal.Tools
{
  internal class MapPopulateAngleTool : MapTool
  {
    public MapPopulateAngleTool()
    {
      IsSketchTool = true;
      SketchType = SketchGeometryType.Line;
      SketchOutputMode = SketchOutputMode.Map;
      KeepControlOpenAfterDeactivation = true;
      UseSelection = false;
      // Without a license no ControlID is set. In that case ToolPane stays null and mouse input is
      // ignored.
      if (DefenseMappingModule.IsLicensed)
      {
        ControlID = "esri_defensemapping_populateangle_eembeddablecontrol";
      }
    }

    #region Settings
    private const string strConstIconUrl = "Populate_Angle32";
    #endregion

    #region Fields
    private PopulateAngleViewModel _toolPane;
    private ArcGIS.Core.Geometry.Polyline m_singleSegmentPolyline;
    private List<long>.Enumerator m_OIDEnumerator;
    private IEnumerable<KeyValuePair<MapMember, List<long>>> m_filteredFeatures;
    private IEnumerator<KeyValuePair<MapMember, List<long>>> m_filteredFeaturesEnumerator;
    private Inspector m_inspector = new Inspector();
    private Dictionary<MapMember, List<long>> m_savedSelectedFeatures = new Dictionary<MapMember, List<long>>();
    private Envelope _originalExtent;
    private Point? m_startClientPoint = null;
    private GeometryType _previousGeometryType = GeometryType.Unknown;
    private bool _isExecuting = false;
    private int _numFeatureUpdatedCount = 0;
    #endregion

    protected override Task OnToolActivateAsync(bool hasMapViewChanged)
    {
      return base.OnToolActivateAsync(hasMapViewChanged);
    }

    protected override Task OnToolDeactivateAsync(bool hasMapViewChanged)
    {
      return base.OnToolDeactivateAsync(hasMapViewChanged);
    }

    protected override void OnUpdate()
    {
      base.OnUpdate();

      // Enable the Populate Angle Tool if a valid license exists, otherwise disable it.
      Enabled = DefenseMappingModule.IsLicensed;
    }

    protected override void OnToolMouseDown(MapViewMouseButtonEventArgs e)
    {
      if (e.ChangedButton != MouseButton.Left)
        return;

      if (ToolPane == null)
        return;

      //need 2 points - start and end
      if (!m_startClientPoint.HasValue)
      {
        m_startClientPoint = e.ClientPoint;        
        return;
      }
      var mapView = MapView.Active;
      // Blocks the UI thread until the two clicked client points are turned into a map-space
      // polyline. FinishSketchAsync then runs with that line already stored.
      m_singleSegmentPolyline = QueuedTask.Run(() =>
      {
        var ptColl = new List<MapPoint>();
        ptColl.Add(mapView.ClientToMap(m_startClientPoint.Value));
        ptColl.Add(mapView.ClientToMap(e.ClientPoint));
        using (PolylineBuilder pb = new PolylineBuilder(ptColl))
        {
          return pb.ToGeometry();
        }
      }).Result;

      FinishSketchAsync();


      e.Handled = true; //handled the mouse event                  
    }

    protected override Task<bool> OnSketchCanceledAsync()
    {
      base.OnSketchCanceledAsync();

      //reset the points
      m_startClientPoint = null;


      return Task.FromResult(true);
    }

    protected override async Task<bool> OnSketchCompleteAsync(Geometry geometry)
    {
      if (ToolPane == null)
        return true;

      //reset the points
      m_startClientPoint = null;
     
      bool ret = false;
      if (_isExecuting)
      {
        // Calculate and apply the angle to the current feature
        ret = await PopulateFeatureAngle(geometry);
        // False means no feature is left to load, so this path restores the extent and reports the
        // count exactly once per run.
        if (!ret)
        {
          _previousGeometryType = GeometryType.Unknown;

          // If we're not running in test mode, return to the original extent
          if (!FrameworkApplication.TestMode)
          {
            if (_originalExtent != null)
            {
              await MapView.Active.ZoomToAsync(_originalExtent);
            }
          }
          ToolPane.HasCompleted = true;

          var strName = PopulateAngleResource.PopulateAngleNoAnglesUpdatedMessage;
          // All done, send the user a message about what we did
          if (_numFeatureUpdatedCount > 0)
          {
            strName = $"{_numFeatureUpdatedCount}{PopulateAngleResource.PopulateAngleAnglesUpdatedMessage}";
          }

          Utils.AddNotification(PopulateAngleResource.PopulateAngleCommandCaption, strName, strConstIconUrl);
        }
      }
      return ret;
    }

    #region Properties
    /// <summary>
    /// Prefers the tool's own embeddable control. Otherwise it creates one from ControlID once and
    /// caches it.
    /// </summary>
    internal PopulateAngleViewModel ToolPane
    {
      get
      {
        if (EmbeddableControl != null)
        {
          return EmbeddableControl as PopulateAngleViewModel;
        }
        if (_toolPane == null)
        {
          var result = EmbeddableControl.Create(ControlID);
          _toolPane = result.Item1 as PopulateAngleViewModel;
        }
        return _toolPane;
      }
    }
    #endregion

    #region Methods
    private async Task<bool> PopulateFeatureAngle(Geometry geometry)
    {
      if (ToolPane == null)
        return false;

      // Once set, the stored line is reused for every later feature in the sequence. The sketch
      // geometry is only used while nothing is stored yet.
      if (m_singleSegmentPolyline == null && geometry is ArcGIS.Core.Geometry.Polyline)
      {
        m_singleSegmentPolyline = geometry as ArcGIS.Core.Geometry.Polyline;
      }

      if (m_singleSegmentPolyline != null)
      {
        await Utils.ConditionalExecute (async () =>
        {
          var angle = GetAngleFromPolyline(m_singleSegmentPolyline);
          //get Angle field list
          List<string> fieldNameList = ToolPane.PopulateAngleSettings.AngleFields.Split(',').ToList();
          foreach (string attribute in fieldNameList)
          {
            // check if attribute exists in Inspector
            if (m_inspector.HasAttributes && m_inspector.Count(a => a.FieldName.Equals(attribute, StringComparison.CurrentCultureIgnoreCase)) > 0)
            {
              // Check whether the feature's field to populate contains a coded-value or range domain.
              ArcGIS.Core.Data.Domain domain = await GetFieldDomainAsync(attribute);

              if (domain != null)
              {
                if (domain is RangeDomain)
                {
                  RangeDomain rangeDomain = domain as RangeDomain;
                  double min = Convert.ToDouble(rangeDomain.GetMinValue());
                  double max = Convert.ToDouble(rangeDomain.GetMaxValue());
                  // A field domain exists and the calculated angle does NOT fall within its range,
                  // send the user a message and continue on to the next field.
                  if (angle >= min && angle <= max)
                  {
                    m_inspector[attribute] = angle;
                  }
                  else
                  {
                    var lstParams = new object[] { angle, attribute, min, max };
                    var strName = string.Format(PopulateAngleResource.PopulateAngleRangeDomainOutOfRangeMessage, lstParams);
                    Utils.AddNotification(PopulateAngleResource.PopulateAngleCommandCaption, strName, strConstIconUrl);
                   
                  }
                }
                else if (domain is CodedValueDomain)
                {
                  try
                  {
                    // Find the matching coded-value.
                    CodedValueDomain codedValueDomain = domain as CodedValueDomain;
                    // When no code matches the angle, the lookup fails and the catch reports it
                    // instead of writing a value.
                    var name = codedValueDomain.GetName(angle);
                    var codedValue = codedValueDomain.GetCodedValue(name);

                    // Update the field.
                    m_inspector[attribute] = codedValue;
                  }
                  catch
                  {
                    // Coded-value didn't contain the proper value.
                    var strName = attribute + PopulateAngleResource.PopulateAngleCodeValueDomainMessage;
                    Utils.AddNotification(PopulateAngleResource.PopulateAngleCommandCaption, strName, strConstIconUrl);
                  }
                }
              }
              else
              {
                m_inspector[attribute] = angle;
              }
            }
          }
          // if has changes - apply
          if (m_inspector.IsDirty)
          {
            await m_inspector.ApplyAsync();
            _numFeatureUpdatedCount++;
          }
        });
      }

      // Load the next feature in the editing sequence to update
      var mapView = MapView.Active;
      // Returns true while more features remain to edit. False means the sequence has ended, the
      // saved selection has been restored and the completion message is due.
      return await QueuedTask.Run(async () =>
      {
        if (await LoadNextFeature(mapView))
          return true;

        // No more features, so stop and restore the original selection
        _isExecuting = false;
        await QueuedTask.Run(() =>
        {
          mapView?.Map?.SetSelection(SelectionSet.FromDictionary(m_savedSelectedFeatures));
        });
        return false;
      });
    }

    private double GetAngleFromPolyline(ArcGIS.Core.Geometry.Polyline polyline)
    {
      // Grab the very first segment, and the angle of it, in the event that the
      // polyline has multiple segments.
      if (polyline == null)
        return 0;
      //pull out the first line segment. 
      LineSegment lnseg = polyline.Parts?.FirstOrDefault()?.FirstOrDefault() as LineSegment;
      if (lnseg == null)
        return 0;
      // convert segment angle to degrees (in a 0-360 coordinate system).
      double rad = lnseg.Angle;
      double deg = AngularUnit.Radians.ConvertTo(rad, AngularUnit.Degrees);      
      return GetAngleInDegrees360(deg);
    }

    private async Task<ArcGIS.Core.Data.Domain> GetFieldDomainAsync(string fieldName)
    {
      return await Utils.ConditionalExecute(() =>
      {
        ArcGIS.Core.Data.Domain domain = null;
        Subtype subtype = null;

        var featureLayer = m_inspector.MapMember as FeatureLayer;
        var featureClassDefinition = featureLayer?.GetFeatureClass()?.GetDefinition();
        if (featureClassDefinition == null)
          return null;

        // Do we even need the subtype to look up the field's domain?
        if (m_inspector.SubtypeAttribute != null)
        {
          var subtypeName = m_inspector.SubtypeAttribute.CurrentSubtype.Name;
          // First requires a subtype with exactly this name on the class definition.
          subtype = featureClassDefinition.GetSubtypes().First(st => st.GetName().Equals(subtypeName));
        }

        Field field = featureClassDefinition.GetFields().Where(f => f.Name.Equals(fieldName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
        if (field != null)
        {
          // The domain can depend on the subtype, so the subtype found above is passed in. Null
          // looks up the field's own domain.
          domain = field.GetDomain(subtype);
        }
        return domain;
      });

    }

    /// <summary>
    /// Converts a math angle (degrees counterclockwise from east, -180 to 180) to a compass bearing
    /// (clockwise from north, 0 to 359). For example, 0 gives 90, 45 gives 45, 180 gives 270 and
    /// -90 gives 180.
    /// </summary>
    private double GetAngleInDegrees360(double angle)
    {
      const double tolerance = 0.0036000000000000003; // in degrees

      double result = 0;
      if (angle < 0)
      {
        result = Math.Abs(angle) + 90;
      }
      else if (angle <= 90)
      {
        result = 90 - angle;
      }
      else
      {
        result = 450 - angle;
      }

      // Rounds half up, so 89.5 becomes 90 and 89.4 becomes 89. After rounding the result is a
      // whole number in 0..360.
      result = Math.Floor(result + .5); // Round to nearest whole degree

      // Because the result is already whole, this only matches exactly 360, which is folded to 0
      // so north is always reported as 0.
      if (Math.Abs(360 - result) <= tolerance)
      {
        result = 0;
      }

      return result;
    }

    private KeyValuePair<MapMember, long>? InitializeEnumerators(Dictionary<MapMember, List<long>> selection)
    {
      if (selection == null || ToolPane == null)
        return null;
      // Keep only the feature layers that have at least one of the angle fields
      List<string> fieldNameList = ToolPane.PopulateAngleSettings.AngleFields.Split(',').ToList();
      // This filter is lazy. It is evaluated again by Any and again by GetEnumerator below, so the
      // layer definitions are read each time.
      m_filteredFeatures = selection.Where(f => f.Key is FeatureLayer && (CountFields(f.Key as FeatureLayer, a => fieldNameList.Contains(a.Name, StringComparer.OrdinalIgnoreCase)) > 0));

      if (!m_filteredFeatures.Any())
      {
        Utils.AddNotification(PopulateAngleResource.PopulateAngleCommandCaption, PopulateAngleResource.PopulateAngleNoValidAttributesMessage, strConstIconUrl);
        return null;
      }
      // Initialize the enumerators
      m_filteredFeaturesEnumerator = m_filteredFeatures.GetEnumerator();
      if (m_filteredFeaturesEnumerator.MoveNext())
      {
        var selSection = m_filteredFeaturesEnumerator.Current;
        // List<long>.Enumerator is a struct. It is kept in a mutable field so the MoveNext calls
        // in NextPair advance this stored copy.
        m_OIDEnumerator = selSection.Value.GetEnumerator();
        if (m_OIDEnumerator.MoveNext())
        {
          // Provide the key value pair to select and inspect
          return new KeyValuePair<MapMember, long>(m_filteredFeaturesEnumerator.Current.Key, m_OIDEnumerator.Current);
        }
      }
      return null;
    }

    private static int CountFields(FeatureLayer layer, Func<Field, bool> predicate)
    {
      using (FeatureClass featureClass = layer.GetFeatureClass())
      using (FeatureClassDefinition definition = featureClass.GetDefinition())
      {
        return definition.GetFields().Count(predicate);
      }
    }

    private async Task<bool> LoadNextFeature(MapView mapView)
    {
      var nextPair = NextPair();

      return await LoadInspector(nextPair, mapView);
    }

    /// <summary>
    /// Requires InitializeEnumerators to have set both enumerators first. It walks every OID of a
    /// layer before moving to the next layer.
    /// </summary>
    private KeyValuePair<MapMember, long>? NextPair()
    {
      // There was a first load, so process subsequent loads here..
      if (m_OIDEnumerator.MoveNext())
      {
        return new KeyValuePair<MapMember, long>(m_filteredFeaturesEnumerator.Current.Key, m_OIDEnumerator.Current);
      }
      // Otherwise, move on to the OIDs of the next section
      if (m_filteredFeaturesEnumerator.MoveNext())
      {
        m_OIDEnumerator = m_filteredFeaturesEnumerator.Current.Value.GetEnumerator();
        if (m_OIDEnumerator.MoveNext())
        {
          return new KeyValuePair<MapMember, long>(m_filteredFeaturesEnumerator.Current.Key, m_OIDEnumerator.Current);
        }
      }
      return null;
    }

    private async Task<bool> LoadInspector(KeyValuePair<MapMember, long>? pair, MapView mapView)
    {
      if (pair != null && mapView != null)
      {
        // Loads a single feature into the inspector. That feature alone is then selected, which
        // replaces the user's selection until the run ends.
        await m_inspector.LoadAsync(pair.Value.Key, pair.Value.Value);

        // Select the feature
        var d = new Dictionary<MapMember, List<long>>();
        d.Add(pair.Value.Key, new List<long>() { pair.Value.Value });
        mapView.Map?.SetSelection(SelectionSet.FromDictionary(d));

        if (m_inspector.Shape != null)
        {
          // If the feature is the same geometry type as the last one we zoomed to, pan to the new feature
          if (_previousGeometryType == GeometryType.Polyline && m_inspector.Shape.GeometryType == GeometryType.Polyline)
          {
            await mapView.PanToAsync(m_inspector.Shape);
          }
          else
          {
            // Zoom to the new feature's extent expanded by 10%
            var expanded = m_inspector.Shape.Extent?.Expand(1.1, 1.1, true);
            // Don't zoom to extent while running in test mode
            if (!FrameworkApplication.TestMode)
            {
              await mapView.ZoomToAsync(expanded);
            }
          }
          _previousGeometryType = m_inspector.Shape.GeometryType;

          return true;
        }
        // A feature with no shape still counts as loaded, so the sequence waits for a line on it
        // too.
        return true;
      }
      return false;
    }
    #endregion
    internal async Task<bool> Execute()
    {
      _isExecuting = true;
      _numFeatureUpdatedCount = 0;
      // Saved so the view can return here after the last feature.
      _originalExtent = MapView.Active?.Extent;
      //are there any selected feature to process?
      var mapView = MapView.Active;
      await QueuedTask.Run(async () =>
      {
        var selection = mapView?.Map?.GetSelection()?.ToDictionary();
        if (selection != null && selection.Any())
        {
          // A copy of the selection is kept because LoadInspector overwrites the map selection
          // feature by feature.
          m_savedSelectedFeatures.Clear();
          foreach (var item in selection)
            m_savedSelectedFeatures.Add(item.Key, item.Value);

          var firstPair = InitializeEnumerators(selection);
          if (!await LoadInspector(firstPair, mapView))
            _isExecuting = false;
        }
        else
        {
          // With nothing selected the run never starts, and the caller receives false.
          _isExecuting = false;
        }
      }
      );
      //main action will be executed with sketch complete step
      return _isExecuting;
    }

    internal Task<bool> OnSketchComplete(Geometry geometry)
    {
      return OnSketchCompleteAsync(geometry);
    }
  }
}
