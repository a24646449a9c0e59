/*
 * When the page becomes visible while the LAS-dataset-selected state is active, this asks the
 * Analyst3D helper whether the dataset is dirty and, only if it is, has the bound view model
 * recalculate its properties and mark itself modified.
 */
using ArcGIS.Desktop.Framework;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.LASDataset
{
	/// <summary>
	/// Interaction logic for CoordinateSystemView.xaml
	/// </summary>
	internal partial class CoordinateSystemView : UserControl
	{
		public CoordinateSystemView()
		{
			InitializeComponent();

			this.IsVisibleChanged += OnPageVisibilityChanged;
		}

		internal async void OnPageVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if ((bool)e.NewValue == false)
				return;

			if (!FrameworkApplication.State.Contains("esri_project_lasDatasetSelected"))
				return;

			if (DataContext is CoordinateSystemViewModel vm)
			{
				if (await Analyst3DDataset.Analyst3DDatasetHelper.QueryDatasetDirtyAsync())
				{
					await vm.CalculateProperties();
					vm.SetIsModified(true);
				}
			}
		}
	}
}
