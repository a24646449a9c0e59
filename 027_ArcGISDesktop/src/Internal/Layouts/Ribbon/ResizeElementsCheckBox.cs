/*
 * A ribbon button that flips the layout module's ResizeElements setting on each click and shows
 * that setting as its checked state on each update.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class ResizeElementsCheckBox : Button
	{
		public ResizeElementsCheckBox() { }

		#region Overrides

		protected override void OnClick()
		{
			((ILayoutSettingsInternal)LayoutsModule.Current).ResizeElements = !((ILayoutSettingsInternal)LayoutsModule.Current).ResizeElements;
		}

		protected override void OnUpdate()
		{
			IsChecked = ((ILayoutSettingsInternal)LayoutsModule.Current).ResizeElements;
		}

		#endregion
	}
}
