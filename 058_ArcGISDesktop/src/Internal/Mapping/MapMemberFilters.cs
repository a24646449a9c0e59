using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Provides filtering capabilities for determining the presence of dimensions on a map member.
	/// </summary>
	public static class MapMemberFilters
	{

		/// <summary>
		/// Is the map member time enabled.
		/// </summary>
		/// <param name="mapMember">Map member to test filter</param>
		/// <remarks>This method must be called on the MCT</remarks>
		/// <returns>true if the map member is time enabled</returns>
		public static bool IsTimeEnabled(this MapMember mapMember)
		{
			// A null member yields false instead of throwing.
			return mapMember?.IsTimeEnabled() ?? false;
		}

		/// <summary>
		/// Determines if the map member is time enabled.
		/// </summary>
		/// <param name="mapMember">Map member to test filter</param>
		/// <returns>a task whose result if true if the map member is time enabled</returns>
		public static Task<bool> IsTimeEnabledAsync(this MapMember mapMember)
		{
			// Runs the check on the queued task so callers off the MCT can use it; a null member
			// yields false.
			return QueuedTask.Run(() => mapMember?.IsTimeEnabled() ?? false);
		}

		/// <summary>
		/// Determines the Map Member is dimension enabled.
		/// </summary>
		/// <param name="mapMember">Map member to test filter</param>
		/// <returns>true if the Map Member is dimension enabled</returns>
		/// <remarks>This method must be called on the MCT</remarks>
		public static bool IsRangeEnabled(this MapMember mapMember)
		{
			ThrowOnWrongThread();

			CIMDefinition cimDef = null;
			//Scope checks
			if (mapMember is Layer layer)
				cimDef = layer.GetDefinition();
			else if (mapMember is StandaloneTable table)
				cimDef = table.GetDefinition();

			// Members other than layers and standalone tables, or those without a definition,
			// count as not range enabled.
			if (cimDef == null)
				return false;

			CIMRangeDefinition[] rangeDefs = null;
			//Now the data checks
			if (cimDef is ICIMBasicFeatureLayer cimBfl)
			{
				// Feature layers keep range definitions on their feature table, so a missing table
				// means none.
				var dt = cimBfl.FeatureTable;
				if (dt != null)
					rangeDefs = dt.RangeDefinitions;
			}
			else if (cimDef is CIMRasterLayer cimR)
				rangeDefs = cimR.RangeDefinitions;
			else if (cimDef is CIMMosaicLayer cimM)
				rangeDefs = cimM.RangeDefinitions;
			else if (cimDef is CIMStandaloneTable cimT)
				rangeDefs = cimT.RangeDefinitions;

			// Null and empty arrays both yield false; at least one definition is required.
			if (rangeDefs == null)
				return false;
			return rangeDefs.Length > 0;
		}
	}
}
