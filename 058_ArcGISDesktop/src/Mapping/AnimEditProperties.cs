/*
 * Keeps track of which animation keyframes, and which of their parameters, the user has selected
 * in the animation editor. The keyframes, the current keyframe and the current time come from the
 * AnimationViewModel passed to the constructor. When SelectedKeyframes is read while empty, it
 * falls back to the current keyframe, or to the last returned keyframe if that sits at the current
 * time. Assigning the selection flags every per-category cache as dirty and notifies the track
 * editor. Parameter selection follows click, Ctrl and Shift rules and keeps the camera, time and
 * range categories apart. ConnectToEvents(true) hooks the change handlers once, and
 * ConnectToEvents(false) unhooks them.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Mapping
{
	internal partial class AnimEditProperties : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
	{
		/// <summary>
		/// Typed as double so that dividing a tick count by it yields fractional seconds instead of
		/// integer division.
		/// </summary>
		const double _ticksPerSecond = TimeSpan.TicksPerSecond;

		/// <summary>
		/// Never null once constructed, because the constructor rejects a null view model; every
		/// keyframe, current keyframe, time and 3D query goes through it.
		/// </summary>
		AnimationViewModel _vm;

		/// <summary>
		/// The SelectedKeyframes getter may swap this for a brand new collection instance instead
		/// of adding to it, so any holder of an earlier reference can end up with a stale
		/// collection.
		/// </summary>
		System.Collections.ObjectModel.ObservableCollection<AnimationKeyframe> _selectedKeyframes = new System.Collections.ObjectModel.ObservableCollection<AnimationKeyframe>();

		/// <summary>
		/// Parameter types picked in the property list; SetPropertySelected and the group tri-state
		/// setters rewrite it, and IsPropertySelected reads it.
		/// </summary>
		System.Collections.ObjectModel.ObservableCollection<KeyframeParamType> _selectedKeyframesProperties =
			new System.Collections.ObjectModel.ObservableCollection<KeyframeParamType>();

		DelayedInvoker _invokerSelPropCollectionChanged = new DelayedInvoker(200);

		/// <summary>
		/// Device transform of the main window, filled in only outside test mode; in test mode it
		/// keeps its default value.
		/// </summary>
		Matrix _m;

		ArcGIS.Desktop.Internal.Mapping.ScreenOverlayGraphic _lastSelectedScreenOverlayGraphic;
		ArcGIS.Desktop.Internal.Mapping.ScreenOverlayGraphic _selectedScreenOverlayGraphic;

		/// <summary>
		/// Lets ConnectToEvents attach and detach each handler exactly once, however often it is
		/// called.
		/// </summary>
		bool _connectedToEvents;

		/// <summary>
		/// Set to true at the end of every SetPropertySelected call; a Shift click checks it to
		/// decide whether to extend a directional range selection instead of an enum span.
		/// </summary>
		bool _lastMarkerWasSimpleProp;

		bool _useRibbonSelection = true;

		/// <summary>
		/// Anchor of a Shift range selection; it is updated only by plain or Ctrl clicks, so
		/// repeated Shift clicks all extend from the same anchor.
		/// </summary>
		KeyframeParamType _markerType;

		/// <summary>
		/// Reset to null by ClearPropertiesText whenever the keyframe selection is reset or
		/// reassigned.
		/// </summary>
		Dictionary<KeyframeParamType, string> _selectedKeyframesSubProperties;

		ObservableCollection<int> _selectedKeyframesSubPropTargets = new ObservableCollection<int>();

		ObservableCollection<string> _selectedKeyframesSurfaceSources = new ObservableCollection<string>();

		/// <summary>
		/// The string "null" is the value ClearPropertiesText resets every cached property text to.
		/// </summary>
		string _selectedKeyframesSubPropValueText = "null";

		List<string> _selectedKeyframesSubPropStringOptions = new List<string>();

		Dictionary<int, string> _selectedKeyframesSubPropValueOptions = new Dictionary<int, string>();

		KeyframeParamType _selectedKeyframesSubProperty;

		bool _selectedKeyframesSubPropertyIsNumeric;

		bool _selectedKeyframesSubPropertyIsColor;

		bool _selectedKeyframesSubPropertyHasOptionList;

		bool _selectedKeyframesHasSubPropTargets;

		int _selectedKeyframesSubPropTarget;

		string _selectedKeyframesSurfaceSource;

		bool _resetSubPropIndex;

		bool _blockCurrentKeyframe;

		/// <summary>
		/// Star sizes of 2 and 1 give the two columns a 2:1 share of the available width.
		/// </summary>
		public System.Windows.GridLength _propertiesOnColumn = new System.Windows.GridLength(2.0, System.Windows.GridUnitType.Star);
		public System.Windows.GridLength _propertiesOffColumn = new System.Windows.GridLength(1.0, System.Windows.GridUnitType.Star);
		bool _narrowTimeline;
		bool _timelineVisible;
		bool _keyPropsVisible;

		bool _showTimeFilter;
		bool _showRangeFilter;

		bool _displayCamera = true;
		bool _displayTime = true;
		bool _displayRange = true;

		bool _displayLayers = true;
		bool _displayAnalyses = true;
		bool _displayWeather = true;
		bool _displayCompressed = true;
		bool _snapOverlayKeys = true;

		bool _thumbnailTimeUpdate;
		/// <summary>
		/// Starts with the left column at 0* and the right at 1*, so the right column initially
		/// takes all the width.
		/// </summary>
		public System.Windows.GridLength _thumbnailSliderLeftColumn = new System.Windows.GridLength(0.0, System.Windows.GridUnitType.Star);
		public System.Windows.GridLength _thumbnailSliderRightColumn = new System.Windows.GridLength(1.0, System.Windows.GridUnitType.Star);

		ObservableCollection<TimelineKeyframe> _keysOnTimeline = new ObservableCollection<TimelineKeyframe>();

		ObservableCollection<TimelineTick> _ticksOnTimeline = new ObservableCollection<TimelineTick>();

		ObservableCollection<EditorProperty> _selectedKeyframeCameraProperties;

		EditorProperty _cameraXProperty;
		EditorProperty _cameraYProperty;
		EditorProperty _cameraZProperty;
		EditorProperty _cameraHeadingProperty;
		EditorProperty _cameraPitchProperty;
		EditorProperty _cameraRollProperty;
		EditorProperty _cameraFOVProperty;
		EditorProperty _cameraLookAtXProperty;
		EditorProperty _cameraLookAtYProperty;
		EditorProperty _cameraLookAtZProperty;
		/// <summary>
		/// Cached display texts for the camera values; all ten are reset together with the time and
		/// range texts in ClearPropertiesText.
		/// </summary>
		string _selectedKeyframeCameraXText = "null";
		string _selectedKeyframeCameraYText = "null";
		string _selectedKeyframeCameraZText = "null";
		string _selectedKeyframeCameraHeadingText = "null";
		string _selectedKeyframeCameraPitchText = "null";
		string _selectedKeyframeCameraRollText = "null";
		string _selectedKeyframeCameraFOVText = "null";
		string _selectedKeyframeCameraLookAtXText = "null";
		string _selectedKeyframeCameraLookAtYText = "null";
		string _selectedKeyframeCameraLookAtZText = "null";

		ObservableCollection<EditorProperty> _selectedKeyframeTimeProperties;

		EditorProperty _timeMinProperty;
		EditorProperty _timeMaxProperty;
		string _selectedKeyframeTimeMinText = "null";
		string _selectedKeyframeTimeMaxText = "null";

		ObservableCollection<EditorProperty> _selectedKeyframeRangeProperties;

		EditorProperty _rangeMinProperty;
		EditorProperty _rangeMaxProperty;
		string _selectedKeyframeRangeMinText = "null";
		string _selectedKeyframeRangeMaxText = "null";

		ObservableCollection<KeyValuePair<string, Tuple<string, string>>> _rangeNames;

		bool _synchronizingActiveRangeValues;

		/// <summary>
		/// This flag and the other Selected...Dirty flags are raised together each time
		/// SelectedKeyframes is assigned, so the per-category lists are rebuilt for the new
		/// selection.
		/// </summary>
		internal bool SelectedKeyframesRangeLayersDirty = true;

		ObservableCollection<EditorKeyframeRangeLayer> _selectedKeyframesRangeLayers =
			new ObservableCollection<EditorKeyframeRangeLayer>();

		ObservableCollection<string> _selectedLayerRangeProperties = new ObservableCollection<string>();

		string _layerRangeMarkerId = string.Empty;

		internal bool SelectedKeyframesLayersDirty = true;

		ObservableCollection<EditorKeyframeLayer> _selectedKeyframesLayers = new ObservableCollection<EditorKeyframeLayer>();

		ObservableCollection<string> _selectedLayerProperties = new ObservableCollection<string>();

		string _markerUri = string.Empty;

		Dictionary<SwipeDirection, string> _swipeDirections = new Dictionary<SwipeDirection, string>();

		internal bool SelectedKeyframesSurfacesDirty = true;

		ObservableCollection<EditorKeyframeLayer> _selectedKeyframesSurfaces = new ObservableCollection<EditorKeyframeLayer>();

		ObservableCollection<string> _selectedSurfaceProperties = new ObservableCollection<string>();

		string _markerId = string.Empty;

		internal bool SelectedKeyframesAnalysesDirty = true;

		ObservableCollection<EditorKeyframeAnalysis> _selectedKeyframesAnalyses = new ObservableCollection<EditorKeyframeAnalysis>();

		ObservableCollection<string> _selectedAnalysisProperties = new ObservableCollection<string>();

		string _markerAnalysisId = string.Empty;

		bool _hasAnalyses;

		Dictionary<CullDirection, string> _cullDirections = new Dictionary<CullDirection, string>();

		internal bool SelectedKeyframesWeatherDirty = true;

		EditorKeyframeWeather _selectedKeyframeWeather;

		int _weatherWindDirection;

		/// <summary>
		/// Initial wind speed of 10.
		/// </summary>
		int _weatherWindSpeed = 10;

		double _timelineWidth;

		SingleDelayInvoker _invokerNotifyTrackEditor = new SingleDelayInvoker(200, 10);

		SingleDelayInvoker _invokerNotifyKeyframesProps = new SingleDelayInvoker(200, 10);
		SingleDelayInvoker _invokerNotifyKeyframesPropsSelection = new SingleDelayInvoker(200, 10);
		SingleDelayInvoker _invokerNotifyCameraTopProps = new SingleDelayInvoker(200, 10);
		SingleDelayInvoker _invokerNotifyCameraProps = new SingleDelayInvoker(200, 10);
		SingleDelayInvoker _invokerNotifyLookAtProps = new SingleDelayInvoker(200, 10);
		SingleDelayInvoker _invokerNotifyTimeProps = new SingleDelayInvoker(200, 10);
		SingleDelayInvoker _invokerNotifyRangeProps = new SingleDelayInvoker(200, 10);
		SingleDelayInvoker _invokerNotifyRangeLayerProps = new SingleDelayInvoker(200, 10);
		SingleDelayInvoker _invokerNotifyLayerProps = new SingleDelayInvoker(200, 10);
		SingleDelayInvoker _invokerNotifySurfaceProps = new SingleDelayInvoker(200, 10);
		SingleDelayInvoker _invokerNotifyAnalysisProps = new SingleDelayInvoker(200, 10);

		ObservableCollection<ArcGIS.Desktop.Internal.Mapping.OverlayShapeSettings> _overlayShapeTypes;

		int _propertiesTabIndex;

		ObservableCollection<NameValuePair> _screenOverlayActions;

		ObservableCollection<NameValuePair> _screenOverlayPositions;

		ObservableCollection<double> _screenOverlayFontSizes;

		ArcGIS.Desktop.Internal.Mapping.OverlayShapeType _selectedShapeType;

		string _screenOverlayGraphicsTrackName;

		ObservableCollection<ArcGIS.Desktop.Internal.Mapping.ScreenOverlayGraphic> _screenOverlayGraphics;

		bool _resettingOverlaySelection;

		ArcGIS.Desktop.Internal.Mapping.CommonControls.FontViewModel _fontVM;

		double _screenOverlayFontSize = 12;

		ArcGIS.Desktop.Internal.Mapping.ScreenOverlayGraphic _screenOverlaySymbolGraphic;

		List<ArcGIS.Core.CIM.CIMSymbolReference> _modifiedOverlaySymbols;

		bool _overlaySymbolsHasPendingEdits;

		ObservableCollection<OverlayTimeline> _overlayOnTimeline = new ObservableCollection<OverlayTimeline>();

		OverlayFlashTask _lastFlashTask;

		ArcGIS.Desktop.Internal.Mapping.ScreenOverlayGraphic _hightlightOverlay;

		MapPoint _zeroPoint;

		DelayedInvoker _invokerEndFlash = new DelayedInvoker(500);

		string _defaultFontFamilyName = string.Empty;

		bool _overlayEditorOpen;

		OverlayEditorControl _overlayEditor;

		DelayedInvoker _invokerOverlayAliasChanged = new DelayedInvoker(200);

		/// <summary>
		/// Straight pass-through to the view model's keyframe collection; nothing is cached here.
		/// </summary>
		ObservableCollection<AnimationKeyframe> Keyframes => _vm.Keyframes;

		internal ObservableCollection<AnimationKeyframe> SelectedKeyframesInternal => _selectedKeyframes;

		public ObservableCollection<AnimationKeyframe> SelectedKeyframes
		{
			get
			{
				// The fallback runs only when nothing is selected, so a non-empty selection is
				// returned untouched.
				if (_selectedKeyframes.Count == 0)
				{
					if (_vm.CurrentKeyframe != null)
					{
						// Assigned directly instead of through SetProperty, so no PropertyChanged
						// event is raised for SelectedKeyframes; the layer, surface and analysis
						// editors are told to refresh instead.
						_selectedKeyframes = new ObservableCollection<AnimationKeyframe>() { _vm.CurrentKeyframe };
						NotifyTrackEditorLayerProps();
						NotifyTrackEditorSurfaceProps();
						NotifyTrackEditorAnalysisProps();
					}
					else if (Keyframes.Count > 0 && _vm.LastReturnedKeyframe != null)
					{
						//get last returned keyframe
						if (_vm.SimilarValues(_vm.LastReturnedKeyframe.TrackTime, _vm.CurrentTime.TotalSeconds))
						{
							// The last returned keyframe is used only when its TrackTime matches
							// the current time within the view model's SimilarValues check;
							// otherwise the selection stays empty.
							_selectedKeyframes = new ObservableCollection<AnimationKeyframe>() { _vm.WrapKeyframe(_vm.LastReturnedKeyframe) };
						}
					}

					// MarkSelection is skipped when neither fallback found a keyframe.
					if (_selectedKeyframes.Count > 0)
						MarkSelection(false);

					// Runs on every read that finds the selection empty, even when the result is
					// still empty, so the cached texts never outlive the selection they came from.
					ClearPropertiesText();
				}

				return _selectedKeyframes;
			}
			set
			{
				// All five category caches are flagged before the new value is stored, so any
				// rebuild triggered by the notifications below sees them as dirty.
				SelectedKeyframesRangeLayersDirty = true;
				SelectedKeyframesLayersDirty = true;
				SelectedKeyframesSurfacesDirty = true;
				SelectedKeyframesAnalysesDirty = true;
				SelectedKeyframesWeatherDirty = true;

				SetProperty(ref _selectedKeyframes, value);
				ClearPropertiesText();
				// Reading through the getter means that assigning an empty collection can still
				// end up with the current keyframe selected.
				var kfIsSelected = SelectedKeyframes.Count > 0;
				if (kfIsSelected)
				{
					MarkSelection(false);
					// Holding the current keyframe is switched on only for multi-selection, so a
					// single selection leaves it free to follow the view model.
					BlockCurrentKeyframe = _selectedKeyframes.Count > 1;
					// Without ribbon selection, a single selected keyframe also becomes the view
					// model's current keyframe, keeping the two in step.
					if (!UseRibbonSelection && _selectedKeyframes.Count == 1)
					{
						_vm.CurrentKeyframe = _selectedKeyframes[0];
					}
				}

				// An empty selection is pushed to the track editor only when there are no
				// keyframes at all; an empty selection among existing keyframes leaves the editor
				// as it was.
				if (kfIsSelected || Keyframes.Count == 0)
					NotifyTrackEditor();
			}
		}

		public ObservableCollection<KeyframeParamType> SelectedKeyframesProperties
		{
			get => _selectedKeyframesProperties;
			set => SetProperty(ref _selectedKeyframesProperties, value);
		}

		/// <summary>
		/// Resets all fourteen cached texts (ten camera, two time, two range) and drops the
		/// sub-property map; no change notifications are raised here.
		/// </summary>
		void ClearPropertiesText()
		{
			#region clear pos properties text

			_selectedKeyframeCameraXText = "null";
			_selectedKeyframeCameraYText = "null";
			_selectedKeyframeCameraZText = "null";
			_selectedKeyframeCameraHeadingText = "null";
			_selectedKeyframeCameraPitchText = "null";
			_selectedKeyframeCameraRollText = "null";
			_selectedKeyframeCameraFOVText = "null";
			_selectedKeyframeCameraLookAtXText = "null";
			_selectedKeyframeCameraLookAtYText = "null";
			_selectedKeyframeCameraLookAtZText = "null";
			_selectedKeyframeTimeMinText = "null";
			_selectedKeyframeTimeMaxText = "null";
			_selectedKeyframeRangeMinText = "null";
			_selectedKeyframeRangeMaxText = "null";

			_selectedKeyframesSubProperties = null;

			#endregion
		}

		/// <summary>
		/// Plain membership test on the selected parameter list; it does not consider the layer,
		/// range-layer, surface or analysis selections.
		/// </summary>
		bool IsPropertySelected(KeyframeParamType paramType)
		{
			return SelectedKeyframesProperties.Contains(paramType);
		}

		/// <summary>
		/// Applies list-style selection to one clicked parameter, reading the live Ctrl and Shift
		/// key state. A plain click selects only that parameter, Ctrl toggles it, and Shift selects
		/// every enum value from the anchor to the clicked value. With Shift, values outside the
		/// clicked parameter's category are skipped, so camera, time and range parameters never mix
		/// in a Shift selection.
		/// </summary>
		void SetPropertySelected(KeyframeParamType paramType)
		{
			#region set property selected

			// A parameter click always drops any layer, surface or analysis selection.
			SelectedLayerProperties.Clear();
			SelectedSurfaceProperties.Clear();
			SelectedAnalysisProperties.Clear();

			// These category tests decide which entries survive the Ctrl+Shift filter and which
			// values the Shift span skips; a parameter in none of the three categories filters
			// nothing.
			bool isCameraParam = IsCameraParam(paramType);
			bool isTimeParam = IsTimeParam(paramType);
			bool isRangeParam = IsRangeParam(paramType);
			bool rangeLayerProps = SelectedLayerRangeProperties.Count > 0;

			// Modifier keys are read from the keyboard at call time, not from the click event.
			bool ctrl = Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftCtrl);
			bool shift = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);

			//not range, or ctrl not down = clear the ranges
			if ( !isRangeParam || !ctrl)
			{
				// The range-layer selection survives only a Ctrl click on a RangeMin or RangeMax
				// parameter.
				SelectedLayerRangeProperties.Clear();
			}

			if (shift)
			{
				if (!ctrl)
				{
					// Shift without Ctrl replaces the whole selection with the span built below.
					SelectedKeyframesProperties.Clear();
				}
				else
				{
					//remove mismatched types
					foreach (KeyframeParamType type in SelectedKeyframesProperties.ToArray())
					{
						// Ctrl+Shift keeps the existing selection but removes entries whose
						// category differs from the clicked one.
						if ((isCameraParam && !IsCameraParam(type)) ||
							(isTimeParam && !IsTimeParam(type)) ||
							(isRangeParam && !IsRangeParam(type)))
						{
							SelectedKeyframesProperties.Remove(type);
						}
					}
				}

				//if the last was a range, see if we want to select a directional range
				if (!_lastMarkerWasSimpleProp && isRangeParam && rangeLayerProps && !string.IsNullOrEmpty(_layerRangeMarkerId))
				{
					// Hands off to the directional range selection when the previous marker was
					// not a simple property and range layers are already selected.
					SelectMixedRangeTypes(paramType, _layerRangeMarkerId);
				}
				else
				{
					// The span uses the enum's integer values, so the order of KeyframeParamType
					// members decides which parameters fall between the anchor and the click.
					var lower = Math.Min((int)_markerType, (int)paramType);
					var upper = Math.Max((int)_markerType, (int)paramType);
					for (int i = lower; i <= upper; i++)
					{
						KeyframeParamType type = (KeyframeParamType)i;
						if ((isCameraParam && !IsCameraParam(type)) ||
							(isTimeParam && !IsTimeParam(type)) ||
							(isRangeParam && !IsRangeParam(type)))
						{
							continue;
						}

						if (!SelectedKeyframesProperties.Contains(type))
						{
							SelectedKeyframesProperties.Add(type);
						}
					}
				}
			}
			else
			{
				// Only non-Shift clicks move the anchor for later Shift selections.
				_markerType = paramType;
				if (!ctrl)
				{
					SelectedKeyframesProperties.Clear();
				}

				// After a plain click the list has just been cleared, so this always adds; only
				// with Ctrl can it remove an already-selected parameter.
				if (!SelectedKeyframesProperties.Contains(paramType))
				{
					SelectedKeyframesProperties.Add(paramType);
				}
				else
				{
					SelectedKeyframesProperties.Remove(paramType);
				}
			}

			_lastMarkerWasSimpleProp = true;
			// Selection updates reach the track editor through this notification.
			NotifyTrackEditorKeyframesPropsSelection();

			#endregion
		}

		/// <summary>
		/// Sets the on state of one parameter or of the whole selection. If the given type is part
		/// of the selection, the value goes to every selected parameter; otherwise it goes only to
		/// that type. Types without a matching case are ignored.
		/// </summary>
		void SetSelectedPropertiesOn(KeyframeParamType type, bool? value)
		{
			KeyframeParamType[] types = null;
			if (SelectedKeyframesProperties.Contains(type))
			{
				if (type == KeyframeParamType.RangeMin || type == KeyframeParamType.RangeMax)
				{
					//mixed range directional types selected
					if (SelectedLayerRangeProperties.Count > 0 &&
						SelectedKeyframesRangeLayers.Count > 0)
					{
						//just get the first match of a selected range, all ranges in selection should have same state
						var layer = SelectedKeyframesRangeLayers.Where(l => SelectedLayerRangeProperties.Contains(l.KeyID)).FirstOrDefault();
						// When directional range layers are selected, only the first matching
						// layer is updated and the method returns, relying on all selected ranges
						// sharing one state.
						if (layer != null)
						{
							SetSelectedLayerRangeIncluded(value, layer.LayerURI, layer.RangeName);
							return;
						}
					}
				}

				types = SelectedKeyframesProperties.ToArray();
			}
			else
			{
				types = new[] { type };
			}

			foreach (var t in types)
			{
				switch (t)
				{
					case KeyframeParamType.CameraX:
						SelectedKeyframeCameraXOn = value;
						break;
					case KeyframeParamType.CameraY:
						SelectedKeyframeCameraYOn = value;
						break;
					case KeyframeParamType.CameraZ:
					// Z, scale and elevation all drive the same Z flag, just as the three look-at
					// axes below share a single look-at flag.
					case KeyframeParamType.CameraScale:
					case KeyframeParamType.CameraElevation:
						SelectedKeyframeCameraZOn = value;
						break;
					case KeyframeParamType.CameraRoll:
						SelectedKeyframeCameraRollOn = value;
						break;
					case KeyframeParamType.CameraPitch:
						SelectedKeyframeCameraPitchOn = value;
						break;
					case KeyframeParamType.CameraHeading:
						SelectedKeyframeCameraHeadingOn = value;
						break;
					case KeyframeParamType.CameraFOV:
						SelectedKeyframeCameraFOVOn = value;
						break;
					case KeyframeParamType.CameraLookAtX:
					case KeyframeParamType.CameraLookAtY:
					case KeyframeParamType.CameraLookAtZ:
						SelectedKeyframeCameraLookAtOn = value;
						break;
					case KeyframeParamType.RangeMin:
						SelectedKeyframeRangeMinOn = value;
						break;
					case KeyframeParamType.RangeMax:
						SelectedKeyframeRangeMaxOn = value;
						break;
					case KeyframeParamType.TimeMin:
						SelectedKeyframeTimeMinOn = value;
						break;
					case KeyframeParamType.TimeMax:
						SelectedKeyframeTimeMaxOn = value;
						break;
				}
			}
		}

		#region camera properties

		public bool? SelectedKeyframeCameraPropsSelected
		{
			get
			{
				// Tri-state summary: each camera parameter is compared with CameraX, and any
				// mismatch returns null. FOV and the look-at axes count only in 3D, and
				// CameraScale and CameraElevation are never checked.
				bool xOn = IsPropertySelected(KeyframeParamType.CameraX);
				if (xOn != IsPropertySelected(KeyframeParamType.CameraY) ||
				xOn != IsPropertySelected(KeyframeParamType.CameraZ) ||
				xOn != IsPropertySelected(KeyframeParamType.CameraRoll) ||
				xOn != IsPropertySelected(KeyframeParamType.CameraPitch) ||
				xOn != IsPropertySelected(KeyframeParamType.CameraHeading) ||
				(_vm.Is3D &&
				(xOn != IsPropertySelected(KeyframeParamType.CameraFOV) ||
				xOn != IsPropertySelected(KeyframeParamType.CameraLookAtX) ||
				xOn != IsPropertySelected(KeyframeParamType.CameraLookAtY) ||
				xOn != IsPropertySelected(KeyframeParamType.CameraLookAtZ))))
				{
					return null;
				}

				return xOn;
			}
			set
			{
				// Every assignment clears the parameter list first, so false or null leaves no
				// parameters selected. Unlike true, these do not clear the layer, surface or
				// analysis selections.
				SelectedKeyframesProperties.Clear();
				if (value.HasValue && value.Value == true)
				{
					#region turn on all camera properties

					SelectedLayerRangeProperties.Clear();
					SelectedLayerProperties.Clear();
					SelectedSurfaceProperties.Clear();
					SelectedAnalysisProperties.Clear();

					// True selects six camera parameters in 2D, and ten in 3D once FOV and the
					// look-at axes are added.
					SelectedKeyframesProperties.Add(KeyframeParamType.CameraX);
					SelectedKeyframesProperties.Add(KeyframeParamType.CameraY);
					SelectedKeyframesProperties.Add(KeyframeParamType.CameraZ);
					SelectedKeyframesProperties.Add(KeyframeParamType.CameraRoll);
					SelectedKeyframesProperties.Add(KeyframeParamType.CameraPitch);
					SelectedKeyframesProperties.Add(KeyframeParamType.CameraHeading);
					if (_vm.Is3D)
					{
						SelectedKeyframesProperties.Add(KeyframeParamType.CameraFOV);
						SelectedKeyframesProperties.Add(KeyframeParamType.CameraLookAtX);
						SelectedKeyframesProperties.Add(KeyframeParamType.CameraLookAtY);
						SelectedKeyframesProperties.Add(KeyframeParamType.CameraLookAtZ);
					}

					#endregion
				}

				NotifyTrackEditorKeyframesPropsSelection();
			}
		}

		#endregion

		#region time properties

		public bool? SelectedKeyframeTimePropsSelected
		{
			get
			{
				// Returns null when exactly one of TimeMin and TimeMax is selected, and otherwise
				// their shared state.
				bool minOn = IsPropertySelected(KeyframeParamType.TimeMin);
				bool maxOn = IsPropertySelected(KeyframeParamType.TimeMax);
				if (minOn != maxOn)
				{
					return null;
				}

				return minOn;
			}
			set
			{
				// The same pattern as the camera group: clear first, then on true select both time
				// bounds and drop every layer-based selection.
				SelectedKeyframesProperties.Clear();
				if (value.HasValue && value.Value == true)
				{
					#region turn on all time properties

					SelectedLayerRangeProperties.Clear();
					SelectedLayerProperties.Clear();
					SelectedSurfaceProperties.Clear();
					SelectedAnalysisProperties.Clear();

					SelectedKeyframesProperties.Add(KeyframeParamType.TimeMin);
					SelectedKeyframesProperties.Add(KeyframeParamType.TimeMax);

					#endregion
				}

				NotifyTrackEditorKeyframesPropsSelection();
			}
		}

		#endregion

		public AnimEditProperties(AnimationViewModel vm)
		{
			#region constructor

			// The exception carries no parameter name.
			if (vm == null)
				throw new ArgumentNullException();

			//the vm manages all the keyframes and selection - the temporal ui controller
			_vm = vm;

			if (!FrameworkApplication.TestMode)
			{
				// Reading the main window's presentation source needs a live window, which is why
				// this step is skipped in test mode.
				_m = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;
			}

			#endregion
		}

		public void ConnectToEvents(bool connect)
		{
			#region connect/disconnect to events

			// Both branches check _connectedToEvents, so repeated connects or disconnects do not
			// stack handlers or remove ones that are not attached.
			if (connect)
			{
				if (!_connectedToEvents)
				{
					PropertyChanged += OnPropertyChanged;

					// One shared handler watches all four layer-based selection collections.
					SelectedLayerRangeProperties.CollectionChanged += SelectedProperties_CollectionChanged;
					SelectedLayerProperties.CollectionChanged += SelectedProperties_CollectionChanged;
					SelectedSurfaceProperties.CollectionChanged += SelectedProperties_CollectionChanged;
					SelectedAnalysisProperties.CollectionChanged += SelectedProperties_CollectionChanged;
					_connectedToEvents = true;
				}
			}
			else
			{
				if (_connectedToEvents)
				{
					PropertyChanged -= OnPropertyChanged;

					SelectedLayerRangeProperties.CollectionChanged -= SelectedProperties_CollectionChanged;
					SelectedLayerProperties.CollectionChanged -= SelectedProperties_CollectionChanged;
					SelectedSurfaceProperties.CollectionChanged -= SelectedProperties_CollectionChanged;
					SelectedAnalysisProperties.CollectionChanged -= SelectedProperties_CollectionChanged;
					_connectedToEvents = false;
				}
			}

			#endregion
		}

		void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			#region property changed

			// Whenever UseRibbonSelection changes, a change to SelectionEditable is raised too, so
			// bindings to it re-read its value.
			if (e.PropertyName == "UseRibbonSelection")
			{
				NotifyPropertyChanged("SelectionEditable");
			}

			#endregion
		}

		#region helpers

		bool IsCameraParam(KeyframeParamType paramType)
		{
			#region is camera

			// Twelve camera types count, including scale and elevation, which the group tri-state
			// property does not check.
			if (paramType == KeyframeParamType.CameraX ||
				paramType == KeyframeParamType.CameraY ||
				paramType == KeyframeParamType.CameraZ ||
				paramType == KeyframeParamType.CameraScale ||
				paramType == KeyframeParamType.CameraElevation ||
				paramType == KeyframeParamType.CameraRoll ||
				paramType == KeyframeParamType.CameraPitch ||
				paramType == KeyframeParamType.CameraHeading ||
				paramType == KeyframeParamType.CameraFOV ||
				paramType == KeyframeParamType.CameraLookAtX ||
				paramType == KeyframeParamType.CameraLookAtY ||
				paramType == KeyframeParamType.CameraLookAtZ)
			{
				return true;
			}

			return false;

			#endregion
		}

		bool IsTimeParam(KeyframeParamType paramType)
		{
			#region is time

			if (paramType == KeyframeParamType.TimeMin || paramType == KeyframeParamType.TimeMax)
			{
				return true;
			}

			return false;

			#endregion
		}

		bool IsRangeParam(KeyframeParamType paramType)
		{
			#region is range

			if (paramType == KeyframeParamType.RangeMin || paramType == KeyframeParamType.RangeMax)
			{
				return true;
			}

			return false;

			#endregion
		}

		#endregion

		public bool IsDrone2Map
		{
			get
			{
				#region is drone to map

				// Reports whether the framework is running as the DroneToMap product type.
				return ArcGIS.Desktop.Internal.Framework.FrameworkApplication.IsRunningAsProProductType(ArcGIS.Desktop.Internal.Framework.ProProductType.DroneToMap);

				#endregion
			}
		}
	}
}
