/*
 * Shows and sets the vertical position of the numbers (LabelPosition) on the selected scale bars.
 * QueryAsync compares every selected scale bar with the first and clears the box on any
 * difference; otherwise it shows the shared position. ApplyAsync parses the chosen text with
 * DisplayStringToScaleBarVerticalPosition, the same mapping the marks position box uses.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class ScaleBarNumbersPositionComboBox : ScaleBarComboBox
	{
		protected override void Fill()
		{
			foreach (var item in Enum.GetValues(typeof(ScaleBarVerticalPosition)))
			{
				Add(new ComboBoxItem(ScaleBarVerticalPositionToDisplayString((ScaleBarVerticalPosition)item)));
			}
		}

		protected override void QueryAsync()
		{
			_ignoreChange = true;
			var sbs = ElementUtil.SelectedElements?.OfType<ScaleBar>();
			if (sbs == null || !sbs.Any()) 
				return;

			// The Any check above guarantees a first item here. The cast yields null when that
			// item's element is not a CIMScaleBar, and the first test below catches that case
			// before the comparison runs.
			var cimSB = sbs.FirstOrDefault().CIMElement as CIMScaleBar;
			if (sbs.Any(item => ((item.CIMElement as CIMScaleBar) == null)) || sbs.Any(item => ((item.CIMElement as CIMScaleBar).LabelPosition != cimSB.LabelPosition)))
			{
				SelectedIndex = -1;
				SelectedItem = null;
				_ignoreChange = false;
				return;
			}
			if (string.Compare(Text, ScaleBarVerticalPositionToDisplayString(cimSB.LabelPosition), StringComparison.OrdinalIgnoreCase) != 0)
			{
				Text = ScaleBarVerticalPositionToDisplayString(cimSB.LabelPosition);
			}
			_ignoreChange = false;
		}

		protected override Task ApplyAsync(CIMScaleBar cimScaleBar, string selText)
		{
			cimScaleBar.LabelPosition = DisplayStringToScaleBarVerticalPosition(selText);
			return Task.CompletedTask;
		}
	}
}
