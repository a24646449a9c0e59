using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ItemType = ArcGIS.Core.CIM.KGPathFilterItemType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Binding object that contains information about a path filter.
	/// </summary>
	public class PathFilterInfoModel : ConfigurationComponentInfoModel
	{
		private ItemType _itemType;
		/// <summary>
		/// New filters start as Exclude, so CheckError reports an error as soon as a new filter is
		/// put into instance mode.
		/// </summary>
		private FindPathsFilterType _filterType = FindPathsFilterType.Exclude;
		private bool _isFilterEditing = false;
		// used to find information about the entity or relationship being configured
		private esriDataSourcesGDB.IGraphEntityValue _underlyingEntity = null;
		private esriDataSourcesGDB.IGraphRelationshipValue _underlyingRelationship = null;
		private bool _showError = false;
		private bool _showWarning = false;
		private string _warningSummary;

		/// <summary>
		/// Constructor for configuration mode.
		/// </summary>
		/// <param name="workspaceConnection">The workspace connection containing the data model.</param>
		public PathFilterInfoModel(CIMWorkspaceConnection workspaceConnection) : base(workspaceConnection)
		{ }

		/// <summary>
		/// Constructor for instance mode.
		/// </summary>
		/// <param name="workspaceConnection">The workspace connection containing the data model.</param>
		/// <param name="type">The type.</param>
		/// <param name="entity">The entity.</param>
		/// <param name="propertyNames">The property names.</param>
		/// <param name="propertyValues">The property values.</param>
		public PathFilterInfoModel(CIMWorkspaceConnection workspaceConnection, string type, esriDataSourcesGDB.IGraphEntityValue entity,
			List<string> propertyNames, List<object> propertyValues) : base(workspaceConnection, type)
		{
			ItemType = ItemType.Entity;
			// The task is not awaited, so the constructor returns before DisplayName is set;
			// IsInitialized becomes true only when that work finishes.
			InitializeEntityAsync(entity, propertyNames, propertyValues);
		}

		/// <summary>
		/// Constructor for instance mode.
		/// </summary>
		/// <param name="workspaceConnection">The workspace connection containing the data model.</param>
		/// <param name="type">The type.</param>
		/// <param name="relationship">The relationship.</param>
		/// <param name="propertyNames">The property names.</param>
		/// <param name="propertyValues">The property values.</param>
		public PathFilterInfoModel(CIMWorkspaceConnection workspaceConnection, string type, esriDataSourcesGDB.IGraphRelationshipValue relationship,
			List<string> propertyNames, List<object> propertyValues) : base(workspaceConnection, type)
		{
			ItemType = ItemType.Relationship;
			InitializeRelationshipAsync(relationship, propertyNames, propertyValues);
		}

		/// <summary>
		/// The item type to which the filters apply.
		/// </summary>
		public override ItemType ItemType
		{
			get { return _itemType; }
			// DisplayIcon depends on the item type, so it is notified here too, and the error
			// state is checked again because the validity rules depend on it.
			set { _itemType = value; NotifyPropertyChanged("ItemType"); NotifyPropertyChanged("DisplayIcon"); CheckError(); }
		}

		/// <summary>
		/// The filter type.
		/// </summary>
		public FindPathsFilterType FilterType
		{
			get { return _filterType; }
			set { _filterType = value; NotifyPropertyChanged("FilterType"); CheckError(); }
		}

		/// <summary>
		/// A concise description of the object.
		/// </summary>
		public override string Description
		{
			// The filter type enum name is placed straight into the text, for example "Exclude"
			// followed by the path filter caption.
			get { return $"{_filterType} {Resources.Ffp_PathFilterCaption}"; }
		}

		/// <summary>
		/// Indicates whether the path filter is currently being edited by the user.
		/// Editing can be based on the type portion and/or the property filters.
		/// </summary>
		public bool IsFilterEditing
		{
			get { return _isFilterEditing; }
			set { _isFilterEditing = value; NotifyPropertyChanged("IsFilterEditing"); }
		}

		/// <summary>
		/// The display icon based on the item type.
		/// </summary>
		public override ImageSource DisplayIcon
		{
			get
			{
				if (_itemType == ItemType.Entity)
				{
					return Utilities.GetImage("Entity16");
				}
				else
				{
					return Utilities.GetImage("Relationship16");
				}
			}
		}

		/// <summary>
		/// A caption containing either "Entities", "Filtered entities", "Relationships",
		/// or "Filtered relationships" to reflect the configuration of the object,
		/// based on whether the path filter is configured to filter an entities or relationships,
		/// and whether any property filters are defined.
		/// </summary>
		public override string AllInstancesCaption
		{
			get
			{
				return GetAllInstancesCaption(_itemType == ItemType.Entity, HasPropertyFilters);
			}
		}

		/// <summary>
		/// Indicates whether the object has a configuration error.
		/// </summary>
		public override bool ShowError
		{
			get { return _showError; }
		}

		/// <summary>
		/// A concise summary of the configuration error present in the object.
		/// </summary>
		public override string ErrorSummary
		{
			get { return GetErrorMessage(true); }
		}

		/// <summary>
		/// A descriptive message about the configuration error present in the object.
		/// </summary>
		public override string ErrorMessage
		{
			get { return GetErrorMessage(false); }
		}

		/// <summary>
		/// Indicates whether the object is in warning state, meaning it has a configuration
		/// that allows it to be used in searches but not FindPaths tasks.
		/// </summary>
		public override bool ShowWarning
		{
			get { return _showWarning; }
		}

		/// <summary>
		/// A concise summary of the warning present in the object.
		/// </summary>
		public override string WarningSummary
		{
			get { return _warningSummary; }
		}

		/// <summary>
		/// Sets the warning state of the object.
		/// </summary>
		/// <param name="state">True if the object is in warning state.</param>
		/// <param name="warningMessage">The warning message to display if the state is true.</param>
		public override void SetWarningState(bool state, string warningMessage)
		{
			// A warning is only shown when there is no error, so an error always hides a warning.
			// The message is still stored, even when the state is false.
			_showWarning = state && !_showError;
			_warningSummary = warningMessage;
			NotifyPropertyChanged("WarningSummary");
			NotifyPropertyChanged("ShowWarning");
		}

		/// <summary>
		/// Validates the instance.
		/// </summary>
		public async void ValidateInstance()
		{
			// The completion callback releases finishedTaskSignal, and then ValidateInstance can
			// finish.
			LocalQuery lc = new LocalQuery(WorkspaceConnection, OnValidateInstanceRow, OnValidateInstanceCompleted, null, null);

			// This task is created without being started, and it only ever finishes when
			// OnValidateInstanceCompleted calls Start on it. If that callback never runs, the
			// await on it never completes.
			var finishedTaskSignal = new Task(() => { });
			// queue the task on the MCT: async method takes a function and runs it on the MCT
			await QueuedTask.Run(() =>
			{
				// set values used to query for object
				_underlyingEntity = null;
				_underlyingRelationship = null;
				// These names are stored before the query so ReadInstanceProperties can find the
				// matching columns in the returned row.
				ObjectIdPropertyName = DataModelHelper.GetObjectIdPropertyName(WorkspaceConnection);
				// query for object
				if (_itemType == ItemType.Entity)
				{
					DisplayPropertyName = DataModelHelper.GetEntityDisplayProperty(WorkspaceConnection, Type);
					lc.QueryHelper.GetEntityOrRelationshipById(Type, Id, true, finishedTaskSignal);
				}
				else
				{
					DisplayPropertyName = DataModelHelper.GetRelationshipDisplayProperty(WorkspaceConnection, Type);
					lc.QueryHelper.GetEntityOrRelationshipById(Type, Id, false, finishedTaskSignal);
				}
			});
			// once we are done querying/processing, we can do any final checking
			await Task.WhenAll(finishedTaskSignal);
			// Runs after the completion callback has set IsInstanceInvalid, so the error state
			// matches the query result.
			CheckError();
		}

		// processes a row returned by the query started in ValidateInstance
		private void OnValidateInstanceRow(int queryID, esriDataSourcesGDB.IGraphRow graphRow, QueryHelper qh)
		{
			try
			{
				if (qh.IsQueryCancelled(queryID))
				{
					return;
				}
				List<object> refObj = qh.GetQueryRefObj(queryID) as List<object>;
				// Only rows from this query type are handled. Any other row cancels every query on
				// this helper.
				if (refObj != null && refObj.Count > 0 && refObj[0] is QueryHelper.QueryType queryType
					&& queryType == QueryHelper.QueryType.GetEntityOrRelationshipById)
				{
					esriDataSourcesGDB.IGraphEntityValue entity = graphRow[0] as esriDataSourcesGDB.IGraphEntityValue;
					if (entity != null)
					{
						try
						{
							// The instance is recorded before its properties are read, so the
							// instance still counts as valid even if reading them fails.
							_underlyingEntity = entity;
							Array names, values;
							entity.GetAll(out names, out values);
							ReadInstanceProperties(names, values);
						}
						catch
						{ }
						// A row that is an entity is never also tested as a relationship.
						return;
					}
					esriDataSourcesGDB.IGraphRelationshipValue relationship = graphRow[0] as esriDataSourcesGDB.IGraphRelationshipValue;
					if (relationship != null)
					{
						try
						{
							_underlyingRelationship = relationship;
							Array names, values;
							relationship.GetAll(out names, out values);
							ReadInstanceProperties(names, values);
						}
						catch
						{ }
					}
					return;
				}
				// This point is reached only when the reference object is missing, empty, or of
				// another query type.
				qh.CancelAllQueries();
			}
			catch (Exception)
			{ }
		}

		// sets the display name and object id from the properties of the queried instance
		private void ReadInstanceProperties(Array names, Array values)
		{
			List<string> propertyNames = names.Cast<string>().ToList();
			List<object> propertyValues = values.Cast<object>().ToList();
			int index = propertyNames.IndexOf(DisplayPropertyName);
			if (index >= 0)
			{
				DisplayName = propertyValues[index] as string;
			}
			index = propertyNames.IndexOf(ObjectIdPropertyName);
			if (index >= 0)
			{
				// This cast fails unless the object id is a boxed long. The callers catch the
				// exception, and the row still counts as found.
				OId = (long)propertyValues[index];
			}
		}

		// called when the query started in ValidateInstance has finished
		private void OnValidateInstanceCompleted(int queryID, bool wasCanceled, QueryHelper qh)
		{
			if (_itemType == ItemType.Entity)
			{
				// Only the result that matches the current ItemType counts, so an entity row found
				// for a relationship filter still leaves the instance invalid.
				IsInstanceInvalid = _underlyingEntity == null;
			}
			else
			{
				IsInstanceInvalid = _underlyingRelationship == null;
			}
			List<object> refObj = qh.GetQueryRefObj(queryID) as List<object>;
			// The reference object is expected to hold the completion task at index 4. With fewer
			// entries, the task is not started and ValidateInstance never finishes.
			if (refObj != null && refObj.Count > 4)
			{
				Task finishedTaskSignal = refObj[4] as Task;
				if (finishedTaskSignal != null)
				{
					finishedTaskSignal.Start();
				}
			}
			// The query is removed only after the task has been released.
			qh.PopQuery(queryID);
		}

		/// <summary>
		/// Validates the type.
		/// </summary>
		/// <param name="existingTypes">The existing types.</param>
		public void ValidateType(List<string> existingTypes)
		{
			// The comparison is exact, so a type name that differs only in case counts as invalid.
			IsTypeInvalid = !existingTypes.Contains(Type);
			CheckError();
		}

		// this method intializes the display name for when this class is initialized with an entity
		private async Task InitializeEntityAsync(esriDataSourcesGDB.IGraphEntityValue entity, List<string> propertyNames, List<object> propertyValues)
		{
			string displayPropertyName = string.Empty;
			// queue the task on the MCT: async method takes a function and runs it on the MCT
			await QueuedTask.Run(() =>
			{
				displayPropertyName = DataModelHelper.GetEntityDisplayProperty(WorkspaceConnection, Type);
			});
			// If the display property is not among the given names, DisplayName is left unchanged,
			// but the filter is still marked as initialized.
			int displayPropertyIndex = propertyNames.IndexOf(displayPropertyName);
			if (displayPropertyIndex >= 0)
			{
				DisplayName = propertyValues[displayPropertyIndex] as string;
			}
			IsInitialized = true;
		}

		// this method intializes the display name for when this class is initialized with a relationship
		private async Task InitializeRelationshipAsync(esriDataSourcesGDB.IGraphRelationshipValue relationship, List<string> propertyNames, List<object> propertyValues)
		{
			string displayPropertyName = string.Empty;
			// queue the task on the MCT: async method takes a function and runs it on the MCT
			await QueuedTask.Run(() =>
			{
				displayPropertyName = DataModelHelper.GetRelationshipDisplayProperty(WorkspaceConnection, Type);
			});
			int displayPropertyIndex = propertyNames.IndexOf(displayPropertyName);
			if (displayPropertyIndex >= 0)
			{
				DisplayName = propertyValues[displayPropertyIndex] as string;
			}
			IsInitialized = true;
		}

		/// <summary>
		/// Checks whether the object has a configuration that creates errors.
		/// </summary>
		protected override void CheckError()
		{
			if (IsInstanceInvalid || IsTypeInvalid)
			{
				// An invalid instance or type is always an error, whatever the filter type.
				_showError = true;
			}
			else if (_filterType == FindPathsFilterType.Exclude)
			{
				// Exclude is only allowed for types; MandatoryWaypoint is only allowed for
				// instances. Any other filter type is valid in either mode.
				_showError = IsInInstanceMode;
			}
			else if (_filterType == FindPathsFilterType.MandatoryWaypoint)
			{
				_showError = IsInTypeMode;
			}
			else
			{
				_showError = false;
			}
			// check property filter errors, this property should always be set after the object is initialized
			_showError |= IsInTypeMode && PropertyFilters.Any(pf => pf.ShowError);
			NotifyPropertyChanged("ShowError");
			NotifyPropertyChanged("ErrorMessage");
			NotifyPropertyChanged("ErrorSummary");
			NotifyPropertyChanged("HasPropertyFilterErrors");
		}

		// used for ErrorMessage and ErrorSummary
		private string GetErrorMessage(bool includeProperties)
		{
			string errorMessage = string.Empty;
			if (IsInstanceInvalid)
			{
				// The order matches CheckError, so the first rule that fails gives the message.
				// For example, an invalid instance is reported, and the type is then not checked.
				errorMessage = Resources.Ffp_InstanceNotValidMessage;
			}
			else if (IsTypeInvalid)
			{
				errorMessage = Resources.Ffp_TypeNotValidMessage;
			}
			else if (_filterType == FindPathsFilterType.Exclude)
			{
				if (IsInInstanceMode)
				{
					errorMessage = Resources.Ffp_IncludeOnlyWithInstancesErrorMessage;
				}
			}
			else if ( _filterType == FindPathsFilterType.MandatoryWaypoint)
			{
				if (IsInTypeMode)
				{
					errorMessage = Resources.Ffp_MandatoryWaypointForTypesNotImplementedMessage;
				}
			}
			// Only the summary adds the property-filter line, joined with a newline only when
			// there is already a message. Unlike CheckError, this does not check for type mode.
			if (includeProperties && PropertyFilters.Any(pf => pf.ShowError))
			{
				string newlineChar = string.IsNullOrEmpty(errorMessage) ? string.Empty : Environment.NewLine;
				errorMessage += newlineChar + Resources.Ffp_PropertyFiltersContainsErrorsMessage;
			}
			return errorMessage;
		}

		// returns the correct string for AllInstancesCaption
		private string GetAllInstancesCaption(bool isEntity, bool isFiltered)
		{
			string caption;
			if (isEntity)
			{
				if (isFiltered)
				{
					caption = Resources.Ffp_FilteredEntitiesCaption;
				}
				else
				{
					caption = Resources.Ffp_AllEntitiesCaption;
				}
			}
			else
			{
				if (isFiltered)
				{
					caption = Resources.Ffp_FilteredRelationshipsCaption;
				}
				else
				{
					caption = Resources.Ffp_AllRelationshipsCaption;
				}
			}
			return caption;
		}

		/// <summary>
		/// The String representation of the object.
		/// </summary>
		/// <returns>The String representation.</returns>
		public override string ToString()
		{
			if (IsInSearchMode)
			{
				// Only "or" is not taken from the resources, so this caption is not fully
				// localised.
				return Resources.Ffp_SearchCaption + " " + Resources.Ffp_EntitiesCaption + " or " + Resources.Ffp_RelationshipsCaption;
			}
			else if (IsInTypeMode)
			{
				if (ItemType == ItemType.Entity)
				{
					return Type + " " + Resources.Ffp_EntityCaption;
				}
				else
				{
					return Type + " " + Resources.Ffp_RelationshipCaption;
				}
			}
			else if (IsInInstanceMode)
			{
				if (ItemType == ItemType.Entity)
				{
					return Resources.Ffp_EntityCaption + " " + DisplayName;
				}
				else
				{
					return Resources.Ffp_RelationshipCaption + " " + DisplayName;
				}
			}
			// Reached only when the filter is in none of the three modes.
			return base.ToString();
		}
	}
}
