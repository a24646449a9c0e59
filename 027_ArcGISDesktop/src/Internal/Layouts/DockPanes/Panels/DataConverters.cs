/*
 * Provides WPF binding helpers for the grid and map-surround panels: a converter that shifts a
 * numeric size by a fixed offset and undoes the shift on the way back, and two validation rules
 * for names typed by the user. The component-name rule locates the map grid being edited, from the
 * active layout's selection or from the active style, and rejects names already used by its grid
 * lines. The grid-name rule rejects empty names and, when exactly one map frame is selected, names
 * the layout reports as not unique.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	/// <summary>
	/// Adds the binding parameter to the bound size in Convert and subtracts it in ConvertBack, so
	/// the two directions undo each other; both run Validate first.
	/// </summary>
	internal sealed class SizeOffsetConverter : IValueConverter
	{
		#region IValueConverter members

		public object Convert(
			object value,
			Type targetType,
			object parameter,
			CultureInfo culture)
		{
			// value is the 'size' of the widget
			// parameter is the 'factor' used to offset the size
			Validate(targetType, culture, ref value, ref parameter);
			// Example: value 100.0 with parameter "-10" parses to -10.0 and returns 90.0;
			// ConvertBack of 90.0 with the same parameter returns 90.0 - (-10.0) = 100.0.
			return (double)value + (double)parameter;
		}

		public object ConvertBack(
			object value,
			Type targetType,
			object parameter,
			CultureInfo culture)
		{
			// value is the 'size' of the widget
			// parameter is the 'factor' used to offset the size
			Validate(targetType, culture, ref value, ref parameter);
			return (double)value - (double)parameter;
		}
		#endregion

		#region private methods

		/// <summary>
		/// Parses string inputs into doubles in place through the ref arguments, then checks the
		/// target type and that size and factor are both doubles.
		/// </summary>
		private void Validate(System.Type targetType, CultureInfo culture, ref object size, ref object factor)
		{
			try
			{
				if (targetType != typeof(double))
					throw new InvalidOperationException("The target must be of type 'double'.");

				if (size is string)
					size = double.Parse(size as string);

				if (size == null || size.GetType() != typeof(double))
					throw new InvalidOperationException("The size must be of type 'double'.");

				if (factor is string)
					factor = double.Parse(factor as string);

				if (factor == null || factor.GetType() != typeof(double))
					throw new InvalidOperationException("The factor must be of type 'double'.");
			}
			catch (Exception ex)
			{
				// Any exception raised above, from a failed check or from double.Parse, is written
				// to the event log as a warning and not rethrown, so the caller's casts still run
				// on whatever values remain.
				ArcGIS.Desktop.Framework.Utilities.EventLog.Write(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Warning, "GridPanel.SetOffsetConverter: " + ex.Message, false);
			}
		}
		#endregion
	}

	/// <summary>
	/// Accepts a grid-line name only if it is non-empty after trimming and differs, ignoring case,
	/// from the name of every grid line on the map grid being edited.
	/// </summary>
	public class ComponentNameValidationRule : System.Windows.Controls.ValidationRule
	{
		public override System.Windows.Controls.ValidationResult Validate(object value,
			System.Globalization.CultureInfo cultureInfo)
		{
			string text = "";

			try
			{
				text = value as string;
			}
			catch
			{
				return new System.Windows.Controls.ValidationResult(false, "");
			}

			ArcGIS.Core.CIM.CIMMapGrid existingGrid = null;

			// With no active layout, the grid comes from the active style plug-in's style; if that
			// style is absent the name is rejected with an empty message.
			if (ArcGIS.Desktop.Layouts.LayoutsModule.GetActiveLayout() == null)
			{
				if (Styles.CatalogStyleManager.ActiveStylePlugIn?.Style != null)
				{
					existingGrid = Styles.CatalogStyleManager.ActiveStylePlugIn?.Style as ArcGIS.Core.CIM.CIMMapGrid;
				}
				else
					return new System.Windows.Controls.ValidationResult(false, "");
			}
			else
			{
				var grids = ArcGIS.Desktop.Layouts.LayoutsModule.GetActiveLayout()?.SelectedElementParts?.OfType<ArcGIS.Core.CIM.CIMMapGrid>().ToArray();
				// The check needs exactly one selected map-grid part; zero or several selected
				// grids make the name invalid.
				if (grids == null || grids.Length != 1)
					return new System.Windows.Controls.ValidationResult(false, "");
				existingGrid = grids.FirstOrDefault();
			}
			

			if (existingGrid == null)
				return new System.Windows.Controls.ValidationResult(false, "");

			// Trimming and lowercasing here, with lowercasing of each existing name below, makes
			// the duplicate check ignore case and surrounding spaces.
			text = text.Trim();
			text = text.ToLower();
			if (string.IsNullOrEmpty(text))
				return new System.Windows.Controls.ValidationResult(false, Properties.Resources.ComponentMustHaveAName);

			var measuredGrid = existingGrid as ArcGIS.Core.CIM.CIMMeasuredGrid;
			var graticule = existingGrid as ArcGIS.Core.CIM.CIMGraticule;
			var refGrid = existingGrid as ArcGIS.Core.CIM.CIMReferenceGrid;
			var customGrid = existingGrid as ArcGIS.Core.CIM.CIMCustomGrid;

			ArcGIS.Core.CIM.CIMGridLine[] gridList = null;
			// Only these four grid types are searched for grid lines; any other grid type leaves
			// gridList null and the name is rejected.
			if (graticule != null)
				gridList = graticule.GridLines;
			else if (measuredGrid != null)
				gridList = measuredGrid.GridLines;
			else if (refGrid != null)
				gridList = refGrid.GridLines;
			else if (customGrid != null)
				gridList = customGrid.GridLines;

			if (gridList == null)
				return new System.Windows.Controls.ValidationResult(false, "");

			foreach (var existingGridLine in gridList)
			{
				// Example: input " Labels " becomes "labels" and matches an existing grid line
				// named "LABELS", so the name is reported as not unique.
				if (text == existingGridLine.Name.ToLower())
					return new System.Windows.Controls.ValidationResult(false, Properties.Resources.ComponentNameMustBeUnique);
			}

			return new System.Windows.Controls.ValidationResult(true, "");
		}
	}

	/// <summary>
	/// Rejects a map grid name that is empty after trimming; the uniqueness check against the
	/// layout runs only when exactly one map frame is selected.
	/// </summary>
	public class GridNameValidationRule : System.Windows.Controls.ValidationRule
	{
		public override System.Windows.Controls.ValidationResult Validate(object value,
			System.Globalization.CultureInfo cultureInfo)
		{
			string gridName = "";

			try
			{
				gridName = value as string;
			}
			catch
			{
				return new System.Windows.Controls.ValidationResult(false, "");
			}

			gridName = gridName.Trim();
			if (string.IsNullOrEmpty(gridName))
				return new System.Windows.Controls.ValidationResult(false, Properties.Resources.MapGridEmptyName);

			var mapFrame = ArcGIS.Desktop.Layouts.LayoutsModule.GetActiveLayout()?.SelectedElements?.OfType<ArcGIS.Desktop.Layouts.MapFrame>().ToArray();
			// With no single selected map frame, any non-empty name passes without a uniqueness
			// check.
			if (mapFrame == null || mapFrame.Length != 1)
				return new System.Windows.Controls.ValidationResult(true, "");

			var layout = ArcGIS.Desktop.Layouts.LayoutsModule.GetActiveLayout();
			if (layout != null)
			{
				if (!Utilities.LayoutUtil.IsNameUnique(layout, gridName))
				{
					return new System.Windows.Controls.ValidationResult(false, Properties.Resources.MapGridUniqueName);
				}
			}
			return new System.Windows.Controls.ValidationResult(true, "");
		}
	}
}
