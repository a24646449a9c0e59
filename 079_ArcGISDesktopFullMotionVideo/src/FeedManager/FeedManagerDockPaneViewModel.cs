/*
 * Backs a dock pane that lists video feeds from the shared FeedManager collection, which the code
 * both loops over directly and wraps in FeedsView for display. The two filter settings rebuild the
 * view's filter. The commands refresh, connect, edit, remove, import or export either the whole
 * list or the selected feeds. Refresh and import finish by refreshing the view so that the filter
 * sees the new feed statuses.
 */
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;

namespace ArcGIS.Desktop.FullMotionVideo.FeedManager
{
	internal class FeedManagerDockPaneViewModel : DockPane
	{
		private FeedManager Feeds { get; } = FeedManager.Instance.Value;
		/// <summary>
		/// The view wraps the same collection that Feeds reads, so feeds added or removed through
		/// Feeds show up here. No filter applies until ShowDisconnected or SearchTerm is first set.
		/// </summary>
		public CollectionViewSource FeedsView { get; } = new CollectionViewSource { Source = FeedManager.Instance.Value };

		private bool _showDisconnected = true;
		public bool ShowDisconnected
		{
			get => _showDisconnected;
			set 
			{
				// The filter is rebuilt after the field changes so the view checks every feed
				// again against the new setting.
				SetProperty(ref _showDisconnected, value, () => ShowDisconnected);
				ResetFilter();
			}
		}
		private string _searchTerm;
		public string SearchTerm
		{
			get => _searchTerm;
			set
			{
				SetProperty(ref _searchTerm, value, () => SearchTerm);
				ResetFilter();
			}
		}

		/// <summary>
		/// Assigning a new Filter makes the view run it over all items again. A feed passes when
		/// disconnected feeds are shown or its status is not Inactive, and the search term is blank
		/// or appears in its Name or Source, ignoring case. For example, the term "cam" keeps a
		/// feed named "Roof Camera". Items that are not Feed objects are hidden.
		/// </summary>
		private void ResetFilter()
		{
			FeedsView.View.Filter = (feedObject) =>
			{
				if (feedObject is Feed feed)
				{
					if (_showDisconnected || (feed.Status != FeedStatus.Inactive))
					{
						return string.IsNullOrWhiteSpace(_searchTerm) || 
							(feed.Name.IndexOf(_searchTerm, StringComparison.CurrentCultureIgnoreCase) >= 0) ||
							(feed.Source.IndexOf(_searchTerm, StringComparison.CurrentCultureIgnoreCase) >= 0);
					}
				}
				return false;
			};
		}

		#region Commands

		public ICommand RefreshCmd => new RelayCommand(Refresh);
		private async void Refresh()
		{
			// Every feed is marked Refreshing before any refresh starts, so the whole list shows
			// that status while the feeds are refreshed one at a time below.
			foreach (var feed in Feeds)
			{
				feed.Status = FeedStatus.Refreshing;
			}

			foreach (var feed in Feeds)
			{
				await feed.Refresh();
			}

			// Applies the filter again, because the refreshed statuses decide whether Inactive
			// feeds are hidden.
			FeedsView.View.Refresh();
		}

		public ICommand ExportCmd => new RelayCommand(Export);
		/// <summary>
		/// Exports every feed in the collection, not the filtered view or the selection.
		/// </summary>
		private async void Export() => await ExportSelection(Feeds);

		/// <summary>
		/// Asks for a save location and writes one "Source,Name" line per feed. ChangeExtension
		/// forces a .csv extension, so "feeds.txt" becomes "feeds.csv", and CreateText overwrites
		/// an existing file. Cancelling the dialog writes nothing, and any exception is reported
		/// through NotifyOnException.
		/// </summary>
		private async Task ExportSelection(IEnumerable<Feed> feeds)
		{
			var browser = new BrowseEnvironment(ArcGIS.Desktop.Core.BrowseProjectFilter.GetFilter("esri_browseDialogFilters_textFiles_csv"))
			{
				FileExtension = "csv",
				IsMultipleSelect = false,
				IsSaveMode = true,
				Title = FMVResources.OutputLocation
			};

			try
			{
				if (BrowseDialog.ShowDialog(browser) == true)
				{
					using (StreamWriter writer = File.CreateText(Path.ChangeExtension(browser.SelectedText, "csv")))
					{
						foreach (var feed in feeds)
						{
							await writer.WriteLineAsync($"{feed.Source},{feed.Name}");
						}
					}

				}
			}
			catch (Exception ex)
			{
				GeneralUtil.NotifyOnException(ex);
			}
		}

		public ICommand ImportCmd => new RelayCommand(Import);
		private async void Import()
		{
			var browser = new BrowseEnvironment(ArcGIS.Desktop.Core.BrowseProjectFilter.GetFilter("esri_browseDialogFilters_textFiles_csv"))
			{
				FileExtension = "csv",
				IsMultipleSelect = false,
				IsSaveMode = false,
				Title = FMVFeedManagerResources.Open
			};

			try
			{
				if (BrowseDialog.ShowDialog(browser) == true)
				{
					// The current list is cleared as soon as a file is chosen, so an error while
					// reading leaves only the feeds read up to that point.
					Feeds.Clear();
					using (StreamReader reader = File.OpenText(browser.SelectedItems.FirstOrDefault().Path))
					{
						while (true)
						{
							string input = await reader.ReadLineAsync();
							if (input is null)
								break;

							// Splits at the first comma only, so "src1,Gate 2, north" gives Source
							// "src1" and Name "Gate 2, north". A line with no comma becomes a
							// Source with no Name.
							int comma = input.IndexOf(',');
							if (comma == -1)
							{
								Feeds.Add(new Feed { Source = input });
							}
							else
							{
								Feeds.Add(new Feed { Source = input.Substring(0, comma), Name = input.Substring(comma + 1) });
							}
						}
					}

					// The imported feeds are refreshed one after another before the view applies
					// its filter again.
					foreach (var feed in Feeds)
					{
						await feed.Refresh();
					}

					FeedsView.View.Refresh();
				}
			}
			catch (Exception ex)
			{
				GeneralUtil.NotifyOnException(ex);
			}
		}

		private bool CanConnect()
		{
			// Checks only the view's current item, not the whole selection passed to the command,
			// and requires that feed to have a non-blank Source.
			var feed = FeedsView.View.CurrentItem as Feed;
			return (feed != null) && !string.IsNullOrWhiteSpace(feed.Source);
		}

		public ICommand ConnectCmd => new RelayCommand(Connect, CanConnect);
		private async void Connect(object o)
		{
			if (o is IList selection)
			{
				// Without an active map view there is no map to connect feeds to, so the command
				// does nothing.
				Map map = FullMotionVideoModule.InternalMappingModule?.ActiveMapView?.Map;
				if (map is null)
					return;

				// The selection is copied before the awaits, so the loop does not rely on the
				// passed list staying the same. Feeds connect one at a time.
				var feeds = selection.OfType<Feed>().ToArray();
				foreach (var item in feeds)
				{
					await item.Connect(map);
				}
			}
		}

		public ICommand RefreshSelectionCmd => new RelayCommand(RefreshSelection, CanConnect);
		private async void RefreshSelection(object o)
		{
			if (o is IList selection)
			{
				var feeds = selection.OfType<Feed>().ToArray();
				foreach (var item in feeds)
				{
					await item.Refresh();
				}
			}

			FeedsView.View.Refresh();
		}

		public ICommand ExportSelectionCmd => new RelayCommand(ExportSelection, CanConnect);
		private async void ExportSelection(object o)
		{
			if (o is IList selection)
			{
				var feeds = selection.OfType<Feed>().ToArray();
				await ExportSelection(feeds);
			}
		}

		/// <summary>
		/// Edit and Remove only need the current item to be a Feed; they skip the Source check that
		/// CanConnect makes.
		/// </summary>
		private bool CanEditOrRemove() => FeedsView.View.CurrentItem is Feed;
		public ICommand EditCmd => new RelayCommand(Edit, CanEditOrRemove);
		private void Edit(object o)
		{
			if (o is IList selection)
			{
				var feeds = selection.OfType<Feed>().ToArray();
				foreach (var item in feeds)
				{
					// Each selected feed opens its own modal edit dialog in turn.
					new FeedEdit(item).ShowDialog();
				}
			}
		}

		public ICommand RemoveCmd => new RelayCommand(Remove, CanEditOrRemove);
		private void Remove(object o)
		{
			if (o is IList selection)
			{
				// The copy lets feeds be removed from the collection without enumerating the
				// passed list while the removals happen.
				var feeds = selection.OfType<Feed>().ToArray();
				foreach (var item in feeds)
				{
					Feeds.Remove(item);
				}
			}
		}
		#endregion
	}
}
