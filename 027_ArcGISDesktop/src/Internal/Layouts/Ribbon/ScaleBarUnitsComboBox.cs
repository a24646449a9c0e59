/*
 * Lets the user pick the distance units of the selected scale bars. Fill lists the linear units
 * from UnitUtil by plural display name. QueryAsync shows the unit that all selected scale bars
 * share, matched by factory code. ApplyAsync looks the chosen name up, builds the matching
 * LinearUnit on the queued task thread and stores it, with the name as the unit label.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Core;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal class ScaleBarUnitsComboBox : ScaleBarComboBox
	{
		protected override void Fill()
		{
			foreach (LinearDisplayUnit unit in Desktop.Internal.Layouts.Utilities.UnitUtil.GetLinearUnits(true))
				Add(new ComboBoxItem(unit.DisplayNamePlural));
		}

		protected override void QueryAsync()
		{
			_ignoreChange = true;
			var sbs = ElementUtil.SelectedElements?.OfType<ScaleBar>();
			if (sbs == null || !sbs.Any())
				return;

			var cimSB = sbs.FirstOrDefault()?.CIMElement as CIMScaleBar;
			// A first scale bar without units, or any scale bar whose factory code differs, blanks
			// the box; for example, feet on one bar and meters on another.
			if (cimSB?.Units == null || sbs.Any(item => (item?.CIMElement as CIMScaleBar) == null) || sbs.Any(item => ((item?.CIMElement as CIMScaleBar)?.Units?.FactoryCode != cimSB.Units.FactoryCode)))
			{
				SelectedIndex = -1;
				SelectedItem = null;
				_ignoreChange = false;
				return;
			}

			var displayUnit = Desktop.Internal.Layouts.Utilities.UnitUtil.LookupDisplayUnit(cimSB.Units.FactoryCode);
			if (string.Compare(Text, displayUnit?.DisplayNamePlural, StringComparison.OrdinalIgnoreCase) != 0)
			{
				Text = displayUnit?.DisplayNamePlural;
				SelectedItem = Text;
			}
			_ignoreChange = false;
		}

		protected override async Task ApplyAsync(CIMScaleBar cimScaleBar, string selText)
		{
			var sbDisplayUnit = Desktop.Internal.Layouts.Utilities.UnitUtil.LookupDisplayUnit(selText, false, true);
			if (sbDisplayUnit == null)
				return;

			cimScaleBar.Units = await QueuedTask.Run(() =>
			{
				try
				{
					// A failed construction or cast returns null, so Units can end up null while
					// UnitLabel still receives the selected text.
					return (LinearUnit)CIMGeomertyHelper.ConstructUnit(sbDisplayUnit.PECode);
				}
				catch (Exception)
				{
					return null;
				}
			});
			cimScaleBar.UnitLabel = selText;
		}
	}
}
