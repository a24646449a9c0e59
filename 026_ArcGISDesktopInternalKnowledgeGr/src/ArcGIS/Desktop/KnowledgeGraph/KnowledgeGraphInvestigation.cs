using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.KnowledgeGraph
{
    /// <summary>
    /// Represents a Knowledge Graph Investigation item in the ArcGIS Pro project
    /// </summary>
    public sealed class KnowledgeGraphInvestigation
    {
        private string _graphName;
        private string _uri;
        private string _investigationName;
        private CIMWorkspaceConnection _dataConnection;
        
        /// <summary>
        /// Each investigation object has its own undo/redo stack, so two objects for the same
        /// investigation do not share history.
        /// </summary>
        private OperationManager _operationManager = new OperationManager();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="graphName">Name of the Knowledge Graph in SIM</param>
        /// <param name="cimPath">CIM path to the investigation in SIM</param>
        /// <param name="investigationName">Name of the investigation</param>
        /// <param name="dataConnection">Data connection to the Knowledge Graph</param>
        internal KnowledgeGraphInvestigation(string graphName, string cimPath, string investigationName, CIMWorkspaceConnection dataConnection)
        {
            _graphName = graphName;
            // The CIM path is kept as URI and used as the key for every query-definition and
            // filter lookup below.
            _uri = cimPath;
            _investigationName = investigationName;
            _dataConnection = dataConnection;
        }

        /// <summary>
        /// The name of the Knowledge Graph in SIM this investigation belongs to
        /// </summary>
        public string GraphName => _graphName;

        /// <summary>
        /// The unique URI of the investigation
        /// </summary>
        public string URI => _uri;

        /// <summary>
        /// The name of the investigation
        /// </summary>
        public string Name => _investigationName;

        /// <summary>
        /// The data connection of the Knowledge Graph this investigation belongs to
        /// </summary>
        public CIMWorkspaceConnection DataConnection => _dataConnection;

        /// <summary>
        /// Sets the name of the investigation.
        /// </summary>
        /// <param name="newName">New name</param>
        public void SetName(string newName)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            // The project is renamed before the cached name changes, so if the rename throws, Name
            // keeps its old value. Project.Current must not be null here.
            KnowledgeGraphModule.RenameInvestigation(Project.Current.ID, URI, newName);
            _investigationName = newName;
        }

        /// <summary>
        /// Updates only the cached name and does not touch the project.
        /// </summary>
        internal void SetNameInternal(string investigationName)
        {
            _investigationName = investigationName;
        }

        /// <summary>
        /// The service URL of the Knowledge Graph this investigation belongs to
        /// </summary>
        public string ServiceUri => DataConnectionHelper.GetServiceURIFromDataConnection(_dataConnection);

        /// <summary>
        /// Opens the associated Knowledge Graph Investigation pane for this investigation in ArcGIS Pro
        /// </summary>
        /// <returns>A task representing the asynchronous operation</returns>
        public Task OpenViewAsync()
        {
            var pi = KnowledgeGraphModule.Current.GetInvestigationProjectItemForInvestigation(this);
            // Returns a completed task when the module has no project item for this investigation,
            // so no pane opens and no error is raised.
            if (pi == null)
                return Task.CompletedTask;

            return pi.OpenInvestigationPaneAsync();
        }

        /// <summary>
        /// Gets all existing Knowledge Graph Investigation panes for this investigation in ArcGIS Pro
        /// </summary>
        /// <returns>An IEnumerable of IKnowledgeGraphInvestigationPane</returns>
        public IReadOnlyList<IKnowledgeGraphInvestigationPane> GetInvestigationPanes()
        {
            // Copied into a list, so later panes that open or close do not change the returned
            // collection.
            return KnowledgeGraphModule.Current.GetInvestigationPanes(this).ToList().AsReadOnly();
        }

        /// <summary>
        /// Gets the Investigation's Operation Manager to track and execute operations for undo/redo functionality
        /// </summary>
        public OperationManager OperationManager => _operationManager;

        /// <summary>
        /// Gets a specific query definition by name
        /// </summary>
        /// <param name="queryDefinitionName">Name of the query definition</param>
        /// <returns>The CIM query definition or null if not found</returns>
        public CIMKnowledgeGraphQueryDefinition GetQueryDefinition(string queryDefinitionName)
        {
            return QueryDefinitionHelper.GetQueryDefinition(Project.Current, URI, queryDefinitionName);
        }

        /// <summary>
        /// Gets all query definitions in this investigation
        /// </summary>
        /// <returns>An IEnumerable of CIMKnowledgeGraphQueryDefinition</returns>
        public IReadOnlyList<CIMKnowledgeGraphQueryDefinition> GetAllQueryDefinitions()
        {
            return QueryDefinitionHelper.GetAllQueryDefinitions(Project.Current, URI);
        }

        /// <summary>
        /// Adds a new query definition to the investigation
        /// </summary>
        /// <param name="queryDefinition">Query definition to add</param>
        public void AddQueryDefinition(CIMKnowledgeGraphQueryDefinition queryDefinition)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            // All operations below go through OperationManager.Do, so every change can be undone
            // and redone.
            if (queryDefinition == null)
                throw new ArgumentNullException(nameof(queryDefinition));

            // Throws ArgumentNullException for an empty name too, with the parameter given as
            // "Name".
            if (string.IsNullOrEmpty(queryDefinition.Name))
                throw new ArgumentNullException(nameof(queryDefinition.Name));

            // There is no duplicate-name check here, unlike rename; how a duplicate is handled is
            // left to the operation.
            var operation = new AddQueryDefinitionOperation(this.URI, queryDefinition);
            this.OperationManager.Do(operation);
        }

        /// <summary>
        /// Deletes a query definition from the investigation
        /// </summary>
        /// <param name="queryDefinitionName">Name of the query definition to delete</param>
        public void DeleteQueryDefinition(string queryDefinitionName)
        {
            // Unlike most methods that change the project, this one has no wrong-thread check.
            if (string.IsNullOrEmpty(queryDefinitionName))
                throw new ArgumentNullException(nameof(queryDefinitionName));

            var queryDefinition = QueryDefinitionHelper.GetQueryDefinition(Project.Current, URI, queryDefinitionName);
            if (queryDefinition == null)
                throw new InvalidOperationException($"Query definition {queryDefinitionName} does not exist.");

            // Use DeleteQueryDefinitionOperation for undo/redo support
            var operation = new DeleteQueryDefinitionOperation(this.URI, queryDefinition);
            // The full definition fetched above is handed to the operation, so an undo can restore
            // it.
            this.OperationManager.Do(operation);
        }

        /// <summary>
        /// Updates an existing query definition in the investigation, specifically its openCypherText. The rest of the query definition
        /// is preserved.
        /// </summary>
        /// <param name="queryDefinitionName">Name of the query definition to update</param>
        /// <param name="newOpenCypherText">New openCypher query text</param>
        public void UpdateQueryDefinition(string queryDefinitionName, string newOpenCypherText)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            if (string.IsNullOrEmpty(queryDefinitionName))
                throw new ArgumentNullException(nameof(queryDefinitionName));
            

            var existingDef = QueryDefinitionHelper.GetQueryDefinition(Project.Current, URI, queryDefinitionName);
            if (existingDef == null)
                throw new InvalidOperationException($"Query definition {queryDefinitionName} does not exist. Cannot update.");
            
            // Update the query definition
            existingDef.OpenCypherQuery = newOpenCypherText;

            // Execute update operation
            var operation = new UpdateQueryDefinitionOperation(this.URI, existingDef);
            this.OperationManager.Do(operation);
        }

        /// <summary>
        /// Updates an existing query definition in the investigation
        /// </summary>
        /// <param name="queryDefinition">Query definition to update</param>
        public void UpdateQueryDefinition(CIMKnowledgeGraphQueryDefinition queryDefinition)
        {
            // Unlike the text-only overload, this one has no wrong-thread check.
            if (queryDefinition == null)
                throw new ArgumentNullException(nameof(queryDefinition));

            if (string.IsNullOrEmpty(queryDefinition.Name))
                throw new ArgumentNullException(nameof(queryDefinition.Name));

            var existingDef = QueryDefinitionHelper.GetQueryDefinition(Project.Current, 
                URI, queryDefinition.Name);
            if (existingDef == null)
                throw new InvalidOperationException($"Query definition {queryDefinition.Name} does not exist.");

            // Use UpdateQueryDefinitionOperation for undo/redo support
            var operation = new UpdateQueryDefinitionOperation(this.URI,queryDefinition);
            this.OperationManager.Do(operation);
        }

        /// <summary>
        /// Renames an existing query definition in the investigation
        /// </summary>
        /// <param name="queryDefinitionName">Current name of the query definition</param>
        /// <param name="newQueryDefinitionName">New name for the query definition</param>
        public void RenameQueryDefinition(string queryDefinitionName, string newQueryDefinitionName)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            if (string.IsNullOrEmpty(queryDefinitionName))
                throw new ArgumentNullException(nameof(queryDefinitionName));

            if (string.IsNullOrEmpty(newQueryDefinitionName))
                throw new ArgumentNullException(nameof(newQueryDefinitionName));

            // Names that differ only in case are treated as the same, and nothing happens. The
            // duplicate check below would otherwise match the definition itself, assuming lookups
            // ignore case.
            if (queryDefinitionName.ToLowerInvariant() == newQueryDefinitionName.ToLowerInvariant())
                return;

            var existingDef = QueryDefinitionHelper.GetQueryDefinition(Project.Current, URI, 
                queryDefinitionName);
            if (existingDef == null)
                throw new InvalidOperationException($"Query definition {queryDefinitionName} does not exist. Cannot rename.");

            // Check if the new name already exists
            if (QueryDefinitionHelper.GetQueryDefinition(Project.Current, URI, 
                    newQueryDefinitionName) != null)
                throw new InvalidOperationException($"Query definition {newQueryDefinitionName} already exists. Cannot rename.");

            // Use RenameQueryDefinitionOperation for undo/redo support
            var operation = new RenameQueryDefinitionOperation(this.URI, queryDefinitionName, 
                newQueryDefinitionName);
            this.OperationManager.Do(operation);
        }

        /// <summary>
        /// Gets a specific Filtered Find Paths Configuration filter by its name
        /// </summary>
        /// <param name="filteredFindPathsConfigurationName">Name of the filter</param>
        /// <returns>The CIM filtered find paths configuration or null if not found</returns>
        public CIMFilteredFindPathsConfiguration GetFilteredFindPathsConfiguration(string filteredFindPathsConfigurationName)
        {
            return FFPConfigHelper.GetFFPConfiguration(Project.Current, URI, 
                    filteredFindPathsConfigurationName);
        }

        /// <summary>
        /// Gets all Filtered Find Paths Configurations filters in this investigation
        /// </summary>
        /// <returns>An IEnumerable of CIMFilteredFindPathsConfiguration</returns>
        public IReadOnlyList<CIMFilteredFindPathsConfiguration> GetAllFilteredFindPathsConfigurations()
        {
            return FFPConfigHelper.GetAllFFPConfigurations(Project.Current, URI);
        }
        /// <summary>
        /// Adds a new filtered find paths configuration to the investigation
        /// </summary>
        /// <param name="filteredFindPathsConfiguration">filtered find paths configuration to add</param>
        public void AddFilteredFindPathsConfiguration(CIMFilteredFindPathsConfiguration filteredFindPathsConfiguration)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            if (filteredFindPathsConfiguration == null)
                throw new ArgumentNullException(nameof(filteredFindPathsConfiguration));
            
            // Empty names are rejected; there is no duplicate-name check before the add.
            if (string.IsNullOrEmpty(filteredFindPathsConfiguration.Name))
                throw new ArgumentNullException(nameof(filteredFindPathsConfiguration.Name));
            
            var operation = new AddFilteredFindPathsConfigurationOperation(this.URI, filteredFindPathsConfiguration);
            this.OperationManager.Do(operation);
        }

        /// <summary>
        /// Deletes a Filtered Find Paths Configuration from the investigation
        /// </summary>
        /// <param name="filteredFindPathsConfigurationName">Name of the filtered find paths configuration to delete</param>
        public void DeleteFilteredFindPathsConfiguration(string filteredFindPathsConfigurationName)
        {
            // This method has no wrong-thread check.
            if (string.IsNullOrEmpty(filteredFindPathsConfigurationName))
                throw new ArgumentNullException(nameof(filteredFindPathsConfigurationName));
            
            var filter = FFPConfigHelper.GetFFPConfiguration(Project.Current, URI, 
                filteredFindPathsConfigurationName);
            if (filter == null)
                throw new InvalidOperationException($"Filtered Find Paths Configuration {filteredFindPathsConfigurationName} does not exist.");

            // Use DeleteFilteredFindPathsConfigurationOperation for undo/redo support
            var operation = new DeleteFilteredFindPathsConfigurationOperation(this.URI, filter);
            this.OperationManager.Do(operation);
        }

        /// <summary>
        /// Updates an existing Filtered Find Paths Configuration in the investigation
        /// </summary>
        /// <param name="filteredFindPathsConfiguration">filtered find paths configuration to update</param>
        public void UpdateFilteredFindPathsConfiguration(CIMFilteredFindPathsConfiguration filteredFindPathsConfiguration)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            if (filteredFindPathsConfiguration == null)
                throw new ArgumentNullException(nameof(filteredFindPathsConfiguration));

            if (string.IsNullOrEmpty(filteredFindPathsConfiguration.Name))
                throw new ArgumentNullException(nameof(filteredFindPathsConfiguration.Name));

            var existingDef = FFPConfigHelper.GetFFPConfiguration(Project.Current, URI, 
                filteredFindPathsConfiguration.Name);
            if (existingDef == null)
                throw new InvalidOperationException($"Filtered Find Paths Configuration {filteredFindPathsConfiguration.Name} does not exist. Cannot update.");

            // Use UpdateFilteredFindPathsConfigurationOperation for undo/redo support
            var operation = new UpdateFilteredFindPathsConfigurationOperation(this.URI, filteredFindPathsConfiguration);
            this.OperationManager.Do(operation);
        }

        /// <summary>
        /// Renames an existing Filtered Find Paths Configuration in the investigation
        /// </summary>
        /// <param name="filteredFindPathsConfigurationName">Current name of the FFP configuration</param>
        /// <param name="newFilteredFindPathsConfigurationName">New name for the FFP configuration</param>
        public void RenameFilteredFindPathsConfiguration(string filteredFindPathsConfigurationName, string newFilteredFindPathsConfigurationName)
        {
            ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

            if (string.IsNullOrEmpty(filteredFindPathsConfigurationName))
                throw new ArgumentNullException(nameof(filteredFindPathsConfigurationName));

            if (string.IsNullOrEmpty(newFilteredFindPathsConfigurationName))
                throw new ArgumentNullException(nameof(newFilteredFindPathsConfigurationName));

            // Case-only renames do nothing, as with query definitions.
            if (filteredFindPathsConfigurationName.ToLowerInvariant() == newFilteredFindPathsConfigurationName.ToLowerInvariant())
                return;

            var existingDef = FFPConfigHelper.GetFFPConfiguration(Project.Current, URI, 
                filteredFindPathsConfigurationName);
            if (existingDef == null)
                throw new InvalidOperationException($"Filtered Find Paths Configuration {filteredFindPathsConfigurationName} does not exist. Cannot rename.");

            // Check if the new name already exists
            if (FFPConfigHelper.GetFFPConfiguration(Project.Current, URI, 
                    newFilteredFindPathsConfigurationName) != null)
                throw new InvalidOperationException($"Filtered Find Paths Configuration {newFilteredFindPathsConfigurationName} already exists. Cannot rename.");

            // Use RenameFilteredFindPathsConfigurationOperation for undo/redo support
            var operation = new RenameFilteredFindPathsConfigurationOperation(this.URI, 
                filteredFindPathsConfigurationName, newFilteredFindPathsConfigurationName);
            this.OperationManager.Do(operation);
        }

        /// <summary>
        /// Imports a filtered find paths configuration from a file and adds it to this investigation.
        /// </summary>
        /// <param name="filePath">Path to the filtered find paths configuration file</param>
        /// <returns>The imported <see cref="CIMFilteredFindPathsConfiguration"/>, or null if none was imported</returns>
        public async Task<CIMFilteredFindPathsConfiguration> ImportFilteredFindPathsConfiguration(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException(nameof(filePath));

            // Only existence is checked here; parsing, and any failure in it, happens in the
            // helper.
            if (!System.IO.File.Exists(filePath))
                throw new ArgumentException($"file {filePath} does not exist.");

            // A single path is passed as a one-element collection, and only the first returned
            // configuration is given back; null when nothing was imported.
            var defs = await FFPConfigHelper.ImportFFPConfigurations(Project.Current, URI, 
                [filePath]);
            if (defs.Count() > 0)
                return defs[0];
            return null;
        }

        /// <summary>
        /// Exports a single FFP configuration to a file
        /// </summary>
        /// <param name="filteredFindPathsConfiguration">The filtered find paths configuration to export</param>
        /// <param name="filePath">Output file path for the export. The file path must end with the
        /// filtered find paths configuration file extension.</param>
        /// <param name="overwrite">Whether to overwrite an existing file</param>
        /// <returns>True if the operation succeeded, false otherwise.</returns>
        public bool ExportFilteredFindPathsConfiguration(
            CIMFilteredFindPathsConfiguration filteredFindPathsConfiguration, string filePath, bool overwrite)
        {
            if (filteredFindPathsConfiguration == null)
                throw new ArgumentNullException(nameof(filteredFindPathsConfiguration));

            if (string.IsNullOrEmpty(filteredFindPathsConfiguration.Name))
                throw new ArgumentNullException(nameof(filteredFindPathsConfiguration.Name));
            
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException(nameof(filePath));

            // The name check runs before the extension check, so an invalid path fails with
            // "Invalid file path" even when the extension is right.
            if (!Utilities.IsValidName(filePath, false))
                throw new ArgumentException("Invalid file path");

            // EndsWith here is culture-sensitive and case-sensitive, so an extension in different
            // letter case is rejected.
            if (!filePath.EndsWith(KnowledgeGraphConstants.FilteredFindPathsConfigurationFileExtension))
                throw new ArgumentException($"Invalid export file path. Must end with " +
                    $"{KnowledgeGraphConstants.FilteredFindPathsConfigurationFileExtension}");

            // Exports by name, so the stored configuration with that name is written, not the
            // fields of the object passed in.
            return FFPConfigHelper.ExportFFPConfiguration(Project.Current, URI, 
                filteredFindPathsConfiguration.Name,
                filePath, overwrite);
        }
    }
}
