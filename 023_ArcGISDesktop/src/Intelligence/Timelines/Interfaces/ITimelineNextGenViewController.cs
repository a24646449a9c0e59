/*
 * Declares two hooks, OnOpening and OnOpened, for a timeline view controller.
 */
namespace ArcGIS.Desktop.Intelligence.Timelines.Interfaces
{
	internal interface ITimelineNextGenViewController
	{
		void OnOpening();

		void OnOpened();
	}
}
