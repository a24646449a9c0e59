/*
 * Answers questions about a knowledge graph's data model: its entity, relationship and provenance
 * types, their properties, display properties, reserved and editor-tracking names, and geometry
 * and index support. The model is fetched from the knowledge graph service once per service URI
 * and kept in a shared, lock-guarded dictionary. Nearly every lookup goes through GetDataModel, so
 * a cached model is reused until DataModelUpdate or RefreshSchema removes its key. Most
 * synchronous methods demand the worker thread, and their Async twins wrap them in QueuedTask.Run
 * so UI code can await them. GetDataModelTypeGraph copies the whole model into plain TypeGraphInfo
 * objects, and PopulateDomainValues decides, for each shown property, whether all involved types
 * share one domain.
 */
using System;
using System.Linq;
using System.Data;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq.Expressions;
using QuaneniaSoftware.Windows.Extensions;
using DataColumn = System.Data.DataColumn;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.Core;
using Properties = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	using Resources = Properties.Resources;
	using esriGEODB = quaraRel;

	/// <summary>
	/// Apart from the sync service reference, the only state is the data model cache below, and
	/// every caller in the process shares it.
	/// </summary>
	public static class DataModelHelper
	{

		/// <summary>
		/// Filled on the first read of IKnowledgeGraphSync; as long as the service lookup yields
		/// null, each later read tries the lookup again.
		/// </summary>
		private static IKnowledgeGraphSync _knowledgeGraphSync = null;
		internal static IKnowledgeGraphSync IKnowledgeGraphSync
		{
			get
			{
				if (_knowledgeGraphSync == null)
				{
					_knowledgeGraphSync = ServiceManager.Find<IKnowledgeGraphSync>();
				}

				return _knowledgeGraphSync;
			}
		}

		// This controls the cache
		private static Dictionary<string, esriGEODB.IDEGraphDataModel> _dataModelMap =
			new Dictionary<string, esriGEODB.IDEGraphDataModel>();

		/// <summary>
		/// Guards every read and write of _dataModelMap. GetDataModel holds it across the service
		/// call on a cache miss, so concurrent first requests wait for that fetch instead of
		/// starting their own.
		/// </summary>
		private static object _dataModelMapLock = new object();

		/// <summary>
		/// Converts a knowledge graph connection to its workspace connection and defers to the
		/// overload below, which does the caching; a null connection yields null.
		/// </summary>
		internal static esriGEODB.IDEGraphDataModel GetDataModel(CIMKnowledgeGraphDataConnection dataConnection)
        {
	        if (dataConnection == null) { return null; }

			return GetDataModel(dataConnection.GetWorkspaceConnectionFromKGDataConnection());
        }

		/// <summary>
		/// Returns the model for the connection's service URI and fetches it from
		/// KnowledgeGraphService on a miss. Any exception is swallowed and yields null, including
		/// the one Dictionary raises for a null key; COM errors are traced first. Must run on the
		/// worker thread.
		/// </summary>
		internal static esriGEODB.IDEGraphDataModel GetDataModel(CIMWorkspaceConnection dataConnection)
		{
			if (dataConnection == null) { return null; }

			ThreadHelper.EnsureWorkerThread();

			try
            {
				// We need to look in the cache because we don't need to get the model twice
				// However, if we cache it, if the data model change (when the user does edits in catalog), we have to in effect throw away the cache

				string serviceUri = dataConnection.GetServiceURIFromDataConnection();

				esriGEODB.IDEGraphDataModel ret = null;

				lock(_dataModelMapLock)
				{
					// The key is the service URI, not the full connection XML, so two connections
					// to the same service share one entry. Example: a second call for an already
					// cached URI returns the stored object without a service round trip.
					if (!_dataModelMap.TryGetValue(serviceUri, out ret))
					{
						ret = KnowledgeGraphModule.KnowledgeGraphService.GetDataModel(dataConnection.ToXml());
						// Add runs only after the fetch succeeds, so a throwing fetch leaves no
						// entry and the next call retries. Whatever the fetch returns is stored
						// and reused until DataModelUpdate removes the key.
						_dataModelMap.Add(serviceUri, ret);

					}
				}

				return ret;
			}
            catch (COMException comEx)
            {
				// COMException com results does not work for JSON errors
				Trace.TraceError(comEx.Message);
            }
			catch (System.Exception)
			{

			}

			return null;
		}

		/// <summary>
		/// Asks the service to refresh its copy of the model for the current project. Returns false
		/// when there is no connection or no project, or on any exception. The local cache is left
		/// alone; RefreshSchema evicts it afterwards.
		/// </summary>
		internal static bool ForceRefresh(CIMWorkspaceConnection dataConnection)
		{
			if (dataConnection == null) { return false; }

			ThreadHelper.EnsureWorkerThread();

			try
			{
				Project p = Project.Current;

				if (p == null) { return false; }
				return KnowledgeGraphModule.KnowledgeGraphService.ForceDataModelRefresh(p.ID, dataConnection.ToXml());
			}
			catch (System.Exception)
			{
				// Nothing
				return false;
			}
		}

		/// <summary>
		/// Resolves the cached model and searches its meta entity types; null when no model is
		/// available.
		/// </summary>
		internal static esriGEODB.IDEGraphEntityType GetProvenanceType(CIMWorkspaceConnection dataConnection)
        {
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);
			if (dataModel == null) { return null; }

			return GetProvenanceType(dataModel);
        }

		/// <summary>
		/// The provenance type lives among MetaEntityTypes, not GraphEntityTypes. The first type
		/// whose role is provenance wins and the loop stops there. Names come back as objects and
		/// are cast to string, and any failure while walking them gives null.
		/// </summary>
		private static esriGEODB.IDEGraphEntityType GetProvenanceType(esriGEODB.IDEGraphDataModel dataModel)
		{
			esriGEODB.IDEGraphEntityType ret = null;

			try
			{
				esriGEODB.IDEGraphEntityTypes gets = dataModel.MetaEntityTypes;

				foreach (var enu in gets.Names)
				{
					esriGEODB.IDEGraphEntityType get = gets[enu as string];

					if (get.Role == esriGEODB.esriGraphNamedObjectTypeRole.esriGraphNamedObjectTypeProvenance)
					{
						ret = get;
						break;
					}
				}
			}
			catch
			{

			}

			return ret;
		}

		/// <summary>
		/// Nullable so that callers can tell "unknown" (no connection, no model, or an exception)
		/// apart from a real false.
		/// </summary>
		internal static bool? GetIsArcGisManaged(CIMWorkspaceConnection dataConnection)
		{
			ThreadHelper.EnsureWorkerThread();

			if (dataConnection == null) { return null; }

			try
			{
				esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);
				if (dataModel == null) { return null; }

				return dataModel.IsArcGISManaged;
			}
			catch
			{
				// Nothing
			}

			return null;
		}

		internal static esriGEODB.IDEGraphEntityType GetEntityType(string typeName, CIMKnowledgeGraphDataConnection dataConnection)
        {
			if (dataConnection == null) { return null; }
			return GetEntityType(typeName, dataConnection.GetWorkspaceConnectionFromKGDataConnection());
        }

        /// <summary>
        /// Looks the type up by exact name through the indexer; an unknown name or any other
        /// failure becomes null through the catch.
        /// </summary>
        internal static esriGEODB.IDEGraphEntityType GetEntityType(string typeName, CIMWorkspaceConnection dataConnection)
		{
			ThreadHelper.EnsureWorkerThread();

			try
            {
				esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);
				if (dataModel == null) { return null; }

				return dataModel.GraphEntityTypes[typeName];
			}
			catch
            {
				return null;
			}
		}

		/// <summary>
		/// Scans relationship types for the one with the document role and returns its name, or
		/// null if there is none. Each name is resolved through GetRelationshipType, so every step
		/// fetches the model again through the cache rather than reusing dataModel.
		/// </summary>
		internal static string GetHasDocumentTypeName(CIMWorkspaceConnection dataConnection)
        {
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);
			if (dataModel == null) { return null; }

			foreach (var enu in dataModel.GraphRelationshipTypes.Names)
            {
				esriGEODB.IDEGraphRelationshipType rt = GetRelationshipType(enu.ToString(), dataConnection);

				if (rt.Role == esriGEODB.esriGraphNamedObjectTypeRole.esriGraphNamedObjectTypeDocument)
                {
					return rt.Name;
                }
            }
			return null;
		}

		/// <summary>
		/// Runs the scan through QueuedTask.Run, because the synchronous method insists on the
		/// worker thread.
		/// </summary>
		internal static Task<string> GetHasDocumentTypeNameAsync(CIMWorkspaceConnection dataConnection)
		{
			return QueuedTask.Run(() =>
			{
				return GetHasDocumentTypeName(dataConnection);
			});
		}

		/// <summary>
		/// Same scan as above, over entity types: the first entity type with the document role
		/// supplies the name, and lookups that return null are skipped.
		/// </summary>
		internal static string GetDocumentTypeName(CIMWorkspaceConnection dataConnection)
        {
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);
			if (dataModel == null) { return null; }

			foreach (var enu in dataModel.GraphEntityTypes.Names)
			{
				esriGEODB.IDEGraphEntityType get = GetEntityType(enu.ToString(), dataConnection);

				if ((get != null) && (get.Role == esriGEODB.esriGraphNamedObjectTypeRole.esriGraphNamedObjectTypeDocument))
				{
					return get.Name;
				}
			}
			return null;
		}

		internal static Task<bool> IsDocumentsSupportedAsync(CIMWorkspaceConnection dataConnection)
        {
			return QueuedTask.Run(() =>
			{
				return IsDocumentsSupported(dataConnection);
			});
		}

		/// <summary>
		/// Documents count as supported only when both a document entity type and a document
		/// relationship type exist; if either is missing the result is false. Both checks call
		/// GetDataModel, which is served from the cache after the first call.
		/// </summary>
		internal static bool IsDocumentsSupported(CIMWorkspaceConnection dataConnection)
        {
			ThreadHelper.EnsureWorkerThread();
			return (!string.IsNullOrEmpty(GetDocumentTypeName(dataConnection)) &&
				!string.IsNullOrEmpty(GetHasDocumentTypeName(dataConnection)));
        }


		internal static Task<List<Tuple<string, string>>> GetProvenanceSourceTypeValueBehaviourPairsAsync(CIMWorkspaceConnection dataConnection)
		{
			return QueuedTask.Run(() =>
			{
				return GetProvenanceSourceTypeValueBehaviourPairs(dataConnection);
			});
		}

		/// <summary>
		/// Flattens the provenance source type values into (value, behavior) string pairs, in the
		/// model's order. Returns null for a null connection, a missing model or a missing
		/// collection, and an empty list when the collection has no items. There is no explicit
		/// thread check here, but GetDataModel performs one.
		/// </summary>
		internal static List<Tuple<string, string>> GetProvenanceSourceTypeValueBehaviourPairs(CIMWorkspaceConnection dataConnection)
		{
			if (dataConnection == null) { return null; }

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);

			if ((dataModel == null) || (dataModel.ProvenanceSourceTypeValues == null))
				return null;

			int numberOfSourceTypeValues = dataModel.ProvenanceSourceTypeValues.Count;

			List<Tuple<string, string>> ret = new List<Tuple<string, string>>();

			for (int i = 0; i < numberOfSourceTypeValues; i++)
			{
				esriGEODB.IDEGraphSourceTypeValueBehavior sourceInfo = dataModel.ProvenanceSourceTypeValues[i];
				// Both members are turned into text with ToString, so enum or boxed values arrive
				// in their string form.
				ret.Add(new Tuple<string, string>(sourceInfo.Value.ToString(), sourceInfo.Behavior.ToString()));
			}

			return ret;
		}

		internal static Task<string> GetProvenanceTypeNameAsync(CIMWorkspaceConnection dataConnection)
		{
			return QueuedTask.Run(() =>
			{
				return GetProvenanceTypeName(dataConnection);
			});
		}

		/// <summary>
		/// The null-conditional yields null when no provenance type exists instead of throwing.
		/// </summary>
		internal static string GetProvenanceTypeName(CIMWorkspaceConnection dataConnection)
        {
			ThreadHelper.EnsureWorkerThread();

			return GetProvenanceType(dataConnection)?.Name;
		}


		internal static Task<string> GetDocumentTypeNameAsync(CIMWorkspaceConnection dataConnection)
		{
			return QueuedTask.Run(() =>
			{
				return GetDocumentTypeName(dataConnection);
			});
		}

		

		internal static esriGEODB.IDEGraphRelationshipType GetRelationshipType(string typeName, CIMKnowledgeGraphDataConnection dataConnection)
		{
			if (dataConnection == null) { return null; }
			return GetRelationshipType(typeName, dataConnection.GetWorkspaceConnectionFromKGDataConnection());
        }

		/// <summary>
		/// Same as GetEntityType, but against GraphRelationshipTypes; any failure becomes null.
		/// </summary>
		internal static esriGEODB.IDEGraphRelationshipType GetRelationshipType(string typeName,
			CIMWorkspaceConnection dataConnection)
        {
			ThreadHelper.EnsureWorkerThread();

			try
			{
                esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);
                if (dataModel == null) { return null; }

                return dataModel.GraphRelationshipTypes[typeName];
            }
			catch
			{
				return null;
			}
        }


        /// <summary>
        /// Get provenance properties - entity types only
        /// </summary>
        /// <param name="dataConnection">The connection.</param>
        /// <returns>list of properties</returns>
        internal static List<esriGEODB.IGraphProperty> GetProvenancePropertiesNameAndType(CIMKnowledgeGraphDataConnection dataConnection)
		{
			if (dataConnection == null) { return null; }
			return GetProvenancePropertiesNameAndType(dataConnection.GetWorkspaceConnectionFromKGDataConnection());
		}

		internal static Task<List<esriGEODB.IGraphProperty>> GetProvenancePropertiesNameAndTypeAsync(CIMWorkspaceConnection dataConnection)
		{
			return QueuedTask.Run(() =>
			{
				return GetProvenancePropertiesNameAndType(dataConnection);
			});
		}

		/// <summary>
		/// Get provenance properties - entity types only
		/// </summary>
		/// <param name="dataConnection">The connection.</param>
		/// <returns>list of properties</returns>
		internal static List<esriGEODB.IGraphProperty> GetProvenancePropertiesNameAndType(CIMWorkspaceConnection dataConnection)
		{
			// Never null: with no provenance type the null Properties reach PropertiesToList,
			// which turns them into an empty list.
			ThreadHelper.EnsureWorkerThread();

			return PropertiesToList(GetProvenanceType(dataConnection)?.Properties);
		}

		/// <summary>
		/// Gets edit property names for 
		/// </summary>
		/// <param name="name">Name of the Entity (NamedObject Type.)</param>
		/// <param name="dataConnection">The connection.</param>
		/// <returns>list of properties</returns>
		internal static List<esriGEODB.IGraphProperty> GetEntityPropertiesNameAndType(string name, CIMKnowledgeGraphDataConnection dataConnection)
		{
			if (dataConnection == null) { return null; }
			
			return GetEntityPropertiesNameAndType(name, dataConnection.GetWorkspaceConnectionFromKGDataConnection(), false);
		}

		/// <summary>
		/// Projects the property list to names. Returns null only when the connection is null, and
		/// an empty list when the lookup fails.
		/// </summary>
		internal static List<string> GetEntityPropertiesNames(string name, CIMWorkspaceConnection dataConnection, bool checkForProvenance = false)
		{
			if (dataConnection == null) { return null; }

			var listProps = GetEntityPropertiesNameAndType(name, dataConnection.GetWorkspaceConnectionFromKGDataConnection(), checkForProvenance);
			return listProps?.Select(x => x.Name)?.ToList() ?? new List<string>();
		}

		internal static List<string> GetRelationshipPropertiesNames(string name, CIMWorkspaceConnection dataConnection)
		{
			if (dataConnection == null) { return null; }

			var listProps = GetRelationshipPropertiesNameAndType(name, dataConnection.GetWorkspaceConnectionFromKGDataConnection());
			return listProps?.Select(x => x.Name)?.ToList() ?? new List<string>();
		}

		/// <summary>
		/// Gets edit property names for 
		/// </summary>
		/// <param name="name">Name of the Entity (NamedObject Type.)</param>
		/// <param name="dataConnection">The connection.</param>
		/// <returns>list of properties</returns>
		internal static List<esriGEODB.IGraphProperty> GetEntityPropertiesNameAndType(string name,
			CIMWorkspaceConnection dataConnection, bool checkForProvenance = false)
		{
			// With checkForProvenance, the name is first compared against the provenance type
			// name, whose properties live in MetaEntityTypes; all other names use
			// GraphEntityTypes. A missing model or any lookup failure gives an empty list rather
			// than null.
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);
			esriGEODB.IGraphProperties properties = null;

			if (dataModel != null)
			{
				try
				{
					if (!checkForProvenance)
						properties = dataModel.GraphEntityTypes[name].Properties;
					else
					{
                        // Asked only on the provenance path. The provenance type name is looked up
                        // only when the service reports support; otherwise it stays empty, and for
                        // any non-empty name the comparison below falls through to
                        // GraphEntityTypes.
                        bool supportsProvenance = KnowledgeGraphModule.KGService_GetSupportsProvenance_IgnoreExceptions(dataConnection.ToXml());
						string provenanceTypeName = string.Empty;

						if (supportsProvenance)
							provenanceTypeName = GetProvenanceTypeName(dataConnection);

						if (string.Equals(provenanceTypeName, name))
						{
							// Provenances are stored in the Meta data
							properties = dataModel.MetaEntityTypes[name].Properties;
						}
						else
						{
							properties = dataModel.GraphEntityTypes[name].Properties;
						}
					}
				}
				catch
				{
					// Nothing
				}
			}

			return PropertiesToList(properties);
		}

		/// <summary>
		/// Gets edit property names for 
		/// </summary>
		/// <param name="name">Name of the Relationship (NamedObject Type.)</param>
		/// <param name="dataConnection">The connection.</param>
		/// <returns>list of properties</returns>
		internal static List<esriGEODB.IGraphProperty> GetRelationshipPropertiesNameAndType(string name, CIMKnowledgeGraphDataConnection dataConnection)
		{
			if (dataConnection == null) { return null; }
			return GetRelationshipPropertiesNameAndType(name, dataConnection.GetWorkspaceConnectionFromKGDataConnection());
		}

		internal static List<esriGEODB.IGraphProperty> GetRelationshipPropertiesNameAndType(string name,
			CIMWorkspaceConnection dataConnection)
		{
			// Unlike the entity variant, a missing model returns null here; a failed type lookup
			// still returns an empty list through PropertiesToList.
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);

			if (dataModel == null) { return null; }

			esriGEODB.IGraphProperties properties = null;

			try
            {
				properties = dataModel.GraphRelationshipTypes[name].Properties;
			}
			catch
			{
				// Fail, return null
			}

			return PropertiesToList(properties);
		}

		/// <summary>
		/// Converts an IGraphProperties to a List of IGraphProperty. The return value will never be null but can be an empty list.
		/// </summary>
		/// <param name="gprops">An IGraphProperties object</param>
		/// <returns>List of IGraphProperty objects</returns>
		private static List<esriGEODB.IGraphProperty> PropertiesToList(esriGEODB.IGraphProperties gprops)
		{
			// Copies by index from 0 to PropertyCount minus one; a null input counts as 0
			// properties and so gives an empty list.
			List<esriGEODB.IGraphProperty> props = new List<esriGEODB.IGraphProperty>();

			int len = gprops?.PropertyCount ?? 0;

			for (int i = 0; i < len; i++)
			{
				esriGEODB.IGraphProperty prop = gprops[i];
				props.Add(prop);
			}

			return props;
		}

		/// <summary>
		/// Returns the first property in EntityType that is set to visible by default.
		/// </summary>
		/// <param name="dataConnection">CIMWorkspace connection to search in.</param>
		/// <param name="type">NamedObject type name</param>
		/// <returns></returns>
		internal static Task<string> GetRelationshipDisplayPropertyAsync(CIMWorkspaceConnection dataConnection, string type)
		{
			return QueuedTask.Run(() =>
			{
				return GetRelationshipDisplayProperty(dataConnection, type);
			});
		}

		/// <summary>
		/// Returns the first property in EntityType that is set to visible by default.
		/// </summary>
		/// <param name="dataConnection">CIMWorkspace connection to search in.</param>
		/// <param name="type">NamedObject type name</param>
		/// <returns></returns>
		internal static string GetRelationshipDisplayProperty(CIMWorkspaceConnection dataConnection, string type)
		{
			// Picks a display property among the relationship type's properties, using the global
			// ID property name as the fallback candidate. An unknown type or any exception gives
			// null.
			ThreadHelper.EnsureWorkerThread();

			try
			{
				esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);
				if (dataModel == null) { return null; }

				// Any exception raised while resolving the type or reading its properties lands in
				// the catch below and yields null.
				return GetDisplayProperty(dataModel?.GraphRelationshipTypes?[type]?.Properties, dataModel?.GlobalIDPropertyName);
			}
			catch
			{
				// Nothing
			}

			return null;
		}

		/// <summary>
		/// Returns the first property in EntityType that is set to visible by default
		/// </summary>
		/// <param name="dataConnection">CIMWorkspace connection to search in.</param>
		/// <param name="type">NamedObject type name</param>
		/// <returns></returns>
		internal static Task<string> GetEntityDisplayPropertyAsync(CIMWorkspaceConnection dataConnection, string type)
		{
			return QueuedTask.Run(() =>
			{
				return GetEntityDisplayProperty(dataConnection, type);
			});
		}

		/// <summary>
		/// Returns the first property in EntityType that is set to visible by default
		/// </summary>
		/// <param name="dataConnection">CIMWorkspace connection to search in.</param>
		/// <param name="type">NamedObject type name</param>
		/// <returns></returns>
		internal static string GetEntityDisplayProperty(CIMWorkspaceConnection dataConnection, string type)
		{
			// Provenance types are not in GraphEntityTypes, so a name equal to the provenance type
			// name goes to GetProvenanceDisplayPropertyName. Every other name goes through
			// GetDisplayProperty, with the global ID name as the fallback candidate.
			ThreadHelper.EnsureWorkerThread();

			try
			{
				esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);
				if (dataModel == null) { return null; }

				// Equals is called on type, so a null type throws here, and the catch turns that
				// into null.
				if (type.Equals(GetProvenanceTypeName(dataConnection)))
				{
					// A bit of a hack here as the Provenance has no GetEntityProperties function
					return GetProvenanceDisplayPropertyName(dataConnection);
				}
				
				return GetDisplayProperty(dataModel?.GraphEntityTypes?[type]?.Properties, dataModel?.GlobalIDPropertyName);
			}
			catch
			{
				// Nothing
			}

			return null;
		}

		/// <summary>
		/// Batch form for a model the caller already holds. It returns one result per input name,
		/// in input order, so element i belongs to types[i]. Any exception discards the partial
		/// list and returns null.
		/// </summary>
		internal static List<string> GetEntitiesDisplayProperties(esriGEODB.IDEGraphDataModel dataModel, List<string> types)
		{
			ThreadHelper.EnsureWorkerThread();

			try
			{
				List<string> ret = new List<string>();

				foreach (var type in types)
				{
					// GetProvenanceType runs again for each name; when there is no provenance
					// type, the null name never equals a non-null type.
					if (type.Equals(GetProvenanceType(dataModel)?.Name))
                    {
						// A bit of a hack here as the Provenance has no GetEntityProperties function
						ret.Add(GetProvenanceDisplayPropertyName(dataModel));
						continue;
					}

					ret.Add(GetDisplayProperty(dataModel?.GraphEntityTypes?[type]?.Properties,
						dataModel?.GlobalIDPropertyName));
				}

				return ret;
			}
			catch
			{
				// Nothing
			}

			return null;
		}


		/// <summary>
		/// Resolves the cached model and delegates; returns null when there is none.
		/// </summary>
		private static string GetProvenanceDisplayPropertyName(CIMWorkspaceConnection dataConnection)
        {
			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);

			if (dataModel == null) { return null; }

			return GetProvenanceDisplayPropertyName(dataModel);

		}

		/// <summary>
		/// Picks a display property for the provenance type from its meta entity properties,
		/// offering the SourceName role property as fallback. The choice is kept only when it
		/// equals the fallback name resource, ignoring case; any other outcome is replaced by the
		/// SourceName role property. Example: if the pick is a string property with some other
		/// name, the SourceName property name is returned instead.
		/// </summary>
		private static string GetProvenanceDisplayPropertyName(esriGEODB.IDEGraphDataModel dataModel)
		{
			string provenanceName = GetProvenanceType(dataModel)?.Name;
			if (string.IsNullOrEmpty(provenanceName)) { return null; }

			// Resolved up front because it serves both as the fallback candidate and as the usual
			// return value.
			string fallbackProp = GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceName, dataModel);

            // A bit of a hack here as the Provenance has no GetEntityProperties function
            // MetaEntityTypes are provenance types, not GraphEntityTypes
            string displayProp = GetDisplayProperty(dataModel?.MetaEntityTypes?[provenanceName]?.Properties, fallbackProp);

			// if the fallback name is the default then return the props return else return what is in the meta database
			//
			if (string.Compare(displayProp, Properties.Resources.DataModel_Fallback_Name, true) == 0)
			{
				return displayProp;
			}
			
			// This overrides the databases setting, which is looking for a string value
			return GetProvenancePropertyName(ProvenancePropertyNameEnum.SourceName, dataModel);

		}

        /// <summary>
        /// Works in two passes. In the first, only default-visible, non-geometry properties are
        /// candidates; if none qualify, every property, geometry included, becomes a candidate.
        /// Example: shape (geometry, visible) and title (string, hidden) yield nothing in pass one,
        /// so pass two offers both and GetFallbackDisplayProperty picks title as the first string.
        /// gprops must not be null; an empty collection gives null.
        /// </summary>
        private static string GetDisplayProperty(esriGEODB.IGraphProperties gprops, string fallbackPropertyName)
		{
			int len = gprops.PropertyCount;

			List<DMPropWrapper> propList = new List<DMPropWrapper>();


			for (int i = 0; i < len; i++)
			{
				esriGEODB.IGraphProperty gp = gprops[i];
				if (gp.DefaultVisibility)
				{
					if (gp.Type != esriGEODB.esriFieldType.esriFieldTypeGeometry)
						propList.Add(new DMPropWrapper(gp));
				}
			}

			if (0 < propList.Count)
			{
				return GetFallbackDisplayProperty(propList, fallbackPropertyName);
			}

			for (int i = 0; i < len; i++)
			{
				propList.Add(new DMPropWrapper(gprops[i]));
			}

			return GetFallbackDisplayProperty(propList, fallbackPropertyName);
		}

        /// <summary>
        /// Plain name and type pair that GetFallbackDisplayProperty searches. A null graph property
        /// gives a null name and the small-integer type.
        /// </summary>
        internal class DMPropWrapper
		{
			public DMPropWrapper(esriGEODB.IGraphProperty gp) : this(gp?.Name, gp?.Type ?? esriGEODB.esriFieldType.esriFieldTypeSmallInteger)
			{
				// Do nothing
			}

			public DMPropWrapper(string name, esriGEODB.esriFieldType ft)
			{
				Name = name;
				Type = ft;

			}
			public string Name { get; set; }
			public esriGEODB.esriFieldType Type { get; set; }
		}

        /// <summary>Returns the list of reserved IGraphProperty names in the DataModel.</summary>
        internal static List<string> GetReservedPropertyNames(CIMWorkspaceConnection dataConnection)
        {
			// The global ID and object ID names are always added, even when empty. The four editor
			// tracking names follow, each only when set, so the list holds two to six entries in
			// that order.
			ThreadHelper.EnsureWorkerThread();

            esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);

			if (dataModel == null) { return null; }

			var list = new List<string>
			{
				dataModel.GlobalIDPropertyName,
				dataModel.OIDPropertyName
			};

			var etInfo = dataModel.EditorTrackingInfo;
			if (etInfo != null)
			{
				var etSchema = etInfo.EditorTrackingSchema;
				if (etSchema != null)
				{
					var creatorProp = etSchema.CreatorProperty;
					if (!string.IsNullOrEmpty(creatorProp))
						list.Add(creatorProp);

					var createDateProp = etSchema.CreateDateProperty;
					if (!string.IsNullOrEmpty(createDateProp))
						list.Add(createDateProp);

					var editorProp = etSchema.EditorProperty;
					if (!string.IsNullOrEmpty(editorProp))
						list.Add(editorProp);

					var editDateProp = etSchema.EditDateProperty;
					if (!string.IsNullOrEmpty(editDateProp))
						list.Add(editDateProp);
				}

			}

			return list;
		}

		/// <summary>Returns the list of reserved id IGraphProperty names in the DataModel.</summary>
		internal static List<string> GetReservedIdPropertyNames(CIMWorkspaceConnection dataConnection)
		{
			// Same as GetReservedPropertyNames without the editor tracking names: global ID first,
			// object ID second.
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);

			if (dataModel == null) { return null; }

			var list = new List<string>
			{
				dataModel.GlobalIDPropertyName,
				dataModel.OIDPropertyName
			};

			return list;
		}

		/// <summary>
		/// The field type is fixed to GlobalID rather than read from the model; the result is null
		/// only when no model is available.
		/// </summary>
		internal static (string, esriGEODB.esriFieldType)? GetGlobalIdPropertyInfo(CIMWorkspaceConnection dataConnection)
		{
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);

			if (dataModel == null) { return null; }

			return (dataModel.GlobalIDPropertyName, esriGEODB.esriFieldType.esriFieldTypeGlobalID);
		}

		/// <summary>
		/// The field type is fixed to OID; the result is null only when no model is available.
		/// </summary>
		internal static (string, esriGEODB.esriFieldType)? GetOIDPropertyInfo(CIMWorkspaceConnection dataConnection)
		{
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);

			if (dataModel == null) { return null; }

			return (dataModel.OIDPropertyName, esriGEODB.esriFieldType.esriFieldTypeOID);
		}

		/// <summary>
		///  Editor tracking creator property
		/// </summary>
		/// <returns></returns>
		internal static (string, esriGEODB.esriFieldType, string)? GetEditorTrackingCreatorPropertyInfo(CIMWorkspaceConnection dataConnection)
		{
			// Returns (name, String, alias) for the creator property. Null when the model, the
			// tracking info or the schema is missing, or when the name is empty. The alias is
			// passed through as read, and may be null or empty.
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);

			if (dataModel == null) { return null; }

			var etInfo = dataModel.EditorTrackingInfo;
			if (etInfo != null)
			{
				var etSchema = etInfo.EditorTrackingSchema;
				if (etSchema != null)
				{
					var creatorPropAlias = etSchema.CreatorPropertyAlias;
					var creatorProp = etSchema.CreatorProperty;
					if (!string.IsNullOrEmpty(creatorProp))
						return (creatorProp, esriGEODB.esriFieldType.esriFieldTypeString, creatorPropAlias);
				}

			}

			return null;
		}

		/// <summary>
		///  Editor tracking CreateDate property
		/// </summary>
		/// <returns></returns>
		internal static (string, esriGEODB.esriFieldType, string)? GetEditorTrackingCreateDatePropertyInfo(CIMWorkspaceConnection dataConnection)
		{
			// Same pattern as the creator lookup, with the field type fixed to Date.
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);

			if (dataModel == null) { return null; }

			var etInfo = dataModel.EditorTrackingInfo;
			if (etInfo != null)
			{
				var etSchema = etInfo.EditorTrackingSchema;
				if (etSchema != null)
				{
					var createDatePropAlias = etSchema.CreateDatePropertyAlias;
					var createDateProp = etSchema.CreateDateProperty;
					if (!string.IsNullOrEmpty(createDateProp))
						return (createDateProp, esriGEODB.esriFieldType.esriFieldTypeDate, createDatePropAlias);
				}

			}

			return null;
		}

		/// <summary>
		///  Editor tracking Editor property
		/// </summary>
		/// <returns></returns>
		internal static (string, esriGEODB.esriFieldType, string)? GetEditorTrackingEditorPropertyInfo(CIMWorkspaceConnection dataConnection)
		{
			// Same pattern as the creator lookup for the editor property, with a fixed String
			// type.
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);

			if (dataModel == null) { return null; }


			var etInfo = dataModel.EditorTrackingInfo;
			if (etInfo != null)
			{
				var etSchema = etInfo.EditorTrackingSchema;
				if (etSchema != null)
				{
					var editorPropAlias = etSchema.EditorPropertyAlias;
					var editorProp = etSchema.EditorProperty;
					if (!string.IsNullOrEmpty(editorProp))
						return (editorProp, esriGEODB.esriFieldType.esriFieldTypeString, editorPropAlias);
				}

			}

			return null;
		}

		/// <summary>
		///  Editor tracking EditDate property
		/// </summary>
		/// <returns></returns>
		internal static (string, esriGEODB.esriFieldType, string)? GetEditorTrackingEditDatePropertyInfo(CIMWorkspaceConnection dataConnection)
		{
			// Same pattern for the edit date property, with a fixed Date type.
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);

			if (dataModel == null) { return null; }

			var etInfo = dataModel.EditorTrackingInfo;
			if (etInfo != null)
			{
				var etSchema = etInfo.EditorTrackingSchema;
				if (etSchema != null)
				{
					var editDatePropAlias = etSchema.EditDatePropertyAlias;
					var editDateProp = etSchema.EditDateProperty;
					if (!string.IsNullOrEmpty(editDateProp))
						return (editDateProp, esriGEODB.esriFieldType.esriFieldTypeDate, editDatePropAlias);
				}

			}

			return null;
		}


		/// <summary>
		/// Helper function to find a fallback display property based on looking for a named property.
		/// </summary>
		/// <param name="propList">List of properties to find.</param>
		/// <returns></returns>
		internal static string GetFallbackDisplayProperty(List<DMPropWrapper> propList, string fallbackPropertyName)
		{
			// Checks in priority order, each step taking the first match in list order: the exact
			// fallback name resource, ignoring case; a string property whose name contains the
			// partial name resource; any string property; the property equal to
			// fallbackPropertyName; finally the first entry. Example: [oid (OID), label (String)],
			// with no resource matches, returns label at the third step. An empty list returns
			// null.
			if (propList == null) { return null; }

			// Name
			DMPropWrapper gp = propList.Find((DMPropWrapper gprop) => { return string.Compare(gprop.Name, Resources.DataModel_Fallback_Name, true) == 0; });
			if (gp != null) { return gp.Name; }

			// string and contains the partial name
			gp = propList.Find((DMPropWrapper gprop) =>
				(0 <= gprop.Name.IndexOf(Resources.DataModel_Fallback_PartialName, StringComparison.CurrentCultureIgnoreCase)) && (gprop.Type == esriGEODB.esriFieldType.esriFieldTypeString));
			if (gp != null) { return gp.Name; }

			// string
			gp = propList.Find((DMPropWrapper gprop) => (gprop.Type == esriGEODB.esriFieldType.esriFieldTypeString));
			if (gp != null) { return gp.Name; }

			// id
			gp = propList.Find((DMPropWrapper gprop) => (fallbackPropertyName == gprop.Name));
			if (gp != null) { return gp.Name; }

			// Anything else
			return propList.FirstOrDefault()?.Name;
		}

		/// <summary>Determines whether a DataModel is strict</summary>
		/// <remarks>If this is false then users can create new properties when issuing a Query
		/// that references previously non-existing properties. These newly created properties
		/// are not saved to the database.</remarks>
		internal static bool IsDataModelStrict(CIMKnowledgeGraphDataConnection dataConnection)
		{
			// A null connection counts as strict.
			if (dataConnection == null) return true;

			return IsDataModelStrict(dataConnection.GetWorkspaceConnectionFromKGDataConnection());
		}

		/// <summary>Determines whether a DataModel is strict</summary>
		/// <remarks>If this is false then users can create new properties when issuing a Query
		/// that references previously non-existing properties. These newly created properties
		/// are not saved to the database.</remarks>
		internal static Task<bool> IsDataModelStrictAsync(CIMWorkspaceConnection dataConnection)
        {
			return QueuedTask.Run(() =>
			{
				return IsDataModelStrict(dataConnection);
			});
		}

		/// <summary>Determines whether a DataModel is strict</summary>
		/// <remarks>If this is false then users can create new properties when issuing a Query
		/// that references previously non-existing properties. These newly created properties
		/// are not saved to the database.</remarks>
		internal static bool IsDataModelStrict(CIMWorkspaceConnection dataConnection)
        {
			// A model that cannot be read also reports strict, so callers fall back to not
			// creating ad hoc properties.
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);

			if (dataModel == null) { return true; }

			return dataModel.IsStrict;
		}

		/// <summary>
		/// Get the named object Type names... this is a convenience function as
		/// this is used in various places to populate the JPS
		/// </summary>
		/// <param name="dataConnection">The URI.</param>
		/// <returns>Two string arrays</returns>
		internal static (string[], string[]) GetDataModelNamedObjectTypeNames(CIMWorkspaceConnection dataConnection)
        {
			// Names are cast straight to string[]. When there is no model, both arrays are null
			// together.
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);

			if (dataModel == null) { return (null, null); }

			string[] entityTypeNames = (string[])dataModel.GraphEntityTypes.Names;
			string[] relationshipTypeNames = (string[])dataModel.GraphRelationshipTypes.Names;

			return (entityTypeNames, relationshipTypeNames);
		}

		/// <summary>
		/// Entity names come first, then relationship names. Example: entities [A, B] and
		/// relationships [R] give [A, B, R]. If only one array exists it is returned as it is, and
		/// with neither the result is null.
		/// </summary>
		internal static string[] GetAllDataModelNamedObjectTypeNames(CIMWorkspaceConnection dataConnection)
		{
			(var dmEntityTypes, var dmRelType) = GetDataModelNamedObjectTypeNames(dataConnection);

			if ((dmEntityTypes != null) && (dmRelType != null))
			{
				return dmEntityTypes.Concat(dmRelType).ToArray();
			}

			if (dmEntityTypes != null) { return dmEntityTypes; }
			return dmRelType;
		}

		/// <summary>
		/// This is called by the JPS when new strings are entered into the textbox
		/// </summary>
		/// <param name="dataConnection">The URI.</param>
		/// <param name="typeName">Name of the type, we just return false if we can't look this up</param>
		/// <returns></returns>
		internal static bool IsValidEntity(CIMWorkspaceConnection dataConnection, string typeName)
        {
			// Checks only entity type names, with ordinal, case-sensitive matching; a relationship
			// type name or a missing model gives false.
			if (dataConnection == null) { return false; }
			string[] entityTypeNames = GetDataModelNamedObjectTypeNames(dataConnection).Item1;

			if (entityTypeNames == null) { return false; }

			return entityTypeNames.Contains(typeName);
		}

		internal static string[] GetDataModelEntityTypeNames(CIMKnowledgeGraphDataConnection dataConnection)
		{
			if (dataConnection == null) { return null; }

			return GetDataModelEntityTypeNames(dataConnection.GetWorkspaceConnectionFromKGDataConnection());
		}

		/// <summary>
		/// Takes only the entity half of the name pair; null when no model exists.
		/// </summary>
		internal static string[] GetDataModelEntityTypeNames(CIMWorkspaceConnection dataConnection)
        {
			(string[], string[]) names = GetDataModelNamedObjectTypeNames(dataConnection);

			return names.Item1;
        }

		internal static string[] GetDataModelRelationshipTypeNames(CIMKnowledgeGraphDataConnection dataConnection)
        {
			if (dataConnection == null) { return null; }
			
			return GetDataModelRelationshipTypeNames(dataConnection.GetWorkspaceConnectionFromKGDataConnection());
        }

		/// <summary>
		/// Takes only the relationship half of the name pair; null when no model exists.
		/// </summary>
		internal static string[] GetDataModelRelationshipTypeNames(CIMWorkspaceConnection dataConnection)
		{
			(string[], string[]) names = GetDataModelNamedObjectTypeNames(dataConnection);

			return names.Item2;
		}

		internal static Task<string[]> GetDataModelEntityTypeNamesAsync(CIMWorkspaceConnection dataConnection)
		{
			return QueuedTask.Run(() =>
			{
				return GetDataModelEntityTypeNames(dataConnection);
			});
		}

		internal static Task<string[]> GetDataModelRelationshipTypeNamesAsync(CIMWorkspaceConnection dataConnection)
		{
			return QueuedTask.Run(() =>
			{
				return GetDataModelRelationshipTypeNames(dataConnection);
			});
		}

		/// <summary>
		/// Classifies a type as a feature class when any of its properties is geometry, and as a
		/// table otherwise. Entity types are searched first, so a name defined as both kinds is
		/// classified by its entity definition. A name found in neither also reports a table, and a
		/// missing model returns the enum's zero value.
		/// </summary>
		internal static esriDatasetType GetDataSetType(CIMWorkspaceConnection dataConnection, string type)
		{
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);

			if (dataModel == null) { return 0; }

			bool found = false;

			foreach (var et in dataModel.GraphEntityTypes.Names)
			{
				string etype = et as string;
				if ((etype != null) && (etype == type))
				{
					found = true;
					break;
				}
			}


			if (found)
			{
				for (int i = 0; i < dataModel.GraphEntityTypes[type].Properties.PropertyCount; i++)
				{
					if (dataModel.GraphEntityTypes[type].Properties[i].Type == esriGEODB.esriFieldType.esriFieldTypeGeometry)
					{
						return esriDatasetType.esriDTFeatureClass;
					}
				}

				return esriDatasetType.esriDTTable;
			}

			// Reached only when the name is not an entity type, so found is still false here.
			foreach (var enu in dataModel.GraphRelationshipTypes.Names)
            {
				string etype = enu as string;
                if ((etype != null) && (etype == type))
                {
                    found = true;
                    break;
                }
            }

            if (found)
            {
				for (int i = 0; i < dataModel.GraphRelationshipTypes[type].Properties.PropertyCount; i++)
				{
					if (dataModel.GraphRelationshipTypes[type].Properties[i].Type == esriGEODB.esriFieldType.esriFieldTypeGeometry)
					{
						return esriDatasetType.esriDTFeatureClass;
					}
				}

				return esriDatasetType.esriDTTable;
			}

			return esriDatasetType.esriDTTable;
        }

		/// <summary>
		/// Only evicts, on the queued worker thread; the service's own copy is untouched.
		/// </summary>
		internal static Task DataModelUpdateAsync(CIMWorkspaceConnection workspaceConnection)
		{
			return QueuedTask.Run(() => DataModelUpdate(workspaceConnection));
		}

		/// <summary>
		/// Reads the connection's schema again: the service refreshes its data model and the cached
		/// copy is dropped, so the next GetDataModel fetches the new one. On the worker thread.
		/// </summary>
		internal static KnowledgeGraphModule.RefreshResult RefreshSchema(string dataConnectionXML)
		{
			ThreadHelper.EnsureWorkerThread();

			// Blank XML, XML that yields no connection, and a refresh the service rejects are all
			// reported as unexpected errors, and in those cases the cache keeps its entry.
			var workspaceConnection = string.IsNullOrEmpty(dataConnectionXML) ? null : XmlUtil.FromXml<CIMWorkspaceConnection>(dataConnectionXML);
			if (workspaceConnection == null || !ForceRefresh(workspaceConnection))
				return KnowledgeGraphModule.RefreshResult.UnexpectedError;
			// Evicting after the successful refresh makes the next GetDataModel pull the refreshed
			// model instead of reusing the cached one.
			DataModelUpdate(workspaceConnection);
			return KnowledgeGraphModule.RefreshResult.RefreshSucceded;
		}

		/// <summary>
		/// Clears/updates the cached DataModel.
		/// </summary>
		/// <param name="workspaceConnectionString">The workspace connection</param>
		private static void DataModelUpdate(CIMWorkspaceConnection workspaceConnectionString)
		{
			// Get what the key would be in the map
			string serviceUri = workspaceConnectionString.GetServiceURIFromDataConnection();

			// Remove on an absent key just returns false, so evicting a service that was never
			// cached has no effect.
			lock (_dataModelMapLock)
            {
				_dataModelMap.Remove(serviceUri);
			}
		}

		/// <summary>
		/// Finds a property by name within an entity type via FindProperty; a negative index means
		/// it is absent and gives null. There is no catch here, so an exception for an unknown type
		/// name reaches the caller.
		/// </summary>
		internal static esriGEODB.IGraphProperty GetEntityTypeProperty(string entityType, string propertyName, CIMWorkspaceConnection dataConnection)
		{
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);
			if (dataModel == null) { return null; }


			int index = dataModel.GraphEntityTypes[entityType].Properties.FindProperty(propertyName);

			if (index >= 0)
			{
				return dataModel.GraphEntityTypes[entityType].Properties[index];
			}

			return null;
		}

		/// <summary>
		/// Relationship counterpart of GetEntityTypeProperty, with the same negative-index rule and
		/// no catch.
		/// </summary>
		internal static esriGEODB.IGraphProperty GetRelationshipTypeProperty(string relationshipType, string propertyName, CIMWorkspaceConnection dataConnection)
		{
			ThreadHelper.EnsureWorkerThread();

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);
			if (dataModel == null) { return null; }

			int index = dataModel.GraphRelationshipTypes[relationshipType].Properties.FindProperty(propertyName);

			if (index >= 0)
			{
				return dataModel.GraphRelationshipTypes[relationshipType].Properties[index];
			}

			return null;
		}

		internal static Task<string> GetObjectIdPropertyNameAsync(CIMWorkspaceConnection dataConnection)
        {
			return QueuedTask.Run(() =>
			{
				return GetObjectIdPropertyName(dataConnection);
			});
        }

		/// <summary>
		/// Returns an empty string, not null, when the connection or the model is missing.
		/// </summary>
		internal static string GetObjectIdPropertyName(CIMWorkspaceConnection dataConnection)
		{
			ThreadHelper.EnsureWorkerThread();

			if (dataConnection == null) { return string.Empty; }

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);
			if (dataModel == null) { return string.Empty; }

			return dataModel.OIDPropertyName;
		}

		internal static Task<string> GetIdPropertyNameAsync(CIMWorkspaceConnection dataConnection)
        {
			return QueuedTask.Run(() =>
			{
				return GetIdPropertyName(dataConnection);
			});
        }

		/// <summary>
		/// Returns the global ID property name, or an empty string when nothing can be read.
		/// </summary>
		internal static string GetIdPropertyName(CIMWorkspaceConnection dataConnection)
		{
			ThreadHelper.EnsureWorkerThread();

			if (dataConnection == null) { return string.Empty; }

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);
			if (dataModel == null) { return string.Empty; }

			return dataModel.GlobalIDPropertyName;
		}

		internal static Task<string> GetProvenancePropertyNameAsync(CIMWorkspaceConnection dataConnection,
			ProvenancePropertyNameEnum provenancePropertyNameEnum)
        {
			return QueuedTask.Run(() =>
			{
				return GetProvenancePropertyName(dataConnection, provenancePropertyNameEnum);
			});
        }

		/// <summary>
		/// Resolves the model and delegates; a null connection, a missing model or any failure ends
		/// as an empty string.
		/// </summary>
		internal static string GetProvenancePropertyName(CIMWorkspaceConnection dataConnection,
			ProvenancePropertyNameEnum provenancePropertyNameEnum)
		{
			ThreadHelper.EnsureWorkerThread();
			try
			{
				if (dataConnection == null) { return string.Empty; }

				esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);
				if (dataModel == null) { return string.Empty; }

				return GetProvenancePropertyName(provenancePropertyNameEnum, dataModel);
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// InstanceId and GlobalID map straight to the model's OID and global ID names. Every other
		/// value maps to a property role, and the first provenance property holding that role is
		/// returned. Example: SourceName maps to the provenance source name role, and the name of
		/// the first property with that role comes back. No match, no provenance type or an
		/// exception gives an empty string.
		/// </summary>
		private static string GetProvenancePropertyName(ProvenancePropertyNameEnum provenancePropertyNameEnum, esriGEODB.IDEGraphDataModel dataModel)
		{
			try
			{
				if (provenancePropertyNameEnum == ProvenancePropertyNameEnum.InstanceId)
				{
					// The OIDPropertyName is actually the InstanceID prop
					return dataModel.OIDPropertyName;
				}

				if (provenancePropertyNameEnum == ProvenancePropertyNameEnum.GlobalID)
					return dataModel.GlobalIDPropertyName;

                // The provenance entity type is stored in the meta entity types
                esriGEODB.IDEGraphEntityType et = GetProvenanceType(dataModel);
				if (et == null) { return string.Empty; }

				// GlobalID has no case in convertProvenanceEnum, but the early return above means
				// it never reaches this call.
				esriGEODB.esriGraphPropertyRole role = convertProvenanceEnum(provenancePropertyNameEnum);

				var properties = et.Properties;

				// Get the property with the matching role
				for (int i = 0; i < properties.PropertyCount; i++)
				{
					esriGEODB.IGraphProperty entityProperty = properties[i];

					if (entityProperty.Role == role)
					{
						return entityProperty.Name;
					}
				}
			}
			catch
            {
				// Nothing
            }

			return string.Empty;
		}

		/// <summary>
		/// Finds the first entity type with the document role, then the first of its properties
		/// whose role matches documentPropertyEnum. Returns an empty string when there is no
		/// connection, model, document type or matching property; exceptions are not caught here.
		/// </summary>
		internal static string GetDocumentPropertyName(CIMWorkspaceConnection dataConnection,
			DocumentPropertyEnum documentPropertyEnum)
		{
			ThreadHelper.EnsureWorkerThread();

			if (dataConnection == null) { return string.Empty; }

			esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);
			if (dataModel == null) { return string.Empty; }

			esriGEODB.IDEGraphEntityType et = null;

			foreach (var enu in dataModel.GraphEntityTypes.Names)
			{
				esriGEODB.IDEGraphEntityType get = dataModel.GraphEntityTypes[enu.ToString()];

				if (get.Role == esriGEODB.esriGraphNamedObjectTypeRole.esriGraphNamedObjectTypeDocument)
				{
					et = get;
					break;
				}
			}

			if (et==null) { return string.Empty; }

			esriGEODB.esriGraphPropertyRole role = convertDocumentEnum(documentPropertyEnum);

			var properties = et.Properties;

			// Get the property with the matching role
			for (int i = 0; i < properties.PropertyCount; i++)
			{
				esriGEODB.IGraphProperty entityProperty = properties[i];

				if (entityProperty.Role == role)
				{
					return entityProperty.Name;
				}
			}


			return string.Empty;
		}

		/// <summary>
		/// One-to-one mapping onto provenance property roles; values without a case, GlobalID among
		/// them, yield the unspecified role.
		/// </summary>
		internal static esriGEODB.esriGraphPropertyRole convertProvenanceEnum(ProvenancePropertyNameEnum provenancePropertyNameEnum)
        {
			switch(provenancePropertyNameEnum)
            {
				case ProvenancePropertyNameEnum.InstanceId:
                    return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleProvenanceInstanceId;
				case ProvenancePropertyNameEnum.SourceType:
					return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleProvenanceSourceType;
				case ProvenancePropertyNameEnum.SourceName:
					return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleProvenanceSourceName;
				case ProvenancePropertyNameEnum.Source:
					return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleProvenanceSource;
				case ProvenancePropertyNameEnum.Comment:
					return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleProvenanceComment;
				case ProvenancePropertyNameEnum.TypeName:
					return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleProvenanceTypeName;
				case ProvenancePropertyNameEnum.PropertyName:
					return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleProvenancePropertyName;
			}

			return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleUnspecified;
		}

		/// <summary>
		/// Same shape for document properties: nine explicit cases, and anything else gives the
		/// unspecified role.
		/// </summary>
		internal static esriGEODB.esriGraphPropertyRole convertDocumentEnum(DocumentPropertyEnum documentPropertyEnum)
        {
			switch (documentPropertyEnum)
            {
				case DocumentPropertyEnum.ContentType:
					return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleDocumentContentType;
				case DocumentPropertyEnum.FileExtension:
					return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleDocumentFileExtension;
				case DocumentPropertyEnum.Keywords:
					return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleDocumentKeywords;
				case DocumentPropertyEnum.Metadata:
					return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleDocumentMetadata;
				case DocumentPropertyEnum.Name:
					return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleDocumentName;
				case DocumentPropertyEnum.Text:
					return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleDocumentText;
				case DocumentPropertyEnum.Title:
					return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleDocumentTitle;
				case DocumentPropertyEnum.Url:
					return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleDocumentUrl;
				case DocumentPropertyEnum.Geometry:
					return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleDocumentGeometry;
            }

			return esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleUnspecified;
		}

		/// <summary>
		/// Gets uniform unique identifier or return null if none exists
		/// </summary>
		/// <param name="dataConnection">the connection to check.</param>
		/// <returns></returns>
		internal static string GetUniformUniqueIdentifierName(CIMKnowledgeGraphDataConnection dataConnection)
		{
			if (dataConnection == null) { return null; }
			return GetUniformUniqueIdentifierName(dataConnection.GetWorkspaceConnectionFromKGDataConnection());
        }

		/// <summary>
		/// Gets uniform unique identifier or return null if none exists
		/// </summary>
		/// <param name="dataConnection">the connection to check.</param>
		/// <returns></returns>
		internal static string GetUniformUniqueIdentifierName(CIMWorkspaceConnection dataConnection)
		{
			// Returns a name only when the model's identifier info is a uniform identifier; other
			// identifier kinds, a missing model or an exception give null.
			ThreadHelper.EnsureWorkerThread();

			try
			{
				esriGEODB.IDEGraphDataModel dataModel = GetDataModel(dataConnection);
				if (dataModel == null) { return null; }

				if (dataModel.IdentifierInfo is esriGEODB.IDEGraphUniformIdentifier uniformIdentifier)
				{
						return uniformIdentifier.IdentifierName;
				}
			}
			catch
			{
				// ignored
			}

			return null;
		}

        /// <summary>
        /// Get all the data model type data out of the esriGEODB data model and into a nice simple
        /// C# object. This is required because some of these objects are stored on the display thread
        /// </summary>
        /// <param name="dataConnection">Data connection to use, this uses IDs so uses the esri data model</param>
        /// <returns></returns>
        internal static DataModelling.TypeGraphInfo GetDataModelTypeGraph(ArcGIS.Core.CIM.CIMWorkspaceConnection dataConnection)
		{
			// Null when no model is available. Entity types are copied before relationship types
			// because relationship endpoints are resolved by looking up entries already copied
			// into ret.EntityTypes.
			DataModelling.TypeGraphInfo ret = null;

			ThreadHelper.EnsureWorkerThread();
			esriGEODB.IDEGraphDataModel geoDataModel = GetDataModel(dataConnection);

			if (geoDataModel != null)
			{
				// Fetched once and handed to every TypePropertyInfo instead of being looked up
				// again for each property.
				List<string> reservedPropertyNames = GetReservedPropertyNames(dataConnection);
				List<SupportedMitaDorType> supportedGeometryTypes = GetSupportedGeometryTypes(dataConnection);

				ret = new TypeGraphInfo();
				foreach (string name in geoDataModel.GraphEntityTypes.Names.OfType<string>())
				{
					esriGEODB.IDEGraphEntityType getEntityType = geoDataModel.GraphEntityTypes[name];

					var entityTypeInfo = new EntityTypeInfo
					{
						Name = name,
						IsSystemMaintained = getEntityType.Role != esriGEODB.esriGraphNamedObjectTypeRole.esriGraphNamedObjectTypeRegular
					};

					// Needed for the index check below: for document types, a fixed set of
					// reserved index names also counts as system indexes.
					bool isDocumentType = getEntityType.Role == esriGEODB.esriGraphNamedObjectTypeRole.esriGraphNamedObjectTypeDocument;

					#region Copy indexes

					var numberIndexes = getEntityType.Indexes.IndexCount;
					if (numberIndexes > 0)
					{
						for (int j = 0; j < numberIndexes; j++)
						{
							var fieldNameList = new List<string>();
							var index = getEntityType.Indexes[j];
							var numberFields = index.Fields.FieldCount;
							if (numberFields > 0)
							{
								for (int k = 0; k < numberFields; k++)
								{
									var field = index.Fields[k];
									fieldNameList.Add(field.Name);
								}
							}

							// Know what Document type index names are reserved... but will still assume an index starting with a reserved prefix is a reserved index.
							// Then didn't want to use index.IsSystemMaintained as it returns true for text indexes created by the service
							bool isSysIndex = (
								(KnowledgeGraphConstants.ReservedPropertyNamePrefix.Any(prefix => index.Name.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase))) ||
								(isDocumentType && KnowledgeGraphConstants.ReservedDocumentTypeIndexNames.Contains(index.Name,StringComparer.CurrentCultureIgnoreCase))
							);

							var typeIndexInfo = new TypeIndexInfo
							{
								Name = index.Name,
								IsUnique = index.IsUnique,
								IsAscending = index.IsAscending,
								Fields = fieldNameList,
								Parent = entityTypeInfo,
                                IsSystemMaintained = isSysIndex,
								IsModified = false
							};

							entityTypeInfo.Indexes.Add(typeIndexInfo);
						}
					}

					#endregion

					#region Copy Properties

					// A property counts as system maintained when the model says so, when it is
					// geometry, or when it has any role other than regular; that flag decides
					// which CanEdit flags are granted below.
					var numberProperties = getEntityType.Properties.PropertyCount;
					if (numberProperties > 0)
					{
						for (int k = 0; k < numberProperties; k++)
						{
							var esriGraphProperty = getEntityType.Properties[k];

							// FieldType here and GeometryType below are direct casts of the
							// model's enum values, so the supported enums rely on sharing the same
							// underlying numbers.
							var typePropertyInfo = new TypePropertyInfo(reservedPropertyNames, supportedGeometryTypes)
							{
								Name = esriGraphProperty.Name,
								FieldType = (SupportedEsriFieldType) esriGraphProperty.Type,
								IsSystemMaintained = (esriGraphProperty.IsSystemMaintained ||
								                     (esriGraphProperty.Type == esriGEODB.esriFieldType.esriFieldTypeGeometry) ||
								                      esriGraphProperty.Role != esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleRegular),
								Parent = entityTypeInfo,
								AliasName = esriGraphProperty.AliasName,
								IsNullable = esriGraphProperty.IsNullable,
								DefaultVisibility = esriGraphProperty.DefaultVisibility,
								Editable = esriGraphProperty.Editable,
							};

							var defaultValue = esriGraphProperty.DefaultValue;
							// A TimestampOffset default arrives as ITimestampOffset and becomes a
							// DateTimeOffset built from its OLE Automation timestamp and its
							// offset in minutes. Example: an offset of -300 minutes gives
							// UTC-05:00. Every other field type keeps its raw default.
							if (typePropertyInfo.FieldType == SupportedEsriFieldType.TimestampOffset)
							{
								// Have to convert this, to make WPF happy
								if (defaultValue is braroZo.ITimestampOffset tsOffset)
								{
									defaultValue = new DateTimeOffset(DateTime.FromOADate(tsOffset.TimeStamp), TimeSpan.FromMinutes(tsOffset.GetOffsetInMinutes()));
								}
							}

							typePropertyInfo.DefaultValue = defaultValue;

							// Only regular, non-geometry properties get their alias, visibility,
							// editability and default value opened for editing; nullability stays
							// locked in both branches.
							if (!typePropertyInfo.IsSystemMaintained)
							{
								typePropertyInfo.CanEditAliasName = true;
								typePropertyInfo.CanEditDefaultVisibility = true;
								typePropertyInfo.CanEditNullability = false; // Was true, but caused too much confusion where turned on and off for existing properties
								typePropertyInfo.CanEditEditability = true;
								typePropertyInfo.CanEditDefaultValue = true;
							}
							else
							{
								// System maintained, but you can still default the values for Provenance/Document types
								typePropertyInfo.CanEditDefaultValue = Utilities.HasGraphPropertyDocumentRole(esriGraphProperty.Role);
							}

							// The geometry type is copied only when a geometry definition exists;
							// other properties keep the default GeometryType.
							if (esriGraphProperty.GeometryDef != null)
							{
								typePropertyInfo.GeometryType = (SupportedMitaDorType)esriGraphProperty.GeometryDef.GeometryType;
							}

							// Cleared after all the assignments, so that the fresh copy starts out
							// unmodified.
							typePropertyInfo.IsModified = false;
							entityTypeInfo.Properties.Add(typePropertyInfo);
						}
					}

					#endregion

					entityTypeInfo.IsModified = false;
					ret.EntityTypes.Add(entityTypeInfo);
				}

				#region Copy RelationshipType Collections

				// Indexes, properties and endpoints go into temporary lists first, because their
				// parent, the RelationshipTypeGroupInfo, is created only after all three are
				// gathered.
				foreach (string name in geoDataModel.GraphRelationshipTypes.Names.OfType<string>())
				{
					esriGEODB.IDEGraphRelationshipType getRelationshipType = geoDataModel.GraphRelationshipTypes[name];

					// Build temporary lists that we then assign to the RelationshipCollection
					var indexCollection = new List<TypeIndexInfo>();
					#region Copy indexes

					var numberIndexes = getRelationshipType.Indexes.IndexCount;
					if (numberIndexes > 0)
					{
						for (int j = 0; j < numberIndexes; j++)
						{
							var fieldNameList = new List<string>();
							var index = getRelationshipType.Indexes[j];
							var numberFields = index.Fields.FieldCount;
							if (numberFields > 0)
							{
								for (int k = 0; k < numberFields; k++)
								{
									var field = index.Fields[k];
									fieldNameList.Add(field.Name);
								}
							}

							// Relationship indexes use only the reserved-prefix test; the reserved
							// document index names apply only to entity types.
							var typeIndexInfo = new TypeIndexInfo
							{
								Name = index.Name,
								IsUnique = index.IsUnique,
								IsAscending = index.IsAscending,
								Fields = fieldNameList,
								IsSystemMaintained = KnowledgeGraphConstants.ReservedPropertyNamePrefix.Any(prefix => index.Name.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase)),
								IsModified = false
							};

							indexCollection.Add(typeIndexInfo);
						}
					}


					#endregion

					#region Copy Relationship Properties into temp list

					var propertyCollection = new List<TypePropertyInfo>();
					var numberProperties = getRelationshipType.Properties.PropertyCount;
					if (numberProperties > 0)
					{
						for (int k = 0; k < numberProperties; k++)
						{
							var esriGraphProperty = getRelationshipType.Properties[k];

							// Same copy as for entity properties, except that Parent is assigned
							// once the group exists and no GeometryType is read.
							var typePropertyInfo = new TypePropertyInfo(reservedPropertyNames, supportedGeometryTypes)
							{
								Name = esriGraphProperty.Name,
								FieldType = (SupportedEsriFieldType) esriGraphProperty.Type,
								IsSystemMaintained = (esriGraphProperty.IsSystemMaintained 
								                      || (esriGraphProperty.Type == esriGEODB.esriFieldType.esriFieldTypeGeometry 
								                      || esriGraphProperty.Role != esriGEODB.esriGraphPropertyRole.esriGraphPropertyRoleRegular)),
								AliasName = esriGraphProperty.AliasName,
								IsNullable = esriGraphProperty.IsNullable,
								DefaultVisibility = esriGraphProperty.DefaultVisibility,
								Editable = esriGraphProperty.Editable
							};

							var defaultValue = esriGraphProperty.DefaultValue;
							if (typePropertyInfo.FieldType == SupportedEsriFieldType.TimestampOffset)
							{
								// Have to convert this, to make WPF happy
								if (defaultValue is braroZo.ITimestampOffset tsOffset)
								{
									defaultValue = new DateTimeOffset(DateTime.FromOADate(tsOffset.TimeStamp), TimeSpan.FromMinutes(tsOffset.GetOffsetInMinutes()));
								}
							}

							typePropertyInfo.DefaultValue = defaultValue;

							if (!typePropertyInfo.IsSystemMaintained)
							{
								typePropertyInfo.CanEditAliasName = true;
								typePropertyInfo.CanEditDefaultVisibility = true;
								typePropertyInfo.CanEditNullability = false;
								typePropertyInfo.CanEditEditability = true;
								typePropertyInfo.CanEditDefaultValue = true;
							}
							else
							{
								// System maintained, but you can still default the values for Provenance/Document types
								typePropertyInfo.CanEditDefaultValue = Utilities.HasGraphPropertyDocumentRole(esriGraphProperty.Role);
							}

							typePropertyInfo.IsModified = false;
							propertyCollection.Add(typePropertyInfo);
						}
					}


					#endregion

					#region Copy RelationshipTypes

					var relTypeCollection = new List<RelationshipTypeInfo>();
					// Each endpoint becomes one RelationshipTypeInfo that carries the group's
					// name. Origin and destination are matched by name against the entity types
					// copied above; an endpoint naming an unknown type gets a null reference and
					// Guid.Empty as its id.
					var numberEndPoints = getRelationshipType.EndPoints.Count;
					if (numberEndPoints > 0)
					{
						for (int endPointIndex = 0; endPointIndex < numberEndPoints; endPointIndex++)
						{
							var endpoint = getRelationshipType.EndPoints[endPointIndex];

							var originEntityType = ret.EntityTypes.FirstOrDefault(et => et.Name == endpoint.OriginEntityType);
							var destinationEntityType = ret.EntityTypes.FirstOrDefault(et => et.Name == endpoint.DestinationEntityType);

							var relTypeInfo = new RelationshipTypeInfo
							{
								// The list view with have two levels. This first level is the EntityTypesCollection
								// This second level will be under the IndexCollection and will be called a RelationshipType
								Name = name,
								OriginEntityTypeId = originEntityType?.Id ?? Guid.Empty,
								OriginEntityType = originEntityType,
								DestinationEntityTypeId = destinationEntityType?.Id ?? Guid.Empty,
								DestinationEntityType = destinationEntityType,
								IsObserved = true
							};

							relTypeCollection.Add(relTypeInfo);
						}
					}

					#endregion

					// Parents are assigned before the lists are appended, so every index and
					// property points at this group.
					var relTypeGroup= new RelationshipTypeGroupInfo(name);
					relTypeGroup.AddRelationships(relTypeCollection);
					foreach(var indexInfo in indexCollection) { indexInfo.Parent = relTypeGroup; }
					relTypeGroup.Indexes.AddRange(indexCollection);
					// The group is system maintained when the relationship type's role is anything
					// other than regular.
					relTypeGroup.IsSystemMaintained = getRelationshipType.Role != esriGEODB.esriGraphNamedObjectTypeRole.esriGraphNamedObjectTypeRegular;
					foreach(var propInfo in propertyCollection) { propInfo.Parent = relTypeGroup;}
					relTypeGroup.Properties.AddRange(propertyCollection);

					relTypeGroup.IsModified = false;

					ret.RelationshipTypeGroups.Add(relTypeGroup);
					
				}

				#endregion
			}

			return ret;
		}

		/// <summary>
		/// Runs the geometry lookup on the queued worker thread and awaits it.
		/// </summary>
		internal static async Task<string> GetGeometryTypeAsync(string key, CIMWorkspaceConnection dataConnection)
        {
			return await QueuedTask.Run(() =>
			{
				return GetGeometryType(key, dataConnection);
			});
        }

		/// <summary>
		/// Returns the geometry description of the entity type's first geometry property; null for
		/// an unknown type or a type without geometry.
		/// </summary>
		private static string GetGeometryType(string key, CIMWorkspaceConnection dataConnection)
		{
			ThreadHelper.EnsureWorkerThread();
			
			var entityType = GetEntityType(key, dataConnection);
			if (entityType == null) { return null; }

			for (int i = 0; i < entityType.Properties.PropertyCount; i++)
            {
				var prop = entityType.Properties[i];
				
				if (prop.Type == esriGEODB.esriFieldType.esriFieldTypeGeometry)
                {
					return Utilities.GetGeometryString(prop)?.ToString();
				}
            }

			return null;
		}

		internal static async Task<List<SupportedMitaDorType>> GetSupportedGeometryTypesAsync(CIMWorkspaceConnection dataConnection)
		{
			return await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
			{
				return GetSupportedGeometryTypes(dataConnection);
			});
		}

		/// <summary>
		/// Never returns null: a null connection or any service failure gives an empty list, and
		/// the errors are traced.
		/// </summary>
		private static List<SupportedMitaDorType> GetSupportedGeometryTypes(CIMWorkspaceConnection dataConnection)
		{
			List<SupportedMitaDorType> result = new List<SupportedMitaDorType>();

			if (dataConnection != null)
			{
				ThreadHelper.EnsureWorkerThread();

				try
				{
					mitaDorType[] geometryTypeArray = null;
					bool geometryTypeIsEnabled = false, supportsZ = false;
					KnowledgeGraphModule.KnowledgeGraphService.GetSupportedGeometryTypesAndCapabilities(dataConnection.ToXml(), ref geometryTypeArray, ref geometryTypeIsEnabled, ref supportsZ);

					// Each element is cast to SupportedMitaDorType, which relies on the two enums
					// sharing underlying values.
					geometryTypeArray.ForEach((gt) => { result.Add((SupportedMitaDorType)gt); });
				}
				catch (COMException comEx)
				{
					// COMException com results does not work for JSON errors
					Trace.TraceError(comEx.Message);
				}
				catch (System.Exception ex)
				{
					Trace.TraceError(ex.Message);
				}
			}

			return result;
		}

		internal static async Task<SupportedIndexInfo> GetSupportedIndexInfoAsync(CIMWorkspaceConnection dataConnection)
		{
			return await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
			{
				return GetSupportedIndexInfo(dataConnection);
			});
		}

		/// <summary>
		/// Returns default(SupportedIndexInfo) when the connection is null or the service call
		/// fails; otherwise the service fills the value through the ref parameter.
		/// </summary>
		internal static SupportedIndexInfo GetSupportedIndexInfo(CIMWorkspaceConnection dataConnection)
		{
			SupportedIndexInfo sii = default(SupportedIndexInfo);

			if (dataConnection != null)
			{
				ThreadHelper.EnsureWorkerThread();

				try
				{
					KnowledgeGraphModule.KnowledgeGraphService.GetSupportedIndexInfo(dataConnection.ToXml(), ref sii);
				}
				catch (COMException comEx)
				{
					// COMException com results does not work for JSON errors
					Trace.TraceError(comEx.Message);
				}
				catch (System.Exception ex)
				{
					Trace.TraceError(ex.Message);
				}
			}

			return sii;
		}

		/// <summary>
		/// For each shown property, compares the domain that every listed entity type, and then
		/// every relationship type, assigns to it. If all agree, the shared domain, when there is
		/// one, is applied together with the code-description flag. Any disagreement marks the
		/// property as having different domains and makes it read-only. A null listToShow does
		/// nothing.
		/// </summary>
		internal static void PopulateDomainValues(List<string> entities, List<string> relationships, List<InstanceProperty> listToShow, QueryResultsManager qrm, bool showDomainCodeDescription)
		{
			if (listToShow == null)
			{
				return;
			}

			foreach (InstanceProperty ip in listToShow)
			{
				// Set default value to be false
				ip.IsDifferentDomains = false;
				
				bool canPopulateDomainValues = true;
				DomainDataHolder aggregatedDomain = null;

				// Shared by the entity and relationship loops, so the first type overall seeds the
				// aggregate and every later type is compared with it. Example: entities A and B
				// share a coded domain but relationship R has none; R's null differs from the
				// aggregate, so the property is disabled.
				bool first = true;

                if (entities != null)
                {
					foreach (string entity in entities)
					{
						if (!AggregateTypeDomain(qrm, ip, ref canPopulateDomainValues, ref aggregatedDomain, ref first, entity))
						{
							break;
						}
					}

					if (!canPopulateDomainValues)
					{
						// Set to true and disable it
						ip.IsDifferentDomains = true;
						ip.IsEditable = false;
						continue;
					}
				}

                if (relationships != null)
                {
					foreach (string relationship in relationships)
					{
						if (!AggregateTypeDomain(qrm, ip, ref canPopulateDomainValues, ref aggregatedDomain, ref first, relationship))
						{
							break;
						}
					}


					if (!canPopulateDomainValues)
					{
						// Set to true and disable it
						ip.IsDifferentDomains = true;
						ip.IsEditable = false;
						continue;
					}
				}

				// When no listed type defines a domain, aggregatedDomain stays null and the
				// property's domain is left as it was.
				if (canPopulateDomainValues)
				{
					if (aggregatedDomain != null)
					{
						// If it is a range domain then we are done here... set its datatype
						ip.InitializeDomain(aggregatedDomain);
						ip.ShowDomainCodeDescription = showDomainCodeDescription;
					}
				}
				else
				{
					// Set to true and disable it
					ip.IsDifferentDomains = true;
					ip.IsEditable = false;
				}

			}
		}

		/// <summary>
		/// The ref parameters carry state between calls for one property. The first call stores
		/// that type's domain for ip.Name as the aggregate, even if it is null; later calls compare
		/// their domain with it. Returns false to stop the caller's loop once a mismatch is found
		/// now or was found earlier.
		/// </summary>
		internal static bool AggregateTypeDomain(QueryResultsManager qrm, InstanceProperty ip, ref bool canPopulateDomainValues, ref DomainDataHolder aggregatedDomain,
			ref bool first, string entity)
		{
			if (!canPopulateDomainValues)
			{
				return false;
			}

			// Domain information comes from the results manager's domain helper and is keyed by
			// property name; a property absent from the map yields null.
			Dictionary<string, DomainDataHolder> domainInformation = qrm.DomainHelper.GetDomainInformation(entity);
			DomainDataHolder domain = domainInformation.GetValueOrDefault(ip.Name);
			if (first)
			{
				aggregatedDomain = domain;
				first = false;
			}
			else
			{
				DomainDataHolder otherDomain = domainInformation.GetValueOrDefault(ip.Name);
				if (!CompareDomains(aggregatedDomain, otherDomain))
				{
					canPopulateDomainValues = false;
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Equal when both are null, or when the data type and domain name match and, for coded
		/// domains, the coded values match pairwise in the same order by value and description, or,
		/// for range domains, the minimum and maximum match. A domain that is neither coded nor
		/// range is equal once type and name match. Example: [1:A, 2:B] and [2:B, 1:A] differ
		/// because order counts.
		/// </summary>
		private static bool CompareDomains(DomainDataHolder aggregatedDomain, DomainDataHolder domain)
		{
			if (aggregatedDomain == null && domain == null)
			{
				return true;
			}
			if ((aggregatedDomain == null && domain != null) || (aggregatedDomain != null && domain == null))
			{
				return false;
			}

			if (aggregatedDomain.DomainDataType != domain.DomainDataType)
			{
				return false;
			}

			if (aggregatedDomain.DomainName != domain.DomainName)
			{
				return false;
			}

			if (aggregatedDomain.HasCodedValueDomain)
			{
				if (!domain.HasCodedValueDomain)
				{
					return false;
				}

				if (aggregatedDomain.CodedValues.Count != domain.CodedValues.Count)
				{
					return false;
				}

				for (int i = 0; i < aggregatedDomain.CodedValues.Count; i++)
				{
					if (!aggregatedDomain.CodedValues[i].Value.Equals(domain.CodedValues[i].Value) ||
					    !aggregatedDomain.CodedValues[i].Description.Equals(domain.CodedValues[i].Description))
					{
						return false;
					}
				}
			}
			else if (aggregatedDomain.HasRangeDomain)
			{
				if (!domain.HasRangeDomain)
				{
					return false;
				}

				if (aggregatedDomain.Maximum != domain.Maximum || aggregatedDomain.Minimum != domain.Minimum)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Collects default values for TimestampOffset properties only, keyed by property name; a
		/// later property with the same name overwrites the earlier entry. The reads run inside
		/// QueuedTask.Run, and the dictionary is returned only after that task completes. dmProps
		/// must not be null.
		/// </summary>
		internal static async Task<Dictionary<string, object>> GetProvenancePropertiesTimestampDefaultValuesAsync(List<esriGEODB.IGraphProperty> dmProps)
		{
			Dictionary<string, object> returnValue = new Dictionary<string, object>();

			await QueuedTask.Run(() =>
			{
				foreach (esriGEODB.IGraphProperty p in dmProps.Where(x => x.Type == esriGEODB.esriFieldType.esriFieldTypeTimestampOffset))
				{
					//Value returned is ITimestampOffset so need to return get the C# value
					if (p.Type == esriGEODB.esriFieldType.esriFieldTypeTimestampOffset)
					{
						if (p.DefaultValue is braroZo.ITimestampOffset tsOffset)
						{
							// Have to convert this, to make WPF happy
							returnValue[p.Name] = new DateTimeOffset(DateTime.FromOADate(tsOffset.TimeStamp),
								TimeSpan.FromMinutes(tsOffset.GetOffsetInMinutes()));
							continue;
						}
					}

					// Reached when a timestamp default is not an ITimestampOffset, for example
					// when it is null, so the raw value is stored.
					returnValue[p.Name] = p.DefaultValue;
				}
			});

			return returnValue;
		}
	}
}
