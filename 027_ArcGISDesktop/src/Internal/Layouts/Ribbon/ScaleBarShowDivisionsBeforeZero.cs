/*
 * Check box for whether the selected scale bars show divisions before zero. It reads as checked
 * when the shared count is above zero, and on click it writes 1 or 0 and then applies the change
 * through the base class.
 */
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class ScaleBarShowDivisionsBeforeZero : ScaleBarCheckBox
	{
		public ScaleBarShowDivisionsBeforeZero() { }

		protected override void QueryAsync()
		{
			var elements = Utilities.ElementUtil.SelectedElements;
			var selectedScaleBarElements = elements?.OfType<ScaleBar>();
			if (selectedScaleBarElements == null || !selectedScaleBarElements.Any())
				return;

			var firstElement = selectedScaleBarElements.FirstOrDefault()?.CIMElement as CIMScaleBar;

			// Bars are compared by count, not by checked state, so counts 2 and 3 give null even
			// though both would show as checked.
			if (selectedScaleBarElements.Any(item => item.CIMElement as CIMScaleBar == null) ||
				selectedScaleBarElements.Any(item => (item.CIMElement as CIMScaleBar).DivisionsBeforeZero != firstElement.DivisionsBeforeZero))
			{
				IsChecked = null;
				return;
			}
			IsChecked = firstElement.DivisionsBeforeZero > 0;
		}

		#region Overrides

		protected override void OnClick()
		{
			OnClickAsync();
		}

		internal override void OnClickAsync()
		{
			if (LayoutsModule.ActiveLayoutView == null)
				return;

			var elements = Utilities.ElementUtil.SelectedElements;
			var selectedScaleBarElements = elements?.OfType<ScaleBar>();
			if (selectedScaleBarElements == null || !selectedScaleBarElements.Any())
				return;

			if (IsChecked != null)
			{
				foreach (var element in selectedScaleBarElements)
				{
					(element.CIMElement as CIMScaleBar).DivisionsBeforeZero = IsChecked == true ? 1 : 0;
				}
			}
			base.OnClick();
		}

		#endregion
	}
}
