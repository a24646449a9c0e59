/*
 * This refreshes the statistics page the same way as the coordinate-system page: on becoming
 * visible with a LAS dataset selected, it recalculates the view model when QueryDatasetDirtyAsync
 * returns true and then flags it modified. The four item classes are row objects whose string
 * properties are filled one column at a time through SetPropsFromIndex, which maps a numeric
 * column index onto the matching stats enum.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog.Analyst3DDataset;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.LASDataset
{
	/// <summary>
	/// Interaction logic for DatasetStatisticsView.xaml
	/// </summary>
	internal partial class DatasetStatisticsView : UserControl
	{
		public DatasetStatisticsView()
		{
			InitializeComponent();

			this.IsVisibleChanged += OnPageVisibilityChanged;
		}

		/// <summary>
		/// If the page is hidden (NewValue false) or the LAS selection state is missing, this
		/// returns before the helper is awaited, so nothing is queried for a hidden page.
		/// </summary>
		internal async void OnPageVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if ((bool)e.NewValue == false)
				return;

			if (!FrameworkApplication.State.Contains("esri_project_lasDatasetSelected"))
				return;

			if (DataContext is DatasetStatisticsViewModel vm)
			{
				// SetIsModified(true) runs after the awaited CalculateProperties, so the view
				// model is flagged only once its values are recomputed, and not at all when the
				// dataset is not dirty.
				if (await Analyst3DDatasetHelper.QueryDatasetDirtyAsync())
				{
					await vm.CalculateProperties();
					vm.SetIsModified(true);
				}
			}
		}
	}

	public class StatsReturnItem
	{
		public string Return { get; set; }
		public string PointCount { get; set; }
		public string Percentage { get; set; }
		public string ZMin { get; set; }
		public string ZMax { get; set; }
		#region IContentDisplay

		/// <summary>
		/// This is computed once per type from the enum's declared names and is the exclusive upper
		/// bound that SetPropsFromIndex accepts.
		/// </summary>
		private static readonly int _propsCount = System.Enum.GetNames(typeof(LasReturnStatsIndex)).Length;

		/// <summary>
		/// This assigns value to the property whose column matches index; for example, an index
		/// that casts to LasReturnStatsIndex.ZMax sets ZMax. An index below 0 or at or above
		/// _propsCount returns without changing anything.
		/// </summary>
		public void SetPropsFromIndex(int index, string value)
		{
			if (index < 0 || index >= _propsCount)
				return;

			switch ((LasReturnStatsIndex)index)
			{
				// An in-range index whose enum value has no case lands here and leaves all
				// properties unchanged.
				default:
					break;

				case LasReturnStatsIndex.Return:
					Return = value;
					break;
				case LasReturnStatsIndex.PointCount:
					PointCount = value;
					break;
				case LasReturnStatsIndex.Percentage:
					Percentage = value;
					break;
				case LasReturnStatsIndex.ZMin:
					ZMin = value;
					break;
				case LasReturnStatsIndex.ZMax:
					ZMax = value;
					break;
			}
		}

		#endregion
	}

	/// <summary>
	/// This is the row for one classification code, filled like StatsReturnItem but over eight
	/// handled LasClassCodeStatsIndex columns.
	/// </summary>
	public class StatsClassCodeItem
	{
		public string Classification { get; set; }
		public string PointCount { get; set; }
		public string Percentage { get; set; }
		public string ZMin { get; set; }
		public string ZMax { get; set; }
		public string MinIntensity { get; set; }
		public string MaxIntensity { get; set; }
		public string SyntheticPointCount { get; set; }

		#region IContentDisplay

		/// <summary>
		/// The same bound rule applies: only indices 0 through this count minus one reach the cast
		/// below.
		/// </summary>
		private static readonly int _propsCount = System.Enum.GetNames(typeof(LasClassCodeStatsIndex)).Length;

		public void SetPropsFromIndex(int index, string value)
		{
			if (index < 0 || index >= _propsCount)
				return;

			switch ((LasClassCodeStatsIndex)index)
			{
				default:
					break;

				case LasClassCodeStatsIndex.Classification:
					Classification = value;
					break;
				case LasClassCodeStatsIndex.PointCount:
					PointCount = value;
					break;
				case LasClassCodeStatsIndex.Percentage:
					Percentage = value;
					break;
				case LasClassCodeStatsIndex.ZMin:
					ZMin = value;
					break;
				case LasClassCodeStatsIndex.ZMax:
					ZMax = value;
					break;
				case LasClassCodeStatsIndex.MinIntensity:
					MinIntensity = value;
					break;
				case LasClassCodeStatsIndex.MaxIntensity:
					MaxIntensity = value;
					break;
				case LasClassCodeStatsIndex.SyntheticPointCount:
					SyntheticPointCount = value;
					break;
			}
		}

		#endregion
	}

	public class StatsAttributeItem
	{
		public string Name { get; set; }
		public string Min { get; set; }
		public string Max { get; set; }

		#region IContentDisplay

		private static readonly int _propsCount = System.Enum.GetNames(typeof(LasAttributeStatsIndex)).Length;

		public void SetPropsFromIndex(int index, string value)
		{
			if (index < 0 || index >= _propsCount)
				return;

			switch ((LasAttributeStatsIndex)index)
			{
				default:
					break;

				case LasAttributeStatsIndex.Name:
					Name = value;
					break;
				case LasAttributeStatsIndex.Min:
					Min = value;
					break;
				case LasAttributeStatsIndex.Max:
					Max = value;
					break;
			}
		}

		#endregion
	}

	public class StatsClassFlagItem
	{
		public string Name { get; set; }
		public string PointCount { get; set; }
		public string Percentage { get; set; }

		#region IContentDisplay

		private static readonly int _propsCount = System.Enum.GetNames(typeof(LasClassFlagStatsIndex)).Length;

		public void SetPropsFromIndex(int index, string value)
		{
			// Out-of-range indices return silently rather than throwing, so a caller sending extra
			// columns only loses those values.
			if (index < 0 || index >= _propsCount)
				return;

			switch ((LasClassFlagStatsIndex)index)
			{
				default:
					break;

				case LasClassFlagStatsIndex.Name:
					Name = value;
					break;
				case LasClassFlagStatsIndex.PointCount:
					PointCount = value;
					break;
				case LasClassFlagStatsIndex.Percentage:
					Percentage = value;
					break;
			}
		}

		#endregion
	}
}
