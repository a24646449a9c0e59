/*
 * Holds the three colors used to draw one element: its fill, its outline and its label. Callers
 * either set all three through the constructor or assign the fields later.
 */
using System.Drawing;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel.SupportClasses
{
	internal class ElementColorInfo
	{
		internal Color FillColor;
		internal Color OutlineColor;
		internal Color LabelColor;

		public ElementColorInfo() { }

		public ElementColorInfo(Color iFillColor, Color iOutlineColor, Color iLabelColor)
		{
			FillColor = iFillColor;
			OutlineColor = iOutlineColor;
			LabelColor = iLabelColor;
		}
	}
}
