/*
 * An empty marker type with no state or behavior.
 */
namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
	internal class NoFurtherAction
	{
		public NoFurtherAction()
		{
			
		}
	}
}
