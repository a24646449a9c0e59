/*
 * Turns the designer's current selection of entity types, relationship types and their detail rows
 * into tree paths for the contents pane. It publishes those paths as a selection-changed event and
 * keeps endpoint highlighting in the graph view in step. PrepareTocSelection reads the shared
 * selection collections under their locks and uses two flags so that a selection change arriving
 * during a pass does not start a second pass. The remaining methods set the selection brush from a
 * CIM color, load the geometry types the service reports into the available and supported lists,
 * and react to collection changes by refreshing statistics, command states or the contents
 * selection.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Sharing;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner
{
    public partial class DataModelDesignerViewModel : ViewStatePane, IContentsProvider, ISupportGraphControlCommands, IKnowledgeGraphDataModelPane
    {
        #region Private Methods

        /// <summary>
        /// Returns null without doing anything while either guard flag is set; otherwise the result
        /// always holds at least one path. Each path is a list of (item type, display name, model
        /// object) nodes that runs from a type down to a detail node, for example EntityType, then
        /// the Properties group, then one Property. With one selected entity type, one selected
        /// relationship type, details page 0 and two selected properties, four paths result, two
        /// per type.
        /// </summary>
        private DataModelVisualizationSelectionChangedEventArgs PrepareTocSelection(bool publishEvent, bool isViewSelectionSource)
        {
            DataModelVisualizationSelectionChangedEventArgs args = null;
            // Skipping the pass while either flag is set prevents re-entry, for example when
            // publishing the event below leads back here before this pass has finished.
            if (!_isProcessingTocSelection && !_isPreparingTocSelection)
            {
                _isPreparingTocSelection = true;
                // The args are aimed at the contents pane (ToToc) and carry this designer's
                // service URI.
                args = new DataModelVisualizationSelectionChangedEventArgs(_serviceURI, SelectionSynchronizationDirection.ToToc);
                if (_selectedEntities.Count == 0 && _selectedRelationshipGroups.Count == 0)
                {
                    // With nothing selected, a single path holding one None node is still added,
                    // so the published event describes an empty selection rather than carrying no
                    // paths.
                    args.Paths.Add([new (DataModelItemType.None, string.Empty, null)]);
                }
                else
                {
                    foreach (var eti in _selectedEntities)
                    {
                        // When the selection did not come from the graph view, the open details
                        // page decides how deep the path goes: page 0 leads to properties and page
                        // 1 to indexes. Entity types have no endpoints branch, so on any other
                        // page value no path is added for them.
                        if (!isViewSelectionSource)
                        {
                            if (_selectedDetailsPage == 0) // Properties of selected Entity Types
                            {
                                // The properties lock is held while iterating _selectedProperties,
                                // the same lock taken when the list is cleared further down.
                                lock (_selectedPropertiesLock)
                                {
                                    if (_selectedProperties.Any())
                                    {
                                        foreach (var selectedProperty in _selectedProperties)
                                        {
                                            List<(DataModelItemType, string, object)> path = [];
                                            path.Add((DataModelItemType.EntityType, eti.Name, eti));
                                            path.Add((DataModelItemType.Properties, Resources.DataModel_ItemTypeProperties, null));
                                            // A selected property matches this type's property
                                            // either directly or through
                                            // ContainsAggregatedProperty, so each type resolves
                                            // the selection to its own property object; when
                                            // nothing matches, the path stops at the Properties
                                            // group node.
                                            var prop = eti.Properties.FirstOrDefault(prop => prop == selectedProperty || selectedProperty.ContainsAggregatedProperty(prop));
                                            if (prop is not null)
                                            {
                                                // The node is labelled with the selected property's
                                                // name but carries this type's own matched property
                                                // object.
                                                path.Add((DataModelItemType.Property, selectedProperty.Name, prop));
                                            }
                                            args.Paths.Add(path);
                                        }
                                    }
                                    else
                                    {
                                        List<(DataModelItemType, string, object)> path = [];
                                        path.Add((DataModelItemType.EntityType, eti.Name, eti));
                                        // Without selected properties the path ends at a group
                                        // node: Indexes when index rows are selected, otherwise
                                        // Properties.
                                        if (_selectedIndexes.Any())
                                        {
                                            path.Add((DataModelItemType.Indexes, Resources.DataModel_ItemTypeIndexes, null));
                                        }
                                        else
                                        {
                                            path.Add((DataModelItemType.Properties, Resources.DataModel_ItemTypeProperties, null));
                                        }
                                        args.Paths.Add(path);
                                    }
                                }
                            }
                            else if (_selectedDetailsPage == 1) // Indexes of selected Entity Types
                            {
                                lock (_selectedIndexesLock)
                                {
                                    if (_selectedIndexes.Any())
                                    {
                                        // Same pattern as the property branch: one path per
                                        // selected index, ending at the Indexes group when
                                        // ContainsAggregatedIndex finds no match in this type.
                                        foreach (var selectedIndex in _selectedIndexes)
                                        {
                                            List<(DataModelItemType, string, object)> path = [];
                                            path.Add((DataModelItemType.EntityType, eti.Name, eti));
                                            path.Add((DataModelItemType.Indexes, Resources.DataModel_ItemTypeIndexes, null));
                                            var index = eti.Indexes.FirstOrDefault(idx => idx == selectedIndex || selectedIndex.ContainsAggregatedIndex(idx));
                                            if (index is not null)
                                            {
                                                path.Add((DataModelItemType.Index, selectedIndex.Name, index));
                                            }
                                            args.Paths.Add(path);
                                        }
                                    }
                                    else
                                    {
                                        List<(DataModelItemType, string, object)> path = [];
                                        path.Add((DataModelItemType.EntityType, eti.Name, eti));
                                        // Mirror of the page 0 fallback: Properties when property
                                        // rows are selected, otherwise Indexes.
                                        if (_selectedProperties.Any())
                                        {
                                            path.Add((DataModelItemType.Properties, Resources.DataModel_ItemTypeProperties, null));
                                        }
                                        else
                                        {
                                            path.Add((DataModelItemType.Indexes, Resources.DataModel_ItemTypeIndexes, null));
                                        }
                                        args.Paths.Add(path);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For a graph view selection the path is just the entity type node,
                            // whatever the detail selections hold.
                            args.Paths.Add([new (DataModelItemType.EntityType, eti.Name, eti)]);
                        }
                    }
                    // Relationship types follow the same rules as entity types and also support
                    // page 2, where the path leads to endpoints.
                    foreach (var rtg in _selectedRelationshipGroups)
                    {
                        if (!isViewSelectionSource)
                        {
                            if (_selectedDetailsPage == 0) // Properties of selected Relationship Types
                            {
                                lock (_selectedPropertiesLock)
                                {
                                    if (_selectedProperties.Any())
                                    {
                                        foreach (var selectedProperty in _selectedProperties)
                                        {
                                            List<(DataModelItemType, string, object)> path = [];
                                            path.Add((DataModelItemType.RelationshipType, rtg.Name, rtg));
                                            path.Add((DataModelItemType.Properties, Resources.DataModel_ItemTypeProperties, null));
                                            var prop = rtg.Properties.FirstOrDefault(prop => prop == selectedProperty || selectedProperty.ContainsAggregatedProperty(prop));
                                            if (prop is not null)
                                            {
                                                path.Add((DataModelItemType.Property, selectedProperty.Name, prop));
                                            }
                                            args.Paths.Add(path);
                                        }
                                    }
                                    else
                                    {
                                        List<(DataModelItemType, string, object)> path = [];
                                        path.Add((DataModelItemType.RelationshipType, rtg.Name, rtg));
                                        if (_selectedIndexes.Any())
                                        {
                                            path.Add((DataModelItemType.Indexes, Resources.DataModel_ItemTypeIndexes, null));
                                        }
                                        else
                                        {
                                            path.Add((DataModelItemType.Properties, Resources.DataModel_ItemTypeProperties, null));
                                        }
                                        args.Paths.Add(path);
                                    }
                                }
                            }
                            else if (_selectedDetailsPage == 1) // Indexes of selected Relationship Types
                            {
                                lock(_selectedIndexesLock)
                                {
                                    if (_selectedIndexes.Any())
                                    {
                                        foreach (var selectedIndex in _selectedIndexes)
                                        {
                                            List<(DataModelItemType, string, object)> path = [];
                                            path.Add((DataModelItemType.RelationshipType, rtg.Name, rtg));
                                            path.Add((DataModelItemType.Indexes, Resources.DataModel_ItemTypeIndexes, null));
                                            var index = rtg.Indexes.FirstOrDefault(idx => idx == selectedIndex || selectedIndex.ContainsAggregatedIndex(idx));
                                            if (index is not null)
                                            {
                                                path.Add((DataModelItemType.Index, selectedIndex.Name, index));
                                            }
                                            args.Paths.Add(path);
                                        }
                                    }
                                    else
                                    {
                                        List<(DataModelItemType, string, object)> path = [];
                                        path.Add((DataModelItemType.RelationshipType, rtg.Name, rtg));
                                        if (_selectedProperties.Any())
                                        {
                                            path.Add((DataModelItemType.Properties, Resources.DataModel_ItemTypeProperties, null));
                                        }
                                        else
                                        {
                                            path.Add((DataModelItemType.Indexes, Resources.DataModel_ItemTypeIndexes, null));
                                        }
                                        args.Paths.Add(path);
                                    }
                                }
                            }
                            else if (_selectedDetailsPage == 2) // Endpoints of selected Relationship Types
                            {
                                lock (_selectedEndpointsLock)
                                {
                                    if (_selectedEndpoints.Any())
                                    {
                                        foreach (var selectedEndpoint in _selectedEndpoints)
                                        {
                                            List<(DataModelItemType, string, object)> path = [];
                                            path.Add((DataModelItemType.RelationshipType, rtg.Name, rtg));
                                            path.Add((DataModelItemType.Endpoints, Resources.DataModel_ItemTypeEndpoints, null));
                                            // Endpoints are matched against the type's
                                            // Relationships, directly or through
                                            // ContainsAggregatedRelationship; with no match the
                                            // path ends at the Endpoints group.
                                            var ep = rtg.Relationships.FirstOrDefault(ep => ep == selectedEndpoint || selectedEndpoint.ContainsAggregatedRelationship(ep));
                                            if (ep is not null)
                                            {
                                                path.Add((DataModelItemType.Endpoint, selectedEndpoint.Name, ep));
                                            }
                                            args.Paths.Add(path);
                                        }
                                    }
                                    else
                                    {
                                        List<(DataModelItemType, string, object)> path = [];
                                        path.Add((DataModelItemType.RelationshipType, rtg.Name, rtg));
                                        // Unlike pages 0 and 1, the endpoints page has no fallback
                                        // based on the other detail selections; the path always
                                        // ends at the Endpoints group.
                                        path.Add((DataModelItemType.Endpoints, Resources.DataModel_ItemTypeEndpoints, null));
                                        args.Paths.Add(path);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Even for a graph view selection, selected endpoints are kept for
                            // relationship types, so an endpoint picked in the graph maps to a
                            // path down to its Endpoint node; without endpoints the path is the
                            // relationship type alone.
                            lock (_selectedEndpointsLock)
                            {
                                if (_selectedEndpoints.Any())
                                {
                                    foreach (var selectedEndpoint in _selectedEndpoints)
                                    {
                                        List<(DataModelItemType, string, object)> path = [];
                                        path.Add((DataModelItemType.RelationshipType, rtg.Name, rtg));
                                        path.Add((DataModelItemType.Endpoints, Resources.DataModel_ItemTypeEndpoints, null));
                                        var ep = rtg.Relationships.FirstOrDefault(ep => ep == selectedEndpoint || selectedEndpoint.ContainsAggregatedRelationship(ep));
                                        if (ep is not null)
                                        {
                                            path.Add((DataModelItemType.Endpoint, selectedEndpoint.Name, ep));
                                        }
                                        args.Paths.Add(path);
                                    }
                                }
                                else
                                {
                                    args.Paths.Add([new (DataModelItemType.RelationshipType, rtg.Name, rtg)]);
                                }
                            }
                        }
                    }
                }
                // Runs only after all paths are built, so the property and index selections can
                // still shape this pass. A graph selection then empties them, while endpoint
                // selections are left as they are.
                if (isViewSelectionSource)
                {
                    lock (_selectedPropertiesLock)
                    {
                        _selectedProperties.Clear();
                    }
                    lock (_selectedIndexesLock)
                    {
                        _selectedIndexes.Clear();
                    }
                }
                if (publishEvent)
                {
                    // Publishing happens before the preparing flag is reset, so any call back into
                    // this method from a handler returns null; the project is then marked dirty.
                    DataModelVisualizationSelectionChangedEvent.Publish(args);
                    SetProjectDirtyState();
                }
                if (!isViewSelectionSource)
                {
                    // Relationship IsSelected flags are resynchronised only when at least one path
                    // reaches an Endpoint node.
                    if (args.Paths.Any(path => path.Any(p => p.Item1 == DataModelItemType.Endpoint)))
                    {
                        // The endpoint selection is copied under its lock so the lookups below
                        // work on a stable snapshot without holding the lock.
                        List<RelationshipTypeInfo> selectedEndpoints = [];
                        lock (_selectedEndpointsLock)
                        {
                            selectedEndpoints.AddRange(_selectedEndpoints);
                        }
                        foreach (var rtg in _selectedRelationshipGroups)
                        {
                            foreach (var selectedRelationship in rtg.Relationships)
                            {
                                // Every relationship of each selected group is set to true when it
                                // is itself selected or covered by a selected aggregate, and to
                                // false otherwise, which also clears earlier highlights; a group
                                // of three relationships with one selected ends with one true and
                                // two false.
                                selectedRelationship.IsSelected = selectedEndpoints.Contains(selectedRelationship) || selectedEndpoints.Any(se => se.ContainsAggregatedRelationship(selectedRelationship));
                            }
                        }
                        // The graph control is asked to redraw its selection only when a callback
                        // has been registered.
                        if (_graphControlCallback is not null)
                        {
                            _graphControlCallback.Invoke(GraphControlCommand.RefreshSelection, null);
                        }
                    }
                }
                // Cleared here so the next selection change can build paths again.
                _isPreparingTocSelection = false;
            }
            // Null when the guard skipped the pass, so callers must allow for a null result.
            return args;
        }

        private void SetSelectionBrushFromCIMColor(CIMColor cimColor)
        {
            // Values[0], [1] and [2] are used as red, green and blue, and alpha is fixed at 255,
            // so any further value is ignored; Values {255, 0, 0} gives an opaque brush with
            // R=255, G=0 and B=0. The color must hold at least three values.
            _selectionBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)cimColor.Values[0], (byte)cimColor.Values[1], (byte)cimColor.Values[2]));
            // The backing field is assigned directly, so the change notification is raised by hand
            // to refresh bindings to SelectionBrush.
            NotifyPropertyChanged("SelectionBrush");
        }

        private async Task InitializeServiceDefaults()
        {
            try
            {
                var gt = await DataModelHelper.GetSupportedGeometryTypesAsync(_dataConnection);
                // None is added to the available list ahead of the service's types but never to
                // _supportedGeometryTypes, so only the available list offers a no-geometry option.
                _availableGeometryTypes.Add(SupportedMitaDorType.None);
                foreach (var item in gt)
                {
                    // Only Point, Multipoint, Polyline and Polygon are copied into both lists, in
                    // the order the service reports them; any other reported value is skipped.
                    switch (item)
                    {
                        case SupportedMitaDorType.Point:
                            _availableGeometryTypes.Add(SupportedMitaDorType.Point);
                            _supportedGeometryTypes.Add(SupportedMitaDorType.Point);
                            break;
                        case SupportedMitaDorType.Multipoint:
                            _availableGeometryTypes.Add(SupportedMitaDorType.Multipoint);
                            _supportedGeometryTypes.Add(SupportedMitaDorType.Multipoint);
                            break;
                        case SupportedMitaDorType.Polyline:
                            _availableGeometryTypes.Add(SupportedMitaDorType.Polyline);
                            _supportedGeometryTypes.Add(SupportedMitaDorType.Polyline);
                            break;
                        case SupportedMitaDorType.Polygon:
                            _availableGeometryTypes.Add(SupportedMitaDorType.Polygon);
                            _supportedGeometryTypes.Add(SupportedMitaDorType.Polygon);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and swallowed so callers awaiting initialization carry on;
                // if the query itself throws, neither list gains entries, not even None.
                Trace.WriteLine("Failed to retrieve geometry types: " + ex.Message);
            }
        }

        private void EntityTypesOrRelationshipTypesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change to the type collections can change the figures behind StatisticsMessage,
            // so it is re-raised and command states are rechecked against the new collections.
            NotifyPropertyChanged("StatisticsMessage");
            CheckCommandStates();
        }

        private void SelectedProperties_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A change in the property selection republishes the contents selection as a non-view
            // selection, so on the properties page the paths reach Property nodes and the project
            // is marked dirty; while a pass is already running the call returns null and does
            // nothing.
            PrepareTocSelection(true, false);
        }

        #endregion Private Methods
    }
}
