/*
 * Fills a combo box with the supported units and writes the chosen unit into the AOI helper
 * whenever the selection changes.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using WorkflowMapUtilities = ArcGIS.Desktop.Internal.Workflow.Utilities.MapUtilities;

namespace ArcGIS.Desktop.Workflow
{
	/// <summary>
	/// ComboBox for the AOI buffer units
	/// </summary>
	internal class BufferUnitsComboBox : ComboBox
	{
		public BufferUnitsComboBox()
			: base()
		{
			LoadItems();
		}

		private void LoadItems()
		{
			foreach (var unitSet in WorkflowMapUtilities.GetSupportedEsriUnitsWithDisplayNames())
			{
				// Each tuple is (abbreviation, display name, unit); the abbreviation becomes the
				// item's shown text and the name its tooltip.
				var item = new BufferUnitsComboBoxItem(unitSet.Item1, unitSet.Item2, unitSet.Item3);
				Add(item);
				// Meters becomes the initial selection, and if the list has no meters entry
				// nothing is preselected.
				if (unitSet.Item3 == esriUnits.esriMeters)
				{
					SelectedItem = item;
				}
			}
		}

		protected override void OnSelectionChange(ComboBoxItem item)
		{
			var selectedItem = item as BufferUnitsComboBoxItem;
			WorkflowModule.Current.GetDefineAOIHelper(WorkflowModule.Path).BufferUnits = selectedItem.EsriUnit;
		}

		/// <summary>
		/// Stores the unit value beside the display text, so OnSelectionChange can read the unit
		/// back from the selected item.
		/// </summary>
		internal class BufferUnitsComboBoxItem : ComboBoxItem
		{
			public esriUnits EsriUnit { get; private set; }
			public string UnitAbbrev { get; private set; }
			public string UnitName { get; private set; }
			public BufferUnitsComboBoxItem(string abbrev, string name, esriUnits unit)
				: base(abbrev)
			{
				UnitAbbrev = abbrev;
				UnitName = name;
				EsriUnit = unit;
				Tooltip = UnitName;
			}
		}
	}
}
