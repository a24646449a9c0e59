/*
 * Backs a dialog that adds one layer or table to an existing timeline as a new swimlane.
 * InitializeAsync collects the active map's time-enabled members, and MapMemberFilter uses that
 * list to limit what the picker offers. Setting MapMemberURI resolves the chosen member and builds
 * separate display and category field pickers for it. The OK command builds a base timeline layer,
 * adds one filter layer per unique value of the category field if one is chosen, and wraps them in
 * a swimlane that is inserted into the timeline found by tu. _isBusy keeps the command disabled
 * while this runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence;
using static ArcGIS.Desktop.Intelligence.Common.Modules;
using TimelineModule = ArcGIS.Desktop.Intelligence.TimelineModule;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Services;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Timelineing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.ViewModels;

internal sealed class TimelineAddLayerViewModel : ViewModelBase, IDisposable
{
    #region Fields

    /// <summary>
    /// Holds the constructor's timelineUri; CanAddLayerToTimeline requires it to be non-blank, and
    /// OnOkButtonClicked uses it to find the timeline in the active map.
    /// </summary>
    private string tu;
    /// <summary>
    /// Null until InitializeAsync finishes; while null, MapMemberFilterFunc rejects every member
    /// that is not a layer container.
    /// </summary>
    private List<MapMember> _timeEnableMapMembers;
    private RelayCommand _onOkClicked;
    /// <summary>
    /// Set while the OK handler runs so CanAddLayerToTimeline returns false; every exit path of the
    /// handler clears it again.
    /// </summary>
    private bool _isBusy;

    private string _mapMemberURI;

    private FieldsPickerProperties _displayFieldPickerProps;
    private FieldsPickerProperties _categoryFieldPickerProps;

    /// <summary>
    /// Field types shown by both field pickers; the same list instance is assigned to each picker.
    /// </summary>
    private readonly List<esriFieldType> _allowedFieldTypes;
    private readonly object _allowedFieldTypesLock;

    private bool _disposed;

    #endregion

    #region Constructor / Disposer

    public TimelineAddLayerViewModel(string timelineUri)
    {
        tu = timelineUri;

        _mapMemberURI = string.Empty;

        _allowedFieldTypes =
        [
            esriFieldType.esriFieldTypeString,
            esriFieldType.esriFieldTypeDate,
            esriFieldType.esriFieldTypeDouble,
            esriFieldType.esriFieldTypeInteger,
            esriFieldType.esriFieldTypeOID,
            esriFieldType.esriFieldTypeSingle,
            esriFieldType.esriFieldTypeSmallInteger,
            esriFieldType.esriFieldTypeBigInteger,
            esriFieldType.esriFieldTypeGlobalID,
            esriFieldType.esriFieldTypeGUID,
            esriFieldType.esriFieldTypeXML,
            esriFieldType.esriFieldTypeDateOnly,
            esriFieldType.esriFieldTypeTimeOnly,
            esriFieldType.esriFieldTypeTimestampOffset
        ];
        _allowedFieldTypesLock = new object();
    }

    /// <summary>
    /// finalizer
    /// </summary>
    ~TimelineAddLayerViewModel()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// releases the resources held by the view model
    /// </summary>
    /// <param name="disposing"></param>
    private void Dispose(bool disposing)
    {
        // Makes repeated calls a no-op.
        if (_disposed)
        {
            return;
        }

        // Emptying the list makes later MapMemberFilterFunc calls reject every non-container
        // member.
        _timeEnableMapMembers?.Clear();

        _mapMemberURI = null;

        _categoryFieldPickerProps = null;
        _displayFieldPickerProps = null;

        // The command is disconnected before being dropped; a later read of OnOkClicked would
        // lazily create a new one.
        _onOkClicked?.Disconnect();
        _onOkClicked = null;

        _disposed = true;
    }

    #endregion

    #region Commands and Data-Binding

    /// <summary>
    /// Determines whether the current layer can be added to the timeline.
    /// </summary>
    /// <returns></returns>
    private bool CanAddLayerToTimeline
    {
        get
        {
            // Checks run in order, and any failure disables the OK command.
            if (_isBusy)
            {
                return false;
            }


            if (string.IsNullOrWhiteSpace(tu))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(MapMemberURI))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Created on first access and cached in _onOkClicked; its can-execute predicate is
    /// CanAddLayerToTimeline.
    /// </summary>
    public RelayCommand OnOkClicked => _onOkClicked ?? (_onOkClicked = new RelayCommand(OnOkButtonClicked, () => CanAddLayerToTimeline));

    /// <summary>
    /// Async void, so failures are caught here: the exception is logged and _isBusy is cleared,
    /// leaving the window open. The command parameter must be the hosting ProWindow.
    /// </summary>
    private async void OnOkButtonClicked(object window)
    {
        try
        {
            _isBusy = true;

            if (window is not ProWindow proWindow)
            {
                _isBusy = false;
                return;
            }

            var map = MapView.Active?.Map;
            if (map is null)
            {
                _isBusy = false;
                return;
            }

            var timeline = TimelineModule.Instance?.FindTimelineInternal(map, tu);
            // The same object is used through IInternalTimeline to insert the swimlane.
            IInternalTimeline internalTimeline = timeline;
            if (timeline is null || internalTimeline is null)
            {
                _isBusy = false;
                return;
            }

            // The category picker's layer is used as the source, since both pickers are built from
            // the same member in UpdateFieldPickers.
            var mapMember = CategoryFieldPickerProps?.LayerOrTable;
            if (mapMember is null)
            {
                _isBusy = false;
                return;
            }

            // The member's row count goes to HandleWarnUserOfFeatureCount; a false result cancels
            // with nothing added.
            var shouldContinue = TimelineService.HandleWarnUserOfFeatureCount(await mapMember.GetRowCountAsync(true));
            if (!shouldContinue)
            {
                _isBusy = false;
                return;
            }

            // A missing picker or selection falls back to an empty name, and the picker's none
            // choice is also mapped to empty, so empty means no category. The type defaults to
            // string.
            var categoryField = (CategoryFieldPickerProps?.SelectedFieldName ?? string.Empty).ConvertFieldPickerNoneToEmptyString();
            var categoryFieldType = CategoryFieldPickerProps?.SelectedFieldType ?? esriFieldType.esriFieldTypeString;
            var displayField = (DisplayFieldPickerProps?.SelectedFieldName ?? string.Empty).ConvertFieldPickerNoneToEmptyString();

            // each time layer is made up of one or more source layers
            var layerTimeLayer = CIMCreationHelpers.GetCIMTimelineLayer(mapMember, TimelineLayerType.Layer,
                                                                        categoryField, categoryFieldType, string.Empty,
                                                                        displayField, true, false);

            // The base layer always comes first in the swimlane.
            var timelineLayersToAdd = new List<CIMTimelineLayer> { layerTimeLayer };

            // For a category field holding the values A, B and null, this adds three filter layers
            // (the null becoming an empty string), so the swimlane gets four layers.
            if (!string.IsNullOrWhiteSpace(categoryField))
            {
                // The unique values are queried on the QueuedTask; a null result aborts without
                // adding anything.
                var muv = await QueuedTask.Run(() => MappingModule.Current.TimelineService.QueryMapMemberUniqueValuesByField(Project.Current.ID, timeline.Map.URI, mapMember.URI, categoryField));
                if (muv is null)
                {
                    _isBusy = false;
                    return;
                }

                var fieldType = muv.GetFieldType();
                // Checked against Util.AllowedFieldTypes, not this instance's _allowedFieldTypes;
                // a type not in that list aborts without adding anything.
                if (!Util.AllowedFieldTypes.Contains(fieldType))
                {
                    _isBusy = false;
                    return;
                }

                // A null array iterates nothing, leaving only the base layer.
                foreach (var uniqueValue in (object[])muv.GetUniqueValues() ?? [])
                {
                    var uniqueValueAsObject = uniqueValue is null or DBNull ? string.Empty : uniqueValue;
                    var cimTimelineLayer = CIMCreationHelpers.GetCIMTimelineLayer(mapMember, TimelineLayerType.FilterLayer,
                                                                                  categoryField, fieldType, uniqueValueAsObject,
                                                                                  displayField, false, true);
                    timelineLayersToAdd.Add(cimTimelineLayer);
                }
            }

            // The swimlane takes the member's name, or the default resource name when that is
            // blank.
            var cimTimelineSwimlane = CIMCreationHelpers.GetCIMTimelineSwimlane(timelineLayersToAdd.ToArray(), string.IsNullOrWhiteSpace(mapMember.Name) ? TimelineRes.DefaultSwimlaneName : mapMember.Name);

            // The handler does not await the insert. The callback passed with it marks the project
            // dirty, clears _isBusy and closes the window.
            ProHelper.NonAwaitCall(internalTimeline.InsertTimelineSwimlaneAsync(cimTimelineSwimlane), () =>
            {
                Project.Current?.SetDirty(true);
                _isBusy = false;
                proWindow.Close();
            });
        }
        catch (Exception e)
        {
            ProDiagnosticsEventLogger.Instance?.EventLogException(e);
            _isBusy = false;
        }
    }

    public string Header => TimelineRes.AddNewLayerToTimeline;

    /// <summary>
    /// Empty string when there is no active map.
    /// </summary>
    public string MapURI => MapView.Active?.Map?.URI ?? "";

    /// <summary>
    /// Map member uri
    /// </summary>
    public string MapMemberURI
    {
        get => _mapMemberURI;
        set
        {
            // The pickers are rebuilt on every set, whether or not SetProperty saw a change.
            SetProperty(ref _mapMemberURI, value);
            UpdateFieldPickers();
        }
    }

    /// <summary>
    /// Async void. It resolves the member from MapMemberURI. On a blank URI, a lookup failure or a
    /// null result it returns early, leaving the previous pickers in place.
    /// </summary>
    private async void UpdateFieldPickers()
    {
        try
        {
            MapMember mapMember = null;
            if (!string.IsNullOrWhiteSpace(MapMemberURI))
            {
                try
                {
                    // A null InternalMappingModule yields a completed null task, so mapMember
                    // stays null.
                    mapMember = await (InternalMappingModule?.GetMapMemberAsync(MapMemberURI) ?? Task.FromResult<MapMember>(null));
                }
                catch
                {
                    this.LogError("Unable to get MapMember: {uri}", MapMemberURI);
                }
            }

            if (mapMember is null)
            {
                return;
            }

            // Two separate picker objects keep the display and category selections independent.
            // ShowNone offers a none choice, which the OK handler turns into an empty field name.
            var displayFieldPickerProps = new FieldsPickerProperties(mapMember)
            {
                UseFieldAliases = true,
                ShowNone = true
            };
            lock (_allowedFieldTypesLock)
            {
                displayFieldPickerProps.FieldTypesToDisplay = _allowedFieldTypes;
            }
            DisplayFieldPickerProps = displayFieldPickerProps;

            var categoryFieldPickerProps = new FieldsPickerProperties(mapMember)
            {
                UseFieldAliases = true,
                ShowNone = true
            };
            lock (_allowedFieldTypesLock)
            {
                categoryFieldPickerProps.FieldTypesToDisplay = _allowedFieldTypes;
            }
            CategoryFieldPickerProps = categoryFieldPickerProps;
        }
        catch (Exception e)
        {
            ProDiagnosticsEventLogger.Instance?.EventLogException(e);
        }
    }

    public Func<MapMember, bool> MapMemberFilter => MapMemberFilterFunc;

    /// <summary>
    /// filter function for MapMemberPicker
    /// </summary>
    /// <param name="mapMember"></param>
    /// <returns></returns>
    private bool MapMemberFilterFunc(MapMember mapMember)
    {
        // Mosaic and image service layers are excluded by their LayerType string before any other
        // test.
        if (mapMember is IInternalLayer mmij)
        {
            if (string.Equals(mmij.LayerType, "CIMMosaicLayer"))
            {
                return false;
            }

            if (string.Equals(mmij.LayerType, "CIMImageServiceLayer"))
            {
                return false;
            }
        }

        // group layers can contain multiple time-enabled layers, allow these to be chosen and defer to this algorithm
        if (mapMember is ILayerContainer mapContainer)
        {
            // Recurses through MapMemberFilter, so a group is offered if any descendant passes; an
            // empty group is rejected.
            return mapContainer.Layers.Any(lcLayer => MapMemberFilter(lcLayer));
        }

        // A member must match a time-enabled member by URI and also pass ProHelper's layer and
        // standalone table filter. A null list gives false.
        var canBeUsed = _timeEnableMapMembers?.Any(p => p.URI.Equals(mapMember.URI)) == true && ProHelper.MapMemberFilterFuncForLayerAndStandaloneTable(mapMember);
        return canBeUsed;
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

    #endregion

    #region InitializeAsync

    /// <summary>
    /// Must finish before the picker filter can accept anything other than layer containers. With
    /// no active map the list stays null.
    /// </summary>
    internal async Task InitializeAsync()
    {
        var map = MapView.Active?.Map;

        if (map is null)
        {
            return;
        }

        // Built on the QueuedTask from the map's flattened member list, keeping the members for
        // which IsTimeEnabled returns true.
        _timeEnableMapMembers = await QueuedTask.Run(() => map.GetMapMembersAsFlattenedList().Where(p => p.IsTimeEnabled()).ToList());
    }

    #endregion
}
