/*
 * Adds no members to Border, so only its type sets these borders apart.
 */
using System.Windows.Controls;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class SelectableBorder : Border
	{
	}
}
