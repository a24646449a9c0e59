/*
 * Exposes the engine's queries about a utility or trace network layer's base network as tasks run
 * on the queued thread. Each public method hands a lambda to QueryBaseNetworkAsync, which passes
 * it the service found through Current and turns any exception into default(T). The service is
 * looked up once through ServiceManager and kept in a field shared by every query. Current must be
 * set before the first call.
 */
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
	internal sealed partial class MappingModule
	{
		/// <summary>
		/// Stays null until the property is first read; if Find returns null, ??= tries the lookup
		/// again on the next read.
		/// </summary>
		private IUtilityNetworkLayerService _utilityNetworkLayerService;

		/// <summary>The engine's queries of a utility or trace network layer's base network, found once and then cached.</summary>
		internal IUtilityNetworkLayerService UtilityNetworkLayerService => _utilityNetworkLayerService ??= ServiceManager.Find<IUtilityNetworkLayerService>();

		/// <summary>
		/// Runs one base network query of a layer on the MCT; a failed query gives the default value
		/// (as the catalog's item queries do). Current must be set before it is called.
		/// </summary>
		private static Task<T> QueryBaseNetworkAsync<T>(Func<IUtilityNetworkLayerService, T> query)
		{
			return QueuedTask.Run(() =>
			{
				// This catches every exception, not only COMException as the topology queries do,
				// and it does not rethrow.
				try
				{
					return query(Current.UtilityNetworkLayerService);
				}
				catch
				{
					// On failure, GetPointErrorCountAsync gives 0, GetIsFileGDBAsync gives false,
					// and GetEdgeCountAsync gives null. So a 0 or false result may be a real value
					// or a failed query.
					return default(T);
				}
			});
		}

		internal static Task<string> GetBaseNetworkCreatedTimeAsync(int repositoryID, string mapPath, string layerPath)
			=> QueryBaseNetworkAsync(s => s.GetBaseNetworkCreatedTime(repositoryID, mapPath, layerPath));

		internal static Task<string> GetBaseNetworkReleaseAsync(int repositoryID, string mapPath, string layerPath)
			=> QueryBaseNetworkAsync(s => s.GetBaseNetworkRelease(repositoryID, mapPath, layerPath));

		internal static Task<string> GetProVersionAsync(int repositoryID, string mapPath, string layerPath)
			=> QueryBaseNetworkAsync(s => s.GetProVersion(repositoryID, mapPath, layerPath));

		/// <summary>
		/// When this is false, the workspace may not be a file geodatabase or the query may have
		/// failed; the result cannot tell these apart.
		/// </summary>
		internal static Task<bool> GetIsFileGDBAsync(int repositoryID, string mapPath, string layerPath)
			=> QueryBaseNetworkAsync(s => s.GetIsFileGDB(repositoryID, mapPath, layerPath));

		internal static Task<string> GetUserIdentityAsync(int repositoryID, string mapPath, string layerPath)
			=> QueryBaseNetworkAsync(s => s.GetUserIdentity(repositoryID, mapPath, layerPath));

		/// <summary>The time (Item1) and duration (Item2) of one of the network index's updates; null when the query fails.</summary>
		internal static Task<Tuple<double, long>> GetIndexUpdateInfoAsync(int repositoryID, string mapPath, string layerPath, IndexUpdateInfo buildInfo)
			=> QueryBaseNetworkAsync(s =>
			{
				// The tuple is built only after both out values are written. If the call throws,
				// no tuple is made and the task gives null.
				s.GetIndexUpdateInfo(repositoryID, mapPath, layerPath, buildInfo, out double time, out long duration);
				return new Tuple<double, long>(time, duration);
			});

		internal static Task<INativePropertySet> GetBaseNetworkPropertySetAsync(int repositoryID, string mapPath, string layerPath)
			=> QueryBaseNetworkAsync(s => s.GetBaseNetworkPropertySet(repositoryID, mapPath, layerPath));

		internal static Task<INativePropertySet> GetTraceNetworkParticipatingClassesAsync(int repositoryID, string mapPath, string layerPath)
			=> QueryBaseNetworkAsync(s => s.GetTraceNetworkParticipatingClasses(repositoryID, mapPath, layerPath));

		internal static Task<string> GetIsValidIndexAsync(int repositoryID, string mapPath, string layerPath)
			=> QueryBaseNetworkAsync(s => s.GetIsValidIndex(repositoryID, mapPath, layerPath));

		internal static Task<string> GetEdgeCountAsync(int repositoryID, string mapPath, string layerPath)
			=> QueryBaseNetworkAsync(s => s.GetEdgeCount(repositoryID, mapPath, layerPath));

		/// <summary>
		/// Edge and junction counts come back as strings, while the error and dirty-area counts
		/// below are longs that fall to 0 on failure.
		/// </summary>
		internal static Task<string> GetJunctionCountAsync(int repositoryID, string mapPath, string layerPath)
			=> QueryBaseNetworkAsync(s => s.GetJunctionCount(repositoryID, mapPath, layerPath));

		internal static Task<long> GetPointErrorCountAsync(int repositoryID, string mapPath, string layerPath)
			=> QueryBaseNetworkAsync(s => s.GetPointErrorCount(repositoryID, mapPath, layerPath));

		internal static Task<long> GetLineErrorCountAsync(int repositoryID, string mapPath, string layerPath)
			=> QueryBaseNetworkAsync(s => s.GetLineErrorCount(repositoryID, mapPath, layerPath));

		internal static Task<long> GetDirtyAreaCountAsync(int repositoryID, string mapPath, string layerPath)
			=> QueryBaseNetworkAsync(s => s.GetDirtyAreaCount(repositoryID, mapPath, layerPath));

		/// <summary>
		/// On failure the result is a null array, not an empty one, so callers must check for null
		/// before iterating.
		/// </summary>
		internal static Task<IUNAttributeInterop[]> GetBaseNetworkAttributesAsync(int repositoryID, string mapPath, string layerPath)
			=> QueryBaseNetworkAsync(s => s.GetBaseNetworkAttributes(repositoryID, mapPath, layerPath));

		internal static Task<IUNAssignmentInterop[]> GetBaseNetworkAssignmentsAsync(int repositoryID, string mapPath, string layerPath)
			=> QueryBaseNetworkAsync(s => s.GetBaseNetworkAssignments(repositoryID, mapPath, layerPath));
	}
}
