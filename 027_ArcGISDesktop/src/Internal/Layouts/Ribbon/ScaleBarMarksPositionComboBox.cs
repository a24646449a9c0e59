/*
 * Binds a combo box to the vertical position of the marks on the selected scale bars. Fill lists
 * every ScaleBarVerticalPosition in Enum.GetValues order. QueryAsync shows the shared
 * MarkPosition, or clears the box when the selected scale bars disagree. ApplyAsync writes the
 * parsed text to MarkPosition.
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
	internal class ScaleBarMarksPositionComboBox : ScaleBarComboBox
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
			var cimSB = sbs?.FirstOrDefault()?.CIMElement as CIMScaleBar;

			if (cimSB == null)
				return;

			if ((sbs.Any(item => ((item.CIMElement as CIMScaleBar) == null)) || sbs.Any(item => ((item.CIMElement as CIMScaleBar).MarkPosition != cimSB.MarkPosition))))
			{
				SelectedIndex = -1;
				SelectedItem = null;
			}
			else
			{
				// Text is rewritten only when it differs ignoring case, so a matching entry is
				// left as it stands; SelectedItem is not set on this path.
				if (string.Compare(Text, ScaleBarVerticalPositionToDisplayString(cimSB.MarkPosition), true) != 0)
				{
					Text = ScaleBarVerticalPositionToDisplayString(cimSB.MarkPosition);
				}
			}
			_ignoreChange = false;
		}

		protected override Task ApplyAsync(CIMScaleBar cimScaleBar, string selText)
		{
			cimScaleBar.MarkPosition = DisplayStringToScaleBarVerticalPosition(selText);
			return Task.CompletedTask;
		}
	}
}
