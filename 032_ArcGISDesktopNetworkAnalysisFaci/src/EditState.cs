/*
 * Declares four edit states: unchanged, new, modified and deleted.
 */
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
	internal enum EditState
	{
		Unchanged,
		New,
		Modified,
		Deleted
	}
}
