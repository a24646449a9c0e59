/*
 * Backs an embeddable panel where the user picks a point editing template, a line editing template
 * and a unit of measure for structure settings held in a StructureSettings model. OpenAsync
 * subscribes to layer add and remove events, then runs InitializeAsync on the UI thread, which
 * rebuilds both template lists from the active map, restores the saved selections and fills the
 * fixed units list. Layer events later add or remove one layer's templates in the matching list.
 * Every list change takes the lock that _collectionBinding hands out for that list. Validation
 * changes on the model feed SetError, which drives the warning text, its message type and the
 * HasWarning flag.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.DefenseMapping.Models;
using ArcGIS.Desktop.DefenseMapping.Utilities;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;

namespace ArcGIS.Desktop.DefenseMapping.ViewModels
{
    internal class CreateStructureViewModel : EmbeddableControl
    {
        /// <summary>
        /// Status codes passed to SetError; eWarning and eValidationError both show as a warning,
        /// and only eOk clears HasWarning.
        /// </summary>
        private enum EnumError
        {
            eOk = 0,
            eOperationFailed = 1,
            eWarning = 2,
            eValidationError = 3,
            eInfo = 4
        };

        /// <summary>
        /// URI of the map whose templates are cached in _mapTemplates; LoadTemplates compares the
        /// two to skip reloading the same map.
        /// </summary>
        private string _mapUri = @"";
		IEnumerable<EditingTemplate> _mapTemplates = null;
        private CollectionBinding _collectionBinding = new CollectionBinding();

        private StructureSettings _structuresModel = new StructureSettings();

        public StructureSettings StructureSettings //model
        {
            get { return _structuresModel; }
        }

        /// <summary>
        /// The model's saved settings are loaded here, so InitializeAsync can later read the stored
        /// template names and layer URIs.
        /// </summary>
        public CreateStructureViewModel(XElement options, bool canChangeOptions) : base(options, canChangeOptions)
        {
            StructureSettings.Load();
        }

        /// <summary>
        /// Layer events are subscribed before the lists are built, so a layer added during loading
        /// still reaches AddOrRemoveTemplates.
        /// </summary>
        public override async Task OpenAsync()
        {
            LayersRemovingEvent.Subscribe(OnLayerRemoved);
            LayersAddedEvent.Subscribe(OnLayerAdded);
            await Utils.RunOnUiThread(() => { return InitializeAsync(); });
            await base.OpenAsync();
        }

        /// <summary>
        /// Undoes what OpenAsync and InitializeAsync attached, including the model's ErrorsChanged
        /// handler.
        /// </summary>
        public override Task CloseAsync()
        {
            LayersRemovingEvent.Unsubscribe(OnLayerRemoved);
            LayersAddedEvent.Unsubscribe(OnLayerAdded);
            StructureSettings.ErrorsChanged -= ErrorsChangedHandler;
            return base.CloseAsync();
        }

        /// <summary>
        /// The saved selections are read from the model first; the selection setters write to the
        /// model only for non-null values, so clearing them here leaves the saved names intact. New
        /// list instances are created and registered with _collectionBinding before LoadTemplates
        /// fills them.
        /// </summary>
        public async Task InitializeAsync()
        {
            var pointTemplate = new LayerTemplate(_structuresModel.SelectedPointEditingTemplateName, _structuresModel.SelectedPointTemplateLayerURI);
            var lineTemplate = new LayerTemplate(_structuresModel.SelectedLineEditingTemplateName, _structuresModel.SelectedLineTemplateLayerURI);
            SelectedLineTemplate = null;
            SelectedPointTemplate = null;

            _pointEditingTemplateNames = new ObservableRangeCollection<LayerTemplate>();
            _lineEditingTemplateNames = new ObservableRangeCollection<LayerTemplate>();

            _collectionBinding.EnableSynchronization<ObservableRangeCollection<LayerTemplate>, LayerTemplate>(ref _pointEditingTemplateNames, false);
			_collectionBinding.EnableSynchronization<ObservableRangeCollection<LayerTemplate>, LayerTemplate>(ref _lineEditingTemplateNames, false);
			

			
            // The cache is dropped so LoadTemplates refills the new lists even when the same map
            // is still active.
            _mapTemplates = null;
            await LoadTemplates();

            // Detaching first keeps repeated calls from attaching the handler more than once.
            StructureSettings.ErrorsChanged -= ErrorsChangedHandler;
            StructureSettings.ErrorsChanged += ErrorsChangedHandler;
            InitializeUnitsOfMeasure();

			
			// Polls every 500 ms until both lists have entries. For example, if they stay empty,
			// time goes 0, 500, and so on up to 5000, which still passes the test, so there are 11
			// waits of about 5.5 s before selection goes ahead anyway.
			int timeout = 5000;
			int time = 0;

			while (time <= timeout && (_pointEditingTemplateNames.Count < 1 || _lineEditingTemplateNames.Count < 1))
			{
				time += 500;
				await Task.Delay(500);
			}


			
			

			// A saved selection is found again only when both the template name and the layer URI
			// match; otherwise the selection stays null.
			var selectedTemplate = _pointEditingTemplateNames.FirstOrDefault(
				t => t.TemplateName == pointTemplate.TemplateName && t.LayerURI == pointTemplate.LayerURI);
            SelectedPointTemplate = selectedTemplate;

			selectedTemplate = _lineEditingTemplateNames.FirstOrDefault(
				t => t.TemplateName == lineTemplate.TemplateName && t.LayerURI == lineTemplate.LayerURI);
            SelectedLineTemplate = selectedTemplate;

		}

        /// <summary>
        /// Each removed layer is handled in turn and awaited, so its templates are gone from the
        /// lists before the next layer is handled.
        /// </summary>
        private async Task OnLayerRemoved(LayersRemovingEventArgs args)
        {
            if (args == null || args.Layers == null)
                return;

            foreach (var layer in args.Layers)
            {
                var fl = layer as FeatureLayer;
                await AddOrRemoveTemplates(fl, false);
            }
            return;
        }

        /// <summary>
        /// Layers that are not feature layers become null through the cast, and
        /// AddOrRemoveTemplates ignores them.
        /// </summary>
        private void OnLayerAdded(LayerEventsArgs args)
        {
            if (args == null || args.Layers == null)
                return;

            // we don't know what type of layer was added.
            foreach (var layer in args.Layers)
            {
                var fl = layer as FeatureLayer;
                AddOrRemoveTemplates(fl, true);
            }
        }

        /// <summary>
        /// The layer-added handler does not wait on the returned task, so list changes land after
        /// that event returns; the layer-removing handler waits for it.
        /// </summary>
        private async Task AddOrRemoveTemplates(FeatureLayer layer, bool add)
        {
            // we don't know what type of layer was added.
            if (layer == null)
                return;

            // Line and polyline layers go to the line list, point and multipoint layers go to the
            // point list, and any other shape type is ignored.
            bool isLine = layer.ShapeType == mitaDorType.mitaDorLine || layer.ShapeType == mitaDorType.mitaDorPolyline;
            bool isPoint = layer.ShapeType == mitaDorType.mitaDorPoint || layer.ShapeType == mitaDorType.mitaDorMultipoint;
            if (!isLine && !isPoint)
                return;

            List<LayerTemplate> templateNames = new List<LayerTemplate>();
            // The template lookup runs on a QueuedTask, and its results are turned into name and
            // layer URI pairs.
            var templates = await QueuedTask.Run(() => { return EditingModuleInternal.TemplateManager.GetTemplatesAsync(layer); });
            if (templates != null)
            {
                foreach (var t in templates)
                {
                    templateNames.Add(new LayerTemplate(t.Name, t.MapMember.URI));
                }
            }

            // Adding appends after the entries already there and does not check for ones already
            // present.
            if (add)
            {
                if (isLine)
                    lock (_collectionBinding.GetLock<ObservableRangeCollection<LayerTemplate>, LayerTemplate>(ref _lineEditingTemplateNames))
                        _lineEditingTemplateNames.AddRange(templateNames);
                else if (isPoint)
                    lock (_collectionBinding.GetLock<ObservableRangeCollection<LayerTemplate>, LayerTemplate>(ref _pointEditingTemplateNames))
                        _pointEditingTemplateNames.AddRange(templateNames);
            }
            else
            {
                if (isLine)
                    lock (_collectionBinding.GetLock<ObservableRangeCollection<LayerTemplate>, LayerTemplate>(ref _lineEditingTemplateNames))
                        _lineEditingTemplateNames.RemoveRange(templateNames);
                else if (isPoint)
                    lock (_collectionBinding.GetLock<ObservableRangeCollection<LayerTemplate>, LayerTemplate>(ref _pointEditingTemplateNames))
                        _pointEditingTemplateNames.RemoveRange(templateNames);
            }
        }

        /// <summary>
        /// Called whenever the model's validation errors change; it shows the validation message
        /// while any error remains and clears the status once none do.
        /// </summary>
        private void ErrorsChangedHandler(object sender, System.ComponentModel.DataErrorsChangedEventArgs args)
        {
            if (StructureSettings.HasErrors == false)
            {
                SetError(EnumError.eOk);
                return;
            }

            SetError(EnumError.eValidationError);
        }

        /// <summary>
        /// Refills the unit list with a fixed set of 12 names, in this order, under the list's
        /// lock.
        /// </summary>
        private void InitializeUnitsOfMeasure()
        {
            _collectionBinding.EnableSynchronization<ObservableCollection<string>, string>(ref _unitsOfMeasureList, false);

            lock (_collectionBinding.GetLock<ObservableCollection<string>, string>(ref _unitsOfMeasureList))
            {
                var mostRecentValue = _structuresModel.UnitsOfMeasure; // save; clear list; restore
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

                // Writing the saved unit back after the refill keeps the model's choice as it was
                // before the list was cleared.
                _structuresModel.UnitsOfMeasure = mostRecentValue;
            }
        }

        // Combo boxes
        private ObservableRangeCollection<LayerTemplate> _pointEditingTemplateNames = new ObservableRangeCollection<LayerTemplate>();
        /// <summary>
        /// Each read registers the current list with _collectionBinding again, passing true, before
        /// returning it.
        /// </summary>
        public ObservableRangeCollection<LayerTemplate> PointEditingTemplateNames
        {
            get
            {
                _collectionBinding.EnableSynchronization<ObservableRangeCollection<LayerTemplate>, LayerTemplate>(ref _pointEditingTemplateNames, true);
                return _pointEditingTemplateNames;
            }
        }

        private LayerTemplate _selectedPointTemplate;
        /// <summary>
        /// Setting a template copies its name and layer URI into the model; setting null only
        /// clears the selection.
        /// </summary>
        public LayerTemplate SelectedPointTemplate
        {
            get
            {
                return _selectedPointTemplate;
            }
            set
            {
                SetProperty(ref _selectedPointTemplate, value, () => SelectedPointTemplate);
                if (_selectedPointTemplate != null)
                {
                    _structuresModel.SelectedPointEditingTemplateName = _selectedPointTemplate.TemplateName;
                    _structuresModel.SelectedPointTemplateLayerURI = _selectedPointTemplate.LayerURI;
                }
            }
        }

        private ObservableRangeCollection<LayerTemplate> _lineEditingTemplateNames = new ObservableRangeCollection<LayerTemplate>();
        /// <summary>
        /// Each read registers the current list with _collectionBinding again, passing true, before
        /// returning it.
        /// </summary>
        public ObservableRangeCollection<LayerTemplate> LineEditingTemplateNames
        {
            get
            {
                _collectionBinding.EnableSynchronization<ObservableRangeCollection<LayerTemplate>, LayerTemplate>(ref _lineEditingTemplateNames, true);
                return _lineEditingTemplateNames;
            }
        }

        private LayerTemplate _selectedLineTemplate;
        /// <summary>
        /// Same as SelectedPointTemplate, for the line template fields in the model.
        /// </summary>
        public LayerTemplate SelectedLineTemplate
        {
            get
            {
                return _selectedLineTemplate;
            }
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

        private ObservableCollection<string> _unitsOfMeasureList = new ObservableCollection<string>();
        /// <summary>
        /// The view gets a read-only wrapper from _collectionBinding; the as cast gives null if
        /// that wrapper is not a ReadOnlyObservableCollection.
        /// </summary>
        public ReadOnlyObservableCollection<string> UnitsOfMeasureList
        {
            get
            {
                _collectionBinding.EnableSynchronization<ObservableCollection<string>, string>(ref _unitsOfMeasureList, true);
                return _collectionBinding.GetReadOnlyCollection<ObservableCollection<string>, string>(ref _unitsOfMeasureList) as ReadOnlyObservableCollection<string>;
            }
        }


        /// <summary>
        /// Returns at once when there is no active map view or map, or when templates for this same
        /// map are already cached. Otherwise it records the map URI and fetches all of that map's
        /// templates in a background task.
        /// </summary>
        private async Task LoadTemplates()
        {
            if (MapView.Active == null || MapView.Active.Map == null)
                return;
            var map = MapView.Active.Map;
            if ((_mapTemplates != null) && (string.Equals(_mapUri, map.URI)))
                return;
            _mapUri = map.URI;

            await BackgroundTask.Run(async () =>
            {
                _mapTemplates = await EditingModuleInternal.TemplateManager.GetTemplatesAsync(map);

                if (_mapTemplates == null)
                    return;

                var templateNames = new List<LayerTemplate>();

                // Only templates whose map member is a feature layer with a line or polyline shape
                // are kept.
                var selectedLineTemplates = _mapTemplates.
                                            Where(t => t.MapMember is ArcGIS.Desktop.Mapping.FeatureLayer fl &&
                                                        (fl.ShapeType == mitaDorType.mitaDorLine || fl.ShapeType == mitaDorType.mitaDorPolyline));
                if (selectedLineTemplates != null)
                {
                    foreach (var t in selectedLineTemplates)
                    {
                        templateNames.Add(new LayerTemplate(t.Name, t.MapMember.URI));
                    }

                    // Under the lock, each list is rebuilt as one blank entry followed by that
                    // map's templates, so the blank entry always comes first.
                    lock (_collectionBinding?.GetLock<ObservableRangeCollection<LayerTemplate>, LayerTemplate>(ref _lineEditingTemplateNames))
                    {
                        _lineEditingTemplateNames.Clear();
                        _lineEditingTemplateNames.Add(new LayerTemplate("", ""));
                        _lineEditingTemplateNames.AddRange(templateNames);
                    }
                }


                // The same buffer is reused for point templates, so it is emptied first to keep
                // line entries out of the point list.
                templateNames.Clear();
                var selectedPointTemplates = _mapTemplates.
                                            Where(t => t.MapMember is ArcGIS.Desktop.Mapping.FeatureLayer fl &&
                                                        (fl.ShapeType == mitaDorType.mitaDorPoint || fl.ShapeType == mitaDorType.mitaDorMultipoint));
                if (selectedPointTemplates != null)
                {
                    foreach (var t in selectedPointTemplates)
                    {
                        templateNames.Add(new LayerTemplate(t.Name, t.MapMember.URI));
                    }

                    lock (_collectionBinding.GetLock<ObservableRangeCollection<LayerTemplate>, LayerTemplate>(ref _pointEditingTemplateNames))
                    {
                        _pointEditingTemplateNames.Clear();
                        _pointEditingTemplateNames.Add(new LayerTemplate("", ""));
                        _pointEditingTemplateNames.AddRange(templateNames);
                    }
                }
            }, BackgroundProgressor.None);
        }

        // Warning
        private bool _hasWarning = false;
        public bool HasWarning
        {
            set
            {
                SetProperty(ref _hasWarning, value, () => HasWarning);
            }
            get
            {
                return _hasWarning;
            }
        }

        private string _createStructureErrorMessage = string.Empty;
        public string CreateStructureErrorMessage
        {
            get
            {
                return _createStructureErrorMessage;
            }
            set
            {
                SetProperty(ref _createStructureErrorMessage, value, () => CreateStructureErrorMessage);
            }
        }

        private MessageType _errorMessageType = MessageType.Information;
        public MessageType ErrorMessageType
        {
            get
            {
                return _errorMessageType;
            }
            set
            {
                SetProperty(ref _errorMessageType, value, () => ErrorMessageType);
            }
        }

        /// <summary>
        /// Only validation errors get a default text, taken from the model; every other code gets
        /// an empty message.
        /// </summary>
        private string DefaultErrorString(EnumError errorType)
        {
            if (errorType == EnumError.eValidationError)
            {
                return StructureSettings.GetValidationErrorString();
            }

            return @"";
        }

        /// <summary>
        /// Any error left on the model overrides the requested code, so a validation warning cannot
        /// be hidden by a later eOk or eInfo. eOk leaves ErrorMessageType unchanged, a given reason
        /// replaces the default text, and the method always returns false.
        /// </summary>
        private bool SetError(EnumError id, string reason = null)
        {
            if (StructureSettings.HasErrors == true)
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
