/*
 * Query edit modes; value 1 is skipped, so SQL mode is 2.
 */
using ArcGIS.Desktop.Workflow.Models.ConfigItems;

namespace ArcGIS.Desktop.Workflow.Models.Queries
{
	#region Enums
	internal enum JTXQueryEditMode
	{
		jtxQueryEditModeStandard = 0,
		jtxQueryEditModeSQL = 2
	}
	#endregion

}
