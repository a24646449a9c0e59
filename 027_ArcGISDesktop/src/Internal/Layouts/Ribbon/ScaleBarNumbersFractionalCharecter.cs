/*
 * Check box for whether the selected scale bars use fraction characters in their numbers.
 * QueryAsync shows the shared value, or the indeterminate null state when the bars differ or any
 * of them lacks a CIMScaleBar definition. A click writes the checked value to each bar's
 * definition and then applies it through the base class.
 */
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class ScaleBarNumbersFractionalCharecter : ScaleBarCheckBox
	{
		public ScaleBarNumbersFractionalCharecter() { }

		protected override void QueryAsync()
		{
			var elements = Utilities.ElementUtil.SelectedElements;
			var selectedScaleBarElements = elements?.OfType<ScaleBar>();
			if (selectedScaleBarElements == null || !selectedScaleBarElements.Any())
				return;

			var firstScaleBar = selectedScaleBarElements.FirstOrDefault().CIMElement as CIMScaleBar;

			// For example, two selected bars holding true and false give null.
			if (selectedScaleBarElements.Any(item => item.CIMElement as CIMScaleBar == null) ||
				selectedScaleBarElements.Any(item => (item.CIMElement as CIMScaleBar).UseFractionCharacters != firstScaleBar.UseFractionCharacters))
			{
				IsChecked = null;
				return;
			}
			IsChecked = firstScaleBar.UseFractionCharacters;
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
			var selectedScaleBarElements = elements?.OfType<ScaleBar>()?.Select(sb => sb.CIMElement as CIMScaleBar);
			// In the indeterminate state nothing is written, but the base click still runs.
			if (IsChecked != null && selectedScaleBarElements != null && selectedScaleBarElements.Any())
			{
				foreach (var element in selectedScaleBarElements)
				{
					element.UseFractionCharacters = IsChecked.Value;
				}
			}
			base.OnClick();
		}

		#endregion
	}
}
