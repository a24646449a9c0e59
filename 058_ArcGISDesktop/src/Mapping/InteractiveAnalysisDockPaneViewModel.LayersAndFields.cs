/*
 * Keeps the dock pane's point, line and polygon layer lists in step with the active map, turns the
 * map selection into feature id arrays for each geometry, and fills the observer text boxes from
 * the chosen layer's fields. UpdateLayerList rebuilds the lists. The three Update*Features methods
 * then read their ids from one selection set, which GetMapSelection caches in _selection and
 * refreshes only while _selectionNeedsUpdated is set. ToMeters and FromMeters convert between a
 * unit and meters, and the map-unit converters and SetDefaults build on ToMeters before passing
 * camera, field-of-view and range values to the active view's controls.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  internal partial class InteractiveAnalysisDockPaneViewModel : DockPane
  {
    #region FieldArray usage

    /// <summary>
    /// Rebuilds PointLayers, LineLayers and PolygonLayers from the active map's flattened layer
    /// list, then drops any chosen layer that is no longer listed.
    /// </summary>
    private void UpdateLayerList()
    {
      //This can ge called to early
      if (MappingModule.ActiveMapViewInternal is null)
        return;
      //Turns the _queued up calls in to one to prevent a "recursive loop"
      _invokerUpdateLayerList.Invoke(() =>
      {
        if (MappingModule.ActiveMapViewInternal?.Map is null)
          return;

        // While the tool is inactive the rebuild is skipped and _layerListUpdateNeeded records
        // that the lists are stale, so the work is put off rather than lost.
        if (!IsToolActive)
        {
          _layerListUpdateNeeded = true;
          return;
        }

        _layerListUpdateNeeded = false;

        // Handlers come off the old point layers before the list is cleared and go back on the new
        // list at the end, so repeated rebuilds don't stack handlers on the same layer.
        foreach (Layer l in PointLayers)
          l.PropertyChanged -= DetectObjectLayer_PropertyChanged;

        PointLayers.Clear();
        LineLayers.Clear();
        PolygonLayers.Clear();

        // we need flattened list to include the subtype sub-layers
        var layers = MappingModule.ActiveMapViewInternal.Map.GetLayersAsFlattenedList();

        foreach (Layer l in layers)
        {
          if (l is BasicFeatureLayer bfl)
          {
            // Only operational and reference layers are listed; layers of any other map layer type
            // are skipped.
            if (bfl.MapLayerType == MapLayerType.Operational || bfl.MapLayerType == MapLayerType.Reference)
            {
              // special handling for subtypes
              if (LatestToolType == ExploratoryAnalysisType.ElevationProfile)
              {
                // For elevation profiles the parent SubtypeGroupLayer is offered next to its
                // sub-layers. The Contains check adds the group once, even when several of its
                // sub-layers share a shape type.
                SubtypeGroupLayer subtypeLayer = bfl.Container as SubtypeGroupLayer;
                if (subtypeLayer != null)
                {
                  if (bfl.ShapeType == mitaDorType.mitaDorPoint)  
                  {
                    if (!PointLayers.Contains(subtypeLayer))
                      PointLayers.Add(subtypeLayer);
                  }
                  else if (bfl.ShapeType == mitaDorType.mitaDorLine || bfl.ShapeType == mitaDorType.mitaDorPolyline)  
                  {
                    if (!LineLayers.Contains(subtypeLayer))
                      LineLayers.Add(subtypeLayer);
                  }
                  else if (bfl.ShapeType == mitaDorType.mitaDorEnvelope || bfl.ShapeType == mitaDorType.mitaDorPolygon)  
                  {
                    if (!PolygonLayers.Contains(subtypeLayer))
                      PolygonLayers.Add(subtypeLayer);
                  }
                }
              }

              // Each qualifying layer, sub-layers included, is also added under its own shape
              // type; shape types outside the three groups are left out of every list.
              if (bfl.ShapeType == mitaDorType.mitaDorPoint)  
                PointLayers.Add(bfl);
              else if (bfl.ShapeType == mitaDorType.mitaDorLine || bfl.ShapeType == mitaDorType.mitaDorPolyline)  
                LineLayers.Add(bfl);
              else if (bfl.ShapeType == mitaDorType.mitaDorEnvelope || bfl.ShapeType == mitaDorType.mitaDorPolygon)  
                PolygonLayers.Add(bfl);
            }
          }
        }

        //prevents an invalid selection list, we could have a few layers cleared / loaded each time.
        if (PointLayer != null && !PointLayers.Contains(PointLayer))
          PointLayer = null;

        if (LineLayer != null && !LineLayers.Contains(LineLayer))
          LineLayer = null;

        if (PolygonLayer != null && !PolygonLayers.Contains(PolygonLayer))
          PolygonLayer = null;

        foreach (Layer l in PointLayers)
          l.PropertyChanged += DetectObjectLayer_PropertyChanged;

        LoadDeepLearningLayers();
      });
    }

    /// <summary>
    /// Fills _lineFeatureIDs from the map selection for LineLayer and sets HasLineFeature from the
    /// result.
    /// </summary>
    private async void UpdateLineFeatures(bool clear, bool setDefaultLayer = false)
    {
      if (!UseLine && !UseLayer)
        return;

      if (clear)
        _lineFeatureIDs = null;

      // With setDefaultLayer, the first layer that is both selected in the TOC and in LineLayers
      // becomes LineLayer. The backing field is written and the notification raised directly; if
      // nothing matches, LineLayer keeps its value.
      if (setDefaultLayer && LineLayers.Count > 0 && MappingModule.ActiveTOC.SelectedLayers.Count > 0)
      {
        foreach (Layer l in MappingModule.ActiveTOC.SelectedLayers)
        {
          if (l is BasicFeatureLayer bfl && LineLayers.Contains(bfl))
          {
            _lineLayer = bfl;
            NotifyPropertyChanged(nameof(LineLayer));
            break;
          }
        }
      }
      // Must be awaited before _selection is read, since it may replace the cached selection set.
      await GetMapSelection();
      if (LineLayer != null)
      {
        // A feature layer reads its own selected ids. Any other chosen layer is treated as a
        // group, and the ids of listed layers whose Container is that group are concatenated:
        // sub-layer selections {1,2} and {5} give [1,2,5].
        if (LineLayer is BasicFeatureLayer)
        {
          if (_selection?.Contains(LineLayer) == true && _selection[LineLayer] != null)
          {
            try
            {
              // On OutOfMemoryException, _lineFeatureIDs keeps its previous value, which is null
              // when clear was true.
              _lineFeatureIDs = _selection[LineLayer].ToArray();
            }
            catch (OutOfMemoryException) { }
          }
        }
        else
        {
          try
          {
            List<long> ids = new List<long>();

            foreach (Layer l in LineLayers)
            {
              if (l.Container == LineLayer && _selection?.Contains(l) == true && _selection[l] != null)
              {
                ids.AddRange(_selection[l].ToArray());
              }
            }

            _lineFeatureIDs = ids.ToArray();
          }
          catch (OutOfMemoryException) { }
        }
      }
      // Null ids make the comparison false, so HasLineFeature is false.
      HasLineFeature = _lineFeatureIDs?.Count() > 0;
    }

    /// <summary>
    /// Same steps as UpdateLineFeatures for the point layer, but only the chosen layer's own
    /// selection is read; there is no group-layer branch.
    /// </summary>
    private async void UpdatePointFeatures(bool clear, bool setDefaultLayer = false)
    {
      if (!UseLine && !UseLayer)
        return;

      if (clear)
        _pointFeatureIDs = null;

      if (setDefaultLayer && PointLayers.Count > 0 && MappingModule.ActiveTOC.SelectedLayers.Count > 0)
      {
        foreach (Layer l in MappingModule.ActiveTOC.SelectedLayers)
        {
          if (l is BasicFeatureLayer bfl && PointLayers.Contains(bfl))
          {
            _pointLayer = bfl;
            NotifyPropertyChanged(nameof(PointLayer));
            break;
          }
        }
      }
      await GetMapSelection();
      if (PointLayer != null)
      {
        if (_selection?.Contains(PointLayer) == true && _selection[PointLayer] != null)
        {
          // Without clear, the previous ids stay when the layer has no entry in the selection.
          _pointFeatureIDs = _selection[PointLayer].ToArray();
        }
      }
      HasPointFeature = _pointFeatureIDs?.Count() > 0;
    }

    /// <summary>
    /// Same steps as UpdatePointFeatures for polygons, but gated only on UseLayer.
    /// </summary>
    private async void UpdatePolygonFeatures(bool clear, bool setDefaultLayer = false)
    {
      if (!UseLayer)
        return;

      if (clear)
        _polygonFeatureIDs = null;

      if (setDefaultLayer && PolygonLayers.Count > 0 && MappingModule.ActiveTOC.SelectedLayers.Count > 0)
      {
        foreach (Layer l in MappingModule.ActiveTOC.SelectedLayers)
        {
          if (l is BasicFeatureLayer bfl && PolygonLayers.Contains(bfl))
          {
            _polygonLayer = bfl;
            NotifyPropertyChanged(nameof(PolygonLayer));
            break;
          }
        }
      }
      await GetMapSelection();
      if (PolygonLayer != null)
      {
        if (_selection?.Contains(PolygonLayer) == true && _selection[PolygonLayer] != null)
        {
          _polygonFeatureIDs = _selection[PolygonLayer].ToArray();
        }
      }
      HasPolygonFeature = _polygonFeatureIDs?.Count() > 0;
    }
    /// <summary>
    /// Reads the schema of the observer layer, which is LineLayer for line of sight and PointLayer
    /// otherwise, and sets each observer text box to a matching field's alias or to a default
    /// value.
    /// </summary>
    private async void UpdateFieldList()
    {
      if (!UseLayer)
        return;

      DEFeatureClass featureClass = null;
      //Query Feature Class Gets the schema of the FC
      if ((LatestToolType == ExploratoryAnalysisType.LineOfSight ? LineLayer : PointLayer) is BasicFeatureLayer layer)
      {
        try
        {
          // Any exception leaves featureClass null, which is handled the same as a layer with no
          // fields.
          featureClass = await ((IInternalBasicFeatureLayer)layer).QueryFeatureClass();
        }
        catch (Exception) { }
      }

      // Raised before the backing fields are written and lowered only after the last notification,
      // so code that checks it sees the whole batch as one update.
      _updatingProperty = true;

      _fields = featureClass?.Fields;
      if (_fields?.FieldArray != null)
      {
        // Current numeric values win; otherwise the defaults are 0, 0, 60, 45, 10 and 600, with
        // both ranges in meters.
        _azimuthText = Azimuth?.ToString() ?? 0.ToString();
        _pitchText = Pitch?.ToString() ?? 0.ToString();
        _horizontalAngleText = HorizontalAngle?.ToString() ?? 60.ToString();
        _verticalAngleText = VerticalAngle?.ToString() ?? 45.ToString();
        _minimumRangeText = MinimumRange?.ToString() ?? 10.ToString();
        _maximumRangeText = MaximumRange?.ToString() ?? 600.ToString();
        _minimumRangeUnit = esriUnits.esriMeters;
        _maximumRangeUnit = esriUnits.esriMeters;

        // Each field name is compared case-insensitively with the resource text stripped of
        // spaces, or with a fixed name. A match puts the field's alias into the text box, and a
        // later match overwrites an earlier one. For example, a field named "maxdistance" with
        // alias "Max Dist" sets _maximumRangeText to "Max Dist".
        foreach (Field field in _fields.FieldArray)
        {
          // This writes into the Field object itself, so an empty alias shows the field name from
          // here on.
          if (String.IsNullOrWhiteSpace(field.AliasName))
            field.AliasName = field.Name;

          // check for the known fields used by an observer point layer to populate the input textboxes
          if (String.Compare(field.Name, InteractiveAnalysisRes.Azimuth.Replace(" ", ""), true) == 0 || String.Compare(field.Name, "Heading", true) == 0)
            _azimuthText = field.AliasName;

          if (String.Compare(field.Name, InteractiveAnalysisRes.Tilt.Replace(" ", ""), true) == 0 || String.Compare(field.Name, "Tilt", true) == 0)
            _pitchText = field.AliasName;

          if (String.Compare(field.Name, InteractiveAnalysisRes.HorizontalAngle.Replace(" ", ""), true) == 0 || String.Compare(field.Name, "HorizontalAngle", true) == 0)
            _horizontalAngleText = field.AliasName;

          if (String.Compare(field.Name, InteractiveAnalysisRes.VerticalAngle.Replace(" ", ""), true) == 0 || String.Compare(field.Name, "VerticalAngle", true) == 0)
            _verticalAngleText = field.AliasName;

          if (String.Compare(field.Name, InteractiveAnalysisRes.MinDistanceFieldName.Replace(" ", ""), true) == 0 || String.Compare(field.Name, "MinDistance", true) == 0)
            _minimumRangeText = field.AliasName;

          if (String.Compare(field.Name, InteractiveAnalysisRes.MaxDistanceFieldName.Replace(" ", ""), true) == 0 || String.Compare(field.Name, "MaxDistance", true) == 0)
            _maximumRangeText = field.AliasName;
        }
      }

      // Notifications go out even when no fields were found, so bindings refresh when the field
      // list becomes empty.
      NotifyPropertyChanged(nameof(ShowFields));
      NotifyPropertyChanged(nameof(FieldArray));
      NotifyPropertyChanged(nameof(NumericFieldArray));
      NotifyPropertyChanged(nameof(AzimuthText));
      NotifyPropertyChanged(nameof(AzimuthTextTooltip));
      NotifyPropertyChanged(nameof(PitchText));
      NotifyPropertyChanged(nameof(PitchTextTooltip));
      NotifyPropertyChanged(nameof(HorizontalAngleText));
      NotifyPropertyChanged(nameof(HorizontalAngleTextTooltip));
      NotifyPropertyChanged(nameof(VerticalAngleText));
      NotifyPropertyChanged(nameof(VerticalAngleTextTooltip));
      NotifyPropertyChanged(nameof(MinimumRangeText));
      NotifyPropertyChanged(nameof(MinimumRangeTextTooltip));
      NotifyPropertyChanged(nameof(MaximumRangeText));
      NotifyPropertyChanged(nameof(MaximumRangeTextTooltip));
      NotifyPropertyChanged(nameof(MinimumRangeUnit));
      NotifyPropertyChanged(nameof(MaximumRangeUnit));

      _updatingProperty = false;
    }

    #endregion

    /// <summary>
    /// Return the current tool back to Viewshed, Line Of Sight, or No tool cache the click point on first click
    /// </summary>
    private void ResetTool()
    {
      // Without a click position, when one is required, the exploratory analysis tool is made
      // current to capture it; otherwise the last selection tool is restored.
      if (!UseLine)
        return;

      if (!HasClickPosition && ClickPositionRequired)
      {
        FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploratoryAnalysisTool");
      }
      else
      {
        FrameworkApplication.SetCurrentToolAsync(MappingModule.Internal.LastSelectionTool);
      }
    }

    /// <summary>
    /// Queries the map selection on the QueuedTask thread only when _selectionNeedsUpdated is set,
    /// and stores it in _selection for the Update*Features methods.
    /// </summary>
    private async Task GetMapSelection()
    {
      if (_selectionNeedsUpdated)
      {
        SelectionSet selectionSet = await QueuedTask.Run(() =>
        {
          return MappingModule.ActiveMapViewInternal?.Map?.GetSelection();
        });

        _selection = selectionSet;
      }

      // The flag is cleared on every call, so later calls reuse _selection until something sets it
      // again.
      _selectionNeedsUpdated = false;
    }

    /// <summary>
    /// Converts the offset to meters, then divides by the view's height meters per unit. Without a
    /// MapViewInternal the value is returned in meters.
    /// </summary>
    private double ConvertZOffsetToMapUnit(double offset, esriUnits unit)
    {
      if (MappingModule.ActiveMapViewInternal is not MapViewInternal view)
        return ToMeters(offset, unit);
      else
        return ToMeters(offset, unit) / view.GetHeightMetersPerUnit();
    }

    /// <summary>
    /// Converts a distance in the given unit to the view's spatial reference units. With no view or
    /// no unit, the input is returned unconverted.
    /// </summary>
    internal double ConvertDistanceToMapUnit(double distance, esriUnits unit)
    {
      if (MappingModule.ActiveMapViewInternal is not MapViewInternal view || view.SpatialReference?.Unit is null)
        return distance;

      // For example, 100 feet becomes 30.48 meters. A Cartesian unit with ConversionFactor 1 then
      // returns 30.48.
      double d = ToMeters(distance, unit);

      // "almost in degrees" - the viewshed math is done in Cartesian and then you are convert the angular distance to mapdistance (in the spatial ref units) from there 
      if (view.SpatialReference.Unit.UnitType == UnitType.Cartesian)
      {
        // Cartesian units: meters divided by the unit's ConversionFactor.
        return (d / view.SpatialReference.Unit.ConversionFactor);
      }
      else if (view.SpatialReference.Unit.UnitType == UnitType.Angular)
      {
        //Cartesian to Degrees (longitude) distance
        return (d * Math.PI / 20015077.0 / view.SpatialReference.Unit.ConversionFactor);
      }
      else
      {
        // Unit types that are neither Cartesian nor angular return the original input, not the
        // meter value.
        return distance;
      }
    }

    /// <summary>
    /// Multiplies by meters per unit. For example, 2 km gives 2000 and 10 ft gives about 3.048.
    /// Unknown units pass through unchanged.
    /// </summary>
    internal double ToMeters(double value, esriUnits units)
    {
      switch (units)
      {
        case esriUnits.esriFeet:
          return value * 0.3048006096012192;
        case esriUnits.esriYards:
          return value * 0.9144018288036576;
        case esriUnits.esriMiles:
          return value * 1609.3472186944373750;
        case esriUnits.esriNauticalMiles:
          return value * 1853.2480000000000000;
        case esriUnits.esriInches:
          return value * 0.0254000508001016;
        case esriUnits.esriMeters:
          return value;
        case esriUnits.esriKilometers:
          return value * 1000.0;
        case esriUnits.esriDecimeters:
          return value * 0.1;
        case esriUnits.esriCentimeters:
          return value * 0.01;
        case esriUnits.esriMillimeters:
          return value * 0.001;
        default:
          return value;
      }
    }

    /// <summary>
    /// Inverse of ToMeters, dividing by the same factors. For example, 1000 m to miles gives about
    /// 0.6214. Unknown units pass through unchanged.
    /// </summary>
    internal double FromMeters(double value, esriUnits toUnits)
    {
      switch (toUnits)
      {
        case esriUnits.esriFeet:
          return value / 0.3048006096012192;
        case esriUnits.esriYards:
          return value / 0.9144018288036576;
        case esriUnits.esriMiles:
          return value / 1609.3472186944373750;
        case esriUnits.esriNauticalMiles:
          return value / 1853.2480000000000000;
        case esriUnits.esriInches:
          return value / 0.0254000508001016;
        case esriUnits.esriMeters:
          return value;

        case esriUnits.esriKilometers:
          return value / 1000.0;
        case esriUnits.esriDecimeters:
          return value / 0.1;
        case esriUnits.esriCentimeters:
          return value / 0.01;
        case esriUnits.esriMillimeters:
          return value / 0.001;
        default:
          return value;
      }
    }

    /// <summary>
    /// Opens the expression builder on the observer layer and returns the edited text, or
    /// currentText when there is no layer, the dialog gives no result, the result is rejected or an
    /// exception is thrown.
    /// </summary>
    private string EditExpression(string currentText)
    {
      if (!((LatestToolType == ExploratoryAnalysisType.LineOfSight ? LineLayer : PointLayer) is BasicFeatureLayer layer))
        return currentText;

      try
      {
        var initialText = currentText;

        // Text that is already a field name or alias starts the builder empty; other text, such as
        // "45", is passed in to be edited.
        if (FieldArray?.Select(f => f.Name).Contains(initialText) == true || FieldArray?.Select(f => f.AliasName).Contains(initialText) == true)
          initialText = string.Empty;

        BasicExpressionViewModel textExpressionBuilderVM = new(layer, initialText, TextExpressionBuilderRes.InitialExpressionFileName);
        ExpressionBuilderPopupViewModel expressionPopup = new(textExpressionBuilderVM);
        DialogManager.ShowDialog(expressionPopup);
        // A DialogResult with no value or a blank expression keeps the original text.
        if (!expressionPopup.DialogResult.HasValue || String.IsNullOrWhiteSpace(textExpressionBuilderVM.Expression))
          return currentText;

        initialText = textExpressionBuilderVM.Expression.Trim();
        // A number is always accepted. Other text is kept only when a field list exists and the
        // text is not one of its field names, so a bare field name such as "Heading" returns
        // currentText.
        if (double.TryParse(initialText, out double result) == false && FieldArray?.Select(f => f.Name).Contains(initialText) != false)
          return currentText;

        return initialText;
      }
      catch { }

      return currentText;
    }

    /// <summary>
    /// Maps an alias shown in a text box back to the numeric field's Name; the first matching alias
    /// wins, and unmatched text is returned as is.
    /// </summary>
    private string AliasNameToName(string currentText)
    {
      if (NumericFieldArray == null)
        return currentText;

      foreach (Field field in NumericFieldArray)
        if (field.AliasName == currentText)
          return field.Name;

      return currentText;
    }

    /// <summary>
    /// Pushes default analysis settings for the current tool type to the active view's controls.
    /// </summary>
    private void SetDefaults()
    {
      HidePropertiesOverlay(true, false); // Force hide the visibility analysis editing GraphicsOverlay

      // Multipass and Line of Sight uses a different format
      if (TabIndex != 0)
      {
        // Tabs other than the first take their values from SetPropertiesToItem instead.
        SetPropertiesToItem();
        return;
      }

      _invokerSetDefaults.Invoke(() =>
      {
        // The callback runs later through _invokerSetDefaults, so the tab, view validity and
        // active view are checked again inside it.
        if (TabIndex != 0 || !IsValidView || MappingModule.ActiveMapViewInternal is null)
          return;

        // Elevation profile and object detection get no defaults from here.
        if (LatestToolType == ExploratoryAnalysisType.ElevationProfile || LatestToolType == ExploratoryAnalysisType.ObjectDetection)
          return;

        if (LatestToolType == ExploratoryAnalysisType.SliceRect || LatestToolType == ExploratoryAnalysisType.SliceBox || LatestToolType == ExploratoryAnalysisType.SliceCylinder || LatestToolType == ExploratoryAnalysisType.SliceSphere)
        {
          // Slice tools start at the origin with extents of 1 on each axis and inward culling.
          WKSPointZ target = new() { X = 0, Y = 0, Z = 0 };
          double x = 1, y = 1, z = 1;
          var cullDirection = ExploratoryAnalysisCullDirection.Inward;

          MappingModule.ActiveMapViewInternal.Controls.SetExploratoryAnalysisSliceDefaults(target, x, y, z, cullDirection);
          return;
        }

        // Cut and fill starts pitched 90 with 100 by 100 extents, a buffer of 1 and inward
        // culling.
        if (LatestToolType == ExploratoryAnalysisType.CutAndFillRect || LatestToolType == ExploratoryAnalysisType.CutAndFillPolygon)
        {
          WKSPointZ target = new() { X = 0, Y = 90, Z = 0 }; // X = Heading, Y = Pitch, Z = Roll
          double x = 100, y = 100, bufferZ = 1;
          var cullDirection = ExploratoryAnalysisCullDirection.Inward;

          MappingModule.ActiveMapViewInternal.Controls.SetExploratoryAnalysisSliceDefaults(target, x, y, bufferZ, cullDirection);
          return;
        }

        //The tools expect radians in CamersInfo, internally they are converted to degrees to work with the MapView.Camera class
        //When used from anywhere else the user needs to convert to and from radians.
        CameraInfo cameraInfo = new CameraInfo();
        // The eye sits at Z = 1 with no roll; heading and pitch come from the current settings.
        cameraInfo.EyeXYZ.Z = 1.0;

        cameraInfo.Heading = Heading; // Stays in degrees
        cameraInfo.Pitch = _pitch;
        cameraInfo.Roll = 0.0;

        WKSPoint fieldOfViewXY = new WKSPoint();
        fieldOfViewXY.X = _horizontalAngle;   // Stays in degrees
        fieldOfViewXY.Y = _verticalAngle;     // Stays in degrees

        // Ranges and offsets go to the controls in meters: a 600 m maximum stays 600, and 2 km
        // becomes 2000.
        double minimumRange = ToMeters(_minimumRange, MinimumRangeUnit);
        double maximumRange = ToMeters(_maximumRange, MaximumRangeUnit);

        double offset = ToMeters(Offset, OffsetUnit);
        double targetOffset = ToMeters(TargetOffset, TargetOffsetUnit);

        // A two-click threat dome overrides the ranges: maximum 10 and minimum 10 / 60, about
        // 0.167.
        if (UseMouseTwoClicks && LatestToolType == ExploratoryAnalysisType.ThreatDome)
        {
          maximumRange = 10;
          minimumRange = maximumRange / 60;
        }

        MappingModule.ActiveMapViewInternal.Controls.SetExploratoryAnalysisDefaults(cameraInfo, fieldOfViewXY, minimumRange, maximumRange, offset, targetOffset);
      });
    }
  }
}
