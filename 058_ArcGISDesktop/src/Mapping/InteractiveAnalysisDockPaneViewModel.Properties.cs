/*
 * Exposes the pane's state to bindings as properties over private fields, each setter storing the
 * value and raising a change notification under the property's own name. Several of them steer
 * object detection: DetectObjectOrientation picks the camera pose, DeepLearningModel and
 * DeepLearningUseGPU decide whether the Python process is restarted, and the confidence, overlap
 * and resize values reach the script only when a process starts. A few read-only properties work
 * out their values on each read, such as the numeric subset of the field list and whether the
 * field lists show. Layer add, move and remove events each rebuild the layer lists through
 * UpdateLayerList.
 */
using CIM = ArcGIS.Core.CIM;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// The pane's properties over the fields that the first piece declares.
    /// </summary>
    internal partial class InteractiveAnalysisDockPaneViewModel : DockPane
    {
        /// <summary>
        /// Returns the backing collection itself, so a bound list sees items added to or removed
        /// from it without this property raising a change; PointLayers and PolygonLayers below work
        /// the same way.
        /// </summary>
        public ObservableCollection<Layer> LineLayers => _lineLayers;

        public ObservableCollection<Layer> PointLayers => _pointLayers;

        public ObservableCollection<Layer> PolygonLayers => _polygonLayers;

        /// <summary>
        /// Every setter in this file stores the value and notifies without comparing it to the old
        /// one, so assigning an equal value still raises a notification to bound views.
        /// </summary>
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                NotifyPropertyChanged(nameof(Title));
            }
        }

        public string ToolName
        {
            get => _toolName;
            set
            {
                _toolName = value;
                NotifyPropertyChanged(nameof(ToolName));
            }
        }

        public System.Windows.Media.ImageSource ToolImage
        {
            get => _toolImage;
            set
            {
                _toolImage = value;
                NotifyPropertyChanged(nameof(ToolImage));
            }
        }

        public ExploratoryAnalysisType LatestToolType
        {
            get => _latestToolType;
            set
            {
                _latestToolType = value;
                NotifyPropertyChanged(nameof(LatestToolType));
            }
        }

        /// <summary>
        /// Is3DView and IsValidView are plain flags set from outside; nothing in these setters
        /// reads the active view to check them.
        /// </summary>
        public bool Is3DView
        {
            get => _is3DView;
            set
            {
                _is3DView = value;
                NotifyPropertyChanged(nameof(Is3DView));
            }
        }

        public bool IsValidView
        {
            get => _isValidView;
            set
            {
                _isValidView = value;
                NotifyPropertyChanged(nameof(IsValidView));
            }
        }

        /// <summary>
        /// No range check is made here; any int, negative included, is stored as given.
        /// </summary>
        public int TabIndex
        {
            get => _tabIndex;
            set
            {
                _tabIndex = value;
                NotifyPropertyChanged(nameof(TabIndex));
            }
        }

        public ExploratoryAnalysisType SelectedAllType
        {
            get => _selectedAllType;
            set
            {
                _selectedAllType = value;
                NotifyPropertyChanged(nameof(SelectedAllType));
            }
        }

        /// <summary>
        /// Stored as given, with no check that an item with this id exists; SelectedTargetId below
        /// behaves the same way.
        /// </summary>
        public int SelectedItemId
        {
            get => _selectedItemId;
            set
            {
                _selectedItemId = value;
                NotifyPropertyChanged(nameof(SelectedItemId));
            }
        }

        public int SelectedTargetId
        {
            get => _selectedTargetId;
            set
            {
                _selectedTargetId = value;
                NotifyPropertyChanged(nameof(SelectedTargetId));
            }
        }

        public ExploratoryAnalysisType SelectedSliceType
        {
            get => _selectedSliceType;
            set
            {
                _selectedSliceType = value;
                NotifyPropertyChanged(nameof(SelectedSliceType));
            }
        }

        public bool UseMouseTwoClicks
        {
            get => _useMouseTwoClicks;
            set
            {
                _useMouseTwoClicks = value;
                NotifyPropertyChanged(nameof(UseMouseTwoClicks));
            }
        }

        public bool UseLine
        {
            get => _useLine;
            set
            {
                _useLine = value;
                NotifyPropertyChanged(nameof(UseLine));
            }
        }

        /// <summary>
        /// This setter raises only UseLayer, so ShowFields, which reads UseLayer, gets no
        /// notification from this assignment.
        /// </summary>
        public bool UseLayer
        {
            get => _useLayer;
            set
            {
                _useLayer = value;
                NotifyPropertyChanged(nameof(UseLayer));
            }
        }

        /// <summary>
        /// Holds the layer reference as assigned; setting it does not touch HasLineFeature, which
        /// has its own setter, and the point and polygon pairs below are split the same way.
        /// </summary>
        public Layer LineLayer
        {
            get => _lineLayer;
            set
            {
                _lineLayer = value;
                NotifyPropertyChanged(nameof(LineLayer));
            }
        }

        public bool HasLineFeature
        {
            get => _hasLineFeature;
            set
            {
                _hasLineFeature = value;
                NotifyPropertyChanged(nameof(HasLineFeature));
            }
        }

        public Layer PointLayer
        {
            get => _pointLayer;
            set
            {
                _pointLayer = value;
                NotifyPropertyChanged(nameof(PointLayer));
            }
        }

        public bool HasPointFeature
        {
            get => _hasPointFeature;
            set
            {
                _hasPointFeature = value;
                NotifyPropertyChanged(nameof(HasPointFeature));
            }
        }

        public Layer PolygonLayer
        {
            get => _polygonLayer;
            set
            {
                _polygonLayer = value;
                NotifyPropertyChanged(nameof(PolygonLayer));
            }
        }

        public bool HasPolygonFeature
        {
            get => _hasPolygonFeature;
            set
            {
                _hasPolygonFeature = value;
                NotifyPropertyChanged(nameof(HasPolygonFeature));
            }
        }

        public bool HasClickPosition
        {
            get => _hasClickPosition;
            set
            {
                _hasClickPosition = value;
                NotifyPropertyChanged(nameof(HasClickPosition));
            }
        }

        /// <summary>
        /// The azimuth, pitch and angle texts are kept exactly as entered; nothing here parses them
        /// or checks a range.
        /// </summary>
        public string AzimuthText
        {
            get => _azimuthText;
            set
            {
                _azimuthText = value;
                NotifyPropertyChanged(nameof(AzimuthText));
            }
        }

        public string PitchText
        {
            get => _pitchText;
            set
            {
                _pitchText = value;
                NotifyPropertyChanged(nameof(PitchText));
            }
        }

        public string HorizontalAngleText
        {
            get => _horizontalAngleText;
            set
            {
                _horizontalAngleText = value;
                NotifyPropertyChanged(nameof(HorizontalAngleText));
            }
        }

        public string VerticalAngleText
        {
            get => _verticalAngleText;
            set
            {
                _verticalAngleText = value;
                NotifyPropertyChanged(nameof(VerticalAngleText));
            }
        }

        /// <summary>
        /// Kept as raw text with its unit in MinimumRangeUnit; changing the unit alone does no
        /// conversion, so text "100" stays "100" when the unit goes from meters to feet.
        /// </summary>
        public string MinimumRangeText
        {
            get => _minimumRangeText;
            set
            {
                _minimumRangeText = value;
                NotifyPropertyChanged(nameof(MinimumRangeText));
            }
        }

        public CIM.esriUnits MinimumRangeUnit
        {
            get => _minimumRangeUnit;
            set
            {
                _minimumRangeUnit = value;
                NotifyPropertyChanged(nameof(MinimumRangeUnit));
            }
        }

        public string MaximumRangeText
        {
            get => _maximumRangeText;
            set
            {
                _maximumRangeText = value;
                NotifyPropertyChanged(nameof(MaximumRangeText));
            }
        }

        public CIM.esriUnits MaximumRangeUnit
        {
            get => _maximumRangeUnit;
            set
            {
                _maximumRangeUnit = value;
                NotifyPropertyChanged(nameof(MaximumRangeUnit));
            }
        }

        /// <summary>
        /// The value and its unit are separate properties and neither setter converts the other, so
        /// an Offset of 2 stays 2 when OffsetUnit changes; TargetOffset and its unit work the same
        /// way.
        /// </summary>
        public double Offset
        {
            get => _offset;
            set
            {
                _offset = value;
                NotifyPropertyChanged(nameof(Offset));
            }
        }

        public CIM.esriUnits OffsetUnit
        {
            get => _offsetUnit;
            set
            {
                _offsetUnit = value;
                NotifyPropertyChanged(nameof(OffsetUnit));
            }
        }

        public double TargetOffset
        {
            get => _targetOffset;
            set
            {
                _targetOffset = value;
                NotifyPropertyChanged(nameof(TargetOffset));
            }
        }

        public CIM.esriUnits TargetOffsetUnit
        {
            get => _targetOffsetUnit;
            set
            {
                _targetOffsetUnit = value;
                NotifyPropertyChanged(nameof(TargetOffsetUnit));
            }
        }

        /// <summary>
        /// Holds the assigned color object by reference; changing that object's members after
        /// assignment raises no notification, so bound views update only when a new color is
        /// assigned, and this holds for every color property below.
        /// </summary>
        public CIM.CIMColor ViewshedVisibleColor
        {
            get => _viewshedVisibleColor;
            set
            {
                _viewshedVisibleColor = value;
                NotifyPropertyChanged(nameof(ViewshedVisibleColor));
            }
        }

        public CIM.CIMColor ViewshedNotVisibleColor
        {
            get => _viewshedNotVisibleColor;
            set
            {
                _viewshedNotVisibleColor = value;
                NotifyPropertyChanged(nameof(ViewshedNotVisibleColor));
            }
        }

        public CIM.CIMColor ViewshedMultiCoverageColor
        {
            get => _viewshedMultiCoverageColor;
            set
            {
                _viewshedMultiCoverageColor = value;
                NotifyPropertyChanged(nameof(ViewshedMultiCoverageColor));
            }
        }

        public CIM.CIMColor ViewshedWireframeColor
        {
            get => _viewshedWireframeColor;
            set
            {
                _viewshedWireframeColor = value;
                NotifyPropertyChanged(nameof(ViewshedWireframeColor));
            }
        }

        public CIM.CIMColor LineOfSightVisibleColor
        {
            get => _lineOfSightVisibleColor;
            set
            {
                _lineOfSightVisibleColor = value;
                NotifyPropertyChanged(nameof(LineOfSightVisibleColor));
            }
        }

        public CIM.CIMColor LineOfSightNotVisibleColor
        {
            get => _lineOfSightNotVisibleColor;
            set
            {
                _lineOfSightNotVisibleColor = value;
                NotifyPropertyChanged(nameof(LineOfSightNotVisibleColor));
            }
        }

        public CIM.CIMColor LineOfSightOutOfRangeColor
        {
            get => _lineOfSightOutOfRangeColor;
            set
            {
                _lineOfSightOutOfRangeColor = value;
                NotifyPropertyChanged(nameof(LineOfSightOutOfRangeColor));
            }
        }

        public CIM.CIMColor LineOfSightWireframeColor
        {
            get => _lineOfSightWireframeColor;
            set
            {
                _lineOfSightWireframeColor = value;
                NotifyPropertyChanged(nameof(LineOfSightWireframeColor));
            }
        }

        /// <summary>
        /// Any double is stored, zero and negative widths included.
        /// </summary>
        public double LineOfSightLineWidth
        {
            get => _lineOfSightLineWidth;
            set
            {
                _lineOfSightLineWidth = value;
                NotifyPropertyChanged(nameof(LineOfSightLineWidth));
            }
        }

        public bool LineOfSightMaxDistance
        {
            get => _lineOfSightMaxDistance;
            set
            {
                _lineOfSightMaxDistance = value;
                NotifyPropertyChanged(nameof(LineOfSightMaxDistance));
            }
        }

        public bool ShowLineOfSightInViewDistance
        {
            get => _showLineOfSightInViewDistance;
            set
            {
                _showLineOfSightInViewDistance = value;
                NotifyPropertyChanged(nameof(ShowLineOfSightInViewDistance));
            }
        }

        public CIM.CIMColor ThreatDomeVisibleColor
        {
            get => _threatDomeVisibleColor;
            set
            {
                _threatDomeVisibleColor = value;
                NotifyPropertyChanged(nameof(ThreatDomeVisibleColor));
            }
        }

        public CIM.CIMColor ThreatDomeNotVisibleColor
        {
            get => _threatDomeNotVisibleColor;
            set
            {
                _threatDomeNotVisibleColor = value;
                NotifyPropertyChanged(nameof(ThreatDomeNotVisibleColor));
            }
        }

        public CIM.CIMColor ThreatDomeWireframeColor
        {
            get => _threatDomeWireframeColor;
            set
            {
                _threatDomeWireframeColor = value;
                NotifyPropertyChanged(nameof(ThreatDomeWireframeColor));
            }
        }

        public CIM.CIMColor SliceWireframeColor
        {
            get => _sliceWireframeColor;
            set
            {
                _sliceWireframeColor = value;
                NotifyPropertyChanged(nameof(SliceWireframeColor));
            }
        }

        public CIM.CIMColor SliceConstructionColor
        {
            get => _sliceConstructionColor;
            set
            {
                _sliceConstructionColor = value;
                NotifyPropertyChanged(nameof(SliceConstructionColor));
            }
        }

        public CIM.CIMColor SliceCutOutlineColor
        {
            get => _sliceCutOutlineColor;
            set
            {
                _sliceCutOutlineColor = value;
                NotifyPropertyChanged(nameof(SliceCutOutlineColor));
            }
        }

        public CIM.CIMColor CutFillVisibleColor
        {
            get => _cutFillVisibleColor;
            set
            {
                _cutFillVisibleColor = value;
                NotifyPropertyChanged(nameof(CutFillVisibleColor));
            }
        }

        public CIM.CIMColor CutFillNotVisibleColor
        {
            get => _cutFillNotVisibleColor;
            set
            {
                _cutFillNotVisibleColor = value;
                NotifyPropertyChanged(nameof(CutFillNotVisibleColor));
            }
        }

        public CIM.CIMColor CutFillWireframeColor
        {
            get => _cutFillWireframeColor;
            set
            {
                _cutFillWireframeColor = value;
                NotifyPropertyChanged(nameof(CutFillWireframeColor));
            }
        }

        public CIM.CIMColor CutFillWireframeFillColor
        {
            get => _cutFillWireframeFillColor;
            set
            {
                _cutFillWireframeFillColor = value;
                NotifyPropertyChanged(nameof(CutFillWireframeFillColor));
            }
        }

        public bool ShowSteepestPathProfile
        {
            get => _showSteepestPathProfile;
            set
            {
                _showSteepestPathProfile = value;
                NotifyPropertyChanged(nameof(ShowSteepestPathProfile));
            }
        }

        /// <summary>
        /// Object detection checks this for null just before adding results and, when it was null,
        /// rebuilds the layer list afterwards; a non-null value skips that rebuild.
        /// </summary>
        public BasicFeatureLayer DetectObjectFeatureLayer
        {
            get => _detectObjectFeatureLayer;
            set
            {
                _detectObjectFeatureLayer = value;
                NotifyPropertyChanged(nameof(DetectObjectFeatureLayer));
            }
        }

        /// <summary>
        /// Compared with the Vertical resource text: when equal, the camera moves straight above
        /// the clicked point at the same straight-line distance; any other value gives a level
        /// camera, pitch 0, facing the point from that distance.
        /// </summary>
        public string DetectObjectOrientation
        {
            get => _detectObjectOrientation;
            set
            {
                _detectObjectOrientation = value;
                NotifyPropertyChanged(nameof(DetectObjectOrientation));
            }
        }

        /// <summary>
        /// Used as the key into the model info table; detection returns early unless the key is
        /// present with a non-empty .emd path, and a value that differs from the last run's makes
        /// the running Python process quit so a new one starts.
        /// </summary>
        public string DeepLearningModel
        {
            get => _deepLearningModel;
            set
            {
                _deepLearningModel = value;
                NotifyPropertyChanged(nameof(DeepLearningModel));
            }
        }

        /// <summary>
        /// Written into the script with the invariant culture, e.g. 0.5 as "0.5", only when a new
        /// process starts; a change made while a process runs with the same model and GPU setting
        /// takes effect only after the next restart.
        /// </summary>
        public double DeepLearningMinConfLevel
        {
            get => _deepLearningMinConfLevel;
            set
            {
                _deepLearningMinConfLevel = value;
                NotifyPropertyChanged(nameof(DeepLearningMinConfLevel));
            }
        }

        /// <summary>
        /// Substituted into the script the same way as the confidence level, so it too applies only
        /// from the next process start.
        /// </summary>
        public double DeepLearningMaxOverlap
        {
            get => _deepLearningMaxOverlap;
            set
            {
                _deepLearningMaxOverlap = value;
                NotifyPropertyChanged(nameof(DeepLearningMaxOverlap));
            }
        }

        /// <summary>
        /// Becomes the Python literal True or False in the script, again only when a process
        /// starts.
        /// </summary>
        public bool DeepLearningResize
        {
            get => _deepLearningResize;
            set
            {
                _deepLearningResize = value;
                NotifyPropertyChanged(nameof(DeepLearningResize));
            }
        }

        /// <summary>
        /// False adds a line to the script that forces the CPU processor type, while true adds
        /// nothing; a change from the last run's value restarts the process, as a model change
        /// does.
        /// </summary>
        public bool DeepLearningUseGPU
        {
            get => _deepLearningUseGPU;
            set
            {
                _deepLearningUseGPU = value;
                NotifyPropertyChanged(nameof(DeepLearningUseGPU));
            }
        }

        /// <summary>
        /// Set true when the Python side reports the "torch" status, together with the
        /// missing-library message, and set false once a detection run gets past starting the
        /// script.
        /// </summary>
        public bool DeepLearningShowHelp
        {
            get => _deepLearningShowHelp;
            set
            {
                _deepLearningShowHelp = value;
                NotifyPropertyChanged(nameof(DeepLearningShowHelp));
            }
        }

        /// <summary>
        /// The camera heading of the azimuth the pane shows.
        /// </summary>
        public double Heading => FromAzimuth(_azimuth);

        /// <summary>
        /// The fields of the layer that the tool reads its values from, null when none is read.
        /// </summary>
        public ArcGIS.Core.Internal.CIM.Field[] FieldArray => _fields?.FieldArray;

        /// <summary>
        /// The fields of FieldArray that hold numbers.
        /// </summary>
        public ArcGIS.Core.Internal.CIM.Field[] NumericFieldArray => FieldArray?.Where(f => f.Type == CIM.esriFieldType.esriFieldTypeSmallInteger || f.Type == CIM.esriFieldType.esriFieldTypeInteger || f.Type == CIM.esriFieldType.esriFieldTypeSingle || f.Type == CIM.esriFieldType.esriFieldTypeDouble || f.Type == CIM.esriFieldType.esriFieldTypeBigInteger).ToArray();

        /// <summary>
        /// The field lists are offered when the values come from a layer that has fields.
        /// </summary>
        public bool ShowFields => UseLayer && FieldArray != null;

        /// <summary>
        /// Each of the three layer handlers ignores its arguments and rebuilds all lists through
        /// UpdateLayerList, so one event causes one full rebuild however many layers it carries.
        /// </summary>
        private void OnLayersAdded(LayerEventsArgs args) => UpdateLayerList();

        /// <summary>
        /// A move changes only layer order, yet still triggers the same full rebuild.
        /// </summary>
        private void OnLayersMoved(LayerEventsArgs args) => UpdateLayerList();

        private void OnLayersRemoved(LayerEventsArgs args) => UpdateLayerList();
    }
}
