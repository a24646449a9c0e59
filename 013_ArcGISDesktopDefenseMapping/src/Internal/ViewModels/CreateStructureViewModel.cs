/*
 * Backs a structure-creation settings panel: it keeps lists of point and line editing templates
 * from the active map, a fixed list of units and a warning state, all tied to a StructureSettings
 * model. OpenAsync subscribes to layer add and remove events, then runs InitializeAsync on the UI
 * thread. InitializeAsync saves the model's current template choice, rebuilds both lists through
 * LoadTemplates and restores the choice by matching template name and layer URI. Later layer
 * events add or remove one layer's templates, and model validation changes flow through
 * ErrorsChangedHandler into SetError. CloseAsync detaches the three handlers attached by OpenAsync
 * and InitializeAsync.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.DefenseMapping.Internal.Models;
using ArcGIS.Desktop.DefenseMapping.Internal.Utilities;
using ArcGIS.Desktop.DefenseMapping.ViewModels;
using ArcGIS.Core.CIM;
using static ArcGIS.Desktop.DefenseMapping.Internal.Utilities.Utils;

namespace ArcGIS.Desktop.DefenseMapping.Internal.ViewModels
{
    /// <summary>
    /// Every template selection is written through to _structuresModel, so the model, not this
    /// class, holds the chosen template names, layer URIs and unit.
    /// </summary>
    internal class CreateStructureViewModel : EmbeddableControl
    {
        /// <summary>
        /// Together with _mapUri this caches the last map whose templates were fetched;
        /// LoadTemplates skips the fetch when both match the active map.
        /// </summary>
        private IEnumerable<EditingTemplate> _mapTemplates;
        private string _mapUri = "";

        /// <summary>
        /// Registers the bound collections for synchronization and supplies the lock objects taken
        /// while they are filled off the UI thread.
        /// </summary>
        private CollectionBinding _collectionBinding = new CollectionBinding();
        private LayerTemplate _selectedPointTemplate;
        private LayerTemplate _selectedLineTemplate;

        private bool _hasWarning;

        private readonly StructureSettings _structuresModel = new StructureSettings();

        /// <summary>
        /// After LoadTemplates this holds one empty-name, empty-URI entry followed by one entry per
        /// point or multipoint template.
        /// </summary>
        private ObservableRangeCollection<LayerTemplate> _pointEditingTemplateNames = new ObservableRangeCollection<LayerTemplate>();

        private ObservableRangeCollection<LayerTemplate> _lineEditingTemplateNames = new ObservableRangeCollection<LayerTemplate>();

        private ObservableCollection<string> _unitsOfMeasureList = new ObservableCollection<string>();

        
        private string _createStructureErrorMessage = string.Empty;
        
        private MessageType _errorMessageType = MessageType.Information;

        /// <summary>
        /// SetError maps eInfo to Information, eWarning and eValidationError to Warning, and
        /// eOperationFailed to Error; eOk clears the warning.
        /// </summary>
        private enum EnumError
        {
            eOk,
            eOperationFailed,
            eWarning,
            eValidationError,
            eInfo
        };
        public CreateStructureViewModel(XElement options, bool canChangeOptions)
            : base(options, canChangeOptions)
        {
            // Runs in the constructor, so whatever Load puts into the model is already there when
            // InitializeAsync captures the selection to restore.
            StructureSettings.Load();
        }

        public StructureSettings StructureSettings => _structuresModel;

        /// <summary>
        /// Called when the content is displayed to the user
        /// </summary>
        public override async Task OpenAsync()
        {
            // Subscribing before initialization lets layers added while templates load still reach
            // AddOrRemoveTemplates.
            LayersRemovingEvent.Subscribe(OnLayerRemoved);
            LayersAddedEvent.Subscribe(OnLayerAdded);
            // InitializeAsync sets bound properties and swaps bound collections, so it is
            // marshalled to the UI thread.
            await Utils.RunOnUiThread(() =>
            {
                return InitializeAsync();
            });
            await base.OpenAsync();
        }        

        public override Task CloseAsync()
        {
            LayersRemovingEvent.Unsubscribe(OnLayerRemoved);
            LayersAddedEvent.Unsubscribe(OnLayerAdded);
            // ErrorsChangedHandler is attached in InitializeAsync rather than OpenAsync, but it is
            // removed here with the layer handlers.
            StructureSettings.ErrorsChanged -= ErrorsChangedHandler;
            return base.CloseAsync();
        }

        public async Task InitializeAsync()
        {
            // store template values during reset since they will be set to null in the next lines
            var pointTemplate = new LayerTemplate(_structuresModel.SelectedPointEditingTemplateName, _structuresModel.SelectedPointTemplateLayerURI);
            var lineTemplate = new LayerTemplate(_structuresModel.SelectedLineEditingTemplateName, _structuresModel.SelectedLineTemplateLayerURI);

            //reset
            SelectedLineTemplate = null;
            SelectedPointTemplate = null;
            // New collections replace the old ones, so each must be registered with
            // _collectionBinding again before LoadTemplates locks it.
            _pointEditingTemplateNames = new ObservableRangeCollection<LayerTemplate>();
            _lineEditingTemplateNames = new ObservableRangeCollection<LayerTemplate>();
          
            _collectionBinding.EnableSynchronization<ObservableRangeCollection<LayerTemplate>, LayerTemplate>(ref _pointEditingTemplateNames);
            _collectionBinding.EnableSynchronization<ObservableRangeCollection<LayerTemplate>, LayerTemplate>(ref _lineEditingTemplateNames);

            await LoadTemplates();

            // Removing before adding keeps a single subscription when InitializeAsync runs more
            // than once.
            StructureSettings.ErrorsChanged -= ErrorsChangedHandler;
            StructureSettings.ErrorsChanged += ErrorsChangedHandler;

            InitializeUnitsOfMeasure();

            // loading the templates may race with setting the selected template names,
            // so check that the templates have been initialized but wait no more than 5 seconds
            int timeout = 5 * 1000;
            int time = 0;
            // Checks every 500 ms: time is tested at 0, 500, …, 5000, so at most 11 waits (about
            // 5.5 s). When there is no active map the lists stay empty and the full wait is used.
            while (time <= timeout && (_pointEditingTemplateNames.Count < 1
                || _lineEditingTemplateNames.Count < 1))
            {
                time = time + 500;
                await Task.Delay(500);
            }

            // Matching on both name and URI picks the entry from the right layer when templates on
            // different layers share a name; no match gives null, and the model keeps its stored
            // values.
            SelectedPointTemplate = _pointEditingTemplateNames.FirstOrDefault(t => t.TemplateName == pointTemplate.TemplateName && t.LayerURI == pointTemplate.LayerURI);
            SelectedLineTemplate = _lineEditingTemplateNames.FirstOrDefault(t => t.TemplateName == lineTemplate.TemplateName && t.LayerURI == lineTemplate.LayerURI);
        }

        private Task OnLayerRemoved(LayersRemovingEventArgs args)
        {
            // A null event or layer list is ignored.
            if (args == null || args.Layers == null)
            {
                return Task.CompletedTask;
            }

            foreach (var mapMember in args.Layers)
            {
                // Map members that are not feature layers become null and are skipped by
                // AddOrRemoveTemplates.
                var layer = mapMember as FeatureLayer;
                AddOrRemoveTemplates(layer, false);
            }
            return Task.CompletedTask;
        }

        private void OnLayerAdded(LayerEventsArgs args)
        {
            if (args == null || args.Layers == null)
            {
                return;
            }

            foreach (var mapMember in args.Layers)
            {
                var layer = mapMember as FeatureLayer;
                AddOrRemoveTemplates(layer, true);
            }
        }

        /// <summary>
        /// Handles one layer: fetches its templates via QueuedTask, then adds them to or removes
        /// them from the line or point list according to the layer's shape type.
        /// </summary>
        private async void AddOrRemoveTemplates(FeatureLayer layer, bool add)
        {
            if (layer == null)
            {
                return;
            }

            // Line and polyline layers feed the line list, and point and multipoint layers feed
            // the point list; any other shape type returns below.
            var isLine = layer.ShapeType == mitaDorType.mitaDorLine || layer.ShapeType == mitaDorType.mitaDorPolyline;
            var isPoint = layer.ShapeType == mitaDorType.mitaDorPoint || layer.ShapeType == mitaDorType.mitaDorMultipoint;

            if (!isLine && !isPoint)
            {
                return;
            }

            var templateNames = new List<LayerTemplate>();

            var templates = await QueuedTask.Run(() =>
            {
                return EditingModuleInternal.TemplateManager.GetTemplatesAsync(layer);
            });

            IEnumerable<EditingTemplate> category;

            if (templates != null)
            {
                category = templates;

                foreach (var t in category)
                {
                    // Each entry pairs the template name with its layer's URI, the same pair used
                    // for matching selections.
                    templateNames.Add(new LayerTemplate(t.Name, t.MapMember.URI));
                };
            }

            if (add)
            {
                if (isLine)
                {
                    _lineEditingTemplateNames.AddRange(templateNames);
                }
                else if (isPoint)
                {
                    _pointEditingTemplateNames.AddRange(templateNames);
                }
            }
            else
            {
                if (isLine)
                {
                    // When the template query returns null, templateNames is empty and the list is
                    // left unchanged.
                    _lineEditingTemplateNames.RemoveRange(templateNames);
                }
                else if (isPoint)
                {
                    _pointEditingTemplateNames.RemoveRange(templateNames);
                }
            }
        }

        private void ErrorsChangedHandler(object sender, DataErrorsChangedEventArgs args)
        {
            // HasErrors is read from the model, not the event args, so the state reflects all
            // properties, not only the one that changed.
            if (StructureSettings.HasErrors)
            {
                SetError(EnumError.eValidationError);
                return;
            }

            SetError(EnumError.eOk);
        }

        /// <summary>
        /// Refills the unit list under the binding lock, reading the model's unit before Clear and
        /// assigning it again afterwards so the model ends with the value it had on entry.
        /// </summary>
        private void InitializeUnitsOfMeasure()
        {
            _collectionBinding.EnableSynchronization(ref _unitsOfMeasureList);
            lock (_collectionBinding.GetLock(ref _unitsOfMeasureList))
            {
                var selectedUnit = _structuresModel.UnitsOfMeasure;
                _unitsOfMeasureList.Clear();
                _unitsOfMeasureList.Add("Acres");
                _unitsOfMeasureList.Add("Ares");
                _unitsOfMeasureList.Add("Hectares");
                _unitsOfMeasureList.Add("Centimeters");
                _unitsOfMeasureList.Add("Decimeters");
                _unitsOfMeasureList.Add("Feet");
                _unitsOfMeasureList.Add("Inches");
                _unitsOfMeasureList.Add("Kilometers");
                _unitsOfMeasureList.Add("Meters");
                _unitsOfMeasureList.Add("Miles");
                _unitsOfMeasureList.Add("Milimeters");
                _unitsOfMeasureList.Add("Yards");
                _structuresModel.UnitsOfMeasure = selectedUnit;
            }
        }
        
        public ObservableRangeCollection<LayerTemplate> PointEditingTemplateNames
        {
            get
            {
                // Each read re-registers the collection with the flag set to true before the
                // binding receives it.
                _collectionBinding.EnableSynchronization<ObservableRangeCollection<LayerTemplate>, LayerTemplate>(ref _pointEditingTemplateNames, true);
                return _pointEditingTemplateNames;
            }
        }

        public LayerTemplate SelectedPointTemplate
        {
            get => _selectedPointTemplate;
            set
            {
                // Assigning null clears only the field; the model keeps its last non-null template
                // name and layer URI.
                SetProperty(ref _selectedPointTemplate, value, () => SelectedPointTemplate);
                if (_selectedPointTemplate != null)
                {
                    _structuresModel.SelectedPointEditingTemplateName = _selectedPointTemplate.TemplateName;
                    _structuresModel.SelectedPointTemplateLayerURI = _selectedPointTemplate.LayerURI;
                }
            }
        }

        public ObservableRangeCollection<LayerTemplate> LineEditingTemplateNames
        {
            get
            {
                _collectionBinding.EnableSynchronization<ObservableRangeCollection<LayerTemplate>, LayerTemplate>(ref _lineEditingTemplateNames, true);
                return _lineEditingTemplateNames;
            }
        }

        public LayerTemplate SelectedLineTemplate
        {
            get => _selectedLineTemplate;
            set
            {
                SetProperty(ref _selectedLineTemplate, value, () => SelectedLineTemplate);
                if (_selectedLineTemplate != null)
                {
                    _structuresModel.SelectedLineEditingTemplateName = _selectedLineTemplate.TemplateName;
                    _structuresModel.SelectedLineTemplateLayerURI = _selectedLineTemplate.LayerURI;
                }
            }
        }

        public ReadOnlyObservableCollection<string> UnitsOfMeasureList
        {
            get
            {
                _collectionBinding.EnableSynchronization(ref _unitsOfMeasureList, true);
                // The binding gets a read-only view from _collectionBinding; the as-cast yields
                // null if that object is not a ReadOnlyObservableCollection<string>.
                return _collectionBinding.GetReadOnlyCollection(ref _unitsOfMeasureList) as ReadOnlyObservableCollection<string>;
            }
        }

        /// <summary>
        /// Fetches all templates of the active map in a background task and rebuilds both lists,
        /// each under its binding lock.
        /// </summary>
        private async Task LoadTemplates()
        {
            // With no active map view or map both lists keep their contents.
            if (MapView.Active == null || MapView.Active.Map == null)
                return;

            var map = MapView.Active.Map;
            if (_mapTemplates != null && String.Equals( _mapUri, map.URI))
            {
                // already set for the current map
                return;
            }

            // The URI is stored before the fetch, so a later call for the same map while
            // _mapTemplates is still null fetches again.
            _mapUri = map.URI;

            await BackgroundTask.Run(async () =>
            {
                // The result is cached in _mapTemplates; a null result stops here, leaving both
                // lists unchanged.
                var templates = await EditingModuleInternal.TemplateManager.GetTemplatesAsync(map);
                _mapTemplates = templates;

                if (_mapTemplates == null)
                    return;

                var editTemplates = new List<LayerTemplate>();
                // lines and polylines
                var category = _mapTemplates.Where(t => ((t.MapMember as FeatureLayer)?.ShapeType == mitaDorType.mitaDorLine || (t.MapMember as FeatureLayer)?.ShapeType == mitaDorType.mitaDorPolyline));
                if (category != null)
                {
                    foreach (var t in category)
                    {
                        editTemplates.Add(new LayerTemplate(t.Name, t.MapMember.URI));
                    }

                    lock (_collectionBinding?.GetLock<ObservableRangeCollection<LayerTemplate>, LayerTemplate>(ref _lineEditingTemplateNames))
                    {
                        _lineEditingTemplateNames.Clear();
                        // An empty entry goes first: a map with line templates A and B gives
                        // [("",""), A, B].
                        _lineEditingTemplateNames.Add(new LayerTemplate("", ""));
                        _lineEditingTemplateNames.AddRange(editTemplates);
                    }
                }

                // The buffer is reused for points, so it must be emptied or the point list would
                // also get the line templates.
                editTemplates.Clear();

                // points and multipoints                
                category = _mapTemplates.Where(t => ((t.MapMember as FeatureLayer)?.ShapeType == mitaDorType.mitaDorPoint || (t.MapMember as FeatureLayer)?.ShapeType == mitaDorType.mitaDorMultipoint));
                if (category != null)
                {
                    foreach (var t in category)
                    {
                        editTemplates.Add(new LayerTemplate(t.Name, t.MapMember.URI));
                    }

                    // Same rebuild as for lines, under the point list's own lock.
                    lock (_collectionBinding.GetLock<ObservableRangeCollection<LayerTemplate>, LayerTemplate>(ref _pointEditingTemplateNames))
                    {
                        _pointEditingTemplateNames.Clear();
                        _pointEditingTemplateNames.Add(new LayerTemplate("", ""));
                        _pointEditingTemplateNames.AddRange(editTemplates);
                    }
                }
            }, BackgroundProgressor.None);
        }


        public bool HasWarning
        {
            get => _hasWarning;
            // Set by SetError to true for every id except eOk.
            set => SetProperty(ref _hasWarning, value, () => HasWarning);
        }

        public string CreateStructureErrorMessage
        {
            get => _createStructureErrorMessage;
            set => SetProperty(ref _createStructureErrorMessage, value);
        }
        
        public MessageType ErrorMessageType
        {
            get => _errorMessageType;
            set => SetProperty(ref _errorMessageType, value);
        }
        
        /// <summary>
        /// Only validation errors have a default text, taken from the model; every other id yields
        /// an empty string.
        /// </summary>
        private string DefaultErrorString(EnumError errorType)
        {
            if (errorType == EnumError.eValidationError)
            {
                return StructureSettings.GetValidationErrorString();
            }
            return "";
        }
        /// <summary>
        /// A model validation error overrides the given id: SetError(eOk) while HasErrors is true
        /// still shows the validation text as a Warning. eOk matches no case, so ErrorMessageType
        /// keeps its previous value while the message becomes empty and HasWarning false. The
        /// result is false for every id.
        /// </summary>
        private bool SetError(EnumError id, string reason = null)
        {
            //If any data validation errors exist they break the logic below. In case validation error becomes a reason we need to override id manually.
            if (StructureSettings.HasErrors)
            {
                id = EnumError.eValidationError;
            }
            switch (id)
            {
                case EnumError.eInfo:
                    ErrorMessageType = MessageType.Information;
                    break;
                case EnumError.eWarning:
                case EnumError.eValidationError:
                    ErrorMessageType = MessageType.Warning;
                    break;
                case EnumError.eOperationFailed:
                    ErrorMessageType = MessageType.Error;
                    break;
            }

            CreateStructureErrorMessage = reason ?? DefaultErrorString(id);
            HasWarning = id != EnumError.eOk;
            return false;
        }
    }
}
