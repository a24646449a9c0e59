using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Core.Internal.CIM;

using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;
using MosaicSubLayerType = ArcGIS.Desktop.Internal.DesktopService.MosaicSubLayerType;

namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// The composite layer for a Mosaic Layer.
	/// </summary>
	/// <since>DN 2.6</since>
	public sealed class MosaicLayer : CompositeLayer, IInternalMosaicLayer, ITableDefinitionQueries
	{
		/// <summary>
		/// These flags record which auxiliary tables the mosaic dataset has. They are set in
		/// Initialize and SyncProperty and read only through IInternalMosaicLayer.
		/// </summary>
		private bool _hasStereoTable = false;
		private bool _hasRasterTypeTable = false;
		private bool _hasLogsTable = false;
		private bool _hasLevelsTable = false;
		/// <summary>
		/// The active filter is stored as resolved against _definitionFilterChoices, not as
		/// received.
		/// </summary>
		private CIMDefinitionFilter _definitionFilter;
		private CIMDefinitionFilter[] _definitionFilterChoices;

		/// <summary>
		/// Internal, so layers of this type cannot be created outside this assembly.
		/// </summary>
		internal MosaicLayer()
		{
		}

		private IInternalMosaicLayer Internal => this;

		bool IInternalMosaicLayer.HasStereoTable => _hasStereoTable;

		bool IInternalMosaicLayer.HasRasterTypeTable => _hasRasterTypeTable;

		bool IInternalMosaicLayer.HasLogsTable => _hasLogsTable;

		bool IInternalMosaicLayer.HasLevelsTable => _hasLevelsTable;

		/// <summary>
		/// Method that will be called before this layer is fully initialized.
		/// </summary>
		/// <param name="properties">A property set object containing the properties for this layer.</param>
		/// <param name="managedProperties">A container class for properties that need full management capabilities - 
		/// ie get/set to the object model.</param>
		/// <param name="creating">set to false if the layer is being synchronized after something is changed.</param>
		/// <param name="fireAny">Set to true to force the ChangedLayerProperties event to fire with a bitwise set to LayerProperty.Any.</param>
		/// <seealso cref="LayerProperty"/>
		/// <seealso cref="ManagedLayerProperties"/>
		protected override internal void Initialize
		  (ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
		{
			// The base layer is initialized first, then the mosaic-specific flags. The last
			// argument is true only when an existing layer is being synchronized.
			base.Initialize(properties, managedProperties, creating, fireAny);
			TrySetProperty(properties, LayerProperty.MosaicLayerHasRasterTypeTable, ref _hasRasterTypeTable, !creating);
			TrySetProperty(properties, LayerProperty.MosaicLayerHasLevelsTable, ref _hasLevelsTable, !creating);
			TrySetProperty(properties, LayerProperty.MosaicLayerHasLogsTable, ref _hasLogsTable, !creating);
			TrySetProperty(properties, LayerProperty.MosaicLayerHasStereoTable, ref _hasStereoTable, !creating);

			// Choices must be assigned before the active filter, because SetActiveDefinitionFilter
			// resolves the filter against _definitionFilterChoices. In the other order it would be
			// matched against stale or null choices.
			DefinitionFilterChoices = managedProperties.DefinitionFilterChoices;
			// If the key is absent, the previously active filter is kept.
			if (managedProperties.Properties.ContainsKey(LayerProperty.DefinitionFilter))
			{
				SetActiveDefinitionFilter(managedProperties.Properties[LayerProperty.DefinitionFilter] as CIMDefinitionFilter);
			}
		}

		/// <summary>
		/// Method that will be called when synchronizing the layer.
		/// </summary>
		/// <param name="prop">The layer property to synchronize.</param>
		/// <param name="value">The value for that property.</param>
		protected override internal void SyncProperty(LayerProperty prop, object value)
		{
			// A null value is ignored. No flag is cleared by null, and the active filter can only
			// be cleared by an empty or whitespace string.
			if (value == null)
				return;
			switch (prop)
			{
				case LayerProperty.MosaicLayerHasStereoTable:
					// Unboxing: value must be a boxed bool, or an InvalidCastException is thrown.
					_hasStereoTable = (bool)value;
					break;
				case LayerProperty.MosaicLayerHasRasterTypeTable:
					_hasRasterTypeTable = (bool)value;
					break;
				case LayerProperty.MosaicLayerHasLevelsTable:
					_hasLevelsTable = (bool)value;
					break;
				case LayerProperty.MosaicLayerHasLogsTable:
					_hasLogsTable = (bool)value;
					break;
				case LayerProperty.DefinitionFilter:
					// Here the filter arrives as serialized XML, unlike in Initialize where it is
					// a CIMDefinitionFilter object. An empty or whitespace string clears the
					// active filter.
					CIMDefinitionFilter activeFilter = string.IsNullOrWhiteSpace((string)value) ? null : XmlUtil.DeserializeXMLEx<CIMDefinitionFilter>((string)value);
					SetActiveDefinitionFilter(activeFilter);
					break;
				case LayerProperty.DefinitionFilterChoices:
					// Writes the field directly, bypassing the DefinitionFilterChoices setter and
					// its change notification. The active filter is not re-resolved here.
					_definitionFilterChoices = string.IsNullOrWhiteSpace((string)value) ? null : XmlUtil.DeserializeCIMArray<CIMDefinitionFilter>((string)value);
					break;
				default:
					// Properties not specific to mosaic layers are handled by the base layer.
					base.SyncProperty(prop, value);
					break;
			}
		}

		/// <summary>
		/// Method that will be called to get the underlying property for interop when the property is not a first order property.
		/// </summary>
		/// <param name="prop"></param>
		/// <returns></returns>
		protected override internal object GetProperty(LayerProperty prop)
		{
			switch (prop)
			{
				case LayerProperty.MosaicLayerHasStereoTable:
					return _hasStereoTable;
				case LayerProperty.MosaicLayerHasRasterTypeTable:
					return _hasRasterTypeTable;
				case LayerProperty.MosaicLayerHasLevelsTable:
					return _hasLevelsTable;
				case LayerProperty.MosaicLayerHasLogsTable:
					return _hasLogsTable;
				case LayerProperty.DefinitionFilter:
					// Returns the filter object, not the XML form that SyncProperty receives.
					return DefinitionFilter;
				default:
					return base.GetProperty(prop);
			}
		}

		/// <summary>
		/// Returns the 'Footprint' feature sub-layer of the mosaic dataset
		/// </summary>
        /// <since>DN 2.6</since>
        public FeatureMosaicSubLayer GetFootprintLayer()
		{
			// Returns null when the mosaic has no footprint sub-layer.
			return GetFeatureSubLayer(MosaicSubLayerType.Footprint);
		}

		/// <summary>
		/// Returns the 'Boundary' feature sub-layer of the mosaic dataset
		/// </summary>
        /// <since>DN 2.6</since>
        public FeatureMosaicSubLayer GetBoundaryLayer()
		{
			return GetFeatureSubLayer(MosaicSubLayerType.Boundary);
		}

		/// <summary>
		/// Returns the 'Seamline' feature sub-layer of the mosaic dataset
		/// </summary>
        /// <since>DN 2.6</since>
        public FeatureMosaicSubLayer GetSeamlineLayer()
		{
			return GetFeatureSubLayer(MosaicSubLayerType.Seamline);
		}

		/// <summary>
		/// Returns the composite ImageMosaicSubLayer raster sub-layer of the mosaic dataset
		/// </summary>
        /// <since>DN 2.6</since>
        public ImageMosaicSubLayer GetImageLayer()
		{
			// Returns the first image sub-layer in child order, or null if there is none.
			foreach (var childLayer in Layers)
			{
				if (childLayer is ImageMosaicSubLayer)	// This would also be derived classes of ImageMosaicSubLayer, if there were any in the future.
					return (childLayer) as ImageMosaicSubLayer;
			}
			return null;
		}

		/// <summary>
		/// Helper method to loop through all child layers searching for a specific type
		/// </summary>
		/// <param name="layerType"></param>
		/// <returns></returns>
		private FeatureMosaicSubLayer GetFeatureSubLayer(MosaicSubLayerType layerType)
		{
			// Returns the first child whose type matches, so any later sub-layer of the same type
			// is never returned.
			foreach (var childLayer in Layers)
			{
				if (childLayer is FeatureMosaicSubLayer)    // This would also be derived classes of FeatureMosaicSubLayer, if there were any in the future.
				{
					var fml = (FeatureMosaicSubLayer)childLayer;
					if (fml.SubLayerType == layerType)
						return fml;
				}
			}
			return null;
		}
		private void SetActiveDefinitionFilter(CIMDefinitionFilter activeFilter)
		{
			// Stores what FindDefinitionFilter returns for activeFilter against the current
			// choices, rather than activeFilter itself.
			_definitionFilter = MappingHelpers.FindDefinitionFilter(activeFilter, _definitionFilterChoices);
			// Both notifications are raised because DefinitionQuery is derived from
			// _definitionFilter.
			NotifyPropertyChanged(nameof(DefinitionFilter));
			NotifyPropertyChanged(nameof(DefinitionQuery));
		}

		internal CIMDefinitionFilter DefinitionFilter => _definitionFilter;

		internal CIMDefinitionFilter[] DefinitionFilterChoices
		{
			get
			{
				return _definitionFilterChoices;
			}
			private set
			{
				// SetProperty raises the change notification for DefinitionFilterChoices.
				SetProperty(ref _definitionFilterChoices, value, () => DefinitionFilterChoices);
			}
		}

		/// <summary>
		/// Return any definition query for this layer as a string - empty string if there is no definition query.
		/// </summary>
		/// <returns></returns>
		public string DefinitionQuery => MappingHelpers.QueryFromDefinitionFilter(_definitionFilter);

		/// <summary>
		/// Set the definition query for this layer
		/// </summary>
		/// <param name="whereClause">The query string (WHERE clause) to set as the definition</param>
		/// <remarks>Setting the where clause to null, empty string, or string.Empty will remove any definition query set on the layer.</remarks>
		/// <since>DN 2.7</since>
        public DefinitionQuery SetDefinitionQuery(string whereClause)
		{
			// Notifications are raised and the result read only after Do returns. The result
			// reflects _definitionFilter at that point, and is null if the query was cleared.
			Map.OperationManager.Do(new SetDefinitionQueryOperation(this, whereClause));
			NotifyPropertyChanged(nameof(DefinitionFilter));
			NotifyPropertyChanged(nameof(DefinitionQuery));
			return ActiveDefinitionQuery;
		}

		/// <summary>
		/// Returns the active Definition Query
		/// </summary>
		/// <since>DN 2.7</since>
        public DefinitionQuery ActiveDefinitionQuery
		{
			get
			{
				// Null when no filter is active.
				if (_definitionFilter == null)
					return null;
				return ArcGIS.Desktop.Mapping.DefinitionQuery.FromCIMDefinitionFilter(_definitionFilter);
			}
		}

		/// <summary>
		/// Sets the active definition quiery to the specified whereClause if found within the 
		/// layers definitionQueries collection
		/// </summary>
		/// <param name="queryName">The Name of the definition query to make active</param>
		/// <remarks>Setting the name to null, empty string or string.Empty will remove any definition query set on the layer.</remarks>
		/// <since>DN 2.7</since>
        public void SetActiveDefinitionQuery(string queryName)
		{
			// The same notifications as SetDefinitionQuery, raised after the operation has run.
			Map.OperationManager.Do(new SetActiveDefinitionQueryOperation(this, queryName));
			NotifyPropertyChanged(nameof(DefinitionFilter));
			NotifyPropertyChanged(nameof(DefinitionQuery));
		}

		/// <summary>
		/// Sets or returns the defined query for this layer.  There is at most one definition query per table.
		/// .</summary>
		/// <since>DN 2.7</since>
        public IReadOnlyList<DefinitionQuery> DefinitionQueries => MappingHelpers.ToDefinitionQueryList(this);

		/// <summary>
		/// Adds a definition query to the layer or layers. At this time, this method inserts the definition query at the beginning of the list.
		/// </summary>
		/// <param name="definitionQuery">Class containing the new definition query.</param>
		/// <param name="makeActive">If set to <see langkword="true"/> replaces any active definition query with the newly inserted <paramref name="definitionQuery"/>. 
		///                          If set to <see langkword="false"/> there is no change to the active definition query.</param>
		/// <remarks>
		/// Edits require calling  <see cref="Table.SetDataConnection"/> to persist the changes to disk.
		/// </remarks>
		/// <since>DN 2.6</since>
        public void InsertDefinitionQuery(DefinitionQuery definitionQuery, bool makeActive = false)
		{
			// Unlike SetDefinitionQuery, this method raises no property-changed notification
			// itself.
			Map.OperationManager.Do(new InsertDefinitionQueryOperation(this, definitionQuery, makeActive));
		}

		/// <summary>
		/// Adds definition queries to the layer or layers.  At this time, this method inserts the definition queries at the beginning of the list,
		/// in the order they are specified. When making the first one active you will probably want to call 
		/// <see cref="FeatureLayer.SetActiveDefinitionQuery"/> for the desired definition query after inserting them.
		/// </summary>
		/// <param name="queries">list of definition queries to insert at the beginning of the list. 
		/// Queries have to have unique names for this layer's datasource and definition query types, and should also have unique cim ids.
		/// No change to active definition query.</param>
		/// <since>DN 2.6</since>
        public void InsertDefinitionQueries(IEnumerable<DefinitionQuery> queries)
		{
			Map.OperationManager.Do(new InsertDefinitionQueriesOperation(this, queries));
		}

		/// <summary>
		/// Remove the active <see cref="DefinitionQuery"/> for this layer, if one exists.
		/// </summary>
		/// <remarks>
		/// Edits require calling <see cref="Table.SetDataConnection"/> to persist the changes to disk.
		/// </remarks>
		/// <since>DN 2.6</since>
        public void RemoveActiveDefinitionQuery()
		{
			Map.OperationManager.Do(new RemoveActiveDefinitionQueryOperation(this));
		}

		/// <summary>
		/// Remove the definition query at the specified <paramref name="index"/>, if one exists.
		/// </summary>
		/// <remarks>If the definition query to be deleted is the active one, then active definition query is set to null.</remarks>
		/// <remarks>
		/// Edits require calling <see cref="Table.SetDataConnection"/> to persist the changes to disk.
		/// </remarks>
		/// <since>DN 2.6</since>
        public void RemoveDefinitionQuery(int index)
		{
			Map.OperationManager.Do(new RemoveDefinitionQueryOperation(this, index));
		}

		/// <summary>
		/// Removes the specified queries if they exist in the collection.
		/// </summary>
		/// <param name="queryNames"></param>
		/// <remarks>
		/// Edits require calling <see cref="Table.SetDataConnection"/> to persist the changes to disk.
		/// </remarks>
		/// <since>DN 2.6</since>
        public void RemoveDefinitionQueries(IEnumerable<string> queryNames)
		{
			Map.OperationManager.Do(new RemoveDefinitionQueriesOperation(this, queryNames));
		}

		/// <summary>
		/// Remove all <see cref="DefinitionQuery"/> from this layer.
		/// </summary>
		/// <remarks>
		/// Edits require calling <see cref="Table.SetDataConnection"/> to persist the changes to disk.
		/// </remarks>
		/// <since>DN 2.6</since>
        public void RemoveAllDefinitionQueries()
		{
			Map.OperationManager.Do(new RemoveAllDefinitionQueriesOperation(this));
		}

        /// <summary>
        /// Checks whether the time settings can be applied to this layer.
        /// </summary>
        /// <param name="timeParams">Specifies the time configuration to check (for the layer), which determines whether the layer can support it.  Can pass NULL to check if any time configuration is supported by the layer.</param>
        /// <returns>True if the layer supports the given time settings (or any time settings if the settings are not specified).  False otherwise, and the SetTime() call will have no effect on this layer.</returns>
        /// <since>DN 3.4</since>
        public override bool CanSetTime(TimeParameters timeParams)
        {
            // The base answer is checked first; the mosaic rules below can only narrow it, never
            // enable time.
            bool supportsTime = base.CanSetTime(timeParams);
            // Mosaic datasets don't have any time properties in ArcObjects, only:
            // 1) IsTimeEnabled (based on what fields are configured in the service definition)
            // 2) the CIM properties which override the time settings.
            // So we only support extent-only time (otherwise we can't set the time anywhere).
            if (supportsTime && timeParams != null && timeParams.IsExtentOnlyTime != true)
                supportsTime = false;
            if (supportsTime && timeParams?.IsExtentOnlyTime == true)
            {
                // Null parameters keep the base result.
                // For extent-only time, any offset makes it unsupported.
                if (timeParams.TimeOffset != null)
                    supportsTime = false;
                // Only feature-specific intervals are accepted; a step interval below is also
                // rejected.
                if (timeParams.TimeIntervalType != TimeIntervalType.FeatureSpecific)
                    supportsTime = false;
                if (timeParams.StepInterval != null)
                    supportsTime = false;
            }
            return supportsTime;
        }
    }
}
