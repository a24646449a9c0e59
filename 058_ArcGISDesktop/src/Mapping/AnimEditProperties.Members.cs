using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The members of the edit pane that its pieces and the animation's commands call, over the
  /// fields of the main piece: the selection of keyframes and of their parameters, the on states,
  /// transitions and values of the selected keyframes' parameters, and the screen overlays.
  /// </summary>
  internal partial class AnimEditProperties
  {
    bool _isOverlayEditingText;
    bool _isOverlayEditingMovable;
    bool _supressRefreshGraphics;

    #region selection

    /// <summary>The selection follows the current time (the keyframe there) rather than keyframes picked in the pane.</summary>
    public bool UseRibbonSelection
    {
      get => _useRibbonSelection;
      set
      {
        if (SetProperty(ref _useRibbonSelection, value, () => UseRibbonSelection))
        {
          // The keyframes picked in the pane give way to the one at the current time.
          if (value)
            _selectedKeyframes.Clear();
          NotifyTrackEditor();
        }
      }
    }

    /// <summary>The selected keyframes can be edited: they are picked in the pane, or a keyframe is at the current time.</summary>
    public bool SelectionEditable => !UseRibbonSelection || _vm.CurrentKeyframe != null;

    /// <summary>More than one keyframe is selected, so the selection is not reduced to the current keyframe.</summary>
    public bool BlockCurrentKeyframe
    {
      get => _blockCurrentKeyframe;
      set => SetProperty(ref _blockCurrentKeyframe, value, () => BlockCurrentKeyframe);
    }

    /// <summary>A keyframe of the track holds exploratory analyses.</summary>
    public bool HasAnalyses => _vm.HasAnalyses;

    /// <summary>The selection is shown anew on the timeline's keys; with notify the selection itself is announced.</summary>
    void MarkSelection(bool notify)
    {
      UpdateTimelineKeys();
      if (notify)
        NotifyPropertyChanged(() => SelectedKeyframes);
    }

    /// <summary>The timeline's keys and ticks are read again.</summary>
    void UpdateTimelineKeys()
    {
      NotifyPropertyChanged(() => KeysOnTimeline);
      NotifyPropertyChanged(() => TicksOnTimeline);
    }

    /// <summary>The selected layer range rows (their key IDs).</summary>
    public ObservableCollection<string> SelectedLayerRangeProperties => _selectedLayerRangeProperties;

    /// <summary>The selected layer rows (their layer URIs).</summary>
    public ObservableCollection<string> SelectedLayerProperties => _selectedLayerProperties;

    /// <summary>The selected surface rows (their surface IDs).</summary>
    public ObservableCollection<string> SelectedSurfaceProperties => _selectedSurfaceProperties;

    /// <summary>The selected analysis rows (their analysis IDs).</summary>
    public ObservableCollection<string> SelectedAnalysisProperties => _selectedAnalysisProperties;

    /// <summary>The layer ranges of the selected keyframes, as the track editor lists them.</summary>
    public ObservableCollection<EditorKeyframeRangeLayer> SelectedKeyframesRangeLayers => _selectedKeyframesRangeLayers;

    /// <summary>
    /// A row of a layer, range layer, surface or analysis was picked: it becomes the anchor of a
    /// later shift-click, and the track editor shows the selection a moment later.
    /// </summary>
    void SelectedProperties_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems?.Count > 0)
      {
        var id = e.NewItems[e.NewItems.Count - 1] as string;
        if (sender == _selectedLayerRangeProperties)
          _layerRangeMarkerId = id;
        else if (sender == _selectedLayerProperties)
          _markerUri = id;
        else if (sender == _selectedSurfaceProperties)
          _markerId = id;
        else if (sender == _selectedAnalysisProperties)
          _markerAnalysisId = id;
        _lastMarkerWasSimpleProp = false;
      }
      _ = _invokerSelPropCollectionChanged.Invoke(() => NotifyTrackEditorKeyframesPropsSelection());
    }

    /// <summary>
    /// A shift-click from a layer range row (the anchor) to the range's min or max row: the range
    /// rows from the clicked one down, and the layer range rows up to the anchor.
    /// </summary>
    void SelectMixedRangeTypes(KeyframeParamType paramType, string layerRangeMarkerId)
    {
      for (int i = (int)paramType; i <= (int)KeyframeParamType.RangeMax; i++)
      {
        var type = (KeyframeParamType)i;
        if (IsRangeParam(type) && !SelectedKeyframesProperties.Contains(type))
          SelectedKeyframesProperties.Add(type);
      }
      foreach (var layer in SelectedKeyframesRangeLayers)
      {
        if (!SelectedLayerRangeProperties.Contains(layer.KeyID))
          SelectedLayerRangeProperties.Add(layer.KeyID);
        if (layer.KeyID == layerRangeMarkerId)
          break;
      }
    }

    /// <summary>The isosurface, section, slice or analysis point that the voxel and analysis rows edit.</summary>
    public int SelectedKeyframesSubPropTarget
    {
      get => _selectedKeyframesSubPropTarget;
      set
      {
        if (SetProperty(ref _selectedKeyframesSubPropTarget, value, () => SelectedKeyframesSubPropTarget))
        {
          NotifyTrackEditorLayerProps();
          NotifyTrackEditorAnalysisProps();
        }
      }
    }

    /// <summary>The name of the elevation source whose visibility the surface rows edit.</summary>
    public string SelectedKeyframesSurfaceSource
    {
      get => _selectedKeyframesSurfaceSource;
      set
      {
        if (SetProperty(ref _selectedKeyframesSurfaceSource, value, () => SelectedKeyframesSurfaceSource))
          NotifyTrackEditorSurfaceProps();
      }
    }

    #endregion

    #region track editor notifications

    /// <summary>The track editor reads all of the pane's properties again.</summary>
    internal void NotifyTrackEditor()
    {
      NotifyPropertyChanged(string.Empty);
    }

    void NotifyTrackEditorKeyframesPropsSelection()
    {
      NotifyPropertyChanged(() => SelectedKeyframesProperties);
      NotifyPropertyChanged(() => SelectedKeyframeCameraPropsSelected);
      NotifyPropertyChanged(() => SelectedKeyframeTimePropsSelected);
    }

    void NotifyTrackEditorCameraProps()
    {
      NotifyPropertyChanged(() => SelectedKeyframeCameraOn);
      NotifyPropertyChanged(() => SelectedKeyframeCameraPositionOn);
      NotifyPropertyChanged(() => SelectedKeyframeCameraRotationOn);
      NotifyPropertyChanged(() => SelectedKeyframeCameraFOVOn);
      NotifyPropertyChanged(() => SelectedKeyframeCameraXOn);
      NotifyPropertyChanged(() => SelectedKeyframeCameraYOn);
      NotifyPropertyChanged(() => SelectedKeyframeCameraZOn);
      NotifyPropertyChanged(() => SelectedKeyframeCameraHeadingOn);
      NotifyPropertyChanged(() => SelectedKeyframeCameraPitchOn);
      NotifyPropertyChanged(() => SelectedKeyframeCameraRollOn);
      NotifyPropertyChanged(() => SelectedKeyframeCameraLookAtOn);
      NotifyPropertyChanged(() => SelectedKeyframeCameraTransition);
      NotifyPropertyChanged(() => SelectedKeyframeCameraPositionTransition);
      NotifyPropertyChanged(() => SelectedKeyframeCameraRotationTransition);
      NotifyPropertyChanged(() => SelectedKeyframeCameraFOVTransition);
      NotifyPropertyChanged(() => SelectedKeyframeCameraTransitionScale);
      NotifyPropertyChanged(() => SelectedKeyframeCameraTransitionScaleEnabled);
    }

    void NotifyTrackEditorLayerProps()
    {
      SelectedKeyframesLayersDirty = true;
      NotifyPropertyChanged(() => SelectedLayerProperties);
    }

    void NotifyTrackEditorSurfaceProps()
    {
      SelectedKeyframesSurfacesDirty = true;
      NotifyPropertyChanged(() => SelectedSurfaceProperties);
      NotifyPropertyChanged(() => SelectedKeyframesSurfaceSource);
    }

    void NotifyTrackEditorAnalysisProps()
    {
      SelectedKeyframesAnalysesDirty = true;
      NotifyPropertyChanged(() => SelectedAnalysisProperties);
      NotifyPropertyChanged(() => HasAnalyses);
      NotifyPropertyChanged(() => DisplayAnalyses);
    }

    void NotifyTrackEditorWeatherProps()
    {
      SelectedKeyframesWeatherDirty = true;
      NotifyPropertyChanged(() => DisplayWeather);
    }

    #endregion

    #region on states, transitions and values of the selected keyframes

    /// <summary>
    /// Whether the selected keyframes animate the parameter: true or false when they agree, null
    /// when they are mixed (false without a selection).
    /// </summary>
    bool? GetSelectedKeyParamOn(KeyframeParamType type, string id = null)
    {
      bool? on = null;
      bool first = true;
      foreach (var key in SelectedKeyframes)
      {
        bool keyOn = GetTransition(type, key, id) != AnimationTransition.None;
        if (first)
          on = keyOn;
        else if (on != keyOn)
          return null;
        first = false;
      }
      return first ? false : on;
    }

    /// <summary>
    /// Turns the parameter on (its default transition) or off (None) on the selected keyframes;
    /// null (mixed) changes nothing.
    /// </summary>
    void SetSelectedKeyParamOn(bool? value, KeyframeParamType type, string id = null)
    {
      if (!value.HasValue)
        return;
      foreach (var key in SelectedKeyframes.ToArray())
        SetTransition(value.Value ? AnimationTransition.Default : AnimationTransition.None, type, key, id);
    }

    /// <summary>
    /// The transition the selected keyframes share for the parameters (parameters they don't
    /// animate left aside); -1 when they differ, None when none animates them.
    /// </summary>
    AnimationTransition GetSelectedKeyTransition(params KeyframeParamType[] types)
    {
      AnimationTransition? shared = null;
      foreach (var key in SelectedKeyframes)
      {
        foreach (var type in types)
        {
          var transition = GetTransition(type, key);
          if (transition == AnimationTransition.None)
            continue;
          if (shared == null)
            shared = transition;
          else if (shared != transition)
            return (AnimationTransition)(-1);
        }
      }
      return shared ?? AnimationTransition.None;
    }

    void SetSelectedKeyTransition(AnimationTransition transition, params KeyframeParamType[] types)
    {
      // -1 is the mixed state the getter shows; it is no transition to set.
      if ((int)transition < 0)
        return;
      foreach (var key in SelectedKeyframes.ToArray())
        foreach (var type in types)
          SetTransition(transition, type, key);
      NotifyTrackEditorCameraProps();
    }

    /// <summary>The value the selected keyframes share for the parameter; NaN when they differ or none holds it.</summary>
    double GetSelectedKeyParamValue(KeyframeParamType type, string id = null)
    {
      double result = double.NaN;
      bool first = true;
      foreach (var key in SelectedKeyframes)
      {
        var value = GetValue(type, key, id);
        if (first)
          result = value;
        else if (!(value == result || (double.IsNaN(value) && double.IsNaN(result))))
          return double.NaN;
        first = false;
      }
      return result;
    }

    /// <summary>Writes the value of the parameter into every selected keyframe.</summary>
    void SetSelectedKeyParamValue(double value, KeyframeParamType type, string id = null)
    {
      foreach (var key in SelectedKeyframes.ToArray())
        SetValue(value, type, key, id);
      NotifyTrackEditor();
    }

    bool? CombineOn(params bool?[] states)
    {
      if (states.Any(s => !s.HasValue))
        return null;
      return states.All(s => s.Value) ? true : states.All(s => !s.Value) ? false : null;
    }

    public bool? SelectedKeyframeCameraXOn
    {
      get => GetSelectedKeyParamOn(KeyframeParamType.CameraX);
      set { SetSelectedKeyParamOn(value, KeyframeParamType.CameraX); NotifyTrackEditorCameraProps(); }
    }

    public bool? SelectedKeyframeCameraYOn
    {
      get => GetSelectedKeyParamOn(KeyframeParamType.CameraY);
      set { SetSelectedKeyParamOn(value, KeyframeParamType.CameraY); NotifyTrackEditorCameraProps(); }
    }

    /// <summary>Z, scale and elevation share one on state.</summary>
    public bool? SelectedKeyframeCameraZOn
    {
      get => GetSelectedKeyParamOn(KeyframeParamType.CameraZ);
      set { SetSelectedKeyParamOn(value, KeyframeParamType.CameraZ); NotifyTrackEditorCameraProps(); }
    }

    public bool? SelectedKeyframeCameraHeadingOn
    {
      get => GetSelectedKeyParamOn(KeyframeParamType.CameraHeading);
      set { SetSelectedKeyParamOn(value, KeyframeParamType.CameraHeading); NotifyTrackEditorCameraProps(); }
    }

    public bool? SelectedKeyframeCameraPitchOn
    {
      get => GetSelectedKeyParamOn(KeyframeParamType.CameraPitch);
      set { SetSelectedKeyParamOn(value, KeyframeParamType.CameraPitch); NotifyTrackEditorCameraProps(); }
    }

    public bool? SelectedKeyframeCameraRollOn
    {
      get => GetSelectedKeyParamOn(KeyframeParamType.CameraRoll);
      set { SetSelectedKeyParamOn(value, KeyframeParamType.CameraRoll); NotifyTrackEditorCameraProps(); }
    }

    public bool? SelectedKeyframeCameraFOVOn
    {
      get => GetSelectedKeyParamOn(KeyframeParamType.CameraFOV);
      set { SetSelectedKeyParamOn(value, KeyframeParamType.CameraFOV); NotifyTrackEditorCameraProps(); }
    }

    /// <summary>The three look-at axes share one on state.</summary>
    public bool? SelectedKeyframeCameraLookAtOn
    {
      get => GetSelectedKeyParamOn(KeyframeParamType.CameraLookAtX);
      set { SetSelectedKeyParamOn(value, KeyframeParamType.CameraLookAtX); NotifyTrackEditorCameraProps(); }
    }

    /// <summary>X, Y and Z together.</summary>
    public bool? SelectedKeyframeCameraPositionOn
    {
      get => CombineOn(SelectedKeyframeCameraXOn, SelectedKeyframeCameraYOn, SelectedKeyframeCameraZOn);
      set
      {
        SetSelectedKeyParamOn(value, KeyframeParamType.CameraX);
        SetSelectedKeyParamOn(value, KeyframeParamType.CameraY);
        SetSelectedKeyParamOn(value, KeyframeParamType.CameraZ);
        NotifyTrackEditorCameraProps();
      }
    }

    /// <summary>Heading, pitch and roll together.</summary>
    public bool? SelectedKeyframeCameraRotationOn
    {
      get => CombineOn(SelectedKeyframeCameraHeadingOn, SelectedKeyframeCameraPitchOn, SelectedKeyframeCameraRollOn);
      set
      {
        SetSelectedKeyParamOn(value, KeyframeParamType.CameraHeading);
        SetSelectedKeyParamOn(value, KeyframeParamType.CameraPitch);
        SetSelectedKeyParamOn(value, KeyframeParamType.CameraRoll);
        NotifyTrackEditorCameraProps();
      }
    }

    public bool? SelectedKeyframeRangeMinOn
    {
      get => GetSelectedKeyParamOn(KeyframeParamType.RangeMin);
      set { SetSelectedKeyParamOn(value, KeyframeParamType.RangeMin); NotifyTrackEditor(); }
    }

    public bool? SelectedKeyframeRangeMaxOn
    {
      get => GetSelectedKeyParamOn(KeyframeParamType.RangeMax);
      set { SetSelectedKeyParamOn(value, KeyframeParamType.RangeMax); NotifyTrackEditor(); }
    }

    public bool? SelectedKeyframeTimeMinOn
    {
      get => GetSelectedKeyParamOn(KeyframeParamType.TimeMin);
      set { SetSelectedKeyParamOn(value, KeyframeParamType.TimeMin); NotifyTrackEditor(); }
    }

    public bool? SelectedKeyframeTimeMaxOn
    {
      get => GetSelectedKeyParamOn(KeyframeParamType.TimeMax);
      set { SetSelectedKeyParamOn(value, KeyframeParamType.TimeMax); NotifyTrackEditor(); }
    }

    public AnimationTransition SelectedKeyframeCameraPositionTransition
    {
      get => GetSelectedKeyTransition(KeyframeParamType.CameraX, KeyframeParamType.CameraY, KeyframeParamType.CameraZ);
      set => SetSelectedKeyTransition(value, KeyframeParamType.CameraX, KeyframeParamType.CameraY, KeyframeParamType.CameraZ);
    }

    public AnimationTransition SelectedKeyframeCameraRotationTransition
    {
      get => GetSelectedKeyTransition(KeyframeParamType.CameraHeading, KeyframeParamType.CameraPitch, KeyframeParamType.CameraRoll);
      set => SetSelectedKeyTransition(value, KeyframeParamType.CameraHeading, KeyframeParamType.CameraPitch, KeyframeParamType.CameraRoll);
    }

    public AnimationTransition SelectedKeyframeCameraFOVTransition
    {
      get => GetSelectedKeyTransition(KeyframeParamType.CameraFOV);
      set => SetSelectedKeyTransition(value, KeyframeParamType.CameraFOV);
    }

    /// <summary>
    /// Includes the layer's range in the selected keyframes (taken from the first keyframe of the
    /// track that holds it) or leaves it out of them; null (mixed) changes nothing.
    /// </summary>
    void SetSelectedLayerRangeIncluded(bool? included, string layerURI, string rangeName)
    {
      if (!included.HasValue)
        return;
      bool Matches(CIMLayerRange range) => range != null && range.LayerURI == layerURI && range.RangeName == rangeName;
      foreach (var key in SelectedKeyframes.ToArray())
      {
        var extents = key.Keyframe.Range?.LayerRangeExtents ?? new CIMLayerRange[0];
        if (extents.Any(Matches) == included.Value)
          continue;
        if (included.Value)
        {
          var source = Keyframes.Select(k => k.Keyframe.Range?.LayerRangeExtents?.FirstOrDefault(Matches)).FirstOrDefault(r => r != null);
          if (source == null)
            continue;
          SetTransition(AnimationTransition.Default, KeyframeParamType.RangeLayers, key);
          key.Keyframe.Range.LayerRangeExtents = extents.Append(source.Clone()).ToArray();
        }
        else
          key.Keyframe.Range.LayerRangeExtents = extents.Where(r => !Matches(r)).ToArray();
        key.ThumbnailWasFullyDrawn = false;
      }
      SelectedKeyframesRangeLayersDirty = true;
      NotifyTrackEditor();
    }

    /// <summary>The weather a keyframe takes when its weather is turned on: sunny, with the pane's wind.</summary>
    CIMWeatherEffect GetDefaultWeather()
    {
      return new CIMSunnyWeatherEffect
      {
        IsActive = true,
        WindDirection = _weatherWindDirection,
        WindSpeed = _weatherWindSpeed
      };
    }

    #endregion

    #region camera property editors

    public EditorProperty CameraXProperty => _cameraXProperty;
    public EditorProperty CameraYProperty => _cameraYProperty;
    public EditorProperty CameraZProperty => _cameraZProperty;
    public EditorProperty CameraHeadingProperty => _cameraHeadingProperty;
    public EditorProperty CameraPitchProperty => _cameraPitchProperty;
    public EditorProperty CameraRollProperty => _cameraRollProperty;
    public EditorProperty CameraFOVProperty => _cameraFOVProperty;
    public EditorProperty CameraLookAtXProperty => _cameraLookAtXProperty;
    public EditorProperty CameraLookAtYProperty => _cameraLookAtYProperty;
    public EditorProperty CameraLookAtZProperty => _cameraLookAtZProperty;

    #endregion

    #region screen overlays

    /// <summary>
    /// The screen overlays of the active track, made anew when another track becomes active; adding
    /// or removing one writes the track's screen graphics.
    /// </summary>
    public ObservableCollection<ScreenOverlayGraphic> ScreenOverlayGraphics
    {
      get
      {
        var trackName = _vm.CurrentTrackName;
        if (_screenOverlayGraphics == null || _screenOverlayGraphicsTrackName != trackName)
        {
          if (_screenOverlayGraphics != null)
            _screenOverlayGraphics.CollectionChanged -= ScreenOverlayGraphics_CollectionChanged;
          _screenOverlayGraphicsTrackName = trackName;
          var screenGraphics = _vm.FindTrack(trackName)?.ScreenGraphics ?? new CIMAnimationScreenGraphic[0];
          _screenOverlayGraphics = new ObservableCollection<ScreenOverlayGraphic>(screenGraphics.Where(g => g != null)
            .Select(g => ScreenOverlayHelpers.CreateScreenOverlay(g, ScreenOverlayGraphicAliasChanged)));
          _screenOverlayGraphics.CollectionChanged += ScreenOverlayGraphics_CollectionChanged;
          _selectedScreenOverlayGraphic = null;
          _lastSelectedScreenOverlayGraphic = null;
        }
        return _screenOverlayGraphics;
      }
    }

    void ScreenOverlayGraphics_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      var track = _vm.FindTrack(_screenOverlayGraphicsTrackName);
      if (track != null)
        track.ScreenGraphics = _screenOverlayGraphics.Where(g => g.ScreenGraphic != null).Select(g => g.ScreenGraphic).ToArray();
    }

    /// <summary>An overlay was renamed: the list shows it a moment later.</summary>
    internal void ScreenOverlayGraphicAliasChanged(ScreenOverlayGraphic graphic)
    {
      _ = _invokerOverlayAliasChanged.Invoke(() => NotifyPropertyChanged(() => ScreenOverlayGraphics));
    }

    /// <summary>The overlay selected last; the selection setter skips it, so it is set to null to select it anew.</summary>
    public ScreenOverlayGraphic LastSelectedScreenOverlayGraphic
    {
      get => _lastSelectedScreenOverlayGraphic;
      set => _lastSelectedScreenOverlayGraphic = value;
    }

    public ScreenOverlayGraphic SelectedScreenOverlayGraphic
    {
      get => _selectedScreenOverlayGraphic;
      set
      {
        if (_resettingOverlaySelection || value == _lastSelectedScreenOverlayGraphic)
          return;
        _lastSelectedScreenOverlayGraphic = value;
        SetProperty(ref _selectedScreenOverlayGraphic, value, () => SelectedScreenOverlayGraphic);
        UpdateSelectedScreenOverlayProperties();
      }
    }

    /// <summary>The overlay whose symbol the properties show; null shows the list.</summary>
    public ScreenOverlayGraphic ScreenOverlaySymbolGraphic
    {
      get => _screenOverlaySymbolGraphic;
      set => SetProperty(ref _screenOverlaySymbolGraphic, value, () => ScreenOverlaySymbolGraphic);
    }

    /// <summary>While set, a change of selection leaves the overlays' shown properties as they are (a graphic is being added).</summary>
    internal bool SupressRefreshGraphics
    {
      get => _supressRefreshGraphics;
      set => _supressRefreshGraphics = value;
    }

    /// <summary>The properties that depend on the selected overlay are read again.</summary>
    internal void UpdateSelectedScreenOverlayProperties()
    {
      if (SupressRefreshGraphics)
        return;
      NotifyPropertyChanged(() => IsScreenOverlayTextGraphic);
      NotifyPropertyChanged(() => IsScreenOverlayShapeGraphic);
      NotifyPropertyChanged(() => SelectedShapeTypeInternal);
    }

    public bool IsScreenOverlayTextGraphic => SelectedScreenOverlayGraphic?.Graphic is CIMTextGraphicBase;

    /// <summary>A shape overlay is a polygon graphic (its shape type gives the polygon).</summary>
    public bool IsScreenOverlayShapeGraphic => SelectedScreenOverlayGraphic?.Graphic is CIMPolygonGraphic;

    internal OverlayShapeType SelectedShapeTypeInternal
    {
      get => _selectedShapeType;
      set => SetProperty(ref _selectedShapeType, value, () => SelectedShapeTypeInternal);
    }

    /// <summary>The overlay editor is open on the view.</summary>
    public bool IsEditing => _overlayEditorOpen;

    /// <summary>The open editor edits the overlay's text.</summary>
    public bool IsOverlayEditingText
    {
      get => _isOverlayEditingText;
      private set => SetProperty(ref _isOverlayEditingText, value, () => IsOverlayEditingText);
    }

    /// <summary>The open editor moves the overlay.</summary>
    public bool IsOverlayEditingMovable
    {
      get => _isOverlayEditingMovable;
      private set => SetProperty(ref _isOverlayEditingMovable, value, () => IsOverlayEditingMovable);
    }

    /// <summary>
    /// Opens the editor on the selected overlay: its text (inline, on the view, when inline is set)
    /// with editText, else its position.
    /// </summary>
    internal void OpenOverlayEditControl(bool inline, bool editText)
    {
      var graphic = SelectedScreenOverlayGraphic;
      if (graphic == null)
        return;
      graphic.IsEditingTextInline = inline && editText;
      IsOverlayEditingText = editText;
      IsOverlayEditingMovable = !editText;
      _overlayEditorOpen = true;
      NotifyPropertyChanged(() => IsEditing);
    }

    internal void CloseOverlayEditControl()
    {
      if (SelectedScreenOverlayGraphic != null)
        SelectedScreenOverlayGraphic.IsEditingTextInline = false;
      IsOverlayEditingText = false;
      IsOverlayEditingMovable = false;
      _overlayEditorOpen = false;
      NotifyPropertyChanged(() => IsEditing);
    }

    /// <summary>
    /// A new overlay of the kind, shown from startTime to endTime (from startTime on when endTime
    /// is NaN): a picture for the image kinds, else a text of the pane's font size.
    /// </summary>
    internal async Task<ScreenOverlayGraphic> CreateScreenOverlay(AnimationScreenOverlayType type, double startTime, double endTime)
    {
      string alias = OverlayAlias(type);
      double fontSize = _screenOverlayFontSize;
      string fontFamily = string.IsNullOrEmpty(_defaultFontFamilyName) ? "Tahoma" : _defaultFontFamilyName;
      CIMGraphic graphic = await QueuedTask.Run<CIMGraphic>(() =>
      {
        switch (type)
        {
          case AnimationScreenOverlayType.Image:
          case AnimationScreenOverlayType.Watermark:
          case AnimationScreenOverlayType.ImageFullScreen:
            return new CIMPictureGraphic { Box = EnvelopeBuilder.CreateEnvelope(0, 0, 1, 1, null) };
          default:
            return new CIMTextGraphic
            {
              Text = alias,
              Shape = MapPointBuilder.CreateMapPoint(0, 0),
              Symbol = new CIMSymbolReference { Symbol = SymbolFactory.Instance.ConstructTextSymbol(ColorFactory.Instance.BlackRGB, fontSize, fontFamily) }
            };
        }
      });
      var keyframes = new List<CIMAnimationScreenGraphicKeyframe> { new CIMAnimationScreenGraphicKeyframe { TrackTime = startTime } };
      if (!double.IsNaN(endTime) && endTime > startTime)
        keyframes.Add(new CIMAnimationScreenGraphicKeyframe { TrackTime = endTime });
      var screenGraphic = new CIMAnimationScreenGraphic { Graphic = graphic, Alias = alias, Keyframes = keyframes.ToArray() };
      var overlay = ScreenOverlayHelpers.CreateScreenOverlay(screenGraphic, ScreenOverlayGraphicAliasChanged);
      overlay.IsDisplaying = true;
      return overlay;
    }

    static string OverlayAlias(AnimationScreenOverlayType type) => type switch
    {
      AnimationScreenOverlayType.Title => AnimationRes.ScreenOverlayTypeTitle,
      AnimationScreenOverlayType.TitleOutline => AnimationRes.ScreenOverlayTypeTitleOutline,
      AnimationScreenOverlayType.TitleShadow => AnimationRes.ScreenOverlayTypeTitleShadow,
      AnimationScreenOverlayType.Paragraph => AnimationRes.ScreenOverlayTypeParagraph,
      AnimationScreenOverlayType.ParagraphOutline => AnimationRes.ScreenOverlayTypeParagraphBorder,
      AnimationScreenOverlayType.Copyright => AnimationRes.ScreenOverlayTypeCopyright,
      AnimationScreenOverlayType.Image => AnimationRes.ScreenOverlayTypeImage,
      AnimationScreenOverlayType.Watermark => AnimationRes.ScreenOverlayTypeWatermark,
      AnimationScreenOverlayType.ImageFullScreen => AnimationRes.ScreenOverlayTypeImageFullScreen,
      AnimationScreenOverlayType.TimeText => AnimationRes.ScreenOverlayTypeTime,
      AnimationScreenOverlayType.RangeText => AnimationRes.ScreenOverlayTypeRange,
      _ => AnimationRes.ScreenOverlayTypeCamera
    };

    #endregion
  }
}
