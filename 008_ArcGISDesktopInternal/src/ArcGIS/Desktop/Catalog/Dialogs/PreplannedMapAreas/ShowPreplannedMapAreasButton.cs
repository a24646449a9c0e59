/*
 * Handles the context-menu command for a web map item. It fetches the item's preplanned map areas
 * behind a progress dialog and, if any exist, opens the map area dialog with them. An empty result
 * shows an exclamation message instead, and fetch errors show an error box.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Catalog.Dialogs.PreplannedMapAreas
{
    internal class ShowPreplannedMapAreasButton : ArcGIS.Desktop.Framework.Contracts.Button
    {
		public ObservableCollection<MapAreaInfo> MapAreaInfos { get; set; }

		private Core.Item _currentItem;

		private static IInternalCoreModule InternalCoreModule => ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
		private bool _isMapAreaInfoListEmpty;

		public bool IsMapAreaInfoListEmpty
		{
			get
			{
				return _isMapAreaInfoListEmpty;
			}
			set
			{
				SetProperty(ref _isMapAreaInfoListEmpty, value, () => IsMapAreaInfoListEmpty);
			}
		}

		protected override void OnClick()
        {
			// A fresh collection is created on each click; the fetched list later replaces it
			// through the property.
			MapAreaInfos = new ObservableCollection<MapAreaInfo>();

			// obtain the item upon which the context menu was applied
			_currentItem = InternalCoreModule.GetContextMenuProjectItem();

            // PopulateMapAreaInfos is async void and returns here at its first incomplete await.
            // ResetValues therefore clears whichever collection MapAreaInfos holds at that moment,
            // which may still be the empty one created above.
            PopulateMapAreaInfos();

            // Clear data fetched
            ResetValues();
        }

        private async void PopulateMapAreaInfos()
        {
            // No context item means nothing is fetched or shown.
            if (_currentItem == null)
            {
                return;
            }
            try
			{
				// Show a progress dialog telling the user we're doing something.
				using (var progDlg = new ProgressDialog(Resources.ViewOfflineMapAreasViewModelFetchingMapAreas_ProgDialog_msg, false))
				using (var progSrc = new ProgressorSource(progDlg))
				{
					progDlg.Show();

					MapAreaInfos = await PreplannedMapAreasUtils.GetPreplannedMapAreaInfosAsync(_currentItem.Url);

					//If no map area info is found, show error message and return
					if (MapAreaInfos.Count == 0)
					{
						ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(null, // Passing null to always ensure we are calling Desktop's MessageBox.
							Resources.ViewOfflineMapAreasDialogModelViewNoMapAreasMessageBoxText_msg,
							Resources.ViewOfflineMapAreasDialogModelViewNoMapAreasMessageBoxText_caption,
							MessageBoxButton.OK,
							MessageBoxImage.Exclamation,
							MessageBoxResult.OK,
							"120001437");
						return;
					}
				}

				// The view model is built only after the progress dialog and its source are
				// disposed, and only when at least one area was found.
				PreplannedMapAreaViewModel preplannedMapAreaSelectorVM = new PreplannedMapAreaViewModel();
				preplannedMapAreaSelectorVM.Initialize(_currentItem, MapAreaInfos);

				DialogManager.ShowDialog(preplannedMapAreaSelectorVM);
			}
			catch (Exception ex)
            {
                DialogManager.ShowMessageBox(ex.Message, Resources.ViewOfflineMapAreasViewModelFetchingMapAreas_ProgDialog_err, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ResetValues()
        {
            MapAreaInfos.Clear();
        }
    }
}
