/*
 * Contract exposing a change status that may be null.
 */
namespace ArcGIS.Desktop.Aviation.Models
{
	internal interface IChangeStatus
	{
		CR_ChangeStatus? ChangeStatus { get; }
	}
}
