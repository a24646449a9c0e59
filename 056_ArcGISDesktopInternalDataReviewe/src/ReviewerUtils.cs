/*
 * Static helpers for the Data Reviewer extension that turn map members (layers and standalone
 * tables) into data connections, workspace connections, tables, geometry facts, LRS metadata and
 * relationship-class lists, and that query the active map and the project's reviewer sessions.
 * Most data lookups follow one path: GetDataConnectionFromSource reads the member's CIM data
 * connection, GetPrimaryConnection unwraps joins and event layers, and the result is serialized to
 * XML and passed to DataReviewerModule.MapMemberDataSourceService. Calls that reach that service
 * or dataset definitions run inside QueuedTask.Run, and GetTableImpl throws when not already on
 * that worker thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using System.Collections.ObjectModel;
using ServiceContracts;
using System.Diagnostics;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Core.Events;
using System.Runtime.CompilerServices;
using ArcGIS.Core;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
	/// <summary>
	/// Shared state lives only in DataReviewerModule and the lazily built symbol fields at the end;
	/// every method reads that module state or its arguments and keeps nothing between calls.
	/// </summary>
	internal static class ReviewerUtils
	{
		/// <summary>The query builder expression's clauses name a field of a type the checks cannot read (see the attribute rules' check).</summary>
		internal static bool InputFilterHasInvalidFieldType(this Mapping.Controls.QueryBuilder.QueryBuilderExpression expression, bool supportsFieldTypes32 = false) =>
			Mapping.DesignView.AttributeRules.ReviewerUtils.InputFilterHasInvalidFieldType(expression, supportsFieldTypes32);

		/// <summary>
		/// Overload that forwards to the attribute-rules helper and also returns, through
		/// fieldName, the field that made the filter invalid.
		/// </summary>
		internal static bool InputFilterHasInvalidFieldType(this Mapping.Controls.QueryBuilder.QueryBuilderExpression expression, out string fieldName) =>
			Mapping.DesignView.AttributeRules.ReviewerUtils.InputFilterHasInvalidFieldType(expression, out fieldName);

		internal static void ClearQueryBuilderExpressionErrors(this Mapping.Controls.QueryBuilder.QueryBuilderExpression expression) => expression.Errors.Clear();

		/// <summary>
		/// Prefers the portal sign-on identity: when the sign-on model reports a signed-in user,
		/// that username is returned; otherwise the operating-system account name from
		/// Environment.UserName is used.
		/// </summary>
		internal static async Task<string> GetUserName()
		{
			var signOnModel = DataReviewerModule.InternalCoreModule.GetSignOn();
			if (await signOnModel.GetIsSignedInAsync("", true))
			{
				string userName = await signOnModel.GetSignedOnUsernameAsync("");
				return userName;
			}

			return Environment.UserName;
		}

		/// <summary>
		/// A null source gives an empty collection rather than null, so callers can bind the result
		/// directly.
		/// </summary>
		internal static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
		{
			if (source == null)
				return new ObservableCollection<T>();

			return new ObservableCollection<T>(source);
		}

		#region Geoprocessing and IReviewerDataModelSource methods

		/// <summary>
		/// Unwraps the member's connection to its primary source before asking the service for a
		/// workspace, so a joined or event layer reports the workspace of its base table. Any
		/// exception, including the one thrown by GetWorkspaceConnectionFromDataConnectionAsync, is
		/// traced and turned into null.
		/// </summary>
		internal static async Task<CIMWorkspaceConnection> GetWorkspaceConnectionFromSource(MapMember sourceItem)
		{
			try
			{
				CIMDataConnection connection = GetDataConnectionFromSource(sourceItem);
				if (connection != null)
				{
					CIMDataConnection primaryconnection = ReviewerUtils.GetPrimaryConnection(connection);
					return await ReviewerUtils.GetWorkspaceConnectionFromDataConnectionAsync(primaryconnection);
				}
				return null;
			}
			catch
			{
				Trace.Write("GetWorkspaceConnectionFromSource:: Unable to get Workspace");
				return null;
			}
		}

		/// <summary>
		/// Only layers and standalone tables yield a connection; raster layers deliberately give
		/// null without a trace message, and any other member type is traced as unknown and also
		/// gives null.
		/// </summary>
		internal static CIMDataConnection GetDataConnectionFromSource(this MapMember sourceItem)
		{
			try
			{
				if (sourceItem is Layer layer)
				{
					var dataConnection = ((IInternalMapMember)layer).DataConnection;
					return dataConnection;
				}
				if (sourceItem is StandaloneTable standaloneTable)
				{
					var dataConnection = ((IInternalMapMember)standaloneTable).DataConnection;
					return dataConnection;
				}

				if (sourceItem is BasicRasterLayer)
				{
					return null;
				}

				Trace.Write("GetDataConnectionFromSource:  Unknown Source Item in GetDataConnectionFromSource");
				return null;
			}
			catch
			{
				Trace.Write("GetDataConnectionFromSource:: Unable to get DataConnection");
				return null;
			}
		}

		/// <summary>
		/// Recurses through wrapper connections until it reaches the table that holds the data. For
		/// example, a relate-query table built on an XY event table first steps to the event
		/// table's connection and then to its own source. In-memory, in-memory dataset and
		/// CIMGADataConnection sources have no primary workspace, so null is returned for them.
		/// </summary>
		internal static CIMDataConnection GetPrimaryConnection(CIMDataConnection connection)
		{
			if (connection is CIMRelQueryTableDataConnection relQueryTable)
				return GetPrimaryConnection(relQueryTable.SourceTable);

			if (connection is CIMXYEventDataConnection xyEvent)
				return GetPrimaryConnection(xyEvent.XYEventTableDataConnection);

			if (connection is CIMRouteEventDataConnection routeEvent)
				return GetPrimaryConnection(routeEvent.RouteFeatureClass);

			if (connection is CIMInMemoryWorkspaceDataConnection)
				return null;

			if (connection is CIMInMemoryDatasetDataConnection)
				return null;

			if (connection is CIMGADataConnection)
				return null;

			return connection;
		}
		#endregion
		#region Workspace Connection

		/// <summary>
		/// The connection is serialized to CIM XML, the service answers with workspace-connection
		/// XML, and that is deserialized back. An empty or null answer gives null, and a
		/// COMException from the service becomes a plain Exception.
		/// </summary>
		internal static Task<CIMWorkspaceConnection> GetWorkspaceConnectionFromDataConnectionAsync(CIMDataConnection dataConnection)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					string xmlDataConnection = CartoXSerializer.SerializeObject(dataConnection);
					string sWorkspaceConnection = DataReviewerModule.MapMemberDataSourceService.GetWorkspaceConnection(xmlDataConnection);
					if (string.IsNullOrEmpty(sWorkspaceConnection))
						return null;
					CIMWorkspaceConnection wksConn = XmlUtil.DeserializeXMLEx<CIMWorkspaceConnection>(sWorkspaceConnection, false);
					return wksConn;
				}
				catch (COMException)
				{
					throw new Exception("Unable to get the workspace connection");
				}
			});
		}

		/// <summary>
		/// A null workspace connection is sent to the service as an empty string rather than
		/// skipped; the progressor is passed to QueuedTask.Run so the query can report progress.
		/// </summary>
		internal static Task<string> QueryWorkspaceFromWorkspaceConnectionAsync(CIMWorkspaceConnection wkspConnection,
																				Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				string sWkspConnection = string.Empty;
				if (wkspConnection != null)
				{
					sWkspConnection = CartoXSerializer.SerializeObject(wkspConnection);
				}
				return DataReviewerModule.MapMemberDataSourceService.QueryWorkspaceFromWorkspaceConnection(sWkspConnection);
			}, progressor
			   );
		}
		#endregion

		#region Dataset and Table Name


		/// <summary>
		/// Builds a qualified name with a backslash separator. For example, a feature-dataset
		/// connection with FeatureDataset "Roads" and Dataset "Streets" gives "Roads\Streets". Any
		/// other connection type, relate-query tables included, gives null.
		/// </summary>
		internal static string GetDatasetNameFromConnection(CIMDataConnection sourceConnection)
		{
			if (sourceConnection is CIMStandardDataConnection standardDataConnection)
				return standardDataConnection.Dataset;

			if (sourceConnection is CIMFeatureDatasetDataConnection featureDatasetDataConnection)
				return featureDatasetDataConnection.FeatureDataset + @"\" + featureDatasetDataConnection.Dataset;

			if (sourceConnection is CIMSqlQueryDataConnection sqlQueryDataConnection)
				return sqlQueryDataConnection.SqlQuery + @"\" + sqlQueryDataConnection.Dataset;

			return null;
		}

		/// <summary>
		/// Unlike GetDatasetNameFromConnection, this returns only the dataset part and follows a
		/// relate-query table to its source table, so a join reports the name of its base table.
		/// </summary>
		internal static string GetBaseTableNameFromConnection(CIMDataConnection sourceConnection)
		{
			if (sourceConnection is CIMStandardDataConnection standardDataConnection)
				return standardDataConnection.Dataset;

			if (sourceConnection is CIMFeatureDatasetDataConnection featureDatasetDataConnection)
				return featureDatasetDataConnection.Dataset;

			if (sourceConnection is CIMSqlQueryDataConnection sqlQueryDataConnection)
				return sqlQueryDataConnection.Dataset;

			if (sourceConnection is CIMRelQueryTableDataConnection relQueryTable)
				return GetBaseTableNameFromConnection(relQueryTable.SourceTable);

			return null;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Accepts either a map member or a FeatureClass; only a BasicFeatureLayer member is
		/// resolved to its table. Anything else, a non-feature table, or no open project gives
		/// GeometryType.Unknown. GetTable and GetDefinition are worker-thread calls, hence the
		/// async wrapper below.
		/// </summary>
		internal static GeometryType GetShapeTypeFromObject(object objResource)
		{
			var sourceMapMember = objResource as MapMember;

			FeatureClass fc       = null;
			var          geoType  = GeometryType.Unknown;
			if (sourceMapMember != null)
			{
				var featLayer = sourceMapMember as BasicFeatureLayer;
				if ((featLayer != null) && (Project.Current != null))
				{
					var table = featLayer.GetTable();
					fc = table as FeatureClass;
				}
			}
			else
			{
				fc = objResource as FeatureClass;
			}

			if ((Project.Current != null) && (fc != null))
			{
				var def = fc.GetDefinition();
				if (def != null)
				{
					geoType = def.GetShapeType();
				}
			}

			return geoType;
		}

		/// <summary>
		/// Runs GetShapeTypeFromObject on the QueuedTask worker so UI-thread callers can await it.
		/// </summary>
		internal static Task<GeometryType> GetShapeTypeFromObjectAsync(object x)
		{
			return QueuedTask.Run(() =>
			{
				return GetShapeTypeFromObject(x);
			});
		}

		/// <summary>
		/// Follows the same resolution as GetShapeTypeFromObject and returns false whenever no
		/// feature class can be found; it does no thread switch itself, so the caller must already
		/// be on the worker.
		/// </summary>
		internal static bool HasZFromObject(object objResource)
		{
			var sourceMapMember = objResource as MapMember;

			FeatureClass fc   = null;
			bool         bHasZ = false;
			if (sourceMapMember != null)
			{
				var fLayer = sourceMapMember as BasicFeatureLayer;
				if ((fLayer != null) && (Project.Current != null))
				{
					var table = fLayer.GetTable();
					fc = table as FeatureClass;
				}
			}
			else
			{
				fc = objResource as FeatureClass;
			}

			if ((Project.Current != null) && (fc != null))
			{
				var def = fc.GetDefinition();
				if (def != null)
				{
					bHasZ = def.HasZ();
				}
			}

			return bHasZ;
		}

		/// <summary>
		/// Same resolution again, but performed inside QueuedTask.Run so the method can be awaited
		/// from any thread; fc and bHasM are captured and written by the lambda and read after the
		/// await.
		/// </summary>
		internal static async Task<bool> HasMFromObject(object objResource)
		{
			var sourceMapMember = objResource as MapMember;

			FeatureClass fc   = null;
			bool         bHasM = false;
			await QueuedTask.Run(() =>
			{
				if (sourceMapMember != null)
				{
					var fLayer = sourceMapMember as BasicFeatureLayer;
					if ((fLayer != null) && (Project.Current != null))
					{
						var table = fLayer.GetTable();
						fc = table as FeatureClass;
					}
				}
				else
				{
					fc = objResource as FeatureClass;
				}

				if ((Project.Current != null) && (fc != null))
				{
					var def = fc.GetDefinition();
					if (def != null)
					{
						bHasM = def.HasM();
					}
				}
			}, TaskCreationOptions.None);
			return bHasM;
		}

		/// <summary>
		/// Only a Layer is checked; a null layer, a null spatial reference or any other object
		/// gives false.
		/// </summary>
		internal static bool HasVCSFromObject(object objResource)
		{
			var layer = objResource as Layer;
			return layer?.GetSpatialReference()?.HasVcs ?? false;
		}

		internal static ArcGIS.Core.Data.Table GetTable(string dataConnectionXML)
		{
			return GetTableImpl<ArcGIS.Core.Data.Table>(dataConnectionXML);
		}

		internal static ArcGIS.Core.Data.FeatureClass GetFeatureClass(string dataConnectionXML)
		{
			return GetTableImpl<ArcGIS.Core.Data.FeatureClass>(dataConnectionXML);
		}

		/// <summary>
		/// Must be called on the QueuedTask worker, otherwise CalledOnWrongThreadException is
		/// thrown. The service returns a native table handle for the connection XML; a zero handle
		/// means no table and gives null, and a non-zero handle is wrapped as the requested Dataset
		/// type.
		/// </summary>
		private static T GetTableImpl<T>(string dataConnectionXML) where T : Dataset
		{
			if (!QueuedTask.OnWorker)
				throw new ArcGIS.Core.CalledOnWrongThreadException();

			IntPtr handle = DataReviewerModule.MapMemberDataSourceService.GetTableHandle(dataConnectionXML);
			if (handle == IntPtr.Zero)
				return null;

			return Interop.CreateWrapperOnDataHandle<T>(handle, false);
		}

		#endregion

		#region Map Checking Routines

		/// <summary>
		/// True only when there is an active map and it has at least one selected feature or row.
		/// </summary>
		internal static bool MapHasSelection()
		{
			Map currentMap = ReviewerRules.ReviewerRulesUtilities.GetCurrentActiveMap();
			if ((currentMap != null) && (currentMap.SelectionCount > 0))
				return true;
			return false;
		}

		internal static bool MapHasEGDBDatasource()
		{
			bool bHasEGDBSource = false;
			Map currentMap = ReviewerRules.ReviewerRulesUtilities.GetCurrentActiveMap();

			// A map with neither layers nor standalone tables short-circuits.
			if ((currentMap == null) || ((currentMap.Layers?.Count == 0) && (currentMap.StandaloneTables?.Count == 0)))
				return bHasEGDBSource;

			try
			{
				// Flattening the layer list includes layers nested in group layers. A layer counts
				// as enterprise-geodatabase backed when its standard or feature-dataset connection
				// uses the SDE workspace factory; the first match ends the search.
				IReadOnlyList<Layer> layers = currentMap.GetLayersAsFlattenedList();
				foreach (var layer in layers)
				{
					if ((layer != null) && (((IInternalMapMember)layer).DataConnection != null))
					{
						var featureDatasetConnection = ((IInternalMapMember)layer).DataConnection as CIMFeatureDatasetDataConnection;
						var standardConnection       = ((IInternalMapMember)layer).DataConnection as CIMStandardDataConnection;
						if (((featureDatasetConnection != null) && (featureDatasetConnection.WorkspaceFactory == WorkspaceFactory.SDE)) ||
							((standardConnection != null) && (standardConnection.WorkspaceFactory == WorkspaceFactory.SDE)))
						{
							bHasEGDBSource = true;
							break;
						}
					}
				}

				//Also check all standalone tables parented to the map
				if (!bHasEGDBSource)
				{
					ReadOnlyObservableCollection<StandaloneTable> tables = currentMap.StandaloneTables;
					// Standalone tables are only checked for standard connections using the SDE
					// factory.
					foreach (var table in tables)
					{
						if ((table != null) && (((IInternalMapMember)table).DataConnection != null))
						{
							var standardConnection = ((IInternalMapMember)table).DataConnection as CIMStandardDataConnection;
							if ((standardConnection != null) && (standardConnection.WorkspaceFactory == WorkspaceFactory.SDE))
							{
								bHasEGDBSource = true;
								break;
							}
						}
					}
				}
				return bHasEGDBSource;
			}
			catch
			{
				Trace.Write("MapHasEGDBDataSource:: Unknow item in MapMembers list ");
				return bHasEGDBSource;
			}
		}

		#endregion

		#region Session Routine

		internal static bool ProjectHasDefaultSession()
		{
			if (GetProjectDefaultSession() != null)
				return true;

			return false;
		}

		/// <summary>
		/// A default session counts only when the reviewer project item exists, has a non-empty
		/// DataPath, and holds a default session whose ID is greater than zero; every other case,
		/// and any exception, gives null.
		/// </summary>
		internal static Session? GetProjectDefaultSession()
		{
			try
			{
                var reviewerprojectitem = DataReviewerModule.CurrentModule?.GetInternalReviewerProjectItem("DataReviewerResources");
				
				if ((reviewerprojectitem != null)	&& (!string.IsNullOrEmpty(reviewerprojectitem.DataPath))
					&& (reviewerprojectitem.DefaultSession != null)
					&& (reviewerprojectitem.DefaultSession.Value.ID > 0))
					return reviewerprojectitem.DefaultSession;
				else
					return null;
			}
			catch
			{
				Trace.Write("GetProjectDefaultSession:: Unable to get Project default session");
				return null;
			}

		}

		/// <summary>
		/// Looks only at the module's current session and needs its ID to be greater than zero;
		/// unlike GetCurrentSession it does not fall back to the project default session.
		/// </summary>
		internal static bool ProjectHasActiveSession()
		{
			int SessionID = -1;
			bool bProjectHasActiveSession = false;

			if (DataReviewerModule.CurrentSession != null)
				SessionID = DataReviewerModule.CurrentSession.Value.ID;

			if (SessionID > 0)
				bProjectHasActiveSession = true;

			return bProjectHasActiveSession;
		}

		/// <summary>
		/// Prefers the module's current session and falls back to the project default session,
		/// returning null when neither exists.
		/// </summary>
		internal static Session? GetCurrentSession()
		{

			if (DataReviewerModule.CurrentSession != null)
				return DataReviewerModule.CurrentSession;
			else
			{
				Session? defaultSession = GetProjectDefaultSession();
				if (defaultSession != null)
					return defaultSession;
			}

			return null;
		}

		#endregion

		#region Results Routine

		/// <summary>
		/// Classifies the results location by a case-insensitive substring match on DataPath:
		/// ".sde" is tested first and wins over ".gdb", so a path containing both is reported as
		/// SDE. An empty path or neither substring gives Unknown.
		/// </summary>
		internal static reviewerResultsWorkspaceType GetResultsWorkspaceType()
		{
			var reviewerprojectitem = DataReviewerModule.CurrentModule.GetInternalReviewerProjectItem("DataReviewerResources");
			if ((reviewerprojectitem != null) && (!string.IsNullOrEmpty(reviewerprojectitem.DataPath)))
			{
				string sResultsPath = reviewerprojectitem.DataPath;
				sResultsPath = sResultsPath.ToLower();

				if (sResultsPath.ToLower().IndexOf(".sde") >= 0)
					return reviewerResultsWorkspaceType.SDE;
				else
				{
					if (sResultsPath.ToLower().IndexOf(".gdb") >= 0)
						return reviewerResultsWorkspaceType.FileGDB;
				}
			}
			return reviewerResultsWorkspaceType.Unknown;
		}

		#endregion


		/// <summary>
		/// A cast of -1 is the sentinel for "no factory" and is returned for null, unsupported
		/// types and relate-query tables whose source is neither standard nor feature-dataset. Only
		/// one level of relate-query table is unwrapped here, unlike GetPrimaryConnection.
		/// </summary>
		internal static WorkspaceFactory GetWorkspaceFactory(CIMDataConnection cimConnection)
		{
			if (cimConnection == null)
				return (WorkspaceFactory)(-1);

			switch (cimConnection)
			{
				case CIMStandardDataConnection standardDataConnection:
				{
					return standardDataConnection.WorkspaceFactory;
				}

				case CIMFeatureDatasetDataConnection featureDatasetDataConnection:
				{
					return featureDatasetDataConnection.WorkspaceFactory;
				}

				case CIMRelQueryTableDataConnection relQueryTable:
				{
					var sourceTable = relQueryTable.SourceTable;
					return sourceTable switch
					{
						CIMStandardDataConnection standard => standard.WorkspaceFactory,
						CIMFeatureDatasetDataConnection featureDataset => featureDataset.WorkspaceFactory,
						_ => (WorkspaceFactory)(-1),
					};
				}

				default:
				{
					return (WorkspaceFactory)(-1);
				}
			}
		}

		#region Reviewer App Routines

		/// <summary>
		/// Regex validation is delegated to the service on the worker thread.
		/// </summary>
		internal static Task<bool> IsRegexValid(string regexString)
		{
			return QueuedTask.Run(() =>
			{
				return DataReviewerModule.MapMemberDataSourceService.IsRegexValid(regexString);
			});
		}

		#endregion

		#region LRS Routines

		/// <summary>
		/// String fields are pre-set to empty and the event-name array to null before the service
		/// fills the struct by reference, so anything the service leaves unset reads as empty.
		/// </summary>
		internal static Task<LRSRouteTableInfo> GetLRSInfoFromObject(MapMember sourceItem)
		{
			return QueuedTask.Run(() =>
			{
				CIMDataConnection connection = GetDataConnectionFromSource(sourceItem);
				string sCIMDataConnection = CartoXSerializer.SerializeObject(connection);
				LRSRouteTableInfo LRSInfo = new LRSRouteTableInfo()
				{
					RouteIDFieldName = "", FromDateFieldName = "", ToDateFieldName = "", TableConnectionXML = "",
					GapCalibrationType = "", GapCalibrationOffset = "", UnitsOfMeasure = "", EventNamesArray = null
				};
				DataReviewerModule.MapMemberDataSourceService.GetReviewerLRSRouteTableInfo(sCIMDataConnection, ref LRSInfo);
				return LRSInfo;
			});
		}

		/// <summary>
		/// Returns route information plus one event-table entry per name in the route's
		/// EventNamesArray. Each event name is resolved to a connection within the source's
		/// workspace and then queried; a null array gives an empty event array. For example, three
		/// event names give three entries in the same order.
		/// </summary>
		internal static Task<(LRSRouteTableInfo routeInfo, LRSEventTableInfo[] eventInfo)> GetLRSInfoFromObjectEx(MapMember sourceItem)
		{
			return QueuedTask.Run(() =>
			{
				CIMDataConnection connection = GetDataConnectionFromSource(sourceItem);
				string sCIMDataConnection = CartoXSerializer.SerializeObject(connection);
				string sWorkspace = DataReviewerModule.MapMemberDataSourceService.GetWorkspaceConnection(sCIMDataConnection);
				
				LRSRouteTableInfo LRSRouteInfo = new LRSRouteTableInfo()
				{
					RouteIDFieldName = "", FromDateFieldName = "", ToDateFieldName = "", TableConnectionXML = "",
					GapCalibrationType = "", GapCalibrationOffset = "", UnitsOfMeasure = "", EventNamesArray = null
				};
				DataReviewerModule.MapMemberDataSourceService.GetReviewerLRSRouteTableInfo(sCIMDataConnection, ref LRSRouteInfo);
				LRSEventTableInfo[] LRSEventInfo = new LRSEventTableInfo[LRSRouteInfo.EventNamesArray?.Length ?? 0];
				for (int i = 0; i < LRSEventInfo.Length; i++)
				{
					LRSEventInfo[i] = new LRSEventTableInfo()
					{
						FromRouteIDFieldName = "", ToRouteIDFieldName = "", FromDateFieldName = "", ToDateFieldName = "",
						FromMeasureFieldName = "", ToMeasureFieldName = ""
					};
					string connectionXml = DataReviewerModule.MapMemberDataSourceService.GetDataConnectionFromWorkspaceByName(
						sWorkspace, LRSRouteInfo.EventNamesArray[i]);
					DataReviewerModule.MapMemberDataSourceService.GetReviewerLRSEventTableInfo(connectionXml, ref LRSEventInfo[i]);
				}
				return (LRSRouteInfo, LRSEventInfo);
			});
		}

		/// <summary>
		/// Reads the service's property collection of relationship classes for the table. An entry
		/// is kept only when its property set is non-empty and has non-null ROLE, CARDINALITY,
		/// HASRULES and RELATEDDATASETNAME values; other entries are skipped. A null or empty
		/// collection gives an empty array.
		/// </summary>
		internal static Task<IReadOnlyList<RelationshipClass>> GetRelationshipClasses(CIMDataConnection dataConnection)
		{
			return QueuedTask.Run<IReadOnlyList<RelationshipClass>>(() =>
			{
				string connection = CartoXSerializer.SerializeObject(dataConnection);
				var propSet = DataReviewerModule.MapMemberDataSourceService.QueryRelationshipClassPropertyCollectionFromTable(connection);
				int count = propSet?.Count() ?? 0;
				if (count <= 0) return Array.Empty<RelationshipClass>();
				List<RelationshipClass> result = new(count);
				for (int i = 0; i < count; i++)
				{
					propSet.GetKeyValue(i, out string name, out object props);
					if (props is not INativePropertySet relClassProps || relClassProps.Count() == 0) continue;
					if (relClassProps.ContainsKey("ROLE") is false || relClassProps.GetValue("ROLE") is not object role) continue;
					if (relClassProps.ContainsKey("CARDINALITY") is false || relClassProps.GetValue("CARDINALITY") is not object cardinality) continue;
					if (relClassProps.ContainsKey("HASRULES") is false || relClassProps.GetValue("HASRULES") is not object hasRules) continue;
					if (relClassProps.ContainsKey("RELATEDDATASETNAME") is false || relClassProps.GetValue("RELATEDDATASETNAME") is null) continue;
					// IsOrigin is true only when ROLE converts to 2, the cardinality integer is
					// cast directly, so "2" becomes relCardinalityOneToMany, and HasRules is true
					// only when the value's text parses as true.
					result.Add(new RelationshipClass(name, Convert.ToInt32(role) == 2, (RelationshipCardinality)Convert.ToInt32(cardinality),
						bool.TryParse(hasRules.ToString(), out bool hasRulesValue) & hasRulesValue));
				}
				return result;
			});
		}

		internal enum RelationshipCardinality
		{
			relCardinalityOneToOne = 1,
			relCardinalityOneToMany = 2,
			relCardinalityManyToMany = 3
		}

		
		/// <summary>
		/// Immutable description of one relationship class as read by GetRelationshipClasses.
		/// </summary>
		internal record RelationshipClass(string Name, bool IsOrigin, RelationshipCardinality Cardinality, bool HasRules);

		/// <summary>
		/// Same pre-fill-then-fill-by-reference pattern as GetLRSInfoFromObject, for an event
		/// table.
		/// </summary>
		internal static Task<LRSEventTableInfo> GetLRSEventInfoFromObject(MapMember sourceItem)
		{
			return QueuedTask.Run(() =>
			{
				CIMDataConnection connection = GetDataConnectionFromSource(sourceItem);
				string sCIMDataConnection = CartoXSerializer.SerializeObject(connection);
				LRSEventTableInfo LRSInfo = new LRSEventTableInfo()
				{
					FromRouteIDFieldName = "", ToRouteIDFieldName = "", FromDateFieldName = "", ToDateFieldName = "",
					FromMeasureFieldName = "", ToMeasureFieldName = ""
				};
				DataReviewerModule.MapMemberDataSourceService.GetReviewerLRSEventTableInfo(sCIMDataConnection, ref LRSInfo);
				return LRSInfo;
			});
		}

		/// <summary>
		/// Asks the service for the route names tied to an event source, resolves each name to a
		/// connection within the same workspace and fills its route information. The dictionary is
		/// keyed by connection XML, so two names resolving to the same XML leave one entry, the
		/// last one written.
		/// </summary>
		internal static Task<Dictionary<string, LRSRouteTableInfo>> GetLRSRoutesByEvent(MapMember sourceItem)
		{
			return QueuedTask.Run(() =>
			{
				CIMDataConnection connection = GetDataConnectionFromSource(sourceItem);
				string sCIMDataConnection = CartoXSerializer.SerializeObject(connection);
				string[] routeNames = DataReviewerModule.MapMemberDataSourceService.GetRouteNamesByEventConnection(sCIMDataConnection);
				Dictionary<string, LRSRouteTableInfo> LRSInfo = new Dictionary<string, LRSRouteTableInfo>(); 
				string sWorkspace = DataReviewerModule.MapMemberDataSourceService.GetWorkspaceConnection(sCIMDataConnection);
				for (int i = 0; i < routeNames.Length; i++)
				{
					LRSRouteTableInfo LRSRouteInfo = new LRSRouteTableInfo()
					{
						RouteIDFieldName = "", FromDateFieldName = "", ToDateFieldName = "", TableConnectionXML = "",
						GapCalibrationType = "", GapCalibrationOffset = "", UnitsOfMeasure = "", EventNamesArray = null
					};
					string connectionXml = DataReviewerModule.MapMemberDataSourceService.GetDataConnectionFromWorkspaceByName(
						sWorkspace, routeNames[i]);
					DataReviewerModule.MapMemberDataSourceService.GetReviewerLRSRouteTableInfo(connectionXml, ref LRSRouteInfo);
					LRSInfo[connectionXml] = LRSRouteInfo;
				}
				return LRSInfo;
			});
		}

		#endregion

		#region Baseline Symbols
		/// <summary>
		/// Lazy defers building the symbol until its first Value access, which happens once; the
		/// line is light red with alpha 100 and width 2.5.
		/// </summary>
		internal static readonly Lazy<CIMSymbolReference> DefaultErrorInspectorLineSymbolRef =
			new(() => new CIMSymbolReference
			{
				Symbol = (CIMLineSymbol)SymbolFactory.Instance.ConstructLineSymbol(CIMColor.CreateRGBColor((double)255, 128, 128, 100), (double)2.5)
			});

		/// <summary>
		/// Solid light-red fill with alpha 100 and a red 2.5-width outline, built lazily on first
		/// use.
		/// </summary>
		internal static readonly Lazy<CIMSymbolReference> DefaultErrorInspectorPolygonSymbolRef =
			new(() => new CIMSymbolReference
			{
				Symbol = (CIMPolygonSymbol)SymbolFactory.Instance.ConstructPolygonSymbol(CIMColor.CreateRGBColor(255, 128, 128, 100), SimpleFillStyle.Solid,
						 SymbolFactory.Instance.ConstructStroke(CIMColor.CreateRGBColor(255, 0, 0, 100), (double)2.5))
			});

		#endregion
	}
}
