/*
 * Feature layer helpers for selecting by id, looking up the feature class, checking attachments
 * and geometry bind variables, and reporting tri-state undo support.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IInternalBasicFeatureLayer
	{
		Task SelectByFeatureIds(long[] ids);
		Task<DEFeatureClass> QueryFeatureClass();

		Task<bool> HasAttachmentsAsync();

		bool? SupportsUndoRedo();

		bool HasGeometryBindVariable();
	}
}
