/*
 * Shows and changes where the unit label sits on the selected scale bars. QueryAsync reads the
 * selection straight from the active layout. It blanks the box unless every selected element is a
 * scale bar with the same UnitLabelPosition, and otherwise shows that position. ApplyAsync writes
 * the chosen position onto a CIM scale bar.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class ScaleBarLabelPositionComboBox : ScaleBarComboBox
	{
		protected override void Fill()
		{
			foreach (var item in Enum.GetValues(typeof(ScaleBarLabelPosition)))
			{
				Add(new ComboBoxItem(ScaleBarLabelPositionToDisplayString((ScaleBarLabelPosition)item)));
			}
		}

		protected override void QueryAsync()
		{
			Layout pLayout = LayoutsModule.ActiveLayoutView?.Layout;
			var layoutSelectedGraphics = pLayout?.SelectedElements?.ToArray();
			if (layoutSelectedGraphics == null || !layoutSelectedGraphics.Any()) 
				return;

			var sbs = layoutSelectedGraphics?.OfType<ScaleBar>();
			var cimSB = sbs?.FirstOrDefault()?.CIMElement as CIMScaleBar;

			if (cimSB == null)
				return;

			_ignoreChange = true;
			// This test runs over every selected element, not just the scale bars, so any other
			// element selected beside a scale bar also clears the box.
			if (layoutSelectedGraphics.Any(item => (item.CIMElement as CIMScaleBar) == null) || layoutSelectedGraphics.Any(item => ((item.CIMElement as CIMScaleBar).UnitLabelPosition != cimSB.UnitLabelPosition)))
			{
				SelectedIndex = -1;
				SelectedItem = null;
			}
			else
			{
				if (string.Compare(Text, ScaleBarLabelPositionToDisplayString(cimSB.UnitLabelPosition), true) != 0)
				{
					Text = ScaleBarLabelPositionToDisplayString(cimSB.UnitLabelPosition);
					SelectedItem = Text;
				}
			}
			_ignoreChange = false;
		}

		protected override Task ApplyAsync(CIMScaleBar cimScaleBar, string selText)
		{
			cimScaleBar.UnitLabelPosition = DisplayStringToScaleBarLabelPosition(selText);
			return Task.CompletedTask;
		}
	}
}
