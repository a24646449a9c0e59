/*
 * Lets the user pick, for each supplemental page named by the custom report template, an existing
 * project layout to use in its place, and records each choice in the shared wizard data. On
 * initialize it reads the wizard data, subscribes to its changes and builds the rows. The rows are
 * rebuilt whenever the template's supplemental page info changes. Each row offers a remove entry
 * first, then the non-map-series layouts sorted by name, each flagged by whether its page size
 * matches the template page. The page shows only for a custom template with at least one row.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Layouts;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
	internal class ReportsWizardCustomSupplementalPageVM : WizardPage
	{
		/// <summary>
		/// The same collection instance is cleared and refilled on every reload, never replaced.
		/// </summary>
		private ObservableCollection<SupplementalPageItem> _pageItemList = new ObservableCollection<SupplementalPageItem>();
		public ObservableCollection<SupplementalPageItem> PageItemList
		{
			get { return _pageItemList; }
		}

		public ICommand HelpCmd
		{
			get
			{
				return new RelayCommand(() =>
				{
					FrameworkApplication.ShowHelpTopic("120001515");
				}, true);
			}
		}

		private ReportsWizardData _wizardData;

		/// <summary>
		/// Unsubscribing here stops the wizard data from calling back into a disposed page.
		/// </summary>
		protected override void Dispose()
		{
			if (_wizardData != null)
				_wizardData.PropertyChanged -= WizardData_PropertyChanged;
			_wizardData = null;

			base.Dispose();
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			// The page starts hidden and valid, and LoadItemsList later decides visibility.
			IsVisible = false;
			IsValid = true;

			_wizardData = this.Data as ReportsWizardData;
			// Without wizard data, or in related-report mode, the page stays hidden with no
			// captions and no subscription.
			if (_wizardData == null || _wizardData.WizardMode == ReportWizardMode.RelatedReport)
				return;

			Caption = LocalResources.ReportRes.WizardReportCustomSupplementalPageTitle;
			Tooltip = LocalResources.ReportRes.WizardReportCustomSupplementalPageDescription;
			InvalidTooltip = LocalResources.ReportRes.WizardReportInvalidPage + "\n" +
			                 LocalResources.ReportRes.WizardReportSourcePageInvalidTooltip;

			LoadItemsList();

			NotifyPropertyChanged("Caption");
			NotifyPropertyChanged("Tooltip");
			NotifyPropertyChanged("InvalidTooltip");

			_wizardData.PropertyChanged += WizardData_PropertyChanged;
		}

		/// <summary>
		/// Callers don't await this, so PageItemList is emptied at once but refilled only after the
		/// queued template parsing and layout loads finish.
		/// </summary>
		private async void LoadItemsList()
		{
			PageItemList.Clear();

			if (_wizardData?.CustomTemplateSupplementalPagesInfo?.Count > 0 &&
			    !string.IsNullOrEmpty(_wizardData?.CustomTemplate?.DocJson))
			{
				var reportDoc = await QueuedTask.Run(() =>
				{
					return CIMReportDocument.FromJson(_wizardData.CustomTemplate.DocJson);
				});

				// A missing report definition gives 0 for both dimensions, which no layout page
				// size will match unless it is also 0.
				var templatePageHeight = reportDoc?.ReportDefinition?.Height ?? 0.0;
				var templatePageWidth = GetTemplatePageWidth(reportDoc?.ReportDefinition?.Page);

				var sameSizeLayouts = new List<ItemSizeStruct>();
				// The remove entry wraps a name-only item and is always flagged as matching size.
				var removeItem = new ItemInfoValue() { name = LocalResources.ReportRes.WizardReportRemoveItem };
				var removeItemSizeStruct = new ItemSizeStruct();
				removeItemSizeStruct.ElementItem = new LayoutProjectItem(removeItem);
				removeItemSizeStruct.HasSameSize = true;

				var layoutContainer = Project.Current.GetLayouts();
				if (layoutContainer != null)
				{
					foreach (var layoutItem in layoutContainer)
					{
						if (layoutItem != null)
						{
							var layout = await QueuedTask.Run(() =>
							{
								return layoutItem.GetLayout();
							});

							// Layouts that belong to a map series are skipped, while a layout with
							// no page is still listed but flagged as not matching.
							if (layout != null && layout.MapSeries == null)
							{
								var itemSizeStruct = new ItemSizeStruct();
								itemSizeStruct.ElementItem = layoutItem;
								// The sizes are compared for exact floating-point equality, so any
								// tiny difference counts as a mismatch.
								itemSizeStruct.HasSameSize = (layout.Page != null) && (layout.Page.Height == templatePageHeight) && (layout.Page.Width == templatePageWidth);
								sameSizeLayouts.Add(itemSizeStruct);
							}
						}
					}
				}

				sameSizeLayouts.Sort((x, y) => x.ElementItem.Name.CompareTo(y.ElementItem.Name));
				// The remove entry is inserted after sorting so that it stays first.
				sameSizeLayouts.Insert(0, removeItemSizeStruct);

				if (_wizardData != null)
				{
					// A fresh dictionary drops choices for page names that are no longer in the
					// template.
					_wizardData.CustomSupplementalPagesData = new Dictionary<string, Item>();
					foreach (var item in _wizardData.CustomTemplateSupplementalPagesInfo)
					{
						var pageItem = new SupplementalPageItem(templatePageHeight, templatePageWidth);
						pageItem.Name = item;
						pageItem.ItemList = new ObservableCollection<ItemSizeStruct>(sameSizeLayouts);
						// The default is the alphabetically first real layout, whether or not its
						// size matches, and no default is set when only the remove entry exists.
						if (sameSizeLayouts.Count > 1)
							pageItem.SelectedItem = sameSizeLayouts[1];

						_pageItemList.Add(pageItem);
						_wizardData.CustomSupplementalPagesData[item] = pageItem.SelectedItem.ElementItem;
						pageItem.PropertyChanged += SupplementalPageItem_PropertyChanged;
					}
				}
			}

			IsVisible = (_wizardData?.IsCustomTemplate ?? false) && (PageItemList.Count > 0);

			NotifyPropertyChanged("PageItemList");
		}

		private void WizardData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			var wizardData = sender as ReportsWizardData;
			if (wizardData == null || e == null || string.IsNullOrEmpty(e.PropertyName))
				return;

			if (e.PropertyName == "CustomTemplateSupplementalPagesInfo")
			{
				LoadItemsList();
			}

			if (e.PropertyName == "IsCustomTemplate")
			{
				IsVisible = wizardData.IsCustomTemplate && (PageItemList.Count > 0);
			}
		}

		private void SupplementalPageItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			var pageItem = sender as SupplementalPageItem;
			if (pageItem == null || e == null || string.IsNullOrEmpty(e.PropertyName))
				return;

			if (e.PropertyName == "SelectedItem")
			{
				if (_wizardData != null)
					_wizardData.CustomSupplementalPagesData[pageItem.Name] = pageItem.SelectedItem.ElementItem;
			}
		}

		/// <summary>
		/// The width adds the left and right margins to the page width, so 8.5 with margins of 0.5
		/// each gives 9.5. A null page gives 0, and a null margin gives the page width alone.
		/// </summary>
		internal double GetTemplatePageWidth(CIMPage page)
		{
			var width = 0.0;
			if (page != null)
			{
				width = page.Width;
				if (page.Margin != null)
				{
					width += page.Margin.Left + page.Margin.Right;
				}
			}
			return width;
		}
	}
}
