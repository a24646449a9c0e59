using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
	/// <summary>
	/// Interface for chipping operations.
	/// </summary>
	internal interface IChippingUtility
	{
		/// <summary>
		/// Create a chip at from currently selected boundary area.
		/// </summary>
		/// <param name="boundary">A defined boundary area in the current view.</param>
		/// <param name="persistant">Whether to leave a visual record of the selected area.</param>
		Task CreateChipAsync(Rect boundary, bool persistant);
	}
}
