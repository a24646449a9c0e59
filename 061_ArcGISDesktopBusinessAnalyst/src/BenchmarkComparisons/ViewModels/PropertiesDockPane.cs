/*
 * Hosts the benchmark comparison properties pane and owns its view model: ShowAsync activates the
 * pane and creates and updates the view model, while hiding the pane, including on project or
 * application close, unsubscribes and drops it. The static Instance looks the pane up by its ID.
 */
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Mapping;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels {
	internal class PropertiesDockPane : DockPane {
		public static readonly string DockPaneID = "esri_businessAnalyst_benchmarkComparisonsParameters_dockPane";
		private static PropertiesDockPane _instance;
		private PropertiesViewModel _viewModel;

		public PropertiesDockPane() {
			ApplicationClosingEvent.Subscribe(ClearPaneAsync);
			ProjectClosingEvent.Subscribe(ClearPaneAsync);
		}

		private Task ClearPaneAsync(CancelEventArgs arg) {
			FrameworkApplication.DockPaneManager.Find(DockPaneID)?.Hide();
			return Task.CompletedTask;
		}

		/// <summary>
		/// A failed lookup is not cached, so later calls search again.
		/// </summary>
		public static PropertiesDockPane Instance => _instance ?? (_instance = FrameworkApplication.DockPaneManager.Find(DockPaneID) as PropertiesDockPane);

		public PropertiesViewModel ViewModel {
			get => _viewModel;
			set => SetProperty(ref _viewModel, value);
		}

		protected override void OnHidden() {
			base.OnHidden();
			ViewModel?.Unsubscribe();
			ViewModel = null;
		}

		public async Task ShowAsync(FeatureLayer selectedFeatureLayer = null) {
			try {
				// Without a layer, a visible pane is hidden and then activated again, so the view
				// model is rebuilt once OnHidden has cleared it.
				if(IsVisible && selectedFeatureLayer is null) {
					Hide();
				}

				if(!IsVisible) {
					Activate();
				}

				ViewModel ??= await PropertiesViewModel.CreateAsync();
				await ViewModel.UpdateAsync(selectedFeatureLayer);
			} catch(Exception ex) {
				MessageBox.Show(ex.Message);
			}
		}
	}
}
