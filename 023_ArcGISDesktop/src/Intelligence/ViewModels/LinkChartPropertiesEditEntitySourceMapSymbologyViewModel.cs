/*
 * View model for the entity symbology tab of the link chart properties pane. Initialize copies an
 * entity's drawing info straight into the backing fields, so loading never writes anything back.
 * Later user edits go through the property setters, which debounce them with a delay argument of
 * 200 at application-idle priority. The debounced action calls UpdateEntitySymbology, which calls
 * UpdateEntitySymbologyAsync, which writes to the link chart entity. ResetViewModel clears the
 * fields and sets _initialized to false, so writes stay blocked until the next successful
 * Initialize. Loading of the symbol picker is forced by toggling IsPropertyRebindNeeded.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Controls.LinkChart;
using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Intelligence.Helpers;
using static ArcGIS.Desktop.Intelligence.Helpers.ExtensionsForLinkChart;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using static ArcGIS.Desktop.Intelligence.yFiles.Helpers.GraphStyler;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using LinkChartModule = ArcGIS.Desktop.Intelligence.ICAPToolsModule;

namespace ArcGIS.Desktop.Intelligence.ViewModels;

/// <summary>
/// Keeps one entity's symbology settings, identified by Uri inside the link chart at LinkChartUri,
/// and pushes user changes back to that entity.
/// </summary>
internal sealed class LinkChartPropertiesEditEntitySourceMapSymbologyViewModel :
    LinkChartPropertiesChildPaneViewModelBase
{
    #region Public Constructors

    public LinkChartPropertiesEditEntitySourceMapSymbologyViewModel() : base() =>
        Header = LinkChartPropertiesViewRes.EntitySymbology;

    #endregion Public Constructors

    #region Public Properties

    public LinkChartNodeSymbologyType SelectedNodeSymbologyType
    {
        get => _selectedNodeSymbologyType;

        set
        {
            if (SetProperty(ref _selectedNodeSymbologyType, value))
            {
                // The lambda captures the value passed to this setter call. It is built only when
                // SetProperty reports a real change, so setting the same type again schedules
                // nothing.
                _selectedNodeSymbologyTypeDebouncer.Debounce
                (
                    () =>
                    {
                        var colorProp = value.GetCIMLinkChartSymbolizationSource();
                        // A row-colour source writes only the node symbology setting. Any other
                        // source also writes a symbol reference in the same update, so the entity
                        // never gets a symbol-based source without a symbol.
                        if (colorProp == LinkChartSymbolizationSource.RowColor)
                        {
                            UpdateEntitySymbology
                            (
                                LinkChartEntityProperty.DrawingInfo_NodeSymbology,
                                value.GetCIMLinkChartSymbolizationSource()
                            );

                            return;
                        }

                        // A blank stored reference falls back to the module default. For example,
                        // an empty or whitespace string sends DefaultSymbolReferenceXml instead.
                        var inputSymbolReference = string.IsNullOrWhiteSpace(_symbolReferenceXml) ?
                                                        LinkChartModule.Instance.DefaultSymbolReferenceXml :
                                                        _symbolReferenceXml;
                        UpdateEntitySymbology
                        (
                            new LinkChartEntityProperty[]
                            {
                                LinkChartEntityProperty.DrawingInfo_NodeSymbology,
                                LinkChartEntityProperty.NodeSymbolReferenceXml,
                            },
                            new object[] { colorProp, inputSymbolReference }
                        );
                    },
                    200,
                    DispatcherPriority.ApplicationIdle
                );
            }
        }
    }

    public bool DisplayNodeFrame
    {
        get => _displayNodeFrame;

        set
        {
            if (SetProperty(ref _displayNodeFrame, value))
                _displayNodeFrameDeboncer.Debounce
                (
                    () => UpdateEntitySymbology(LinkChartEntityProperty.DrawingInfo_ShowNodeFrames, value),
                    200,
                    DispatcherPriority.ApplicationIdle
                );
        }
    }

    /// <summary>
    /// False when no picker content is set or the content is not a
    /// LinkChartEntitySourceMapSymbolPicker.
    /// </summary>
    public bool IsSymbolPickerLoaded =>
        (SymbolPickerContent as LinkChartEntitySourceMapSymbolPicker)?.IsSymbolPickerLoaded ?? false;

    public bool IsPropertyRebindNeeded
    {
        get => _isPropertyRebindNeeded;
        private set => SetProperty(ref _isPropertyRebindNeeded, value);
    }

    public string SymbolReferenceXml
    {
        get => _symbolReferenceXml;

        set
        {
            // The result of SetProperty is not checked, so setting an unchanged XML string can
            // still schedule an update below.
            SetProperty(ref _symbolReferenceXml, value);

            //Lazy load symbol picker properties on first user interaction (when SymbolReferenceXml property is set)
            if (!IsSymbolPickerLoaded)
                TriggerRebindOfSymbologyPickerProperties();

            // Checked again because the rebind above may have loaded the picker. If the picker is
            // still not loaded, the new XML is only stored locally and nothing is written to the
            // entity.
            if (IsSymbolPickerLoaded)
                _symbolReferenceXmlDebouncer.Debounce
                (
                    () => UpdateEntitySymbology(LinkChartEntityProperty.NodeSymbolReferenceXml, value),
                    200,
                    DispatcherPriority.ApplicationIdle
                );
        }
    }

    public object SymbolPickerContent
    {
        get => _symbolPickerContent;

        set => SetProperty(ref _symbolPickerContent, value);
    }

    public DataTemplate SymbolPickerDataTemplate
    {
        get => _symbolPickerContentDataTemplate;

        set => SetProperty(ref _symbolPickerContentDataTemplate, value);
    }

    public bool ShowSymbolPicker
    {
        get => _showSymbolPicker;

        set
        {
            // The event is published on every set, even when the value did not change.
            SetProperty(ref _showSymbolPicker, value);
            PublishSymbologyPickerVisibilityChangeEvent();
        }
    }

    public bool OverrideOverviewSymbolColor
    {
        get => _overrideOverviewSymbolColor;

        set
        {
            if (SetProperty(ref _overrideOverviewSymbolColor, value))
                _overrideOverviewSymbolColorDebouncer.Debounce
                (
                    () =>
                    {
                        // When the override is turned on, the current colour is sent before the
                        // override flag. Turning it off sends only the flag and leaves the stored
                        // colour as it is.
                        if (value)
                            UpdateEntitySymbology(LinkChartEntityProperty.DrawingInfo_OverviewSymbolColor, OverviewSymbolColor);

                        UpdateEntitySymbology(LinkChartEntityProperty.DrawingInfo_OverrideOverviewSymbolColor, value);
                    },
                    200,
                    DispatcherPriority.ApplicationIdle
                );
        }
    }

    public CIMColor OverviewSymbolColor
    {
        get => _overviewSymbolColor;

        set
        {
            if (SetProperty(ref _overviewSymbolColor, value))
                _overviewSymbolColorDebouncer.Debounce
                (
                    () => UpdateEntitySymbology(LinkChartEntityProperty.DrawingInfo_OverviewSymbolColor, value),
                    200,
                    DispatcherPriority.ApplicationIdle
                );
        }
    }

    public bool IsStandaloneTable
    {
        get => _isStandaloneTable;
        set => SetProperty(ref _isStandaloneTable, value);
    }

    #endregion Public Properties

    #region Private Methods

    private void PublishSymbologyPickerVisibilityChangeEvent()
    {
        // With no link chart, for example after ResetViewModel, no visibility event is published.
        if (string.IsNullOrWhiteSpace(LinkChartUri))
            return;

        LinkChartNodeSymbologyPickerVisibilityEvent.Publish
        (
            new LinkChartNodeSymbologyPickerVisibilityEventArgs
            (
                LinkChartUri,
                ShowSymbolPicker,
                SymbolPickerContent,
                SymbolPickerDataTemplate
            )
        );
    }

    /// <summary>
    /// Valid means an entity is bound (Uri is not blank) and, for single symbology, a symbol
    /// reference exists. Map symbology with blank XML still passes.
    /// </summary>
    internal bool IsValid()
    {
        if (string.IsNullOrWhiteSpace(Uri))
            return false;

        if (SelectedNodeSymbologyType == LinkChartNodeSymbologyType.SingleSymbology &&
            string.IsNullOrWhiteSpace(SymbolReferenceXml))
            return false;

        return true;
    }

    /// <summary>
    /// Initialize and ResetViewModel set the backing fields directly, bypassing the setters and
    /// their debounced writes. These notifications are then the only way the bound UI learns the
    /// new values.
    /// </summary>
    private void NotifyUI()
    {
        NotifyPropertyChanged(nameof(SelectedNodeSymbologyType));
        NotifyPropertyChanged(nameof(DisplayNodeFrame));
        NotifyPropertyChanged(nameof(SymbolReferenceXml));
        NotifyPropertyChanged(nameof(OverrideOverviewSymbolColor));
        NotifyPropertyChanged(nameof(OverviewSymbolColor));
        NotifyPropertyChanged(nameof(Name));
        NotifyPropertyChanged(nameof(IsStandaloneTable));
    }

    internal override void ResetViewModel(bool notifyUI = true)
    {
        // Block UpdateEntitySymbology() calls that occur while the linkchart is selected via QueuedTask.Run()
        // in the LinkChartPropertiesView.OnNavigatedTo(...) override
        _initialized = false;

        LinkChartUri = string.Empty;
        Uri = string.Empty;
        Name = string.Empty;
        // Backing fields are assigned instead of properties, so the reset schedules no debounced
        // entity updates.
        _selectedNodeSymbologyType = LinkChartNodeSymbologyType.MapSymbology;
        _displayNodeFrame = false;
        _symbolReferenceXml = LinkChartModule.Instance.DefaultSymbolReferenceXml;
        _overrideOverviewSymbolColor = false;
        _overviewSymbolColor = NodeStyler.DefaultNodeCIMColor;
        _isStandaloneTable = false;

        // Forces the picker bindings to refresh so they show the reset defaults.
        TriggerRebindOfSymbologyPickerProperties();

        if (notifyUI)
            NotifyUI();
    }

    public void Initialize(LinkChartEntity entity, string linkChartURI, bool isStandaloneTable)
    {
        // A null entity, a blank entity name or a blank link chart URI resets the pane instead of
        // binding it.
        if (string.IsNullOrWhiteSpace(linkChartURI) || string.IsNullOrWhiteSpace(entity?.Name))
        {
            ResetViewModel(notifyUI: true);
            return;
        }

        LinkChartUri = linkChartURI;
        Uri = entity.ID;
        Name = entity.Name;
        // The model's node symbology value is converted to the pane's enum. Fields are set
        // directly, as in ResetViewModel.
        _selectedNodeSymbologyType = entity.DrawingInfo.NodeSymbology.GetIntelLinkChartNodeSymbologyType();
        _displayNodeFrame = entity.DrawingInfo.ShowNodeFrames;
        _symbolReferenceXml = entity.DrawingInfo.OverrideSymbol.ToXml();

        // An entity without an override symbol shows the module default reference.
        if (string.IsNullOrWhiteSpace(SymbolReferenceXml))
            _symbolReferenceXml = LinkChartModule.Instance.DefaultSymbolReferenceXml;

        _overrideOverviewSymbolColor = entity.DrawingInfo.OverrideOverviewSymbolColor;
        _overviewSymbolColor = entity.DrawingInfo.OverviewSymbolColor;
        _isStandaloneTable = isStandaloneTable;

        // _initialized becomes true only after notification and rebind. Any UpdateEntitySymbology
        // call made during these steps returns early, so loading an entity does not write its
        // values back.
        NotifyUI();

        TriggerRebindOfSymbologyPickerProperties();
        _initialized = true;
    }

    /// <summary>
    /// Trigger a rebind of binded properties for the symbology picker.
    /// As a result, will trigger a re-display of the symbology pickers.
    /// </summary>
    private void TriggerRebindOfSymbologyPickerProperties()
    {
        // Once the picker is loaded, no rebind is needed, so the flag is only cleared if it was
        // still set.
        if (IsSymbolPickerLoaded)
        {
            if (IsPropertyRebindNeeded)
                IsPropertyRebindNeeded = false;

            return;
        }

        // The value goes to false and then true so that SetProperty raises a change notification
        // even when the flag was already true. That notification prompts the bound view to rebind.
        IsPropertyRebindNeeded = false;
        IsPropertyRebindNeeded = true;

        // If that notification led to the picker loading, the rebind worked. Otherwise a critical
        // diagnostic entry is logged.
        if (IsSymbolPickerLoaded)
            return;

        ProDiagnosticsEventLogger.Instance?.EventLogWrite
        (
            Framework.Utilities.EventLog.EventType.Critical,
            "Unable to force a rebind of the symbology picker properties",
            false
        );
    }

    /// <summary>
    /// <para>
    /// Set entity node symbology on the selected link chart entity
    /// </para>
    /// </summary>
    /// <param name="prop">Property being set</param>
    /// <param name="value">Cooresponding symbol value</param>
    private async void UpdateEntitySymbology(LinkChartEntityProperty prop, object value)
    {
        // Single-property form. It applies the same guards as the array overload and then wraps
        // the property and value into one-element arrays.
        if (!_initialized)
            return;

        if (!IsValid())
            return;

        // Makes sure the picker is loaded, because UpdateEntitySymbologyAsync does nothing without
        // it.
        TriggerRebindOfSymbologyPickerProperties();

        await UpdateEntitySymbologyAsync(new LinkChartEntityProperty[] { prop }, new object[] { value });
    }

    /// <summary>
    /// Multi-property form. props and values are paired by index.
    /// </summary>
    private async void UpdateEntitySymbology(LinkChartEntityProperty[] props, object[] values)
    {
        if (!_initialized)
            return;

        if (!IsValid())
            return;

        TriggerRebindOfSymbologyPickerProperties();

        await UpdateEntitySymbologyAsync(props, values);
    }

    private async Task UpdateEntitySymbologyAsync(
        LinkChartEntityProperty[] props,
        object[] values)
    {
        try
        {
            // The guards are repeated here, so direct calls to this method are checked as well.
            if (!_initialized)
                return;

            if (!IsValid())
                return;

            //IsSymbolPickerLoaded is only true if the link chart property pane, symbology tab is displayed and
            //  entity is selected
            if (!IsSymbolPickerLoaded)
                return;

            // Arrays must be non-empty and the same length. For example, two properties with one
            // value write nothing.
            if (props.Length < 1 || values.Length < 1 || props.Length != values.Length)
                return;

            // The link chart is looked up in the active map view's map. With no active view the
            // lookup yields null and the method returns.
            var linkChart = ((IInternalMap)MapView.Active?.Map)?.FindLinkChart(LinkChartUri);

            if (linkChart is null)
                return;

            // Only the first selected entity is considered. It must have the same ID as Uri, so
            // edits are never applied to a different entity that became selected in the meantime.
            var selectedEntity = LinkChartTOCHelper.GetSelectedEntities()?.FirstOrDefault();

            if (selectedEntity is null || !selectedEntity.ID.Equals(Uri))
                return;

            LinkChartEntity[] linkChartEntity;

            // One entity entry is supplied per property. For example, properties [NodeSymbology,
            // NodeSymbolReferenceXml] become entities [e, e], keeping the three arrays aligned by
            // index.
            if (props.Length == 1)
                linkChartEntity = new LinkChartEntity[] { selectedEntity };
            else
                linkChartEntity = Enumerable.Repeat(selectedEntity, props.Length).ToArray();

            if (linkChart is IInternalLinkChart internalLinkChart)
                await internalLinkChart.UpdateEntitiesAsync(linkChartEntity, props, values, true);
        }
        catch (Exception ex)
        {
            // Any failure during lookup or update is logged as critical together with the
            // exception, and is not rethrown to the async void callers.
            ProDiagnosticsEventLogger.Instance?.EventLogWrite
            (
                Framework.Utilities.EventLog.EventType.Critical,
                $"Failed to update link chart relationship drawing info.",
                false
            );

            ProDiagnosticsEventLogger.Instance?.EventLogException(ex, nameof(UpdateEntitySymbologyAsync));
        }
    }
    #endregion Private Methods

    #region Private Fields

    /// <summary>
    /// Each edited property has its own debouncer instance, so updates for different properties are
    /// scheduled independently.
    /// </summary>
    ArcGIS.Desktop.Intelligence.Helpers.DebounceDispatcher _selectedNodeSymbologyTypeDebouncer = new();
    ArcGIS.Desktop.Intelligence.Helpers.DebounceDispatcher _displayNodeFrameDeboncer = new();
    ArcGIS.Desktop.Intelligence.Helpers.DebounceDispatcher _symbolReferenceXmlDebouncer = new();
    ArcGIS.Desktop.Intelligence.Helpers.DebounceDispatcher _overrideOverviewSymbolColorDebouncer = new();
    ArcGIS.Desktop.Intelligence.Helpers.DebounceDispatcher _overviewSymbolColorDebouncer = new();

    /// <summary>
    /// Backing fields for the bound properties. Initialize and ResetViewModel write them directly,
    /// and only the setters schedule entity updates.
    /// </summary>
    private LinkChartNodeSymbologyType _selectedNodeSymbologyType;
    private bool _displayNodeFrame;
    private bool _isPropertyRebindNeeded;
    private string _symbolReferenceXml;
    private object _symbolPickerContent;
    private DataTemplate _symbolPickerContentDataTemplate;
    private bool _showSymbolPicker;
    private bool _overrideOverviewSymbolColor;
    private CIMColor _overviewSymbolColor;
    private bool _isStandaloneTable;

    #endregion Private Fields
}
