using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
	/// <summary>
	/// Contract for link-chart work. Each operation comes as a blocking method and an Async twin
	/// taking the same arguments, so a change to one signature must be mirrored in the other.
	/// </summary>
	public interface IInternalIntelModule
	{
		/// <summary>
		/// Query if a Link Chart is busy processing operations on its data
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <returns>True if the Link Chart is busy</returns>
		bool IsLinkChartBusy(string linkChartUri);

		/// <summary>
		/// Open an instance of a Link Chart
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		void OpenLinkChartView(string linkChartUri);

		/// <summary>
		/// Open an instance of a Link Chart asynchronously
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <returns>The instance of ViewStatePane</returns>
		Task<ViewStatePane> OpenLinkChartViewAsync(string linkChartUri);

		/// <summary>
		/// Create a new Link Chart
		/// </summary>
		/// <param name="mapUri">The URI of the Map (FeatureLayers) to link with.</param>
		/// <returns>Returns the URI of the newly created Link Chart.</returns>
		/// <remarks>ArgumentException if the Map contained an invalid LinkChart configuration; OperationCanceledException if the operation was cancelled during process of saving project items.</remarks>
		string CreateLinkChart(string mapUri);

		/// <summary>
		/// An asynchronous method to create a new Link Chart
		/// </summary>
		/// <param name="mapUri">The URI of the Map (FeatureLayers) to link with.</param>
		/// <returns>Returns the URI of the newly created Link Chart.</returns>
		/// <remarks>ArgumentException if the Map contained an invalid LinkChart configuration; OperationCanceledException if the operation was cancelled during process of saving project items.</remarks>
		Task<string> CreateLinkChartAsync(string mapUri);

		/// <summary>
		/// Refreshes the current Link Chart view
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart to refresh</param>
		void RefreshLinkChartView(string linkChartUri);

		/// <summary>
		/// Create a new entity Link Chart
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <param name="entityMapMemberUri">The URI of the Entity map member</param>
		/// <param name="name">The Name of the Entity</param>
		/// <param name="keyFields">The Key Fields of the Entity</param>
		/// <param name="labelField">The Label Field of the Entity</param>
		/// <param name="collapseDuplicates">Boolean for collapsing duplicate records</param>
		/// <param name="isNonSpatial">Boolean for the type of Entity</param>
		/// <returns>Returns the ID of the newly created Entity. </returns>
		string CreateLinkChartEntity(string linkChartUri, string entityMapMemberUri, string name, string[] keyFields, string labelField = "", bool collapseDuplicates = true, bool isNonSpatial = false);

		/// <summary>
		/// An asynchronous method to create a new entity Link Chart
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <param name="entityMapMemberUri">The URI of the Entity map member</param>
		/// <param name="name">The Name of the Entity</param>
		/// <param name="keyFields">The Key Fields of the Entity</param>
		/// <param name="labelField">The Label Field of the Entity</param>
		/// <param name="collapseDuplicates">Boolean for collapsing duplicate records</param>
		/// <param name="isNonSpatial">Boolean for the type of Entity</param>
		/// <returns>Returns the ID of the newly created Entity. </returns>
		Task<string> CreateLinkChartEntityAsync(string linkChartUri, string entityMapMemberUri, string name, string[] keyFields, string labelField = "", bool collapseDuplicates = true, bool isNonSpatial = false);

		/// <summary>
		/// Create a new relationship Link Chart
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <param name="keyType">The type of Relationship</param>
		/// <param name="name">The Name of the Relationship</param>
		/// <param name="sourceEntityId">The Source entity ID</param>
		/// <param name="sourceBackingFieldName">The Source backing field name</param>
		/// <param name="targetEntityId">The Target entity ID</param>
		/// <param name="targetBackingFieldName">The Target backing field name</param>
		/// <param name="mapMemberURI">The URI of the backing relationship map member</param>
		/// <param name="sourceEntityKeyFieldName">The name of the backing source entity key field</param>
		/// <param name="targetEntityKeyFieldName">The name of the backing target entity key field</param>
		/// <param name="defaultLabel">The label to use for the relationship segment</param>
		/// <returns>Returns the ID of the newly created Relationship. </returns>
		string CreateLinkChartRelationship(string linkChartUri, LinkChartRelationshipKeyType keyType, string name, string sourceEntityId, string sourceBackingFieldName, string targetEntityId, string targetBackingFieldName, string mapMemberURI, string sourceEntityKeyFieldName, string targetEntityKeyFieldName, string defaultLabel = "");

		/// <summary>
		/// An asynchronous method to create a new relationship Link Chart
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <param name="keyType">The type of Relationship</param>
		/// <param name="name">The Name of the Relationship</param>
		/// <param name="sourceEntityId">The Source entity ID</param>
		/// <param name="sourceBackingFieldName">The Source backing field name</param>
		/// <param name="targetEntityId">The Target entity ID</param>
		/// <param name="targetBackingFieldName">The Target backing field name</param>
		/// <param name="mapMemberURI">The URI of the backing relationship map member</param>
		/// <param name="sourceEntityKeyFieldName">The name of the backing source entity key field</param>
		/// <param name="targetEntityKeyFieldName">The name of the backing target entity key field</param>
		/// <param name="defaultLabel">The label to use for the relationship segment</param>
		/// <returns>Returns the ID of the newly created Relationship. </returns>
		Task<string> CreateLinkChartRelationshipAsync(string linkChartUri, LinkChartRelationshipKeyType keyType, string name, string sourceEntityId, string sourceBackingFieldName, string targetEntityId, string targetBackingFieldName, string mapMemberURI, string sourceEntityKeyFieldName, string targetEntityKeyFieldName, string defaultLabel = "");

		/// <summary>
		/// Create a filter condition based on an entity
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <param name="entityId">The Id of the entity to filter</param>
		/// <param name="valueSet">string[] of values to add to the valueset</param>
		/// <remarks>Creates a default group call Default Filter Group if no filter groups exist</remarks>
		void CreateLinkChartFilterForEntity(string linkChartUri, string entityId, string[] valueSet);

		/// <summary>
		/// An asynchronous method to create a filter condition based on an entity
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <param name="entityId">The Id of the entity to filter</param>
		/// <param name="valueSet">string[] of values to add to the valueset</param>
		/// <remarks>Creates a default group call Default Filter Group if no filter groups exist</remarks>
		Task CreateLinkChartFilterForEntityAsync(string linkChartUri, string entityId, string[] valueSet);

		/// <summary>
		/// Enables the filter group associated with a link chart entity and enabling the filter.
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <param name="entityId">The Id of the entity to filter</param>
		/// <param name="enableFilterGroupIfDisabled">Enable the Filter Group to enable if disabled</param>
		/// <remarks>Filter Group will be enabled before the filter is enabled.</remarks>
		void EnableLinkChartFilterForEntity(string linkChartUri, string entityId, bool enableFilterGroupIfDisabled = true);

		/// <summary>
		/// An asynchronous method to Enable the filter group associated with a link chart entity and enabling the filter.
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <param name="entityId">The Id of the entity to filter</param>
		/// <param name="enableFilterGroupIfDisabled">Enable the Filter Group to enable if disabled</param>
		/// <remarks>Filter Group will be enabled before the filter is enabled.</remarks>
		Task EnableLinkChartFilterForEntityAsync(string linkChartUri, string entityId, bool enableFilterGroupIfDisabled = true);

		/// <summary>
		/// Disables the filter group associated with a link chart entity.
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <param name="entityId">The Id of the entity to filter</param>
		void DisableLinkChartFilterForEntity(string linkChartUri, string entityId);

		/// <summary>
		/// An asynchronous method to Disable the filter group associated with a link chart entity.
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <param name="entityId">The Id of the entity to filter</param>
		Task DisableLinkChartFilterForEntityAsync(string linkChartUri, string entityId);

		/// <summary>
		/// Adds value(s) to a link chart linear filter entity filter valueset 
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <param name="entityId">The Id of the entity to filter</param>
		/// <param name="valuesToAdd">An string array of values that will be added to the entity's filter's valueset.</param>
		void AddToFilterValueSet(string linkChartUri, string entityId, string[] valuesToAdd);

		/// <summary>
		/// An asynchronous method to add a value to a link chart linear filter entity filter valueset 
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <param name="entityId">The Id of the entity to filter</param>
		/// <param name="valuesToAdd">An string array of values that will be added to the entity's filter's valueset.</param>
		Task AddToFilterValueSetAsync(string linkChartUri, string entityId, string[] valuesToAdd);

		/// <summary>
		/// Removes value(s) from a link chart linear filter entity filter valueset 
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <param name="entityId">The Id of the entity to filter</param>
		/// <param name="valuesToRemove">An string array of values that will be removed from the entity's filter's valueset.</param>
		void RemoveFromFilterValueSet(string linkChartUri, string entityId, string[] valuesToRemove);

		/// <summary>
		/// An asynchronous method to remove a value from a link chart linear filter entity filter valueset 
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <param name="entityId">The Id of the entity to filter</param>
		/// <param name="valuesToRemove">An string array of values that will be removed from the entity's filter's valueset.</param>
		Task RemoveFromFilterValueSetAsync(string linkChartUri, string entityId, string[] valuesToRemove);

		/// <summary>
		/// Clears out all the values of a valueset that is associated with a filter and entity.
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <param name="entityId">The Id of the entity to filter</param>
		void ClearLinkChartFilterValueSet(string linkChartUri, string entityId);

		/// <summary>
		/// An asynchronous method to clear out all the values of a valueset that is associated with a filter and entity.
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		/// <param name="entityId">The Id of the entity to filter</param>
		Task ClearLinkChartFilterValueSetAsync(string linkChartUri, string entityId);

		/// <summary>
		/// Clears out all the values of a valuesets that are associated to a link chart filter.
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		void ClearAllLinkChartFilterValueSets(string linkChartUri);

		/// <summary>
		/// An asynchronous method to clear out all the values of a valuesets that are associated to a link chart filter.
		/// </summary>
		/// <param name="linkChartUri">The URI of the Link Chart</param>
		Task ClearAllLinkChartFilterValueSetsAsync(string linkChartUri);
	}
}
