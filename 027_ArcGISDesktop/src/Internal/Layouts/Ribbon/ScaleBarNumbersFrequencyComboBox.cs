/*
 * Ties a combo box to the label frequency of the selected scale bars. Fill lists every
 * ScaleBarFrequency through the plain ScaleBarFrequencyToDisplayString rather than the marks
 * variant. QueryAsync shows the shared LabelFrequency or a blank box. ApplyAsync converts the text
 * back with DisplayStringToScaleBarFrequency.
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
	internal class ScaleBarNumbersFrequencyComboBox : ScaleBarComboBox
	{
		protected override void Fill()
		{
			foreach (var item in Enum.GetValues(typeof(ScaleBarFrequency)))
			{
				Add(new ComboBoxItem(ScaleBarFrequencyToDisplayString((ScaleBarFrequency)item)));
			}
		}

		protected override void QueryAsync()
		{
			_ignoreChange = true;
			var sbs = ElementUtil.SelectedElements?.OfType<ScaleBar>();
			var cimSB = sbs?.FirstOrDefault()?.CIMElement as CIMScaleBar;
			if (cimSB == null)
				return;
			// Any scale bar whose LabelFrequency differs from the first one's clears the
			// selection, so a mixed selection shows no value.
			if ((sbs.Any(item => ((item.CIMElement as CIMScaleBar) == null)) || sbs.Any(item => ((item.CIMElement as CIMScaleBar).LabelFrequency != cimSB.LabelFrequency))))
			{
				SelectedIndex = -1;
				SelectedItem = null;
				_ignoreChange = false;
				return;
			}
			if (string.Compare(Text, ScaleBarFrequencyToDisplayString(cimSB.LabelFrequency), StringComparison.OrdinalIgnoreCase) != 0)
			{
				Text = ScaleBarFrequencyToDisplayString(cimSB.LabelFrequency);
			}
			_ignoreChange = false;
		}

		protected override Task ApplyAsync(CIMScaleBar cimScaleBar, string selText)
		{
			cimScaleBar.LabelFrequency = DisplayStringToScaleBarFrequency(selText);
			return Task.CompletedTask;
		}
	}
}
