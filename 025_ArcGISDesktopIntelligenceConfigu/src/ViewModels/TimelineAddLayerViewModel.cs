/*
 * Backs a dialog that adds one layer of the active map to an existing timeline as a new swimlane.
 * InitializeAsync collects the map's time-enabled layers, and MapMemberFilter uses them to limit
 * the layer drop-down. Choosing a layer sets LayerURI, which rebuilds both field pickers from that
 * layer. The OK command then builds a timeline layer from the picked category and display fields,
 * inserts it in its own swimlane, marks the project dirty and closes the window. The busy flag and
 * non-empty timeline and layer URIs gate that command.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Configuration.LocalResources;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ProHelper = ArcGIS.Desktop.Intelligence.Configuration.Helpers.ProHelper;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Intelligence.Configuration.ViewModels
{
    internal sealed class TimelineAddLayerViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Identifies the target timeline, which is looked up again by URI on each OK click.
        /// </summary>
        private readonly string _timelineUri;
        /// <summary>
        /// Filled only by InitializeAsync; while it is null or empty the filter rejects every map
        /// member.
        /// </summary>
        private List<Layer> _timeEnabledLayers;
        private ICommand _onOkClicked;
        private bool _isBusy;
        private FieldsPickerProperties _displayFieldPickerProps;
        private FieldsPickerProperties _categoryFieldPickerProps;
        /// <summary>
        /// Field types offered in both pickers: date and time kinds plus integer and string types;
        /// the same list instance is assigned to each picker.
        /// </summary>
        private List<esriFieldType> _allowedFieldTypes = new List<esriFieldType> {
                    esriFieldType.Date,
                    esriFieldType.DateOnly,
                    esriFieldType.DateOnlyyMD,
                    esriFieldType.TimeOnly,
                    esriFieldType.TimestampOffset,
                    esriFieldType.TimestampOffsetyMD,
                    esriFieldType.SmallInteger,
                    esriFieldType.Integer,
                    esriFieldType.BigInteger,
                    esriFieldType.String,
        };
        private object _allowedFieldTypesLock = new object();
        private string _layerURI = string.Empty;

        public TimelineAddLayerViewModel(string timelineUri)
        {
            _timelineUri = timelineUri;
        }

        ~TimelineAddLayerViewModel()
        {
            Dispose();
        }

        public void Dispose()
        {
            _timeEnabledLayers?.Clear();
            _layerURI = null;
            _categoryFieldPickerProps = null;
            _displayFieldPickerProps = null;
        }

        /// <summary>
        /// Enables OK only when no insert is running and neither URI is null, empty or whitespace.
        /// </summary>
        private bool CanAddLayerToTimeline
        {
            get
            {
                if (_isBusy) { return false; }
                if (string.IsNullOrWhiteSpace(_timelineUri)) { return false; }
                if (string.IsNullOrWhiteSpace(LayerURI)) { return false; }
                return true;
            }
        }

        public ICommand OnOkClicked
        {
            // Created on first access and reused, so bindings see one command instance.
            get => _onOkClicked ?? (_onOkClicked = new RelayCommand(OnOkButtonClicked, () => CanAddLayerToTimeline, true, true));
        }

        private void OnOkButtonClicked(object window)
        {
            // Set first so CanAddLayerToTimeline disables OK during the insert; every early return
            // resets it so the dialog stays usable.
            _isBusy = true;
            // The command parameter must be the hosting ProWindow, which is closed after the
            // insert.
            if (window is not ProWindow proWindow) { _isBusy = false; return; }

            var timeline = ModuleICAP.Instance.FindTimelineInternal(_timelineUri);
            if (timeline is not IInternalTimeline it) { _isBusy = false; return; }

            // The layer comes from the category picker, which UpdateFieldPickers built from
            // LayerURI; with no picked layer the click does nothing.
            var layer = CategoryFieldPickerProps?.LayerOrTable;
            if (layer == null) { _isBusy = false; return; }

            // Null selections become an empty string before ConvertFieldPickerNoneToEmptyString is
            // applied.
            var caValue = (CategoryFieldPickerProps?.SelectedFieldName ?? string.Empty).ConvertFieldPickerNoneToEmptyString();
            var dfValue = (DisplayFieldPickerProps?.SelectedFieldName ?? string.Empty).ConvertFieldPickerNoneToEmptyString();
            // The timeline layer takes the map layer's name as its alias and a fresh GUID as its
            // ID.
            var cimTL = new CIMTimelineLayer
            {
                Alias = layer.Name,
                LayerURI = LayerURI,
                ID = Guid.NewGuid().ToString(),
                Visibility = true,
                CategoryField = caValue,
                DisplayField = dfValue,
            };

            // The layer goes into its own new swimlane with another fresh GUID and the same alias.
            // The insert is not awaited; the callback given to NonAwaitCall marks the project
            // dirty, clears the busy flag and closes the dialog.
            ProHelper.NonAwaitCall(it.InsertTimelineSwimlaneAsync(new CIMTimelineSwimlane { ID = Guid.NewGuid().ToString(), Alias = layer.Name, Layers = new[] { cimTL } }), () =>
            {
                Project.Current?.SetDirty(true);
                _isBusy = false;
                proWindow.Close();
            });
        }

        public string Header => TimelineRes.AddNewLayerToTimeline;

        /// <summary>
        /// Empty string when there is no active map view or map.
        /// </summary>
        public string MapURI => MapView.Active?.Map?.URI ?? "";

        public string LayerURI
        {
            get => _layerURI;
            set
            {
                SetProperty(ref _layerURI, value);
                // Each new URI rebuilds both pickers, replacing earlier field selections.
                UpdateFieldPickers();
            }
        }

        private async void UpdateFieldPickers()
        {
            // A cleared URI returns early and leaves the previous pickers in place.
            if (string.IsNullOrWhiteSpace(LayerURI)) { return; }
            var layer = await LayerURI.GetLayerFromURIAsync();
            // Each picker gets its own instance on the same layer, showing aliases and a None
            // entry, so the two selections stay independent.
            var pickerProps = new FieldsPickerProperties(layer) { UseFieldAliases = true, ShowNone = true };
            lock (_allowedFieldTypesLock)
            {
                // show only time enabled fields
                pickerProps.FieldTypesToDisplay = _allowedFieldTypes;
            }
            DisplayFieldPickerProps = pickerProps;

            pickerProps = new FieldsPickerProperties(layer) { UseFieldAliases = true, ShowNone = true };
            lock (_allowedFieldTypesLock)
            {
                // show only time enabled fields
                pickerProps.FieldTypesToDisplay = _allowedFieldTypes;
            }
            CategoryFieldPickerProps = pickerProps;
        }

        public Func<MapMember, bool> MapMemberFilter
        {
            // Returns a new delegate on each get that forwards to MapMemberFilterFunc; the
            // recursion below goes through this property.
            get => (Func<MapMember, bool>)(mapMember => MapMemberFilterFunc(mapMember));
        }

        // filter maps and layers in the LayersAndTablesDropDown list
        private bool MapMemberFilterFunc(MapMember mapMember)
        {
            if (_timeEnabledLayers?.Any() != true) { return false; }

            // exact layer matches should be kept regardless (should handle direct connections)
            if (_timeEnabledLayers.Any(p => p.URI.Equals(mapMember.URI)))
            { return true; }

            // handle containers
            if (mapMember is Layer layer)
            {
                // skip graphics layers
                if (mapMember is GraphicsLayer) { return false; }

                // A group is kept if any child passes, checked recursively. Example: group A holds
                // group B, which holds time-enabled layer C; C matches by URI, so B and then A
                // return true.
                if (layer is ILayerContainer layerContainer)
                {
                    // go through the group and its kids until you're satisfied we don't have any matches
                    var retval = false;
                    var layers = layerContainer.Layers;
                    for (int i = 0; i < layers.Count; i++)
                    {
                        var l = layers[i];
                        if (MapMemberFilter(l)) { retval = true; break; }
                    }
                    return retval;
                }
            }
            // Tables and other non-layer members without an exact URI match are filtered out.
            return false;
        }

        public FieldsPickerProperties DisplayFieldPickerProps
        {
            get => _displayFieldPickerProps;
            set => SetProperty(ref _displayFieldPickerProps, value);
        }

        public FieldsPickerProperties CategoryFieldPickerProps
        {
            get => _categoryFieldPickerProps;
            set => SetProperty(ref _categoryFieldPickerProps, value);
        }

        internal async Task InitializeAsync()
        {
            // Without an active map view the list stays unset and the drop-down filter hides
            // everything.
            var map = MapView.Active?.Map;
            if (map == null) { return; }

            // Flattening includes layers inside groups; the list and the time check run on the
            // QueuedTask worker thread.
            _timeEnabledLayers = await QueuedTask.Run(
                () => map.GetLayersAsFlattenedList().Where(p => p.IsLayerTimeEnabled()).ToList());
        }
    }
}
