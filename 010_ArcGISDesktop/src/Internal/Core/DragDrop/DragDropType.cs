using System.Windows;
using System.Windows.Forms;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using Point = System.Drawing.Point;

namespace ArcGIS.Desktop.Internal.Core.DragDrop
{
	public enum DragDropType
	{
		/// <summary>
		/// None is last, so it is not the default value; default(DragDropType) is Copy.
		/// </summary>
		Copy, MoveTo, AddToProject, AddAndOpen, ImportAndOpen, Custom, None
	};
}
