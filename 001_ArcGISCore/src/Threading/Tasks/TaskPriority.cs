/*
 * Nine priority names valued 0 to 8 in order, mixing lowercase and PascalCase.
 */
namespace ArcGIS.Core.Threading.Tasks
{
	public enum TaskPriority
	{
		normal,
		high,
		single,
		low,
		Default,
		UI,
		UserInteractive,
		QueuedWorker,
		BackgroundMedium
	}
}
