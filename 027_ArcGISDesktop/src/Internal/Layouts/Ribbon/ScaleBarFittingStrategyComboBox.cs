/*
 * Shows and sets the fitting strategy of the selected layout scale bars through a combo box. Fill
 * lists five strategies as display strings. QueryAsync reads the selection and shows the shared
 * strategy, or leaves the box blank when the scale bars disagree. ApplyAsync writes a chosen
 * display string back onto a CIM scale bar.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class ScaleBarFittingStrategyComboBox : ScaleBarComboBox
	{
		internal ScaleBarFittingStrategyComboBox()
		{
		}

		protected override void Fill()
		{
			// Items appear in this fixed order, and the strings come from
			// ScaleBarFittingStrategyToDisplayString, so ApplyAsync receives one of these texts to
			// map back.
			Add(new ComboBoxItem(ScaleBarFittingStrategyToDisplayString(ScaleBarFittingStrategy.AdjustWidthAndDivisions)));
			Add(new ComboBoxItem(ScaleBarFittingStrategyToDisplayString(ScaleBarFittingStrategy.AdjustWidthAndSubdivisions)));
			Add(new ComboBoxItem(ScaleBarFittingStrategyToDisplayString(ScaleBarFittingStrategy.AdjustWidth)));
			Add(new ComboBoxItem(ScaleBarFittingStrategyToDisplayString(ScaleBarFittingStrategy.AdjustDivisions)));
			Add(new ComboBoxItem(ScaleBarFittingStrategyToDisplayString(ScaleBarFittingStrategy.FromReferenceScale)));
		}

		protected override void QueryAsync()
		{
			_ignoreChange = true;
			var sbs = ElementUtil.SelectedElements?.OfType<ScaleBar>();
			if (sbs == null || !sbs.Any())
				return;

			var cimSB = sbs.FirstOrDefault()?.CIMElement as CIMScaleBar;

			// Two selected scale bars, one AdjustWidth and one AdjustDivisions, make the second
			// test true, so the box shows no value.
			if (sbs.Any(item => ((item?.CIMElement as CIMScaleBar) == null)) || sbs.Any(item => (item?.CIMElement as CIMScaleBar).FittingStrategy != cimSB.FittingStrategy))
			{
				SelectedIndex = -1;
				SelectedItem = null;
				_ignoreChange = false;
				return;
			}

			if (string.Compare(Text, ScaleBarFittingStrategyToDisplayString(cimSB.FittingStrategy), true) != 0)
			{
				Text = ScaleBarFittingStrategyToDisplayString(cimSB.FittingStrategy);
				SelectedItem = Text;
			}
			_ignoreChange = false;
		}

		protected override Task ApplyAsync(CIMScaleBar cimScaleBar, string selText)
		{
			cimScaleBar.FittingStrategy = DisplayStringToScaleBarFittingStrategy(selText);
			return Task.CompletedTask;
		}
	}
}
