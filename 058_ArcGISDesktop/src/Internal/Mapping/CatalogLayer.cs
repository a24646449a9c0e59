/*
 * Keeps a composite catalog layer's display settings and definition filters in step with the layer
 * properties held by the engine. Initialize reads the threshold scale, layer limit, filter choices
 * and active filter from the initial property sets. SyncProperty then applies later values and
 * deserializes filter XML. SetDefinitionQuery, SetActiveDefinitionQuery and the private
 * SetActiveDefinitionFilter raise change notifications for both DefinitionFilter and
 * DefinitionQuery. RefreshCatalogLayer asks the map authoring service, through QueuedTask.Run, to
 * rebuild the layer's content for the active map view.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using static ArcGIS.Desktop.Internal.Mapping.CatalogLayer;

namespace ArcGIS.Desktop.Internal.Mapping
{
    /// <summary>
    /// Catalog layer.
    /// </summary>
    public sealed partial class CatalogLayer : CompositeLayer, ITableDefinitionQueries
    {
        #region Private Members

        /// <summary>
        /// The active filter; null means no definition query is active, and ActiveDefinitionQuery
        /// then returns null.
        /// </summary>
        private CIMDefinitionFilter _definitionFilter = null;
        /// <summary>
        /// The saved filters the active one is resolved against; this is null when the synced
        /// choices XML is empty or whitespace.
        /// </summary>
        private CIMDefinitionFilter[] _definitionFilterChoices = null;

        /// <summary>
        /// Backing fields for ThresholdScale and MaxVisibleLayers. A threshold of 0, the field
        /// default, is the value the TOC view models treat as not disabling their flag.
        /// </summary>
        private double _thresholdScale = 0.0;
        private int _maxVisibleLayers;

        /// <summary>
        /// Every RefreshCatalogLayer call on this layer goes through this one invoker, built with
        /// 100, rather than straight to QueuedTask.
        /// </summary>
        private DelayedInvoker _delayedInvoker = new DelayedInvoker(100);
        #endregion

        #region Constructor

        public CatalogLayer() : base() { }
        #endregion

        /// <summary>The catalog dataset the layer shows, opened through the engine. Must run on the MCT.</summary>
        public CatalogDataset GetCatalogDataset()
        {
            global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
            return global::ArcGIS.Core.Internal.Interop.CreateWrapperOnDataHandle<CatalogDataset>(MappingModule.Current.MapAuthoringService.GetTableHandle(ProjectID, URI));
        }

        #region Internal Methods

        /// <summary>
        /// Runs base initialization first, then copies the catalog-specific threshold and
        /// layer-limit values from the property set into their backing fields.
        /// </summary>
        protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
        {
            base.Initialize(properties, managedProperties, creating, fireAny);

            // Catalog Layer properties
            TrySetProperty<double>(properties, LayerProperty.CatalogLayer_ThresholdScale, ref _thresholdScale, !creating, () => this.ThresholdScale, false);
            TrySetProperty<int>(properties, LayerProperty.CatalogLayer_LayerLimit, ref _maxVisibleLayers, !creating, () => this.MaxVisibleLayers, false);

            //Definition filter(s)
            _definitionFilterChoices = managedProperties.DefinitionFilterChoices;
            // The choices are stored on the line above before this call because
            // SetActiveDefinitionFilter resolves against _definitionFilterChoices. If the key is
            // absent, _definitionFilter stays null and no notification is raised.
            if (managedProperties.Properties.ContainsKey(LayerProperty.DefinitionFilter))
                SetActiveDefinitionFilter(managedProperties.Properties[LayerProperty.DefinitionFilter] as CIMDefinitionFilter);
        }

        /// <summary>
        /// The task returned by the invoker is discarded, so the caller neither waits for the
        /// update nor sees its exceptions. ActiveMapViewInternal is read inside the queued lambda,
        /// so the update targets whichever view is active when it runs.
        /// </summary>
        internal void RefreshCatalogLayer()
        {
            _ = _delayedInvoker.InvokeTask(() => QueuedTask.Run(() =>
            {
                MappingModule.Current.MapAuthoringService.UpdateCatalogLayerContent(Project.Current.GetID(), MappingModule.ActiveMapViewInternal.ViewerID, this.Map.URI, this.URI, false);
            }));
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// A null value returns at once for every property, including unrelated ones, which then
        /// never reach base.SyncProperty. The threshold and limit cases break and fall through to
        /// the base, while both definition-filter cases return so the base never sees them.
        /// </summary>
        protected internal override void SyncProperty(LayerProperty prop, object value)
        {
            if (value == null)
                return;

            switch (prop)
            {
                case LayerProperty.CatalogLayer_ThresholdScale:
                    // This is an unboxing cast, so value must be a boxed double; a boxed int or a
                    // string throws InvalidCastException.
                    this.ThresholdScale = (double)value;
                    break;
                case LayerProperty.CatalogLayer_LayerLimit:
                    this.MaxVisibleLayers = (int)value;
                    break;
                case LayerProperty.DefinitionFilter:
                    CIMDefinitionFilter activeFilter = null;
                    // An empty or whitespace string clears the filter, e.g. "" leaves activeFilter
                    // null and calls SetActiveDefinitionFilter(null). Any non-string value throws
                    // at the cast.
                    if (!String.IsNullOrWhiteSpace((string)value))
                        activeFilter = XmlUtil.DeserializeXMLEx<CIMDefinitionFilter>((string)value, false);
                    SetActiveDefinitionFilter(activeFilter);
                    return;
                case LayerProperty.DefinitionFilterChoices:
                    // This replaces the choices but leaves _definitionFilter as it was and raises
                    // no change notification.
                    _definitionFilterChoices = String.IsNullOrWhiteSpace((string)value) ? null : XmlUtil.DeserializeCIMArray<CIMDefinitionFilter>((string)value);
                    return;
            }

            base.SyncProperty(prop, value);
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///The threshold scale for the catalog.
        /// </summary>
        public double ThresholdScale
        {
            get { return _thresholdScale; }
            // The setter is private, so only this class sets the value. The TOC view models
            // re-check FlagIsEnabled when a change named ThresholdScale is reported.
            private set { SetProperty(ref _thresholdScale, value, () => this.ThresholdScale); }
        }

        /// <summary>
        /// The max number of raster layers that the catalog can display.
        /// </summary>
        public int MaxVisibleLayers
        {
            get { return _maxVisibleLayers; }
            private set { SetProperty(ref _maxVisibleLayers, value, () => this.MaxVisibleLayers); }
        }
        #endregion

        #region DefinitionFilter & Query Methods

        private void SetActiveDefinitionFilter(CIMDefinitionFilter activeFilter)
        {
            // The stored filter is whatever FindDefinitionFilter returns for the incoming filter
            // and the current choices, so it need not be the same object as activeFilter.
            // DefinitionQuery is raised too because it is computed from the same field.
            _definitionFilter = MappingHelpers.FindDefinitionFilter(activeFilter, _definitionFilterChoices);
            NotifyPropertyChanged(() => DefinitionFilter);
            NotifyPropertyChanged(() => DefinitionQuery);
        }

        internal CIMDefinitionFilter DefinitionFilter => _definitionFilter;

        internal CIMDefinitionFilter[] DefinitionFilterChoices
        {
            get { return _definitionFilterChoices; }
            private set { SetProperty(ref _definitionFilterChoices, value, () => this.DefinitionFilterChoices); }
        }

        /// <summary>
        /// Computed from the current filter on every read; the string is not cached.
        /// </summary>
        public string DefinitionQuery => MappingHelpers.QueryFromDefinitionFilter(_definitionFilter);

        public DefinitionQuery SetDefinitionQuery(string whereClause)
        {
            // The helper is handed this layer. The result is then read back from
            // _definitionFilter, so it is null if no filter ends up active.
            MappingHelpers.SetDefinitionFilter(this, whereClause);
            NotifyPropertyChanged(() => DefinitionFilter);
            NotifyPropertyChanged(() => DefinitionQuery);

            return this.ActiveDefinitionQuery;
        }

        public DefinitionQuery ActiveDefinitionQuery
        {
            get
            {
                // Each read builds a new DefinitionQuery from the filter's name and expression, so
                // changing the returned object does not alter the layer.
                if (_definitionFilter is null)
                    return null;

                return new DefinitionQuery()
                {
                    Name = _definitionFilter.Name,
                    WhereClause = _definitionFilter.DefinitionExpression
                };
            }
        }

        public void SetActiveDefinitionQuery(string queryName)
        {
            MappingHelpers.ActivateDefinitionFilterByName(this, queryName);
            NotifyPropertyChanged(() => DefinitionFilter);
            NotifyPropertyChanged(() => DefinitionQuery);
        }

        public IReadOnlyList<DefinitionQuery> DefinitionQueries
        {
            get
            {
                // Built by the helper on every read, not stored.
                return MappingHelpers.ToDefinitionQueryList(this);
            }
        }

        /// <summary>
        /// This wrapper and the insert and remove wrappers below raise no property-change
        /// notifications here, unlike SetDefinitionQuery and SetActiveDefinitionQuery.
        /// </summary>
        public void InsertDefinitionQuery(DefinitionQuery definitionQuery, bool makeActive = false) => MappingHelpers.InsertDefinitionQuery(this, definitionQuery, makeActive);

        public void InsertDefinitionQueries(IEnumerable<DefinitionQuery> queries) => MappingHelpers.InsertDefinitionQueries(this, queries);

        public void RemoveActiveDefinitionQuery() => MappingHelpers.RemoveActiveDefinitionQuery(this);

        public void RemoveDefinitionQuery(int index) => MappingHelpers.RemoveDefinitionQuery(this, index);

        public void RemoveDefinitionQueries(IEnumerable<string> queryNames) => MappingHelpers.RemoveDefinitionQueries(this, queryNames);

        public void RemoveAllDefinitionQueries()
        {
            // Passes null for both arguments to the helper and, like the other removals, raises no
            // notification here.
            MappingHelpers.SetDefinitionFilters(this, null, null);
        }
        #endregion
    }
}
