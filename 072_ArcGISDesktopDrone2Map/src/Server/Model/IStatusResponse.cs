/*
 * Status contract in which callers test failure and completion through two separate checks.
 */
namespace ArcGIS.Desktop.Drone2Map.Server.Model
{
    internal interface IStatusResponse
    {
        bool IsFailed();

        bool IsCompleted();
    }
}
