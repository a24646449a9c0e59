/*
 * View model for a property page that loads the parcel rules of one selected project item into the
 * shared ParcelDatasetModel singleton and exposes them for binding. InitializeAsync runs a chain
 * of guards; each failure traces or shows an error and returns, so SourceIsLoaded stays false. On
 * success it raises change notifications for Rules and HasParcelRules, whose values come from the
 * singleton, and then sets SourceIsLoaded. Uninitialize resets the singleton, so each opening of
 * the page loads the rules again.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Catalog.Geodatabase.ParcelDataset;
using ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.ParcelDataset
{
	internal class RulesViewModel : ProjectItemPropertyPage
	{
		private Item _projectItem;
		/// <summary>
		/// Set to true only after the rules load; bound views can use it to keep content hidden
		/// until then.
		/// </summary>
		private bool _sourceIsLoaded = false;

		public bool SourceIsLoaded
		{
			get { return _sourceIsLoaded; }
			set { SetProperty(ref _sourceIsLoaded, value, () => SourceIsLoaded); }
		}

		/// <summary>
		/// Both read the singleton on each access, so the page must raise change notifications
		/// itself after loading.
		/// </summary>
		public ObservableCollection<ParcelRuleModel> Rules => ParcelDatasetModel.Instance.Rules;

		public bool HasParcelRules => ParcelDatasetModel.Instance.HasParcelRules;

		protected override async Task InitializeAsync()
		{
			try
			{
				await base.InitializeAsync();

				// When properties can't be shown, it returns quietly with no error message.
				if (!CanShowProperties)
					return;

				if (DataConnection == null)
				{
					PushErrorMessage(Resources.ParcelDatasetUnavailable, true, false);
					return;
				}

				if (ProjectItemManager == null || !IsSingleProjectItem)
				{
					Trace.WriteLine("--------> RulesViewModel : Initialize failed, select one item only");
					return;
				}

				if (ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
				{
					Trace.WriteLine("--------> RulesViewModel : Initialize failed, nothing is selected");
					return;
				}

				// Only the first selected item is used; the guards above stop here when there is
				// not exactly one.
				_projectItem = ProjectItemManager.ProjectItems[0];
				if (_projectItem == null)
				{
					Trace.WriteLine("--------> RulesViewModel : Initialize failed, selected item is null");
					return;
				}

				//begin retrieving parcel rules properties
				bool result = false;
				try
				{
					// An exception here is traced and reported to the user, like a false
					// result.
					result = await ParcelDatasetModel.Instance.InitializeRulesAsync(ProjectItem.ItemInfoValue);
				}
				catch (Exception ex1)
				{
					Trace.WriteLine("--------> RulesViewModel : Initialize failed, exception while retrieving parcel fabric rule properties: \n" + ex1);
					PushErrorMessage(Resources.Exception_RetrievingProperties, true, false);
					return;
				}
				//end retrieving parcel rules properties
				if (!result)
				{
					SourceIsLoaded = false;
					PushErrorMessage(Resources.Error_UnsupportedDataType, true, false);
					return;
				}

				// Bindings learn of the newly loaded singleton values only through these
				// notifications.
				NotifyPropertyChanged(() => Rules);
                NotifyPropertyChanged(() => HasParcelRules);

				SourceIsLoaded = true;
			}
			catch (Exception ex)
			{
				// Only this outer catch hides the view; the inner failure paths keep it visible
				// and just show an error.
				ShowView = false;
				PushErrorMessage(Resources.Exception_RetrievingProperties, true, false);
				Trace.WriteLine("--------> RulesViewModel : Initialize failed, exception while retrieving parcel fabric rules properties: \n");
				Trace.WriteLine("--- RulesViewModel : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- RulesViewModel : end ---");
			}
		}
		protected override void Uninitialize()
		{
			base.Uninitialize();
			// Clears the shared model after base cleanup so later pages don't see these rules.
			ParcelDatasetModel.Reset();
		}
	}
}
