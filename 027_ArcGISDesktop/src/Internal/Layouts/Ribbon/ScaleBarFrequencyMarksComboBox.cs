/*
 * Keeps a combo box in step with the mark frequency of the selected scale bars and writes a chosen
 * frequency back. Fill lists every ScaleBarFrequency value as its marks display string. QueryAsync
 * shows the common value, or clears the box when any selected scale bar differs. ApplyAsync maps
 * the text back with MarksDisplayStringToScaleBarFrequency.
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
	internal class ScaleBarFrequencyMarksComboBox : ScaleBarComboBox
	{
		protected override void Fill()
		{
			foreach (var item in Enum.GetValues(typeof(ScaleBarFrequency)))
			{
				Add(new ComboBoxItem(ScaleBarFrequencyToMarksDisplayString((ScaleBarFrequency)item)));
			}
		}

		protected override void QueryAsync()
		{
			_ignoreChange = true;
			// A null active view makes this lifted comparison false, so the method goes on and
			// relies on the later null checks.
			if (0 >= LayoutsModule.ActiveLayoutView?.ElementSelectionCount) 
				return;
			var sbs = ElementUtil.SelectedElements?.OfType<ScaleBar>();			
			var cimSB = sbs?.FirstOrDefault()?.CIMElement as CIMScaleBar;
			if (cimSB == null)
				return;
			if ((sbs.Any(item => ((item.CIMElement as CIMScaleBar) == null)) || sbs.Any(item => ((item.CIMElement as CIMScaleBar).MarkFrequency != cimSB.MarkFrequency))))
			{
				SelectedIndex = -1;
				SelectedItem = null;
				_ignoreChange = false;
				return;
			}
			if (string.Compare(Text, ScaleBarFrequencyToMarksDisplayString(cimSB.MarkFrequency), StringComparison.OrdinalIgnoreCase) != 0)
			{
				Text = ScaleBarFrequencyToMarksDisplayString(cimSB.MarkFrequency);
			}
			_ignoreChange = false;
		}

		protected override Task ApplyAsync(CIMScaleBar cimScaleBar, string selText)
		{
			cimScaleBar.MarkFrequency = MarksDisplayStringToScaleBarFrequency(selText);
			return Task.CompletedTask;
		}
	}
}
