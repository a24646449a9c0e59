/*
 * Callback that lets a table of contents read and set the expanded state of each category named by
 * a string.
 */
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.NationalImagery.ImageUX.TOC
{
	internal interface ITOCExpanderCallback
	{
		bool GetIsExpanded(string category);
		Task ExpandAsync(string category, bool value);
	}
}
